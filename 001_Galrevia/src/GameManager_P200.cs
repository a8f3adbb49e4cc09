using UnityEngine;

/// <summary>
/// Rocket launch scene: holds the clips that the rocket's animation events play.
/// </summary>
public class GameManager_P200 : MonoBehaviour
{
    public AudioClip audio_Charge;
    public AudioClip audio_Fly;
    public AudioClip audio_Explode;
}
