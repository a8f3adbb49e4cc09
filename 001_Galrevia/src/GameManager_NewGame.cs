/*
 * Runs a five-question quiz round with coroutines. Start shows the loading panel and launches
 * GameSetup, which builds the question and answer lists and then offers the tutorial. TutorialYes
 * or TutorialNo starts GameRun, which for each question waits on the submit flag set by TapSubmit,
 * compares answers, shows feedback, and updates the progress bar and score. The tutorial plays an
 * extra sixth entry and repeats until it is answered correctly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager_NewGame : MonoBehaviour
{
	public bool useDummyQuestion;
	public int currentDifficulty;
	/// <summary>
	/// Read only in debug builds with dummy questions on; a non-empty value replaces the stored
	/// player difficulty.
	/// </summary>
	public string overrideDifficulty = string.Empty;
	private List<string> listQuestionDisplay = new List<string>();
	private List<string> listAnswer = new List<string>();
	public GameObject exampleObject;
	private int currentQuestion;
	public UILabel labelCurrentQuestion;
	public GameObject objectCurrentQuestionWindow;
	public UILabel labelStoryText;
	private string stringStoryText = "Story text here.";
	private bool isPlayingTutorial;
	public GameObject[] objectTutorialStep;
	public AudioSource audioSourceBGM;
	public AudioSource audioSourceSFX;
	public AudioClip clipResultRight;
	public AudioClip clipResultWrong;
	public GameObject panelLoading;
	public GameObject panelTutorial;
	public GameObject panelGeneralUI;
	public ProgressBar panelProgressBar;
	public GameObject[] panelFeedback;
	public ResultPageScript panelResult;
	public UILabel labelPlayerScore;
	public UILabel labelWorldRecord;
	private int playerScore;
	/// <summary>
	/// Bonus seconds; GameRun subtracts frame time while awaiting an answer and logs the remainder
	/// at the end.
	/// </summary>
	private float timeBonus = 240f;

	/// <summary>
	/// Set by TapSubmit and cleared by GameRun whenever it waits for a fresh tap, so a stale tap
	/// does not carry over to the next prompt.
	/// </summary>
	private bool tappedSubmit;

	// Game info for score report
	private const string gameTitle = "Junk Converter";
	private const string gameID = "xx";
	private const string planetID = "xxx";

	private void Start()
	{
		panelLoading.SetActive(true);
		panelTutorial.SetActive(false);
		exampleObject.SetActive(false);

		// Use the debug difficulty setting only if dummy questions are toggled in the debug build
		if (Debug.isDebugBuild && useDummyQuestion)
		{
			// int.Parse below throws if the chosen string is not an integer, including an empty
			// string when the preference was never saved.
			string PlayerSelectedDifficulty = PlayerPrefs.GetString("playerSelectedDiff");
			if (Debug.isDebugBuild && overrideDifficulty != string.Empty)
			{
				PlayerSelectedDifficulty = overrideDifficulty;
			}
			currentDifficulty = int.Parse(PlayerSelectedDifficulty);

		}

		StartCoroutine(GameSetup());
	}

	private System.Collections.IEnumerator GameSetup()
	{
		yield return null;

		labelStoryText.text = stringStoryText;

		GenerateQuestion();

		panelLoading.SetActive(false);
		panelTutorial.SetActive(true);

		audioSourceBGM.Play();
	}

	private void GenerateQuestion()
	{
		#region Declaration
		string tempQuestionString = string.Empty;
		string tempAnswerString = string.Empty;
		#endregion

		// Both branches append five entries; afterwards one more pair is appended, giving six
		// entries where index 5 holds the tutorial question.
		if ((Debug.isDebugBuild && useDummyQuestion) || !GameSetting.isOnline())
		{
			Debug.Log("Generating questions for offline use...");

			for (int i = 0; i < 5; i++)
			{
				listQuestionDisplay.Add(tempQuestionString);
				listAnswer.Add(tempAnswerString);
                Debug.Log((i + 1) + ": " + tempQuestionString + " | " + tempAnswerString);
			}
		}
		else
		{
			Debug.Log("Using online-generated questions...");
			for (int i = 0; i < 5; i++)
			{
				listQuestionDisplay.Add(tempQuestionString);
				listAnswer.Add(tempAnswerString);
				Debug.Log((i + 1) + ": " + tempQuestionString + " | " + tempAnswerString);
			}
		}
		tempQuestionString = "Question?";
		tempAnswerString = "0";

        listQuestionDisplay.Add(tempQuestionString);
        listAnswer.Add(tempAnswerString);
	}

	private void Update()
	{
		// Each correct answer is worth 1000 displayed points, e.g. 3 correct shows 3000.
		labelPlayerScore.text = (playerScore * 1000).ToString();
	}

	private void PlaySound(AudioClip clip)
	{
		if (audioSourceSFX != null && clip != null)
		{
			audioSourceSFX.PlayOneShot(clip);
		}
	}

	private System.Collections.IEnumerator GameRun()
	{
		yield return null;

		// currentQuestion is 1-based inside the loop; the loop ends after question 5 unless the
		// tutorial resets it to 0.
		while (currentQuestion < 5)
		{
			currentQuestion++;

			if (isPlayingTutorial)
			{
				// 6 - 1 = 5 indexes the extra sixth answer added by GenerateQuestion.
				currentQuestion = 6;
				objectTutorialStep[0].SetActive(false);
			}

			Debug.Log("Question " + currentQuestion + ".");
			string currentAnswer = string.Empty;
			string correctAnswer = listAnswer[currentQuestion - 1];	// Access the correct list, as index starts at 0
    
            exampleObject.SetActive(true);

            if (isPlayingTutorial)
            {
                // Steps start at index 2 because steps 0 and 1 are the correct and wrong tutorial
                // result prompts; each step stays up until a tap.
                for (int i = 2; i < objectTutorialStep.Length; i++)
                {
                    objectTutorialStep[i].SetActive(true);
                    tappedSubmit = false;

                    yield return new WaitUntil(() => tappedSubmit);

                    objectTutorialStep[i].SetActive(false);
                }
            }


            // Polls once per frame; a tap is consumed each time it is seen but ends the wait only
            // when currentAnswer is non-empty.
            while (true)
			{
				timeBonus -= Time.deltaTime;

				// Check for submit from input manipulation
				if (tappedSubmit)
				{
					tappedSubmit = false;
					if (currentAnswer != string.Empty)
					{
						break;
					}
				}

                yield return null;
			}

			exampleObject.SetActive(false);

			bool questionCorrect = false;

			// Compare user's answer and correct answer
			if (currentAnswer == correctAnswer)
			{
				Debug.Log("Success!");
				panelFeedback[0].SetActive(true);
				PlaySound(clipResultRight);
                // Wait for user to see the result of his answer
                for (float i = 0; i < 1.2f; i+= Time.deltaTime)
				{
					yield return null;
				}

				if (!isPlayingTutorial)
				{
					// Progress bar slots are 0-based, so question 1 marks slot 0; tutorial answers
					// never touch the bar or the score.
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, true);
					playerScore++;
				}

				// Wait
				for (float i = 0; i < 0.3f; i += Time.deltaTime)
				{
					yield return null;
				}

				// Wait again
				for (float i = 0; i < 1.0f; i += Time.deltaTime)
				{
					yield return null;
				}

				panelFeedback[0].SetActive(false);

				questionCorrect = true;
			}
			else
			{
				// The answer is incorrect.
				Debug.Log("Failure...");
				panelFeedback[1].SetActive(true);
				PlaySound(clipResultWrong);

				// Wait for user to see the result of his answer
				for (float i = 0; i < 1.2f; i += Time.deltaTime)
				{
					yield return null;
				}

				if (!isPlayingTutorial)
				{
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);
				}

				// Wait
				for (float i = 0; i < 0.3f; i += Time.deltaTime)
				{
					yield return null;
				}

				// Wait again
				for (float i = 0; i < 1.0f; i += Time.deltaTime)
				{
					yield return null;
				}

				panelFeedback[1].SetActive(false);

				questionCorrect = false;
			}

			if (isPlayingTutorial)
			{
				// The question is correct.
				if (questionCorrect)	
				{
					isPlayingTutorial = false;

                    objectTutorialStep[0].SetActive(true);
                    tappedSubmit = false;

                    yield return new WaitUntil(() => tappedSubmit);

                    objectTutorialStep[0].SetActive(false);
				}
				else
				{   //The answer is incorrect.
					objectTutorialStep[1].SetActive(true);
					tappedSubmit = false;

					yield return new WaitUntil(() => tappedSubmit);

					objectTutorialStep[1].SetActive(false);
				}

				// Restarts counting so the next pass begins at question 1 or, while still in the
				// tutorial, jumps back to 6.
				currentQuestion = 0;
			}

			yield return null;
		}

		// Wait for half a second to let player see the labels
		for (float i = 0; i < 0.5f; i += Time.deltaTime)
		{
			yield return null;
		}
		Debug.Log("Game run ended. Remaining time bonus: " + timeBonus.ToString("f2") + " seconds");
	}

	public void TapSubmit()
	{
		tappedSubmit = true;
	}

	/// <summary>
	/// Both tutorial choices hide the prompt and start GameRun; they differ only in whether the
	/// tutorial question comes first.
	/// </summary>
	public void TutorialYes()
	{
		panelTutorial.SetActive(false);

		isPlayingTutorial = true;

		StartCoroutine(GameRun());
	}

	public void TutorialNo()
	{
		panelTutorial.SetActive(false);

		isPlayingTutorial = false;

		StartCoroutine(GameRun());
	}
}
