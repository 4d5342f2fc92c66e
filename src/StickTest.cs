/*
 * Test harness for a stick rigidbody. A swipe from TouchController or the W key gives it one
 * impulse at forceHitPoint, and R puts it back, kinematic, at its starting pose. Start records
 * that pose before calling Reset, so that Reset restores it.
 */
using UnityEngine;

using SwipeThrowModule;

public class StickTest : MonoBehaviour
{
    public Animator mAnimator;
    public Rigidbody mRigidBody;

    public Transform forceHitPoint;
    public Vector3 hitForceValue;
    bool isReady;

    Vector3 startPos;
    Quaternion startRot;

    Transform mTransform; 
    // Start is called before the first frame update
    void Start()
    {
        mTransform = transform;

        startPos = mTransform.position;
        startRot = mTransform.rotation;

        Reset();

        TouchController.instance.OnTouchSwipe += TestThrowOnStick;
    }

    public void TestThrowOnStick(TouchInstance touch) 
    {
        // Clearing isReady blocks further W throws until R resets the stick; swipes from
        // TouchController don't check the flag.
        isReady = false;
        // The body must be non-kinematic first, or the impulse won't move it.
        mRigidBody.isKinematic = false;
        mRigidBody.AddForceAtPosition(hitForceValue, forceHitPoint.position, ForceMode.Impulse);
    }

    public void OnUserSwiped(TouchInstance touch) 
    {

    }

    public void Reset() 
    {
        mRigidBody.velocity = Vector3.zero;
        mRigidBody.angularVelocity = Vector3.zero;
        mRigidBody.angularDrag = 0;
        mRigidBody.isKinematic = true;


        mTransform.position = startPos;
        mTransform.rotation = startRot;

        isReady = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W) && isReady)
            TestThrowOnStick(null);

        if (Input.GetKeyDown(KeyCode.R))
            Reset();
    }
}
