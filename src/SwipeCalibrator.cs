/*
 * Turns swipes reported by the touch controller into a speed and direction for listeners of
 * onUserSwiped. Start subscribes to the swipe event and converts the screen-height fractions into
 * pixel lengths and speed bounds, so the fractions must be set before Start runs. Each swipe plays
 * a sound and is dropped if it is downward or shorter than the minimum length. Otherwise
 * GetSwipeSpeed scores it from its length and age.
 */
using SwipeThrowModule;
using UnityEngine;
using UnityEngine.Events;

public class SwipeCalibrator : MonoBehaviour
{
    [Tooltip("The ratio of the minimum expected swipe length to the height of the screen")]
    [Range(0f, 1f)]
    public float ExpectedMinSwipeLengthFraction;
    [Tooltip("The ratio of the maximum expected swipe length to the height of the screen")]
    [Range(0f, 1f)]
    public float ExpectedMaxSwipeLengthFraction;

    float ExpectedMinSwipeLength;
    float ExpectedMaxSwipeLength;

    public UnityAction<float, Vector2> onUserSwiped;

    [Header("Swipe Force")]
    [SerializeField]
    [Tooltip("This signifies the dependance of time in force/speed calculations. 0 = no dependance, 1 = max dependance")]
    [Range(0f, 1f)]
    private float swipeDurationFactor = 1;

    [SerializeField]
    private float ExpectedMinSwipeDuration = 0.15f;
    [SerializeField]
    private float ExpectedMaxSwipeDuration = 1f;

    private float ExpectedMinSwipeSpeed = 100.0f;
    private float ExpectedMaxSwipeSpeed = 1000.0f;

    private void Start()
    {
        SwipeThrowModule.TouchController.instance.OnTouchSwipe += OnUserSwiped;

        ExpectedMinSwipeLength = ExpectedMinSwipeLengthFraction * Screen.height;
        ExpectedMaxSwipeLength = ExpectedMaxSwipeLengthFraction * Screen.height;

        // This is the lower bound of the raw speed. With a 1000-pixel screen, a fraction of 0.1
        // and a factor of 1, it is 100 - 1 = 99, and it is floored at zero.
        ExpectedMinSwipeSpeed = ExpectedMinSwipeLength - swipeDurationFactor * ExpectedMaxSwipeDuration;
        if (ExpectedMinSwipeSpeed < 0)
            ExpectedMinSwipeSpeed = 0;

        ExpectedMaxSwipeSpeed = ExpectedMaxSwipeLength - swipeDurationFactor * ExpectedMinSwipeDuration;
    }

    void OnUserSwiped(SwipeThrowModule.TouchInstance touch)
    {
        Vector2 swipeDelta = touch.ScaledTotalDeltaScreenPosition;

        AudioManager.instance.PlaySoundEffect(SoundEffects.swipe);

        if (swipeDelta.y < 0f) // only upward swipes count
            return;

        if (swipeDelta.magnitude < ExpectedMinSwipeLength)
            return;

        Vector2 dir = swipeDelta.normalized;
        float speed = GetSwipeSpeed(swipeDelta, touch.age);

        if (onUserSwiped != null)
            onUserSwiped(speed, dir);
    }

    public float GetSwipeSpeed(Vector2 swipeDelta, float age)
    {
        // Clamping both terms keeps the result between ExpectedMinSwipeSpeed and
        // ExpectedMaxSwipeSpeed as computed in Start.
        float speed = Mathf.Clamp(swipeDelta.magnitude, ExpectedMinSwipeLength, ExpectedMaxSwipeLength)
            - Mathf.Clamp(age, ExpectedMinSwipeDuration, ExpectedMaxSwipeDuration) * swipeDurationFactor;

        // Swipes slower than the maximum duration get the lowest speed, whatever their length.
        if (age > ExpectedMaxSwipeDuration)
            speed = ExpectedMinSwipeSpeed;

        speed = ThrowCalculations.ConvertValueToRange(speed, ExpectedMinSwipeSpeed, ExpectedMaxSwipeSpeed);

        return speed;
    }

    private void Update()
    {
    
    }

}
