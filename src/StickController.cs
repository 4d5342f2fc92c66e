using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using com.quavovel.data;

///<summary>
/// Controller of the animating stick
///</summary>
public class StickController : MonoBehaviour
{
    [Header("Objects")]
    public Animator mAnimator; ///Animator of stick
    public Transform mAnimatedObj; ///Object whose parent is the animated stick
    public Rigidbody mRigidBody; ///Rigidbody of the animating stick

    public Transform topHitPoint;   ///point for hitting rigidbody when falling towards tip
    public Transform bottomHitPoint;    ///point for hitting rigidbody when falling towards base
    public GameObject disabledStickForLoop; 
    public Transform centerObj;

    [Space(10)]
    [Header("Scripts")]
    public StickAnimationController stickAnimController;
    public StickCollisionDetection stickCollisionDetector;

    [Space(10)]
    [Header("Stick Properties")]
    public Material stickMaterial;

    StickData.StickModel currentStick;

    Transform mTransform;   
    Vector3 startPos;   ///stick's last start position for this iteration
    Vector3 origStartPos;   ///stick's original start position
    Vector3 origStartRot;   ///stick's original start rotation
    Vector3 lastErectPos;   ///last stick position when stick is upright
    Vector3 startRot;   ///stick's start rotation for this iteration

    StickRotateBehaviour stickRotateBehaviour;
    RaycastHit hit;
    bool isReady;   ///is stick ready to be thrown
    bool physicsApplied = false;

    void Awake()
    {
        mTransform = transform;

        // Both the per-throw and the original start values come from where the stick sits in the
        // scene; ResetToStart returns to these.
        startPos = origStartPos = mTransform.position;
        startRot = origStartRot = mTransform.rotation.eulerAngles;

        // Reset moves the root to lastErectPos, so it starts at the animated child's position
        // until the stick first stands upright.
        lastErectPos = stickAnimController.transform.position;

        if (mAnimator == null)
            mAnimator = GetComponent<Animator>();
        
        stickRotateBehaviour = mAnimator.GetBehaviour<StickRotateBehaviour>();

        // Reset runs before the events are hooked up: it makes the body kinematic and clears
        // isReady, so nothing can be thrown until SetReady(true).
        Reset();

        stickAnimController.onRotationsFinished += ApplyPhysics;
        stickCollisionDetector.onStickTopple += OnStickGrounded;
        stickCollisionDetector.onStickFall += OnStickFall;
        stickCollisionDetector.onStickTap += OnStickTap;

        stickCollisionDetector.onPerfectTap += OnPerfectTap;

        // The first entry is the default, so the stick list must hold at least one model.
        currentStick = BData<StickData>.Instance.sticks[0];
    }

    ///<summary>
    /// resets stick to it's current state
    ///</summary>
    public void Reset() 
    {
        mRigidBody.velocity = Vector3.zero;
        mRigidBody.angularVelocity = Vector3.zero;
        mRigidBody.angularDrag = 0;
        mRigidBody.isKinematic = true;

        physicsApplied = false;

        mTransform.position = lastErectPos;
        mTransform.rotation = Quaternion.Euler(startRot);

        stickAnimController.Reset();
        stickCollisionDetector.Reset();

        isReady = false;       
    }

    ///<summary>
    /// resets Stick to original start point for new gameplay
    ///</summary>
    public void ResetToStart() 
    {
        startPos = origStartPos;

        stickAnimController.baseSpeed = .6f;

        lastErectPos = origStartPos;
        Reset();
    }

    ///<summary> 
    /// sets current stick
    ///</summary>
    public void SetCurrentStick(StickData.StickModel stick) 
    {
        currentStick = stick;
    }

    ///<summary>
    /// sets whether stick is ready for tap or not, stick displacement is only allowed while this flag is set.
    ///</summary>
    public void SetReady(bool ready) 
    {
        isReady = ready;
    }

    ///<summary>
    /// gets called when user swipes on screen. takes speed and direction of swipe as input
    ///</summary>
    public void OnUserSwiped(float speed, Vector2 dir) 
    {
        // Swipes are ignored until the stick is ready, and while physics from an earlier stop is
        // still in play.
        if (!isReady || physicsApplied)
            return;

        Debug.Log("Speed : " + speed);

        //uses direction to calculate where stick should fall down (in z angle)
        float zAngle = SwipeThrowModule.ThrowCalculations.SplitValueInto(90 - Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, 15, -90f, 90f);
        

        // Swipe speed becomes whole turns plus a fraction; e.g. speed 2 with weight 1 gives 5 * 2
        // / 1 = 10 turns. Weight must not be zero.
        float timesToRotate = 5 * speed / currentStick.weight;   ///speed to rotation conversion logic depending upon speed of swipe and weight of the stick
        // Fractional part of the turns, e.g. 10.4 % 1 = 0.4.
        float decimalPart = timesToRotate % 1;
        
        // The fraction is mapped by SplitValueInto into the .1 to 1.1 range.
        decimalPart = SwipeThrowModule.ThrowCalculations.SplitValueInto(decimalPart, 5, .1f, 1.1f); ///decrease fall speed of the stick using animator 


        // Whole turns are kept and the mapped fraction is added back, e.g. 10 plus the mapped
        // value.
        timesToRotate = (int)timesToRotate + decimalPart;

        // Duration depends only on weight: weight 1 gives about 5.26 s and weight 2 about 2.63 s,
        // whatever the swipe speed.
        float animTime = 5.25926f / currentStick.weight;    ///rotation to time in seconds conversion logic 
        


        // Only the Y angle comes from the swipe; X and Z keep the start rotation.
        mTransform.rotation = Quaternion.Euler(startRot.x, zAngle, startRot.z);


        Debug.Log("timesToRotate = " + timesToRotate);
        stickAnimController.StartAnimation(timesToRotate, animTime, currentStick.speedDampFactor);

        ///make camera follow the stick while it's animating
        CameraManager.Instance.MakeCameraFollow(animTime, stickAnimController.transform);
        
        // Clearing isReady blocks more swipes and lets taps through OnUserTapped while the stick
        // is in flight.
        isReady = false;
    }

