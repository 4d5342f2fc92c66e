/*
 * Hands out balls from an ObjectPool and keeps the single current ball that throws act on.
 * SetBallForPlay fetches an inactive ball, places it at ballShootPos with the prefab's rotation,
 * activates it and prepares it for shooting.
 */
using UnityEngine;

namespace SwipeThrowModule{
	public class BallsManager : MonoBehaviour {
		public static BallsManager instance;
		public GameObject ballPrefab;
		public Transform ballShootPos;
		
		private ObjectPool _balls;
		
		private BallModel _currentBall;
		
		void Awake () {
			instance = this;

			
			_balls = new ObjectPool();
			_balls.CreatePool (ballPrefab, Constants.noOfBallsToPool);
		}
		
		void Enable () {
			
			if (ballShootPos == null) {
				ballShootPos = GameObject.Find("BallShootPos").transform;
			}
			
			
		}
		
		void Start () {

		}
		
		public void SetBallForPlay()
		{
			// An idle current ball has not been thrown yet, so it is kept instead of being
			// replaced by a new one.
			if (_currentBall != null){
				if (_currentBall._ballState == BallModel.BallState.idle){
					return;
				}
			}

			_currentBall = _balls.GetObjectFromPool().GetComponent<BallModel>();
			_currentBall.transform.position = ballShootPos.position;
			_currentBall.transform.rotation = ballPrefab.transform.rotation;
			_currentBall.gameObject.SetActive(true);
			_currentBall.PrepareBallForShooting();
		}
		
		public BallModel GetCurrentBall()
		{
			// The first call creates a ball when none exists yet.
			if (_currentBall != null){
				
				return _currentBall;
			}
			
			SetBallForPlay();
			
			return _currentBall;
		}
		
		void Update () {

		}
		
	}

}
