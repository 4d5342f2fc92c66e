/*
 * Runs the round loop. Start enters play at once, and StartPlaying plays the start sounds and
 * resets targets and the throw controller. One second later SetUpPlay resets the bars, picks a
 * target and readies a ball. SetUpPlay does nothing unless the state is isPlaying, so pause and
 * game over stop new rounds, including the one CameraManager requests after each throw.
 */
using UnityEngine;

namespace SwipeThrowModule{
	public class DemoManager : MonoBehaviour {
		public static DemoManager instance;
		[SerializeField]
		private TargetModel[] _targets;
		public ThrowInfoBar ThrowForceBar;
		public ThrowInfoBar ThrowDirectionBar;
		private int _lastSelectedTarget;
		private bool _startTimerForShot;
		private int _shotTimer;

		public int CurrentSelectedTarget{ get; set; }
		public enum GameState{
			onStartScreen, isPlaying, isPaused, gameOver
		}
		public GameState _gameState { get; set; }
		
		void Awake () {
			instance = this;
		}
		
		void Start () {
			_gameState = GameState.onStartScreen;
			ResetAllTargets ();
			_lastSelectedTarget = -1;
                        StartPlaying();
		}
		
		public void Reset () {
			ResetAllTargets ();
			ThrowController.instance.Initialise ();
			_startTimerForShot = false;
			_shotTimer = 60;
		}
		
		public void StartPlaying () {
			_gameState = GameState.isPlaying;
			AudioManager.instance.PlaySoundEffect(SoundEffects.gameStarted);
			AudioManager.instance.PlayBGLevelMusic();
			Reset ();
			_startTimerForShot = true;
			// Invoke finds the method by its name string, so renaming SetUpPlay would stop this
			// delayed call.
			Invoke("SetUpPlay", 1f);
		}
		
		public void PausePlay () {
			_gameState = GameState.isPaused;
		}
		
		public void ResumePlay () {
			_gameState = GameState.isPlaying;
			ThrowController.instance.Reset ();
			SetUpPlay ();
		}
		
		public void SetGameOver () {
			_gameState = GameState.gameOver;
			Reset ();
		}
		
		public void SetUpPlay () {
			if (_gameState != GameState.isPlaying) {
				return;
			}
			ThrowForceBar.ResetBar ();
			ThrowDirectionBar.ResetBar ();
			SelectARandomTarget ();
			BallsManager.instance.SetBallForPlay ();

			

		}
		
		public void SelectARandomTarget () {
			int randomTargetIndex = Random.Range (0, _targets.Length);
			if (_targets.Length > 1) {
				// With more than one target this redraws until the index differs from the previous
				// pick; with a single target the same one is reused.
				while (randomTargetIndex == _lastSelectedTarget){
					randomTargetIndex = Random.Range (0, _targets.Length);
				}
			}
			ThrowForceBar.SelectTarget (randomTargetIndex);
			CameraManager.instance.SelectTarget (randomTargetIndex);
			_lastSelectedTarget = randomTargetIndex;
			

			CurrentSelectedTarget = _lastSelectedTarget;

			// Exactly one target, the chosen one, is enabled and all others are disabled.
			for (int i = 0; i < _targets.Length; i++) {
				if (i == randomTargetIndex) {
					_targets [i].EnableTarget ();
				} else {
					_targets [i].DisableTarget ();
				}
			}		
		}



		
		public void ResetAllTargets () {
			foreach (TargetModel go in _targets) {
				go.DisableTarget ();
			}
		}
		
	}
}
