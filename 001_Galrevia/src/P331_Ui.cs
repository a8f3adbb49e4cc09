/*
 * Drives one comparison round on screen. PrepareUI triggers the TV intro, locks input and loads
 * one or two number scrollers. The end of the stage intro unlocks them, and submit sends each
 * visible scroller's answer as a list through onSelectedAnswer. ShowResult plays the TV's correct
 * or wrong animation and holds for 4 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;

public class P331_Ui : MonoBehaviour
{
	[Serializable]
	public class P331_SelectAnswerEvent : UnityEvent<List<string>>
	{

	}

	[SerializeField] private Animator tvAnim;
	[SerializeField] private P331_StageAnimator stage;
	[SerializeField] private P331_NumberScroller[] numberScrollers;
	[SerializeField] private UIButton submitButton;
	private Collider submitButtonCollider;

	[SerializeField]
	private P331_SelectAnswerEvent _onSelectedAnswer = new P331_SelectAnswerEvent();
	public P331_SelectAnswerEvent onSelectedAnswer { get => _onSelectedAnswer; set => _onSelectedAnswer = value; }

	private void Awake()
	{
		submitButtonCollider = submitButton.GetComponent<Collider>();

		EventDelegate submit = new EventDelegate(this, "OnClickSubmit");
		EventDelegate.Set(submitButton.onClick, submit);

		stage.onIntroEnded.AddListener(OnStagePlayedIntro);
	}

	public void SetToDefaultState()
	{
		tvAnim.SetTrigger("Start");
		submitButtonCollider.enabled = false;
	}

	public IEnumerator PrepareUI(GameManager_P331_AL.ResponseQuestion_P331 question)
	{
		tvAnim.SetTrigger("Intro");
		submitButtonCollider.enabled = false;
		numberScrollers[0].interactable = false;
		numberScrollers[1].interactable = false;

		// The second scroller is shown only when the question has a second part, and the stage
		// intro played matches that count.
		numberScrollers[0].SetData(question.questions[0]);
		if (question.HasQuestion2())
		{
			stage.PlayIntroTwo();
			numberScrollers[1].gameObject.SetActive(true);
			numberScrollers[1].SetData(question.questions[1]);
		}
		else
		{
			stage.PlayIntroOne();
			numberScrollers[1].gameObject.SetActive(false);
		}

		// Yields once, so the caller resumes after a frame without waiting for the intro to
		// finish.
		yield return 0;
	}

	public IEnumerator ShowResult(bool isCorrect)
	{
		tvAnim.SetBool("IsCorrect", isCorrect);
		tvAnim.SetTrigger("Submit");
		yield return new WaitForSeconds(4);
	}

	/// <summary>
	/// Turns the button's collider off before reading answers. Answers look like "&gt;5", and the
	/// second is included only while its scroller is active.
	/// </summary>
	private void OnClickSubmit()
	{
		submitButtonCollider.enabled = false;
		numberScrollers[0].interactable = false;
		numberScrollers[1].interactable = false;

		List<string> selectedAnswers = new List<string>();
		selectedAnswers.Add(numberScrollers[0].getAnswer);
		if (numberScrollers[1].gameObject.activeInHierarchy)
		{
			selectedAnswers.Add(numberScrollers[1].getAnswer);
		}

		onSelectedAnswer.Invoke(selectedAnswers);
	}

	/// <summary>
	/// Runs when the stage intro ends; in the code here this is where submit is turned back on.
	/// </summary>
	private void OnStagePlayedIntro()
	{
		submitButtonCollider.enabled = true;
		numberScrollers[0].interactable = true;
		numberScrollers[1].interactable = true;
	}
}
