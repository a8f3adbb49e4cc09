/*
 * Manages one target slot that accepts two values, showing their product as the combined label.
 * SetUpSlotObject resets the expected values. PutOptionIntoSlot checks each dropped chip against
 * the values still expected; a match moves the chip onto the next free sub-slot, and after two
 * matches the slot notifies the manager and plays the combine animation. A mismatch runs a zapping
 * coroutine that destroys the chip. Both paths end with the manager's ResetIsPuttingOption, the
 * match path at once and the mismatch path about 1.2 s later. Start must run before
 * SetUpSlotObject, because it caches the components that method uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P53_SlotScript_259 : MonoBehaviour {

	public GameObject mainParent;
	public List<GameObject> slotObjectList = new List<GameObject>();
	/// <summary>
	/// Values still expected; each match removes one copy, so with values 3 and 3 the list [3,3]
	/// accepts exactly two chips showing 3.
	/// </summary>
	public List<int> slotValueList = new List<int>();
	public GameObject zappingDisplayObject;
	public GameObject zappingParticle;
	public GameObject combinedSpriteObject;
	public UILabel combinedLabelClass;

	public AudioClip zappingAudio;
	public AudioSource sfxAudioSource;
	
	public List<int> inputValueList = new List<int>();
	public List<GameObject> inputedOptionList = new List<GameObject>();
	
	private BoxCollider2D slotCollider;
	private TweenColor slotZappingTColor;
	private Color initialSlotColor;

	public P53_GameManager_259_AL gameManager259New;
	
	// Use this for initialization
	void Start () {
		
		slotCollider = mainParent.GetComponent<BoxCollider2D>();
		initialSlotColor = mainParent.GetComponent<UI2DSprite>().color;
		slotZappingTColor = mainParent.GetComponent<TweenColor>();
		// The particle is stopped at start so that it plays only when a wrong chip is destroyed.
		zappingParticle.GetComponent<ParticleSystem>().Stop();
	}
	
	public void SetUpSlotObject(int in_value1, int in_value2) {
		
		slotValueList.Clear();
		inputValueList.Clear();
		inputedOptionList.Clear();

		slotValueList.Add(in_value1);
		slotValueList.Add(in_value2);
		slotZappingTColor.enabled = false;
		mainParent.GetComponent<UI2DSprite>().color = initialSlotColor;
		slotObjectList[0].SetActive(true);
		slotObjectList[1].SetActive(true);
		// With values 3 and 4 the label reads "12"; the sprite stays at zero scale until the
		// combine animation grows it.
		combinedLabelClass.text = (in_value1 * in_value2).ToString();
		combinedSpriteObject.transform.localScale = Vector3.zero;
		
	}

	public void PutOptionIntoSlot(int in_optionValue, GameObject in_optionObject) {
		
		in_optionObject.GetComponent<P53_ChipScript_259>().OffCollider();
		gameManager259New.ResetSelectedShapeObject();
		
		if (slotValueList.Contains(in_optionValue)) {
			
			// The count is read before the Add below, so the first match goes to sub-slot 0 and
			// the second to sub-slot 1.
			TweenPosition.Begin(in_optionObject, 0.1f, slotObjectList[inputValueList.Count].transform.localPosition);
			TweenScale.Begin(in_optionObject, 0.1f, new Vector3(0.5f, 0.5f, 1f));
			slotObjectList[inputValueList.Count].SetActive(false);
			inputValueList.Add(in_optionValue);
			slotValueList.Remove(in_optionValue);
			inputedOptionList.Add(in_optionObject);
			in_optionObject.GetComponent<P53_ChipScript_259>().LowerPanelDepth();
			
			// Two matches fill the slot, so it is counted as correct exactly once.
			if (inputValueList.Count == 2) {
				
				gameManager259New.IncreaseCorrectSlotAmount();
				PlayCombiningAnimation();
			}
			
			gameManager259New.ResetIsPuttingOption();
			
		}
		
		else {
			
			StartCoroutine(RunZappingAnimation(in_optionObject));
		}
	}

	IEnumerator RunZappingAnimation(GameObject in_optionObject) {
		
		sfxAudioSource.PlayOneShot(zappingAudio);
		slotZappingTColor.enabled = true;
		in_optionObject.GetComponent<P53_ChipScript_259>().OnOffChipTColor(true);
		// The slot and chip flash for 1 s, then the chip fades for 0.2 s before it is destroyed.
		yield return new WaitForSeconds(1f);
		slotZappingTColor.enabled = false;
		mainParent.GetComponent<UI2DSprite>().color = initialSlotColor;
		in_optionObject.GetComponent<P53_ChipScript_259>().OnOffChipTColor(false);
		zappingParticle.transform.localPosition = in_optionObject.transform.localPosition;
		zappingParticle.SetActive(true);
		zappingParticle.GetComponent<ParticleSystem>().Play();
		TweenAlpha.Begin(in_optionObject, 0.1f, 0f).method = UITweener.Method.BounceOut;
		yield return new WaitForSeconds(0.2f);
		Destroy(in_optionObject);
		gameManager259New.ResetIsPuttingOption();
	}

	public void OnOffSlotCollider(bool in_isOn) {
		
		slotCollider.enabled = in_isOn;
	}

	public void PlayCombiningAnimation() {
		
		StartCoroutine(RunCombiningAnimation());
	}

	IEnumerator RunCombiningAnimation() {
		
		// The 0.8 s wait lets the 0.1 s placement tweens of the second chip finish before the
		// merge starts.
		yield return new WaitForSeconds(0.8f);
		sfxAudioSource.PlayOneShot(zappingAudio);
		slotZappingTColor.enabled = true;
		yield return new WaitForSeconds(0.5f);
		
		foreach(GameObject optionObject in inputedOptionList) {
			
			TweenPosition.Begin(optionObject, 0.3f, mainParent.transform.localPosition).method = UITweener.Method.EaseInOut;
			TweenScale.Begin(optionObject, 0.3f, Vector3.zero).method = UITweener.Method.EaseInOut;
		}
		
		// This waits out the 0.3 s shrink before restoring the color and revealing the product
		// sprite at 0.9 scale.
		yield return new WaitForSeconds(0.3f);

		slotZappingTColor.enabled = false;
		mainParent.GetComponent<UI2DSprite>().color = initialSlotColor;
		TweenScale.Begin(combinedSpriteObject, 0.3f, new Vector3(0.9f,0.9f,1f)).method = UITweener.Method.EaseOut;
	}
}
