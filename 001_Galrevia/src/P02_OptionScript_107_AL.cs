using UnityEngine;
using System.Collections.Generic;

public class P02_OptionScript_107_AL : MonoBehaviour 
{
		/// <summary>
		/// Only one game flag is expected to be set. OnClickOption checks is107, is108, is130 and
		/// is156 in that order and forwards to the manager of the first flag that is true.
		/// </summary>
		public bool is107 = false;
		public bool is108 = false;
		public bool is130 = false;
		public bool is156 = false;
		public GameObject mainParent;
    public UI2DSprite optionSpriteClass;
		public UILabel optionValueLabelClass;
		public GameObject preMotionTScaleObject;
    public bool isOption;
    public bool isLoadedObject;
		public bool isAnswerOption;
		public Sprite value1Sprite;
		public Sprite value2Sprite;
		public Sprite value3Sprite;
		public Sprite value4Sprite;
		public Sprite value5Sprite;
		public int spriteID;
		public int optionIntValue;
    public GameObject position3Parent;
    public GameObject position4Parent;
		public GameObject position5Parent;
    public GameObject position6Parent;
    public List<GameObject> initialPosition3 = new List<GameObject>();
    public List<GameObject> initialPosition4 = new List<GameObject>();
    public List<GameObject> initialPosition5 = new List<GameObject>();
    public List<GameObject> initialPosition6 = new List<GameObject>();
    public P02_GameManager_107_AL gameManager107AL;
    public P02_GameManager_108 gameManager108;
		public P02_GameManager_130 gameManager130;
		public P02_GameManager_156 gameManager156;
    /// <summary>
    /// Captured in Start and used as the grow-to target in PutOptionOnScreen and SetUpLoadedOption.
    /// If either runs before Start, this is still Vector3.zero, so the tween ends at zero scale.
    /// </summary>
    private Vector3 initialOptionScale;

    //******************************************

    private void Start ()
    {
        initialOptionScale = mainParent.transform.localScale;
    }

    public void OnClickOption ()         
    {
        if (is107) //107
        {
            gameManager107AL.OnClickOption(optionIntValue, spriteID);
        }
        else if (is108) //108
        {
            gameManager108.OnClickOption(optionIntValue, spriteID);
        }
        else if (is130) //130
        {
            gameManager130.OnClickOption(optionIntValue, spriteID);
        }
        else if (is156) //156
        {
            gameManager156.OnClickOption(optionIntValue, spriteID);
        }
        // The option hides after the click whether or not any flag matched and a manager was
        // called.
        mainParent.SetActive(false);
    }

    //107AL
    public void SetUpOption (int in_optionValue, int in_positionID, int in_positionParentID, List<int> in_optionValueList) 
    {
				// The sprite is picked by the value's position in the list, not by the value
				// itself. For example, with list {12, 7, 30} and value 30, spriteID is 2, which
				// selects value3Sprite. A value missing from the list gives -1, which falls to the
				// default case and uses value1Sprite.
				spriteID = in_optionValueList.FindIndex(test => test == in_optionValue);
				Debug.Log ("set up option object: "+gameObject.name+", optionValue: "+in_optionValue+", spriteIDFromList: "+spriteID);
        SetUpOptionSprite(spriteID);
        optionIntValue = in_optionValue;
        optionValueLabelClass.text = in_optionValue.ToString();
        // Parent IDs 3 to 6 pick both the layout parent and its matching list of slot objects, and
        // in_positionID indexes that list. Any other parent ID leaves the parent and position as
        // they were.
        switch (in_positionParentID)
        {
            case 3:
                // The reparent is followed by overwriting localPosition, so only the slot's local
                // position decides where the option ends up.
                mainParent.transform.parent = position3Parent.transform;
                mainParent.transform.localPosition = initialPosition3[in_positionID].transform.localPosition;
            break;
            
            case 4:
                mainParent.transform.parent = position4Parent.transform;
                mainParent.transform.localPosition = initialPosition4[in_positionID].transform.localPosition;
            break;
            
            case 5:
                mainParent.transform.parent = position5Parent.transform;
                mainParent.transform.localPosition = initialPosition5[in_positionID].transform.localPosition;
            break;
            
            case 6:
                mainParent.transform.parent = position6Parent.transform;
                mainParent.transform.localPosition = initialPosition6[in_positionID].transform.localPosition;
            break;
        }    
    }

		private void SetUpOptionSprite (int in_spritID)
		{
			switch (in_spritID)
			{
					case 0: optionSpriteClass.sprite2D = value1Sprite; break;
					case 1: optionSpriteClass.sprite2D = value2Sprite; break;
					case 2: optionSpriteClass.sprite2D = value3Sprite; break;
					case 3: optionSpriteClass.sprite2D = value4Sprite; break;
					// Indexes 4 and 5 share the fifth sprite.
					case 4: case 5: optionSpriteClass.sprite2D = value5Sprite; break;
					default: Debug.Log ("error in set up option sprite: "+in_spritID); optionSpriteClass.sprite2D = value1Sprite; break;
			}
		  // Resizes the widget to the new sprite's native size, since the sprites can differ in
		  // size.
		  optionSpriteClass.MakePixelPerfect();
		}

    public void PutOptionOnScreen ()
    {
        // Scale is zeroed before activation so the object does not flash at full size before the
        // tween grows it.
        mainParent.transform.localScale = Vector3.zero;
				mainParent.SetActive (true);
				TweenScale.Begin(mainParent, 0.2f, initialOptionScale);
    }
		
		public void ResetOptionObject ()
		{
			// This only collapses the scale. The object stays active, so a later tween can bring
			// it back.
			mainParent.transform.localScale = Vector3.zero;
		}

		public void ResetPreMotionTScale (Vector3 in_scale) 
		{
			preMotionTScaleObject.transform.localScale = in_scale;
		}

		/// <summary>
		/// The sprite index arrives directly rather than being looked up in a list. The stored
		/// optionIntValue and spriteID are not updated here, so a later click reports whatever they
		/// held before.
		/// </summary>
		public void SetUpLoadedOption (int in_optionValue, int in_spriteID)
		{
			mainParent.transform.localScale = Vector3.zero;
			SetUpOptionSprite (in_spriteID);
			optionValueLabelClass.text = in_optionValue.ToString();
			TweenScale.Begin(mainParent, 0.2f, initialOptionScale);
		}

		//107AL
		public void SetUpAnswerOption (int in_optionValue, List<int> in_optionValueList) 
    {
				// Same list lookup as SetUpOption, but there is no repositioning, and the option
				// stays at zero scale until OnOffAnswerOption shows it.
				spriteID = in_optionValueList.FindIndex(test => test == in_optionValue);
				Debug.Log ("set up answer option, optionValue: "+in_optionValue+", spriteIDFromList: "+spriteID);
        SetUpOptionSprite(spriteID);
        optionIntValue = in_optionValue;
        optionValueLabelClass.text = in_optionValue.ToString();
				mainParent.transform.localScale = Vector3.zero;
		}

		public void OnOffAnswerOption (bool in_isOn)
		{
			if (in_isOn)
			{
				// Showing tweens to a fixed 0.8 scale over 0.2 seconds rather than to
				// initialOptionScale. Hiding shrinks to zero in half that time.
				TweenScale.Begin(mainParent, 0.2f, new Vector3(0.8f, 0.8f, 1));
			}
			else
			{
				TweenScale.Begin(mainParent, 0.1f, Vector3.zero);
			}			
		}
}
