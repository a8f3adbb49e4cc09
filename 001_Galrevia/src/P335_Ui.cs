/*
 * Runs one question's screen: PrepareUI disables input, has the controller arrange the pips, fills
 * the number labels and instruction, and starts the stage intro; when the stage reports the intro
 * finished, the box plot and buttons are enabled. Submit disables input again and raises
 * onSelectedAnswer with the pip cells as comma-separated text, Shuffle toggles the labels between
 * given and sorted order, and Reset returns the pips to their starting cells.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class P335_Ui : MonoBehaviour {

	[SerializeField]
	P335_StageAnimator stage;

	[SerializeField]
	UILabel questionLabel;
	
	//Buttons
	[SerializeField]
	UIButton shuffleButton;
	Collider shuffleButtonCollider;
	bool inOrder;
	[SerializeField]
	UIButton submitButton;
	Collider submitButtonCollider;
	[SerializeField]
	UIButton resetButton;
	Collider resetButtonCollider;

	//Grid
	[SerializeField]
	UIGrid grid;
	Transform gridTransform;

	List<UILabel> setLabels;

	[SerializeField]
	public P335_BoxPlotController boxPlotController;

	[System.Serializable]
	public class P335_SelectAnswerEvent : UnityEvent<string> { }

	[SerializeField]
	P335_SelectAnswerEvent _onSelectedAnswer = new P335_SelectAnswerEvent();
	public P335_SelectAnswerEvent onSelectedAnswer {
		get { return _onSelectedAnswer; }
		set { _onSelectedAnswer = value; }
	}

	List<int> cachedCurrentQuestionNumbers;
	List<int> cachedOrderedCurrentQuestionNumbers;

	void Awake () {
		shuffleButtonCollider = shuffleButton.GetComponent<Collider> ();
		submitButtonCollider = submitButton.GetComponent<Collider>();
		resetButtonCollider = resetButton.GetComponent<Collider> ();

		// EventDelegate binds by method name, so renaming OnClickShuffle, OnClickSubmit or
		// OnClickReset breaks these bindings.
		EventDelegate onClickShuffle = new EventDelegate(this, "OnClickShuffle");
		EventDelegate.Set (shuffleButton.onClick, onClickShuffle);

		EventDelegate onClickSubmit = new EventDelegate (this, "OnClickSubmit");
		EventDelegate.Set (submitButton.onClick, onClickSubmit);

		EventDelegate onClickReset = new EventDelegate(this, "OnClickReset");
		EventDelegate.Set (resetButton.onClick, onClickReset);
		
		
		setLabels = new List<UILabel> ();
		gridTransform = grid.transform;
		// Only children carrying a UILabel become number slots, in child order; numbers beyond the
		// slot count are not shown.
		for (int i = 0; i < gridTransform.childCount; i++) {
			UILabel label = gridTransform.GetChild (i).GetComponent<UILabel> ();
			if (label) {
				setLabels.Add (label);
			}
		}

		stage.onIntroFinished.AddListener (OnIntroFinished);
	}

	//call to make a state for fade in ingame intro.
	public void SetToDefaultState () {
		boxPlotController.interactable = false;

		shuffleButtonCollider.enabled = false;
		submitButtonCollider.enabled = false;
		resetButtonCollider.enabled = false;

		inOrder = false;
	}

	public IEnumerator PrepareUI (GameManager_P335_AL.ResponseQuestion_P335 question) {
		Debug.Log (question.id);

		// Disabling first makes the controller save pip states, so ArrangePips writes the new
		// enable row into that saved list for OnIntroFinished to restore.
		SetToDefaultState ();
		boxPlotController.ArrangePips (MakeQuestionForBoxPlot (question), question.questionType);

		cachedCurrentQuestionNumbers = question.numberList;

		// The sorted copy feeds the Shuffle toggle, while the original list keeps the given order.
		cachedOrderedCurrentQuestionNumbers = new List<int> (cachedCurrentQuestionNumbers);
		cachedOrderedCurrentQuestionNumbers.Sort (delegate(int a, int b) {
			return a.CompareTo (b);
		});


		for (int i = 0; i < setLabels.Count; i++) {
			if (i < question.numberList.Count) {
				setLabels [i].gameObject.SetActive (true);
				setLabels [i].text = question.numberList [i].ToString ();
			} else {
				setLabels [i].gameObject.SetActive (false);
			}
		}

		questionLabel.text = GameSetting.GetLocalizedString ("335_INSTRUCTION_" + question.questionType.ToString ());
		grid.Reposition ();

		stage.PlayIntro ();
		// Yields one frame after starting the intro.
		yield return 0;
	}


	void OnClickSubmit () {
		boxPlotController.interactable = false;

		shuffleButtonCollider.enabled = false;
		submitButtonCollider.enabled = false;
		resetButtonCollider.enabled = false;

		Debug.Log (boxPlotController.GetPipValues ());
		// The answer lists cell indices from GetPipValues, min first, not the numbers shown on the
		// labels.
		onSelectedAnswer.Invoke (boxPlotController.GetPipValues ());
	}

	void OnClickShuffle () {
		// Each click flips between sorted and given order; SetToDefaultState resets inOrder to
		// false, so a new question starts in given order.
		inOrder = !inOrder;

		if (inOrder) {
			for (int i = 0; i < setLabels.Count; i++) {
				if (i < cachedOrderedCurrentQuestionNumbers.Count) {
					setLabels [i].gameObject.SetActive (true);
					setLabels [i].text = cachedOrderedCurrentQuestionNumbers [i].ToString ();
				} else {
					setLabels [i].gameObject.SetActive (false);
				}
			}
		} else {
			for (int i = 0; i < setLabels.Count; i++) {
				if (i < cachedCurrentQuestionNumbers.Count) {
					setLabels [i].gameObject.SetActive (true);
					setLabels [i].text = cachedCurrentQuestionNumbers [i].ToString ();
				} else {
					setLabels [i].gameObject.SetActive (false);
				}
			}
		}
	}

	void OnClickReset () {
		boxPlotController.ResetToInitial ();
	}

	//call when submit button selected.
	public IEnumerator ShowResult (bool isCorrect) {

		stage.PlaySubmit (isCorrect);


		// The caller resumes after a fixed 3.25 seconds, whatever the animation's length.
		yield return new WaitForSeconds(3.25f);
	}

	void OnIntroFinished () {
		boxPlotController.interactable = true;

		shuffleButtonCollider.enabled = true;
		submitButtonCollider.enabled = true;
		resetButtonCollider.enabled = true;
	}

	/// <summary>
	/// Maps answer1 to answer5 onto min through max; int.Parse throws FormatException on text that
	/// is not an integer.
	/// </summary>
	Dictionary<P335_BoxPlotPip.P335_PipType, int> MakeQuestionForBoxPlot (GameManager_P335_AL.ResponseQuestion_P335 question) {
		Dictionary<P335_BoxPlotPip.P335_PipType, int> dict = new Dictionary<P335_BoxPlotPip.P335_PipType, int>{
			{P335_BoxPlotPip.P335_PipType.MIN, int.Parse(question.answer1)},
			{P335_BoxPlotPip.P335_PipType.FIRSTQ, int.Parse(question.answer2)},
			{P335_BoxPlotPip.P335_PipType.MEDIAN, int.Parse(question.answer3)},
			{P335_BoxPlotPip.P335_PipType.THIRDQ, int.Parse(question.answer4)},
			{P335_BoxPlotPip.P335_PipType.MAX, int.Parse(question.answer5)}
		};
		return dict;
	}
}
