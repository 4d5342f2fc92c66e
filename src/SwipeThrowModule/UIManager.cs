/*
 * Keeps the running score shown in scoreLabel and switches menu panels, reached through a static
 * instance set in Awake. The score either accumulates from target hits or is copied from
 * GamePlayManager's score.
 */
using UnityEngine;

namespace SwipeThrowModule{
	public class UIManager : MonoBehaviour {

		public static UIManager instance;

		public enum GameMenu{
			none = -1, startMenu, gameMenu, pauseMenu
		}

		public GameObject[] MenuPanels; 
		public TextMesh scoreLabel;
		public Camera mainCam;
		public Camera UICam;

		private int _score;

		#region Class Methods

		void Awake () {
			instance = this;
		}

		void Start () {
			ResetScore ();
		}


		void Update () {
		
		}


		#endregion


		public void UpdateScore (int amount, Vector3 ballPos, bool isBullsEye) {
			_score += amount;
			scoreLabel.text = _score.ToString ();
		}

		public void UpdateScore(){
			_score = GamePlayManager.Instance.GameScore.GetScore();
			scoreLabel.text = _score.ToString ();
		}
		
		public void ResetScore  () {
			// Only the stored value is cleared; the label keeps showing the old score until the
			// next UpdateScore.
			_score = 0;
		}

		public void ShowMenu (GameMenu menu) {
			for (int i = 0; i < MenuPanels.Length; i++) {
				// GameMenu values map to panel indices, so none (-1) matches no index and hides
				// every panel.
				if (i == (int) menu) {
					MenuPanels[i].SetActive(true);
				}else {
					MenuPanels[i].SetActive(false);
				}
			}
		}

		public void PlayButtonPressed () {
			AudioManager.instance.PlaySoundEffect (SoundEffects.buttonClick);
		}
		public void QuitButtonPressed () {
			AudioManager.instance.bgAudioSource.Stop();
			AudioManager.instance.PlaySoundEffect (SoundEffects.buttonClick);
			Application.Quit ();
		}

		public void SetGameOver () {
			ResetScore ();
		}


	}


}
