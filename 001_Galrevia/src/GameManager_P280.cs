using UnityEngine;

/// <summary>
/// Cell Splicer board: the count labels of the left and right containers, which the cells keep up
/// to date, and the clips the cells play.
/// </summary>
public class GameManager_P280 : MonoBehaviour
{
    public UILabel containerLUiLabel;
    public UILabel containerRUiLabel;

    public AudioClip audio_CellAppear;
    public AudioClip audio_CellDisappear;
    public AudioClip audio_CellJiggle;
}
