/*
 * Plays background music and one-shot effects through two AudioSources, reached through a static
 * instance set in Awake.
 */
using UnityEngine;

namespace SwipeThrowModule{
	public class AudioManager : MonoBehaviour {
		public static AudioManager instance;

		public AudioClip bgMenuClip;
		public AudioClip [] soundEffectClips;

		public AudioSource bgAudioSource;
		public AudioSource fxAudioSource;

		void Awake () {
			instance = this;
		}

		public void PlayBGLevelMusic(){
			bgAudioSource.Stop ();
			bgAudioSource.Play ();
		}

		public void PlaySoundEffect (SoundEffects effect)
		{
			// The enum value is the array index, so the clip order must match SoundEffects.
			fxAudioSource.PlayOneShot(soundEffectClips[(int)effect]);
		}

	}
}
