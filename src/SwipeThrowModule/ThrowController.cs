using UnityEngine;
using UnityEngine.UI;

namespace SwipeThrowModule{
	public class ThrowController : MonoBehaviour {
		
		public static ThrowController instance;
		
		[Space(10f)]
		[SerializeField]
		private float minThrowDistance;		//	min distance of the target from ball
		
		[SerializeField]
		private float maxThrowDistance;		//	max distance of the target from ball
		
		
		[SerializeField]
		private bool shouldTouchToThrow;		//	switch to alter the requirement to touch the ball to throw it
		[Space(10f)]
		public Text throwInfoLabel;
		private float shootForceAmount;
		
		private BallModel _currentBallToShoot;
		private Vector3 trailPos = Vector3.zero;
		private bool isTouchingCurrentBall;
		
		private Camera mainCam;
		
		void Awake () {
			instance = this;

			_currentBallToShoot = null;
			isTouchingCurrentBall = false;
			
			mainCam = Camera.main;
		}
		
		public void Initialise () {
			
			//	using events for gestures
			TouchController.instance.OnTouchSwipe += OnUserSwiped;
			DemoManager.instance.ThrowForceBar.SetBar (SwipeThrowCalculator.instance._targets);
			DemoManager.instance.ThrowDirectionBar.SetBar (SwipeThrowCalculator.instance._targets);
		}
		
		void Start () {

		}
		
		public void Reset () {
			
			_currentBallToShoot = null;
			isTouchingCurrentBall = false;
		}
		
		void Update () {

		}
		
		//  OnPointerDown for touch, for mouse click press and hold on your game asset or swipe - default
		void OnUserSwiped (TouchInstance touch) {

			_currentBallToShoot = BallsManager.instance.GetCurrentBall ();
			
			if (_currentBallToShoot._ballState != BallModel.BallState.idle) {
				return;
			}
			
			isTouchingCurrentBall = true;
			
			// check to see if the user if touching the ball if shouldTouchToThrow is ON
			if (shouldTouchToThrow) {
				
				if (Mathf.Pow(touch.startScreenPosition.x - mainCam.WorldToScreenPoint(_currentBallToShoot.transform.position).x, 2) 
					+ Mathf.Pow(touch.startScreenPosition.y - mainCam.WorldToScreenPoint(_currentBallToShoot.transform.position).y, 2) 
					<= Mathf.Pow (TouchController.instance.ScalingFactor * 100, 2)) {
					
					isTouchingCurrentBall = true;
				}else {	
					return;
				}
				
			}
			
			if (touch.ScaledTotalDeltaScreenPosition.y > 0f) {	// to make sure the user if throwing the ball forward
				
				// direction from the user swipe
				Vector2 swipeDir = SwipeThrowCalculator.instance.GetSwipeDirection(touch);	
				swipeDir.x = (float) System.Math.Round(swipeDir.x, 2);	//	lateral direction;
				
				// speed from the user swipe
				float swipeSpeed = SwipeThrowCalculator.instance.GetSwipeSpeed (touch);
				swipeSpeed = (float) System.Math.Round(swipeSpeed, 2);	
				
				//	sound effect to accentuate the swipe motion
				AudioManager.instance.PlaySoundEffect(SoundEffects.swipe);
				
				isTouchingCurrentBall = false;
				
				//	target to throw the ball on;
				Vector3 throwTarget = SwipeThrowCalculator.instance.GetModifiedTarget(DemoManager.instance.CurrentSelectedTarget, swipeDir, swipeSpeed);
				
				//	shoot the target
				_currentBallToShoot.Shoot(throwTarget, 0);

				//	for eval purposes
				throwInfoLabel.text = "force : " + swipeSpeed.ToString() + " DirX :  " + swipeDir.x.ToString();
				DemoManager.instance.ThrowForceBar.UpdateValueTo (swipeSpeed);
				DemoManager.instance.ThrowDirectionBar.UpdateValueTo (swipeDir.x);
			}
			
		}
		
		
	}
	
}
