/*
 * Drives the camera through a throw cycle. MoveCamera starts following a thrown ball, and
 * LateUpdate lerps toward the target plus an offset until the camera reaches the chosen
 * reference's z. After a delay it lerps back to the saved start pose. On arrival it restores the
 * field of view and pose and asks DemoManager to set up the next play. The followTarget and
 * returnToStart flags choose which phase LateUpdate runs.
 */
using UnityEngine;
using System.Collections;

namespace SwipeThrowModule{

	[RequireComponent(typeof(Camera))]
	public class CameraManager : CameraModel {

		public static CameraManager instance;
		private Transform _transform;
		private Transform _target;
		[SerializeField]
		private Transform[] cameraFollowReferences;
		
		[SerializeField]
		private float speedScalingFactor = 0.2f;
		[SerializeField]
		private float waitBeforeReturningToStart = 1f;
		[SerializeField]
		private float defaultFOV = 60f;
		[SerializeField]
		private float zoomInFOV;
		[SerializeField]
		private float zoomOutFOV;
		private Vector3 tempFloorPos;

		void Awake () {
			instance = this;
		}
		
		
		void Start () {
			
			_transform = transform;
			_camera = GetComponent<Camera> ();
			
			SetStartingAttributes ();
		}
		
		void SetStartingAttributes () {
			cameraStartingPosition = _transform.position;
			cameraStartingRotation = _transform.localRotation;
			
			followTarget = false;
			returnToStart = false;

			SaveStartingAttributes();
		}

		public void SaveStartingAttributes()
		{
			cameraStartingPosition = _transform.position;
			cameraStartingRotation = _transform.localRotation;
		}

		public void SetCameraPosition()
		{
			_transform.position = cameraStartingPosition;
			_transform.rotation = cameraStartingRotation;
		}

		#region multipleTargetMethods
		public void SelectTarget (int targetIndex)
		{
			// Turns the camera toward the reference with the same index as the selected target.
			_camera.transform.LookAt (cameraFollowReferences[targetIndex]);
		}
		#endregion
		
		// called after throw in Throw Control script and solved for remaining velocity of the ball to stop just behind target;
		public void MoveCamera (float thisSpeed, Transform transToFollow, int closestRef) {
			
			// Example: a speed of 10 with the default factor 0.2 gives a lerp rate of 2 per
			// second.
			moveSpeed = thisSpeed* speedScalingFactor;

			_target = transToFollow;
			cameraLastRef = cameraFollowReferences[closestRef];
			followTarget = true;
		}		
		
		public void ResetCamera(){
			followTarget = false;
			_camera.fieldOfView = defaultFOV;
			SetCameraPosition();
		}
		
		void Update () {

		}
		
		void CameraFollow () {
			
			// Following goes on only while the camera is behind the reference in z; once it
			// reaches or passes it, following stops and the return timer starts.
			if (_transform.position.z < cameraLastRef.position.z) {
				_transform.position = Vector3.Lerp(_transform.position, _target.position + offsetCameraFollow , Time.deltaTime*moveSpeed);
			}else {
				followTarget = false;
				StartCoroutine(WaitBeforeReturning());
			}
		}

		IEnumerator WaitBeforeReturning()
		{
			returnToStart = false;
			yield return new WaitForSeconds(waitBeforeReturningToStart);
			returnToStart = true;
		}
		
		void CameraReturnToStart () {

			// The return ends within 1 unit of the start along z; x and y are not checked.
			if (Mathf.Abs(_transform.position.z - cameraStartingPosition.z) > 1f) {
				_transform.position = Vector3.Lerp(_transform.position, cameraStartingPosition, moveBackSpeed * Time.deltaTime);
			}else {
				returnToStart = false;
				ResetCamera ();
				DemoManager.instance.SetUpPlay ();
			}
		}
		
		void LateUpdate () {
			if (followTarget) {
				CameraFollow ();
			}
			if (returnToStart) {
				CameraReturnToStart();
			}
		}
		
	}
}
