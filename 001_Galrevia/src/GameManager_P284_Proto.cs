using UnityEngine;

/// <summary>
/// Fortune Cards table: whether the cards take input, and the two cards chosen so far (-1 while a
/// choice is still open). A card grows under the finger only while input is on and a choice is
/// open; a tapped card reads its number out through this object's AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GameManager_P284_Proto : MonoBehaviour
{
    public bool input;
    public int choice1 = -1;
    public int choice2 = -1;
}
