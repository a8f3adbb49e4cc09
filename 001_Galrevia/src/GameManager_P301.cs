/*
 * Runs a fraction and decimal minigame in two variants, chosen by planetID: "301" adds fractions
 * with batteries and machines, and "305" places a decimal on a scrolling ruler with a lever.
 * OnStart caches tweens, animators and labels once. Each question then goes through
 * Question_SetUp, which builds the question strings, the three candidate batteries and the ruler,
 * and ends by starting Anim_Start. Anim_ToPart2 checks the first battery, and Anim_Submit grades
 * the second stage; both then hand off to Question_Submit or Question_TutorialSubmit. The
 * bool_Submitting flag locks input while a sequence runs, and the question, answer and correctness
 * fields carry state between these coroutines.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Fills the base manager's hooks: question data comes from the deserialized JSON, and every visual
/// stage is a coroutine started from these overrides or from scene callbacks.
/// </summary>
public class GameManager_P301 : GameManager_ZapZapMath
{
	/// <summary>
	/// Stays null when nothing was deserialized, and Question_SetUp then falls back to dummy
	/// questions.
	/// </summary>
	private JsonResponse_P301 questionData;

    #region GameManager functions

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Newtonsoft maps the JSON keys onto the nested classes at the end of this class by
        // property name, so data, questions and question_param_1/2 must line up with the response
        // keys.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P301>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// This is dangerous, be sure to make this function available only when the current question is available.
    /// </summary>
    /// <returns>The current response question.</returns>
    protected ResponseQuestion_P301 GetCurrentQuestion()
    {
        // Throws when questionData is null or the base index is past the list, which is why
        // Question_SetUp and Question_Submit check questionData first.
        return questionData.data.questions[GetCurrentQuestionIndex()];
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        // Stays true until Anim_Start finishes, so taps during the intro are ignored by
        // Button_Pressed and Anim_Submit.
        bool_Submitting = true;

		audioSource = GetComponent<AudioSource>();

		// Every cached tween is rewound here so that later PlayForward calls start from the
		// scene's authored start pose.
		panelGameTweenPos = panel_Game.GetComponent<TweenPosition>();
		panelGameTweenPos.ResetToBeginning();
		panelGameTweenSca = panel_Game.GetComponent<TweenScale>();
		panelGameTweenSca.ResetToBeginning();
        // Only the 305 scene has the scrolling world, crane, car and bus. The GetChild indices
        // follow that scene's hierarchy, so reordering children there breaks these lookups.
        if (planetID == "305")
        {
            worldTweenPos = panel_Game.transform.GetChild(0).GetComponent<TweenPosition>();
            worldTweenPos.ResetToBeginning();
            controlPanel_Parent.transform.localPosition = Vector3.zero;
            craneTweenPos = controlPanel_Parent.transform.GetChild(1).GetComponent<TweenPosition>();
            craneTweenPos.ResetToBeginning();
            craneAnimator = controlPanel_Parent.transform.GetChild(1).GetChild(0).GetComponent<Animator>();
            craneAnimator.Play("Null");
            carAnimator = controlPanel_Parent.transform.GetChild(2).GetChild(0).GetComponent<Animator>();
            carAnimator.Play("Null");
            busAnimator = controlPanel_Parent.transform.GetChild(3).GetChild(0).GetComponent<Animator>();
            busAnimator.Play("Null");
            indicatorUiLabel = controlPanel_Parent.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<UILabel>();
            // Stays empty until Anim_ToPart2 writes the submitted value in metres.
            indicatorUiLabel.text = null;
            indicatorUiLabelTweenAlpha = indicatorUiLabel.GetComponent<TweenAlpha>();
            indicatorUiLabelTweenAlpha.ResetToBeginning();
        }
		characterAnimator = character.transform.GetChild(0).GetComponent<Animator>();
		characterAnimator.Play("Null");

		// Clears earlier battery clones. Question_SetUp spawns a fresh set of three from the
		// battery template.
		NGUITools.DestroyChildren(battery_Parent.transform);
		batteryFillTweenSca = battery.transform.GetChild(0).GetComponent<TweenScale>();
		batteryFillTweenSca.ResetToBeginning();
		// The reference is set on the template, so the copies made from it in Question_SetUp carry
		// the same manager.
		battery.GetComponent<BatteryFactor_Battery>().gameManager = this;

        // Only 301 has the second battery, the knob and machine2 for the addition stage.
        if (planetID == "301")
        {
            battery_Part2TweenPos = battery_Part2.GetComponent<TweenPosition>();
            battery_Part2TweenPos.ResetToBeginning();
            battery_Part2FillTweenSca = battery_Part2.transform.GetChild(0).GetComponent<TweenScale>();
			battery_Part2FillTweenSca.ResetToBeginning();
            knob.GetComponent<BatteryFactor_Knob>().gameManager = this;
            knob.transform.localEulerAngles = Vector3.zero;
        }

        machine1_Hider.SetActive(false);
        machine1UiLabelD = machine1.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<UILabel>();
        machine1UiLabelU = machine1.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>();
        // Both labels stay blank until Question_SetUp writes question1 into them.
        machine1UiLabelU.text = machine1UiLabelD.text = null;
		machine1UiLabelUTweenAlpha = machine1UiLabelU.GetComponent<TweenAlpha>();
        machine1UiLabelUTweenAlpha.ResetToBeginning();
		machine1UiLabelDTweenAlpha = machine1UiLabelD.GetComponent<TweenAlpha>();
        machine1UiLabelDTweenAlpha.ResetToBeginning();

        machine1FillTweenSca = machine1.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TweenScale>();
        machine1FillTweenSca.ResetToBeginning();
        machine1Animator = machine1.transform.GetChild(0).GetComponent<Animator>();
		machine1Animator.Play("Null");

        // Question_SetUp scales this fill to the value of answer1, so the indicator shows the
        // target level.
        machine1_100IndicatorFill = machine1_100Indicator.transform.GetChild(1).GetChild(0);

        // Each indicator child is rewound here because Anim_Start plays them one after another.
        foreach (Transform child in machine1_100Indicator.transform)
        {
            child.GetComponent<TweenScale>().ResetToBeginning();
        }

        if (planetID == "305")
        {
            machine1_Indicator.SetActive(false);
        }

        if (planetID == "301")
        {
            machine2Animator = machine2.transform.GetChild(0).GetComponent<Animator>();
            machine2Animator.Play("Null");
        }

        // Child 0 is the unpressed sprite. Button_Pressed hides it and Button_Released shows it
        // again.
        buttonSprite = button_Submit.transform.GetChild(0).gameObject;
		buttonSprite.SetActive(true);
        if (planetID == "301")
		{
            a_Object = button_Submit.transform.GetChild(2);
			a_Object.localPosition = Vector2.zero;
			// "1" over "100" is the starting part-two answer. Question_SetUp restores the same
			// values along with the knob's answerInt of 1.
			a_LabelU.text = "1";
			a_LabelD.text = "100";
			a_ObjectTweenAlpha = a_Object.GetComponent<TweenAlpha>();
			a_ObjectTweenAlpha.ResetToBeginning();
		}

        bool_Tutorial = false;
        // The steps are gathered in hierarchy order, and tutorialIndex indexes into this list.
        tutorialStepObjectList.Clear();
        foreach (Transform child in tutorial_Objects.transform)
        {
            tutorialStepObjectList.Add(child.gameObject);
        }

        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }
        // Pressing the first child of the last step calls GoToNextTutorialStep. With the index
        // past the end, that call starts the real game. This line throws if tutorial_Objects has
        // no children.
        EventDelegate.Set(tutorialStepObjectList[tutorialStepObjectList.Count - 1].transform.GetChild(0).GetComponent<UIEventTrigger>().onPress, new EventDelegate(this, "GoToNextTutorialStep"));
    }

    protected override void SetUpGame()
    {
        
    }

    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameStarted()
    {

    }

    protected override void OnGameEnded()
    {

    }

    protected override void InitializeQuestion()
    {
        Question_SetUp();
    }

    protected override void ProceedToGameTutorial()
    {
        // The flag must be set before InitializeQuestion, because Question_SetUp uses dummy
        // questions whenever it is true.
        bool_Tutorial = true;
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        InitializeQuestion();
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {

    }

    protected override void RunSubmittingAnswer()
    {
        // The tutorial and normal paths share one coroutine, which picks the result routine at its
        // end from bool_Tutorial.
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation()
    {
        // There is no separate transition: the next question rebuilds the whole scene through
        // Question_SetUp.
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
		// Difficulty 1 is a single-stage question, so question2 is left untouched.
		if (difficulty == "1")
        {
            question1 = answer1 = "2/10";
		}
		// Question_SetUp later turns 1/10 plus 2/10 into answer2 = "30/100" (10 + 20).
		if (difficulty == "2" || difficulty == "4")
		{
			question1 = answer1 = "1/10";
			question2 = "2/10";
		}
		// Question_SetUp later turns 1/10 plus 1/100 into answer2 = "11/100" (10 + 1).
		if (difficulty == "3" || difficulty == "5")
		{
			question1 = answer1 = "1/10";
			question2 = "1/100";
		}
	}
    #endregion

    public bool bool_Tutorial;
    /// <summary>
    /// True while the intro or a grading sequence runs. It blocks Anim_Submit and Button_Pressed
    /// and ends the Anim_Tracks loop.
    /// </summary>
    public bool bool_Submitting;
    /// <summary>
    /// Index of the next step in tutorialStepObjectList that GoToNextTutorialStep will show.
    /// </summary>
    public int tutorialIndex;
    public GameObject tutorial_Objects;
    /// <summary>
    /// Sounds
    /// </summary>
    AudioSource audioSource;
    /// <summary>
    /// BG
    /// </summary>
    public GameObject panel_Game;

    public GameObject character;

    public GameObject battery_Parent;
    /// <summary>
    /// Batteries
    /// </summary>
    public GameObject battery;

    public GameObject battery_Part2;

    public GameObject knob;

	/// <summary>
	/// Holds answer1 and two distractors in shuffled order. The position in the list decides which
	/// of the three slots a battery occupies.
	/// </summary>
	public List<string> list_Answers = new List<string>();
	/// <summary>
	/// Appliances
	/// </summary>
	public GameObject machine1;

	public GameObject machine1_Hider;

	public GameObject machine1_Indicator;

	public GameObject machine1_100Indicator;

	public GameObject machine2;

	public UILabel a_LabelU;

	public UILabel a_LabelD;

    private Transform a_Object;

	private Transform machine1_100IndicatorFill;

	public GameObject button_Submit;

    private GameObject buttonSprite;

	/// <summary>
	/// Show Comparison
	/// </summary>
	public GameObject ruler;

	public GameObject ruler_Track;

	/// <summary>
	/// Number of ruler divisions for 305. Question_SetUp sets it to 10 for difficulty 1 and 100
	/// otherwise.
	/// </summary>
	public int maxTracks;

	public GameObject controlPanel_Parent;

    /// <summary>
    /// Anim_ToPart2 reads this battery's labels, so it must point at the dropped battery before
    /// that coroutine starts.
    /// </summary>
    public GameObject submittedBattery;
    /// <summary>
    /// UI
    /// </summary>
    UILabel machine1UiLabelU;

    UILabel machine1UiLabelD;

    UILabel indicatorUiLabel;
    /// <summary>
    /// TweenPositions
    /// </summary>
    TweenPosition panelGameTweenPos;

    TweenPosition worldTweenPos;

    TweenPosition battery_Part2TweenPos;

    TweenPosition craneTweenPos;

    /// <summary>
    /// Its vehicleDir decides each scroll step in Anim_Tracks.
    /// </summary>
    public DecimalFactor_Lever leverScript;
	/// <summary>
	/// TweenScales
	/// </summary>
	TweenScale panelGameTweenSca;

    TweenScale batteryFillTweenSca;

    TweenScale battery_Part2FillTweenSca;

    TweenScale machine1FillTweenSca;
	/// <summary>
	/// TweenAlpha
	/// </summary>
	TweenAlpha machine1UiLabelUTweenAlpha;

    TweenAlpha machine1UiLabelDTweenAlpha;

    TweenAlpha a_ObjectTweenAlpha;

    TweenAlpha indicatorUiLabelTweenAlpha;
    /// <summary>
    /// Animation Sound Clips
    /// </summary>
    public AudioClip audio_Charge;

    public AudioClip audio_Attach;

    public AudioClip audio_Part1Yay;

    public AudioClip audio_Part1Nay;

    public AudioClip audio_Flicker;

    public AudioClip audio_Yay;

    public AudioClip audio_Nay;

    public AudioClip audio_Click;

    public AudioClip audio_Buzz;

    public AudioClip audio_Crane;

    public AudioClip audio_Tap;
    /// <summary>
    /// Animators
    /// </summary>
    Animator characterAnimator;

    Animator machine1Animator;

    Animator machine2Animator;

    Animator craneAnimator;

    Animator carAnimator;

    Animator busAnimator;

    /// <summary>
    /// question1 is the fraction shown on machine1, and answer1 always equals it. question2 is the
    /// second addend, and answer2 is their sum in hundredths.
    /// </summary>
    private string question1;

    private string question2;

    private string answer1;

    private string answer2;

    private string difficulty;

    /// <summary>
    /// The string that gets graded and stored with the user answer: the part-two label text for 301
    /// and the ruler reading for 305.
    /// </summary>
    private string submission;

    /// <summary>
    /// Written by Anim_ToPart2 or Anim_Submit and read by Question_Submit. Question_SetUp also
    /// reads the previous value for 301 difficulty 1.
    /// </summary>
    private bool bool_QuestionCorrect;

    private List<GameObject> tutorialStepObjectList = new List<GameObject>();

    void Update()
    {
    }

    /// <summary>
    /// Animations
    /// </summary>
    #region Anim_Start
    IEnumerator Anim_Start()
    {
        // Plays the question intro in order: character, panel, labels, indicator bars, then the
        // batteries sliding in 0.1 s apart and charging. Input is unlocked only at the end.
        Debug.Log("Anim Start");

        //Character Entry
        yield return new WaitForSeconds(1f);
        characterAnimator.Play("Character_Enter");
        yield return new WaitForSeconds(2f);

        //BG Popup
        panelGameTweenPos.PlayForward();
        panelGameTweenSca.PlayForward();
        yield return new WaitForSeconds(panelGameTweenPos.duration);

        //Labelling
        machine1UiLabelUTweenAlpha.PlayForward();
        machine1UiLabelDTweenAlpha.PlayForward();
        yield return new WaitForSeconds(machine1UiLabelUTweenAlpha.duration);

        //Indicator
        foreach (Transform child in machine1_100Indicator.transform)
        {
            TweenScale currChildTweenScale = child.GetComponent<TweenScale>();
            currChildTweenScale.PlayForward();
            yield return new WaitForSeconds(currChildTweenScale.duration);
        }

        //Batteries Popup
        foreach (Transform child in battery_Parent.transform)
        {
            child.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }
        // After the last battery starts, the coroutine waits one full template duration so that
        // every slide has finished before the fills play.
        yield return new WaitForSeconds(battery.GetComponent<TweenPosition>().duration);

        foreach (Transform child in battery_Parent.transform)
        {
            child.GetChild(0).GetComponent<TweenScale>().PlayForward();
        }
        audioSource.PlayOneShot(audio_Charge);
        yield return new WaitForSeconds(batteryFillTweenSca.duration);

        // The first tutorial step is shown only when the tutorial has not advanced yet.
        if (bool_Tutorial && tutorialIndex == 0)
        {
            GoToNextTutorialStep();
        }

        // From here the player can drag batteries and press submit.
        bool_Submitting = false;
    }
    #endregion

    #region Anim_Submit
    IEnumerator Anim_Submit()
    {
        // Repeated taps during a running sequence do nothing, because the flag stays set until the
        // next Anim_Start clears it.
        if (!bool_Submitting)
        {
            bool_Submitting = true;
            foreach (GameObject obj in tutorialStepObjectList)
            {
                obj.SetActive(false);
            }
            // The second-stage check runs for 305 and for 301 above difficulty 1. For 301
            // difficulty 1, Anim_ToPart2 has already set bool_QuestionCorrect, so the coroutine
            // goes straight to the result.
            if (difficulty != "1" || planetID == "305")
            {
                if (planetID == "301")
                {
                    // The grading is a plain string match: labels "30" and "100" give "30/100",
                    // which equals answer2, but an equal value written as "3/10" would not match.
                    submission = a_LabelU.text + "/" + a_LabelD.text;
                    if (submission == answer2)
                    {
                        bool_QuestionCorrect = true;
                    }
                    else
                    {
                        bool_QuestionCorrect = false;
                    }
                    a_ObjectTweenAlpha.PlayReverse();
                    yield return new WaitForSeconds(a_ObjectTweenAlpha.duration);
                    machine2Animator.Play("MachineB_BulbFlicker");
                    audioSource.PlayOneShot(audio_Flicker);
                    yield return new WaitForSeconds(1.5f);
                    if (!bool_QuestionCorrect)
                    {
                        // On a wrong answer the numerator label is swapped for the correct one and
                        // flashed in red for a second, then faded out and set back to its normal
                        // colour.
                        string[] splitString = answer2.Split('/');
                        audioSource.PlayOneShot(audio_Yay);
                        machine2Animator.Play("Null");
                        audioSource.PlayOneShot(audio_Nay);
                        yield return new WaitForSeconds(0.4f);
                        a_LabelU.text = splitString[0];
                        foreach (Transform child in a_Object)
                        {
                            child.GetComponent<UIWidget>().color = Color.red;
                        }
                        a_ObjectTweenAlpha.PlayForward();
                        yield return new WaitForSeconds(a_ObjectTweenAlpha.duration + 1f);
                        a_ObjectTweenAlpha.PlayReverse();
                        foreach (Transform child in a_Object)
                        {
                            child.GetComponent<UIWidget>().color = new Color(13f / 255f, 64f / 255f, 78f / 255f);
                        }
                    }
                    else
                    {
                        audioSource.PlayOneShot(audio_Yay);
                    }
                }
                else if (planetID == "305")
                {
                    // Converts the scrolled world offset back to a ruler value. With a ruler 1000
                    // wide and maxTracks 10, a "to.x" of -300 gives 300/1000/10 = 0.03, divided by
                    // 0.1 = 0.3. The result is compared with Evaluate(answer1) in whole steps of
                    // 1 / maxTracks, so digits that float and double print differently do not matter.
                    submission = ((Mathf.Abs(worldTweenPos.to.x / ruler.transform.parent.GetComponent<UIWidget>().width / maxTracks)) / (1f / maxTracks)).ToString();
                    Debug.Log("Submission 305: " + submission + ", " + Evaluate(answer1));
                    if (Mathf.RoundToInt(float.Parse(submission) * maxTracks) == Mathf.RoundToInt((float)(Evaluate(answer1) * maxTracks)))
                    {
                        bool_QuestionCorrect = true;
                    }
                    else
                    {
                        bool_QuestionCorrect = false;
                    }
                    if (!bool_QuestionCorrect)
                    {
                        // The two buzzes 0.1 s apart mark a wrong stop before the vehicles react.
                        audioSource.PlayOneShot(audio_Buzz);
                        yield return new WaitForSeconds(0.1f);
                        audioSource.PlayOneShot(audio_Buzz);
                    }
                    yield return new WaitForSeconds(worldTweenPos.duration);
                    indicatorUiLabelTweenAlpha.PlayReverse();
                    yield return new WaitForSeconds(indicatorUiLabelTweenAlpha.duration);
                    if (bool_QuestionCorrect)
                    {
                        // When the answer is correct, the vehicles celebrate where they stopped.
                        busAnimator.Play("Bus_Win");
                        carAnimator.Play("Car_Win");
                    }
                    else
                    {
                        // When the answer is wrong, the crane lowers, picks both vehicles up and
                        // carries them to the correct spot, then lowers them again.
                        busAnimator.Play("Null");
                        carAnimator.Play("Null");
                        craneTweenPos.PlayForward();
                        audioSource.PlayOneShot(audio_Crane);
                        yield return new WaitForSeconds(craneTweenPos.duration);
						// The vehicles are reparented so they move with the crane. Question_SetUp
						// moves them back under controlPanel_Parent.
						busAnimator.transform.parent.parent = craneAnimator.transform;
                        carAnimator.transform.parent.parent = craneAnimator.transform;
                        craneAnimator.Play("Crane_PickUp");
                        yield return new WaitForSeconds(1f);
                        craneTweenPos.PlayReverse();
                        yield return new WaitForSeconds(craneTweenPos.duration);
                        // The scroll target is -width × value. With width 1000 and answer 0.3,
                        // this is -100 × 0.3 × 10 = -300, the reverse of the reading formula
                        // above.
                        worldTweenPos.to = new Vector3(-ruler.transform.parent.GetComponent<UIWidget>().width / maxTracks * float.Parse(Evaluate(answer1).ToString()) * maxTracks, 0, 0);
                        worldTweenPos.ResetToBeginning();
                        worldTweenPos.PlayForward();
                        yield return new WaitForSeconds(worldTweenPos.duration);
                        craneTweenPos.PlayForward();
                        audioSource.PlayOneShot(audio_Crane);
                        yield return new WaitForSeconds(craneTweenPos.duration);
                    }
                }
                yield return new WaitForSeconds(1f);
            }
            // The tutorial result routine loops the tutorial, and the normal one scores the
            // question and advances.
            if (bool_Tutorial)
            {
                StartCoroutine(Question_TutorialSubmit());
            }
            else
            {
                StartCoroutine(Question_Submit());
            }
        }
    }

    /// <summary>
    /// UI entry point for the submit button; all grading goes through Anim_Submit.
    /// </summary>
    public void Button_Submit() //Master Button Function
    {
        StartCoroutine(Anim_Submit());
    }

    public void Button_Pressed()
    {
        if (!bool_Submitting)
		{
			// Pressed visuals are skipped while a sequence runs. Button_Released always restores
			// them, so the button can never stay looking pressed.
			buttonSprite.SetActive(false);
            audioSource.PlayOneShot(audio_Tap);
			if (planetID == "301")
			{
				// The answer label drops 15 units with the pressed button art and returns to zero
				// on release.
				a_Object.localPosition = new Vector2(a_Object.localPosition.x, 15f);
			}
		}
    }

    public void Button_Released()
    {
        buttonSprite.SetActive(true);
        audioSource.PlayOneShot(audio_Tap);
        if (planetID == "301")
        {
            a_Object.localPosition = Vector2.zero;
        }
    }
    #endregion

    #region Anim_ToPart2
    public IEnumerator Anim_ToPart2()
    {
        // First-stage check: the dropped battery is lifted into machine1, which fills to the
        // battery's value and compares its text with answer1.
        TweenPosition submittedBatteryTweenPos = submittedBattery.GetComponent<TweenPosition>();
        // The text is rebuilt from the same two labels that Question_SetUp fills, for example
        // "3/10".
        string submittedBatteryText = submittedBattery.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text + "/" + submittedBattery.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text;
        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }
        // Dragging is locked for every battery during the check by disabling colliders and zeroing
        // UIDragObject movement.
        submittedBattery.GetComponent<BoxCollider2D>().enabled = false;
        foreach (Transform child in battery_Parent.transform)
        {
            child.GetComponent<BoxCollider2D>().enabled = false;
            child.GetComponent<UIDragObject>().dragMovement = Vector3.zero;
        }
        yield return new WaitForSeconds(1f);
		machine1_Hider.SetActive(true);
        // The tween restarts from the battery's resting point and rises 125 units into the
        // machine.
        submittedBatteryTweenPos.from = submittedBatteryTweenPos.to;
        submittedBatteryTweenPos.to = new Vector2(submittedBatteryTweenPos.to.x, submittedBatteryTweenPos.to.y + 125f);
        submittedBatteryTweenPos.ResetToBeginning();
        submittedBatteryTweenPos.PlayForward();
        audioSource.PlayOneShot(audio_Attach);
        yield return new WaitForSeconds(submittedBatteryTweenPos.duration);
        // The machine fill height is the battery's value, so "3/10" fills to 0.3.
        machine1FillTweenSca.to = new Vector3(1f, float.Parse(Evaluate(submittedBatteryText).ToString()), 1f);
        machine1FillTweenSca.PlayForward();
        yield return new WaitForSeconds(machine1FillTweenSca.duration);
        // The check is a string comparison. The distractors share answer1's denominator, so only
        // the correct battery's text can be equal to it.
        if (submittedBatteryText == answer1)
        {
            machine1Animator.Play("MachineA_Correct");
            audioSource.PlayOneShot(audio_Part1Yay);
            yield return new WaitForSeconds(1.5f);
            // Part two exists only for 305 and for 301 above difficulty 1. Single-stage 301
            // questions are graded at the end of this coroutine.
            if (difficulty != "1" || planetID == "305")
            {
                // Moving the start to y -3000 makes the reverse play drop the battery off screen,
                // while the other batteries leave 2000 units to the left.
                submittedBatteryTweenPos.from = new Vector2(submittedBatteryTweenPos.from.x, -3000f);
                submittedBatteryTweenPos.PlayReverse();
                audioSource.PlayOneShot(audio_Attach);
                machine1FillTweenSca.PlayReverse();
				foreach (Transform child in battery_Parent.transform)
				{
					child.GetComponent<TweenPosition>().from = new Vector2(child.transform.localPosition.x - 2000f, -500f);
					child.GetComponent<TweenPosition>().PlayReverse();
				}
				yield return new WaitForSeconds(battery.GetComponent<TweenPosition>().duration + 0.25f);
                submittedBattery.transform.SetParent(battery_Parent.transform);
				panelGameTweenPos.PlayReverse();
                panelGameTweenSca.PlayReverse();
                yield return new WaitForSeconds(panelGameTweenPos.duration);
				Debug.Log("Going to " + planetID + " Part 2.");
				if (planetID == "301")
				{
					// The panel shifts by the negative of machine2's x, which brings machine2 into
					// view.
					panelGameTweenPos.to = new Vector2(-machine2.transform.localPosition.x, panelGameTweenPos.to.y);
					panelGameTweenPos.PlayForward();
					panelGameTweenSca.PlayForward();
					yield return new WaitForSeconds(panelGameTweenPos.duration);
					submittedBattery.transform.parent = machine2.transform;
                    // The first battery sits at x -280 on machine2 and follows the part-two
                    // battery's vertical path. The part-two battery then mirrors it at +280.
                    submittedBatteryTweenPos.from = new Vector2(-280f, battery_Part2TweenPos.from.y);
                    submittedBatteryTweenPos.to = new Vector2(-280f, battery_Part2TweenPos.to.y);
					submittedBatteryTweenPos.PlayForward();
					audioSource.PlayOneShot(audio_Attach);
					yield return new WaitForSeconds(submittedBatteryTweenPos.duration + 0.25f);
					battery_Part2TweenPos.from = new Vector2(-submittedBatteryTweenPos.from.x, submittedBatteryTweenPos.from.y);
					battery_Part2TweenPos.ResetToBeginning();
					battery_Part2TweenPos.PlayForward();
					audioSource.PlayOneShot(audio_Attach);
					yield return new WaitForSeconds(battery_Part2TweenPos.duration);
					battery_Part2FillTweenSca.PlayForward();
					audioSource.PlayOneShot(audio_Charge);
					yield return new WaitForSeconds(battery_Part2FillTweenSca.duration);
					a_ObjectTweenAlpha.PlayForward();
					yield return new WaitForSeconds(a_ObjectTweenAlpha.duration);
				}
				else if (planetID == "305")
				{
					panelGameTweenPos.to = new Vector2(-762.5f, panelGameTweenPos.to.y);
					panelGameTweenPos.PlayForward();
					panelGameTweenSca.PlayForward();
					yield return new WaitForSeconds(panelGameTweenPos.duration);
                    // Shows the chosen value in metres, so "25/100" becomes "0.25m".
                    indicatorUiLabel.text = Evaluate(submittedBatteryText).ToString("F2") + "m";
					indicatorUiLabelTweenAlpha.PlayForward();
					yield return new WaitForSeconds(indicatorUiLabelTweenAlpha.duration);
					// The lever becomes usable here, and Anim_Tracks keeps scrolling until a
					// submit sets bool_Submitting.
					leverScript.GetComponent<BoxCollider2D>().enabled = true;
					StartCoroutine(Anim_Tracks());
				}
				if (bool_Tutorial)
				{
					// The index is forced to 2 so this call shows step 2. In tutorial status the
					// call then moves the index to 3, and this block is skipped on later passes.
					if (tutorialIndex < 3)
					{
						tutorialIndex = 2;
						GoToNextTutorialStep();
					}
				}
			}
        }
        else
        {
            // On a wrong battery, the battery backs out, the machine drains and the battery
            // returns to its slot so the player can choose again.
            machine1Animator.Play("MachineA_Wrong");
            audioSource.PlayOneShot(audio_Part1Nay);
            yield return new WaitForSeconds(1.5f);
            submittedBatteryTweenPos.PlayReverse();
            machine1FillTweenSca.PlayReverse();
            audioSource.PlayOneShot(audio_Attach);
            yield return new WaitForSeconds(submittedBatteryTweenPos.duration);
            machine1_Hider.SetActive(false);
            submittedBattery.transform.parent = battery_Parent.transform;
            // The slot is found from the battery's position in list_Answers, using the same x
            // -1150 and y values (395, -140, -675) that Question_SetUp used to place the
            // batteries.
            for (int index = 0; index < list_Answers.Count; index++)
            {
                submittedBatteryTweenPos.from = submittedBattery.transform.localPosition;
                if (submittedBatteryText == list_Answers[0])
                {
                    submittedBatteryTweenPos.to = new Vector2(-1150f, 395f);
                    break;
                }
                else if (submittedBatteryText == list_Answers[1])
                {
                    submittedBatteryTweenPos.to = new Vector2(-1150f, -140f);
                    break;
                }
                else if (submittedBatteryText == list_Answers[2])
                {
                    submittedBatteryTweenPos.to = new Vector2(-1150f, -675f);
                    break;
                }
            }
            submittedBatteryTweenPos.PlayForward();
            yield return new WaitForSeconds(submittedBatteryTweenPos.duration);
            // Dragging is turned back on only where the player may retry. Single-stage 301
            // questions are graded immediately below.
            if (difficulty != "1" || planetID == "305")
            {
                foreach (Transform child in battery_Parent.transform)
                {
                    child.GetComponent<BoxCollider2D>().enabled = true;
                    child.GetComponent<UIDragObject>().dragMovement = Vector3.one;
                }
                if (bool_Tutorial)
                {
                    // Shows the battery tutorial step again after a wrong first pick.
                    if (tutorialIndex == 1)
                    {
                        GoToNextTutorialStep();
                    }
                }
            }
        }
        // Single-stage 301 grading happens here. Anim_Submit then skips its part-two check and
        // goes straight to the result.
        if (difficulty == "1" && planetID == "301")
        {
            if (submittedBatteryText == answer1)
            {
                bool_QuestionCorrect = true;
            }
            else
            {
                bool_QuestionCorrect = false;
            }
            StartCoroutine(Anim_Submit());
        }
        machine1Animator.Play("Null");
    }
    #endregion

	#region Anim_Tracks
	private IEnumerator Anim_Tracks()
	{
        Debug.Log("Anim Tracks");
		// The scroll range runs from 0 (ruler start) to -maxWidth (ruler end), matching how
		// Anim_Submit turns the offset into a value.
		float maxWidth = ruler.transform.parent.GetComponent<UIWidget>().width;

        // One step is one ruler division: width 1000 with 100 tracks gives 10 units, and the "2"
        // lever positions move 10 divisions at once.
        float offset = maxWidth / maxTracks;
        yield return new WaitForSeconds(0.25f);
		while (!bool_Submitting)
		{
			worldTweenPos.from = worldTweenPos.to;
			if (leverScript.vehicleDir == DecimalFactor_Lever.thisEnum.back2 ||
                    leverScript.vehicleDir == DecimalFactor_Lever.thisEnum.back1)
			{
				// Moving back adds to x. A jump that would pass 0 is clamped to exactly 0.
				if (leverScript.vehicleDir == DecimalFactor_Lever.thisEnum.back2 &&
					worldTweenPos.from.x + offset * 10 <= 0)
				{
					worldTweenPos.to = worldTweenPos.from + new Vector3(offset * 10, 0, 0);
				}
				else if (leverScript.vehicleDir == DecimalFactor_Lever.thisEnum.back1 &&
						 worldTweenPos.from.x + offset <= 0)
				{
					worldTweenPos.to = worldTweenPos.from + new Vector3(offset, 0, 0);
				}
				else
				{
                    worldTweenPos.to.x = 0;
				}
			}
			else if (leverScript.vehicleDir == DecimalFactor_Lever.thisEnum.front2 ||
					 leverScript.vehicleDir == DecimalFactor_Lever.thisEnum.front1)
			{
				// Moving forward subtracts from x. A jump that would pass -maxWidth is clamped to
				// it.
				if (leverScript.vehicleDir == DecimalFactor_Lever.thisEnum.front2 &&
					worldTweenPos.from.x - offset * 10 >= -maxWidth)
				{
					worldTweenPos.to = worldTweenPos.from - new Vector3(offset * 10, 0, 0);
				}
				else if (leverScript.vehicleDir == DecimalFactor_Lever.thisEnum.front1 &&
						 worldTweenPos.from.x - offset >= -maxWidth)
				{
					worldTweenPos.to = worldTweenPos.from - new Vector3(offset, 0, 0);
				}
				else
				{
					worldTweenPos.to.x = -maxWidth;
				}
			}
			else
			{
				// A neutral lever replays a zero-length tween, so the loop keeps polling the lever
				// every duration + 0.25 s.
				worldTweenPos.to = worldTweenPos.from;
			}
			worldTweenPos.ResetToBeginning();
			// The flag is checked again because a submit may arrive during the wait, and the world
			// must not move after grading has started.
			if (!bool_Submitting)
			{
				worldTweenPos.PlayForward();
				yield return new WaitForSeconds(worldTweenPos.duration + 0.25f);
			}
			else
			{
				break;
			}
		}
        Debug.Log("Anim Tracks End");
	}
	#endregion

	#region Calculation and Evaluation functions
	/// <summary>
	/// Turns a fraction or arithmetic string into a double using XPath's number evaluation, so
	/// "3/10" becomes "number(3 div 10)", which is 0.3. Any failure returns 0.
	/// </summary>
	public double Evaluate(string expression)
    {
        // Multiplication and division signs written as x, X or ÷ are mapped to the operators that
        // the rest of this method understands.
        if (expression.Contains("x"))
        {
            expression = expression.Replace("x", "*");
        }
        if (expression.Contains("x"))
        {
            expression = expression.Replace("x", "*");
        }
        if (expression.Contains("X"))
        {
            expression = expression.Replace("X", "*");
        }
        if (expression.Contains("÷"))
        {
            expression = expression.Replace("÷", "/");
        }

        XPathDocument xpathDoc = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator nav = xpathDoc.CreateNavigator();
        String expn = expression;
        // Spaces are placed around operators because XPath names may contain hyphens, so "3-1"
        // without spaces would not parse as a subtraction.
        expn = new Regex("([\\+\\-\\*])").Replace(expn, " ${1} ");
        // In XPath, "/" is a path step, so division must be written as "div" and remainder as
        // "mod".
        expn = expn.Replace("/", " div ").Replace("%", " mod ");
        try
        {
            return (double)nav.Evaluate("number(" + expn + ")");
        }
        catch
        {
            Debug.Log("Evaluation Failed");
            return 0;
        }
    }
	#endregion

    #region Question functions
    /// <summary>
    /// Builds a whole question: it reads or invents the fractions, derives answer2, resets every
    /// stage, builds the ruler for 305, creates three shuffled batteries and writes the labels,
    /// then starts the intro.
    /// </summary>
    void Question_SetUp()
    {
        Debug.Log("Setting Up Question");

        // Without server data the difficulty defaults to "2", a two-stage question.
        if (questionData != null)
        {
			difficulty = GetCurrentQuestion().difficulty;
		}
        else
        {
			difficulty = "2";
		}
		if (bool_Tutorial || questionData == null)
        {
            GenerateDummyQuestions();
        }
        else
        {
            Debug.Log("Question Found");
            if (planetID == "301")
            {
                // For 301 the first parameter is both the machine1 target and answer1, and the
                // second parameter is the part-two addend.
                question1 = answer1 = GetCurrentQuestion().question_param_1;
                question2 = GetCurrentQuestion().question_param_2;
			}
            else if (planetID == "305")
			{
                // The 305 question text must be an "a/b" fraction, because it is split on '/'
                // below when the distractors are generated.
                question1 = answer1 = GetCurrentQuestion().question;
			}
        }

        // answer2 is written in hundredths: any denominator other than "100" is treated as tenths
        // and multiplied by 10. For example, "1/10" + "1/100" gives 10 + 1 = "11/100".
        if (planetID == "301" && difficulty != "1")
        {
            String[] split1 = question1.Split('/');
            String[] split2 = question2.Split('/');
            int one;
            if (split1[1] == "100")
            {
                one = int.Parse(split1[0]);
            }
            else
            {
                one = int.Parse(split1[0]) * 10;
            }
            int two;
            if (split2[1] == "100")
            {
                two = int.Parse(split2[0]);
            }
            else
            {
                two = int.Parse(split2[0]) * 10;
            }
            answer2 = (one + two).ToString() + "/100";
        }

        Debug.Log("Q1 : " + question1 + ", Q2 : " + question2 + ", A1: " + answer1 + ", A2: " + answer2 + ", D: " + difficulty);
        characterAnimator.Play("Null");
        // The panel pops from 0 to 775 on x. Its scale tween takes the same duration so both
        // finish together.
        panelGameTweenPos.from = new Vector3(0, 0, 0);
		panelGameTweenPos.to = new Vector3(775, 0, 0);
		panelGameTweenPos.ResetToBeginning();
		panelGameTweenSca.ResetToBeginning();
		panelGameTweenSca.duration = panelGameTweenPos.duration;

		machine1_Hider.SetActive(false);

		machine1UiLabelUTweenAlpha.ResetToBeginning();
		machine1UiLabelDTweenAlpha.ResetToBeginning();

		batteryFillTweenSca.ResetToBeginning();

        if (planetID == "301" && difficulty == "1")
        {
            if (bool_QuestionCorrect)
            {
                machine1FillTweenSca.ResetToBeginning();
            }
            foreach (Transform child in machine1_100Indicator.transform)
            {
                child.GetComponent<TweenScale>().ResetToBeginning();
            }
        }
        if (planetID == "301")
        {
            battery_Part2FillTweenSca.ResetToBeginning();

            battery_Part2.transform.GetChild(0).GetComponent<TweenScale>().ResetToBeginning();

            battery_Part2TweenPos.ResetToBeginning();

            // The knob goes back to zero rotation with answerInt 1, matching the "1/100" label
            // reset below.
            knob.transform.localEulerAngles = Vector3.zero;
			knob.GetComponent<BatteryFactor_Knob>().answerInt = 1;

			a_LabelU.text = "1";
			a_LabelD.text = "100";

			machine2Animator.Play("Null");
        }
		#region 305QnSetup
		else if (planetID == "305")
        {
			controlPanel_Parent.transform.localPosition = Vector3.zero;

			// This undoes the crane reparenting from a wrong 305 answer.
			busAnimator.transform.parent.parent = controlPanel_Parent.transform;
			carAnimator.transform.parent.parent = controlPanel_Parent.transform;

			craneAnimator.Play("Null");
			carAnimator.Play("Null");
			busAnimator.Play("Null");
			busAnimator.gameObject.SetActive(true);
			carAnimator.gameObject.SetActive(true);
			craneTweenPos.ResetToBeginning();
			leverScript.GetComponent<BoxCollider2D>().enabled = false;

			worldTweenPos.from = worldTweenPos.to = Vector3.zero;
			worldTweenPos.ResetToBeginning();

			// The ruler has maxTracks + 1 ticks so both ends are labelled. With width 1000 and 10
			// tracks, tick 3 sits at -500 + 100 × 3 = -200 and reads "0.3".
			NGUITools.DestroyChildren(ruler.transform);
			maxTracks = 0;
			if (difficulty == "1")
            {
                maxTracks = 10;
			}
			else
			{
				maxTracks = 100;
			}
            for (int index = 0; index <= maxTracks; index++)
			{
				NGUITools.AddChild(ruler, ruler_Track);
				Transform child = ruler.transform.GetChild(ruler.transform.childCount - 1);
				UIWidget widget = ruler.transform.parent.GetComponent<UIWidget>();
				child.localPosition = new Vector2(-widget.width / 2 + widget.width / maxTracks * index, -75f);
				if (difficulty == "1")
                {
					child.GetChild(0).GetComponent<UILabel>().text = (1f / maxTracks * index).ToString("F1");
				}
				else
				{
					child.GetChild(0).GetComponent<UILabel>().text = (1f / maxTracks * index).ToString("F2");
				}
			}
		}
		#endregion

		//QuestionData assigning
		if (submittedBattery != null)
        {
            submittedBattery.transform.SetParent(battery_Parent.transform);
        }
        // The distractors share answer1's denominator, and each numerator lies within 10 of
        // answer1's. For answer "3/10", Random.Range(-7, 14) yields -7 to 13, and only 1 to 10
        // other than 3 is accepted.
        list_Answers.Clear();
        list_Answers.Add(answer1);
		while (list_Answers.Count < 3)
		{
			bool isValid = true;
			String[] split = answer1.Split('/');
			int temp1 = UnityEngine.Random.Range(int.Parse(split[0]) - 10, int.Parse(split[0]) + 11);
			string temp2 = temp1 + "/" + split[1];
			foreach (string str in list_Answers)
			{
				// A candidate is rejected if its numerator is zero or less, it exceeds the
				// denominator, or it duplicates an entry already in the list.
				if (temp1 <= 0 || temp2 == str || temp1 > int.Parse(split[1]))
				{
					isValid = false;
					break;
				}
			}
			if (isValid)
			{
				list_Answers.Add(temp2);
			}
		}
		// Shuffles in place by swapping each entry with a random entry at or after its own
		// position.
		for (int index = 0; index < list_Answers.Count; index++)
		{
			string temp1 = list_Answers[index];
			int index2 = UnityEngine.Random.Range(index, list_Answers.Count);
			list_Answers[index] = list_Answers[index2];
			list_Answers[index2] = temp1;
		}

		NGUITools.DestroyChildren(battery_Parent.transform);
		foreach (String answer in list_Answers)
		{
			NGUITools.AddChild(battery_Parent, battery);
			Transform child = battery_Parent.transform.GetChild(battery_Parent.transform.childCount - 1);
			TweenPosition childTweenPos = child.GetComponent<TweenPosition>();
			BatteryFactor_Battery childBatteryScript = child.GetComponent<BatteryFactor_Battery>();
			String[] split = answer.Split('/');
			// The slot is chosen by how many clones exist so far: first at y 395, second at -140
			// and third at -675, all sliding in from x -2000.
			if (battery_Parent.transform.childCount == 1)
			{
				childTweenPos.from = new Vector2(-2000f, 0f);
				childTweenPos.to = new Vector2(-1150, 395);
			}
			else if (battery_Parent.transform.childCount == 2)
			{
				childTweenPos.from = new Vector2(-2000f, 0f);
				childTweenPos.to = new Vector2(-1150, -140);
			}
			else if (battery_Parent.transform.childCount == 3)
			{
				childTweenPos.from = new Vector2(-2000f, 0f);
				childTweenPos.to = new Vector2(-1150, -675);
			}
			childTweenPos.ResetToBeginning();
			// The battery script records its home slot from the tween target.
			childBatteryScript.startPos = childTweenPos.to;

			child.GetChild(3).GetChild(0).GetComponent<UILabel>().text = split[0];
			child.GetChild(3).GetChild(1).GetComponent<UILabel>().text = split[1];
			// Each battery's fill shows its value, so "3/10" fills to 0.3.
			child.GetChild(0).GetComponent<TweenScale>().to = new Vector3(1, float.Parse(split[0]) / float.Parse(split[1]), 1);
		}

		String[] split1Label = question1.Split('/');
        if (planetID == "301")
        {
            machine1UiLabelU.text = split1Label[0];
            machine1UiLabelD.text = split1Label[1];
            // Tenths are displayed as hundredths by appending a zero, so "3/10" shows as 30 over
            // 100, the unit used for answer2.
            if (split1Label[1] == "10")
			{
				machine1UiLabelU.text += "0";
				machine1UiLabelD.text += "0";
			}
		}
        else if (planetID == "305")
        {
            // 305 shows the target as a decimal instead of a fraction, with one place for
            // difficulty 1 and 2 and two places otherwise.
            if (difficulty == "1" || difficulty == "2")
            {
                machine1UiLabelD.text = Evaluate(question1).ToString("F1");
            }
            else
            {
                machine1UiLabelD.text = Evaluate(question1).ToString("F2");
            }
        }
        machine1_100IndicatorFill.localScale = new Vector3(1, float.Parse(Evaluate(answer1).ToString()), 1);
        if (planetID == "301" && difficulty != "1")
        {
            String[] split2 = question2.Split('/');
            battery_Part2.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = split2[0];
            battery_Part2.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = split2[1];
            battery_Part2FillTweenSca.to = new Vector3(1, float.Parse(split2[0]) / float.Parse(split2[1]), 1);
        }

        if (planetID == "305")
        {
            // Random.Range(0, 2) returns 0 or 1, so exactly one of the bus and the car stays
            // visible.
            int random = UnityEngine.Random.Range(0, 2);
            if (random == 0)
            {
                busAnimator.gameObject.SetActive(false);
            }
            else
            {
                carAnimator.gameObject.SetActive(false);
            }
        }

        // The intro starts last, after all labels, batteries and tweens are in their new state.
        StartCoroutine(Anim_Start());
    }

    IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");
        // Grades the finished question, updates the progress bar and score, records the answer
        // when server data exists, then moves on or ends the game.
        JsonAnswer userAnswer = new JsonAnswer();
        if (bool_QuestionCorrect == true)
        {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
        }
        else
        {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            userAnswer.correct = "0";
            ShowWrong();
        }

        yield return new WaitForSeconds(1f);

        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, String.Empty, String.Empty);

        yield return new WaitForSeconds(0.5f);

        int userCorrectCount = GetUserCorrectCount();
        if (userCorrectCount > 0)
        {
            // The score is the correct count followed by "000", so 4 correct answers shows "4000".
            // A zero count leaves the score unchanged.
            SetUserScore(userCorrectCount.ToString() + "000");
        }
        GameObject userScoreObject = GetUserScoreObject();

        TweenScale.Begin(userScoreObject, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);

        TweenScale.Begin(userScoreObject, 0.4f, Vector3.one);

        yield return new WaitForSeconds(0.5f);

        if (questionData != null)
        {
            userAnswer.question_id = GetCurrentQuestion().id;
            userAnswer.answer = submission;
            AddUserAnswerIntoList(userAnswer);
            Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);
        }

        // In accuracy mode one wrong answer ends the game and resets the correct count.
        if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            NextQuestion();
        }
    }

    IEnumerator Question_TutorialSubmit()
    {
        Debug.Log("Question Tutorial Submit");
        // The index jumps to the second-to-last step, the one that precedes the final tutorial
        // step.
        if (bool_Tutorial && tutorialIndex < tutorialStepObjectList.Count - 2)
        {
            tutorialIndex = tutorialStepObjectList.Count - 2;
        }

        if (bool_QuestionCorrect == true)
        {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(2f);
            // On a correct answer the last step is shown and the tutorial is switched off, so the
            // next question uses real data.
            tutorialIndex += 1;
            GoToNextTutorialStep();
            bool_Tutorial = false;
        }
        else
        {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            yield return new WaitForSeconds(2f);
            GoToNextTutorialStep();
            // On a wrong answer this step is shown again. GoToNextTutorialStep advances the index
            // in tutorial status, and this line undoes that so a retry lands on the same step.
            tutorialIndex -= 1;
        }
        RunNextQuestionAnimation();
    }

    /// <summary>
    /// Hides every step and shows the one at tutorialIndex. An index past the end starts the real
    /// game instead. The index advances only while the base status is TUTORIAL and is otherwise
    /// reset to 0.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }
        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        else
        {
            StartGame();
        }

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex += 1;
        }
        else
        {
            tutorialIndex = 0;
        }
    }
    #endregion

    /// <summary>
    /// These nested classes give the JSON shape: data holds a questions list, and each question
    /// adds two parameters to the base fields.
    /// </summary>
    public class JsonResponse_P301 : JsonResponse
    {
        public ResponseData_P301 data { get; set; }
    }

    public class ResponseData_P301 : ResponseData
    {
        public List<ResponseQuestion_P301> questions { get; set; }
    }

    public class ResponseQuestion_P301 : ResponseQuestion
    {
        /// <summary>
        /// For 301 these are the two fractions, such as "1/10" and "2/10".
        /// </summary>
        public string question_param_1 { get; set; }
        public string question_param_2 { get; set; }
    }
}
