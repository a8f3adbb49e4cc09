/*
 * Drives one draggable answer option in a tutorial where options are dropped onto kids tagged One,
 * Two or Three. A trigger remembers which kid the option overlaps, and on release the option is
 * either handed to the game manager's PutOptionToKid or tweened back to its indicator object,
 * which marks its resting place. The indicator and the enlarged option sprite swap visibility as
 * the option is picked up and put back. Swiping on the game manager is turned off while an option
 * is held and turned back on at release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionScript_P287_TutorialPrototype : MonoBehaviour
{
    public GameObject optionContainer;
    public GameObject optionSpriteObject;
    public GameObject optionIndicatorObject;
    public GameObject glowingSpriteObject;
    public GameObject collidedObject;
    public string optionSpriteID;
    public string positionID;
    public bool isTouchKid;
    public bool isPlacedAnswer;
    public Sprite optionSprite;
    public GameManager_P287_TutorialPrototype gameManagerScript;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Only these three tags count; entering a second kid replaces the remembered one with the
    /// latest.
    /// </summary>
    void OnTriggerEnter2D(Collider2D in_object)
    {
        if (in_object.gameObject.tag == "One" || in_object.gameObject.tag == "Two" || in_object.gameObject.tag == "Three")
        {
            collidedObject = in_object.gameObject;
            isTouchKid = true;
        }
    }

    /// <summary>
    /// Clears only when leaving the remembered kid, so leaving an older overlap does not cancel a
    /// newer one.
    /// </summary>
    void OnTriggerExit2D(Collider2D in_object)
    {
        if (collidedObject == in_object.gameObject)
        {
            collidedObject = null;
            isTouchKid = false;
        }
    }

    public void OnPressOption()
    {
        Debug.Log("on press option");
        optionSpriteObject.SetActive(true);
        optionIndicatorObject.SetActive(false);
        TweenScale.Begin(optionSpriteObject, 0.2f, new Vector3(1.1f, 1.1f, 1));
        glowingSpriteObject.SetActive(true);
        gameManagerScript.isAbleSwiping = false;
    }

    /// <summary>
    /// collidedObject is set whenever isTouchKid is true, so its tag names the kid that receives
    /// the answer; the option then hides itself until returned.
    /// </summary>
    public void OnReleaseOption()
    {
        glowingSpriteObject.SetActive(false);
        if (isTouchKid)
        {
            gameManagerScript.PutOptionToKid(this.gameObject, collidedObject.tag, optionSprite);
            isPlacedAnswer = true;
            this.gameObject.SetActive(false);
        }
        else
        {
            PutOptionBackPosition();
        }
        gameManagerScript.isAbleSwiping = true;
    }

    /// <summary>
    /// Sets the indicator before touching it, copies the same sprite to both objects, and names
    /// both "spriteID,positionID", e.g. IDs "7" and "2" give "7,2".
    /// </summary>
    public void SetUpOption(string in_optionSpriteID, string in_positionID, Sprite in_sprite, GameObject in_indicatorObject)
    {
        optionSpriteID = in_optionSpriteID;
        positionID = in_positionID;
        optionSprite = in_sprite;
        optionSpriteObject.GetComponent<UI2DSprite>().sprite2D = in_sprite;
        optionIndicatorObject = in_indicatorObject;
        optionIndicatorObject.GetComponent<UI2DSprite>().sprite2D = in_sprite;
        optionSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
        optionIndicatorObject.GetComponent<UI2DSprite>().MakePixelPerfect();
        optionIndicatorObject.SetActive(true);
        optionSpriteObject.SetActive(false);
        glowingSpriteObject.SetActive(false);
        in_indicatorObject.GetComponent<Animator>().enabled = true;
        this.gameObject.name = in_indicatorObject.name = in_optionSpriteID + "," + in_positionID;
    }

    /// <summary>
    /// Parks the option at x = -2000 in its parent's space; PutOptionInScreen undoes this by
    /// snapping back to the indicator's position.
    /// </summary>
    public void PutOptionOutScreen()
    {
        this.gameObject.transform.localPosition = new Vector3(-2000f, 0f, 0f);
    }

    public void PutOptionInScreen()
    {
        this.gameObject.transform.localPosition = optionIndicatorObject.transform.localPosition;
        collidedObject = null;
        isTouchKid = false;
    }

    public void PutOptionBackPosition()
    {
        // Removes this option from the game manager's list, then tweens back and clears the touch
        // and placed flags.
        gameManagerScript.RemoveOptionFromList(this.gameObject);
        StartCoroutine(StartPutOptionBackPositionAnimation());
        collidedObject = null;
        isTouchKid = false;
        isPlacedAnswer = false;
    }

    /// <summary>
    /// Reactivates an option that was hidden after being given to a kid, starting at zero scale on
    /// the indicator so the tween grows it back to full size.
    /// </summary>
    public void PutOptionFromKidBackPosition()
    {
        this.gameObject.transform.localPosition = optionIndicatorObject.transform.localPosition;
        this.gameObject.transform.localScale = Vector3.zero;
        this.gameObject.SetActive(true);
        gameManagerScript.RemoveOptionFromList(this.gameObject);
        StartCoroutine(StartPutOptionFromKidBackPositionAnimation());
        collidedObject = null;
        isTouchKid = false;
        isPlacedAnswer = false;
    }

    /// <summary>
    /// The sprite swap waits the same 0.1 s as the tweens, so the indicator reappears only once the
    /// option has arrived.
    /// </summary>
    IEnumerator StartPutOptionBackPositionAnimation()
    {
        TweenPosition.Begin(this.gameObject, 0.1f, optionIndicatorObject.transform.localPosition);
        TweenScale.Begin(optionSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.1f);
        optionIndicatorObject.SetActive(true);
        optionSpriteObject.SetActive(false);
    }

    IEnumerator StartPutOptionFromKidBackPositionAnimation()
    {
        TweenScale.Begin(this.gameObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.1f);
        optionIndicatorObject.SetActive(true);
        optionSpriteObject.SetActive(false);
    }
}
