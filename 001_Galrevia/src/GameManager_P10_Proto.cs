/*
 * Runs a place-value counting round: each question spawns a number of cells of one unit type,
 * cells and the removal bars call CollectPoint to change a running point total, and that total
 * drives the hundreds, tens and ones slot displays and labels. The overrides load questions from
 * JSON, either as a flat list or grouped by difficulty for adaptive learning. InitializeQuestion,
 * RepeatQuestion and the reset coroutine each call ResetAll before spawning again.
 * isCellRemovalBarEnabled and the button states are switched off while animations run. On submit
 * the total is compared as a string with the question's answer, and a wrong answer shows a panel
 * that builds the correct value digit by digit.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;

public class GameManager_P10_Proto : GameManager_ZapZapMath
{
    /// <summary>
    /// Deserialized response. Normal mode indexes data.questions; adaptive mode searches
    /// data.all_questions by difficulty string.
    /// </summary>
    private JsonResponse_P10_New questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions and indexed by the current question index when useDummyData
    /// is set.
    /// </summary>
    private List<ResponseQuestion_P10_New> dummyQuestionList;

    [Header("GameManager_P10_Proto")]

    public CorrectAnswerDisplay correctAnsDisplay;
    private GameObject corr_Panel;
    private Transform anim_Parent;

    /// <summary>
    /// Rows of the correct-answer panel, filled in OnStart from the first child of
    /// animStuff_Parent. Row j stands for the 10^j place, so index 0 is ones, matching the labels
    /// set in RunAnimationOfSubmittingAnswer.
    /// </summary>
    private List<Transform> list_CellParents = new List<Transform>();
    /// <summary>
    /// Labels from the second child of animStuff_Parent, index-aligned with list_CellParents.
    /// </summary>
    private List<UILabel> list_Labels = new List<UILabel>();

    private UILabel corr_Label;
    private TweenPosition ui_TweenPos;

    /// <summary>
    /// When set and the unit type is Hundred, only the first spawned hundred cell is breakable and
    /// the rest are Hundred_Unbreakable.
    /// </summary>
    public bool hasUnbreakableHundredCells;

    public UILabel lblQuestion;

    public GameObject slotCellForHundred;
    public GameObject slotCellForTen;
    public GameObject slotCellForOne;

    /// <summary>
    /// Anchors for the slot displays. SetUpGame creates one slot cell per anchor, so these lengths
    /// cap how many of each place can be shown.
    /// </summary>
    public Transform[] scoreForHundred;
    public Transform[] scoreForTen;
    public Transform[] scoreForOne;

    public UILabel lblHundred;
    public UILabel lblTen;
    public UILabel lblOne;

    public UILabel lblTotal;

    public Animator barUiForHundred;
    public Animator barUiForTen;
    public Animator barUiForOne;

    public UIButton resetButton;
    public UIButton submitButton;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    private int tutorialIndex;

    /// <summary>
    /// Gates the three ClickToRemove handlers. It is cleared whenever an animation, submit or reset
    /// is in progress.
    /// </summary>
    private bool isCellRemovalBarEnabled = true;

    /// <summary>
    /// Running total. It is zeroed in ResetAll and compared as text with the answer on submit.
    /// </summary>
    private int userPoints;

    /// <summary>
    /// Stops a second reset from starting. It is cleared at the end of RunAnimationOfResetting and
    /// RepeatQuestion_IEnum.
    /// </summary>
    private bool isResetting;

    /// <summary>
    /// Set from option_type and option_generate in InitializeQuestion. SpawnInitialUnits reuses
    /// them on reset and repeat.
    /// </summary>
    private P10_CellController_Proto.CellType unitsType;
    private int unitsToBeGeneratedInitially;
    /// <summary>
    /// Cells register here through AddCellController. ResetAll returns every listed cell to the
    /// pool and replaces the list.
    /// </summary>
    private List<P10_CellController_Proto> cellControllerList;

    public List<GameObject> hundredSlotCellList;
    public List<GameObject> tenSlotCellList;
    public List<GameObject> oneSlotCellList;

    /// <summary>
    /// Place digits derived from userPoints in RunCollectingPoint. They decide how many slot cells
    /// of each place are visible.
    /// </summary>
    private int currentHundreds;
    private int currentTens;
    private int currentOnes;

    /// <summary>
    /// Used as a stack. AddHundredCellBreakingStatus pushes an entry, and each -100 removal pops
    /// the last one to choose whether the respawned hundred is breakable.
    /// </summary>
    private List<bool> hundredCellBreakingStatusList;

    public AudioClip breakingAudioClip;
    public AudioClip collectedAudioClip;
    public AudioClip okButtonClickingAudioClip;
    public AudioClip resetButtonClickingAudioClip;

    /// <summary>
    /// Prevents the intro or question voice-over from being started again by button clicks while
    /// one is playing.
    /// </summary>
    private bool isPlayingQuestionAudio;
    public QuestionAudioListScript questionAudioListScript;
    public AudioClip questionAudioClip;

    /// <summary>
    /// True from OnStart until RunIntroAudio first runs, so the intro plays once.
    /// </summary>
    private bool isIntro;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;

    /// <summary>
    /// Assigned only inside the planetID "501" branch of InitializeQuestion, and only for
    /// difficulties 1 to 5; otherwise it keeps its previous value.
    /// </summary>
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    public Transform cellContainer;
    
    /// <summary>
    /// Passed to every spawned cell by SpawnUnit.
    /// </summary>
    public Camera inputCamera;
    public Transform bottomLine;

    /// <summary>
    /// Update's pulse timer. duration grows only while the submit button is enabled and is compared
    /// with delay.
    /// </summary>
    private float duration = 0;
    private float delay;

    /// <summary>
    /// In adaptive mode this also hands the data to the manager when online and reports the
    /// question count per difficulty. For example, groups "1" with 5 questions and "2" with 3
    /// questions give {1:5, 2:3}. Difficulty strings must parse as integers, and a repeated
    /// difficulty would make Dictionary.Add throw.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P10_New>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalOfDifficultyQuestions = new Dictionary<int, int>();

            int difficultyQuestionsCount = questionData.data.all_questions.Count;
            for (int i = 0; i < difficultyQuestionsCount; i++)
            {
                totalOfDifficultyQuestions.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalOfDifficultyQuestions);
        }
    }

    /// <summary>
    /// Linear search returning the question list of the first group whose difficulty string matches
    /// exactly, or null if none matches.
    /// </summary>
    private List<ResponseQuestion_P10_New> GetQuestions(string difficulty)
    {
        int questionsCount = questionData.data.all_questions.Count;
        for (int i = 0; i < questionsCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Outside the tutorial, picks by question index in normal mode, by adaptive difficulty and
    /// index in adaptive mode, or from the dummy list. The tutorial, or a mode that is neither
    /// normal nor adaptive, gets a fixed question: ten "one" cells with answer "1".
    /// </summary>
    protected ResponseQuestion_P10_New GetCurrentQuestion()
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
                    int difficultyIndex = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The level is matched as text, so level 3 needs a group whose difficulty is
                    // exactly "3".
                    List<ResponseQuestion_P10_New> questions = GetQuestions(difficultyIndex.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return new ResponseQuestion_P10_New() { id = "1", question = "1", answer = "1", difficulty = "1", option_type = "one", option_generate = "10" };
    }

    /// <summary>
    /// Caches the correct-answer panel parts and hides the panel before any question is shown.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();

        VoiceOverAssetBundleManager.Instance.Initialize();

        isIntro = true;
        // The integer Random.Range excludes its upper bound, so this yields 3 or 4, giving a first
        // pulse delay of 0.3 or 0.4 seconds.
        delay = Random.Range(3, 5) / 10f;

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        corr_Panel = correctAnsDisplay.panel.gameObject;
        anim_Parent = correctAnsDisplay.animStuff_Parent;

        corr_Label = correctAnsDisplay.q_Label.GetComponent<UILabel>();
        ui_TweenPos = correctAnsDisplay.UI.GetComponent<TweenPosition>();

        corr_Panel.SetActive(false);

        //Split images names and reference to labels and child list
        foreach (Transform t in anim_Parent.GetChild(0))
        {
            list_CellParents.Add(t);
        }
        foreach (Transform t in anim_Parent.GetChild(1))
        {
            list_Labels.Add(t.GetComponent<UILabel>());
        }
    }

    /// <summary>
    /// Slot cells and cellControllerList must exist before ResetAll runs, because ResetAll iterates
    /// them to clear cells and hide all slots.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }

        isCellRemovalBarEnabled = false;

        resetButton.isEnabled = submitButton.isEnabled = false;

        cellControllerList = new List<P10_CellController_Proto>();

        hundredSlotCellList = new List<GameObject>();

        for (int i = 0; i < scoreForHundred.Length; i++)
        {
            GameObject hundredSlotCellObj = Instantiate(slotCellForHundred);
            hundredSlotCellObj.transform.SetParent(scoreForHundred[i], false);
            hundredSlotCellList.Add(hundredSlotCellObj);
        }

        tenSlotCellList = new List<GameObject>();

        for (int i = 0; i < scoreForTen.Length; i++)
        {
            GameObject tenSlotCellObj = Instantiate(slotCellForTen);
            tenSlotCellObj.transform.SetParent(scoreForTen[i], false);
            tenSlotCellList.Add(tenSlotCellObj);
        }

        oneSlotCellList = new List<GameObject>();

        for (int i = 0; i < scoreForOne.Length; i++)
        {
            GameObject oneSlotCellObj = Instantiate(slotCellForOne);
            oneSlotCellObj.transform.SetParent(scoreForOne[i], false);
            oneSlotCellList.Add(oneSlotCellObj);
        }

        ResetAll();

        // Controls start disabled and are enabled only once InitializeQuestion has spawned cells.
        StartCoroutine(DelayToDisableButtons());
    }

    /// <summary>
    /// Waits one frame and disables the controls again, so they stay off even if they were enabled
    /// during the setup frame.
    /// </summary>
    private IEnumerator DelayToDisableButtons()
    {
        yield return null;

        isCellRemovalBarEnabled = false;

        resetButton.isEnabled = submitButton.isEnabled = false;
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    protected override void OnGameReady()
    {
        base.OnGameReady();

        if (showHintButton && GameSetting.IsNormalGameMode())
        {
            UiManager_ZapZapMath.Instance.ShowHintAnimation();
        }
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Order matters: ResetAll clears the previous cells and totals, the question sets the unit
    /// type and count, the cells are spawned, and only then are the controls enabled. An
    /// unrecognised option_type falls back to Hundred. option_generate must be integer text.
    /// </summary>
    protected override void InitializeQuestion()
    {
        gameVoiceOverHandler.EnableAudioSource();

        ResetAll();

        ResponseQuestion_P10_New currentQuestion = GetCurrentQuestion();

        print("initialQuestion");

        lblQuestion.text = currentQuestion.question;

        unitsToBeGeneratedInitially = int.Parse(currentQuestion.option_generate);
        print("unitsToBeGeneratedInitially : " + unitsToBeGeneratedInitially);
        string _optionType = currentQuestion.option_type;
        print("_optionType : " + _optionType);
        switch (_optionType)
        {
            case "one":
                unitsType = P10_CellController_Proto.CellType.One;
                break;
            case "ten":
                unitsType = P10_CellController_Proto.CellType.Ten;
                break;
            case "hundred":
                unitsType = P10_CellController_Proto.CellType.Hundred;
                break;
            case "thousand":
                unitsType = P10_CellController_Proto.CellType.Thousand;
                break;
            default:
                unitsType = P10_CellController_Proto.CellType.Hundred;
                break;
        }

        print("initialQuestion");

        SpawnInitialUnits();

        isCellRemovalBarEnabled = true;

        resetButton.isEnabled = submitButton.isEnabled = true;

        // Voice-over is looked up by the question text with spaces removed, for example "3 + 4"
        // becomes "3+4". Difficulties 1 and 2 look it up in the number handler; 3 to 5 use the
        // game handler.
        if (planetID == "501")
        {
            string _questionNoSpaces = currentQuestion.question.Replace(" ", string.Empty);

            if (currentQuestion.difficulty == "1" || currentQuestion.difficulty == "2")
            {
                questionAudioClipData = numberVoiceOverHandler.GetVoiceOverDataByContext(_questionNoSpaces);
            }
            else if (currentQuestion.difficulty == "3" || currentQuestion.difficulty == "4" || currentQuestion.difficulty == "5")
            {
                questionAudioClipData = gameVoiceOverHandler.GetVoiceOverDataByContext(_questionNoSpaces);
            }

            // The first question plays the intro, which then chains into the question audio; later
            // questions play only the question audio.
            if (isIntro)
            {
                StartCoroutine(RunIntroAudio());
            }
            else
            {
                StartCoroutine(RunQuestionAudio());
            }
        }

        // The adaptive manager is told only after the cells are spawned and the controls are
        // enabled.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    protected void RepeatQuestion()
    {
        StartCoroutine(RepeatQuestion_IEnum());
    }

    /// <summary>
    /// Rebuilds the current question with the unit type and count from the last InitializeQuestion,
    /// without re-reading option_type. Timing matches RunAnimationOfResetting: 0.1 s before
    /// spawning and 1 s before the controls return. It also clears isResetting.
    /// </summary>
    private IEnumerator RepeatQuestion_IEnum()
    {
        gameVoiceOverHandler.EnableAudioSource();

        ResetAll();

        ResponseQuestion_P10_New _currentQuestion = GetCurrentQuestion();

        lblQuestion.text = _currentQuestion.question;

        yield return new WaitForSeconds(0.1f);

        SpawnInitialUnits();

        yield return new WaitForSeconds(1f);

        isResetting = false;
        
        isCellRemovalBarEnabled = true;

        resetButton.isEnabled = submitButton.isEnabled = true;

        if (isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }
        else
        {
            StartCoroutine(RunQuestionAudio());
        }
    }

    public void OnClickIntroAudio()
    {
        // The intro can be replayed by click only on question index 0, and only while isIntro is
        // still true.
        if (!isPlayingQuestionAudio && GetCurrentQuestionIndex() == 0 && isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }
    }

    /// <summary>
    /// isIntro is cleared at once so the intro plays only one time. There is a 0.5 s lead and a 0.5
    /// s tail around the clip, then the question audio follows. StartCoroutine runs up to the first
    /// yield at once, so isPlayingQuestionAudio is set true again in the same frame.
    /// </summary>
    private IEnumerator RunIntroAudio()
    {
        isPlayingQuestionAudio = true;
        isIntro = false;

        yield return new WaitForSeconds(0.5f);

        float _clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("WelcomeToTheLaboratoryCanYouCountTheCells");

        yield return new WaitForSeconds(_clipLength + 0.5f);

        isPlayingQuestionAudio = false;

        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        if (!isPlayingQuestionAudio)
        {
            StartCoroutine(RunQuestionAudio());
        }
    }

    /// <summary>
    /// With no clip data the flag is cleared immediately, so the click handler can start this again
    /// at any time.
    /// </summary>
    private IEnumerator RunQuestionAudio()
    {
        isPlayingQuestionAudio = true;

        Debug.Log("GetCurrentQuestion().question = " + GetCurrentQuestion().question);

        if (questionAudioClipData != null)
        {
            float _clipLength = gameVoiceOverHandler.PlayVoiceOver(questionAudioClipData);
            yield return new WaitForSeconds(_clipLength + 0.25f);
        }

        isPlayingQuestionAudio = false;
    }

    /// <summary>
    /// The tutorial uses the fixed question from GetCurrentQuestion and then shows the first
    /// tutorial step.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();

        GoToNextTutorialStep();
    }

    protected override void ProceedToPlayingGame()
    {
        base.StartGame();
    }

    protected override void OnAnswerSubmitted()
    {

    }

    /// <summary>
    /// ClickToSubmit also starts these coroutines directly.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Two questions that differ only in id: ten "one" cells with answer "1".
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P10_New>();

        ResponseQuestion_P10_New _questionData = new ResponseQuestion_P10_New();
        _questionData.id = "1";
        _questionData.question = "1";
        _questionData.answer = "1";
        _questionData.difficulty = "1";
        _questionData.option_type = "one";
        _questionData.option_generate = "10";

        dummyQuestionList.Add(_questionData);
        

        _questionData = new ResponseQuestion_P10_New();
        _questionData.id = "2";
        _questionData.question = "1";
        _questionData.answer = "1";
        _questionData.difficulty = "1";
        _questionData.option_type = "one";
        _questionData.option_generate = "10";

        dummyQuestionList.Add(_questionData);
    }

    /// <summary>
    /// Every 0.3 to 0.4 seconds while submit is enabled, tries up to 20 random picks of a cell
    /// under a random spawner in cellContainer. The first active pick outside spawner index 3
    /// resets the timer and pulses that cell if it is ready and not already pulsing. If all 20
    /// picks miss, duration stays at or above delay, so the next frame tries again.
    /// </summary>
    void Update()
    {
        if (submitButton.isEnabled)
        {
            duration += Time.deltaTime;
        }
        else
        {
            duration = 0;
        }

        if (duration >= delay)
        {
            int breakCount = 0;
            bool breakCampaign = false;
            do
            {
                if (cellContainer.childCount > 0)
                {
                    int spawnerIndex = Random.Range(0, cellContainer.childCount);
                    Transform spawner = cellContainer.GetChild(spawnerIndex);

                    if (spawner.childCount > 0)
                    {
                        int cellIndex = Random.Range(0, spawner.childCount);
                        Transform spawnedCell = spawner.GetChild(cellIndex);
                        // A qualifying pick resets the timer even if the cell has no controller or
                        // is not ready to pulse.
                        if (spawnerIndex != 3 && spawnedCell.gameObject.activeSelf && spawner.childCount > 0 )
                        {
                            breakCampaign = true;
                            duration = 0;
                            delay = Random.Range(3, 5) / 10f;
                            P10_CellController_Proto cellController = spawnedCell.GetComponent<P10_CellController_Proto>();
                            if (cellController != null && cellController.GetIsReadyToPulse() && !cellController.GetIsPlayingPulseAnimation())
                            {
                                cellController.PlayPulseAnimation();
                            }
                        }
                    }

                    
                    
                }
                breakCount++;
            } while (!breakCampaign && breakCount < 20);
            
        }
    }

    /// <summary>
    /// Spawns num cells, each at a point from MathHelper.GetPointAtRandomAngleInCircle around the
    /// origin with 12. A count of zero or less spawns nothing.
    /// </summary>
    private void SpawnUnit(P10_CellController_Proto.CellType cellType, int num)
    {
        print("SpawnUnit");

        for (int i = 0; i < num; i++)
        {
            P10_CellController_Proto.Spawn(this, cellType, MathHelper.GetPointAtRandomAngleInCircle(Vector3.zero, 12), inputCamera, bottomLine);
        }
    }

    /// <summary>
    /// With unbreakable hundreds, option_generate 5 gives one breakable Hundred and four
    /// Hundred_Unbreakable cells. Other unit types always spawn the full count of that type.
    /// </summary>
    private void SpawnInitialUnits()
    {
        if (hasUnbreakableHundredCells)
        {
            if (unitsType == P10_CellController_Proto.CellType.Hundred)
            {
                SpawnUnit(P10_CellController_Proto.CellType.Hundred, 1);
                SpawnUnit(P10_CellController_Proto.CellType.Hundred_Unbreakable, unitsToBeGeneratedInitially - 1);
            }
            else
            {
                SpawnUnit(unitsType, unitsToBeGeneratedInitially);
            }
        }
        else
        {
            SpawnUnit(unitsType, unitsToBeGeneratedInitially);
        }
    }

    /// <summary>
    /// Positive values come from collected cells; the removal handlers pass -1, -10 or -100.
    /// </summary>
    public void CollectPoint(int pointCollected)
    {
        StartCoroutine(RunCollectingPoint(pointCollected));
    }
    
    /// <summary>
    /// Snapshots the old digits, updates the total, plays the carry or borrow animation on planet
    /// "501", recomputes the place digits, pulses the labels whose digit changed, syncs the slot
    /// visibility and labels, and finally respawns the unit type that was removed.
    /// </summary>
    private IEnumerator RunCollectingPoint(int pointCollected)
    {
        // Digits least significant first; the comparison loop below treats index 0 as ones.
        int[] _originalTotalInReverse = MathHelper.IntToIntArrayInReverse(userPoints);

        userPoints += pointCollected;
        print("userPoints : " + userPoints);

        if (planetID == "501")
        {
            isCellRemovalBarEnabled = false;

            resetButton.isEnabled = submitButton.isEnabled = false;

            // Carry from 9 to 10: all one slots appear, then fly and shrink into the first ten
            // slot over 0.2 s. They are then moved back to their anchors, hidden, and stripped of
            // their tween components.
            if (pointCollected == 1 && userPoints == 10)
            {                
                for (int i = 0; i < oneSlotCellList.Count; i++)
                {
                    oneSlotCellList[i].SetActive(true);
                }

                yield return new WaitForSeconds(0.3f);

                if (tenSlotCellList.Count > 0)
                {
                    Vector3 _tenSlotCellPos = tenSlotCellList[0].transform.position;

                    for (int i = 0; i < oneSlotCellList.Count; i++)
                    {
                        GameObject _oneSlotCellObj = oneSlotCellList[i];

                        TweenPosition.Begin(_oneSlotCellObj, 0.2f, _tenSlotCellPos, true);
                        TweenScale.Begin(_oneSlotCellObj, 0.2f, new Vector3(0, 0, 1));
                    }

                    yield return new WaitForSeconds(0.2f);

                    for (int i = 0; i < oneSlotCellList.Count; i++)
                    {
                        GameObject _oneSlotCellObj = oneSlotCellList[i];

                        if (i < scoreForOne.Length)
                        {
                            _oneSlotCellObj.transform.position = scoreForOne[i].transform.position;
                        }

                        _oneSlotCellObj.SetActive(false);

                        TweenPosition _tweenPos = _oneSlotCellObj.GetComponent<TweenPosition>();
                        if (_tweenPos != null)
                        {
                            Destroy(_tweenPos);
                        }

                        TweenScale _tweenScale = _oneSlotCellObj.GetComponent<TweenScale>();
                        if (_tweenScale != null)
                        {
                            Destroy(_tweenScale);
                        }
                    }
                }
            }
            else if (pointCollected == -1 && userPoints == 9)
            {
                if (tenSlotCellList.Count > 0)
                {
                    tenSlotCellList[0].GetComponent<ScaleDownAndHide>().Run();
                }

                yield return new WaitForSeconds(0.2f);

                for (int i = 0; i < oneSlotCellList.Count; i++)
                {
                    GameObject _oneSlotCellObj = oneSlotCellList[i];

                    _oneSlotCellObj.SetActive(true);

                    if (tenSlotCellList.Count > 0)
                    {
                        _oneSlotCellObj.transform.position = tenSlotCellList[0].transform.position;
                        Vector3 _pos = Vector3.zero;
                        if (i < scoreForOne.Length)
                        {
                            _pos = scoreForOne[i].transform.position;
                        }

                        TweenPosition.Begin(_oneSlotCellObj, 0.2f, _pos, true);
                        TweenScale.Begin(_oneSlotCellObj, 0.2f, new Vector3(1, 1, 1));
                    }
                }

                yield return new WaitForSeconds(0.4f);

                GameObject _lastOneSlotCellObj = oneSlotCellList[oneSlotCellList.Count - 1];
                _lastOneSlotCellObj.GetComponent<ScaleDownAndHide>().Run();

                yield return new WaitForSeconds(0.2f);
            }

            // The controls are re-enabled after either branch, or at once when no carry or borrow
            // happened.
            isCellRemovalBarEnabled = true;

            resetButton.isEnabled = submitButton.isEnabled = true;
        }

        // Splits the total into place digits, for example 347 gives 3 hundreds, 4 tens and 7 ones.
        // At 1000 or more, hundreds is capped at 10, so 1234 gives 10, 3 and 4.
        int[] total = MathHelper.IntToIntArray(userPoints);
        currentHundreds = 0;
        currentTens = 0;
        currentOnes = 0;

        if (userPoints < 10)
        {
            currentOnes = total[0];
        }
        else if (userPoints >= 10 && userPoints < 100)
        {
            currentTens = total[0];
            currentOnes = total[1];
        }
        else if (userPoints >= 100 && userPoints < 1000)
        {
            currentHundreds = total[0];
            currentTens = total[1];
            currentOnes = total[2];
        }
        else if (userPoints >= 1000)
        {
            currentHundreds = 10;
            currentTens = total[2];
            currentOnes = total[3];
        }

        // Positions missing from either array are compared against zero. Going from 9 to 10
        // compares [9] with [0,1]: ones differ, and the new tens digit 1 is nonzero, so both the
        // ones and tens labels pulse. Places above hundreds are compared but never animated.
        int[] _totalInReverse = MathHelper.IntToIntArrayInReverse(userPoints);
        int _maxLength = 0;
        if (_totalInReverse.Length > _originalTotalInReverse.Length)
        {
            _maxLength = _totalInReverse.Length;
        }
        else
        {
            _maxLength = _originalTotalInReverse.Length;
        }

        for (int i = 0; i < _maxLength; i++)
        {
            bool _hasDifference = false;

            if (i < _originalTotalInReverse.Length && i < _totalInReverse.Length)
            {
                if (_originalTotalInReverse[i] != _totalInReverse[i])
                {
                    _hasDifference = true;
                }
            }
            else if (i >= _originalTotalInReverse.Length && i < _totalInReverse.Length)
            {
                if (_totalInReverse[i] != 0)
                {
                    _hasDifference = true;
                }
            }
            else if (i < _originalTotalInReverse.Length && i >= _totalInReverse.Length)
            {
                if (_originalTotalInReverse[i] != 0)
                {
                    _hasDifference = true;
                }
            }

            if (_hasDifference)
            {
                if (i == 0)
                {
                    if (lblOne != null)
                    {
                        lblOne.GetComponent<Animator>().Play("Label_Pulse", 0, 0);
                    }

                    barUiForOne.Play("UI_Shake", 0, 0);
                }
                else if (i == 1)
                {
                    if (lblTen != null)
                    {
                        lblTen.GetComponent<Animator>().Play("Label_Pulse", 0, 0);
                    }

                    barUiForTen.Play("UI_Shake", 0, 0);
                }
                else if (i == 2)
                {
                    if (lblHundred != null)
                    {
                        lblHundred.GetComponent<Animator>().Play("Label_Pulse", 0, 0);
                    }

                    barUiForHundred.Play("UI_Shake", 0, 0);
                }
            }
        }

        // Only gains play the sound here; removals already play it in their click handlers.
        if (pointCollected > 0)
        {
            PlayCollectedAudioClip();
        }

        // Slots beyond the new count shrink away through ScaleDownAndHide, and hidden slots within
        // the count are shown. A count above the slot total simply shows every slot.
        for (int i = 0; i < hundredSlotCellList.Count; i++)
        {
            GameObject hundredSlotCellObj = hundredSlotCellList[i];
            bool _shouldBeActive = i < currentHundreds ? true : false;
            if (hundredSlotCellObj.activeSelf && !_shouldBeActive)
            {
                hundredSlotCellObj.GetComponent<ScaleDownAndHide>().Run();
            }
            else if (!hundredSlotCellObj.activeSelf && _shouldBeActive)
            {
                hundredSlotCellObj.SetActive(true);
            }
        }

        for (int i = 0; i < tenSlotCellList.Count; i++)
        {
            GameObject tenSlotCellObj = tenSlotCellList[i];
            bool _shouldBeActive = i < currentTens ? true : false;

            if (tenSlotCellObj.activeSelf && !_shouldBeActive)
            {
                tenSlotCellObj.GetComponent<ScaleDownAndHide>().Run();
            }
            else if (!tenSlotCellObj.activeSelf && _shouldBeActive)
            {
                tenSlotCellObj.SetActive(true);
            }
        }

        for (int i = 0; i < oneSlotCellList.Count; i++)
        {
            GameObject oneSlotCellObj = oneSlotCellList[i];
            bool _shouldBeActive = i < currentOnes ? true : false;

            if (oneSlotCellObj.activeSelf && !_shouldBeActive)
            {
                oneSlotCellObj.GetComponent<ScaleDownAndHide>().Run();
            }
            else if (!oneSlotCellObj.activeSelf && _shouldBeActive)
            {
                oneSlotCellObj.SetActive(true);
            }
        }

        if (userPoints < 1000)
        {
            if (lblHundred != null)
            {
                lblHundred.text = currentHundreds.ToString();
            }
            if (lblTen != null)
            {
                lblTen.text = currentTens.ToString();
            }
            if (lblOne != null)
            {
                lblOne.text = currentOnes.ToString();
            }
        }
        else if (userPoints >= 1000)
        {
            if (lblHundred != null)
            {
                lblHundred.text = "10";
            }
            if (lblTen != null)
            {
                lblTen.text = "0";
            }
            if (lblOne != null)
            {
                lblOne.text = "0";
            }
        }

        if (lblTotal != null)
        {
            lblTotal.text = userPoints.ToString();
            lblTotal.GetComponent<Animator>().Play("Label_Pulse", 0, 0);
        }

        // A removed unit comes back as a fresh cell of the same place after 0.1 s. A removed
        // hundred pops the last breaking status to choose between breakable and unbreakable, and
        // relies on one status having been recorded for each hundred collected.
        if (pointCollected == -1)
        {
            yield return new WaitForSeconds(0.1f);

            SpawnUnit(P10_CellController_Proto.CellType.One, 1);
        }
        else if (pointCollected == -10)
        {
            yield return new WaitForSeconds(0.1f);

            SpawnUnit(P10_CellController_Proto.CellType.Ten, 1);
        }
        else if (pointCollected == -100)
        {
            yield return new WaitForSeconds(0.1f);

            int _lastIndex = hundredCellBreakingStatusList.Count - 1;
            bool _breakingStatus = hundredCellBreakingStatusList[_lastIndex];

            if (_breakingStatus)
            {
                SpawnUnit(P10_CellController_Proto.CellType.Hundred, 1);
            }
            else
            {
                SpawnUnit(P10_CellController_Proto.CellType.Hundred_Unbreakable, 1);
            }

            hundredCellBreakingStatusList.RemoveAt(_lastIndex);
        }
    }

    /// <summary>
    /// Pushes onto the stack that the -100 branch of RunCollectingPoint pops.
    /// </summary>
    public void AddHundredCellBreakingStatus(bool breakingStatus)
    {
        hundredCellBreakingStatusList.Add(breakingStatus);
    }

    public void AddCellController(P10_CellController_Proto cellController)
    {
        cellControllerList.Add(cellController);
    }

    /// <summary>
    /// Ignored while the bar is disabled or with fewer than 100 points. For example, 95 points
    /// allows removing a ten or a one but not a hundred.
    /// </summary>
    public void ClickToRemoveHundreds()
    {
        if (!isCellRemovalBarEnabled)
        {
            return;
        }

        if (userPoints >= 100)
        {
            PlayCollectedAudioClip();
            CollectPoint(-100);
        }
    }

    public void ClickToRemoveTens()
    {
        if (!isCellRemovalBarEnabled)
        {
            return;
        }

        if (userPoints >= 10)
        {
            PlayCollectedAudioClip();
            CollectPoint(-10);
        }
    }

    public void ClickToRemoveOnes()
    {
        if (!isCellRemovalBarEnabled)
        {
            return;
        }

        if (userPoints >= 1)
        {
            PlayCollectedAudioClip();
            CollectPoint(-1);
        }        
    }

    /// <summary>
    /// Voice-over and controls are shut off before judging. The tutorial path loops back to the
    /// same question on failure instead of recording an answer.
    /// </summary>
    public void ClickToSubmit()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(okButtonClickingAudioClip);

        gameVoiceOverHandler.DisableAudioSource();

        isCellRemovalBarEnabled = false;

        resetButton.isEnabled = submitButton.isEnabled = false;

        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }
        else
        {
            StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
        }
    }

    /// <summary>
    /// The sound plays only when a reset actually starts; repeated clicks during a reset do
    /// nothing.
    /// </summary>
    public void ClickToReset()
    {
        if (!isResetting)
        {
            isResetting = true;

            isCellRemovalBarEnabled = false;

            resetButton.isEnabled = submitButton.isEnabled = false;

            StartCoroutine(RunAnimationOfResetting());

            SoundManager_ZapZapMath.Instance.PlaySoundEffect(resetButtonClickingAudioClip);
        }
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Correctness is an exact string match, so 120 points matches answer "120" but not "0120".
    /// Normal mode waits 1.5 s; adaptive mode waits until the feedback animation ends. In adaptive
    /// mode this coroutine records the answer and stops without calling NextQuestion.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        ResponseQuestion_P10_New _currentQuestion = GetCurrentQuestion();
        string _userPointsString = userPoints.ToString();

        if (_userPointsString == _currentQuestion.answer)
        {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            userAnswer.correct = "0";

            ShowWrong();
        }

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        
        if (!isAnswerCorrect)
        {
            // Every row and label is hidden and reset first. Then, outside planet "501", a row is
            // shown for each nonzero digit counted from the ones end. Answer "305" shows the ones
            // row (5) and the hundreds row (3), so noOfActives is 2. Planet "501" always shows
            // only row 0.
            int strLength = _currentQuestion.answer.Length;
            int noOfActives = 0;
            corr_Label.text = lblQuestion.text;

            //Reset all states & values
            foreach (Transform item in list_CellParents)
            {
                item.gameObject.SetActive(false);
                foreach (Transform i in item)
                {
                    i.GetComponent<TweenScale>().ResetToBeginning();
                }
            }
            foreach (UILabel item in list_Labels)
            {
                item.text = "0";
                item.gameObject.SetActive(false);
            }

            if (planetID != "501")
            {
                //Set labels & cells
                for (int i = 0; i < strLength; i++)
                {
                    if (int.Parse(_currentQuestion.answer[strLength - 1 - i].ToString()) > 0)
                    {
                        list_Labels[i].gameObject.SetActive(true);
                        list_CellParents[i].gameObject.SetActive(true);
                        noOfActives++;
                    }
                }
            }
            else
            {
                list_Labels[0].gameObject.SetActive(true);
                list_CellParents[0].gameObject.SetActive(true);
                noOfActives = 1;
            }            

            // Calculate total height of the active rows
            float totalHeight = (noOfActives - 1) * 90;
            int offsetLabelCounter = 0;
            //Lay out active rows, skipping inactive ones
            for (int i = 0; i < list_CellParents.Count; i++)
            {
                if (list_CellParents[i].gameObject.activeSelf)
                {
                    list_CellParents[i].localPosition = new Vector2(list_CellParents[i].localPosition.x, -totalHeight / 2 + 90 * (i - offsetLabelCounter));
                }
                else
                {
                    offsetLabelCounter++;
                }
            }

            // The panel slides in from x 2000 to 0, and the pops start 0.25 s after the slide
            // ends.
            corr_Panel.SetActive(true);
            ui_TweenPos.from = new Vector3(2000, 0, 0);
            ui_TweenPos.to = Vector3.zero;
            ui_TweenPos.ResetToBeginning();
            ui_TweenPos.PlayForward();

            yield return new WaitForSeconds(ui_TweenPos.duration + 0.25f);

            //Pop cells one by one for each place value
            for (int i = 0; i < list_CellParents[0].childCount; i++)
            {
                bool hasPop = false;

                for (int j = 0; j < list_CellParents.Count; j++)
                {
                    if (strLength - 1 - j >= 0)
                    {
                        int first;

                        if (planetID != "501")
                        {
                            first = int.Parse(_currentQuestion.answer[strLength - 1 - j].ToString());
                        }
                        else
                        {
                            // On planet "501" the whole answer is the count, so answer "7" pops
                            // seven cells in row 0, labelled 1 to 7.
                            first = int.Parse(_currentQuestion.answer);
                        }
                        
                        if (first > 0 && i < first)
                        {
                            list_Labels[j].text = ((i + 1) * Mathf.Pow(10, j)).ToString();
                            list_CellParents[j].GetChild(i).GetComponent<TweenScale>().PlayForward();
                            hasPop = true;
                        }
                    }
                }

                if (!hasPop)
                {
                    break;
                }

                PlayCollectedAudioClip();

                yield return new WaitForSeconds(0.1f);
            }

            // The finished value stays up for 2 s, then the panel slides out to x -2000 and is
            // hidden.
            yield return new WaitForSeconds(2f);

            ui_TweenPos.from = Vector3.zero;
            ui_TweenPos.to = new Vector3(-2000, 0, 0);
            ui_TweenPos.ResetToBeginning();
            ui_TweenPos.PlayForward();

            yield return new WaitForSeconds(ui_TweenPos.duration);

            corr_Panel.SetActive(false);
        }

        // The board is cleared before the answer is recorded. The recorded answer keeps the point
        // string captured before ResetAll.
        lblQuestion.text = string.Empty;
        ResetAll();

        userAnswer.question_id = _currentQuestion.id;
        userAnswer.answer = _userPointsString;

        AddUserAnswerIntoList(userAnswer);

        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer ends the session and clears the correct count.
            // Otherwise play moves to the next question.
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

    /// <summary>
    /// The tutorial index interacts with GoToNextTutorialStep, which adds one after showing a step.
    /// With index 1 after the first step, a correct answer raises it to 2 and shows step 2. A wrong
    /// answer shows step 1, steps the index back to 1 and re-runs the question.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = userPoints.ToString() == GetCurrentQuestion().answer;

        yield return null;

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);

            yield return new WaitForSeconds(1f);

            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            tutorialIndex++;

            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            yield return new WaitForSeconds(0.5f);

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            GoToNextTutorialStep();
            tutorialIndex--;
            RunNextQuestionAnimation();
        }
    }

    /// <summary>
    /// Same timing as RepeatQuestion_IEnum, but without touching the question label or audio.
    /// </summary>
    private IEnumerator RunAnimationOfResetting()
    {
        ResetAll();

        yield return new WaitForSeconds(0.1f);

        SpawnInitialUnits();

        yield return new WaitForSeconds(1f);

        isResetting = false;
        isCellRemovalBarEnabled = true;

        resetButton.isEnabled = submitButton.isEnabled = true;
    }

    /// <summary>
    /// Each registered cell gets its Animator enabled, is set to Cell_Idle and to unit scale before
    /// going back to the pool, so reused cells start clean. Cells that never called
    /// AddCellController are not returned here.
    /// </summary>
    private void ResetAll()
    {
        if (cellControllerList.Count > 0)
        {
            for (int i = 0; i < cellControllerList.Count; i++)
            {
                cellControllerList[i].GetComponent<Animator>().enabled = true;
                P10_CellController_Proto cell = cellControllerList[i];
                cell.GetComponent<Animator>().Play("Cell_Idle");
                cell.transform.localScale = new Vector3(1, 1, 1);
                PoolingSystem.Instance.Destroy(cell.gameObject);
            }
        }

        cellControllerList = new List<P10_CellController_Proto>();

        userPoints = 0;
        currentHundreds = 0;
        currentTens = 0;
        currentOnes = 0;

        if (lblHundred != null)
        {
            lblHundred.text = "0";
        }
        if (lblTen != null)
        {
            lblTen.text = "0";
        }
        if (lblOne != null)
        {
            lblOne.text = "0";
        }
        if (lblTotal != null)
        {
            lblTotal.text = "0";
        }

        for (int i = 0; i < hundredSlotCellList.Count; i++)
        {
            hundredSlotCellList[i].SetActive(false);
        }
        for (int i = 0; i < tenSlotCellList.Count; i++)
        {
            tenSlotCellList[i].SetActive(false);
        }
        for (int i = 0; i < oneSlotCellList.Count; i++)
        {
            oneSlotCellList[i].SetActive(false);
        }

        hundredCellBreakingStatusList = new List<bool>();        
    }

    /// <summary>
    /// Hides all steps, then shows the step at tutorialIndex, or calls StartGame once the index
    /// passes the last step. The status is read after StartGame may have run: during the tutorial
    /// the index advances, otherwise it returns to 0.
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
            tutorialIndex++;
        }
        else
        {
            tutorialIndex = 0;
        }
    }

    public void PlayBreakingAudioClip()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(breakingAudioClip);
    }

    public void PlayCollectedAudioClip()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(collectedAudioClip);
    }

    /// <summary>
    /// Rewrites x, X and ÷ as operators, pads +, - and * with spaces, maps / and % to XPath div and
    /// mod, and evaluates number(...) against an empty document. For example, "12x3÷4" becomes "12
    /// * 3 div 4", which gives 9. Any exception returns 0.
    /// </summary>
    public double Evaluate(string expression)
    {
        if (expression.Contains("x"))
            expression = expression.Replace("x", "*");
        if (expression.Contains("x"))
            expression = expression.Replace("x", "*");
        if (expression.Contains("X"))
            expression = expression.Replace("X", "*");        
        if (expression.Contains("÷"))
            expression = expression.Replace("÷", "/");

        System.Xml.XPath.XPathDocument loader = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>"));
        System.Xml.XPath.XPathNavigator nav = loader.CreateNavigator();

        // Convert the expression to an XPath expression
        string expr2 = expression;
        expr2 = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(expr2, " ${1} ");
        expr2 = expr2.Replace("/", " div ").Replace("%", " mod ");

        try
        {
            return (double)nav.Evaluate("number(" + expr2 + ")");
        }
        catch
        {
            return 0;
        }
    }

    [System.Serializable]
    public class JsonResponse_P10_New : JsonResponse
    {
        public ResponseData_P10_New data { get; set; }
    }

    [System.Serializable]
    public class ResponseData_P10_New : ResponseData
    {
        /// <summary>
        /// Flat question list, indexed by the current question index in normal mode.
        /// </summary>
        public List<ResponseQuestion_P10_New> questions { get; set; }
        /// <summary>
        /// Question groups keyed by difficulty text; GetQuestions matches them against the adaptive
        /// level.
        /// </summary>
        public List<ResponseData_P10_New_Question> all_questions { get; set; }
    }

    [System.Serializable]
    public class ResponseData_P10_New_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P10_New> questions { get; set; }
    }

    [System.Serializable]
    public class ResponseQuestion_P10_New : ResponseQuestion
    {
        /// <summary>
        /// option_type is matched against "one", "ten", "hundred" or "thousand"; option_generate is
        /// integer text giving the number of cells to spawn.
        /// </summary>
        public string option_type { get; set; }
        public string option_generate { get; set; }
    }
}
