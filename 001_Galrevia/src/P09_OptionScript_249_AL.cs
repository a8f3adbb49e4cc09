/*
 * Drives one draggable answer option. SetUpOption labels it, splits its text into an
 * addition-or-multiplication flag plus an integer, and parks it off screen with its collider
 * enabled. While it is dragged, trigger contacts with objects tagged "One" record the slot under
 * it. On release it either snaps into that slot and hands itself to the game manager, or slides
 * back to its question position.
 */
using UnityEngine;

public class P09_OptionScript_249_AL : MonoBehaviour
{
	public GameObject optionContainer;

	public GameObject optionPanel;

	public GameObject optionLabel;

	public GameObject collidedObject;

	public GameObject initialPosition;

	public Vector3 questionPosition;

	public bool isPlaceable;

	public string optionValue;

	public int optionIntValue;

	public bool isAddition;

	public AudioClip dragUpAudio;

	public AudioClip dragDownAudio;

	public AudioSource sfxAudioSource;

	public P09_GameManager_249_AL gameManager249AL;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	private void OnTriggerEnter2D(Collider2D in_object)
	{
		if(in_object.gameObject.tag == "One")
		{
			Debug.Log("is placeable");
			collidedObject = in_object.gameObject;
			isPlaceable = true;
		}
	}

	private void OnTriggerExit2D(Collider2D in_object)
	{
		if(in_object.gameObject.tag == "One")
		{
			Debug.Log("exit slot");
			collidedObject = null;
			isPlaceable = false;
		}
	}

	public void OnPressingOption()
	{
		// Raising the panel depth above its resting value of 15 keeps the option drawn over the
		// others while it is dragged.
		optionPanel.GetComponent<UIPanel>().depth = 18;

		sfxAudioSource.PlayOneShot(dragUpAudio);
	}

	public void OnReleaseOption()
	{
		sfxAudioSource.PlayOneShot(dragDownAudio);

		// isPlaceable is true only when the latest "One" trigger event was an enter, so
		// collidedObject is set whenever this branch runs.
		if(isPlaceable)
		{
			PutOptionInSlot();
		}
		else
		{
			TweenPosition.Begin(optionContainer, 0.1f, questionPosition);
			optionPanel.GetComponent<UIPanel>().depth = 15;
		}
	}

	public void SetUpOption(string in_optionValue, GameObject in_positionObject)
	{
		optionValue = in_optionValue;

		optionLabel.GetComponent<UILabel>().text = in_optionValue;

		string onlyNumberString = in_optionValue;

		// For example, "+3" gives isAddition true and optionIntValue 3, and "x2" or "X2" gives
		// false and 2; any other text leaves isAddition unchanged and is parsed whole.
		if(in_optionValue.Contains("+"))
		{
			Debug.Log("set up option by remove +: " + in_optionValue);

			isAddition = true;

			onlyNumberString = onlyNumberString.Replace("+", string.Empty);
		}
		else if(in_optionValue.Contains("x") || in_optionValue.Contains("X"))
		{
			Debug.Log("set up option by remove x: " + in_optionValue);

			isAddition = false;

			onlyNumberString = onlyNumberString.Replace("x", string.Empty);
			onlyNumberString = onlyNumberString.Replace("X", string.Empty);
		}
		else
		{
			Debug.Log("error in set up option");
		}

		optionIntValue = int.Parse(onlyNumberString);

		// This object's local position becomes the spot the option slides back to after a release
		// outside any slot.
		questionPosition = in_positionObject.transform.localPosition;

		ResetOptionOutScreen();
		OnOffCollider(true);
		isPlaceable = false;
	}

	public void PutOptionInSlot()
	{
		optionContainer.transform.localPosition = collidedObject.transform.localPosition;

		gameManager249AL.OnClickSubmitButton(this.gameObject);
	}

	public void PutOptionInScreen()
	{
		optionContainer.transform.localPosition = questionPosition;
	}

	public void ResetOptionOutScreen()
	{
		optionPanel.transform.localScale = Vector3.one;
		optionContainer.transform.localPosition = initialPosition.transform.localPosition;
	}

	public void OnOffCollider(bool in_isOn)
	{
		optionContainer.GetComponent<BoxCollider2D>().enabled = in_isOn;
	}
}
