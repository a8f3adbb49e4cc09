/*
 * Runs a fraction quiz where two batteries show fractions and the player drags one of four option
 * batteries into an answer slot. Start resets the scene and requests questions through
 * ServerRequest. sr_CallBack deserializes them into sQuestions and opens the confirm panel, from
 * which Panel_ToGame or Panel_ToTutorial calls SetQuestion. SetQuestion fills the batteries and
 * options, and EnableAnimator then reveals them and starts the countdown. CheckAnswer or a timeout
 * in Update calls submitAnswer, which goes to animSubmit, or to Tutorial_Submit while the tutorial
 * runs, and those chain to NextQuestion or animEnd. currentQID, isFirstTime and the counters are
 * shared state, so this call order matters.
 */
using Facebook.Unity;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene objects are assigned in the inspector, and most methods reach their labels and tweens by
/// child index, so the child order of each battery and option prefab must stay as the code expects.
/// </summary>
public class P14_BatteryGameManager : MonoBehaviour {

    public enum GameType
    {
        Addition,
        Subtraction
    }

    [SerializeField] public GameType gameType;
    [SerializeField] public string planetID;
    [SerializeField] public string gameTitle = "The Game";
    /// <summary>
    /// Passed unchanged to the result page in animEnd.
    /// </summary>
    [SerializeField] public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
    /// <summary>
    /// Compared with ACCURACY in animSubmit to decide whether a wrong answer ends the run.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;

    public string GETQuestionUrl;
    public string POSTAnswerUrl;

    /// <summary>
    /// NextQuestion ends the game once currentQID reaches this count, and animEnd reports it as the
    /// question total, so the server must return at least this many questions or indexing throws.
    /// </summary>
    [SerializeField] public int numOfQuestions = 5;

    public GameObject panelResultPage;
    public GameObject panelTutorial;
    public GameObject panelGUI;
    public GameObject panelStoryCard;
    public GameObject panelGame;
    public GameObject panelProgressBar;
    public GameObject panelFeedbackCard;
    public GameObject panelLoading;

    public GameObject lblUserScore;
    public GameObject lblHighScore;

    /// <summary>
    /// Index into sQuestions.data.questions. Only animSubmit increments it; Tutorial_Submit leaves
    /// it unchanged, so the tutorial keeps replaying the same question.
    /// </summary>
    int currentQID;
    /// <summary>
    /// Raised by one per correct answer. It drives the score label as count×1000 and is zeroed when
    /// an accuracy-mode run fails.
    /// </summary>
    int userCorrectCount;
    /// <summary>
    /// Seeded from GameSetting in Start and then replaced by the difficulty the server returns.
    /// </summary>
    string playerCurrentDifficulty;

    /// <summary>
    /// One entry is added per answered question in animSubmit; animEnd serializes the list as the
    /// answers field.
    /// </summary>
    List<AnswerP169> userAnswerArr = new List<AnswerP169>();
    /// <summary>
    /// Null until sr_CallBack runs, so SetQuestion and everything after it must not run before the
    /// response arrives.
    /// </summary>
    JsonResponseP169 sQuestions;

    public Sprite[] storyCardAddition;
    public Sprite[] storyCardSubtraction;
    public Sprite[] storyCardSpriteArray;

    public AudioSource sfxSource;
    public AudioClip s_Win;
    public AudioClip s_Lose;
    public AudioClip s_Correct;
    public AudioClip s_Wrong;
    public AudioClip s_Click;
    public AudioClip s_Lock;
    public AudioClip s_Number;

    public GameObject batteryA;
    public GameObject batteryB;
    public GameObject batteryC;
    /// <summary>
    /// Ax and Bx are set to 12 in SetQuestion and act as the upper bound for the counter in
    /// AddMinusMultiplier.
    /// </summary>
    public int Ax;
    public int Bx;
    public int Cx;
    /// <summary>
    /// Current scale factor applied to each battery's base fraction. It is taken from the
    /// question's multipliers and then changed by the ± buttons.
    /// </summary>
    public int counterA;
    public int counterB;
    public int counterC;
    /// <summary>
    /// Base, unscaled fractions that ParseData writes for batteries A and B.
    /// </summary>
    public int nomA;
    public int denomA;
    public int nomB;
    public int denomB;

    public GameObject optionA;
    public GameObject optionB;
    public GameObject optionC;
    public GameObject optionD;

