/// <summary>
/// The sound effects SoundManagerScript plays, each paired with its clip in the inspector
/// (AudioClipInfo).
/// </summary>
public enum AudioClipID
{
    SFX_JUMP,
    SFX_FALLING,
    SFX_CRASH,
    SFX_TRAPTRIGGER
}
