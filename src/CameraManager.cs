/*
 * Moves the camera in one of three ways and keeps a sky object centred under it. It can glide to a
 * given transform and fire a callback on arrival, follow a target with an offset, or go back to
 * the saved start pose and then follow again. Flags choose the behaviour: `Update` runs the glide,
 * and `LateUpdate` runs following, then returning, then the sky placement. `Start` saves the start
 * pose first and then measures the sky offset from that pose.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// Makes sure a Camera exists, because `Start` reads it with `GetComponent` and `ResetCamera` sets
/// its field of view.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraManager : Singleton<CameraManager>
{
    private Camera _camera;
    private Transform _transform;
    /// <summary>
    /// Kept after `StopFollowing` or `ReturnCamera`, so following starts again on the same target
    /// once the camera is back home.
    /// </summary>
    private Transform _target;
    private Transform _moveToPos;

    /// <summary>
    /// Home pose; `SetCameraPosition` jumps to it and `CameraReturnToStart` eases toward it.
    /// </summary>
    private Vector3 cameraStartingPosition;
    private Quaternion cameraStartingRotation;
    /// <summary>
    /// `followTarget` and `returnToStart` are read in `LateUpdate`; `moveCamToPos` is read in
    /// `Update`.
    /// </summary>
    private bool followTarget;
    private bool waitForReturn;
    private bool returnToStart;
    private bool moveCamToPos;

    public Vector3 cameraFollowOffset;
    [SerializeField]
    [Range(0, 1)]
    private float speedScalingFactor = 0.2f;
    public float cameraReturnSpeed;
    [SerializeField]
    private float waitBeforeReturningToStart = 1f;
    /// <summary>
    /// Shared slerp rate per second for the glide, follow and return rotations.
    /// </summary>
    public float rotSpeed;
    [SerializeField]
    private float defaultFOV = 60;
    private float cameraFollowSpeed;
    [SerializeField]
    private float zoomInFOV;
    [SerializeField]
    private float zoomOutFOV;

    public UnityAction onCameraMovedToPos;

    public Transform skyObj;
    /// <summary>
    /// Only x and z of this offset are used, so the sky object keeps its own height.
    /// </summary>
    private Vector3 floorCamOffset;
    private Quaternion lookRot;
    private Vector3 tempFloorPos;



    // Use this for initialization
    void Start()
    {
        _transform = transform;
        _camera = GetComponent<Camera>();
        // Saves the pose before `ResetCamera` writes it back, so at start the reset changes only
        // the field of view and flags.
        SetStartingAttributes();
        ResetCamera();
        // Needs `skyObj` assigned, and it is measured after the reset so the offset is taken from
        // the home pose.
        floorCamOffset = skyObj.position - _transform.position;
    }

    /// <summary>
    /// Clears follow and return but not `moveCamToPos`, so a glide already running still finishes.
    /// </summary>
    public void ResetCamera()
    {
        followTarget = false;
        returnToStart = false;
        waitForReturn = false;
        _camera.fieldOfView = defaultFOV;
        SetCameraPosition();
    }

    private void SetStartingAttributes()
    {
        cameraStartingPosition = _transform.position;
        cameraStartingRotation = _transform.localRotation;
        moveCamToPos = false;
        followTarget = false;
        returnToStart = false;
        SaveStartingAttributes();
    }

    public void SaveStartingAttributes() {
        cameraStartingPosition = _transform.position;
        cameraStartingRotation = _transform.localRotation;
    }

    public void SetCameraPosition()
    {
        _transform.position = cameraStartingPosition;
        _transform.rotation = cameraStartingRotation;
    }

    public void MakeCameraFollow(float thisSpeed, Transform transToFollow)
    {
        // Example: `thisSpeed` 10 times factor 0.2 gives a follow speed of 2.
        cameraFollowSpeed = thisSpeed * speedScalingFactor;
        _target = transToFollow;
        followTarget = true;
    }

    public void MoveCamToPos(Transform trans, UnityAction onMovedToPos = null)
    {
        // Replaces any earlier callback; passing null means no one is told on arrival.
        onCameraMovedToPos = onMovedToPos;
        _moveToPos = trans;
        moveCamToPos = true;

    }

    public void ReturnCamera()
    {
        followTarget = false;
        // Turns following off while returning; `CameraReturnToStart` turns it back on when it
        // arrives.
        returnToStart = true;
    }

    public void StopFollowing()
    {
        followTarget = false;
    }

    void Update()
    {
        if (moveCamToPos)
        {
            // The lerp factor `deltaTime*2` closes a share of the gap each frame, so it only nears
            // the goal; the 0.1 unit threshold is what ends the glide.
            if (Mathf.Abs((_transform.position - _moveToPos.position).magnitude) > 0.1f)
            {
                _transform.rotation = Quaternion.Slerp(_transform.rotation, _moveToPos.rotation, rotSpeed * Time.deltaTime);
                _transform.position = Vector3.Lerp(_transform.position, _moveToPos.position, Time.deltaTime * 2f);
            }
            else
            {
                // The flag is cleared before the callback, so a callback that calls `MoveCamToPos`
                // again starts a new glide that is not undone.
                moveCamToPos = false;
                if (onCameraMovedToPos != null) {
                    onCameraMovedToPos();
                }
            }
        }
    }

    void CameraFollow()
    {
        // With no target nothing moves, but `followTarget` stays set.
        if (_target == null)
        {
            return;
        }
        lookRot = Quaternion.LookRotation(_target.position - _transform.position);
        _transform.rotation = Quaternion.Slerp(_transform.rotation, lookRot, rotSpeed * Time.deltaTime);
        // Goal is the target plus a world-space offset; for example, target (0,0,10) with offset
        // (0,5,-8) gives an aim of (0,5,2).
        _transform.position = Vector3.Lerp(_transform.position, _target.position + cameraFollowOffset, Time.deltaTime * cameraFollowSpeed);
    }

    IEnumerator WaitBeforeReturning()
    {
        // Pauses returning for `waitBeforeReturningToStart` seconds, then resumes it.
        returnToStart = false;
        yield return new WaitForSeconds(waitBeforeReturningToStart);
        returnToStart = true;
    }
    void CameraReturnToStart()
    {
        // Only z distance is tested, so x, y and rotation may still be off when control goes back
        // to following.
        if (Mathf.Abs(_transform.position.z - cameraStartingPosition.z) > 1f)
        {
            _transform.rotation = Quaternion.Slerp(_transform.rotation, cameraStartingRotation, rotSpeed * Time.deltaTime);
            _transform.position = Vector3.Lerp(_transform.position, cameraStartingPosition, cameraReturnSpeed * Time.deltaTime);
        }
        else
        {
            returnToStart = false;
            // Hands control back to following the last `_target`.
            followTarget = true;
        }
    }

    void LateUpdate()
    {
        // `ReturnCamera` clears `followTarget`, so these two normally don't run in the same frame.
        if (followTarget)
            CameraFollow();
        if (returnToStart)
            CameraReturnToStart();

        // Moves the sky object with the camera in x and z plus the saved offset, keeping its
        // current y.
        tempFloorPos = new Vector3(
        _transform.position.x + floorCamOffset.x, 
        skyObj.position.y,
        _transform.position.z + floorCamOffset.z
        );
        
        skyObj.position = tempFloorPos;
    }
}