    public GameObject[] optionArr;
    public GameObject[] batteryLight;
    public GameObject[] numArr;
    public GameObject btnGotIt;

    public GameObject linesDynamic;
    public GameObject answerSlot;
    public GameObject tint;
    public TweenColor[] tintTween;

    public Animator bgAnim;
    public Animator panelGameAnim;

    public TweenRotation spinningObj;

    public bool gameStart;
    /// <summary>
    /// Stops Update from submitting on every frame once the timer runs out; animSubmit clears it
    /// after a non-ending answer.
    /// </summary>
    public bool hasSubmittedAnswer;
    GameObject currBattery;
    /// <summary>
    /// Scratch values: ParseData writes them for an option and SetOption reads them straight away,
    /// so each SetOption must directly follow its own ParseData.
    /// </summary>
    int opNom = 0;
    int opDenom = 0;
    /// <summary>
    /// When true, the next SetBattery rebuilds the tick marks. SetQuestion clears it after drawing;
    /// CheckAnswer and the timeout set it again for the following question.
    /// </summary>
    bool isFirstTime = true;
    /// <summary>
    /// Set in Start only when planetID is "136"; otherwise Update never runs the countdown.
    /// </summary>
    bool isTimer;
    /// <summary>
    /// Set at the end of EnableAnimator and cleared in submitAnswer, so the countdown runs only
    /// while options can be picked.
    /// </summary>
    bool startCountDown;

    [SerializeField] public float timeAmount;
    /// <summary>
    /// Decreases every frame of live non-tutorial play, whether or not the countdown is on, and is
    /// handed to the score calculation in animEnd.
    /// </summary>
    [SerializeField] float timeBonus = 240f;
    /// <summary>
    /// Restarts from timeAmount after each answer.
    /// </summary>
    float timer;

    public GameObject timerFiller;
    public Sprite btnDisabled;
    public Sprite btnNormal;
    public Sprite batteryCover;

    public GameObject leftScaleSmallButtonObject;
    public GameObject leftScaleHighButtonObject;

    public GameObject middleScaleSmallButtonObject;
    public GameObject middleScaleHighButtonObject;

    public GameObject timerAudioSourceObject;

    /// <summary>
    /// Index of the next tutorial step to show; Tutorial_NextStep and Tutorial_Submit move it.
    /// </summary>
    private int int_TutorialInt;
    /// <summary>
    /// True while the tutorial runs. It pauses both timers in Update and sends submitAnswer to
    /// Tutorial_Submit.
    /// </summary>
    private bool bool_TutorialBool;

    public GameObject panel_TutorialConfirm;

    /// <summary>
    /// The player's answer as "n/d", or "Out Of Time" on timeout. It is compared to realAnswer with
    /// plain string equality, so "2/4" does not match "1/2".
    /// </summary>
    public string totalAnswer;
    public string realAnswer;
    string userAnswer;

    public List<GameObject> list_TutorialStepsP14 = new List<GameObject>();

    // Use this for initialization
    void Start () {
        // tintTween must be filled before Reset, because Reset rewinds every tween in it.
        tintTween = tint.GetComponents<TweenColor>();
        Reset();
        timer = timeAmount;

        if (this.planetID == "136")
        {
            isTimer = true;
        }

        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);

