using UnityEngine;

/// <summary>
/// Alien Feeder with a tap sound: the thrown item plays audio_Tap as it leaves. Everything else is
/// the feeder game of GameManager_P204_AL.
/// </summary>
public class GameManager_P204 : GameManager_P204_AL
{
    public AudioClip audio_Tap;
}