    ///<summary>
    /// gets called whenever user taps while stick is animating.
    ///</summary>
    public void OnUserTapped() 
    {
        // A tap only counts while the stick is not ready, that is, after a swipe has started it
        // moving.
        if (!isReady)
            stickCollisionDetector.CheckForTap();
    }

    void OnStickTap(Vector3 tapPos) 
    {
        Debug.Log(tapPos);
        OnStopAnimation();

        // OnStopAnimation has already applied physics. A zero tap position then stands the stick
        // upright: its Reset makes the body kinematic again.
        if (tapPos == Vector3.zero)
            MakeStickErect();
    }

    void OnPerfectTap() 
    {
        GamePlayManager.Instance.OnPerfectTap();
    }

    ///<summary>
    /// tries to make stick erect if it's animating toward tip. 
    ///</summary>
    void MakeStickErect() 
    {
        lastErectPos = stickAnimController.transform.position;
        // Height is set to 0, so the next throw starts from ground level under the stick.
        lastErectPos = new Vector3(lastErectPos.x, 0, lastErectPos.z);
        
        Reset();
        // This must follow Reset, which clears isReady.
        SetReady(true);

        GamePlayManager.Instance.OnStickErect();
    }

    ///<summary>
    /// gets called everytime the stick collides with platform
    ///</summary>
    public void OnStickGrounded(bool isGrounded) 
    {
        if (!isGrounded)
        {
            Debug.Log("Fall");
            stickAnimController.StopAnimation();
            ApplyPhysics(.5f);
            // ApplyPhysics sets physicsApplied, so it is cleared again here after the fall push.
            physicsApplied = false;
        }
        else 
        {   
            GamePlayManager.Instance.OnStickTopple();
        }
    }

    ///<summary>
    /// stops stick animation and checks for remaining rotation, calls ApplyPhysics with remaining rotation as parameter
    ///</summary>
    void OnStopAnimation() 
    {
        float animationProgress = stickAnimController.GetAnimationProgress();
        Debug.Log("Animation Progress : " + animationProgress);

        float currentRotation = stickAnimController.GetCurrentRotationProgress();
        Debug.Log("Rotation Progress : " + currentRotation);

        // The finger is placed from centerObj before the animation is stopped.
        UIManager.Instance.ShowFingerAnimationOnTap(centerObj.position);

        stickAnimController.StopAnimation();


        // Ready is set before physics is applied. physicsApplied below still blocks swipes until
        // the next Reset.
        SetReady(true);

        ApplyPhysics(animationProgress);  ///apply physics to stick for remaining rotation to be done

        physicsApplied = true;

    }

    void OnStickFall() {
        GamePlayManager.Instance.OnStickFall();
    }

    ///<summary>
    /// Applies physics to stick by hitting from top or bottom depending upon the amount left to rotate
    ///</summary>
    ///<params>
    /// timesLeftToRotate = time left to rotate in terms of rotation. (for eg. time left to rotate = 0.3f means 30% of the rotation is left)
    ///</params>
    public void ApplyPhysics(float timesLeftToRotate) 
    {
        
        mRigidBody.isKinematic = false;        

        // At .5 or less left, the stick is pushed at the top point, scaled by what is left. Above
        // .5 it is pushed backward at the bottom point, scaled by what has been done, and doubled
        // above .75. E.g. .3 gives a .3 push at the top and .8 gives 2 * .2 = .4 at the bottom.
        if (timesLeftToRotate <= .25f)
        {
            Debug.DrawRay(topHitPoint.position, topHitPoint.forward);

            mRigidBody.AddForceAtPosition(timesLeftToRotate * topHitPoint.forward, topHitPoint.position, ForceMode.Impulse);
   
        }
        else if (timesLeftToRotate <= .5f)
        {
            mRigidBody.AddForceAtPosition(timesLeftToRotate * topHitPoint.forward, topHitPoint.position, ForceMode.Impulse);
        } 
        else if (timesLeftToRotate <= .75f)
        {
            mRigidBody.AddForceAtPosition((1 - timesLeftToRotate) * -bottomHitPoint.forward, bottomHitPoint.position, ForceMode.Impulse);
        } 
        else 
        {
            mRigidBody.AddForceAtPosition(2 * (1 - timesLeftToRotate) * -bottomHitPoint.forward, bottomHitPoint.position, ForceMode.Impulse);
        }


        physicsApplied = true;
        // The fall check starts only once the body is non-kinematic.
        stickCollisionDetector.CheckForStickFall();
    }

    void IncreaseStickSpeed() 
    {
        // Each call adds .01 until the speed reaches .85; from the .6 set in ResetToStart that
        // takes about 25 calls.
        if (stickAnimController.baseSpeed < .85f)
            stickAnimController.baseSpeed += .01f;
    }

    // Update is called once per frame
    void Update()
    {
        // The R key restarts from the original position, ready for a swipe during a run.
        if (Input.GetKeyDown(KeyCode.R))
        {
            ResetToStart();
            SetReady(GamePlayManager.Instance.gameState == GameState.playing);
        }
    }
}
