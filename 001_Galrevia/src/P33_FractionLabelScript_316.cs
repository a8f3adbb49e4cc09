/*
 * Treats a fraction as one unit: two UILabels for the numerator and denominator, plus an optional
 * list of line sprites. The setup methods write text and color, two methods set alpha instantly,
 * and one fades everything to full alpha. Each loop over lineSpriteClassList checks its count
 * first, so a fraction with no line sprites works the same way.
 */
using UnityEngine;
using System.Collections.Generic; //for list array

public class P33_FractionLabelScript_316 : MonoBehaviour 
{
	public GameObject mainParent;
	public UILabel numeratorLabelClass;
	public UILabel denomenatorLabelClass;
	public List<UI2DSprite> lineSpriteClassList = new List<UI2DSprite>();

	void Start()
	{
	}

	public void OnOffFractionLabel(bool in_isOn)
	{
		// This only toggles the parent object and leaves text, color and alpha as they are.
		mainParent.SetActive(in_isOn);
	}

	public void SetUpFractionLabel(string in_numerator, string in_denomenator)
	{
		numeratorLabelClass.text = in_numerator;
		denomenatorLabelClass.text = in_denomenator;
	}

	/// <summary>
	/// This overload writes the text and then applies one color to both labels and every line
	/// sprite.
	/// </summary>
	public void SetUpFractionLabel(string in_numerator, string in_denomenator, Color in_labelColor)
	{
		numeratorLabelClass.text = in_numerator;
		denomenatorLabelClass.text = in_denomenator;

		SetUpLabelColor(in_labelColor);
	}

	public void SetUpLabelColor(Color in_labelColor)
	{	
		numeratorLabelClass.color = in_labelColor;
		denomenatorLabelClass.color = in_labelColor;

		//if line sprite is not empty
		if(lineSpriteClassList.Count != 0)
		{
			foreach(UI2DSprite temp_sprite in lineSpriteClassList)
			{
				temp_sprite.color = in_labelColor;
			}
		}
	}

	public void SetFractionLabelToAlpha()
	{
		numeratorLabelClass.alpha = 0.0f;
		denomenatorLabelClass.alpha = 0.0f;

		//if line sprite is not empty
		if(lineSpriteClassList.Count != 0)
		{
			foreach(UI2DSprite temp_sprite in lineSpriteClassList)
			{
				temp_sprite.alpha = 0.0f;
			}
		}
	}

	public void SetFractionLabelToNotAlpha()
	{
		numeratorLabelClass.alpha = 1.0f;
		denomenatorLabelClass.alpha = 1.0f;
		
		//if line sprite is not empty
		if(lineSpriteClassList.Count != 0)
		{
			foreach(UI2DSprite temp_sprite in lineSpriteClassList)
			{
				temp_sprite.alpha = 1.0f;
			}
		}
	}

	public void PlayFractionLabelTweenAlpha()
	{
		// Each tween runs from the element's current alpha to 1 over 0.2 s. If the elements are
		// already at full alpha, nothing visible happens, so SetFractionLabelToAlpha should run
		// first for a fade-in. The same tween variable is reused for each element.
		TweenAlpha temp_tweenAlpha = TweenAlpha.Begin(numeratorLabelClass.gameObject, 0.2f, 1.0f);
		temp_tweenAlpha.method = UITweener.Method.BounceIn;

		temp_tweenAlpha = TweenAlpha.Begin(denomenatorLabelClass.gameObject, 0.2f, 1.0f);
		temp_tweenAlpha.method = UITweener.Method.BounceIn;
		
		//if line sprite is not empty
		if(lineSpriteClassList.Count != 0)
		{
			foreach(UI2DSprite temp_sprite in lineSpriteClassList)
			{
				temp_tweenAlpha = TweenAlpha.Begin(temp_sprite.gameObject, 0.2f, 1.0f);
				temp_tweenAlpha.method = UITweener.Method.BounceIn;
			}
		}
	}
	
}
