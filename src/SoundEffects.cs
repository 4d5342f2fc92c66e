/// <summary>
/// Sound effects of the stick game; the values index AudioManager.soundEffectClips.
/// </summary>
public enum SoundEffects
{
    swipe,
    collect
}
