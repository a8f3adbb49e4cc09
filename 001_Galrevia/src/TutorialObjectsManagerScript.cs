/*
 * Switches the tutorial and continue-game panels under one parent and writes localized text into
 * their labels. Start hides all three parents. SetupTutorialLabelPanel shows the tutorial objects,
 * and OnOffTutorialTextParentWithText picks one of two text boxes to fill.
 * SetupContinueGameLabelPanel swaps to the continue panel, and OffInteractiveTutorialMainPanel
 * hides everything.
 */
using UnityEngine;

public class TutorialObjectsManagerScript : MonoBehaviour {

	public GameObject mainParent;

	public GameObject tutorialObjectsParent;
	public GameObject continueGamePanel;

	public GameObject tutorialTextParent1;
	public GameObject tutorialTextParent2;

	public GameObject tutorialLabelObject;
	public GameObject tutorialLabel2Object;
	public GameObject continueGameLabelObject;
	// highlight
	public GameObject submitButtonHighlightObject;
	public GameObject resetButtonHighlightObject;
	public GameObject questionHighlightObject;
	public GameObject optionHighlightObject;
	public GameObject extraHighlightObject;
	
	// Use this for initialization
	void Start () {
		mainParent.SetActive(false);
		tutorialObjectsParent.SetActive(false);
		continueGamePanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetupTutorialLabelPanel(){
		mainParent.SetActive(true);
		tutorialObjectsParent.SetActive(true);
		continueGamePanel.SetActive(false);

	}

	/// <summary>
	/// in_id picks text box 1 or 2, and the other box is hidden. Any other id changes nothing.
	/// </summary>
	public void OnOffTutorialTextParentWithText(int in_id, string in_string){

		if(in_id == 1){
			tutorialTextParent1.SetActive(true);
			tutorialTextParent2.SetActive(false);
			SetLabelObjectText(tutorialLabelObject,in_string);
		} else if(in_id == 2){
			tutorialTextParent1.SetActive(false);
			tutorialTextParent2.SetActive(true);
			SetLabelObjectText(tutorialLabel2Object,in_string);
		}
	}

	public void SetupContinueGameLabelPanel(string in_continueGameText){
		mainParent.SetActive(true);
		// The tutorial objects and the continue panel are never shown together.
		tutorialObjectsParent.SetActive(false);
		continueGamePanel.SetActive(true);
		
		SetLabelObjectText(continueGameLabelObject,in_continueGameText);
	}

	public void OffInteractiveTutorialMainPanel(){
		mainParent.SetActive(false);
		tutorialObjectsParent.SetActive(false);
		continueGamePanel.SetActive(false);
	}

	public void SetLabelObjectText(GameObject in_labelObject, string in_string){
		// in_string is a lookup key; the label shows whatever GameSetting.GetLocalizedString
		// returns for it.
		string localizedString = GameSetting.GetLocalizedString(in_string);
		in_labelObject.GetComponent<UILabel>().text = localizedString;
	}
}
