/// <summary>
/// The sound effects TimeMachineSoundManager plays, each paired with its clip in the inspector
/// (TimeMachineAudioClipInfo).
/// </summary>
public enum TimeMachineAudioClipID
{
    SFX_ELECTRICFLOW,
    SFX_BEEPING,
    SFX_TELEPORTCHARGE,
    SFX_TELEPORT,
    SFX_SHAKING,
    SFX_ZAP
}
