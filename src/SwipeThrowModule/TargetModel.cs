/*
 * Moves a target back and forth along x between two set points and scores a hit only while the
 * target is enabled. Speed and points are looked up by targetNumber in the Constants tables during
 * Awake. Enabling and disabling only change the state; movement goes on either way.
 */
using UnityEngine;

namespace SwipeThrowModule{
	public class TargetModel : MonoBehaviour {
	
		public enum TargetState{
			disabled,
			enabled
		};
		
		public enum Direction{
			left, right
		};

		[SerializeField]
		private TargetNumber targetNumber;

		private TargetState _state;

		private Transform _transform;

		[SerializeField]
		private Vector3 leftExtreme;
		[SerializeField]
		private Vector3 rightExtreme;
		private float speed;
		private int scorePoints;
		private Direction _direction;

		

		public TargetState State{
			get{
				return _state;
			}
			set{
				_state = value;
			}
		}

		public bool isScoring { get; set; }


		
		void Awake () {

			State = TargetState.disabled;
			_transform = transform;

			speed = Constants.targetSpeeds[(int)targetNumber];
			scorePoints = Constants.targetPoints[(int)targetNumber];
		}
		
		void OnEnable () {
			
		}

		void Update () {

			MoveTarget();
		}
		
		public void EnableTarget()
		{
			State = TargetState.enabled;
		}
		
		public void DisableTarget()
		{
			State = TargetState.disabled;
		}

		void MoveTarget()
		{
			// Heads toward the extreme for the current direction. The direction flips once x
			// reaches or passes that extreme's x, so the target bounces between the two points.
			_transform.position = Vector3.MoveTowards(_transform.position, (_direction == Direction.left)?leftExtreme:rightExtreme, speed * Time.deltaTime);

			if (_transform.position.x <= leftExtreme.x){
				_direction = Direction.right;
			}
			if (_transform.position.x >= rightExtreme.x){
				_direction = Direction.left;
			}
			
		}

		
		public void ColliderHit (bool didHitBullseye, Vector3 hitPos)
		{

			// Disabling after the first scoring hit means later collisions with the same target
			// add no points until it is enabled again.
			if (State != TargetState.enabled) {
				return;
			}

			AudioManager.instance.PlaySoundEffect(SoundEffects.targetHit);
			UIManager.instance.UpdateScore(scorePoints, hitPos, didHitBullseye);

			State = TargetState.disabled;
		}
		
		void  OnTriggerEnter (Collider col)
		{
		}
		
	}
}
