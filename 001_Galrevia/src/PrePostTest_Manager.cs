/*
 * Runs one pre- or post-test quiz scene. It requests the question set for the stored grade, topic
 * and test type, downloads every image URL found in the questions, then shows the questions one at
 * a time with the four choices in shuffled positions and records each answer. Start calls
 * GETQuestion, whose callback parses the JSON and starts RunGetAllImagesUsed, which waits until
 * every sprite is cached before SetUpQuestion. Each press goes through ClickedOption into
 * RunFeedbackAnimation, which either sets up the next question or fills the result panel and posts
 * resultJson. A failed request or image download stops all coroutines and shows the offline panel,
 * whose OK button starts again from GETQuestion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;




/// <summary>
/// Needs four entries in optionObjectList, each with a PrePostTest_OptionScript, because the
/// shuffle and the question setup always index options 0 to 3.
/// </summary>
public class PrePostTest_Manager : MonoBehaviour
{

    /// <summary>
    /// Parsed server reply, set in DeserializeObjectFromJson and read at currentQuestionIndex for
    /// each question, and again for the result panel's topic and question count.
    /// </summary>
    private PrePost_GetQuestion questionData;

    [Header("GET and POST")]
    private string serializedData;
    /// <summary>
    /// Covers the scene from Start until the first question is ready, and is shown again when the
    /// offline OK button retries.
    /// </summary>
    public GameObject loadingPanel;
    public GameObject offlineWarningPanel;
    /// <summary>
    /// Both offline buttons are set to zero scale whenever the panel opens or a retry starts, and
    /// RunOfflineWarningCoroutine grows them back after 0.3 s.
    /// </summary>
    public GameObject offlineOKButtonObject;
    public GameObject offlineBackMenuButtonObject;

    [Header("Question panel")]
    public GameObject questionPanel;
    public GameObject panelSpriteObject;
    private bool isMovingBackground = false;
    public GameObject lineTypeQuestionParent;
    public UILabel lineTypeLabelClass;
    public UILabel lineTypeSpriteLabelClass;
    /// <summary>
    /// Height that panelSpriteObject is tweened to for a text-only question;
    /// lineAndSpriteTypePanelHeight does the same for a question with a picture, and between
    /// questions the panel shrinks to 200.
    /// </summary>
    public int lineTypePanelHeight;
    public GameObject lineAndSpriteTypeQuestionParent;
    public UILabel lineAndSpriteTypeLabelClass;
    public UI2DSprite lineAndSpriteTypeSpriteClass;
    public int lineAndSpriteTypePanelHeight;
    /// <summary>
    /// Panels scrolled by MovingBackground. A panel that falls below -2700 is placed 1900 above the
    /// panel before it in this list, so the list order sets the stacking.
    /// </summary>
    public List<GameObject> backgroundPanelObjectList = new List<GameObject>();
    /// <summary>
    /// Question on screen, replaced by SetUpQuestion and read by both ClickedOption overloads to
    /// fill the answer record.
    /// </summary>
    private PrePost_Question currentQuestionClass = new PrePost_Question();
    private bool isGettingQuestionSprite = false;
    private float getQuestionSpriteTimer = 0f;
    /// <summary>
    /// Every downloaded image keyed by its URL. StoreSpriteToDictionary fills it,
    /// GetSpriteFromDictionary reads it, and it is rebuilt each time RunGetAllImagesUsed starts.
    /// </summary>
    private Dictionary<string, Sprite> questionSpriteDictionary = new Dictionary<string, Sprite>();
    private Sprite tempQuestionSprite = null,
        tempAnswerSprite = null,
        tempOption1Sprite = null,
        tempOption2Sprite = null,
        tempOption3Sprite = null;
    public bool isGotQuestionSprite = false,
        isGotAnswerSprite = false,
        isGotOption1Sprite = false,
        isGotOption2Sprite = false,
        isGotOption3Sprite = false;
    /// <summary>
    /// Number of distinct images still expected. RunGetAllImagesUsed adds one per image URL it
    /// finds, and StoreSpriteToDictionary removes one for each repeated URL, so the final value
    /// equals the dictionary count.
    /// </summary>
    private int totalSprites = 0;
    /// <summary>
    /// Choice a text of the current question, compared with a pressed text option's value.
    /// answerSprite holds choice a's image when choice a is a URL.
    /// </summary>
    public string answerValue;
    public Sprite answerSprite;
    /// <summary>
    /// RunFeedbackAnimation moves currentQuestionIndex on before the next setup, and totalCorrect
    /// counts the answers marked correct.
    /// </summary>
    private int totalQuestion = 0,
        currentQuestionIndex = 0,
        totalCorrect = 0;
    private bool isCorrect = false;
    /// <summary>
    /// Seconds counted by Update only while isGaming is set, which lasts from the first question's
    /// setup until the last answer.
    /// </summary>
    private float totalTimeGaming = 0f;
    private bool isGaming = false;

    [Header("Progress bar")]
    public GameObject progressBar;
    public UI2DSprite barSpriteClass;
    /// <summary>
    /// Distance the player icon moves per answered question: the bar width divided by the question
    /// count, so the icon crosses the whole bar by the end. For example, a bar 600 wide with 10
    /// questions gives 60 per answer.
    /// </summary>
    private float widthPerJump = 0f;
    public GameObject playerIconSpriteObject;
    public UI2DSprite movementBarSpriteObject;

    [Header("Options")]
    public GameObject optionParent;
    public GameObject lineTypeOptionParentPoint;
    public GameObject lineAndSpriteOptionParentPoint;
    //button object will have textmesh label child
    public List<GameObject> optionObjectList = new List<GameObject>();
    /// <summary>
    /// Filled once in Start from optionObjectList, together with optionPositionList, so every
    /// question picks among the same slots that the options had in the scene.
    /// </summary>
    private List<PrePostTest_OptionScript> optionScriptList = new List<PrePostTest_OptionScript>();
    private List<Vector3> optionPositionList = new List<Vector3>();
    /// <summary>
    /// Shuffled slot order. Entry i is the slot whose letter and stored position option i receives,
    /// and options 0 to 3 always carry choices a to d in that order.
    /// </summary>
    private int[] randomArrangementArray = new int[4];

    /// <summary>
    /// Body posted at the end of the test; answers gains one record per press.
    /// </summary>
    private PrePost_Result resultJson = new PrePost_Result();
    [Header("Result panel")]
    public GameObject resultPanel;
    public UILabel resultTitleLabelClass,
        resultGradeLabelClass,
        resultTopicLabelClass,
        resultUserCorrectAmountLabelClass,
        resultTotalQuestionLabelClass,
        resultTotalTimeLabelClass;
    public GameObject resultOKButtonObject;
    public string menuSceneName;

    /// <summary>
    /// These fields are static, so their values outlive scene loads and can be set through the
    /// static setters before this scene starts. They go into the question request headers and the
    /// result labels.
    /// </summary>
    private static string preTestGrade = "3";
    private static string preTestTopic = "Hundreds and Thousands";
    private static string preTestType = "pretest"; //pretest or posttest

    [Header("SFX")]
    //SFXs sound clip
    public AudioClip correctAudio,
        wrongAudio,
        resultPanelBGMAudio;
    public AudioSource sfxAudioSource,
        bgmAudioSource;

    /// <summary>
    /// Shape of the question reply read by Newtonsoft.Json. Only status and data are mapped, so a
    /// count field in the reply is ignored.
    /// </summary>
    public class PrePost_GetQuestion
    {
        //Data format
        /*
         {
             "status": "success",
             "count": 10,
             "data": [
                        {
                            "id":"1",
                            "type":"question_type_id",
                            "topic":"topic",
                            "grade":"1",
                            "question":"question here",
                            "sprite_id":"sprite_id",
                            "question_type_id":"type_id",
                            "answer_choice_a":"a",
                            "answer_choice_b":"b",
                            "answer_choice_c":"c",
                            "answer_choice_d":"d",
                            "difficulty":"1",
                            
                        },
                        
                    ]
            
         } 

        PS.
            "status": "fail",
            "count": 0
            "data" :[]

        */

        public string status { get; set; }
        public List<PrePost_Question> data { get; set; }

    }

    /// <summary>
    /// One question. The correct answer is always answer_choice_a, and the shuffle alone decides
    /// where each choice appears. Any choice or sprite_id containing http: or https: is treated as
    /// an image URL.
    /// </summary>
    public class PrePost_Question
    {

        public string id { get; set; }
        public string topic { get; set; }
        public string grade { get; set; }
        public string question { get; set; }
        public string sprite_id { get; set; }
        public string question_type_id { get; set; }
        public string answer_choice_a { get; set; }
        public string answer_choice_b { get; set; }
        public string answer_choice_c { get; set; }
        public string answer_choice_d { get; set; }
        public string difficulty { get; set; }

    }

    /// <summary>
    /// Body posted to the result endpoint. game_type and grade come from the first question,
    /// total_time is the seconds with a sec suffix, and is_completed is 1 once every question has
    /// been answered.
    /// </summary>
    public class PrePost_Result
    {

        public string game_type { get; set; }
        public string grade { get; set; }
        public string system_id { get; set; }
        public string total_time { get; set; }
        public string is_completed { get; set; }
        public List<PrePost_UserAnswer> answers { get; set; }

    }

    /// <summary>
    /// One answer record: answer is the pressed text or image URL, and correct is 1 or 0 as text.
    /// </summary>
    public class PrePost_UserAnswer
    {

        public string id { get; set; }
        public string question { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }

    }

    /// <summary>
    /// Parses the reply, stores the question count and starts the image downloads. A count of zero
    /// only logs and returns, so the loading panel stays up. A reply without a data array fails at
    /// the Count read.
    /// </summary>
    private void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<PrePost_GetQuestion>(jsonString);
        totalQuestion = questionData.data.Count;

        Debug.Log("total question: " + questionData.data.Count + ", status: " + questionData.status);

        if (totalQuestion.Equals(0))
        {
            Debug.Log("error in get question");
            return;
        }

        // Only the first question's type and grade are written into the result.
        resultJson.game_type = questionData.data[0].question_type_id;
        resultJson.grade = questionData.data[0].grade;

        StartCoroutine(RunGetAllImagesUsed());
    }

    /// <summary>
    /// Would throw once currentQuestionIndex reaches the count; RunFeedbackAnimation compares the
    /// index with the count before it calls SetUpQuestion.
    /// </summary>
    private PrePost_Question GetCurrentQuestion()
    {
        PrePost_Question tempQuestion = questionData.data[currentQuestionIndex];
        return tempQuestion;
    }

    /// <summary>
    /// Sets all three test details at once. The type match is case-sensitive: text containing pre
    /// gives pretest, otherwise text containing post gives posttest, and anything else, such as
    /// PreTest, leaves the previous type in place.
    /// </summary>
    public static void SetDetailForPreTest(string in_grade, string in_topic, string in_type)
    {
        preTestGrade = in_grade;
        preTestTopic = in_topic;
        if (in_type.Contains("pre"))
        {
            preTestType = "pretest";
        }
        else if (in_type.Contains("post"))
        {
            preTestType = "posttest";
        }
        Debug.Log("set detail for pre test, grade: " + preTestGrade + ", topic: " + preTestTopic + ", type: " + preTestType);
    }
    public static void SetGradeForPreTest(string in_grade)
    {
        preTestGrade = in_grade;
    }
    public static string GetGradeForPreTest()
    {
        return preTestGrade;
    }

    public static void SetTopicForPreTest(string in_topic)
    {
        preTestTopic = in_topic;
    }
    public static string GetTopicForPreTest()
    {
        return preTestTopic;
    }

    /// <summary>
    /// Stores the type exactly as given. Later checks only ask whether it contains pre or post, so
    /// a value with neither leaves the result title unchanged.
    /// </summary>
    public static void SetTypeForPreTest(string in_type)
    {
        preTestType = in_type;
    }

    public static string GetTypeForPreTest()
    {
        return preTestType;
    }

    // Use this for initialization
    void Start()
    {
        // The loading panel stays up until RunGetAllImagesUsed shows the first question.
        loadingPanel.SetActive(true);
        resultPanel.SetActive(false);
        offlineWarningPanel.SetActive(false);
        resultJson.answers = new List<PrePost_UserAnswer>();
        bgmAudioSource.Play();
        currentQuestionIndex = 0;
        totalCorrect = 0;
        totalTimeGaming = 0f;
        isGaming = false;

        // Reads the option scripts and positions before any shuffle, so optionPositionList keeps
        // the layout from the scene.
        for (int i = 0; i < optionObjectList.Count; i++)
        {
            optionScriptList.Add(optionObjectList[i].GetComponent<PrePostTest_OptionScript>());
            optionPositionList.Add(optionObjectList[i].transform.localPosition);
        }

        // Both question layouts stay active but transparent, so moving between them later is only
        // a fade with TweenAlpha.
        lineTypeQuestionParent.SetActive(true);
        lineAndSpriteTypeQuestionParent.SetActive(true);
        lineTypeQuestionParent.GetComponent<UIWidget>().alpha = 0f;
        lineAndSpriteTypeQuestionParent.GetComponent<UIWidget>().alpha = 0f;
        movementBarSpriteObject.width = 10;
        // Start of the flow; every later step is driven by the request callback.
        StartCoroutine(GETQuestion());
    }

    // Update is called once per frame
    void Update()
    {
        if (isMovingBackground)
        {
        }

        // The timer keeps running through the animations between questions, so the total includes
        // them.
        if (isGaming)
        {
            totalTimeGaming += Time.deltaTime;
        }
    }

    /// <summary>
    /// Handles a press on a text option. It switches option colliders off first; they come back on
    /// only at the end of the next question's setup. It then compares the value with answerValue
    /// (choice a) and adds one answer record before the feedback animation starts.
    /// </summary>
    public void ClickedOption(string in_value)
    {
        Debug.Log("clicked option: " + in_value);
        OnOffOptionCollider(false);

        PrePost_UserAnswer tempUserAnswer = new PrePost_UserAnswer();
        tempUserAnswer.id = currentQuestionClass.id;
        tempUserAnswer.question = currentQuestionClass.question;
        tempUserAnswer.answer = in_value;
        if (in_value == answerValue)
        {
            isCorrect = true;
            tempUserAnswer.correct = "1";
        }
        else
        {
            isCorrect = false;
            tempUserAnswer.correct = "0";
        }
        resultJson.answers.Add(tempUserAnswer);

        StartCoroutine(RunFeedbackAnimation());
    }

    /// <summary>
    /// Handles a press on an image option. The URL, not the sprite, is stored as the answer and
    /// compared with choice a.
    /// </summary>
    public void ClickedOption(Sprite in_sprite, string in_spriteUrl)
    {
        Debug.Log("clicked sprite: " + in_sprite + ", url: " + in_spriteUrl);
        OnOffOptionCollider(false);

        PrePost_UserAnswer tempUserAnswer = new PrePost_UserAnswer();
        tempUserAnswer.id = currentQuestionClass.id;
        tempUserAnswer.question = currentQuestionClass.question;
        tempUserAnswer.answer = in_spriteUrl;
        if (in_spriteUrl == currentQuestionClass.answer_choice_a)
        {
            isCorrect = true;
            tempUserAnswer.correct = "1";
        }
        else
        {
            isCorrect = false;
            tempUserAnswer.correct = "0";
        }
        resultJson.answers.Add(tempUserAnswer);

        StartCoroutine(RunFeedbackAnimation());
    }

    public void OnClickResultOKButton()
    {
        SceneTransition.Instance.LoadScene("PlanetSelectionMenuV3.1");
    }

    /// <summary>
    /// Retry from the offline panel. It hides the panel's buttons, shows the loading panel and
    /// requests the questions again, which also repeats every image download.
    /// </summary>
    public void OnClickOfflineWarningOKButton()
    {
        offlineOKButtonObject.transform.localScale = Vector3.zero;
        offlineBackMenuButtonObject.transform.localScale = Vector3.zero;

        loadingPanel.SetActive(true);
        offlineWarningPanel.SetActive(false);
        StartCoroutine(GETQuestion());
    }

    #region For testing
    /// <summary>
    /// Manual triggers for the background scroll.
    /// </summary>
    public void OnClickAcceratingBackground()
    {
        StartCoroutine(RunBackgroundMovement(true));
    }

    public void OnClickDecceratingBackground()
    {
        StartCoroutine(RunBackgroundMovement(false));
    }

    #endregion

    /// <summary>
    /// The order matters: ResetBeforeQuestion hides and reshuffles before currentQuestionClass is
    /// replaced, and the coroutine then builds the options from the new question.
    /// </summary>
    private void SetUpQuestion()
    {

        ResetBeforeQuestion();
        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("question: " + currentQuestionClass.question +
            ", spriteID: " + currentQuestionClass.sprite_id +
            ", a: " + currentQuestionClass.answer_choice_a +
            ", b: " + currentQuestionClass.answer_choice_b +
            ", c: " + currentQuestionClass.answer_choice_c +
            ", d: " + currentQuestionClass.answer_choice_d);

        StartCoroutine(RunSetUpQuestionCoroutine());
    }

    /// <summary>
    /// Hides both question layouts and the options, turns presses off and draws a new slot order
    /// for the coming question.
    /// </summary>
    private void ResetBeforeQuestion()
    {
        lineTypeQuestionParent.GetComponent<UIWidget>().alpha = 0f;
        lineAndSpriteTypeQuestionParent.GetComponent<UIWidget>().alpha = 0f;
        optionParent.GetComponent<UIWidget>().alpha = 0f;
        OnOffOptionCollider(false);
        RandomizeOptionArrangement();
    }

    /// <summary>
    /// Moves every panel down by in_speed. The wrap test uses the position from before this move,
    /// so a panel is placed only on the call after it passes -2700. Example: a panel at -2690 with
    /// speed 20 moves to -2710; on the next call it is set 1900 above the panel before it (index 0
    /// uses the last panel), and that call's move is replaced.
    /// </summary>
    private void MovingBackground(float in_speed)
    {
        for (int i = 0; i < backgroundPanelObjectList.Count; i++)
        {
            Vector3 tempPosition = backgroundPanelObjectList[i].transform.localPosition;
            backgroundPanelObjectList[i].transform.localPosition = new Vector3(tempPosition.x,
                tempPosition.y - in_speed, 0f);
            if (tempPosition.y < -2700)
            {
                if (i == 0)
                {
                    backgroundPanelObjectList[i].transform.localPosition = new Vector3(tempPosition.x,
                        backgroundPanelObjectList[backgroundPanelObjectList.Count - 1].transform.localPosition.y + 1900, 0f);
                }
                else if(i != 0)
                {
                    backgroundPanelObjectList[i].transform.localPosition = new Vector3(tempPosition.x,
                        backgroundPanelObjectList[i-1].transform.localPosition.y + 1900, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Fills the array with 0 to 3 in random order by drawing again until an unused value comes up.
    /// Example: the draws 2, 0, 2, 3, 1 give 2, 0, 3, 1, with the second 2 rejected.
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        // A new array starts as all zeros, so the -1 fill keeps 0 from counting as already used.
        randomArrangementArray = new int[4];
        for(int i = 0;i< randomArrangementArray.Length; i++)
        {
            randomArrangementArray[i] = -1;
        }
        int tempCount = 0;
        bool isDuplicate = false;

        do
        {
            isDuplicate = false;
            int tempRand = UnityEngine.Random.Range(0, randomArrangementArray.Length);
            for(int i = 0; i < randomArrangementArray.Length; i++)
            {
                if (tempRand == randomArrangementArray[i])
                {
                    isDuplicate = true;
                    break;
                }

            }
            if (!isDuplicate)
            {
                randomArrangementArray[tempCount] = tempRand;
                tempCount++;

            }
        } 
        while (tempCount < randomArrangementArray.Length);
    }

    /// <summary>
    /// Maps a slot index to its letter; anything outside 0 to 3 logs and returns E.
    /// </summary>
    private string ReturnButtonValueBasedIndex(int in_index)
    {
        switch (in_index)
        {
            case 0:
                return "A";
            case 1:
                return "B";
            case 2:
                return "C";
            case 3:
                return "D";
            default:
                Debug.Log("error in return button value");
                return "E";
        }
    }

    /// <summary>
    /// Calls OnOffCollider on every option script collected in Start.
    /// </summary>
    private void OnOffOptionCollider(bool in_isOn)
    {
        for (int i = 0; i < optionScriptList.Count; i++)
        {
            optionScriptList[i].OnOffCollider(in_isOn);
        }
    }

    /// <summary>
    /// Adds the sprite under its URL. When several fields share a URL, each of their downloads
    /// finishes, and every one after the first only lowers totalSprites. Example: the URLs x, y, x
    /// give totalSprites 3, which drops to 2 after the second x and matches the two keys.
    /// </summary>
    private void StoreSpriteToDictionary(string in_url, Sprite in_sprite, bool in_isGotSprite)
    {
        if (!questionSpriteDictionary.ContainsKey(in_url))
        {
            questionSpriteDictionary.Add(in_url, in_sprite);
        }
        else
        {
            totalSprites--;
        }
        in_isGotSprite = true;
    }

    /// <summary>
    /// Looks up a sprite by URL. If the URL is missing, it returns the current question's choice a
    /// sprite when that is stored; otherwise it logs and returns null.
    /// </summary>
    private Sprite GetSpriteFromDictionary(string in_url)
    {
        if (questionSpriteDictionary.ContainsKey(in_url))
        {
            return questionSpriteDictionary[in_url];
        }
        else if (questionSpriteDictionary.ContainsKey(currentQuestionClass.answer_choice_a))
        {
            return questionSpriteDictionary[currentQuestionClass.answer_choice_a];
        }
        Debug.Log("error of finding sprite: " + in_url);
        return null;
    }

    /// <summary>
    /// StopAllCoroutines ends every coroutine on this component, including the sprite wait and
    /// other downloads, before the warning coroutine starts, so nothing from the failed attempt
    /// keeps running into a retry.
    /// </summary>
    private void StopGETAndOnWarning()
    {
        StopAllCoroutines();
        isGettingQuestionSprite = false;

        StartCoroutine(RunOfflineWarningCoroutine());
    }

    #region IEnumerator
    /// <summary>
    /// Scrolls the background with a speed ramp. Accelerating runs the speed from 0 to 30 in steps
    /// of 0.5, which is 61 moves at least 0.02 s apart, so about 1.2 s or more. Decelerating runs
    /// the speed from 30 down to 0. isMovingBackground is true only after an acceleration has
    /// finished.
    /// </summary>
    private IEnumerator RunBackgroundMovement(bool in_isAccerating)
    {
        if (in_isAccerating)
        {
            isMovingBackground = false;
            float tempSpeed = 0f;
            do
            {
                MovingBackground(tempSpeed);
                yield return new WaitForSeconds(0.02f);
                tempSpeed += 0.5f;
            } while (tempSpeed <= 30f);
            isMovingBackground = true;
        }
        else
        {
            isMovingBackground = false;
            float tempSpeed = 30f;
            do
            {
                MovingBackground(tempSpeed);
                yield return new WaitForSeconds(0.02f);
                tempSpeed -= 0.5f;
            } while (tempSpeed >= 0f);

        }

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Builds one question on screen. The background starts accelerating while the panel shrinks,
    /// and the four options are filled in. After 0.5 s deceleration starts, even though
    /// acceleration may still be running. After another 0.5 s the question layout is chosen by
    /// sprite_id. Option colliders are turned on only at the very end.
    /// </summary>
    private IEnumerator RunSetUpQuestionCoroutine()
    {
        //do round to next question: panel transition
        StartCoroutine(RunBackgroundMovement(true));
        // Height 200 is the size between questions; the chosen layout's height is set further
        // down.
        TweenHeight.Begin(panelSpriteObject.GetComponent<UI2DSprite>(), 0.3f, 200).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.1f);

        // Option 0 always carries choice a, the correct one; only its letter and position come
        // from the shuffle. Example: with slots 2, 0, 3, 1 it is labelled C and placed at the
        // third stored position. Every choice must be a non-null string for these Contains checks.
        if (currentQuestionClass.answer_choice_a.Contains("https:") || currentQuestionClass.answer_choice_a.Contains("http:"))
        {
            tempAnswerSprite = GetSpriteFromDictionary(currentQuestionClass.answer_choice_a);
            optionScriptList[0].SetUpOption(ReturnButtonValueBasedIndex(randomArrangementArray[0]), tempAnswerSprite,
                            optionPositionList[randomArrangementArray[0]], currentQuestionClass.answer_choice_a);
            answerSprite = tempAnswerSprite;
        }
        else
        {
            optionScriptList[0].SetUpOption(ReturnButtonValueBasedIndex(randomArrangementArray[0]),
                    currentQuestionClass.answer_choice_a,
                    optionPositionList[randomArrangementArray[0]]);
            answerValue = currentQuestionClass.answer_choice_a;
        }

        

        // Choices b, c and d go to options 1 to 3 in the same way, shown as an image or as text
        // depending on whether they contain an http: or https: URL.
        if (currentQuestionClass.answer_choice_b.Contains("https:") || currentQuestionClass.answer_choice_b.Contains("http:"))
        {
            tempOption1Sprite = GetSpriteFromDictionary(currentQuestionClass.answer_choice_b);
            optionScriptList[1].SetUpOption(ReturnButtonValueBasedIndex(randomArrangementArray[1]), tempOption1Sprite,
                            optionPositionList[randomArrangementArray[1]], currentQuestionClass.answer_choice_b);
        }
        else
        {
            optionScriptList[1].SetUpOption(ReturnButtonValueBasedIndex(randomArrangementArray[1]),
                    currentQuestionClass.answer_choice_b,
                    optionPositionList[randomArrangementArray[1]]);
        }

        if (currentQuestionClass.answer_choice_c.Contains("https:") || currentQuestionClass.answer_choice_c.Contains("http:"))
        {
            tempOption2Sprite = GetSpriteFromDictionary(currentQuestionClass.answer_choice_c);
            optionScriptList[2].SetUpOption(ReturnButtonValueBasedIndex(randomArrangementArray[2]), tempOption2Sprite,
                            optionPositionList[randomArrangementArray[2]], currentQuestionClass.answer_choice_c);
        }
        else
        {
            optionScriptList[2].SetUpOption(ReturnButtonValueBasedIndex(randomArrangementArray[2]),
                    currentQuestionClass.answer_choice_c,
                    optionPositionList[randomArrangementArray[2]]);

        }

        if (currentQuestionClass.answer_choice_d.Contains("https:") || currentQuestionClass.answer_choice_d.Contains("http:"))
        {
            tempOption3Sprite = GetSpriteFromDictionary(currentQuestionClass.answer_choice_d);
            optionScriptList[3].SetUpOption(ReturnButtonValueBasedIndex(randomArrangementArray[3]), tempOption3Sprite,
                            optionPositionList[randomArrangementArray[3]], currentQuestionClass.answer_choice_d);
        }
        else
        {
            optionScriptList[3].SetUpOption(ReturnButtonValueBasedIndex(randomArrangementArray[3]),
                    currentQuestionClass.answer_choice_d,
                    optionPositionList[randomArrangementArray[3]]);
        }

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(RunBackgroundMovement(false));

        yield return new WaitForSeconds(0.5f);

        //question panel appear
        //check is question has image or not
        if (!currentQuestionClass.sprite_id.Equals(string.Empty))
        {
            //has image, need to check whether spriteID is an image url
            if (currentQuestionClass.sprite_id.Contains("https:") || currentQuestionClass.sprite_id.Contains("http:"))
            {
                //image, use Line_And_Picture type of question panel
                tempQuestionSprite = GetSpriteFromDictionary(currentQuestionClass.sprite_id);
                // Picture layout: the panel grows to lineAndSpriteTypePanelHeight and the sprite
                // is first shown at its own pixel size. After 0.1 s its width is set to 750 with
                // the height following the width, and the text and options fade in 0.5 s later.
                TweenHeight.Begin(panelSpriteObject.GetComponent<UI2DSprite>(), 0.3f, lineAndSpriteTypePanelHeight).method = UITweener.Method.BounceIn;
                lineAndSpriteTypeLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
                lineAndSpriteTypeSpriteClass.sprite2D = tempQuestionSprite;
                lineAndSpriteTypeSpriteClass.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                lineAndSpriteTypeSpriteClass.MakePixelPerfect();
                yield return new WaitForSeconds(0.1f);
                lineAndSpriteTypeSpriteClass.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                lineAndSpriteTypeSpriteClass.width = 750;
                optionParent.transform.localPosition = lineAndSpriteOptionParentPoint.transform.localPosition;
                yield return new WaitForSeconds(0.5f);
                TweenAlpha.Begin(lineAndSpriteTypeQuestionParent, 0.3f, 1f);
                TweenAlpha.Begin(optionParent, 0.3f, 1f);

            }
            else
            {
                //not an image url, use Line_Only_Word type of question panel
                TweenHeight.Begin(panelSpriteObject.GetComponent<UI2DSprite>(), 0.3f, lineTypePanelHeight).method = UITweener.Method.BounceIn;
                // A sprite_id that is not a URL is shown as text in the second label of the
                // text-only layout.
                lineTypeLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
                lineTypeSpriteLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.sprite_id);
                optionParent.transform.localPosition = lineTypeOptionParentPoint.transform.localPosition;
                yield return new WaitForSeconds(0.5f);
                TweenAlpha.Begin(lineTypeQuestionParent, 0.3f, 1f);
                TweenAlpha.Begin(optionParent, 0.3f, 1f);
            }
        }
        else
        {
            //not have image, use Line_Only_Word type of question panel
            TweenHeight.Begin(panelSpriteObject.GetComponent<UI2DSprite>(), 0.3f, lineTypePanelHeight).method = UITweener.Method.BounceIn;
            lineTypeLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
            lineTypeSpriteLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.sprite_id);
            optionParent.transform.localPosition = lineTypeOptionParentPoint.transform.localPosition;
            yield return new WaitForSeconds(0.5f);
            TweenAlpha.Begin(lineTypeQuestionParent, 0.3f, 1f);
            TweenAlpha.Begin(optionParent, 0.3f, 1f);

        }

        // Presses are accepted only from here on, after the fade-ins have been started.
        OnOffOptionCollider(true);

    }

    /// <summary>
    /// Counts the answer and moves the index on first, so the next-or-end test below already sees
    /// the new index. Example: with 10 questions, the tenth press makes the index 10, which is not
    /// below 10, so the result branch runs.
    /// </summary>
    private IEnumerator RunFeedbackAnimation()
    {
        //set the movement of the feedback animation or sprite
        Debug.Log("feedback animation: " + isCorrect);
        if (isCorrect)
        {
            totalCorrect += 1;
        }
        currentQuestionIndex += 1;

        yield return new WaitForSeconds(0.2f);

        // All three groups fade out, whichever layout was in use.
        TweenAlpha.Begin(lineAndSpriteTypeQuestionParent, 0.3f, 0f);
        TweenAlpha.Begin(lineTypeQuestionParent, 0.3f, 0f);
        TweenAlpha.Begin(optionParent, 0.3f, 0f);

        // Each answer moves the icon right by widthPerJump, whether it was right or wrong.
        Vector3 currentIconPosition = playerIconSpriteObject.transform.localPosition;
        TweenPosition.Begin(playerIconSpriteObject, 0.2f,
           new Vector3(currentIconPosition.x + widthPerJump,
           currentIconPosition.y, 0f));

        if (currentQuestionIndex < totalQuestion)
        {
            yield return new WaitForSeconds(0.5f);
            SetUpQuestion();
        }
        else
        {
            //all question done, go to end game
            isGaming = false;
            Debug.Log("end game, total time: " + totalTimeGaming);

            ///prepare for posting result
            resultJson.total_time = totalTimeGaming.ToString() + "sec";
            resultJson.is_completed = "1";

            //change result time to min:sec
            int tempMin = (int)(totalTimeGaming / 60),
                tempSec = (int)(totalTimeGaming % 60);
            // Example: 125.7 s gives total_time 125.7sec, tempMin 2 and tempSec 5, and the label
            // shows 2:05 because single-digit seconds get a leading zero.
            string tempSecString = tempSec.ToString();
            if (tempSec < 10)
            {
                tempSecString = "0" + tempSec;
            }

            // If the type contains neither pre nor post, the title keeps the text it already has.
            if (preTestType.Contains("pre"))
            {
                resultTitleLabelClass.text = GameSetting.GetLocalizedString("PRE-TEST RESULT");
            }
            else if (preTestType.Contains("post"))
            {
                resultTitleLabelClass.text = GameSetting.GetLocalizedString("POST-TEST RESULT");
            }
            resultGradeLabelClass.text = "GRADE " + preTestGrade;
            // The topic comes from the first question and the total from the data count.
            resultTopicLabelClass.text = GameSetting.GetLocalizedString(questionData.data[0].topic);
            resultUserCorrectAmountLabelClass.text = totalCorrect.ToString();
            resultTotalQuestionLabelClass.text = questionData.data.Count.ToString();
            resultTotalTimeLabelClass.text = tempMin + ":" + tempSecString;
            // The panel and its OK button start at zero scale so RunResultPageCoroutine can grow
            // them in.
            resultPanel.transform.localScale = Vector3.zero;
            resultOKButtonObject.transform.localScale = Vector3.zero;

            yield return new WaitForSeconds(1f);
            StartCoroutine(RunResultPageCoroutine());
        }

    }

    /// <summary>
    /// Starts the POST without waiting for it, then stops the music, scales the panel in, plays the
    /// result sound and grows the OK button in 2 s later.
    /// </summary>
    private IEnumerator RunResultPageCoroutine()
    {
        //post the result
        StartCoroutine(POSTQuestion());

        bgmAudioSource.Stop();
        resultPanel.SetActive(true);
        TweenScale.Begin(resultPanel, 0.3f, Vector3.one).method = UITweener.Method.EaseIn;
        sfxAudioSource.PlayOneShot(resultPanelBGMAudio);
        yield return new WaitForSeconds(2f);
        TweenScale.Begin(resultOKButtonObject, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
    }

    /// <summary>
    /// Downloads every image used by the questions, then sets up the first question.
    /// </summary>
    /// <returns>The get all images used.</returns>
    private IEnumerator RunGetAllImagesUsed()
    {
        //this is run right after the question was got to assigned to all the variable
        Debug.Log("getting all image used");

        //reset all of it
        questionSpriteDictionary = new Dictionary<string, Sprite>();
        // The wait below compares the dictionary with totalSprites, so both start from zero on
        // each run, including a run after an offline retry.
        totalSprites = 0;
        getQuestionSpriteTimer = 0f;
        isGettingQuestionSprite = true;

        // Downloads start per question, 0.4 s apart, and then run in parallel. Each question
        // starts one download for each field holding an http: or https: URL. Example: 10 questions
        // take about 4 s just to start all their downloads.
        for (int i = 0; i < totalQuestion; i++)
        {
            yield return new WaitForSeconds(0.1f);

            //if got image, get others sprite
            if (!questionData.data[i].sprite_id.Equals(string.Empty) &&
                (questionData.data[i].sprite_id.Contains("https:") || questionData.data[i].sprite_id.Contains("http:")))
            {

                isGotQuestionSprite = false;
                totalSprites++;
                StartCoroutine(RunGETImageOwnBool(questionData.data[i].sprite_id));
            }


            if (!questionData.data[i].answer_choice_a.Equals(string.Empty) &&
                (questionData.data[i].answer_choice_a.Contains("https:") || questionData.data[i].answer_choice_a.Contains("http:")))
            {

                isGotAnswerSprite = false;
                totalSprites++;
                StartCoroutine(RunGETImageOwnBool(questionData.data[i].answer_choice_a));
            }

            if (!questionData.data[i].answer_choice_b.Equals(string.Empty) &&
                (questionData.data[i].answer_choice_b.Contains("https:") || questionData.data[i].answer_choice_b.Contains("http:")))
            {

                isGotOption1Sprite = false;
                totalSprites++;
                StartCoroutine(RunGETImageOwnBool(questionData.data[i].answer_choice_b));
            }

            if (!questionData.data[i].answer_choice_c.Equals(string.Empty) &&
                (questionData.data[i].answer_choice_c.Contains("https:") || questionData.data[i].answer_choice_c.Contains("http:")))
            {

                isGotOption2Sprite = false;
                totalSprites++;
                StartCoroutine(RunGETImageOwnBool(questionData.data[i].answer_choice_c));
            }

            if (!questionData.data[i].answer_choice_d.Equals(string.Empty) &&
                (questionData.data[i].answer_choice_d.Contains("https:") || questionData.data[i].answer_choice_d.Contains("http:")))
            {

                isGotOption3Sprite = false;
                totalSprites++;
                StartCoroutine(RunGETImageOwnBool(questionData.data[i].answer_choice_d));
            }

            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(0.5f);
        //wait for all sprite GET, is GET is finished, set up Q
        Debug.Log("total sprite counted: " + questionSpriteDictionary.Count);
        // Waits until every expected sprite is stored. A download that fails three times calls
        // StopGETAndOnWarning, which also ends this wait.
        yield return new WaitUntil(() => questionSpriteDictionary.Count == totalSprites);

        isGettingQuestionSprite = false;

        yield return new WaitForSeconds(0.1f);
        Debug.Log("total sprite get: " + questionSpriteDictionary.Count
            + ", calculated sprite: " + totalSprites + ", total time: " + getQuestionSpriteTimer.ToString("0.00"));
        // Computed here because the question count is only known once the reply is parsed.
        widthPerJump = barSpriteClass.width / totalQuestion;
        SetUpQuestion();
        // isGaming turns on just after the first question's setup has started, so its opening
        // animation is timed as well.
        isGaming = true;
        loadingPanel.SetActive(false);
    }

    /// <summary>
    /// Same download loop as RunGETImageOwnBool, storing the sprite in the dictionary the same way.
    /// </summary>
    private IEnumerator RunGETImage(string in_url, Sprite in_tempSprite, bool in_isGotSprite)
    {
        if (GameSetting.isOnline())
        {
            int tempCount = 0;
            Debug.Log("start GET image: " + in_url);
            do
            {
                WWW _www = new WWW(in_url);
                float _processStartedTime = Time.time;
                while (!_www.isDone && Time.time - _processStartedTime < 10f)
                {
                    yield return null;
                }

                if (_www.isDone && _www.texture != null)
                {
                    Texture2D _wwwTexture = _www.texture;
                    if (_wwwTexture != null)
                    {
                        Debug.Log("success GET image: " + in_url);
                        in_tempSprite = Sprite.Create(_wwwTexture, new Rect(0, 0, _wwwTexture.width, _wwwTexture.height), new Vector2(0, 0));
                        in_isGotSprite = true;
                        StoreSpriteToDictionary(in_url, in_tempSprite, in_isGotSprite);

                        yield return null;
                    }
                }
                else if (_www.isDone && _www.texture == null)
                {
                    Debug.Log("done but no image: " + in_url);
                    tempCount++;
                }
                else if (_www.isDone == false)
                {
                    Debug.Log("fail GET image: " + in_url);
                    tempCount++;
                }
            }
            while (in_isGotSprite == false && tempCount < 3);


            if (in_isGotSprite == false && tempCount == 3)
            {
                Debug.Log("fail GET image maybe network problem: " + in_url);
                StopGETAndOnWarning();

            }

        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("error, you are not online");
            StopGETAndOnWarning();

        }

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Downloads one image in up to three attempts. A texture result becomes a sprite with a
    /// bottom-left pivot and is stored under its URL, which ends the loop. Three attempts that end
    /// with no texture or still unfinished bring up the offline warning, as does being offline
    /// before the first attempt.
    /// </summary>
    private IEnumerator RunGETImageOwnBool(string in_url)
    {
        bool isGetSprite = false;
        if (GameSetting.isOnline())
        {
            int tempCount = 0;
            Debug.Log("start GET image: " + in_url);
            do
            {
                WWW _www = new WWW(in_url);
                float _processStartedTime = Time.time;
                // Each attempt gets 10 s of Time.time. An attempt still unfinished after that
                // counts as a failure, and the next pass makes a new request.
                while (!_www.isDone && Time.time - _processStartedTime < 10f)
                {
                    yield return null;
                }

                if (_www.isDone && _www.texture != null)
                {
                    Texture2D _wwwTexture = _www.texture;
                    if (_wwwTexture != null)
                    {
                        Debug.Log("success GET image: " + in_url);
                        var tempSprite = Sprite.Create(_wwwTexture, new Rect(0, 0, _wwwTexture.width, _wwwTexture.height), new Vector2(0, 0));
                        isGetSprite = true;
                        StoreSpriteToDictionary(in_url, tempSprite, isGetSprite);

                        yield return null;
                    }
                }
                else if (_www.isDone && _www.texture == null)
                {
                    Debug.Log("done but no image: " + in_url);
                    tempCount++;
                }
                else if (_www.isDone == false)
                {
                    Debug.Log("fail GET image: " + in_url);
                    tempCount++;
                }
            }
            while (isGetSprite == false && tempCount < 3);


            if (isGetSprite == false && tempCount == 3)
            {
                Debug.Log("fail GET image maybe network problem: " + in_url);
                StopGETAndOnWarning();

            }

        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("error, you are not online");
            StopGETAndOnWarning();

        }

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Shows the offline panel at full size in place of the loading panel, then grows its two
    /// buttons in after 0.3 s.
    /// </summary>
    private IEnumerator RunOfflineWarningCoroutine()
    {
        offlineOKButtonObject.transform.localScale = Vector3.zero;
        offlineBackMenuButtonObject.transform.localScale = Vector3.zero;
        offlineWarningPanel.transform.localScale = Vector3.one;
        offlineWarningPanel.SetActive(true);
        loadingPanel.SetActive(false);

        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(offlineOKButtonObject, 0.1f, Vector3.one);
        TweenScale.Begin(offlineBackMenuButtonObject, 0.1f, Vector3.one);

    }

    /// <summary>
    /// Sends the grade, topic and type as request headers together with the logged-in game code;
    /// the reply arrives in OnCompleteGETCallback. When offline, no request is made and the warning
    /// is shown instead.
    /// </summary>
    private IEnumerator GETQuestion()
    {
        if (GameSetting.isOnline())
        {
            string url = GameSetting.DOMAIN_NAME + "game/pre_and_post/questions";
            string xGameCode = UserProfileManager.GetCurrentLoggedInGameCode();
            var requestHeaders = new Dictionary<string, string>();
            requestHeaders.Add("X-username", xGameCode);
        
            requestHeaders.Add("grade", preTestGrade);
            requestHeaders.Add("topic", preTestTopic);
            requestHeaders.Add("type", preTestType);
            WWWProcessorManager.CallAPI(url, requestHeaders, OnCompleteGETCallback);
        }
        else
        {
            Debug.Log("Offline!!");
            StopGETAndOnWarning();
        }

        yield return null;
    }

    private void OnCompleteGETCallback(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            // Success is found by matching the exact "status":"success" text, so extra spacing in
            // the server JSON would not match. A "fail" status is logged and the retry warning is
            // shown.
            if (jsonString.Contains("\"status\":\"success\""))
            {
                Debug.Log("GETQuestion Success: " + jsonString);
                if (preTestType.Contains("pre"))
                {
                    TrackZapEvent.TrackEvent(TrackZapEvent.Category.PRE_POST_TEST, "PreTestBegin", " Grade: " + preTestGrade + " Topic: " + preTestTopic);
                }
                else if (preTestType.Contains("post"))
                {
                    TrackZapEvent.TrackEvent(TrackZapEvent.Category.PRE_POST_TEST, "PostTestBegin", " Grade: " + preTestGrade + " Topic: " + preTestTopic);
                }
                // The begin event is tracked before parsing, so it is sent even when the reply
                // holds no questions.
                DeserializeObjectFromJson(jsonString);
            }
            else if (jsonString.Contains("\"status\":\"fail\""))
            {
                Debug.Log("GETQuestion Error: " + jsonString);
                StopGETAndOnWarning();
            }
        }
        else
        {
            // A time-out, being offline or a "fail" status leads to the offline retry panel. Every
            // non-OK status also shows the generic message box.
            if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
                StopGETAndOnWarning();
            else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
                StopGETAndOnWarning();
            else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
                StopGETAndOnWarning();

            string title = "";
            string message = "";

            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message, false);
        }
    }

    /// <summary>
    /// Serializes resultJson and sends it as a single form field named data, with the game code
    /// header. The end event is tracked first.
    /// </summary>
    private IEnumerator POSTQuestion()
    {
        //prepare data
        serializedData = JsonConvert.SerializeObject(resultJson);
        Debug.Log("serializedData: " + serializedData);

        if (preTestType.Contains("pre"))
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.PRE_POST_TEST, "PreTestEnd", " Grade: " + preTestGrade + " Topic: " + preTestTopic);
        }
        else if (preTestType.Contains("post"))
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.PRE_POST_TEST, "PostTestEnd", " Grade: " + preTestGrade + " Topic: " + preTestTopic);
        }

        //url
        Dictionary<string, string> postDic = new Dictionary<string, string>();
        postDic.Add("data", serializedData);

        string xGameCode = UserProfileManager.GetCurrentLoggedInGameCode();
        string headerXGameCodeKey = GameUtilZap.GetApiHeaderXGameCodeKey();
        var headers = new Dictionary<string, string>();
	    headers.Add("X-username", xGameCode);

	    string url = GameSetting.DOMAIN_NAME + "game/pre_and_post/result";
        WWWProcessorManager.CallAPI(url, postDic, headers, OnCompletePOSTCallback);

        yield return null;

    }

    /// <summary>
    /// Only logs the outcome. Any reply text containing success counts as accepted, and the result
    /// panel stays on screen either way.
    /// </summary>
    private void OnCompletePOSTCallback(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if (jsonString.Contains("success"))
        {
            Debug.Log("post Ok!: " + jsonString);
        }
        else
        {
            Debug.Log("post Error: " + jsonString);
        }
    }

    #endregion



}
