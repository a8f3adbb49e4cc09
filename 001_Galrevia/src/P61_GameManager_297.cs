using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shape slots of game 297: a shape card dropped on a slot (collider tagged "One") is placed there
/// and its value becomes part of the answer. A card dropped on a taken slot sends the card already
/// there back home.
/// </summary>
public class P61_GameManager_297 : MonoBehaviour
{
    // Values of the placed cards, in the order they were placed.
    public List<string> placedAnswerList = new List<string>();

    private Dictionary<GameObject, P61_ShapeOption_297> optionInSlot = new Dictionary<GameObject, P61_ShapeOption_297>();

    public void PlacingOptionInSlot(GameObject in_optionObject, string in_optionValue)
    {
        P61_ShapeOption_297 option = in_optionObject.GetComponent<P61_ShapeOption_297>();
        GameObject slot = option.collidedObject;

        P61_ShapeOption_297 previousOption;
        if (optionInSlot.TryGetValue(slot, out previousOption) && previousOption != option)
        {
            previousOption.isPlacedAnswer = false;
            previousOption.collidedObject = null;
            TweenPosition.Begin(previousOption.gameObject, 0.1f, previousOption.optionPosition.transform.localPosition);
            TweenScale.Begin(previousOption.gameObject, 0.1f, new Vector3(0.8f, 0.8f, 1));
            RemoveOptionAnswer(previousOption.gameObject, previousOption.optionValue);
        }

        optionInSlot[slot] = option;
        placedAnswerList.Add(in_optionValue);

        option.SetUpSlotPosition(slot);
        option.PutOptionBackSlot();
    }

    public void RemoveOptionAnswer(GameObject in_optionObject, string in_optionValue)
    {
        placedAnswerList.Remove(in_optionValue);

        GameObject slot = null;
        foreach (KeyValuePair<GameObject, P61_ShapeOption_297> pair in optionInSlot)
        {
            if (pair.Value.gameObject == in_optionObject)
            {
                slot = pair.Key;
                break;
            }
        }

        if (slot != null)
        {
            optionInSlot.Remove(slot);
        }
    }
}
