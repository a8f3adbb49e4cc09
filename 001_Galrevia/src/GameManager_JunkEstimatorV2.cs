/*
 * Runs a length-estimation minigame: the player is shown a reference bar with a stated length,
 * then picks which of two to four junk sprites matches a target length, all drawn to the same
 * pixels-per-unit scale. Question data is parsed from JSON, either as one flat list or, in
 * adaptive learning mode, grouped by difficulty and indexed through AdaptiveLearningManager. The
 * overridden hooks of GameManager_ZapZapMath start coroutines: GameLoopAnswerInput builds the
 * round and waits for a selection plus a submit, then calls SubmitAnswer; RunSubmittingAnswer
 * leads to GameResult, which plays feedback and then moves to the next question, ends the game or
 * restarts the tutorial. Tap handlers only raise flags, which the running coroutine reads and
 * clears once per frame. Update slides the reference window according to showReferenceWindow, and
 * a passive shake coroutine started in OnStart bumps the machine objects only while
 * objectShakePassive is set.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_JunkEstimatorV2 : GameManager_ZapZapMath
{
    #region Classes

    /// <summary>
    /// Response wrapper whose data property hides the base one, so deserialization fills the
    /// minigame's own data type.
    /// </summary>
    public class JsonResponse_P227 : JsonResponse
    {
        public new ResponseData_P227 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list used in normal mode; all_questions holds the difficulty groups
    /// used in adaptive mode.
    /// </summary>
    public class ResponseData_P227 : ResponseData
    {
        public new List<ResponseQuestion_P227> questions { get; set; }
        public List<ResponseData_P227_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group; difficulty is a numeric string that is parsed as an int and also
    /// matched as text in GetQuestions.
    /// </summary>
    public class ResponseData_P227_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P227> questions { get; set; }
    }

    /// <summary>
    /// answer_option holds the number of junk items to show, parsed as an int in
    /// GameLoopAnswerInput; answer is the correct length.
    /// </summary>
    public class ResponseQuestion_P227 : ResponseQuestion
    {
        public string answer_option { get; set; }
    }

    #endregion


    #region Inspector Parameters

    /// <summary>
    /// Set by DeserializeObjectFromJson and read by every question lookup, so those lookups need it
    /// to have run first.
    /// </summary>
    private JsonResponse_P227 questionData;

    /// <summary>
    /// Indexed by difficulty - 1, so it needs one entry for each difficulty that can be played;
    /// every drawn length is multiplied by the entry.
    /// </summary>
    public int[] pixelPerUnitPerDifficulty;
    /// <summary>
    /// When true, the target length sets a sprite's height rather than its width, and the sprite is
    /// turned a further -90 degrees so the measured side lies along the same angle.
    /// </summary>
    public bool junkSpritesUseHeightInstead = false;
    public Sprite[] listSpriteJunk;
    public UI2DSprite[] spriteMeasureJunk;
    public UI2DSprite[] spriteMeasureJunkArrow;
    public GameObject[] spriteMeasureJunkArrowPivot;
    public float spriteMeasureJunkMoveLerpRate = 16f;
    public Vector3 spriteMeasureJunkPositionInitial;
    /// <summary>
    /// Scaled by a sine of time in the selection loop to make unselected items bob around their
    /// slot.
    /// </summary>
    public Vector3 spriteMeasureJunkPositionFloatTo;
    /// <summary>
    /// Spacing between item slots; slot i is offset by (i - (n-1)/2) of this, which centres the row
    /// on spriteMeasureJunkPositionInitial.
    /// </summary>
    public Vector3 spriteMeasureJunkPositionPerOther;
    public Vector3 spriteMeasureJunkPositionSelected;
    public UI2DSprite spriteMeasureJunkSelectedHighlight;
    public UI2DSprite spriteReferenceObject;
    public UI2DSprite spriteReferenceObjectWindow;
    public UILabel labelReferenceObject;
    public Vector3 spriteReferenceObjectWindowShow;
    public Vector3 spriteReferenceObjectWindowHide;
    public UI2DSprite spriteReferenceLengthStart;
    public UI2DSprite spriteReferenceLengthBody;
    public UI2DSprite spriteReferenceLengthEnd;
    public UI2DSprite spriteLeverHandleSubmit;
    public UI2DSprite spriteLeverKnobSubmit;
    public UI2DSprite spriteLeverKnobGlow;
    /// <summary>
    /// Rate for the lever's y-scale per second on the way down; the return trip runs at twice this
    /// rate.
    /// </summary>
    public float spriteLeverSubmitAdjustRate = 1f;
    /// <summary>
    /// Lowest y-scale the lever handle reaches during LeverAnimation.
    /// </summary>
    public float spriteLeverSubmitAdjustTarget = 0.4f;
    public GameObject[] objectShakeOnSubmit;
    public float objectShakeOnSubmitStrength = 10f;
    /// <summary>
    /// Length in seconds of each half of a shake bump, not a magnitude.
    /// </summary>
    public float objectShakeOnSubmitIntensity = 0.04f;
    public float objectShakeOnSubmitDuration = 0.6f;
    public float objectShakePassiveBetweenBumps = 1.3f;
    /// <summary>
    /// Gates ShakeObjectsPassively; on while the player is choosing, off once they submit.
    /// </summary>
    private bool objectShakePassive = false;
    public GameObject[] spriteResultCorrect;
    public Vector3 spriteResultSpawnPos;
    public float spriteResultDescendSpeedInitial = 200f;
    public float spriteResultDescendSpeedDecreaseRate = 150f;
    public UI2DSprite spriteResultAttention;
    public UI2DSprite[] spriteFailSmoke;
    public UILabel labelCurrentQuestion;
    public GameObject objectCurrentQuestionWindow;
    public AudioClip clipAnswerChange;
    public AudioClip clipLeverActivate;
    public AudioClip clipJunkDrop;
    public AudioClip clipMachineShake;
    public AudioClip clipProducePart;
    public AudioClip clipMachineBreak;
    public GameObject[] objectPremotionHand;
    /// <summary>
    /// Seconds since the last item tap; the hint hands show once it passes a threshold.
    /// </summary>
    float floatIdleTimer = 0f;
    public UI2DSprite spriteScreenCover;
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;
    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Next step for GoToNextTutorialStep to show; reset to 0 when the tutorial restarts.
    /// </summary>
    int tutorialIndex = 0;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public CorrectAnswerDisplay panelAnswerDisplay;
    public UI2DSprite[] spriteAnswerDisplayJunk;
    public UI2DSprite[] spriteAnswerDisplayJunkArrow;
    public UI2DSprite spriteAnswerDisplayReference;
    public UILabel AnswerlabelReference;
    public UI2DSprite showcorrectbody1;
    public UI2DSprite showcorrectbody2;
    public UI2DSprite showcorrectbody3;

    /// <summary>
    /// Input flags set by the Tap methods and cleared by the coroutine that consumes them.
    /// </summary>
    bool tappedSubmit = false;
    bool tappedObject1 = false;
    bool tappedObject2 = false;
    bool tappedObject3 = false;
    bool tappedObject4 = false;

    /// <summary>
    /// Chosen length as text; written at the end of GameLoopAnswerInput and compared against the
    /// question's answer in GameResult.
    /// </summary>
    private string userAnswerInput = string.Empty;
    /// <summary>
    /// Fixed scale for the answer display panel, used in place of the per-difficulty scale.
    /// </summary>
    private int pixelPerUnitAnswerDisplay = 18;
    #endregion


    #region Normal Methods

    /// <summary>
    /// Rotation picked for the round; read again when the answer display's reference bar is set up.
    /// </summary>
    float randomRotation;

    /// <summary>
    /// Parses the raw JSON. In adaptive mode it also registers this data online if the manager
    /// reports being online, and reports how many questions each difficulty holds. Dictionary.Add
    /// throws if two groups carry the same difficulty, and int.Parse throws on a non-numeric one.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P227>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);
            }

            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();

            for (int i = 0, C = questionData.data.all_questions.Count; i < C; i++)
            {
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Linear search of all_questions by the difficulty string; returns null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P227> GetQuestions(string difficulty)
    {
        for (int i = 0, C = questionData.data.all_questions.Count; i < C; i++)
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
    /// Normal mode indexes the flat list by the base class's question index; adaptive mode picks
    /// the group for the manager's current difficulty and indexes it by the manager's question
    /// index. Dummy data takes priority over both. The tutorial, and any mode that is neither
    /// normal nor adaptive, falls through to the fixed question at the end.
    /// </summary>
    protected ResponseQuestion_P227 GetCurrentQuestion()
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
                    List<ResponseQuestion_P227> currentList = GetQuestions(currentDifficulty.ToString());
                    int currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return currentList[currentIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Fixed tutorial question: two items and a correct length of 5.
        return new ResponseQuestion_P227()
        {
            id = "0",
            difficulty = "1",
            question = "Pick the correct junk by estimating the length",
            answer_option  = "2",
            answer = "5",
        };
    }

    /// <summary>
    /// Hides the question window, junk items, arrows, highlight, lever glow, reference bar and hint
    /// hands so nothing shows before the first round is built. The screen cover is switched on here
    /// and faded out by each round's setup.
    /// </summary>
    protected override void OnStart()
    {
        spriteScreenCover.gameObject.SetActive(true);

        objectCurrentQuestionWindow.SetActive(false);
        foreach(var spriteGoods in spriteMeasureJunk)
        {
            spriteGoods.gameObject.SetActive(false);
        }
        foreach (var spriteArrow in spriteMeasureJunkArrow)
        {
            spriteArrow.alpha = 0f;
        }
        spriteMeasureJunkSelectedHighlight.gameObject.SetActive(false);
        spriteLeverKnobGlow.gameObject.SetActive(false);

        spriteReferenceObject.gameObject.SetActive(false);

        if(objectPremotionHand.Length > 0)
        {
            foreach(var handObject in objectPremotionHand)
            {
                handObject.SetActive(false);
            }
        }

        if(SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        // Runs for the life of the object; it only moves things while objectShakePassive is true.
        StartCoroutine(ShakeObjectsPassively());
    }

    protected override void SetUpGame()
    {
        // Lets the adaptive manager start each new or replayed question through
        // ProceedToPlayingGame.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void OnGameStarted()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnGameEnded()
    {

    }

    protected override void InitializeQuestion()
    {

    }

    /// <summary>
    /// Tutorial rounds use the same loop with isTutorial set, which forces two items and drives the
    /// tutorial step objects.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        StartCoroutine(GameLoopAnswerInput(true));
    }

    protected override void ProceedToPlayingGame()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnAnswerSubmitted()
    {
    }

    /// <summary>
    /// Once the base class has handled SubmitAnswer, the result sequence runs; it then chooses what
    /// comes next.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(GameResult(true));
    }

    protected override void RunNextQuestionAnimation()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    bool showReferenceWindow = false;
    List<ResponseQuestion_P227> dummyQuestionList = new List<ResponseQuestion_P227>();

    /// <summary>
    /// Builds five placeholder questions for useDummyData; each has answer 1 and two items.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P227 newQuestion = new ResponseQuestion_P227();

            newQuestion.id = i.ToString();
            newQuestion.difficulty = "1";
            newQuestion.question = "Solve this equation!";
            newQuestion.answer = "1";
            newQuestion.answer_option = "2";

            dummyQuestionList.Add(newQuestion);

            Debug.Log((i + 1) + ": " + newQuestion.question + " | " + newQuestion.answer);
        }
    }

    /// <summary>
    /// Eases the reference window toward the shown or hidden position every frame, covering about 8
    /// × deltaTime of the remaining distance, so setting showReferenceWindow is enough to animate
    /// it.
    /// </summary>
    private void Update()
    {
        if(showReferenceWindow)
        {
            spriteReferenceObjectWindow.transform.localPosition = Vector3.Lerp(spriteReferenceObjectWindow.transform.localPosition, spriteReferenceObjectWindowShow, Time.deltaTime * 8f);
        }
        else
        {
            spriteReferenceObjectWindow.transform.localPosition = Vector3.Lerp(spriteReferenceObjectWindow.transform.localPosition, spriteReferenceObjectWindowHide, Time.deltaTime * 8f);
        }
    }

    /// <summary>
    /// Used both to confirm a selection in the round loop and to dismiss the tutorial result panels
    /// in GameResult.
    /// </summary>
    public void TapButtonSubmit()
    {
        tappedSubmit = true;
    }

    public void TapObject1()
    {
        tappedObject1 = true;
    }

    public void TapObject2()
    {
        tappedObject2 = true;
    }

    public void TapObject3()
    {
        tappedObject3 = true;
    }

    public void TapObject4()
    {
        tappedObject4 = true;
    }

    /// <summary>
    /// Builds one round and then waits for input. Correct-length handling: length1 starts as the
    /// answer, distractors are drawn around it, then the correct value is swapped into a random
    /// slot. After a confirmed submit it animates the drop, turns the chosen slot back into a
    /// length, stores it in userAnswerInput and calls SubmitAnswer.
    /// </summary>
    IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        ResponseQuestion_P227 _question = GetCurrentQuestion();

        Debug.Log("Question: " + _question.question);
        Debug.Log("Answer: " + _question.answer);

        int difficulty = GetPlayingDifficultyLevel();

        int currentAnswer = -1;
        // Kept apart from length1 because length1 may be swapped into another slot below;
        // correctAnswer stays the true target.
        int correctAnswer = int.Parse(_question.answer);
        int rangeMin = 1;
        int rangeMax = 3;

        
        // Distractor range per difficulty. Random.Range with ints excludes the maximum, so
        // difficulty 1 gives 2..7, difficulty 2 gives 3..9, and anything else gives 5..14.
        switch (difficulty)
        {
            case 1:
                rangeMin = 2;
                rangeMax = 8;
                break;
            case 2:
                rangeMin = 3;
                rangeMax = 10;
                break;
            default:
                rangeMin = 5;
                rangeMax = 15;
                break;
        }
        int currentItemQuantity = int.Parse(_question.answer_option);
        if(isTutorial)
        {
            currentItemQuantity = 2;
        }
        int length1 = int.Parse(_question.answer);
        int length2 = -1;
        // Redraws until the distractor differs from the correct length by at least 2, so no two
        // lengths are neighbours. Each attempt waits one frame. For example, if the answer is 5 at
        // difficulty 1, only 2, 3 and 7 are accepted.
        do
        {
            length2 = Random.Range(rangeMin, rangeMax);
            yield return null;
        } while (Mathf.Abs(length1 - length2) < 2);

        int length3 = -1;
        if (currentItemQuantity >= 3)
        {
            // The third length must also be 2 or more away from the correct one and differ from
            // the second; it stays -1 when only two items are shown.
            do
            {
                length3 = Random.Range(rangeMin, rangeMax);
                yield return null;
            } while (Mathf.Abs(length1 - length3) < 2 || length2 == length3);
        }

        int length4 = -1;
        if (currentItemQuantity >= 4)
        {
            // The fourth length follows the same rule against every earlier length.
            do
            {
                length4 = Random.Range(rangeMin, rangeMax);
                yield return null;
            } while (Mathf.Abs(length1 - length4) < 2 || length2 == length4 || length3 == length4);
        }

        // Slot that will hold the correct length; the answer-display arrow is lit on that slot.
        int itemPick = Random.Range(0, currentItemQuantity);

        if (spriteAnswerDisplayJunkArrow.Length > 0)
        {
            for (int i = 0; i < spriteAnswerDisplayJunkArrow.Length; i++)
            {
                spriteAnswerDisplayJunkArrow[i].gameObject.SetActive(i == itemPick);
            }
        }
        // Swaps the correct length into slot itemPick, using itemPick as the temporary. Example:
        // length1 = 5, length2 = 8, itemPick = 1 gives length1 = 8 and length2 = 5, so slot 1 now
        // holds the answer.
        switch (itemPick)
        {
            case 0:
                break;
            case 1:
                itemPick = length2;
                length2 = length1;
                length1 = itemPick;
                break;
            case 2:
                itemPick = length3;
                length3 = length1;
                length1 = itemPick;
                break;
            case 3:
                itemPick = length4;
                length4 = length1;
                length1 = itemPick;
                break;
        }

        int referenceObjectLength = 0;
        // Draws the reference bar's length from the same range as the distractors and redraws
        // until it differs from the correct answer.
        do
        {
            switch (difficulty)
            {
                case 1:
                    referenceObjectLength = Random.Range(2, 8);
                    break;
                case 2:
                    referenceObjectLength = Random.Range(3, 10);
                    break;
                default:
                    referenceObjectLength = Random.Range(5, 15);
                    break;
            }
        } while (referenceObjectLength == correctAnswer);

        showReferenceWindow = true;
        // Difficulty 1 uses cm and difficulty 2 uses in; higher difficulties pick cm, in or ft at
        // random. The number shown does not change with the unit.
        string measuringUnit = "cm";
        if(difficulty == 2)
        {
            measuringUnit = "in";
        }
        else if(difficulty > 2)
        {
            switch(Random.Range(0, 3))
            {
                case 0:
                    measuringUnit = "cm";
                    break;
                case 1:
                    measuringUnit = "in";
                    break;
                case 2:
                    measuringUnit = "ft";
                    break;
            }
        }

        // 90 degrees is vertical. Difficulty 5 can tilt down to 45 degrees, and every other
        // difficulty except 1 uses 45 to 65 degrees.
        randomRotation = 90f;
        switch (difficulty)
        {
            case 1:
                //vertical
                break;
            case 5:
                //random horizontal, but mostly vertical
                randomRotation = Random.Range(45f, 90f);
                break;
            default:
                //horizontal only
                randomRotation = Random.Range(45f, 65f);
                break;
        }

        // Starts the passive shake and clears leftover taps and the idle timer before input is
        // accepted.
        objectShakePassive = true;
        tappedObject1 = false;
        tappedObject2 = false;
        tappedObject3 = false;
        tappedSubmit = false;
        floatIdleTimer = 0f;

        objectCurrentQuestionWindow.SetActive(true);
        // The prompt shows the localized question text followed by the target length and unit.
        labelCurrentQuestion.text = GameSetting.GetLocalizedString(_question.question) + ":\n" + correctAnswer.ToString() + " " + measuringUnit;

        // Picks distinct sprite indices for the visible items. Each loop repeats until it finds an
        // unused index, so listSpriteJunk needs at least as many entries as items shown.
        int junkSpriteUse1 = Random.Range(0, listSpriteJunk.Length);
        int junkSpriteUse2 = 0;
        int junkSpriteUse3 = 0;
        int junkSpriteUse4 = 0;

        do
        {
            junkSpriteUse2 = Random.Range(0, listSpriteJunk.Length);
        } while (junkSpriteUse1 == junkSpriteUse2);

        if (currentItemQuantity >= 3)
        {
            do
            {
                junkSpriteUse3 = Random.Range(0, listSpriteJunk.Length);
            } while (junkSpriteUse1 == junkSpriteUse3 || junkSpriteUse2 == junkSpriteUse3);
        }

        if (currentItemQuantity >= 4)
        {
            do
            {
                junkSpriteUse4 = Random.Range(0, listSpriteJunk.Length);
            } while (junkSpriteUse1 == junkSpriteUse4 || junkSpriteUse2 == junkSpriteUse4 || junkSpriteUse3 == junkSpriteUse4);
        }

        foreach (var spriteGoods in spriteMeasureJunk)
        {
            spriteGoods.gameObject.SetActive(false);
        }

        if (GameSetting.IsAdaptiveLearningMode())
        {
            foreach (var spriteJunk in spriteAnswerDisplayJunk)
            {
                spriteJunk.gameObject.SetActive(false);
            }
        }

        spriteMeasureJunkSelectedHighlight.gameObject.SetActive(false);

        spriteMeasureJunk[0].sprite2D = listSpriteJunk[junkSpriteUse1];
        spriteMeasureJunk[1].sprite2D = listSpriteJunk[junkSpriteUse2];
        if (currentItemQuantity >= 3)
        {
            spriteMeasureJunk[2].sprite2D = listSpriteJunk[junkSpriteUse3];
        }
        if (currentItemQuantity >= 4)
        {
            spriteMeasureJunk[3].sprite2D = listSpriteJunk[junkSpriteUse4];
        }

        spriteReferenceObject.gameObject.SetActive(true);
        // The reference bar uses the same pixels-per-unit as the items, which is what makes visual
        // comparison possible.
        spriteReferenceObject.width = referenceObjectLength * pixelPerUnitPerDifficulty[difficulty - 1];
        spriteReferenceObject.transform.rotation = Quaternion.Euler(0f, 0f, randomRotation); 
        // The body fills the bar minus the two end caps. Example: length 4 at 50 px per unit gives
        // a 200 px bar; with 20 px caps the body is 160 px.
        spriteReferenceLengthBody.width = referenceObjectLength * pixelPerUnitPerDifficulty[difficulty - 1] - spriteReferenceLengthStart.width - spriteReferenceLengthEnd.width;
        // Adding (target - current x) sets the start cap's x to -(half length - 0.51 × cap width),
        // whatever its previous position. With the numbers above that is -(100 - 10.2) = -89.8.
        spriteReferenceLengthStart.transform.localPosition += Vector3.right * ((referenceObjectLength * pixelPerUnitPerDifficulty[difficulty - 1] * 0.5f - 0.51f * spriteReferenceLengthStart.width) * -1f - spriteReferenceLengthStart.transform.localPosition.x);
        // Mirrors the start cap: in the same example x becomes +89.8.
        spriteReferenceLengthEnd.transform.localPosition += Vector3.right * (referenceObjectLength * pixelPerUnitPerDifficulty[difficulty - 1] * 0.5f - 0.51f * spriteReferenceLengthEnd.width - spriteReferenceLengthEnd.transform.localPosition.x);
        labelReferenceObject.text = referenceObjectLength.ToString() + " " + measuringUnit;

        // Sets up each visible item, starting 2000 units above its slot so it slides in through
        // the selection loop's lerp.
        for (int i = 0; i < spriteMeasureJunk.Length && i < currentItemQuantity; i++)
        {
            spriteMeasureJunk[i].gameObject.SetActive(true);
            spriteMeasureJunk[i].transform.localPosition = spriteMeasureJunkPositionInitial + Vector3.up * 2000f;

            float newRotationValue = randomRotation;
            // Per-item tilt. Difficulty 1 stays vertical; for difficulty 2, and any difficulty not
            // listed, the round's randomRotation is reused.
            switch (difficulty)
            {
                case 1:
                    //vertical
                    break;
                case 3:
                case 4:
                    //horizontal only
                    newRotationValue = Random.Range(45f, 65f);
                    break;
                case 5:
                    //random horizontal, but mostly vertical
                    newRotationValue = Random.Range(45f, 90f);
                    break;
            }

            int newWidthValue = 0;
            int newHeightValue = 0;
            if (!junkSpritesUseHeightInstead)
            {
                spriteMeasureJunk[i].transform.rotation = Quaternion.Euler(0f, 0f, newRotationValue);
                if ( i == 0)
                {
                    // The measured side is length × scale; the other side keeps the sprite's
                    // aspect ratio. Example: length 6 at 40 px per unit gives width 240; a 100 ×
                    // 50 sprite then gets height 120.
                    newWidthValue = length1 * pixelPerUnitPerDifficulty[difficulty - 1];
                }
                if (i == 1)
                {
                    newWidthValue = length2 * pixelPerUnitPerDifficulty[difficulty - 1];
                }
                if (i == 2)
                {
                    newWidthValue = length3 * pixelPerUnitPerDifficulty[difficulty - 1];
                }
                if (i == 3)
                {
                    newWidthValue = length4 * pixelPerUnitPerDifficulty[difficulty - 1];
                }

                newHeightValue = Mathf.RoundToInt(1f * spriteMeasureJunk[i].sprite2D.rect.height * newWidthValue / spriteMeasureJunk[i].sprite2D.rect.width);
            }
            else
            {
                spriteMeasureJunk[i].transform.rotation = Quaternion.Euler(0f, 0f, newRotationValue - 90f);
                if (i == 0)
                {
                    newHeightValue = length1 * pixelPerUnitPerDifficulty[difficulty - 1];
                }
                if (i == 1)
                {
                    newHeightValue = length2 * pixelPerUnitPerDifficulty[difficulty - 1];
                }
                if (i == 2)
                {
                    newHeightValue = length3 * pixelPerUnitPerDifficulty[difficulty - 1];
                }
                if (i == 3)
                {
                    newHeightValue = length4 * pixelPerUnitPerDifficulty[difficulty - 1];
                }

                // Same aspect-ratio rule, solved for width when height carries the length.
                newWidthValue = Mathf.RoundToInt(1f * spriteMeasureJunk[i].sprite2D.rect.width * newHeightValue / spriteMeasureJunk[i].sprite2D.rect.height);
            }
            spriteMeasureJunk[i].width = newWidthValue;
            spriteMeasureJunk[i].height = newHeightValue;

            if (GameSetting.IsAdaptiveLearningMode() && spriteAnswerDisplayJunk.Length > i)
            {
                spriteAnswerDisplayJunk[i].gameObject.SetActive(true);
                switch (i)
                {
                    case 0:
                        spriteAnswerDisplayJunk[i].sprite2D = listSpriteJunk[junkSpriteUse1];
                        break;
                    case 1:
                        spriteAnswerDisplayJunk[i].sprite2D = listSpriteJunk[junkSpriteUse2];
                        break;
                    case 2:
                        spriteAnswerDisplayJunk[i].sprite2D = listSpriteJunk[junkSpriteUse3];
                        break;
                    case 3:
                        spriteAnswerDisplayJunk[i].sprite2D = listSpriteJunk[junkSpriteUse4];
                        break;
                }
                spriteAnswerDisplayJunk[i].transform.rotation = spriteMeasureJunk[i].transform.rotation;
                // Rescales to the answer panel's fixed 18 px per unit using integer division.
                // Example: 240 × 18 / 40 = 108.
                spriteAnswerDisplayJunk[i].width = (newWidthValue * pixelPerUnitAnswerDisplay) / pixelPerUnitPerDifficulty[difficulty - 1];
                spriteAnswerDisplayJunk[i].height = (newHeightValue * pixelPerUnitAnswerDisplay) / pixelPerUnitPerDifficulty[difficulty - 1];
            }

        }

        if (GameSetting.IsAdaptiveLearningMode() && spriteAnswerDisplayReference != null)
        {
            // Scales the panel's reference bar by the fixed 18 px per unit, plus a constant 61 px.
            spriteAnswerDisplayReference.width = (referenceObjectLength * pixelPerUnitAnswerDisplay) + 61;
            spriteAnswerDisplayReference.transform.rotation = Quaternion.Euler(0f, 0f, randomRotation);
            AnswerlabelReference.text = referenceObjectLength.ToString() + " " + measuringUnit;

            // The three body sprites are resized while pivoted at the centre, then given left and
            // right pivots for the panel's layout.
            showcorrectbody2.pivot = UIWidget.Pivot.Center;
            showcorrectbody3.pivot = UIWidget.Pivot.Center;
            showcorrectbody1.width = referenceObjectLength * pixelPerUnitPerDifficulty[difficulty - 1] - spriteReferenceLengthStart.width - spriteReferenceLengthEnd.width;
            showcorrectbody2.width = referenceObjectLength * pixelPerUnitPerDifficulty[difficulty - 1] - spriteReferenceLengthStart.width - spriteReferenceLengthEnd.width;
            showcorrectbody3.width = referenceObjectLength * pixelPerUnitPerDifficulty[difficulty - 1] - spriteReferenceLengthStart.width - spriteReferenceLengthEnd.width;
            showcorrectbody2.pivot = UIWidget.Pivot.Left;
            showcorrectbody3.pivot = UIWidget.Pivot.Right;
        }

        // Reveals the built round by fading out the cover put up by OnStart or by the previous
        // result.
        StartCoroutine(ScreenCoverFadeOut());

        tappedSubmit = false;


        if (isTutorial)
        {
            tutorialStepObjectList[0].SetActive(true);
        }

        // Notifies the adaptive manager only after the round is fully built and visible.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Input loop, one pass per frame. Submit is cleared on every press but only ends the loop
        // once an item is selected. When several items are tapped in the same frame, the later
        // checks win.
        while (true)
        {
            if (tappedSubmit)
            {
                tappedSubmit = false;
                if(currentAnswer >= 0)
                    break;
            }
            if(tappedObject1)
            {
                tappedObject1 = false;
                floatIdleTimer = 0f;
                GetSoundManager().PlaySoundEffect(clipAnswerChange);
                currentAnswer = 0;
            }
            if(tappedObject2)
            {
                tappedObject2 = false;
                floatIdleTimer = 0f;
                GetSoundManager().PlaySoundEffect(clipAnswerChange);
                currentAnswer = 1;
            }
            if (tappedObject3)
            {
                tappedObject3 = false;
                floatIdleTimer = 0f;
                GetSoundManager().PlaySoundEffect(clipAnswerChange);
                currentAnswer = 2;
            }
            if (tappedObject4)
            {
                tappedObject4 = false;
                floatIdleTimer = 0f;
                GetSoundManager().PlaySoundEffect(clipAnswerChange);
                currentAnswer = 3;
            }


            for (int i = 0; i < currentItemQuantity; i++)
            {
                if(i == currentAnswer)
                {
                    // The selected item eases to the selection spot and its arrow fades out at
                    // twice the normal rate.
                    spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, spriteMeasureJunkPositionSelected, Time.deltaTime * spriteMeasureJunkMoveLerpRate);
                    spriteMeasureJunkArrow[i].alpha = Mathf.Lerp(spriteMeasureJunkArrow[i].alpha, 0f, Time.deltaTime * 8f * 2);
                }
                else
                {
                    // Unselected items go to their centred slot plus a sine bob, each item at a
                    // slightly different frequency. Example: with 3 items the slot multipliers are
                    // -1, 0 and 1.
                    Vector3 targetPosition = spriteMeasureJunkPositionInitial + (spriteMeasureJunkPositionPerOther * (-0.5f * (currentItemQuantity - 1) + i)) + (spriteMeasureJunkPositionFloatTo * Mathf.Sin(Time.time * (0.5f + 0.1f * i)));
                    if(i == 0 || i == currentItemQuantity - 1)
                    {
                        spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, targetPosition, Time.deltaTime * spriteMeasureJunkMoveLerpRate);
                    }
                    else
                    {
                        // Items between the first and last sit 100 units higher so neighbours do
                        // not overlap.
                        spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, targetPosition + Vector3.up * 100f, Time.deltaTime * spriteMeasureJunkMoveLerpRate);
                    }
                    spriteMeasureJunkArrowPivot[i].transform.localPosition = spriteMeasureJunk[i].transform.localPosition;
                    spriteMeasureJunkArrow[i].alpha = Mathf.Lerp(spriteMeasureJunkArrow[i].alpha, 1f, Time.deltaTime * 8f);
                }
            }

            if (currentAnswer >= 0)
            {
                spriteMeasureJunkSelectedHighlight.gameObject.SetActive(true);
                spriteLeverKnobGlow.gameObject.SetActive(true);
            }
            else
            {
                spriteMeasureJunkSelectedHighlight.gameObject.SetActive(false);
                spriteLeverKnobGlow.gameObject.SetActive(false);
            }

            if (isTutorial)
            {
                if (currentAnswer >= 0)
                {
                    tutorialStepObjectList[0].SetActive(false);
                    tutorialStepObjectList[1].SetActive(true);
                }
            }

            if (objectPremotionHand != null)
            {
                floatIdleTimer += Time.deltaTime;

                if (objectPremotionHand.Length > 0)
                {
                    foreach (var handObject in objectPremotionHand)
                    {
                        // Hint hands appear after 5 idle seconds on difficulty 1 and after 10
                        // seconds otherwise; any item tap resets the timer.
                        handObject.SetActive((difficulty == 1 && floatIdleTimer > 5f) || floatIdleTimer > 10f);
                    }
                }
            }
            yield return null;
        }

        if (objectPremotionHand.Length > 0)
        {
            foreach (var handObject in objectPremotionHand)
            {
                handObject.SetActive(false);
            }
        }
        // Submit confirmed: the reference window slides out, the passive shake stops and the lever
        // plays while the items are hidden.
        showReferenceWindow = false;
        objectShakePassive = false;
        foreach (var spriteArrow in spriteMeasureJunkArrow)
        {
            spriteArrow.alpha = 0f;
        }
        StartCoroutine(LeverAnimation());

        spriteMeasureJunkSelectedHighlight.gameObject.SetActive(false);
        spriteLeverKnobGlow.gameObject.SetActive(false);
        spriteReferenceObject.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.4f);
        GetSoundManager().PlaySoundEffect(clipJunkDrop);

        // For 0.8 seconds the chosen item sinks 600 units below the selection spot at half the
        // lerp rate, while the others rise 1500 units above their slots.
        for (float f = 0f; f < 0.8f; f += Time.deltaTime)
        {
            for (int i = 0; i < currentItemQuantity; i++)
            {
                if (i == currentAnswer)
                {
                    spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, spriteMeasureJunkPositionSelected + Vector3.down * 600f, Time.deltaTime * spriteMeasureJunkMoveLerpRate * 0.5f);
                }
                else
                {
                    Vector3 targetPosition = spriteMeasureJunkPositionInitial + (spriteMeasureJunkPositionPerOther * (-0.5f * (currentItemQuantity - 1) + i));
                    spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, targetPosition + Vector3.up * 1500f, Time.deltaTime * spriteMeasureJunkMoveLerpRate);
                }

            }

            yield return null;

        }

        // Turns the chosen slot index into its length. Slots were swapped earlier, so this is the
        // length actually drawn in that slot.
        switch(currentAnswer)
        {
            case 0:
                currentAnswer = length1;
                break;
            case 1:
                currentAnswer = length2;
                break;
            case 2:
                currentAnswer = length3;
                break;
            case 3:
                currentAnswer = length4;
                break;
        }

        userAnswerInput = currentAnswer.ToString();

        // Hands control to the base class, which is expected to lead to RunSubmittingAnswer or
        // RunSubmittingAnswerForTutorial and then GameResult.
        SubmitAnswer();
    }

    /// <summary>
    /// Plays the machine's response to the submitted length, records the result and decides what
    /// follows. The check is a plain string comparison between userAnswerInput and the question's
    /// answer text.
    /// </summary>
    IEnumerator GameResult(bool isTutorial = false)
    {
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P227 _question = GetCurrentQuestion();

        bool isAnswerCorrect = this.userAnswerInput == _question.answer;

        StartCoroutine(ShakeObjects());
        // Waits one second plus the shake duration, so the shake finishes before the result
        // appears.
        for (float f = 0f; f < 1f + objectShakeOnSubmitDuration; f += Time.deltaTime)
        {
            yield return null;
        }

        // Picks one of the result objects at random; the same index is hidden again in the cleanup
        // at the end.
        int correctItem = Random.Range(0, spriteResultCorrect.Length);

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(clipProducePart);

            spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenScale>().PlayForward();
            spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();

            spriteResultCorrect[correctItem].SetActive(true);
            spriteResultCorrect[correctItem].transform.localPosition = spriteResultSpawnPos;
            // The part falls while its speed drops linearly. With 200 and 150 it stops after about
            // 1.33 s, having moved roughly 133 units.
            float speed = spriteResultDescendSpeedInitial;

            while (speed > 0f)
            {
                spriteResultCorrect[correctItem].transform.localPosition += Vector3.down * speed * Time.deltaTime;

                yield return null;

                speed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime;
            }
        }
        else
        {
            GetSoundManager().PlaySoundEffect(clipMachineBreak);
            foreach (var spriteSmoke in spriteFailSmoke)
            {
                spriteSmoke.gameObject.SetActive(true);
                spriteSmoke.GetComponent<TweenAlpha>().ResetToBeginning();
                spriteSmoke.GetComponent<TweenPosition>().ResetToBeginning();
            }

            yield return new WaitForSeconds(1.4f);
        }

        if (GameSetting.IsNormalGameMode())
        {
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                if (!isTutorial)
                {
                    IncreaseUserCorrectCount();
                }
                userAnswer.correct = "1";
                ShowCorrect();

                // The score shown is the correct count times 1000.
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();
                yield return new WaitForSeconds(1f);

                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    // Tutorial result panels block until submit is tapped again; tappedSubmit is
                    // cleared first so an earlier press does not skip the panel.
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => { return tappedSubmit; });
                    objectTutorialResult[0].SetActive(false);
                }

                spriteResultCorrect[correctItem].SetActive(false);
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                userAnswer.correct = "0";
                ShowWrong();

                yield return new WaitForSeconds(1f);

                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => { return tappedSubmit; });
                    objectTutorialResult[1].SetActive(false);
                }
            }

            yield return null;

            // Outside the tutorial the answer is recorded, then the game either continues or, in
            // accuracy mode on a wrong answer, resets the count and ends.
            if (!isTutorial)
            {
                userAnswer.question_id = _question.id;
                userAnswer.answer = this.userAnswerInput;
                AddUserAnswerIntoList(userAnswer);

                // In accuracy mode a wrong answer resets the score and ends the game.
                if(isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                {
                    NextQuestion();
                }
            }
            else
            {
                // A correct tutorial answer starts the real game; a wrong one resets the step
                // index and replays the tutorial round.
                if (isAnswerCorrect)
                {
                    StartGame();
                }
                else
                {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive path counts every correct answer, with no tutorial check, and on a
            // wrong answer shows the correct-answer panel for 3 seconds.
            StartCoroutine(ScreenCoverFadeIn());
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

                yield return new WaitForSeconds(1.5f);

                panelAnswerDisplay.PlayCorrectPanelIn();

                yield return new WaitForSeconds(3f);

                panelAnswerDisplay.PlayCorrectPanelOut();

                yield return new WaitForSeconds(0.5f);
            }

            // Holds until the adaptive feedback animation ends, checking at least once after a
            // frame, before reporting progress.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

            userAnswer.question_id = _question.id;
            userAnswer.answer = this.userAnswerInput;
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }
        // Cleanup shared by both modes: hides the result object and the smoke for the next round.
        spriteResultCorrect[correctItem].SetActive(false);
        foreach (var spriteSmoke in spriteFailSmoke)
        {
            spriteSmoke.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Pushes the lever by shrinking the handle's y-scale from 1 toward the target and back at
    /// double speed, with the knob kept at the handle's scaled top. With rate 1 and target 0.4 it
    /// takes about 0.6 s down and 0.3 s up.
    /// </summary>
    IEnumerator LeverAnimation()
    {
        yield return null;
        GetSoundManager().PlaySoundEffect(clipLeverActivate);

        for (float f = 1f; f > spriteLeverSubmitAdjustTarget; f -= spriteLeverSubmitAdjustRate * Time.deltaTime)
        {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, f, 1f);
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * f;
            yield return null;
        }

        for (float f = spriteLeverSubmitAdjustTarget; f < 1f; f += spriteLeverSubmitAdjustRate * Time.deltaTime * 2f)
        {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, f, 1f);
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * f;
            yield return null;
        }

        // Snaps the handle and knob to full scale so frame-rate overshoot does not leave the lever
        // short.
        spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
        spriteLeverHandleSubmit.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Moves the objects down and then up by the same strength, each half lasting about
    /// objectShakeOnSubmitIntensity seconds, until the summed time reaches the duration. Every down
    /// is matched by an up, so the objects end where they started. With 0.6 and 0.04 this is
    /// roughly seven or eight bumps.
    /// </summary>
    IEnumerator ShakeObjects()
    {
        yield return null;
        GetSoundManager().PlaySoundEffect(clipMachineShake);

        float shakeTime = 0f;

        while (shakeTime < objectShakeOnSubmitDuration)
        {
            foreach (var shakeObject in objectShakeOnSubmit)
            {
                shakeObject.transform.localPosition += Vector3.down * objectShakeOnSubmitStrength;
            }
            for (float f = 0f; f < objectShakeOnSubmitIntensity; f += Time.deltaTime)
            {
                shakeTime += Time.deltaTime;
                yield return null;
            }

            foreach (var shakeObject in objectShakeOnSubmit)
            {
                shakeObject.transform.localPosition += Vector3.up * objectShakeOnSubmitStrength;
            }
            for (float f = 0f; f < objectShakeOnSubmitIntensity; f += Time.deltaTime)
            {
                shakeTime += Time.deltaTime;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Every objectShakePassiveBetweenBumps seconds, while the flag is set, makes one half-strength
    /// bump lasting 1.2 × intensity seconds and then restores the position.
    /// </summary>
    IEnumerator ShakeObjectsPassively()
    {
        yield return null;
        
        while(true)
        {
            yield return new WaitForSeconds(objectShakePassiveBetweenBumps);

            if(objectShakePassive)
            {
                foreach (var shakeObject in objectShakeOnSubmit)
                {
                    shakeObject.transform.localPosition += Vector3.down * 0.5f * objectShakeOnSubmitStrength;
                }
                yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);

                foreach (var shakeObject in objectShakeOnSubmit)
                {
                    shakeObject.transform.localPosition += Vector3.up * 0.5f * objectShakeOnSubmitStrength;
                }
            }
        }
    }

    /// <summary>
    /// Shows the cover and raises its alpha from 0 to 1 at the adjust rate, about 0.83 s at 1.2,
    /// then sets exactly 1.
    /// </summary>
    IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());

        yield return null;

        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        for (float f = 0f; f < 1f; f += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = f;
            spriteScreenCover.color = tc;
            yield return null;
        }

        tc.a = 1f;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers the cover's alpha from 1 to 0 at the same rate, then deactivates it so it no longer
    /// draws.
    /// </summary>
    IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());

        yield return null;
        Color tc = spriteScreenCover.color;
        for (float f = 1f; f > 0f; f -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = f;
            spriteScreenCover.color = tc;
            yield return null;
        }

        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every step and then shows the one at tutorialIndex if it is in range. The index only
    /// advances during the tutorial status; outside it, the index goes back to 0.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (var tutorialObject in tutorialStepObjectList)
        {
            tutorialObject.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            tutorialIndex++;
        else
            tutorialIndex = 0;
    }

    #endregion
}