        print("playerDiff : " + playerCurrentDifficulty);
        timerAudioSourceObject.SetActive(false);
        panelGame.SetActive(false);
        panelLoading.SetActive(true);
        panelTutorial.SetActive(false);
        // ToggleNumbers flips each field rather than setting a state. This call pairs with the
        // flip in EnableAnimator, and each answer's flip pairs with the next reveal, so adding or
        // removing any call inverts the visibility from then on.
        ToggleNumbers();
        // Options stay undraggable until EnableAnimator turns their colliders back on.
        SetColliders(false);
        counterA = 0;
        counterB = 0;
        // Requested last so the loading panel is already showing while the request runs.
        GETQuestion();
	}

    public void OnClickStoryButton()
    {
        panelStoryCard.SetActive(false);
        panelTutorial.SetActive(true);
        // Started by name so OnClickTutorialButton can stop it by the same name if the player
        // continues within the one-second delay.
        StartCoroutine("TutorialCountdown");
    }

    public void OnClickTutorialButton()
    {
        StopCoroutine("TutorialCountdown");
        gameStart = true;
        panelTutorial.SetActive(false);
        panelGame.SetActive(true);
        SetQuestion();
    }

    IEnumerator TutorialCountdown()
    {
        yield return new WaitForSeconds(1f);
        btnGotIt.SetActive(true);
    }

    /// <summary>
    /// Writes the scaled fraction to the labels and tweens the fill to 445×n/d. Multiplying before
    /// the integer division keeps small fractions from dropping to 0; for example 2/4 gives 890/4 =
    /// 222.
    /// </summary>
    public void SetBattery(GameObject temp, int nominator, int denominator, int multiplier, int counter)
    {
        temp.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "" + nominator;
        temp.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "" + denominator;
        temp.transform.GetChild(2).GetComponent<TweenHeight>().to = 445 * nominator / denominator;
        temp.transform.GetChild(2).GetComponent<TweenHeight>().PlayForward();
        // Dividing by counter recovers the base fraction, so tick marks follow the base
        // denominator. Passing 2/6 with counter 2 gives 1/3, which puts ticks at 436×1/3 = 145 and
        // 436×2/3 = 290. counter must be at least 1 here.
        if (isFirstTime)
        {
            nominator = nominator / counter;
            denominator = denominator / counter;

            foreach (Transform child in temp.transform.GetChild(2).GetChild(2).transform)
            {
                child.gameObject.SetActive(false);
            }
            // Places denominator−1 ticks, so the tick container needs at least that many children.
            for (int i = 1; i < denominator; i++)
            {
                GameObject child = temp.transform.GetChild(2).GetChild(2).transform.GetChild(i - 1).gameObject;
                child.transform.localPosition = new Vector3(0, 436 * i / denominator, 0);
                child.SetActive(true);
            }
        }
        GameObject tempButtonP44RulerObject = temp.transform.GetChild(4).gameObject;
        GameObject tempButtonP144RulerObject = temp.transform.GetChild(3).gameObject;

    }

    public void AddMinusMultiplier(GameObject battery, int tempNom, int tempDenom, int multiplier, int counter, GameObject btnLeftRight)
    {
        sfxSource.PlayOneShot(s_Number);
        // The pressed button's side sets the direction. A positive local x raises the counter up
        // to multiplier, a negative x lowers it down to 1, and x of 0 changes nothing.
        if (btnLeftRight.transform.localPosition.x > 0)
        {
            if (counter < multiplier)
            {
                counter++;
            }
        }
        else if (btnLeftRight.transform.localPosition.x < 0)
        {
            if (counter > 1)
            {
                counter--;
            }
        }

        // The base fraction is scaled by the new counter. Base 1/2 with the counter going from 2
        // to 3 shows 3/6. Because isFirstTime is false after SetQuestion, the ticks keep their
        // base spacing.
        tempNom = tempNom * counter;
        tempDenom = tempDenom * counter;
        // Only batteries A and B have a counter field to store back into; any other battery object
        // just redraws.
        if (battery == batteryA)
        {
            counterA = counter;
        }
        else if (battery == batteryB)
        {
            counterB = counter;
        }
        SetBattery(battery, tempNom, tempDenom, multiplier, counter);
    }

    void ParseData(string data, string name)
    {
        print(data);
        print(name);
        print(data.Length);
        int nominator = 0;
        int denominator = 0;

        // ParseData reads fixed-width "n/d" strings by length: 3 chars is 1-digit over
        // 1-digit, 4 is 1-digit over 2-digit, 5 is 2-digit over 2-digit. A 2-digit numerator over
        // a 1-digit denominator (e.g. "12/5") also has length 4 and is told apart by the slash position.
        if (data.Length == 3)
        {
            nominator = int.Parse(data.Substring(0, 1));
            denominator = int.Parse(data.Substring(2, 1));
        }
        else if (data.Length == 4 && data[1] == '/')
        {
            nominator = int.Parse(data.Substring(0, 1));
            denominator = int.Parse(data.Substring(2, 2));
        }
        else if (data.Length == 4)
        {
            nominator = int.Parse(data.Substring(0, 2));
            denominator = int.Parse(data.Substring(3, 1));
        }
        else if (data.Length == 5)
        {
            nominator = int.Parse(data.Substring(0, 2));
            denominator = int.Parse(data.Substring(3, 2));
        }
        else
        {
            nominator = int.Parse(data);
            denominator = int.Parse(data);
        }

        // Each option name writes the same opNom/opDenom pair, and an unknown name drops the
        // parsed values.
        switch (name)
        {
            case "batteryA":
                nomA = nominator;
                denomA = denominator;
                break;
            case "batteryB":
                nomB = nominator;
                denomB = denominator;
                break;
            case "OptionA":
            case "OptionB":
            case "OptionC":
            case "OptionD":
                opNom = nominator;
                opDenom = denominator;
                break;
        }
    }

    void SetOption(GameObject tempOption)
    {
        // At difficulty 3 and above the option is covered and its fill hidden, so only the labels
        // show its value.
        if (sQuestions.data.status.difficulty > 2)
        {
            tempOption.GetComponent<UI2DSprite>().sprite2D = batteryCover;
            tempOption.transform.GetChild(2).gameObject.SetActive(false);
        }
        // Kept inactive here; EnableAnimator reactivates the options one by one.
        tempOption.SetActive(false);
        tempOption.transform.GetChild(0).GetComponent<UILabel>().text = "" + opNom;
        tempOption.transform.GetChild(1).GetComponent<UILabel>().text = "" + opDenom;
        tempOption.transform.GetChild(2).GetComponent<TweenHeight>().to = 445 * opNom / opDenom;
        // Rewound before playing so the fill animates from the start on every question.
        tempOption.transform.GetChild(2).GetComponent<TweenHeight>().ResetToBeginning();
        tempOption.transform.GetChild(2).GetComponent<TweenHeight>().PlayForward();
        tempOption.transform.GetChild(3).GetComponent<UILabel>().text = "_";
    }

    void ToggleNumbers()
    {
        foreach (GameObject numField in numArr)
        {
            numField.SetActive(!numField.activeSelf);
        }
    }

    void SetQuestion()
    {
        bgAnim.SetTrigger("QuestionIn");
        panelGameAnim.SetTrigger("QuestionIn");
        print("HOW MANY TIMES, question id: " + currentQID);
        // Parses the base fractions and then scales them by the question's multipliers. number1
        // "1/4" with multiplier 2 shows 2/8 on battery A.
        ParseData(sQuestions.data.questions[currentQID].number1, "batteryA");
        ParseData(sQuestions.data.questions[currentQID].number2, "batteryB");
        counterA = sQuestions.data.questions[currentQID].number1_multiplier;
        counterB = sQuestions.data.questions[currentQID].number2_multiplier;

        Ax = 12;
        Bx = 12;
        SetBattery(batteryA, nomA * counterA, denomA * counterA, Ax, counterA);
        SetBattery(batteryB, nomB * counterB, denomB * counterB, Bx, counterB);

        RandomizeOptionBatteryAnswer();

        // Scale buttons are switched only for planets 135 and 136: enabled at difficulty 3–4,
        // disabled at 1, 2 and 5. Other planets keep whatever state the buttons already have.
        if (this.planetID == "135" || this.planetID == "136")
        {
            if (sQuestions.data.status.difficulty == 1 || sQuestions.data.status.difficulty == 2 || sQuestions.data.status.difficulty == 5)
            {
                this.leftScaleHighButtonObject.GetComponent<UIButton>().isEnabled = false;
                this.leftScaleSmallButtonObject.GetComponent<UIButton>().isEnabled = false;

                this.middleScaleHighButtonObject.GetComponent<UIButton>().isEnabled = false;
                this.middleScaleSmallButtonObject.GetComponent<UIButton>().isEnabled = false;
            }
            else if (sQuestions.data.status.difficulty == 3 || sQuestions.data.status.difficulty == 4)
            {
                this.leftScaleHighButtonObject.GetComponent<UIButton>().isEnabled = true;
                this.leftScaleSmallButtonObject.GetComponent<UIButton>().isEnabled = true;

                this.middleScaleHighButtonObject.GetComponent<UIButton>().isEnabled = true;
                this.middleScaleSmallButtonObject.GetComponent<UIButton>().isEnabled = true;
            }
        }

        // Cleared after both SetBattery calls so later ± presses do not rebuild the ticks.
        isFirstTime = false;
        StartCoroutine(EnableAnimator());
    }

    void RandomizeOptionBatteryAnswer()
    {
        // Random.Range with int bounds returns 0–3. Each case rotates the four server options
        // cyclically, so answer_option_1 lands on A, B, C or D while the others follow in order.
        switch (Random.Range(0, 4))
        {
            case 0:
                ParseData(sQuestions.data.questions[currentQID].answer_option_1, "OptionA");
                SetOption(optionA);
                ParseData(sQuestions.data.questions[currentQID].answer_option_2, "OptionB");
                SetOption(optionB);
                ParseData(sQuestions.data.questions[currentQID].answer_option_3, "OptionC");
                SetOption(optionC);
                ParseData(sQuestions.data.questions[currentQID].answer_option_4, "OptionD");
                SetOption(optionD);
                break;
            case 1:
                ParseData(sQuestions.data.questions[currentQID].answer_option_1, "OptionB");
                SetOption(optionB);
                ParseData(sQuestions.data.questions[currentQID].answer_option_2, "OptionC");
                SetOption(optionC);
                ParseData(sQuestions.data.questions[currentQID].answer_option_3, "OptionD");
                SetOption(optionD);
                ParseData(sQuestions.data.questions[currentQID].answer_option_4, "OptionA");
                SetOption(optionA);
                break;
            case 2:
                ParseData(sQuestions.data.questions[currentQID].answer_option_1, "OptionC");
                SetOption(optionC);
                ParseData(sQuestions.data.questions[currentQID].answer_option_2, "OptionD");
                SetOption(optionD);
                ParseData(sQuestions.data.questions[currentQID].answer_option_3, "OptionA");
                SetOption(optionA);
                ParseData(sQuestions.data.questions[currentQID].answer_option_4, "OptionB");
                SetOption(optionB);
                break;
            case 3:
                ParseData(sQuestions.data.questions[currentQID].answer_option_1, "OptionD");
                SetOption(optionD);
                ParseData(sQuestions.data.questions[currentQID].answer_option_2, "OptionA");
                SetOption(optionA);
                ParseData(sQuestions.data.questions[currentQID].answer_option_3, "OptionB");
                SetOption(optionB);
                ParseData(sQuestions.data.questions[currentQID].answer_option_4, "OptionC");
                SetOption(optionC);
                break;
            default:
                ParseData(sQuestions.data.questions[currentQID].answer_option_1, "OptionA");
                SetOption(optionA);
                ParseData(sQuestions.data.questions[currentQID].answer_option_2, "OptionB");
                SetOption(optionB);
                ParseData(sQuestions.data.questions[currentQID].answer_option_3, "OptionC");
                SetOption(optionC);
                ParseData(sQuestions.data.questions[currentQID].answer_option_4, "OptionD");
                SetOption(optionD);
                break;
        }
    }

    void SetBatteryLight(Color color, int num)
    {
        // Colors the first num lights; callers use up to 3, so batteryLight needs at least three
        // entries.
        for (int i = 0; i < num; i++)
        {
            batteryLight[i].GetComponent<UI2DSprite>().color = color;
        }
    }

    IEnumerator ToggleTint(bool isLightUp)
    {
        if (isLightUp)
        {
            // Index 0 is the correct-answer tint and index 1 the wrong-answer tint, in the order
            // GetComponents returned them in Start.
            tintTween[0].PlayForward();
        }
        else
        {
            tintTween[1].PlayForward();
        }
        yield return new WaitForSeconds(0f);
    }

    // Update is called once per frame
    void Update () {
        // Runs only after play has begun and outside the tutorial, so neither the time bonus nor
        // the countdown moves during tutorial steps.
        if (gameStart && !bool_TutorialBool)
        {
            timeBonus -= Time.deltaTime;
            if (isTimer && startCountDown)
            {
                timer -= Time.deltaTime;
                timerFiller.GetComponent<UI2DSprite>().fillAmount = timer / timeAmount;
                // On timeout the answer becomes "Out Of Time". hasSubmittedAnswer blocks
                // resubmission on later frames until animSubmit resets it.
                if (timer <= 0 && !hasSubmittedAnswer)
                {
                    totalAnswer = "Out Of Time";
                    submitAnswer();
                    hasSubmittedAnswer = true;
                    isFirstTime = true;
                }

                if (!timerAudioSourceObject.activeSelf) timerAudioSourceObject.SetActive(true);
            }
        }
    }

    IEnumerator EnableAnimator()
    {
        // Options appear 0.1 s apart. About 0.25 s later they and the answer slot accept drops,
        // and 0.35 s after that the numbers flip, two lights turn green and the countdown starts,
        // so the timer does not run during the reveal.
        foreach (GameObject option in optionArr)
        {
            option.GetComponent<Animator>().speed = 1;
            yield return new WaitForSeconds(0.1f);
            option.SetActive(true);
            option.GetComponent<Animator>().enabled = true;
        }
        yield return new WaitForSeconds(0.25f);
        SetColliders(true);
        answerSlot.transform.parent.GetComponent<BoxCollider2D>().enabled = true;
        yield return new WaitForSeconds(0.35f);
        ToggleNumbers();
        SetBatteryLight(Color.green, 2);
        startCountDown = true;
    }

    void Reset()
    {
        // Each option returns to its start position through its P14_BatteryButton before the next
        // question.
        foreach (GameObject option in optionArr)
        {
            option.GetComponent<P14_BatteryButton>().RestartPos();
        }
        tint.GetComponent<UI2DSprite>().color = Color.black;
        tint.GetComponent<UI2DSprite>().alpha = 0.1f;
        spinningObj.enabled = false;
        SetBatteryLight(Color.white, 3);
        foreach (TweenColor tween in tintTween)
        {
            tween.ResetToBeginning();
        }
        batteryA.transform.GetChild(2).GetComponent<TweenHeight>().ResetToBeginning();
        batteryB.transform.GetChild(2).GetComponent<TweenHeight>().ResetToBeginning();
        batteryC.transform.GetChild(2).GetComponent<TweenHeight>().ResetToBeginning();
        // Battery C shows "?" until CheckAnswer copies the player's fraction into it.
        batteryC.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "?";
        batteryC.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "?";
    }

    void SetColliders(bool isActive)
    {
        foreach (GameObject option in optionArr)
        {
            option.GetComponent<BoxCollider2D>().enabled = isActive;
        }
    }

    void ReverseAnimation()
    {
        foreach (GameObject option in optionArr)
        {

            // Options whose parent is not named "Grid" get their Animator re-enabled so the
            // Reverse trigger still plays.
            if (option.transform.parent.name != "Grid")
            {
                option.GetComponent<Animator>().enabled = true;
            }
            option.GetComponent<Animator>().SetTrigger("Reverse");
        }
    }

    IEnumerator NextQuestion()
    {
        // currentQID was already incremented in animSubmit. With 5 questions, the fifth answer
        // makes it 5 and the game ends instead of setting a question.
        if (currentQID < numOfQuestions)
        {
            yield return new WaitForSeconds(1f);
            Reset();
            SetQuestion();
        }
        else
        {
            StartCoroutine(animEnd());
        }
    }

    public void CheckAnswer()
    {
        sfxSource.PlayOneShot(s_Lock);
        SetColliders(false);
        // The dropped option's fraction is read back from the answer slot labels, then shown on
        // battery C, and the slot labels are blanked.
        string tempNom = answerSlot.transform.GetChild(0).transform.GetChild(0).GetComponent<UILabel>().text;
        string tempDen = answerSlot.transform.GetChild(0).transform.GetChild(1).GetComponent<UILabel>().text;

        //show the answer in predicted battery
        batteryC.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = tempNom;
        batteryC.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = tempDen;
        answerSlot.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = " ";
        answerSlot.transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = " ";
        answerSlot.transform.GetChild(0).GetChild(3).GetComponent<UILabel>().text = " ";
        // check user answer

        totalAnswer = tempNom + "/" + tempDen;
        realAnswer = sQuestions.data.questions[currentQID].answer;
        print("checking answer");
        submitAnswer();

        // Makes the next SetBattery redraw ticks for the new question's denominators.
        isFirstTime = true;
    }

    public void submitAnswer()
    {
        // Drops and the countdown stop before the feedback coroutine, so nothing can submit again
        // during feedback.
        answerSlot.transform.parent.GetComponent<BoxCollider2D>().enabled = false;
        startCountDown = false;
        timerAudioSourceObject.SetActive(false);

        if (!bool_TutorialBool)
        {
            StartCoroutine(animSubmit());
        }
        else
        {
            StartCoroutine(Tutorial_Submit());
        }
    }

    /// <summary>
    /// Plays the correct or wrong feedback, waits 1.5 s and updates the progress bar with the index
    /// before it is incremented, then records question id and answer.
    /// </summary>
    IEnumerator animSubmit()
    {
        AnswerP169 userAnswerP169 = new AnswerP169();
        userAnswer = totalAnswer;
        bool isCorrect = false;
        if (userAnswer == realAnswer)
        {
            print("Correct !");
            isCorrect = true;
            SetBatteryLight(Color.green, 3);
            StartCoroutine(ToggleTint(true));
            userCorrectCount++;
            userAnswerP169.correct = "1";
            spinningObj.enabled = true;
            spinningObj.ResetToBeginning();
            spinningObj.PlayForward();
            GetComponent<AudioSource>().PlayOneShot(s_Win);
            sfxSource.PlayOneShot(s_Correct);
            panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>().setCorrect();
            yield return new WaitForSeconds(1.5f);
            panelProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
        }
        else
        {
            print("Wrong!");
            isCorrect = false;
            SetBatteryLight(Color.red, 3);
            StartCoroutine(ToggleTint(false));
            userAnswerP169.correct = "0";
            GetComponent<AudioSource>().PlayOneShot(s_Lose);
            sfxSource.PlayOneShot(s_Wrong);
            panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>().setWrong();
            yield return new WaitForSeconds(1.5f);
            panelProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
        }

        bgAnim.SetTrigger("QuestionOut");
        panelGameAnim.SetTrigger("QuestionOut");
        ReverseAnimation();
        ToggleNumbers();

        userAnswerP169.question_id = sQuestions.data.questions[currentQID].id.ToString();
        userAnswerP169.answer = userAnswer.ToString();

        userAnswerArr.Add(userAnswerP169);
        currentQID++;
        yield return new WaitForSeconds(1f);
        panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>().setDisable();
        // In accuracy mode one wrong answer ends the game and resets the correct count to
        // zero.
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            yield return new WaitForSeconds(1f);
            StartCoroutine(animEnd());
        }
        else
        {
            StartCoroutine(NextQuestion());
            // With 3 correct answers the label reads "3000". The timer and the submit guard are
            // reset for the next question.
            lblUserScore.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
            timer = timeAmount;
            hasSubmittedAnswer = false;
        }
    }

    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += sr_CallBack;
        // The difficulty comes from the "playerSelectedDiff" preference, or "NULL" if it is not
        // set. The callback is attached before the request starts.
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    private void sr_CallBack(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP169>(jsonStr);
        // The server's difficulty replaces the local one and is saved through GameSetting for this
        // planet.
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(this.planetID, this.playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            // The top score is shown only when online and the list is non-empty. Online with an
            // empty list leaves the label unchanged; offline shows "Offline".
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                this.lblHighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                this.panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            this.lblHighScore.GetComponent<UILabel>().text = "Offline";
        }
        this.Panel_ToTutorialConfirm();
    }

    private IEnumerator animEnd()
    {
        // Clearing gameStart stops Update's timers before the result is computed.
        gameStart = false;
        gameObject.GetComponent<AudioSource>().Stop();
        timerAudioSourceObject.SetActive(false);

        string diff = sQuestions.data.status.difficulty.ToString();

        yield return new WaitForSeconds(.3f);
        Debug.Log("game end and calculating score");
        GameResult gr = new GameResult();
        // Uses the correct count, the question total and the time bonus left to build the score,
        // rank, badges and pass status that are posted and shown.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, numOfQuestions, timeBonus, 60);

        print("gr.userScore : " + gr.userScore);

        JsonResultP169 jr = new JsonResultP169();
        JSONP169Badges badges = new JSONP169Badges();
        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();
        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArr;
        string serializedResult = JsonConvert.SerializeObject(jr);
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;
        // The result page opens right away without waiting for the post callback, which only logs
        // the reply.
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

        panelResultPage.SetActive(true);
        panelGame.SetActive(false);
        panelGUI.SetActive(false);

        panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, this.gameTitle, this.rankNameArr, lblHighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }

    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    // Waiting for json
    public void Panel_ToTutorialConfirm()
    {
        // Called from sr_CallBack once questions are loaded, so both start paths can rely on
        // sQuestions.
        panelLoading.SetActive(false);
        panel_TutorialConfirm.SetActive(true);
    }

    public void Panel_ToGame()
    {
        panelLoading.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        gameStart = true;
        panelGame.SetActive(true);
        SetQuestion();
    }

    public void Panel_ToTutorial()
    {
        panel_TutorialConfirm.SetActive(false);
        // Set before SetQuestion so any submit in this session goes to Tutorial_Submit.
        bool_TutorialBool = true;
        gameStart = true;
        panelGame.SetActive(true);
        SetQuestion();
        Tutorial_NextStep();
    }

    IEnumerator Tutorial_Submit()
    {
        userAnswer = totalAnswer;
        // A correct answer adds one to the index before the next step, skipping ahead. A wrong
        // answer shows the step and then steps back one. With four steps and the index at 1:
        // correct shows step 2 and leaves 3; wrong shows step 1 and leaves 1.
        if (userAnswer == realAnswer)
        {
            print("Correct !");
            int_TutorialInt += 1;
            Tutorial_NextStep();
            SetBatteryLight(Color.green, 3);
            StartCoroutine(ToggleTint(true));
            spinningObj.enabled = true;
            spinningObj.ResetToBeginning();
            spinningObj.PlayForward();
            GetComponent<AudioSource>().PlayOneShot(s_Win);
            sfxSource.PlayOneShot(s_Correct);
            panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>().setCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            print("Wrong!");
            Tutorial_NextStep();
            int_TutorialInt -= 1;
            SetBatteryLight(Color.red, 3);
            StartCoroutine(ToggleTint(false));
            GetComponent<AudioSource>().PlayOneShot(s_Lose);
            sfxSource.PlayOneShot(s_Wrong);
            panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>().setWrong();
            yield return new WaitForSeconds(1.5f);
        }

        bgAnim.SetTrigger("QuestionOut");
        panelGameAnim.SetTrigger("QuestionOut");
        ReverseAnimation();
        ToggleNumbers();
        yield return new WaitForSeconds(1f);
        panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>().setDisable();
        // Without a currentQID change, NextQuestion sets the same question again.
        StartCoroutine(NextQuestion());
        timer = timeAmount;
    }

    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);

        // Hides every step, then shows the one at the index and moves past it. Once the index
        // reaches the list count, the tutorial flag clears and the index returns to 0, so timers
        // and animSubmit take over from the next submit.
        foreach (GameObject tutorialStep in list_TutorialStepsP14)
        {
            tutorialStep.SetActive(false);
        }

        if (int_TutorialInt < list_TutorialStepsP14.Count)
        {
            list_TutorialStepsP14[int_TutorialInt].SetActive(true);
        }
        else
        {
            bool_TutorialBool = false;
        }

        if (bool_TutorialBool)
        {
            int_TutorialInt += 1;
        }
        else
        {
            int_TutorialInt = 0;
        }
    }
}

