/*
 * Animates the quiz result panel. Show places the panel off screen with zeroed labels and starts
 * RunScoreAnimation. That coroutine brings the panel into view, counts up correct answers, time
 * bonus and total score in turn, pops each label, and enables the OK button only at the end.
 * ClickToClose loads the menu named in the ResultPageScript passed to SetUp, so SetUp must be
 * called before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Awake's GetComponent relies on the AudioSource this attribute guarantees.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ResultPageScript_Quiz : MonoBehaviour
{
    [SerializeField] private UILabel totalCorrectLabel;
	[SerializeField] private UILabel timeBonusLabel;
	[SerializeField] private UILabel totalScoreLabel;
	[SerializeField] private UIButton okButton;


    private AudioSource thisAudioSource;
    private ResultPageScript resultPageScriptRef;

	void Awake() {
		thisAudioSource = GetComponent<AudioSource>();
	}

	public void SetUp(ResultPageScript resultPageScriptRef) {
		this.resultPageScriptRef = resultPageScriptRef;
	}

	public void Show(int totalCorrect, int timeBonus, int totalScore) {

		// The panel is activated far off screen; RunScoreAnimation moves it to the origin one
		// frame later.
		transform.localPosition = new Vector3(99999, 99999, 0);
		gameObject.SetActive(true);
		totalCorrectLabel.text = "0";
		timeBonusLabel.text = "0";
		totalScoreLabel.text = "0";

		StartCoroutine(RunScoreAnimation(totalCorrect, timeBonus, totalScore));

	}

	public void ClickToClose() {
		// A mode other than NORMAL or QUIZ loads nothing.
		if (DataManager.GetSelectedGameMode () == DataManager.GameMode.NORMAL) {
			SceneTransition.Instance.LoadScene(resultPageScriptRef.mainMenuName);
		} else if (DataManager.GetSelectedGameMode() == DataManager.GameMode.QUIZ) {
			SceneTransition.Instance.LoadScene(resultPageScriptRef.quizMenuName);
		}

	}

	private IEnumerator RunScoreAnimation(int totalCorrect, int timeBonus, int totalScore) {
		yield return null;

		// The OK button stays disabled for the whole count-up.
		okButton.isEnabled = false;

		transform.localPosition = Vector3.zero;

		yield return new WaitForSeconds(0.2f);

		float _tempTotalCorrect = 0;
		float _tempTimeBonus = 0;
		float _tempTotalScore = 0;

		while (_tempTotalCorrect < totalCorrect) {
			yield return null;
			// Counting follows frame time at 50 per second, so 10 correct takes about 0.2 s; a
			// target of 0 or less skips the loop.
			_tempTotalCorrect += 50f * Time.deltaTime;
			totalCorrectLabel.text = Mathf.FloorToInt(_tempTotalCorrect).ToString();
		}
		totalCorrectLabel.text = totalCorrect.ToString();

		// ResizeFreely and a centre pivot let the label fit the final number and centre it before
		// the scale pop.
		totalCorrectLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		totalCorrectLabel.pivot = UIWidget.Pivot.Center;

		GameObject _totalCorrectLabelObj = totalCorrectLabel.gameObject;

		TweenScale.Begin(_totalCorrectLabelObj, 0.3f, new Vector3(1.5f, 1.5f, 1f));
		yield return new WaitForSeconds(0.3f);
		TweenScale.Begin(_totalCorrectLabelObj, 0.3f, Vector3.one);

		while (_tempTimeBonus < timeBonus) {
			yield return null;
			// The rate is 400 to 500 per second, drawn again each frame; a bonus of 1000 takes
			// about two to two and a half seconds.
			_tempTimeBonus += UnityEngine.Random.Range(400f, 500f) * Time.deltaTime;
			timeBonusLabel.text = Mathf.FloorToInt(_tempTimeBonus).ToString();
		}
		timeBonusLabel.text = timeBonus.ToString();

		timeBonusLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		timeBonusLabel.pivot = UIWidget.Pivot.Center;

		GameObject _timeBonusLabelObj = timeBonusLabel.gameObject;

		TweenScale.Begin(_timeBonusLabelObj, 0.3f, new Vector3(1.5f, 1.5f, 1f));
		yield return new WaitForSeconds(0.3f);
		TweenScale.Begin(_timeBonusLabelObj, 0.3f, Vector3.one);

		while (_tempTotalScore < totalScore) {
			yield return null;
			// The rate is 20000 to 25000 per second, so a total of 50000 also finishes in about
			// two to two and a half seconds.
			_tempTotalScore += UnityEngine.Random.Range(20000f, 25000f) * Time.deltaTime;
			totalScoreLabel.text = Mathf.FloorToInt(_tempTotalScore).ToString();
		}
		totalScoreLabel.text = totalScore.ToString();


		totalScoreLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		totalScoreLabel.pivot = UIWidget.Pivot.Center;

		GameObject _totalScoreLabelObj = totalScoreLabel.gameObject;

		TweenScale.Begin(_totalScoreLabelObj, 0.3f, new Vector3(1.5f, 1.5f, 1f));
		yield return new WaitForSeconds(0.3f);
		TweenScale.Begin(_totalScoreLabelObj, 0.3f, Vector3.one);

		yield return new WaitForSeconds(0.8f);

		okButton.isEnabled = true;
	}
}
