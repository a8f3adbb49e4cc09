/*
 * Drives one answer option: it shows a value as a plain number, a localized word, or an activated
 * object group, and passes clicks to one of two game managers. RegisterVariablesReference has to
 * run before any setup call. It caches the tween components and per-group animators that
 * SetIsSelected, OnOffOptionTween and OnOffObjectsAnimator rely on. SetUpOption prepares a
 * clickable option at a given position, while SetUpAnswerOption fills a slot with its collider and
 * tweens off. The isSelected flag decides which manager call a click makes, and turning the
 * highlight on animates only the group whose number matches optionValue.
 */
using System.Collections.Generic;
using UnityEngine;

public class P22_OptionScript_343 : MonoBehaviour
{
    [Header("Parent Object")]
    [SerializeField]
    public GameObject optionMainParent;
    [SerializeField]
    public GameObject optionAnimatorParent;
    [SerializeField]
    public GameObject optionColliderObject;

    [Header("Particle System")]
    [SerializeField]
    public ParticleSystem optionCorrectParticle;

    [Header("Object Animator")]
    Animator object1Animator;
    Animator[] object2AnimatorArray;
    Animator[] object3AnimatorArray;
    Animator[] object4AnimatorArray;
    Animator[] object5AnimatorArray;
    Animator[] object6AnimatorArray;
    Animator[] object7AnimatorArray;
    Animator[] object8AnimatorArray;
    Animator[] object9AnimatorArray;
    Animator[] object10AnimatorArray;

    [Header("Object")]
    public List<GameObject> optionObjectValueList = new List<GameObject>();

    [SerializeField]
    public UILabel optionValueLabelClass;

    /// <summary>
    /// Changed only through SetIsSelected; OnClickOption reads it to choose the manager call.
    /// </summary>
    public bool isSelected;
    /// <summary>
    /// Kept as a string because it is both the label source and the switch key in
    /// OnOffObjectsAnimator; only "1" to "10" match an animator group there.
    /// </summary>
    public string optionValue;
    public FlashCardGameManager gameManager;
    public P22_GameManager_343_AL gameManagerAL;

    /// <summary>
    /// Chooses between gameManagerAL and gameManager for clicks, so only the matching manager has
    /// to be assigned.
    /// </summary>
    public bool isAL;

    void Start()
    {
    }

