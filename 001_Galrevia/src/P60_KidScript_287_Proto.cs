/*
 * Switches one kid character between idle, inactive, happy and sad looks, and shows the object
 * given to it and a correct or wrong icon. Awake caches the main parent's scale tween and sprite,
 * which every state method then uses. The scale tween is enabled only by the happy and sad states;
 * the others disable it and restore a scale of one, or 0.85 when inactive.
 */
using UnityEngine;

public class P60_KidScript_287_Proto : MonoBehaviour
{
    public GameObject kidMainParent;
    public GameObject idleStateParent;
    public GameObject happyStateParent;
    public GameObject sadStateParent;
    public GameObject inactiveStateParent;
    public GameObject kidContainer;
    public GameObject givenObjectSpriteObject;
    public GameObject correctIconSpiteObject;
    public GameObject wrongIconSpriteObject;
    public TweenHeight glow_TweenScale;
    TweenScale mainParentTScale;
    UI2DSprite mainParent2DSprite;
    /// <summary>
    /// Cached here so the state methods do not look the components up each call; the glow tween is
    /// rewound so it starts from its beginning.
    /// </summary>
    void Awake()
    {
        mainParentTScale = kidMainParent.GetComponent<TweenScale>();
        mainParent2DSprite = kidMainParent.GetComponent<UI2DSprite>();
        glow_TweenScale.ResetToBeginning();
    }

    public void OffAllStates()
    {
        idleStateParent.SetActive(false);
        happyStateParent.SetActive(false);
        sadStateParent.SetActive(false);
        inactiveStateParent.SetActive(false);
    }

    /// <summary>
    /// Returns the kid to idle for a new round: given object shrunk to zero, both result icons
    /// hidden, scale tween stopped and scale put back to one.
    /// </summary>
    public void ResetKid()
    {
        OffAllStates();
        idleStateParent.SetActive(true);
        givenObjectSpriteObject.transform.localScale = Vector3.zero;
        correctIconSpiteObject.SetActive(false);
        wrongIconSpriteObject.SetActive(false);
        mainParentTScale.enabled = false;
        kidMainParent.transform.localScale = Vector3.one;
        kidMainParent.SetActive(true);
    }

    public void OnOffKidContainer(bool in_isOn)
    {
        kidContainer.SetActive(in_isOn);
    }

    public void OnIdleState()
    {
        glow_TweenScale.ResetToBeginning();
        idleStateParent.SetActive(true);
        inactiveStateParent.SetActive(false);
        mainParentTScale.enabled = false;
        kidMainParent.transform.localScale = Vector3.one;
        mainParent2DSprite.color = Color.white;
        OnOffKidContainer(true);
        glow_TweenScale.PlayForward();
    }

    /// <summary>
    /// Inactive means greyed, shrunk to 0.85 and with the kid container hidden.
    /// </summary>
    public void OnInactiveState()
    {
        inactiveStateParent.SetActive(true);
        idleStateParent.SetActive(false);
        mainParent2DSprite.color = Color.grey;
        kidMainParent.transform.localScale = new Vector3(.85f, .85f, .85f);
        OnOffKidContainer(false);
    }

    /// <summary>
    /// Happy and sad do not turn each other off, so OffAllStates or ResetKid is needed between
    /// rounds.
    /// </summary>
    public void OnHappyState()
    {
        happyStateParent.SetActive(true);
        idleStateParent.SetActive(false);
        inactiveStateParent.SetActive(false);
        mainParentTScale.enabled = true;
        mainParent2DSprite.color = Color.white;
    }

    public void OnSadState()
    {
        sadStateParent.SetActive(true);
        idleStateParent.SetActive(false);
        inactiveStateParent.SetActive(false);
        mainParentTScale.enabled = true;
        mainParent2DSprite.color = Color.white;
    }

    /// <summary>
    /// Starts at zero scale so the 0.3 s BounceIn tween pops the given object in.
    /// </summary>
    public void SetKidGivenObjectSprite(Sprite in_sprite)
    {
        givenObjectSpriteObject.transform.localScale = Vector3.zero;
        givenObjectSpriteObject.GetComponent<UI2DSprite>().sprite2D = in_sprite;
        givenObjectSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
        TweenScale.Begin(givenObjectSpriteObject, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
    }

    /// <summary>
    /// Neither icon is hidden here; ResetKid clears both.
    /// </summary>
    public void ShowResultIcon(bool in_isCorrect)
    {
        if (in_isCorrect)
        {
            correctIconSpiteObject.SetActive(true);
        }
        else
        {
            wrongIconSpriteObject.SetActive(true);
        }
    }
}