// -- JSON SCHEMA FOR RESPONSE

public class JsonResponseP169
{
    /// <summary>
    /// Shapes matching the GET response that JsonConvert fills by property name, so names must
    /// match the JSON keys.
    /// </summary>
    public JsonResponseP169() { }
    public string status { get; set; }
    public ResponseDataP169 data { get; set; }
}

/// <summary>
/// questions is indexed by currentQID, the first planet_top_score entry feeds the high-score label,
/// and coin_rewards goes to the result page.
/// </summary>
public class ResponseDataP169
{
    public ResponseDataP169() { }
    public ResponsePlanetP169 planet { get; set; }
    public ResponseStatusP169 status { get; set; }
    public ResponseCoinReward coin_rewards { get; set; }
    public List<ResponsePlanetTopScoreP169> planet_top_score { get; set; }
    public List<ResponseQuestionsP169> questions { get; set; }
}

public class ResponsePlanetP169
{
    public ResponsePlanetP169() { }
    /// <summary>
    /// Its id is sent back as the planet id for posting and for the result page.
    /// </summary>
    public int id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string parameters { get; set; }
    public int question_count { get; set; }
    public ResponseBadgesP169 badges { get; set; }
}

public class ResponseBadgesP169
{
    public ResponseBadgesP169() { }
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusP169
{
    public ResponseStatusP169() { }
    public int star { get; set; }
    /// <summary>
    /// Controls option covering (above 2) and scale-button enabling, and is stored as the player's
    /// planet difficulty.
    /// </summary>
    public int difficulty { get; set; }
    public int top_score { get; set; }
}

public class ResponsePlanetTopScoreP169
{
    public ResponsePlanetTopScoreP169() { }
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    /// <summary>
    /// Held as a string and shown unchanged on the high-score label and result page.
    /// </summary>
    public string score { get; set; }
}
