/*
 * A slot expects two integers, and chips dropped on it are checked against the values it still
 * expects. A matching chip is tweened onto the next free placeholder and recorded. When the second
 * one lands, the manager is notified and both chips shrink into the slot while the sprite showing
 * the product grows. A non-matching chip flashes with the slot for one second, bursts into
 * particles and is destroyed. Start must run before SetUpSlotObject, because setup uses the tween
 * and colour cached there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P53_SlotScript_259_AL : MonoBehaviour
{
	public GameObject mainParent;
	public GameObject zappingDisplayObject;
	public GameObject zappingParticle;
	public GameObject combinedSpriteObject;
	public UILabel combinedLabelClass;
	public AudioClip zappingAudio;
	public AudioSource sfxAudioSource;

	/// <summary>
	/// Collider, colour tween and starting colour are cached from mainParent in Start.
	/// </summary>
	private BoxCollider2D slotCollider;
	private TweenColor slotZappingTColor;
	private Color initialSlotColor;

	public P53_GameManager_259_AL gameManager259AL;

	/// <summary>
	/// Needs at least two entries, indexed by how many values have been placed (0, then 1).
	/// </summary>
	public List<GameObject> slotObjectList = new List<GameObject>();
	/// <summary>
	/// Values still expected; each match removes one, so two equal chips only fit when both
	/// expected values are equal, e.g. 3 and 3.
	/// </summary>
	public List<int> slotValueList = new List<int>();
	public List<int> inputValueList = new List<int>();
	public List<GameObject> inputedOptionList = new List<GameObject>();



	void Start()
	{
		slotCollider = mainParent.GetComponent<BoxCollider2D>();
		initialSlotColor = mainParent.GetComponent<UI2DSprite>().color;
		slotZappingTColor = mainParent.GetComponent<TweenColor>();
		zappingParticle.GetComponent<ParticleSystem>().Stop();
	}



	/// <summary>
	/// Clears all lists, so the slot can be reused. For inputs 3 and 4 the label reads "12", hidden
	/// at scale zero until combining.
	/// </summary>
	public void SetUpSlotObject(int in_value1, int in_value2)
	{
		slotValueList.Clear();
		inputValueList.Clear();
		inputedOptionList.Clear();
		slotValueList.Add(in_value1);
		slotValueList.Add(in_value2);
		slotZappingTColor.enabled = false;
		mainParent.GetComponent<UI2DSprite>().color = initialSlotColor;
		slotObjectList[0].SetActive(true);
		slotObjectList[1].SetActive(true);
		combinedLabelClass.text = (in_value1 * in_value2).ToString();
		combinedSpriteObject.transform.localScale = Vector3.zero;
	}



	public void PutOptionIntoSlot(int in_optionValue, GameObject in_optionObject)
	{
		in_optionObject.GetComponent<P53_ChipScript_259_AL>().OffCollider();
		gameManager259AL.ResetSelectedShapeObject();
		if (slotValueList.Contains(in_optionValue))
		{
			// The first matching chip goes to placeholder 0 and the second to placeholder 1.
			TweenPosition.Begin(in_optionObject, 0.1f, slotObjectList[inputValueList.Count].transform.localPosition);
			TweenScale.Begin(in_optionObject, 0.1f, (new Vector3(0.5f, 0.5f, 1f)));
			slotObjectList[inputValueList.Count].SetActive(false);
			inputValueList.Add(in_optionValue);
			// Remove drops only the first occurrence, so a duplicate expected value stays
			// available.
			slotValueList.Remove(in_optionValue);
			inputedOptionList.Add(in_optionObject);
			in_optionObject.GetComponent<P53_ChipScript_259_AL>().LowerPanelDepth();
			if (inputValueList.Count == 2)
			{
				gameManager259AL.IncreaseCorrectSlotAmount();
				PlayCombiningAnimation();
			}
			// Wrong chips reach this reset only after their zapping coroutine finishes.
			gameManager259AL.ResetIsPuttingOption();
		}
		else
		{
			StartCoroutine(RunZappingAnimation(in_optionObject));
		}
	}


	public void OnOffSlotCollider(bool in_isOn)
	{
		slotCollider.enabled = in_isOn;
	}


	public void PlayCombiningAnimation()
	{
		StartCoroutine(RunCombiningAnimation());
	}

	IEnumerator RunZappingAnimation(GameObject in_optionObject)
	{
		sfxAudioSource.PlayOneShot(zappingAudio);
		slotZappingTColor.enabled = true;
		in_optionObject.GetComponent<P53_ChipScript_259_AL>().OnOffChipTColor(true);
		yield return new WaitForSeconds(1f);
		slotZappingTColor.enabled = false;
		// Disabling the tween leaves its last colour, so the original is restored explicitly.
		mainParent.GetComponent<UI2DSprite>().color = initialSlotColor;
		in_optionObject.GetComponent<P53_ChipScript_259_AL>().OnOffChipTColor(false);
		zappingParticle.transform.localPosition = in_optionObject.transform.localPosition;
		zappingParticle.SetActive(true);
		zappingParticle.GetComponent<ParticleSystem>().Play();
		TweenAlpha.Begin(in_optionObject, 0.1F, 0f, 0f).method = UITweener.Method.BounceOut;
		yield return new WaitForSeconds(0.2f);
		Destroy(in_optionObject);
		gameManager259AL.ResetIsPuttingOption();
	}

	IEnumerator RunCombiningAnimation()
	{
		// Sequence: 0.8s wait, 0.5s flash, 0.3s shrink, then the product sprite grows over 0.3s.
		yield return new WaitForSeconds(0.8f);
		sfxAudioSource.PlayOneShot(zappingAudio);
		slotZappingTColor.enabled = true;
		yield return new WaitForSeconds(0.5f);
		foreach(GameObject eachOptionObject in inputedOptionList)
		{
			TweenPosition.Begin(eachOptionObject, 0.3f, mainParent.transform.localPosition).method = UITweener.Method.EaseInOut;
			TweenScale.Begin(eachOptionObject, 0.3f, Vector3.zero).method = UITweener.Method.EaseInOut;
		}
		yield return new WaitForSeconds(0.3f);
		slotZappingTColor.enabled = false;
		mainParent.GetComponent<UI2DSprite>().color = initialSlotColor;
		TweenScale.Begin(combinedSpriteObject, 0.3f, (new Vector3(0.9f, 0.9f, 1f))).method = UITweener.Method.EaseOut;
	}
}
