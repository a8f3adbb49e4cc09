using UnityEngine;

/// <summary>
/// Planet button of the planet menu: the planet's ID, and the stars that show the difficulty the
/// player has reached on it.
/// </summary>
public class PanelStarScript : MonoBehaviour
{
    public string planetID;
    public GameObject[] starObjects;

    /// <summary>
    /// Shows the first in_starCount stars, e.g. 2 of 3; other counts are clamped to 0..all.
    /// </summary>
    public void setStar(int in_starCount)
    {
        for (int i = 0; i < starObjects.Length; i++)
        {
            starObjects[i].SetActive(i < in_starCount);
        }
    }
}
