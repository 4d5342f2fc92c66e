/*
 * Drives a stick's rotate animation through an Animator and moves its parent while the animation
 * plays. StartAnimation records how many rotations remain and turns on the Rotate state. Each call
 * to OnAnimationStart speeds the animator up slightly until fewer than two rotations remain;
 * AdjustAnimation then schedules a slowdown and a finishing callback. OnRotationsFinished stops
 * the animator and passes the remaining count to onRotationsFinished, and Reset restores the
 * parent's saved local pose.
 */
using UnityEngine;
using UnityEngine.Events;

public class StickAnimationController : MonoBehaviour
{
    public Transform parentObj;
    public Transform animatedObj;
    public Animator mAnimator;
    public AnimationClip rotateClip;
    public Transform parentDisplacementWhileAnimating;
    public StickCollisionDetection stickCollisionDetection;
    private Vector3 startPos;
    private Quaternion startRot;
    private StickRotateBehaviour stickRotateBehaviour;
    private bool isAnimationPlaying;
    private float prevHitDistance;
    private float origSpeed;
    private float speed;
    private float animationSpeedDampFactor;
    private float timesLeftToRotate = 0;
    private float maxToRotate;
    public float baseSpeed;
    private RaycastHit hit;
    public UnityAction<float> onRotationsFinished;
    private float speedDecrease;
    private float slowSpeed = 0.35f;

    // Start is called before the first frame update
    void Start()
    {
        stickRotateBehaviour = mAnimator.GetBehaviour<StickRotateBehaviour>();
        // Saved local pose that Reset restores.
        startPos = parentObj.localPosition;
        startRot = parentObj.localRotation;
        // baseSpeed is forced to 0.8 here whatever the inspector holds, and origSpeed shrinks as
        // the clip gets longer.
        baseSpeed = 0.8f;
        origSpeed = 2.13f / rotateClip.length;
    }
    
    public void Reset()
    {
        parentObj.localPosition = startPos;
        parentObj.localRotation = startRot;
        mAnimator.SetBool("Rotate", false);
        mAnimator.SetTrigger("Reset");
        isAnimationPlaying = false;
        mAnimator.enabled = true;
        timesLeftToRotate = 0;
        maxToRotate = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (isAnimationPlaying)
        {
            // Overwrites the speed given to StartAnimation every frame, so the parent moves at a
            // rate set by the animator's current speed; the displacement's local position acts as
            // a per-second velocity.
            speed = origSpeed * mAnimator.speed;
            parentObj.Translate(parentDisplacementWhileAnimating.localPosition * speed * Time.deltaTime);
        }
    }

    public void StartAnimation(float numberOfTimes, float speed, float dampFactor)
    {
        maxToRotate = numberOfTimes;
        timesLeftToRotate = maxToRotate;
        isAnimationPlaying = true;
        mAnimator.enabled = true;
        mAnimator.speed = 0.8f;
        this.speed = speed;
        animationSpeedDampFactor = dampFactor;
        mAnimator.SetBool("Rotate", true);

        speedDecrease = 0f;
    }

    public void StopAnimation()
    {
        // Cancels pending SlowAnimation and OnRotationsFinished invokes so that a stop partway
        // through cannot trigger them later.
        CancelInvoke();
        isAnimationPlaying = false;
        mAnimator.Play("Idle");
        mAnimator.SetBool("Rotate", false);
        mAnimator.enabled = false;
        mAnimator.speed = 0.6f;
    }

    public void OnAnimationStart()
    {
        // Under one rotation left nothing happens; from one to under two the finish is scheduled;
        // otherwise each call adds 0.01 to baseSpeed, which Reset does not restore.
        if(timesLeftToRotate < 1f)
        {
            return;
        }

        if (timesLeftToRotate < 2f)
        {
            AdjustAnimation(timesLeftToRotate);
        }
        else
        {
            baseSpeed += 0.01f;
            mAnimator.speed = baseSpeed;
        }
    }

    public void AdjustAnimation(float fractionLeft)
    {
        if(GamePlayManager.Instance.currentGameMode == GameMode.zigzag)
        {
            return;
        }
        // Called with values from 1 to under 2, this gives the fractional part. For example, 1.6
        // gives 0.6 → quarter 2 → adj 0.85.
        float deci = fractionLeft % (int)fractionLeft;
        int quarter = Mathf.FloorToInt(deci * 4);
        float adj = 0f;
        float wait = 0f;
        if (quarter == 0)
        {
            adj = 0.6f;
        }
        else if (quarter == 1)
        {
            adj = 0.8f;
        }
        else if (quarter == 2)
        {
            adj = 0.85f;
        }
        else
        {
            adj = 1.25f;
        }

        // For the values OnAnimationStart passes, at least 1, this always takes the delayed
        // branch: the slowdown waits adj clip lengths at the current speed.
        if (fractionLeft > 0.5f)
        {
            Invoke("SlowAnimation", adj * rotateClip.length / mAnimator.speed);
        }
        else
        {
            SlowAnimation();
        }

        // Estimated finish time: adj of the clip at the current speed plus the rest at slowSpeed,
        // scaled by 0.85. With fractionLeft 1.6, adj 0.85, speed 0.8 and slowSpeed 0.35 this is
        // 0.85 × (1.0625 + 2.1429), about 2.72 clip lengths.
        wait = 0.85f * (adj / mAnimator.speed + (fractionLeft - adj) / slowSpeed) *
               rotateClip.length;
        Invoke("OnRotationsFinished", wait);
    }
    
    private void SlowAnimation()
    {
        mAnimator.speed = slowSpeed;
    }

    public float GetAnimationProgress()
    {
        float normalizedTime = mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        // Keeps only the fractional part, the progress within the current loop: 2.3 gives 0.3.
        return normalizedTime - Mathf.Floor(normalizedTime);
    }

    public float GetCurrentRotationProgress()
    {
        return SwipeThrowModule.ThrowCalculations.ConvertValueToRange(animatedObj.rotation.eulerAngles.x, 0f, 180f);
    }

    private void OnRotationsFinished()
    {
        StopAnimation();

        if (onRotationsFinished != null)
        {
            onRotationsFinished(timesLeftToRotate);
        }
    }

}
