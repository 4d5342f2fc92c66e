using UnityEngine;

namespace SwipeThrowModule{
	public class BallModel : MonoBehaviour {

		public enum BallState{
			idle, thrown
		}

		public BallState _ballState;

		public void PrepareBallForShooting () {
			_ballState = BallState.idle;

			Rigidbody body = GetComponent<Rigidbody>();
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
			body.isKinematic = true;
		}

		//	throws the ball to land on target; the camera follows it and, back at its start, sets up the next round
		public void Shoot (Vector3 target, float angle) {
			_ballState = BallState.thrown;

			Rigidbody body = GetComponent<Rigidbody>();
			body.isKinematic = false;
			body.velocity = ThrowCalculations.GetVelocityToHitTarget(body, target, angle);

			CameraManager.instance.MoveCamera(body.velocity.magnitude, transform, DemoManager.instance.CurrentSelectedTarget);
		}
	}
}
