/*
 * Each grid tile is a sand layer over a rock sprite that is uncovered once, either by touching an
 * object tagged Player or by a call to OnClickSandGrid. Uncovering plays smoke for five seconds,
 * drains the sand and reports a fossil to a game manager when one lies beneath. SetUpSandGridData
 * first picks a random rock and resets the sand to full, white and clickable. Update animates the
 * sand fill from the cleaning and returning flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P26_SandGridScript : MonoBehaviour
{
	public int gridID;
	public int gridXID;
	public int gridYID;
	public bool isFossilUnderneth;

	public bool isOpenSand;
	public bool isCleaningSand;
	public bool isReturningSand;
	public float sandFillAmount;

	public GameObject sandTopSpriteObject;
	public GameObject rockBottomSpriteObject;
	public GameObject smokeParticleObject;

	public P26_GameManager_210 adScriptManager;
	public P26_GameManager_210 gameManagerScript;
	
	public Sprite[] rockSpriteArray = new Sprite[3];


	void Start () 
	{
	}

	void Update () 
	{
		if(isCleaningSand)
		{
			// Drains at 3 per second, so full sand clears in about a third of a second; the last
			// frame may leave the value slightly below 0.
			sandFillAmount -= Time.deltaTime * 3;
			sandTopSpriteObject.GetComponent<UI2DSprite>().fillAmount = sandFillAmount;
			if(sandFillAmount <= 0)
			{
				isCleaningSand = false;
			}
		}

		if(isReturningSand)
		{
			// Refills at 5 per second, about 0.2 seconds from empty to full.
			sandFillAmount += Time.deltaTime * 5;
			sandTopSpriteObject.GetComponent<UI2DSprite>().fillAmount = sandFillAmount;
			if(sandFillAmount >= 1)
			{
				isReturningSand = false;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D in_collider)
	{
		if(in_collider.gameObject.tag == "Player")
		{
			OnClickSandGrid();
		}
	}

	public void OnClickSandGrid()
	{
		// This flag and the disabled collider keep a tile from opening twice until
		// SetUpSandGridData resets it.
		if(!isOpenSand)
		{
			OnOffSmokeParticleObject(true);
			isOpenSand = true;
			isCleaningSand = true;
			if(isFossilUnderneth)
			{
				// adScriptManager takes precedence; gameManagerScript is used only when
				// adScriptManager is null.
				if(adScriptManager != null)
				{
					adScriptManager.Found1FossilSandGrid();
				}
				else if(gameManagerScript != null)
				{
					gameManagerScript.Found1FossilSandGrid();
				}
			}
			OnOffBoxCollider(false);
		}
	}

	public void SetUpSandGridData(bool in_isFossilUnderneth)
	{
		// The int overload excludes 3, giving indices 0 to 2 for the three-element sprite array.
		int rockSpriteNumber = UnityEngine.Random.Range(0, 3);

		rockBottomSpriteObject.GetComponent<UI2DSprite>().sprite2D = rockSpriteArray[rockSpriteNumber];
		// White resets any black tint left by ChangeGridToBlack.
		rockBottomSpriteObject.GetComponent<UI2DSprite>().color = Color.white;
		sandTopSpriteObject.GetComponent<UI2DSprite>().color = Color.white;
		sandTopSpriteObject.GetComponent<UI2DSprite>().fillAmount = 1;
		sandFillAmount = 1;

		isFossilUnderneth = in_isFossilUnderneth;
		isCleaningSand = false;
		isReturningSand = false;
		isOpenSand = false;

		OnOffBoxCollider(true);
	}

	public void OnOffBoxCollider(bool in_isOnOff)
	{
		this.gameObject.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
	}

	public void ChangeGridToBlack()
	{
		isReturningSand = true;
		TweenColor.Begin(sandTopSpriteObject, 1, Color.black);
	}

	public void OnOffSmokeParticleObject(bool in_isOnOff)
	{
		if(in_isOnOff)
		{
			StartCoroutine(StartSmokeParticleAnimation());
		}
		else
		{
			smokeParticleObject.SetActive(false);
		}
	}

	IEnumerator StartSmokeParticleAnimation()
	{
		smokeParticleObject.SetActive(true);
		smokeParticleObject.GetComponent<ParticleSystem>().Play();
		yield return new WaitForSeconds(5f);
		smokeParticleObject.GetComponent<ParticleSystem>().Stop();
		smokeParticleObject.SetActive(false);
	}
}
