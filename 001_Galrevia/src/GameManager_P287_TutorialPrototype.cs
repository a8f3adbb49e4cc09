using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Giving-game tutorial prototype: the player drags answer pieces onto the characters tagged "One",
/// "Two" and "Three". Each character holds at most one piece; giving it another sends the first
/// one back to its slot.
/// </summary>
public class GameManager_P287_TutorialPrototype : MonoBehaviour
{
    // Off while a piece is held, so a drag does not also swipe the screen.
    public bool isAbleSwiping = true;

    // The characters, in tag order "One", "Two", "Three".
    public P60_KidScript_287_Proto[] kidScriptArray = new P60_KidScript_287_Proto[3];

    // Pieces currently given to a character.
    public List<GameObject> givenOptionList = new List<GameObject>();

    private Dictionary<string, GameObject> optionOfKid = new Dictionary<string, GameObject>();

    /// <summary>
    /// Gives the dropped piece to the character with the given tag and shows it in the character's
    /// hands.
    /// </summary>
    public void PutOptionToKid(GameObject in_optionObject, string in_kidTag, Sprite in_optionSprite)
    {
        GameObject previousOption;
        if (optionOfKid.TryGetValue(in_kidTag, out previousOption) && previousOption != in_optionObject)
        {
            previousOption.GetComponent<OptionScript_P287_TutorialPrototype>().PutOptionFromKidBackPosition();
        }

        RemoveOptionFromList(in_optionObject);
        optionOfKid[in_kidTag] = in_optionObject;
        givenOptionList.Add(in_optionObject);

        kidScriptArray[ReturnKidIndex(in_kidTag)].SetKidGivenObjectSprite(in_optionSprite);
    }

    /// <summary>
    /// Takes a piece back from whichever character holds it.
    /// </summary>
    public void RemoveOptionFromList(GameObject in_optionObject)
    {
        givenOptionList.Remove(in_optionObject);

        string kidTag = null;
        foreach (KeyValuePair<string, GameObject> pair in optionOfKid)
        {
            if (pair.Value == in_optionObject)
            {
                kidTag = pair.Key;
                break;
            }
        }

        if (kidTag != null)
        {
            optionOfKid.Remove(kidTag);
            kidScriptArray[ReturnKidIndex(kidTag)].givenObjectSpriteObject.transform.localScale = Vector3.zero;
        }
    }

    private int ReturnKidIndex(string in_kidTag)
    {
        switch (in_kidTag)
        {
            case "One":
                return 0;
            case "Two":
                return 1;
            default:
                return 2;
        }
    }
}
