using UnityEngine;

/// <summary>
/// Music and sound effects of the stick game. The sound setting is kept in
/// PlayerPrefsManager.IsSoundOn and mutes both sources when off.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource bgAudioSource;
    public AudioSource fxAudioSource;
    public AudioClip[] soundEffectClips;    ///indexed by SoundEffects

    public bool isSoundOn;

    void Awake()
    {
        instance = this;

        isSoundOn = PlayerPrefsManager.IsSoundOn;
        bgAudioSource.mute = !isSoundOn;
        fxAudioSource.mute = !isSoundOn;
    }

    ///<summary>
    /// turns sound on/off, saves the setting and mutes/unmutes the sources
    ///</summary>
    public void TurnSoundOn(bool on)
    {
        isSoundOn = on;
        PlayerPrefsManager.IsSoundOn = on;
        bgAudioSource.mute = !on;
        fxAudioSource.mute = !on;
    }

    public void PlayBGLevelMusic()
    {
        bgAudioSource.Play();
    }

    public void PlaySoundEffect(SoundEffects effect)
    {
        fxAudioSource.PlayOneShot(soundEffectClips[(int)effect]);
    }
}
