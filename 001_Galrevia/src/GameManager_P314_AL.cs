/*
 * Runs one grid-counting fraction question per round. Question JSON is loaded in normal or
 * adaptive-learning mode, and the first fraction is split into a whole part and a remainder. Three
 * stacked blocks of cubes are built, each with qdenom1 rows and qdenom2 columns. The player drags
 * two sliders to pick a rows × columns region, and firstsubmit checks it against the two
 * numerators before the picked cubes are packed into the refinery area. The typed mixed-number
 * answer is then compared by value in RunAnimationOfSubmittingAnswer, or its tutorial twin, which
 * drops cubes, scores and records the answer. State shared across frames and coroutines includes
 * split, wrong1, follow, goodcube, CubeArray and tutorialIndex, and InitializeQuestion must run
 * before any submit so the grid and these fields are reset.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.UI;

/// <summary>
/// Game manager for this mini-game, plugged into the shared base class through its overrides.
/// </summary>
public class GameManager_P314_AL : GameManager_ZapZapMath
{
    // JSON data serialization
    [Serializable]
    public class JsonResponse_P312 : JsonResponse
    {
        public ResponseData_P312 data { get; set; }
    }

    [Serializable]
    public class ResponseData_P312 : ResponseData
    {
        public List<ResponseQuestion_P312> questions { get; set; }
        public List<ResponseQuestion_P312_Question> all_questions { get; set; }
    }

    [Serializable]
    public class ResponseQuestion_P312_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P312> questions { get; set; }
    }

    [Serializable]
    public class ResponseQuestion_P312 : ResponseQuestion
    {
        /// <summary>
        /// The numerator may be one or two digits and is shown as a whole number plus a remainder;
        /// only the first character of the denominator is read, so single-digit denominators are
        /// expected.
        /// </summary>
        public string question_param_1;
        /// <summary>
        /// Parsed like question_param_1, except the numerator is shown as it stands, without
        /// splitting off a whole part.
        /// </summary>
        public string question_param_2;
        public string answer_option_3;
        
    }
    /// <summary>
    /// Set by DeserializeObjectFromJson; GetCurrentQuestion reads it outside the tutorial unless
    /// dummy data is in use.
    /// </summary>
    private JsonResponse_P312 questionData;

    /// <summary>
    /// Filled by GenerateDummyQuestions and indexed by GetCurrentQuestionIndex when useDummyData is
    /// set.
    /// </summary>
    private List<ResponseQuestion_P312> dummyQuestionList;

    /// <summary>
    /// Tutorial overlays; GoToNextTutorialStep shows the entry at tutorialIndex and then increments
    /// the index.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Callers assign the step they want shown just before calling GoToNextTutorialStep, so after
    /// the call it points one past the visible step.
    /// </summary>
    public int tutorialIndex;
    /// <summary>
    /// Its draganswer is compared with the second fraction's numerator and is used as the number of
    /// selected columns.
    /// </summary>
    public MixedMineralDrag_AL hordrag;
    /// <summary>
    /// Its draganswer is compared with the first fraction's full numerator and is used as the
    /// number of selected rows.
    /// </summary>
    public MixedMineralDrag_AL verdrag;
    public UILabel qwhole;
    public UILabel qdenom1;
    public UILabel qnumer1;
    public UILabel qdenom2;
    public UILabel qnumer2;
    /// <summary>
    /// The three answer labels are parsed with int.Parse on submit; increaselabel and decreaselabel
    /// keep them within 0–16, and InitializeQuestion resets them to "0".
    /// </summary>
    public UILabel answerwhole;
    public UILabel answernumer;
    public UILabel answerdenom;
    /// <summary>
    /// Show the grid's column count (qdenom2) and row count (qdenom1) beside the sliders.
    /// </summary>
    public UILabel indicatorx;
    public UILabel indicatory;
    /// <summary>
    /// Scaled every frame by Update from the slider positions while follow is true.
    /// </summary>
    public GameObject horizontalbox;
    public GameObject verticalbox;
    public GameObject vertslider;
    public GameObject horslider;
    public GameObject cube;
    public GameObject cubeparent;
    public GameObject excavateparticle;
    public GameObject tutorialsliderx;
    public GameObject tutorialslidery;
    public TweenPosition submitbuttontween;
    public TweenPosition refinerytween;
    public TweenAlpha twalpha1;
    public TweenAlpha twalpha2;
    public TweenAlpha twalpha3;
    public TweenScale highlight1;
    public TweenScale highlight2;
    public TweenScale highlight3;
    public TweenScale highlight4;
    public TweenScale highlight5;
    public TweenScale highlight6;
    /// <summary>
    /// Collapsed in InitializeQuestion and grown back by their tweens in
    /// RunAnimationOfInitializingQuestion.
    /// </summary>
    public TweenScale laser1;
    public TweenScale laser2;
    public Animator refineryanim;
    public Animator excaanim;
    public Animator pickaxemathling;
    public Animator hammermathling;
    public Sprite breakmineral;
    public Sprite extramineral;
    public Sprite normalmineral;

    public AudioClip clicksound;
    public AudioClip slidersound;

    public BoxCollider2D dragxcoll;
    public BoxCollider2D dragycoll;
    /// <summary>
    /// Number of cubes picked in firstsubmitcooroutine; it bounds the third-block packing loop.
    /// </summary>
    private int count;
    /// <summary>
    /// While true, Update keeps the boxes tied to the sliders; InitializeQuestion sets it and
    /// firstsubmitcooroutine clears it once the pick has been packed.
    /// </summary>
    bool follow;
    /// <summary>
    /// Set when the slider pick in firstsubmit is wrong; the submit coroutines then show which
    /// cells were extra or missing instead of dropping cubes.
    /// </summary>
    bool wrong1;
    public BoxCollider2D firstsubmitcollider;
    public BoxCollider2D secondsubmitcollider;
    public GameObject transition;
    public GameObject tutorialsuccess;
    /// <summary>
    /// Question widgets re-activated at the start of every question.
    /// </summary>
    public List<GameObject> questionobject = new List<GameObject>();
    /// <summary>
    /// Every cube instantiated for the current grid, across all three blocks, so InitializeQuestion
    /// can destroy them before the next build.
    /// </summary>
    public List<GameObject> gridcube1 = new List<GameObject>();
    public List<GameObject> gridcube2 = new List<GameObject>();
    public List<GameObject> gridcube3 = new List<GameObject>();
    /// <summary>
    /// TweenPositions of the picked cubes in row-major pick order; the submit coroutines drop and
    /// hide the first answertop entries.
    /// </summary>
    public List<TweenPosition> goodcube = new List<TweenPosition>();
    /// <summary>
    /// Indexed [column, row], with rows running through all three blocks, so it fits only while 3 ×
    /// qdenom1 ≤ 12 and qdenom2 ≤ 12.
    /// </summary>
    public GameObject[,] CubeArray = new GameObject[12, 12];
    public bool submit;
    public bool input;
    public bool playedtutorial;
    Vector3 submittextup;
    Vector3 resettextup;
    /// <summary>
    /// Panel that slides across the screen after a wrong answer, showing the question and the
    /// correct answer as a mixed number.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel cqwhole;

    public UILabel cqdenom1;
    public UILabel cqnumer1;
    public UILabel cqdenom2;
    public UILabel cqnumer2;
    public UILabel canswerwhole;
    public UILabel canswernumer;
    public UILabel canswerdenom;
    public float timer;
    public float timelimit;
    /// <summary>
    /// Scratch result of string.Split, reassigned by each method before it is read.
    /// </summary>
    private string[] split;
    // JSON data deserialization
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Normal mode needs only this parse; adaptive mode also passes the data on and reports how
        // many questions each difficulty holds.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P312>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();
            int questionTypeCount = questionData.data.all_questions.Count;
            for (int questionTypeIndex = 0; questionTypeIndex < questionTypeCount; questionTypeIndex++)
            {
                // Dictionary.Add throws if two groups share a difficulty value, so each difficulty
                // must appear once in all_questions.
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[questionTypeIndex].difficulty), questionData.data.all_questions[questionTypeIndex].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }
    /// <summary>
    /// Linear search that compares difficulties as strings, so "1" matches but "01" does not;
    /// returns null when no group matches.
    /// </summary>
    List<ResponseQuestion_P312> GetQuestions(string difficulty)
    {
        int difficultyCount = questionData.data.all_questions.Count;
        for (int i = 0; i < difficultyCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }
        return null;
    }
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }
    protected ResponseQuestion_P312 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P312> filteredQuestions = GetQuestions(currentDifficulty.ToString());
                    // The adaptive manager decides both the difficulty group and the position
                    // inside that group.
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return filteredQuestions[currentQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        // Fixed tutorial question: "4/3" shows as whole 1, remainder 1 over 3, and "1/3" gives a
        // 3×3 block, so the right pick is 4 rows × 1 column = 4 cells, matching "4/9".
        return new ResponseQuestion_P312()
        {
            question = "1/2",
            answer = "4/9",
            question_param_1 = "4/3",
            question_param_2 = "1/3",
            answer_option_3 = "2/3",
            difficulty = "1",
        };
    }
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        highlight1.gameObject.SetActive(false);
        highlight2.gameObject.SetActive(false);
        highlight3.gameObject.SetActive(false);
        highlight4.gameObject.SetActive(false);
        highlight5.gameObject.SetActive(false);
        highlight6.gameObject.SetActive(false);
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }
    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameStarted()
    {

        InitializeQuestion();
    }
    protected override void OnGameEnded()
    {

    }
    protected override void InitializeQuestion()
    {
        ResponseQuestion_P312 _currentQuestion = GetCurrentQuestion();
        foreach(GameObject q in questionobject)
        {
            q.SetActive(true);
        }
        foreach(GameObject c in  gridcube1)
        {
            Destroy(c);
        }
        // Picked cubes were reparented to cubeparent in firstsubmitcooroutine and may no longer
        // sit under their grid cube, so they are destroyed separately.
        foreach(TweenPosition c1 in goodcube)
        {
            Destroy(c1.gameObject);
        }
        goodcube.Clear();
        gridcube1.Clear();
        // Snapping to the tweens' start positions hides the submit button and refinery again until
        // their tweens replay.
        submitbuttontween.transform.localPosition = submitbuttontween.from;
        refinerytween.transform.localPosition = refinerytween.from;
        refineryanim.Play("New State",0,0);
        answerwhole.text = "0";
        answerdenom.text = "0";
        answernumer.text = "0";
        pickaxemathling.Play("GeneralIdle 01",0,0);
        hammermathling.Play("Worker_Idle", 0, 0);
        answernumer.color = new Vector4(1, 1, 1, 1);
        answerdenom.color = new Vector4(1, 1, 1, 1);
        answerwhole.color = new Vector4(1, 1, 1, 1);
        // Lasers start collapsed along one axis each and grow back through their tweens in
        // RunAnimationOfInitializingQuestion.
        laser1.transform.localScale = new Vector3(0, 0.1f, 0);
        laser2.transform.localScale = new Vector3(0.1f, 0, 0);
        hordrag.transform.localPosition = new Vector3(8, 150, 0);
        verdrag.transform.localPosition = new Vector3(9, 480, 0);

        // Resumes the per-frame box scaling in Update that firstsubmitcooroutine turned off.
        follow = true;

        refineryanim.enabled = true;
        firstsubmitcollider.enabled = true;
        secondsubmitcollider.enabled = true;
        wrong1 = false;
        // Dragging stays disabled until RunAnimationOfInitializingQuestion re-enables it after its
        // two one-second waits.
        dragxcoll.enabled = false;
        dragycoll.enabled = false;
        Debug.Log(_currentQuestion.question_param_1);
        Debug.Log(_currentQuestion.question_param_2);
        Debug.Log(_currentQuestion.answer);
         // First fraction is split into a whole part and a remainder; for "11/4": 11 / 4 = 2
         // whole, and 11 − 2×4 = 3 is shown as qnumer1.
         split = _currentQuestion.question_param_1.Split('/');
        int whole = 0;
        // A two-character numerator is read from its first two digits; otherwise from its single
        // digit.
        if (split[0].Length > 1)
        {

            whole = int.Parse(split[0][0].ToString() + split[0][1].ToString()) / int.Parse(split[1][0].ToString());
            qnumer1.text = ((int.Parse(split[0][0].ToString() + split[0][1].ToString())) - (whole * int.Parse(split[1][0].ToString()))).ToString() ;
        }
        else
        {
           
            whole = int.Parse(split[0][0].ToString()) / int.Parse(split[1][0].ToString());
            qnumer1.text = ((int.Parse(split[0][0].ToString()))-(whole*int.Parse(split[1][0].ToString()))).ToString() ;
        }
        qwhole.text = whole.ToString();
        // Only the first character of the denominator is used here and in all the grid math below.
        qdenom1.text = int.Parse(split[1][0].ToString()).ToString();
        Debug.Log(int.Parse(split[1][0].ToString()).ToString());
        Debug.Log(whole);
        Debug.Log(int.Parse(split[0][0].ToString()).ToString());
        // Second fraction: its numerator is shown unreduced, and its denominator sets the column
        // count.
        split = _currentQuestion.question_param_2.Split('/');
        qdenom2.text = int.Parse(split[1][0].ToString()).ToString();
        if (split[0].Length > 1)
        {
            qnumer2.text = int.Parse(split[0][0].ToString() + split[0][1].ToString()).ToString();
        }
        else
        {
            qnumer2.text = int.Parse(split[0][0].ToString()).ToString();
        }
        
       // First block: qdenom1 rows × qdenom2 columns, 60 units apart; with a 3×3 grid, x is −60,
       // 0, 60 and y is 270, 210, 150.
       for (int i = 1; i <= int.Parse(qdenom1.text); i++)
        {
            for (int u = 1; u <= int.Parse(qdenom2.text); u++)
            {
                GameObject tempobj = Instantiate(cube.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                tempobj.transform.SetParent(cubeparent.transform);
                gridcube1.Add(tempobj);
                tempobj.transform.localPosition = new Vector3(-120 + (60 * u), 330 - (60 * i), 0);
                tempobj.transform.localScale = new Vector3(1, 1, 1);
                CubeArray[u - 1, i - 1] = tempobj;
            }
        } 
        // Second block sits 270 units lower and fills CubeArray rows qdenom1 … 2×qdenom1−1, so a
        // pick taller than one block continues into it.
        for (int i = 1; i <= int.Parse(qdenom1.text); i++)
        {
            for (int u = 1; u <= int.Parse(qdenom2.text); u++)
            {
                GameObject tempobj = Instantiate(cube.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                tempobj.transform.SetParent(cubeparent.transform);
                gridcube1.Add(tempobj);
                tempobj.transform.localPosition = new Vector3(-120 + (60 * u), 60 - (60 * i), 0);
                tempobj.transform.localScale = new Vector3(1, 1, 1);
                CubeArray[u-1, (i-1)+int.Parse(qdenom1.text)] = tempobj;
            }
        }
        // Third block sits another 270 units lower and fills rows 2×qdenom1 … 3×qdenom1−1.
        for (int i = 1; i <= int.Parse(qdenom1.text); i++)
        {
            for (int u = 1; u <= int.Parse(qdenom2.text); u++)
            {
                GameObject tempobj = Instantiate(cube.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                tempobj.transform.SetParent(cubeparent.transform);
                gridcube1.Add(tempobj);
                tempobj.transform.localPosition = new Vector3(-120 + (60 * u), -210 - (60 * i), 0);
                tempobj.transform.localScale = new Vector3(1, 1, 1);
                CubeArray[u - 1, (i - 1)+ int.Parse(qdenom1.text) + int.Parse(qdenom1.text)] = tempobj;
            }
        }
        indicatorx.text = qdenom2.text;
        indicatory.text = qdenom1.text;
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialsliderx.SetActive(true);
            tutorialslidery.SetActive(true);
        }
        // The intro animation enables dragging when it finishes; building the grid first keeps
        // CubeArray filled before any drag.
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }
    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
        tutorialIndex = 0;
        GoToNextTutorialStep();
        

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
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }
    protected override void RunSubmittingAnswerForTutorial()
    {
        
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }
    protected override void RunNextQuestionAnimation() {
        // Moving to a new question means rebuilding the whole scene from the current question
        // index.
        InitializeQuestion();
    }
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P312>();
        ResponseQuestion_P312 dummyQuestion1 = new ResponseQuestion_P312();
        dummyQuestion1.id = "1";
        dummyQuestion1.question = "1/2";
        dummyQuestion1.answer = "20/4";
        dummyQuestion1.question_param_1 = "11/4";
        dummyQuestion1.question_param_2 = "3/4";
        dummyQuestion1.answer_option_3 = "6";
        dummyQuestion1.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion1);

        ResponseQuestion_P312 dummyQuestion2 = new ResponseQuestion_P312();
        dummyQuestion2.id = "2";
        dummyQuestion2.question = "4/8";
        dummyQuestion2.answer = "2/4";
        dummyQuestion2.question_param_1 = "1";
        dummyQuestion2.question_param_2 = "1/4";
        dummyQuestion2.answer_option_3 = "4";
        dummyQuestion2.difficulty = "2";
        dummyQuestionList.Add(dummyQuestion2);

        ResponseQuestion_P312 dummyQuestion3 = new ResponseQuestion_P312();
        dummyQuestion3.id = "3";
        dummyQuestion3.question = "3/6";
        dummyQuestion3.answer = "1/2";
        dummyQuestion3.question_param_1 = "1";
        dummyQuestion3.question_param_2 = "1/2";
        dummyQuestion3.answer_option_3 = "2";
        dummyQuestion3.difficulty = "3";
        dummyQuestionList.Add(dummyQuestion3);

        ResponseQuestion_P312 dummyQuestion4 = new ResponseQuestion_P312();
        dummyQuestion4.id = "4";
        dummyQuestion4.question = "3/4";
        dummyQuestion4.answer = "6/8";
        dummyQuestion4.question_param_1 = "1";
        dummyQuestion4.question_param_2 = "1/3";
        dummyQuestion4.answer_option_3 = "3";
        dummyQuestion4.difficulty = "4";
        dummyQuestionList.Add(dummyQuestion4);

        ResponseQuestion_P312 dummyQuestion5 = new ResponseQuestion_P312();
        dummyQuestion5.id = "5";
        dummyQuestion5.question = "1/2";
        dummyQuestion5.answer = "2/4";
        dummyQuestion5.question_param_1 = "1";
        dummyQuestion5.question_param_2 = "1/4";
        dummyQuestion5.answer_option_3 = "4";
        dummyQuestion5.difficulty = "5";
        dummyQuestionList.Add(dummyQuestion5);
    }

    void Update()
    {
        if (follow == true)
        {
            verticalbox.transform.localScale = new Vector3(1, (478 - vertslider.transform.localPosition.y) / 974, 1);
            horizontalbox.transform.localScale = new Vector3((150 - horslider.transform.localPosition.y) / 300, 1, 1); 
        }
    }
    public void firstsubmit()
    {
        GetSoundManager().PlaySoundEffect(clicksound, 1);
        ResponseQuestion_P312 _currentQuestion = GetCurrentQuestion();
        // Here whole is the full numerator of the first fraction, not its whole part: "11/4" gives
        // 11, and "4/3" gives 4.
        split = _currentQuestion.question_param_1.Split('/');
        int whole = 0;
        if (split[0].Length > 1)
        {
            whole = int.Parse(split[0][0].ToString() + split[0][1].ToString());
        }
        else
        {
            whole = int.Parse(split[0][0].ToString());
        }
        excaanim.Play("Excavator2", 0, 0);
        // Deactivating and then reactivating the particle object makes the excavation effect play
        // again from the start.
        excavateparticle.SetActive(false);
        excavateparticle.SetActive(true);
        // The pick is right only when the rows equal the first numerator and the columns equal the
        // second; for the fixed tutorial question that is 4 rows and 1 column.
        if (verdrag.draganswer == whole && hordrag.draganswer == int.Parse(qnumer2.text))
        {
            StartCoroutine(firstsubmitcooroutine());
            // Turning off the submit and drag colliders stops a second pick while the coroutine
            // runs.
            firstsubmitcollider.enabled = false;
            dragxcoll.enabled = false;
            dragycoll.enabled = false;
        }
        else
        {
            wrong1 = true;
            SubmitAnswer();  
        }
        
    }
    public void increaselabel(UILabel targetlabel)
    {
        targetlabel.text = (int.Parse(targetlabel.text) + 1).ToString();
        if (int.Parse(targetlabel.text) >= 16)
        {
            targetlabel.text = "16";
        }
        if (tutorialIndex == 4)
        {
            tutorialIndex = 4;
            GoToNextTutorialStep();
        }
        GetSoundManager().PlaySoundEffect(clicksound, 1);
    }
    public void decreaselabel(UILabel targetlabel)
    {
        targetlabel.text = (int.Parse(targetlabel.text) - 1).ToString();
        if (int.Parse(targetlabel.text) <= 0)
        {
            targetlabel.text = "0";
        }
        if (tutorialIndex == 4)
        {
            tutorialIndex = 4;
            GoToNextTutorialStep();
        }
        GetSoundManager().PlaySoundEffect(clicksound, 1);
    }

    IEnumerator firstsubmitcooroutine()
    {
        foreach(GameObject go in tutorialStepObjectList)
        {
            go.SetActive(false);
        }
        yield return new WaitForSeconds(2.3f);
        submitbuttontween.enabled = true;
        submitbuttontween.ResetToBeginning();

        count = 0;
        // Collects the picked cells in row-major order; rows past qdenom1 come from the next
        // block, so picking 4 rows in a 3-row grid takes one row from block two.
        for (int i = 1; i <= verdrag.draganswer; i++)
        {
            for (int u = 1; u <= hordrag.draganswer; u++)
            {
                var tempobj = CubeArray[u - 1,i-1].GetComponentInChildren<TweenPosition>();
                goodcube.Add(tempobj);
                TweenAlpha.Begin(tempobj.gameObject, 0.5f, 1, 0);
                // Reparenting lets each picked cube move on its own while its grid cube stays in
                // place.
                tempobj.transform.SetParent(cubeparent.transform);
                count++;
            }
        }
        yield return new WaitForSeconds(0.5f);
        int index = 0;
        
        // The first qdenom1×qdenom2 picks fill the top area left to right; with a 3×3 grid and 4
        // picks, indexes 0–2 fill the first row and index 3 starts the second.
        for (int y = 1; y <= int.Parse(qdenom1.text); y++)
        {
            for (int x = 1; x <= int.Parse(qdenom2.text); x++)
            {
                if (index < goodcube.Count)
                {
                    goodcube[index].to = new Vector3(-120 + (60 * x), 390 - (60 * y), 0);
                    goodcube[index].from = goodcube[index].transform.localPosition;
                    goodcube[index].ResetToBeginning();
                    goodcube[index].enabled = true;
                    index++;
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }
        // Picks beyond one block go into a second area 272 units lower, starting at goodcube index
        // qdenom1×qdenom2.
        if (goodcube.Count > int.Parse(qdenom1.text) * int.Parse(qdenom2.text) && goodcube.Count <= 2 * int.Parse(qdenom1.text) * int.Parse(qdenom2.text))
        {
            index = int.Parse(qdenom1.text) * int.Parse(qdenom2.text) ;
            for (int y = 1; y <= int.Parse(qdenom1.text); y++)
            {
                for (int x = 1; x <= int.Parse(qdenom2.text); x++)
                {
                    if (index < goodcube.Count)
                    {
                        goodcube[index].to = new Vector3(-120 + (60 * x), 118 - (60 * y), 0);
                        goodcube[index].from = goodcube[index].transform.localPosition;
                        goodcube[index].ResetToBeginning();
                        goodcube[index].enabled = true;
                        index++;
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
        }
        if (goodcube.Count > int.Parse(qdenom1.text) * int.Parse(qdenom2.text) && goodcube.Count <= 3 * int.Parse(qdenom1.text) * int.Parse(qdenom2.text))
        {
            index = int.Parse(qdenom1.text) * int.Parse(qdenom2.text);
            for (int y = 1; y <= int.Parse(qdenom1.text); y++)
            {
                for (int x = 1; x <= int.Parse(qdenom2.text); x++)
                {
                    if (index < goodcube.Count)
                    {
                        goodcube[index].to = new Vector3(-120 + (60 * x), 118 - (60 * y), 0);
                        goodcube[index].from = goodcube[index].transform.localPosition;
                        goodcube[index].ResetToBeginning();
                        goodcube[index].enabled = true;
                        index++;
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
            // The third area starts at index 2×qdenom1×qdenom2; count equals goodcube.Count at
            // this point, so the loop stops at the last pick.
            index = int.Parse(qdenom1.text) * int.Parse(qdenom2.text) * 2;
            for (int y = 1; y <= int.Parse(qdenom1.text); y++)
            {
                for (int x = 1; x <= int.Parse(qdenom2.text); x++)
                {
                    if (index < count)
                    {
                        goodcube[index].to = new Vector3(-120 + (60 * x), -94 - (60 * y), 0);
                        goodcube[index].from = goodcube[index].transform.localPosition;
                        goodcube[index].ResetToBeginning();
                        goodcube[index].enabled = true;
                        index++;
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
        }

        refinerytween.enabled = true;
        refinerytween.ResetToBeginning();
        // The boxes are collapsed and follow cleared so that Update doesn't scale them again from
        // the sliders.
        horizontalbox.transform.localScale = new Vector3(0, 1, 1);
        verticalbox.transform.localScale = new Vector3(1, 0, 1);
        follow = false;
        // At tutorial step 2 this shows step 3 and the highlights, leaving tutorialIndex at 4 for
        // the label buttons.
        if (tutorialIndex == 2)
        {
            tutorialIndex = 3;
            GoToNextTutorialStep();
            highlight1.gameObject.SetActive(true);
            highlight2.gameObject.SetActive(true);
            highlight3.gameObject.SetActive(true);
            highlight4.gameObject.SetActive(true);
            highlight5.gameObject.SetActive(true);
            highlight6.gameObject.SetActive(true);
        }
    }
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return new WaitForSeconds(1f);
        GetSoundManager().PlaySoundEffect(slidersound, 1);
        laser1.ResetToBeginning();
        laser1.enabled = true;
        laser2.ResetToBeginning();
        laser2.enabled = true;
        yield return new WaitForSeconds(1f);
        dragxcoll.enabled = true;
        dragycoll.enabled = true;
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        secondsubmitcollider.enabled = false;
        ResponseQuestion_P312 _currentQuestion = GetCurrentQuestion();
        split = _currentQuestion.answer.Split('/');
        float correcttop=0;
        float correctbot = 0;
        // The answer numerator and denominator are read as one or two digits each.
        if (split[0].Length == 2)
        {
            correcttop = int.Parse(split[0][0].ToString() + split[0][1].ToString());

        }
        else
        {
            correcttop = int.Parse(split[0][0].ToString());
        }
        if (split[1].Length == 2)
        {
            correctbot = int.Parse(split[1][0].ToString() + split[1][1].ToString());
        }
        else
        {
            correctbot = int.Parse(split[1][0].ToString());
        }
        canswerdenom.text = correctbot.ToString();
        canswernumer.text = correcttop.ToString();
        string tempstr = answerdenom.text;
        // A denominator left at "0" is replaced by the correct one for the check only: with answer
        // "4/9" and the player entering 0 and 4 over 0, the check uses 4/9; the original text is
        // restored right after.
        if (answerdenom.text == "0")
        {
            if (split[1].Length == 2)
            {
                answerdenom.text = int.Parse(split[1][0].ToString() + split[1][1].ToString()).ToString();
            }
            else
            {
                answerdenom.text = int.Parse(split[1][0].ToString()).ToString();
            }
        }
        // Mixed to improper: whole × denominator + numerator; for 1 and 1 over 3 this gives 4 over
        // 3.
        float answertop = int.Parse(answerwhole.text) * int.Parse(answerdenom.text);
        answertop += int.Parse(answernumer.text);
        // Both sides are correctly rounded float quotients, so equivalent fractions such as 8/18
        // and 4/9 compare equal.
        float correct = correcttop / correctbot;
        float userans = answertop / int.Parse(answerdenom.text);
        Debug.Log(userans.ToString() +" [] " +correct.ToString());
        answerdenom.text =tempstr;
        if (userans == correct)
        {
            isAnswerCorrect = true;
            // On a correct answer, the number of cubes dropped is the answer's numerator.
            answertop = correcttop;
        }
        if (isAnswerCorrect == true && !wrong1)
        {

            for (int i = 0; i < answertop ; i++)
            {
                TweenPosition.Begin(goodcube[i].gameObject, UnityEngine.Random.Range(0.5f, 0.7f), new Vector3((float)UnityEngine.Random.Range(-135, 100), -389, 0));
            }

        }
        else if(!wrong1)
        {
            
            // On a wrong answer with a right pick, a random count from 1 to the answer numerator
            // is dropped, since Random.Range excludes its upper int bound.
            answertop = UnityEngine.Random.Range(1, Mathf.CeilToInt(correcttop) +1);
            Debug.Log(answertop);
            for (int i = 0; i < answertop; i++)
            {
                
                TweenPosition.Begin(goodcube[i].gameObject, UnityEngine.Random.Range(0.5f, 0.7f), new Vector3((float)UnityEngine.Random.Range(-135, 100), -389, 0));

            }
        }

        yield return new WaitForSeconds(0.7f);
        // Dropped cubes are hidden after their 0.5–0.7 second fall.
        for (int i = 0; i < answertop; i++)
            goodcube[i].gameObject.SetActive(false);
        if (isAnswerCorrect)
        {
            refineryanim.Play("RefinerySuccess",0,0);
            yield return new WaitForSeconds(1.5f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            IncreaseUserCorrectCount();
            // Score is the running correct count times 1000, e.g. 3 correct answers give 3000.
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            pickaxemathling.Play("GeneralWin",0,0);
            hammermathling.Play("Worker_Correct", 0, 0);
            yield return new WaitForSeconds(1f);
            ShowCorrect();
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = _currentQuestion.answer;
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            if (!wrong1)
            {
                refineryanim.Play("RefineryFail",0,0);
                yield return new WaitForSeconds(1.2f);
                pickaxemathling.Play("GeneralLose",0,0);
                hammermathling.Play("Worker_Wrong 1", 0, 0);

                split = _currentQuestion.answer.Split('/');
                // Disabling the animator leaves the refinery on its fail pose.
                refineryanim.enabled = false;
            }
            else
            {
                // Wrong pick: the picked cells fade, and count becomes rows × columns picked.
                int count = 0;
                int count2 = 0;
                for(int i = 1; i <= verdrag.draganswer; i++)
                {
                    for(int u = 1; u <= hordrag.draganswer; u++)
                    {
                        TweenPosition tempobj = CubeArray[u - 1, i - 1].GetComponentInChildren<TweenPosition>();
                        TweenAlpha.Begin(tempobj.gameObject, 0.5f, 1, 0);
                        count++;
                    }
                }
                // Too many cells: the extra ones get the extra-mineral sprite, scanning from the
                // last picked row backwards; for a 3-row × 2-column pick and answer numerator 4,
                // the two cells of row 3 are marked.
                if(count > correcttop)
                {
                    count = count - Mathf.CeilToInt(correcttop);
                    for (int i = verdrag.draganswer; i > 0; i--)
                    {
                        for (int u = hordrag.draganswer; u > 0; u--)
                        {
                            if(count2 < count)
                            {
                                TweenPosition tempobj = CubeArray[u - 1, i - 1].GetComponentInChildren<TweenPosition>();
                                tempobj.GetComponent<UI2DSprite>().sprite2D = extramineral;
                                count2++;
                            }
                        }
                    }
                    Debug.Log(count);
                    Debug.Log(count2);
                }
                else if(count < correcttop)
                {
                    split = _currentQuestion.question_param_1.Split('/');
                    int top1 = int.Parse(split[0]);
                    split = _currentQuestion.question_param_2.Split('/');
                    // The column count comes from the first digit of the second fraction's
                    // numerator.
                    int top2 = int.Parse(split[0][0].ToString());
                    for (int i = 1; i <= top1 ; i++)
                    {
                        for (int u = 1; u <= top2; u++)
                        {
                            var tempobj = CubeArray[u - 1, i - 1].GetComponentInChildren<TweenPosition>();
                            // These cubes join goodcube and are destroyed with it in the next
                            // InitializeQuestion.
                            goodcube.Add(tempobj);

                            TweenAlpha.Begin(tempobj.gameObject, 0.5f, 1, 0);
                            tempobj.GetComponent<UI2DSprite>().sprite2D = breakmineral;
                            tempobj.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                        }
                    }
                    for (int i = 1; i <= verdrag.draganswer; i++)
                    {
                        for (int u = 1; u <= hordrag.draganswer; u++)
                        {
                            var tempobj = CubeArray[u - 1, i - 1].GetComponentInChildren<TweenPosition>();
                            tempobj.GetComponent<UI2DSprite>().sprite2D = normalmineral;
                            tempobj.transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                }
                yield return new WaitForSeconds(2.5f);
                pickaxemathling.Play("GeneralLose",0,0);
                hammermathling.Play("Worker_Wrong 1", 0, 0);

            }
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            
            ShowWrong();
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            // The player's answer is recorded in improper form: whole 1, numerator 1, denominator
            // 3 becomes "4/3".
            userAnswer.answer = (int.Parse(answerwhole.text) * int.Parse(answerdenom.text) + int.Parse(answernumer.text)).ToString() + "/" + answerdenom.text; ;
            AddUserAnswerIntoList(userAnswer);
            cqwhole.text = qwhole.text;
            
            cqdenom1.text = qdenom1.text;
            cqdenom2.text = qdenom2.text;
            cqnumer1.text = qnumer1.text;
            cqnumer2.text = qnumer2.text;
            canswerwhole.text = "0";
            // Turns the correct answer into a mixed number by repeated subtraction while the
            // numerator exceeds the denominator: 11/4 becomes 7/4 with whole 1, then 3/4 with
            // whole 2.
            for (int x = int.Parse(canswernumer.text); x > int.Parse(canswerdenom.text); x -= int.Parse(canswerdenom.text))
            {
                
                    canswernumer.text = (int.Parse(canswernumer.text) - int.Parse(canswerdenom.text)).ToString();
                    canswerwhole.text = (int.Parse(canswerwhole.text) + 1).ToString();
            }
                yield return new WaitForSeconds(1.45f);

                // The panel slides in from x 2000 to 0, stays for 2 seconds, slides out to −2000
                // and is hidden.
                correctAnsDisplay.panel.gameObject.SetActive(true);
                correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
                correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
                correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
                correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
                yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

                yield return new WaitForSeconds(2f);
                correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
                correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);

                correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
                correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
                yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

                correctAnsDisplay.panel.gameObject.SetActive(false);
                



            }

        yield return new WaitForSeconds(0.5f);
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits until the feedback controller finishes its animation, checking
            // once per frame.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        UpdateCurrentQuestionInProgressBar(isAnswerCorrect);

        // Only normal mode ends or advances here; in adaptive mode this coroutine neither ends the
        // game nor calls NextQuestion.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());
            // In accuracy mode one wrong answer resets the correct count and ends the game.
            if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {                
                NextQuestion();                
            }
        }
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        // Waiting one frame first lets the submit click finish before the collider is turned off.
        yield return null;
        secondsubmitcollider.enabled = false;
        ResponseQuestion_P312 _currentQuestion = GetCurrentQuestion();
        split = _currentQuestion.answer.Split('/');
        float correcttop = 0;
        float correctbot = 0;
        if (split[0].Length == 2)
        {
            correcttop = int.Parse(split[0][0].ToString() + split[0][1].ToString());

        }
        else
        {
            correcttop = int.Parse(split[0][0].ToString());
        }
        if (split[1].Length == 2)
        {
            correctbot = int.Parse(split[1][0].ToString() + split[1][1].ToString());
        }
        else
        {
            correctbot = int.Parse(split[1][0].ToString());
        }
        // No denominator substitution happens here, so a "0" denominator makes the float quotient
        // infinite or NaN and counts as wrong.
        float answertop = int.Parse(answerwhole.text) * int.Parse(answerdenom.text);
        answertop += int.Parse(answernumer.text);
        float correct = correcttop / correctbot;
        float userans = answertop / int.Parse(answerdenom.text);
        if (userans == correct)
        {
            isAnswerCorrect = true;
            // On a right answer every picked cube falls and is hidden, not just the
            // answer-numerator count.
            foreach(TweenPosition tweenpos in goodcube)
            {
                TweenPosition.Begin(tweenpos.gameObject, UnityEngine.Random.Range(0.5f, 0.7f), new Vector3((float)UnityEngine.Random.Range(-135, 100), -402, 0));
            }
                
            yield return new WaitForSeconds(0.7f);
            foreach (TweenPosition tweenpos in goodcube)
            {
                tweenpos.gameObject.SetActive(false);
            }
        }
        if (isAnswerCorrect == true && !wrong1)
        {

            for (int i = 0; i < answertop; i++)
            {
                TweenPosition.Begin(goodcube[i].gameObject, UnityEngine.Random.Range(0.5f, 0.7f), new Vector3((float)UnityEngine.Random.Range(-135, 100), -389, 0));
                

            }

        }
        else if (!wrong1)
        {

            answertop = UnityEngine.Random.Range(1, Mathf.CeilToInt(correcttop) + 1);
            Debug.Log(answertop);
            for (int i = 0; i < answertop; i++)
            {

                TweenPosition.Begin(goodcube[i].gameObject, UnityEngine.Random.Range(0.5f, 0.7f), new Vector3((float)UnityEngine.Random.Range(-135, 100), -389, 0));

            }
        }

        yield return new WaitForSeconds(0.7f);
        for (int i = 0; i < answertop; i++)
            goodcube[i].gameObject.SetActive(false);
        if (isAnswerCorrect)
        {
            refineryanim.Play("RefinerySuccess", 0, 0);
            yield return new WaitForSeconds(1.5f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            // The correct count isn't increased in the tutorial, so the score shown doesn't
            // change.
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            // Toggling the transition object replays its screen transition.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            NextQuestion();
            // Asking for step 8 either shows that overlay or, if the list is shorter, starts the
            // real game through GoToNextTutorialStep.
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        else
        {
            // At tutorial step 5 the same step is shown again, which moves the index to 6.
            if (tutorialIndex == 5)
            {
                tutorialIndex = 5;
                GoToNextTutorialStep();
            }
            // Right pick, wrong answer: the answer labels are overwritten with the correct
            // fraction in red, and the alpha tweens fade them.
            if (!wrong1)
            {
                refineryanim.Play("RefineryFail", 0, 0);
                yield return new WaitForSeconds(1.2f);

                split = _currentQuestion.answer.Split('/');
                if (split[0].Length == 2)
                {
                    answernumer.text = split[0][0].ToString() + split[0][1].ToString();
                }
                else
                {
                    answernumer.text = split[0][0].ToString();
                }
                if (split[1].Length == 2)
                {
                    answerdenom.text = split[1][0].ToString() + split[1][1].ToString();
                }
                else
                {
                    answerdenom.text = split[1][0].ToString();
                }
                refineryanim.enabled = false;
                answerwhole.text = "0";
                answernumer.color = new Vector4(1, 0, 0, 1);
                answerdenom.color = new Vector4(1, 0, 0, 1);
                answerwhole.color = new Vector4(1, 0, 0, 1);
                twalpha1.ResetToBeginning();
                twalpha1.enabled = true;
                twalpha2.ResetToBeginning();
                twalpha2.enabled = true;
                twalpha3.ResetToBeginning();
                twalpha3.enabled = true;
            }
            else
            {
                // Wrong pick: marks extra or missing cells the same way as
                // RunAnimationOfSubmittingAnswer does.
                int count = 0;
                int count2 = 0;
                for (int i = 1; i <= verdrag.draganswer; i++)
                {
                    for (int u = 1; u <= hordrag.draganswer; u++)
                    {
                        TweenPosition tempobj = CubeArray[u - 1, i - 1].GetComponentInChildren<TweenPosition>();
                        TweenAlpha.Begin(tempobj.gameObject, 0.5f, 1, 0);
                        count++;
                    }
                }
                if (count > correcttop)
                {
                    count = count - Mathf.CeilToInt(correcttop);
                    for (int i = verdrag.draganswer; i > 0; i--)
                    {
                        for (int u = hordrag.draganswer; u > 0; u--)
                        {
                            
                            if (count2 < count)
                            {
                                TweenPosition tempobj = CubeArray[u - 1, i - 1].GetComponentInChildren<TweenPosition>();
                                tempobj.GetComponent<UI2DSprite>().sprite2D = extramineral;
                                count2++;
                            }
                        }
                    }
                    Debug.Log(count);
                    Debug.Log(count2);
                }
                else if (count < correcttop)
                {
                    split = _currentQuestion.question_param_1.Split('/');
                    // The row count comes from the first digit of the first fraction's numerator.
                    int top1 = int.Parse(split[0][0].ToString());
                    split = _currentQuestion.question_param_2.Split('/');
                    int top2 = int.Parse(split[0][0].ToString());
                    for (int i = 1; i <= top1; i++)
                    {
                        for (int u = 1; u <= top2; u++)
                        {
                            TweenPosition tempobj = CubeArray[u - 1, i - 1].GetComponentInChildren<TweenPosition>();
                            goodcube.Add(tempobj);
                            TweenAlpha.Begin(tempobj.gameObject, 0.5f, 1, 0);
                            tempobj.GetComponent<UI2DSprite>().sprite2D = breakmineral;
                            tempobj.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                        }
                    }
                    for (int i = 1; i <= verdrag.draganswer; i++)
                    {
                        for (int u = 1; u <= hordrag.draganswer; u++)
                        {
                            TweenPosition tempobj = CubeArray[u - 1, i - 1].GetComponentInChildren<TweenPosition>();
                            tempobj.GetComponent<UI2DSprite>().sprite2D = normalmineral;
                            tempobj.transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                }
                yield return new WaitForSeconds(2.5f);
            }
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            ShowWrong();
           
            yield return new WaitForSeconds(3f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            // After the retry transition, step 5 is shown and tutorialIndex is reset to 0;
            // playedtutorial is set and the same fixed question is rebuilt.
            tutorialIndex = 5;
            GoToNextTutorialStep();
            tutorialIndex = 0;
            playedtutorial = true;
            RunNextQuestionAnimation();
            
        }
    }
    IEnumerator RunAnimationOfShowingNextQuestion() { yield return null; }

    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject gameObject in tutorialStepObjectList)
            {
                gameObject.SetActive(false);
                highlight1.gameObject.SetActive(false);
                highlight2.gameObject.SetActive(false);
                highlight3.gameObject.SetActive(false);
                highlight4.gameObject.SetActive(false);
                highlight5.gameObject.SetActive(false);
                highlight6.gameObject.SetActive(false);
            }
            // An index past the last step ends the tutorial: the success overlay shows, the game
            // starts and a real question is built.
            if (tutorialIndex < tutorialStepObjectList.Count)
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            else
            {
                Debug.Log(tutorialIndex+"gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            } 
            tutorialIndex++;
        }
        
    }
}
