/*
 * Fields for a camera that follows a target and then returns: its starting pose, mode flags,
 * speeds and follow offset.
 */
using UnityEngine;

namespace SwipeThrowModule{
	public class CameraModel : MonoBehaviour {

		protected Camera _camera;
		protected Vector3 cameraStartingPosition;
		protected Quaternion cameraStartingRotation;
		protected bool followTarget;
		protected bool returnToStart;
		protected float moveSpeed;
		protected Transform cameraLastRef;		//	the follow reference at which following stops

		public Vector3 offsetCameraFollow;
		public float moveBackSpeed = 2f;
	}
}
