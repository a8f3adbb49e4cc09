using UnityEngine;

/// <summary>
/// One stage of the kindergarten planet map: its id (the stage object's name), description, skill
/// progress, whether it is passed and playable, the game scene it opens, and the "let's go" clip.
/// </summary>
public class PlanetStageScript : MonoBehaviour
{
    public string stage_id;
    public string stage_desc;
    public float stage_skillPercentage;
    public bool stage_isPassed;
    public bool stage_isAvailableToPlay;
    public string sceneName;
    public bool isStageIconAtRightSideOfScreen;
    public AudioClip s_LetsGo;
}