    void Update()
    {
    }
    /// <summary>
    /// When isAL is false, both branches make the same gameManager.OnClickOption call, so selection
    /// state only matters on the AL path. There, a selected option calls OnClickSelectedOption with
    /// no arguments, and an unselected one sends this object and its value to
    /// OnClickUnselectedOption.
    /// </summary>
    public void OnClickOption()
    {
        if (isSelected)
        {
                if (isAL)
                {
                    gameManagerAL.OnClickSelectedOption();
                }
                else
                {
                    gameManager.OnClickOption(this.gameObject, this.optionValue);
                }
        }
        else
        {
            if(isAL)
            {
                gameManagerAL.OnClickUnselectedOption(this.gameObject, this.optionValue);
            }
            else
            {
                gameManager.OnClickOption(this.gameObject, this.optionValue);
            }
            
        }
        
    }
    TweenScale optionTScale;
    TweenRotation optionTRotation;
    /// <summary>
    /// Must run before SetUpOption, SetUpAnswerOption or any tween toggle, because those read the
    /// cached tweens and animators. An empty list fails at index 0. Entries past index 9 fall to
    /// the default branch and are only logged, so their animators are never cached.
    /// </summary>
    public void RegisterVariablesReference()
    {
        optionTScale = optionAnimatorParent.GetComponent<TweenScale>();
        optionTRotation = optionAnimatorParent.GetComponent<TweenRotation>();

        object1Animator = optionObjectValueList[0].GetComponentInChildren<Animator>();

        for (int i = 1; i < optionObjectValueList.Count; i++)
        {
            Animator[] tempAnimatorArray = optionObjectValueList[i].GetComponentsInChildren<Animator>();

            // List index i maps to array i+1; for example, i = 4 fills object5AnimatorArray.
            switch(i)
            {
                case 1:
                    // The array returned by GetComponentsInChildren is what the field finally
                    // holds, so its length is however many animators were found under that entry.
                    object2AnimatorArray = new Animator[tempAnimatorArray.Length];
                    object2AnimatorArray = tempAnimatorArray;
                    break;
                case 2:
                    object3AnimatorArray = new Animator[tempAnimatorArray.Length];
                    object3AnimatorArray = tempAnimatorArray;
                    break;
                case 3:
                    object4AnimatorArray = new Animator[tempAnimatorArray.Length];
                    object4AnimatorArray = tempAnimatorArray;
                    break;
                case 4:
                    object5AnimatorArray = new Animator[tempAnimatorArray.Length];
                    object5AnimatorArray = tempAnimatorArray;
                    break;
                case 5:
                    object6AnimatorArray = new Animator[tempAnimatorArray.Length];
                    object6AnimatorArray = tempAnimatorArray;
                    break;
                case 6:
                    object7AnimatorArray = new Animator[tempAnimatorArray.Length];
                    object7AnimatorArray = tempAnimatorArray;
                    break;
                case 7:
                    object8AnimatorArray = new Animator[tempAnimatorArray.Length];
                    object8AnimatorArray = tempAnimatorArray;
                    break;
                case 8:
                    object9AnimatorArray = new Animator[tempAnimatorArray.Length];
                    object9AnimatorArray = tempAnimatorArray;
                    break;
                case 9:
                    object10AnimatorArray = new Animator[tempAnimatorArray.Length];
                    object10AnimatorArray = tempAnimatorArray;
                    break;
                default:
                    Debug.Log("error in set up references");
                    break;
            }
        }
    }
    /// <summary>
    /// Order matters here. The reset hides old groups and clears the label, and
    /// SetIsSelected(false) stops tweens and animators but leaves the collider enabled so the
    /// option stays clickable. Only after that are the new value, position and display applied.
    /// </summary>
    public void SetUpOption(string in_optionValue, string in_type, Vector3 in_position)
    {
        ResetOptionObjectValueList();

        SetIsSelected(false);

        optionValue = in_optionValue;
        optionMainParent.transform.localPosition = in_position;

        // Only "number", "text" and "object" are recognised; any other type is logged and leaves
        // the option blank, because the reset already cleared it.
        if (in_type == "number")
        {
            optionValueLabelClass.text = in_optionValue;
        }
        else if (in_type == "text")
        {
            // Maps "0" to "20" onto localization keys; for example, "7" shows the string for key
            // "Seven". Any other value is logged and leaves the label empty.
            switch (in_optionValue)
            {
                case "0":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Zero");
                    break;
                case "1":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("One");
                    break;
                case "2":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Two");
                    break;
                case "3":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Three");
                    break;
                case "4":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Four");
                    break;
                case "5":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Five");
                    break;
                case "6":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Six");
                    break;
                case "7":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seven");
                    break;
                case "8":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eight");
                    break;
                case "9":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nine");
                    break;
                case "10":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Ten");
                    break;
                case "11":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eleven");
                    break;
                case "12":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twelve");
                    break;
                case "13":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Thirteen");
                    break;
                case "14":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fourteen");
                    break;
                case "15":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fifteen");
                    break;
                case "16":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Sixteen");
                    break;
                case "17":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seventeen");
                    break;
                case "18":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eighteen");
                    break;
                case "19":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nineteen");
                    break;
                case "20":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twenty");
                    break;
                default:
                    Debug.Log("error at convert question to string");
                    break;
            }
        }
        else if (in_type == "object")
        {
            // Value n activates list entry n-1; for example, "3" shows entry 2. A non-numeric
            // value makes int.Parse throw, and "0" gives index -1, which makes the list indexer
            // throw.
            int tempValue = int.Parse(in_optionValue) - 1;
            optionObjectValueList[tempValue].SetActive(true);
        }
        else
        {
            Debug.Log("error in set up option type: " + in_type);
        }
    }
    /// <summary>
    /// Called first by both setup methods so that a previous option's group or label never remains
    /// visible next to the new one.
    /// </summary>
    void ResetOptionObjectValueList()
    {
        foreach (GameObject temp in optionObjectValueList)
        {
            temp.SetActive(false);
        }

        optionValueLabelClass.text = string.Empty;
    }
    /// <summary>
    /// The collider is enabled in both branches; only the tween state and the flag differ. That
    /// means an option reset through SetUpOption can still be clicked.
    /// </summary>
    public void SetIsSelected(bool in_isSelected)
    {
        if (in_isSelected)
        {
            OnOffOptionCollider(true);
            OnOffOptionTween(true);
            isSelected = true;
        }
        else
        {
            OnOffOptionCollider(true);
            OnOffOptionTween(false);
            isSelected = false;
        }
    }
    /// <summary>
    /// Turning on enables the scale and rotation tweens plus the animators for the current value.
    /// Turning off disables them and then snaps the parent to scale (0.85, 0.85, 1) with zero
    /// rotation, so a tween stopped mid-play does not leave the option in a half-animated pose.
    /// </summary>
    public void OnOffOptionTween(bool in_isOn)
    {
        if (in_isOn)
        {
            optionTScale.enabled = true;
            optionTRotation.enabled = true;

            OnOffObjectsAnimator(true);
        }
        else
        {
            optionTScale.enabled = false;
            optionTRotation.enabled = false;

            OnOffObjectsAnimator(false);
            optionAnimatorParent.transform.localScale = new Vector3(.85f, .85f, 1);
            optionAnimatorParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
    /// <summary>
    /// Switching on enables only the group that matches optionValue, using its first n animators;
    /// for example, "4" enables object4AnimatorArray[0] through [3]. Values outside "1" to "10",
    /// such as "0" or "15", are only logged. Switching off ignores optionValue and disables
    /// object1Animator plus a fixed count in every array, so all nine arrays must already be
    /// registered.
    /// </summary>
    public void OnOffObjectsAnimator(bool in_isOn)
    {
        if (in_isOn)
        {
            switch(optionValue)
            {
                case "1":
                    object1Animator.enabled = in_isOn;
                    break;
                case "2":
                    // The loop bound equals the option's value, so group n must contain at least n
                    // animators, or indexing throws IndexOutOfRangeException.
                    for (int i = 0; i < 2; i++)
                    {
                        object2AnimatorArray[i].enabled = in_isOn;
                    }
                    break;
                case "3":
                    for (int i = 0; i < 3; i++)
                    {
                        object3AnimatorArray[i].enabled = in_isOn;
                    }
                    break;
                case "4":
                    for (int i = 0; i < 4; i++)
                    {
                        object4AnimatorArray[i].enabled = in_isOn;
                    }
                    break;
                case "5":
                    for (int i = 0; i < 5; i++)
                    {
                        object5AnimatorArray[i].enabled = in_isOn;
                    }
                    break;
                case "6":
                    for (int i = 0; i < 6; i++)
                    {
                        object6AnimatorArray[i].enabled = in_isOn;
                    }
                    break;
                case "7":
                    for (int i = 0; i < 7; i++)
                    {
                        object7AnimatorArray[i].enabled = in_isOn;
                    }
                    break;
                case "8":
                    for (int i = 0; i < 8; i++)
                    {
                        object8AnimatorArray[i].enabled = in_isOn;
                    }
                    break;
                case "9":
                    for (int i = 0; i < 9; i++)
                    {
                        object9AnimatorArray[i].enabled = in_isOn;
                    }
                    break;
                case "10":
                    for (int i = 0; i < 10; i++)
                    {
                        object10AnimatorArray[i].enabled = in_isOn;
                    }
                    break;
                default:
                    Debug.Log("error in set up references");
                    break;
            }
        }
        else
        {
            // Every group is cleared regardless of the current value, so the previous option's
            // animators stop even when the new value differs.
            object1Animator.enabled = false;

            for (int i = 0; i < 2; i++)
            {
                object2AnimatorArray[i].enabled = false;
            }

            for (int i = 0; i < 3; i++)
            {
                object3AnimatorArray[i].enabled = false;
            }

            for (int i = 0; i < 4; i++)
            {
                object4AnimatorArray[i].enabled = false;
            }

            for (int i = 0; i < 5; i++)
            {
                object5AnimatorArray[i].enabled = false;
            }

            for (int i = 0; i < 6; i++)
            {
                object6AnimatorArray[i].enabled = false;
            }

            for (int i = 0; i < 7; i++)
            {
                object7AnimatorArray[i].enabled = false;
            }

            for (int i = 0; i < 8; i++)
            {
                object8AnimatorArray[i].enabled = false;
            }

            for (int i = 0; i < 9; i++)
            {
                object9AnimatorArray[i].enabled = false;
            }

            for (int i = 0; i < 10; i++)
            {
                object10AnimatorArray[i].enabled = false;
            }
        }
    }
    /// <summary>
    /// GetComponent runs on every call, so a missing BoxCollider2D surfaces as a
    /// NullReferenceException here rather than during registration.
    /// </summary>
    public void OnOffOptionCollider(bool in_isOn)
    {
        optionColliderObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
    }

    /// <summary>
    /// Play and Stop act on the assigned particle system each time, so repeated calls simply
    /// restart or stop it.
    /// </summary>
    public void OnOffOptionParticle(bool in_isOn)
    {
        if (in_isOn)
        {
            optionCorrectParticle.Play();
        }
        else
        {
            optionCorrectParticle.Stop();
        }
    }
    /// <summary>
    /// Uses the same display rules as SetUpOption, but with no position change, tweens and collider
    /// both off, and isSelected left unchanged. It suits a slot that shows a value without taking
    /// clicks.
    /// </summary>
    public void SetUpAnswerOption(string in_optionValue, string in_type)
    {
        ResetOptionObjectValueList();
        // OnOffOptionTween(false) reads every animator array, so RegisterVariablesReference must
        // have run before this call.
        OnOffOptionTween(false);
        OnOffOptionCollider(false);

        // Stored before the display branch so a later OnOffObjectsAnimator(true) call would
        // animate the group for this value.
        optionValue = in_optionValue;

        if (in_type == "number")
        {
            optionValueLabelClass.text = in_optionValue;
        }
        else if (in_type == "text")
        {
            // Same key mapping as in SetUpOption; for example, "12" looks up "Twelve", and
            // unmatched values log and leave the label empty.
            switch (in_optionValue)
            {
                case "0":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Zero");
                    break;
                case "1":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("One");
                    break;
                case "2":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Two");
                    break;
                case "3":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Three");
                    break;
                case "4":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Four");
                    break;
                case "5":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Five");
                    break;
                case "6":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Six");
                    break;
                case "7":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seven");
                    break;
                case "8":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eight");
                    break;
                case "9":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nine");
                    break;
                case "10":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Ten");
                    break;
                case "11":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eleven");
                    break;
                case "12":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twelve");
                    break;
                case "13":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Thirteen");
                    break;
                case "14":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fourteen");
                    break;
                case "15":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fifteen");
                    break;
                case "16":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Sixteen");
                    break;
                case "17":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seventeen");
                    break;
                case "18":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eighteen");
                    break;
                case "19":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nineteen");
                    break;
                case "20":
                    optionValueLabelClass.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twenty");
                    break;
                default:
                    Debug.Log("error at convert question to string");
                    break;
            }
        }
        else if (in_type == "object")
        {
            // Same index rule as SetUpOption: "5" activates entry 4, and non-numeric or zero
            // values throw.
            int tempValue = int.Parse(in_optionValue) - 1;
            optionObjectValueList[tempValue].SetActive(true);
        }
        else
        {
            // Unknown types are logged, and the slot stays blank with its collider off.
            Debug.Log("error in set up option type: " + in_type);
        }
    }
}
