/*
 * Drag-and-drop answer piece whose trigger callbacks track the "One"-tagged slot it is over, while
 * OnPressOption and OnReleaseOption handle the start and end of a drag. On release it either hands
 * itself to gameManager_SC via PlacingOptionInSlot, tweens back into placedSlotPosition, or
 * returns home and calls RemoveOptionAnswer. placedSlotPosition is set only by SetUpSlotPosition
 * and is cleared by SetUpOption, so it must be set again before a placed piece is released over a
 * slot.
 */
using UnityEngine;

public class P61_ShapeOption_297 : MonoBehaviour
{
    public GameObject optionContainer, optionPanel, optionSpriteObject;
    public GameObject optionPosition, placedSlotPosition;
    public GameObject collidedObject;

    public string optionValue;

    public bool isPlaceable, isPlacedAnswer;

    public P61_GameManager_297 gameManager_SC;

    void OnTriggerEnter2D(Collider2D in_object)
    {
        if (in_object.gameObject.tag == "One"
            && !((bool)collidedObject == (bool)in_object.gameObject))
        {
            Debug.Log("is touching slot: " + in_object.gameObject.name);
            collidedObject = in_object.gameObject;
            isPlaceable = true;
        }
    }

    void OnTriggerExit2D(Collider2D in_object)
    {
        if (in_object.gameObject.tag == "One"
            && collidedObject == in_object.gameObject)
        {
            Debug.Log("exit slot");
            collidedObject = null;
            isPlaceable = false;
        }
    }

    public void OnPressOption()
    {
        // Raising the panel depth from 15 to 18 draws the dragged piece above its neighbours;
        // OnReleaseOption puts it back to 15.
        optionPanel.GetComponent<UIPanel>().depth = 18;
        TweenScale.Begin(gameObject, 0.1f, Vector3.one);
    }

    public void OnReleaseOption()
    {
        // Three cases: over a slot and not yet placed, the manager takes the piece; over a slot
        // and already placed, it goes back to its recorded slot; over no slot, it returns home at
        // 0.8 scale and, if it had been placed, the manager is told to remove its answer.
        if (isPlaceable && !isPlacedAnswer)
        {
            gameManager_SC.PlacingOptionInSlot(gameObject, optionValue);
            isPlacedAnswer = true;
        }
        else if (isPlaceable && isPlacedAnswer)
        {
            PutOptionBackSlot();
        }
        else if (!isPlaceable)
        {
            TweenPosition.Begin(gameObject, 0.1f, optionPosition.transform.localPosition);
            TweenScale.Begin(gameObject, 0.1f, new Vector3(0.8f, 0.8f, 1));

            if (isPlacedAnswer)
            {
                isPlacedAnswer = false;
                collidedObject = null;
                gameManager_SC.RemoveOptionAnswer(gameObject, optionValue);
            }
        }

        optionPanel.GetComponent<UIPanel>().depth = 15;
        isPlaceable = false;
    }

    public void SetUpOption(string in_optionValue, GameObject in_optionPosition, Sprite in_optionSprite)
    {
        optionValue = in_optionValue;
        optionPosition = in_optionPosition;

        optionSpriteObject.GetComponent<UI2DSprite>().sprite2D = in_optionSprite;
		optionSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
        // Scale zero keeps the piece invisible after setup until something sets or tweens its
        // scale, such as OnPressOption's TweenScale to one.
        gameObject.transform.localScale = Vector3.zero;

        collidedObject = null;
        placedSlotPosition = null;

        isPlaceable = false;
        isPlacedAnswer = false;
    }

    public void SetUpSlotPosition(GameObject in_slotPosition)
    {
        placedSlotPosition = in_slotPosition;
    }

    public void PutOptionOutScreen()
    {
        // x = -2000 parks the piece away from its layout position; PutOptionInScreen restores it
        // from optionPosition.
        gameObject.transform.localPosition = new Vector3(-2000, 0, 0);
    }

    public void PutOptionInScreen()
    {
        gameObject.transform.localPosition = optionPosition.transform.localPosition;
    }

    public void PutOptionBackSlot()
    {
        TweenPosition.Begin(gameObject, 0.1f, placedSlotPosition.transform.localPosition);
    }
}
