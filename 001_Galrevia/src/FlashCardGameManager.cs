/*
 * Runs a sequencing minigame: each question is a comma-separated string of four numbers, the four
 * option objects show those values at shuffled positions, and the player must tap them so that
 * every tap after the first is exactly one more than the previous one. InitializeQuestion resets
 * the per-question state (tapped-value list, chance count, lights, black cover, position shuffle)
 * and then loads either a built-in dummy question for the tutorial or a deserialized server
 * question for real play. Wrong taps go through LostChancesCoroutine, which spends one of three
 * chances. A full run or the loss of the last chance reaches OnAnswerSubmitted, which joins the
 * taps into an answer string and starts the tutorial or scoring coroutine. OnStart must run before
 * any question is set up because it caches the option scripts and their home positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class FlashCardGameManager : GameManager_ZapZapMath
{
    /// <summary>
    /// Nested types let JsonConvert map the payload's data.questions array onto typed question
    /// objects; the question type adds no fields of its own.
    /// </summary>
    public class JsonResponse_P128 : JsonResponse
    {
        public ResponseData_P128 data { get; set; }
    }

    public class ResponseData_P128 : ResponseData
    {
        public List<ResponseQuestion_P128> questions { get; set; }
    }

    public class ResponseQuestion_P128 : ResponseQuestion
    {
    }

    /// <summary>
    /// Filled only by DeserializeObjectFromJson; read by GetQuestionResponseData and, when
    /// useDummyData is false, by GetCurrentQuestion.
    /// </summary>
    private JsonResponse_P128 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions with five entries and read only when useDummyData is true,
    /// which SetUpDummyQuestion forces for the tutorial.
    /// </summary>
    private List<ResponseQuestion_P128> dummyQuestionList;
    /// <summary>
    /// Starts as an empty instance so it is non-null before the first question; SetUpDummyQuestion
    /// or SetUpRealQuestion replace it, and its id is later written into the submitted answer.
    /// </summary>
    private ResponseQuestion_P128 currentQuestionClass = new ResponseQuestion_P128();

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public List<GameObject> highlightObjectList = new List<GameObject>();

    private int tutorialIndex;

    /// <summary>
    /// These English strings are passed as keys to GameSetting.GetLocalizedString before being
    /// shown.
    /// </summary>
    private string storyTextArray = "Hello. We would like you to evaluate these gems CAREFULLY.";
    private string tutorialText1 = "Figure out what the numbers mean!";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    
    /// <summary>
    /// Derived in OnAnswerSubmitted from chanceAmount and read by both submit coroutines.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;
    public string userAnswerString;

    public int totalAnswer;
    public string userSubmitedAnswer;

    public string currentQuestionGemColorID;
    public int currentQuestionGemIndex;

    private ResponseQuestion_P128 dummyQuestion1 = new ResponseQuestion_P128();
    private ResponseQuestion_P128 dummyQuestion2 = new ResponseQuestion_P128();
    private ResponseQuestion_P128 dummyQuestion3 = new ResponseQuestion_P128();
    private ResponseQuestion_P128 dummyQuestion4 = new ResponseQuestion_P128();
    private ResponseQuestion_P128 dummyQuestion5 = new ResponseQuestion_P128();

    /// <summary>
    /// Index a in these option arrays is one option: optionScriptArray and optionPositionArray are
    /// filled from optionObjectArray in OnStart, so all three must keep four entries in the same
    /// order.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[4];
    /// <summary>
    /// Values tapped in the current attempt, in tap order; after the first, a value is appended
    /// only when it is one greater than the last entry.
    /// </summary>
    public List<string> userOptionValueList = new List<string>();

    private P22_OptionScript_343[] optionScriptArray = new P22_OptionScript_343[4];
    private Vector3[] optionPositionArray = new Vector3[4];
    /// <summary>
    /// A permutation of 0 to 3, rebuilt for each question; entry a is the cached position index
    /// used by option a.
    /// </summary>
    private int[] randomArrangementArray;

    /// <summary>
    /// Set to 3 per question and per tutorial retry; LostChancesCoroutine decrements it and uses 3
    /// - chanceAmount as the light index, so each light array needs at least three entries.
    /// </summary>
    public int chanceAmount;

    public GameObject[] chanceGreenLightObjectArray = new GameObject[3];
    public GameObject[] chanceRedLightObjectArray = new GameObject[3];

    /// <summary>
    /// Full-screen cover: snapped to scale one before a question, shrunk and hidden by the
    /// initializing coroutines, and tweened back to full scale after each scored answer.
    /// </summary>
    public GameObject blackCoverSpriteObject;

    public AudioSource sfxAudioSource;
    public AudioClip lostChanceAudio;
    public AudioClip clickedOptionAudio;

   protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Stores the whole response; individual questions are read later by index through
        // GetCurrentQuestion.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P128>(jsonString);
    }

   protected override ResponseData GetQuestionResponseData()
    { 
        return questionData.data;
    }

    /// <summary>
    /// Reads the same current index from either source; with dummy data the index must stay below
    /// five, the dummy list's size.
    /// </summary>
    protected ResponseQuestion_P128 GetCurrentQuestion()
    {
        if(!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex ()];
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex ()];
        }
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isCorrect = false;
        // The index is reset before it is copied, so currentQuestionId holds the first question's
        // index.
        ResetCurrentQuestionIndex ();

        currentQuestionId = GetCurrentQuestionIndex (); 

        // Caches each option's script and its scene-placed local position; SetUpQuestionDetail
        // later moves options among these cached positions, so this must happen before any
        // question is set up.
        for(int a = 0; a < optionObjectArray.Length; a++)
        {
            optionScriptArray [a] = optionObjectArray [a].GetComponent <P22_OptionScript_343> ();
            optionScriptArray [a].RegisterVariablesReference (); 
            optionPositionArray [a] = optionObjectArray [a].transform.localPosition; 
        }
        storyLabelClass.text = GameSetting.GetLocalizedString (storyTextArray); 
        continueGameLabelClass.text = GameSetting.GetLocalizedString (tutorialCorrectFeedbackString);

        // The cover starts fully visible and the tutorial overlay starts hidden; the initializing
        // coroutines reveal the board.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        OffAllInteractiveTutorialObjects ();
        OnOffButtons (false);
        GenerateDummyQuestions ();

        Debug.Log ("on start() now"); 
    }

    protected override void SetUpGame()
    {
    }

    protected override void OnJsonDataDeserialized()
    { 
    }

    /// <summary>
    /// Real play begins here; InitializeQuestion picks the real-question branch from the game
    /// status.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    { 
    }

    protected override void InitializeQuestion()
    {
        Debug.Log ("initialize question for state" + GetCurrentGameStatus ().ToString ());

        // The reset runs first so the fresh shuffle in randomArrangementArray is ready before
        // SetUpQuestionDetail places the options.
        ResetObjectsBeforeQuestion ();
        if(GetCurrentGameStatus () == GameStatus.TUTORIAL)
        {
            // The tutorial loads from the built-in dummy list, and useDummyData is forced to true
            // inside SetUpDummyQuestion.
            SetUpDummyQuestion ();   
            StartCoroutine (RunAnimationOfInitializingTutorialQuestion ());
        }
        else if(GetCurrentGameStatus () == GameStatus.GAME_STARTED)
        {
            SetUpRealQuestion ();    
            StartCoroutine (RunAnimationOfInitializingQuestion ());
        }
        Debug.Log ("finish initialize question");
    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log ("proceed to game tutorial () now");
        InitializeQuestion(); 
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log ("proceed to play in game () now");
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        OnOffButtons (false);
        isCorrect = false;
        // isCorrect depends only on chanceAmount: true while any chance remains, false once
        // LostChancesCoroutine has spent the third one.
        if(chanceAmount!= 0)
        {
            isCorrect = true;
        }
        else
        {
            isCorrect = false;
        }

        // Reads index 0 without a check, so this must only run after at least one value has been
        // added. The submit paths through OnClickOption, LostChancesCoroutine and
        // OnClickSubmitButton guarantee that.
        userAnswerString = userOptionValueList [0];
        // Joins taps with a comma and a space, e.g. 4, 5, 6 and 7 tapped in order give "4, 5, 6,
        // 7".
        for(int a = 1; a < userOptionValueList.Count; a++)
        {
            userAnswerString += ", ";
            userAnswerString += userOptionValueList [a]; 
        }

        Debug.Log ("is correct: " + isCorrect.ToString ());
        Debug.Log ("user answer: " + userAnswerString);
        // Statuses other than GAME_STARTED and TUTORIAL start no coroutine after the answer string
        // is built.
        if (GetCurrentGameStatus () == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus () == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
        }
    }

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine (RunAnimationOfSubmittingAnswer ());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
    }

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log ("run next question animation");
        // Moves on through the same reset-and-setup path as the first question.
        InitializeQuestion ();  
    }

    protected override void GenerateDummyQuestions()
    {
        // Each of the five entries holds four consecutive numbers, and its difficulty string
        // selects the display style in SetUpQuestionDetail, so the tutorial's current index picks
        // both the values and the style.
        dummyQuestionList = new List<ResponseQuestion_P128> ();

        dummyQuestion1.id = "1";
        dummyQuestion1.question = "1,2,3,4";
        dummyQuestion1.difficulty = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.question = "11,12,13,14";
        dummyQuestion2.difficulty = "2";

        dummyQuestion3.id = "3";
        dummyQuestion3.question = "7,8,9,10";
        dummyQuestion3.difficulty = "3";

        dummyQuestion4.id = "4";
        dummyQuestion4.question = "17,18,19,20";
        dummyQuestion4.difficulty = "4";

        dummyQuestion5.id = "5";
        dummyQuestion5.question = "4,5,6,7";
        dummyQuestion5.difficulty = "5";

        dummyQuestionList.Add (dummyQuestion1);
        dummyQuestionList.Add (dummyQuestion2);
        dummyQuestionList.Add (dummyQuestion3);
        dummyQuestionList.Add (dummyQuestion4);
        dummyQuestionList.Add (dummyQuestion5);
    }

    private void Update()
    {

    }

    /// <summary>
    /// Hides every tutorial object and hands control to the base class's StartGame.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects ();
        ProceedToPlayingGame ();
    }

    public void OnClickTapAnywhereContainer()
    {
        // Acts only while tutorial step 0 is visible, so further taps after it switches to step 1
        // do nothing.
        if(tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString (tutorialText1);
            tutorialStepObjectList [0].SetActive (false);
            tutorialStepObjectList [1].SetActive (true);
            tapAnywhereContainer.SetActive (false);
            OnOffButtons (true); 
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log ("pressing submit button");
        // An empty list is ignored, which keeps OnAnswerSubmitted from reading index 0 of an empty
        // list; a partial run with at least one value can still be submitted.
        if (userOptionValueList.Count == 0)
        {
            return;
        }
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log ("pressing reset button");
        ResetQuestion ();
    }

    public void OnClickOption(GameObject in_optionObject, string in_optionValue)
    {
        // The click sound plays on each call, including taps that the checks below ignore once
        // four values are stored.
        sfxAudioSource.PlayOneShot (clickedOptionAudio);
        // The first tap is accepted whatever its value and fixes where the run starts.
        if(userOptionValueList.Count == 0)
        {
            userOptionValueList.Add (in_optionValue);
            in_optionObject.GetComponent <P22_OptionScript_343> ().SetIsSelected (true);
        }
        else if(userOptionValueList.Count < optionObjectArray.Length)
        { 
            // Both values must parse as integers. Example: with "7" and "8" stored, tapping "9"
            // gives 9 - 8 = 1 and is kept, while tapping "10" gives 2 and costs a chance.
            int tempLastValue = int.Parse (userOptionValueList [userOptionValueList.Count - 1]);
            int tempCurrentValue = int.Parse (in_optionValue);
            if ((tempCurrentValue - tempLastValue) == 1)
            {
                userOptionValueList.Add (in_optionValue);
                in_optionObject.GetComponent <P22_OptionScript_343> ().SetIsSelected (true);
                // The fourth accepted value completes the run and submits at once, without the
                // submit button.
                if (userOptionValueList.Count == optionObjectArray.Length)
                {
                    OnAnswerSubmitted ();
                }
            }
            else
            {
                // The wrong tap is not added here; LostChancesCoroutine decides whether to clear
                // the list or submit with that value.
                StartCoroutine (LostChancesCoroutine (in_optionValue));
            }
        }
    }

    private void SetUpDummyQuestion()
    {
        // useDummyData is read by GetCurrentQuestion, so it must be set before the lookup.
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion ();
        SetUpQuestionDetail ();
    }

    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion ();
        SetUpQuestionDetail ();
    }

    private void SetUpQuestionDetail()
    {
        Debug.Log ("current question: " + currentQuestionClass.question);

        // The question must split into exactly four parts: the debug line reads indices 0 to 3 and
        // the loops index four-entry arrays.
        string[] tempSplitedString = currentQuestionClass.question.Split (',');
        Debug.Log ("splited string: " + tempSplitedString [0] + ", " + tempSplitedString [1] + ", " + tempSplitedString [2] + ", " + tempSplitedString [3]);        

        // Difficulty is compared as a string: "1" shows objects, "2" and "3" show numbers, "4"
        // shows text, and "5" picks text or object for each option.
        if (currentQuestionClass.difficulty == "1")
        {
            for (int a = 0; a < tempSplitedString.Length; a++)
            {
                // Option a gets the a-th value but is placed at the cached position chosen by the
                // shuffle, so the on-screen order differs from the value order.
                optionScriptArray [a].SetUpOption (tempSplitedString [a], "object", optionPositionArray [randomArrangementArray [a]]); 
            }
        }
        else if (currentQuestionClass.difficulty == "2")
        {
            for (int a = 0; a < tempSplitedString.Length; a++)
            {
                optionScriptArray [a].SetUpOption (tempSplitedString [a], "number", optionPositionArray [randomArrangementArray [a]]); 
            }
        }
        else if (currentQuestionClass.difficulty == "3")
        {
            for (int a = 0; a < tempSplitedString.Length; a++)
            {
                optionScriptArray [a].SetUpOption (tempSplitedString [a], "number", optionPositionArray [randomArrangementArray [a]]); 
            }
        }
        else if (currentQuestionClass.difficulty == "4")
        {
            for (int a = 0; a < tempSplitedString.Length; a++)
            {
                optionScriptArray [a].SetUpOption (tempSplitedString [a], "text", optionPositionArray [randomArrangementArray [a]]); 
            }
        }
        else if (currentQuestionClass.difficulty == "5")
        {
            for (int a = 0; a < tempSplitedString.Length; a++)
            {
                // Integer Random.Range excludes its upper bound, giving 1 to 100; 1 to 50 shows
                // text and 51 to 100 shows an object, an even split.
                int tempRandomValue = UnityEngine.Random.Range (1, 101);
                if(tempRandomValue < 51)
                {
                    optionScriptArray [a].SetUpOption (tempSplitedString [a], "text", optionPositionArray [randomArrangementArray [a]]); 
                }
                else
                {
                    optionScriptArray [a].SetUpOption (tempSplitedString [a], "object", optionPositionArray [randomArrangementArray [a]]); 
                }
            }
        }
        else
        {
            // Any other difficulty only logs, so the options keep whatever the previous question
            // set.
            Debug.Log("error set up question detail: " + currentQuestionClass.difficulty);
        }
    }

    private void ResetObjectsBeforeQuestion()
    {
        // Unlike ResetQuestionForTutorial, this also reshuffles positions and restores the cover,
        // so it belongs before a new question rather than a retry.
        userAnswerString = string.Empty;
        userOptionValueList.Clear ();
        chanceAmount = 3;
        RandomizeOptionArrangement (); 

        // Green lights fully on and red lights off mark all three chances as available; the loop
        // length comes from the green array, so the red array must be at least as long.
        for (int a = 0; a < chanceGreenLightObjectArray.Length; a++)
        {
            chanceGreenLightObjectArray [a].GetComponent <UIWidget> ().alpha = 1f;
            chanceRedLightObjectArray [a].GetComponent <UIWidget> ().alpha = 0f;
        }

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void RandomizeOptionArrangement()
    {
        // Slots start at -1, a value Random.Range(0, 4) never returns, so an empty slot never
        // matches a drawn index.
        randomArrangementArray = new int[4] {
            -1,
            -1,
            -1,
            -1
        };

        int tempChekerIndex = 0;
        bool tempChecker = false;
        // Rejection sampling: draw 0 to 3 and store it in the next slot only if it is not already
        // present. Example: draws 2, 2, 0, 3, 0, 1 fill the array as [2, 0, 3, 1]. The loop ends
        // once all four slots hold distinct values.
        do 
        {
            tempChecker = false;
            int tempRandom = UnityEngine.Random.Range (0, randomArrangementArray.Length);
            for (int a = 0; a < randomArrangementArray.Length; a++)
            {
                if (tempRandom == randomArrangementArray [a])
                {
                    tempChecker = true;
                    break; 
                }
            }
            if (!tempChecker)
            {
                randomArrangementArray [tempChekerIndex] = tempRandom;
                tempChekerIndex ++;
            }
        }
        while(tempChekerIndex < randomArrangementArray.Length);
    }

    private void ResetQuestion()
    {
    }

    /// <summary>
    /// Runs after a wrong tutorial answer: it restores chances, lights and selections for a retry
    /// on the same question and layout, without reshuffling or covering the board.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        userOptionValueList.Clear ();
        chanceAmount = 3;
        for (int a = 0; a < chanceGreenLightObjectArray.Length; a++)
        {
            chanceGreenLightObjectArray [a].GetComponent <UIWidget> ().alpha = 1f;
            chanceRedLightObjectArray [a].GetComponent <UIWidget> ().alpha = 0f;
        }
        for (int a = 0; a < optionObjectArray.Length; a++)
        {
            optionScriptArray [a].SetIsSelected (false);
        }
        OnOffButtons (true);
    }

    /// <summary>
    /// Hides the tutorial parent, the tap prompt, each step object and each highlight; called at
    /// start and when leaving the tutorial.
    /// </summary>
    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive (false);
        tapAnywhereContainer.SetActive (false);
        foreach (GameObject tempObject in tutorialStepObjectList)
        {
            tempObject.SetActive (false);
        }
        foreach (GameObject tempObject in highlightObjectList)
        {
            tempObject.SetActive (false);
        }
    }

    /// <summary>
    /// Shows or hides all four option objects together.
    /// </summary>
    private void OnOffOptions(bool in_isOn)
    {
        if (in_isOn)
        {
            for (int a = 0; a < optionObjectArray.Length; a++)
            {
                optionObjectArray [a].SetActive (true);
            }
        }
        else
        {
            for (int a = 0; a < optionObjectArray.Length; a++)
            {
                optionObjectArray [a].SetActive (false);
            }
        }
    }

    private void OnOffButtons(bool in_isOn)
    {
    }

    /// <summary>
    /// Normal mode parses the player's stored difficulty string, adaptive mode asks
    /// AdaptiveLearningManager, and any other mode falls back to 1.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if(GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        if(GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }
        return 1;
    }

    #region COROUTINES

    private IEnumerator LostChancesCoroutine(string in_optionValue)
    {
        // Colliders are switched off first so no further tap is handled during the half-second
        // penalty animation.
        for (int a = 0; a < optionObjectArray.Length; a++)
        {
            optionScriptArray [a].OnOffOptionCollider (false);
        }

        // Maps chances to a light index: 3 left gives 0, 2 left gives 1, 1 left gives 2, so lights
        // go out from the first one onward.
        int tempIndex = 3 - chanceAmount;
        chanceAmount--;
        TweenAlpha.Begin (chanceGreenLightObjectArray[tempIndex], 0.3f, 0f, 0f).method = UITweener.Method.BounceIn;
        TweenAlpha.Begin (chanceRedLightObjectArray[tempIndex], 0.3f, 1f, 0f).method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot (lostChanceAudio);
        yield return new WaitForSeconds (0.5f);
        // On the last chance the failing tap is appended before submitting so the recorded answer
        // includes it; with chanceAmount now zero, OnAnswerSubmitted marks the answer wrong.
        if(chanceAmount == 0)
        {
            userOptionValueList.Add (in_optionValue);
            OnAnswerSubmitted ();
        }
        else
        {
            // With chances left, the attempt restarts: all options are deselected and the list
            // emptied, so the next tap is again a free first tap.
            for (int a = 0; a < optionObjectArray.Length; a++)
            {
                optionScriptArray [a].SetIsSelected (false);
            }
            userOptionValueList.Clear ();
        }
    }

    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log ("run animation of initializing tutorial question");
        // Shrinks the cover over 0.3 seconds and waits 0.5 seconds so the tween finishes before
        // the object is hidden.
        TweenScale.Begin (blackCoverSpriteObject, 0.3f, Vector3.zero); 
        yield return new WaitForSeconds (0.5f);
        blackCoverSpriteObject.SetActive(false);
        yield return new WaitForSeconds (1f);
        // The highlights, tutorial overlay and step 0 appear only after the board is uncovered.
        foreach (GameObject tempObject in highlightObjectList)
        {
            tempObject.SetActive (true);
        }
        tutorialMainParent.SetActive (true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString (tutorialText1);
        yield return new WaitForSeconds (0.5f);
        OnOffButtons (true);
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log ("run animation of submitting answer during tutorial"); 
        // A correct tutorial answer swaps step 0 for step 1; no answer is recorded or scored
        // during the tutorial.
        if (isCorrect)
        {
            yield return new WaitForSeconds (1f);
            GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
            yield return new WaitForSeconds (0.1f);
            tutorialStepObjectList [0].SetActive (false);
            tutorialStepObjectList [1].SetActive (true);
        }
        else
        {
            GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
            // The wrong-answer message stays up for about two seconds, spanning the reset, before
            // the hint text returns.
            tutorial1Label.text = GameSetting.GetLocalizedString (tutorialWrongFeedbackString);
            yield return new WaitForSeconds (1f);
            // The answer string, the tapped list and the chance count are reset here.
            ResetQuestionForTutorial ();
            yield return new WaitForSeconds (1f);
            tutorial1Label.text = GameSetting.GetLocalizedString (tutorialText1);
        }
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log ("run animation of initializing question");
        TweenScale.Begin (blackCoverSpriteObject, 0.3f, Vector3.zero); 
        yield return new WaitForSeconds (0.5f);
        blackCoverSpriteObject.SetActive(false);
        yield return new WaitForSeconds (0.1f);
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log ("run animation of submitting answer");

        // Filled over the coroutine with correctness, question id and answer string, then stored
        // at the end.
        JsonAnswer userAnswer = new JsonAnswer ();

        yield return new WaitForSeconds (0.3f);

        if (isCorrect)
        {
            Debug.Log ("correct");
            yield return new WaitForSeconds (1f);
            GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
            ShowCorrect ();
            yield return new WaitForSeconds (1.5f);
            // The correct count is raised only after the feedback delay, and before the score
            // below is computed from it.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar (true, string.Empty, string.Empty);
        }
        else
        {
            Debug.Log ("wrong");
            GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
            ShowWrong ();
            yield return new WaitForSeconds (2f);
            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar (false, string.Empty, string.Empty);
        }

        yield return new WaitForSeconds (1f);

        // The cover returns to full size before the next question, so the next reveal animation
        // starts from a covered board.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f)); 

        userAnswer.question_id = currentQuestionClass.id; 
        userAnswer.answer = userAnswerString;  
        AddUserAnswerIntoList (userAnswer); 
        // Score is the correct count times 1000, e.g. 3 correct answers give "3000"; it is set
        // before the reset below, so an accuracy-mode loss keeps this score.
        SetUserScore ((GetUserCorrectCount () * 1000).ToString ());

        yield return new WaitForSeconds (1f);
        // In accuracy mode a single wrong round resets the correct count and ends the game.
        // Every other case moves on to the next question.
        if (!(isCorrect) && (gameTypeID == GameSetting.GameTypeID.ACCURACY)) {
            ResetUserCorrectCount ();
            EndGame ();
        }
        else{
            NextQuestion ();  
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log ("go to next tutorial step");

    }

    #endregion
}
