/*
 * Controls one selectable option: it holds the option's value and sprite, its home position in the
 * question area and its slot position, plus flags for being placed in a slot and being the correct
 * answer. Start caches the glow's alpha and color tweens. SetUpOption, the glow switches and
 * ShowCorrectAnswer all use these cached tweens, so Start has to run before any of them are
 * called. SetUpOption returns the option to its home position with the glow off, and
 * ShowCorrectAnswer later either lights the glow or hides the option.
 */
using UnityEngine;

public class P61_OptionScript_297_AL : MonoBehaviour 
{
	public GameObject mainParent;
	public GameObject glowSpriteObject;

	public UI2DSprite optionSpriteClass;

	public string optionValue;

	public Vector3 questionPosition;
	public Vector3 slotPosition;

	public int optionRowIndex;

	public bool isLocatedSlot;
	public bool isCorrectAnswer;

	private TweenAlpha glowTAlphaClass;
	private TweenColor glowTColorClass;

	private void Start()
	{
		this.glowTAlphaClass = this.glowSpriteObject.GetComponent<TweenAlpha>();
		this.glowTColorClass = this.glowSpriteObject.GetComponent<TweenColor>();
	}

	public void SetUpOption(string in_optionString, Sprite in_optionSprite, Vector3 in_questionPosition, Vector3 in_slotPosition, int in_optionRowIndex)
	{
		this.optionValue = in_optionString;

		this.optionSpriteClass.sprite2D = in_optionSprite;
		this.optionSpriteClass.MakePixelPerfect();
		this.optionSpriteClass.alpha = 1.0f;
		this.mainParent.transform.localScale = Vector3.one;

		// The glow is placed at half the sprite's height, so this has to follow MakePixelPerfect,
		// which sets that height; a height of 80 gives y = 40.
		this.glowSpriteObject.transform.localPosition = new Vector3(0.0f, this.optionSpriteClass.height/2f, 0.0f);

		this.questionPosition = in_questionPosition;
		this.slotPosition = in_slotPosition;

		this.optionRowIndex = in_optionRowIndex;

		this.SetIsLocatedSlot(false);
		this.SetIsCorrectAnswer(false);

		this.mainParent.transform.localPosition = this.questionPosition;
		this.mainParent.transform.localScale = Vector3.one;

		this.OnOffGlowTColor(false);
		this.OnOffGlowTAlpha(false);
	}

	public void OnOffOptionCollider(bool in_isOn)
	{
		this.mainParent.GetComponent<BoxCollider2D>().enabled = in_isOn;
	}

	public void SetIsLocatedSlot(bool in_isLocated)
	{
		this.isLocatedSlot = in_isLocated;
	}

	public void OnOffGlowTAlpha(bool in_isOn)
	{
		this.glowTAlphaClass.enabled = in_isOn;

		if(!in_isOn)
		{
			// Disabling the tween only stops it at its current value, so alpha is forced to 0 to
			// leave no partly visible glow.
			this.glowSpriteObject.GetComponent<UI2DSprite>().alpha = 0.0f;
		}
	}

	public void OnOffGlowTColor(bool in_isOn)
	{
		this.glowTColorClass.enabled = in_isOn;

		if(!in_isOn)
		{
			// Same reason as the alpha case: the color is reset to white so no tinted frame
			// remains.
			this.glowSpriteObject.GetComponent<UI2DSprite>().color = Color.white;
		}
	}

	public void SetIsCorrectAnswer(bool in_isCorrect)
	{
		this.isCorrectAnswer = in_isCorrect;
	}

	public void ShowCorrectAnswer()
	{
		this.mainParent.transform.localPosition = this.questionPosition;
		this.mainParent.transform.localScale = Vector3.one;

		if(this.isCorrectAnswer)
		{
			this.OnOffGlowTAlpha(true);
			this.OnOffGlowTColor(true);
		}
		else
		{
			// A wrong option is hidden by zero scale and stays active, unlike SetUpAnswerObject
			// and OnOffCurrentOption, which deactivate.
			this.mainParent.transform.localScale = Vector3.zero;
		}
	}


	public void SetUpAnswerObject(string in_optionString, Sprite in_optionSprite)
	{
		// With a null sprite the object is hidden, but its value is still stored.
		if(in_optionSprite != null)
		{
			this.mainParent.SetActive(true);

			this.optionValue = in_optionString;
			this.optionSpriteClass.sprite2D = in_optionSprite;
			this.optionSpriteClass.MakePixelPerfect();
		}
		else
		{
			this.mainParent.SetActive(false);
			this.optionValue = in_optionString;
		}
	}


	public void OnOffCurrentOption(bool in_isOn)
	{
		if(in_isOn)
		{
			this.mainParent.SetActive(true);
		}
		else
		{
			this.mainParent.SetActive(false);
		}
	}
}
