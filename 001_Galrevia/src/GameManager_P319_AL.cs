/*
 * Runs a volume-building maths round: the player sets width, length and height sliders to match
 * three fractions that share one denominator, watches a preview grid of pooled blocks, and then
 * submits to see a stack built from the chosen numbers. Question data comes from JSON through
 * DeserializeObjectFromJson or from a generated dummy list, and GetCurrentQuestion picks the entry
 * by game mode. Question_SetUp turns the question into an answer made of three numerators, fills
 * the fraction and correct-answer labels, and starts Anim_Start, which hands input to the player.
 * Submit runs Anim_Submit, which grades the slider labels and plays the cannon sequence followed
 * by a celebration or a collapse. Question_Submit then records the result and, in normal mode,
 * advances or ends the game. The bool_Submitting flag is shared by these coroutines, the drag
 * handler and Update, and it locks input and the idle hand hint while animations run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

/// <summary>
/// Fills the base class's override hooks with question lookup, block-grid building and the
/// animation sequences for this game.
/// </summary>
public class GameManager_P319_AL : GameManager_ZapZapMath
{
    #region Internal Classes
    /// <summary>
    /// Typed envelope, so that Json.NET deserialises the data field into ResponseData_P319 instead
    /// of the base ResponseData.
    /// </summary>
    public class JsonResponse_P319 : JsonResponse
    {
        public ResponseData_P319 data { get; set; }
    }

    public class ResponseData_P319 : ResponseData
    {
        /// <summary>
        /// Flat question list, indexed by GetCurrentQuestionIndex in normal mode.
        /// </summary>
        public List<ResponseQuestion_P319> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty for adaptive mode. Difficulty holds an integer as text
        /// so it can match GetCurrentDifficultyLevel().ToString().
        /// </summary>
        public List<ResponseData_P319_Question> all_questions { get; set; }
    }

    public class ResponseData_P319_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P319> questions { get; set; }
    }

    /// <summary>
    /// Adds no members to ResponseQuestion.
    /// </summary>
    public class  ResponseQuestion_P319  : ResponseQuestion
    {

    }
    #endregion

    #region Class Variables
    /// <summary>
    /// Null until DeserializeObjectFromJson runs. Question_SetUp treats null as the cue to use
    /// dummy questions.
    /// </summary>
    JsonResponse_P319 questionData;
    List<ResponseQuestion_P319> dummyQuestionList;

    /// <summary>
    /// Comma-separated fractions such as 3/2,4/2,2/2. Question_SetUp derives answer from it.
    /// </summary>
    string question;
    /// <summary>
    /// The numerators of the three fractions joined by commas, e.g. 3,4,2 for the question above.
    /// Anim_Submit compares the slider labels against it.
    /// </summary>
    string answer;
    string difficulty;

    /// <summary>
    /// Set by Anim_Submit and read afterwards by Question_Submit to choose between win and lose
    /// handling.
    /// </summary>
    bool bool_QuestionCorrect;
    /// <summary>
    /// Input lock shared by Anim_Start, Anim_Submit, OnDragRelease_IEnum, Slider_AdjustNumber and
    /// Update. While it is true, another submit is ignored, slider clamping and the click sound are
    /// skipped, and the hand hint stays hidden.
    /// </summary>
    bool bool_Submitting;

    AudioSource audioSource;

    /// <summary>
    /// Blocks placed under block_Parent, in the order they were taken from the pool. Anim_Submit
    /// relies on this order to remove whole layers by index.
    /// </summary>
    List<Transform> list_Nodes = new List<Transform>();
    /// <summary>
    /// Index 0 textures the preview grid, while a submitted stack uses a random index from 2
    /// upward. The list therefore needs at least three entries for that range to yield a valid
    /// index.
    /// </summary>
    public List<Texture> list_MatTextures = new List<Texture>();

    #region Slider / Draggable Variables
        /// <summary>
        /// Largest count per axis. OnStart sets all three to 6, and that value also sizes the block
        /// pool and the slider step.
        /// </summary>
        int maxWidth;
        int maxLength;
        int maxHeight;
    #endregion
    #region Example Block Variables
        /// <summary>
        /// Denominator label on the example block. Question_SetUp writes the shared denominator
        /// here and then parses this text back for its fraction maths.
        /// </summary>
        UILabel block_Example_Denominator;
        /// <summary>
        /// For each fraction, label1 holds the numerator, label2 the denominator and label3 the
        /// whole-number part of a mixed number.
        /// </summary>
        UILabel x_label1;
        UILabel x_label2;
        UILabel x_label3;
        UILabel y_label1;
        UILabel y_label2;
        UILabel y_label3;
        UILabel z_label1;
        UILabel z_label2;
        UILabel z_label3;
    #endregion
    #region Slider Labels
        /// <summary>
        /// Number labels on each slider (child 3). Anim_Submit reads their text, not the slider
        /// values, as the submitted answer.
        /// </summary>
        UILabel sliderX_UiLabel;
        UILabel sliderZ_UiLabel;
        UILabel sliderY_UiLabel;
    #endregion

    #region References
        public Animator cannon_Animator;
        public Transform block_Obj;
        public Transform block_Pool;
        public Transform block_Parent;
        public Transform block_Example;
        public Transform buildings;
        public Transform dude_Parent;
        public Transform cannon_Labels;
        public Transform frac_X;
        public Transform frac_Y;
        public Transform frac_Z;
        public GameObject smoke;
        public UIWidget hook;
        public UISlider sliderX;
        public UISlider sliderY;
        public UISlider sliderZ;
        public BoxCollider2D button_Submit_BoxCollider2D;
        public TweenPosition machineOrange_TweenPos;
        TweenPosition block_Example_TweenPos;
        public TweenScale dialogue_TweenScale;
        public TweenScale CannonDoorL_TweenScale;
        public TweenScale CannonDoorR_TweenScale;
        public TweenScale cover_TweenScale;
        TweenAlpha cannon_Labels_TweenAlpha;
        TweenColor cannon_Labels_Width;
        TweenColor cannon_Labels_Length;
        TweenColor cannon_Labels_Height;
        public TweenColor cannon_Labels_Total;
        public TweenHeight CannonBottom_TweenHeight;
        TweenHeight hook_TweenHeight;

        public List<AudioClip> list_CollapseAudios = new List<AudioClip>();
        public AudioClip audio_Whoosh;
        public AudioClip audio_Ding;
        public AudioClip audio_Buzz;
        public AudioClip audio_CannonReady;
        public AudioClip audio_CannonFire;
        public AudioClip audio_Click;

        #region Correct Answer Display
            /// <summary>
            /// Panel shown after a wrong answer. OnStart fetches its label references by child
            /// index.
            /// </summary>
            public CorrectAnswerDisplay correctAnsDisplay;
            UILabel correctAnsDisplay_XLabel1;
            UILabel correctAnsDisplay_XLabel2;
            UILabel correctAnsDisplay_XLabel3;
            UILabel correctAnsDisplay_YLabel1;
            UILabel correctAnsDisplay_YLabel2;
            UILabel correctAnsDisplay_YLabel3;
            UILabel correctAnsDisplay_ZLabel1;
            UILabel correctAnsDisplay_ZLabel2;
            UILabel correctAnsDisplay_ZLabel3;
            UILabel correctAnsDisplay_Ans1;
            UILabel correctAnsDisplay_Ans2;
            UILabel correctAnsDisplay_Ans3;
        #endregion
    #endregion


    #region Voice Over 
        /// <summary>
        /// Prevents question voice-overs from overlapping. RunQuestionAudio and RunQuestionAudio2
        /// hold it while their clip plays.
        /// </summary>
        bool isPlayingVO = false;
        public VoiceOverAssetBundleHandler gameVoiceOverHandler;
        public VoiceOverAssetBundleHandler numberVoiceOverHandler;
        public NumberStatementVoiceOver numberStatementVO;
    #endregion


    #region Tutorial Variables
    public Animator hand; 

    /// <summary>
    /// Idle seconds counted by Update. The hint hand appears once this reaches handDuration, which
    /// OnStart sets to 8 s.
    /// </summary>
    float handTimer;
    float handDuration;
    #endregion

    /// <summary>
    /// Animator on the submit button. Anim_Submit switches it off, and Slider_AdjustNumber switches
    /// it back on at the next slider change.
    /// </summary>
    Animator submitAnimator;
    #endregion

    #region overrides
    /// <summary>
    /// Parses the server JSON. In adaptive mode it also passes the data to AdaptiveLearningManager
    /// when online and reports how many questions each difficulty holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P319>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each difficulty level to its question count; e.g. groups "1" with 4 questions
            // and "2" with 6 give {1:4, 2:6}. int.Parse throws on non-numeric difficulty text, and
            // Add throws if two groups share a level.
            Dictionary<int, int> diffLevelAndQuestionCount = new Dictionary<int, int>();

            for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
            {
                diffLevelAndQuestionCount.Add(
                    int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count
                    );

            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(diffLevelAndQuestionCount);
        }
    }

    /// <summary>
    /// Linear search by exact string match on difficulty. Returns the first matching group's list,
    /// or null when no group matches.
    /// </summary>
    List<ResponseQuestion_P319> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question source. Tutorial and useDummyData use the dummy list, and normal mode
    /// indexes the flat list by GetCurrentQuestionIndex. Adaptive mode takes the group for
    /// AdaptiveLearningManager's current level and indexes it by that manager's own question index.
    /// If neither mode applies, it falls back to the dummy list.
    /// </summary>
    protected ResponseQuestion_P319 GetCurrentQuestion()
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
                    int tempDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var tempQuestions = GetQuestions(tempDifficulty.ToString());

                    int tempCurrentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return tempQuestions[tempCurrentQuestionIndex];
                }

            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time scene setup. It caches labels by child path, fills the block pool and rewinds each
    /// tween to its start. Input stays locked until Anim_Start.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        // Locks input and the hint hand until Anim_Start clears the flag after the intro tweens.
        bool_Submitting = true;

        audioSource = GetComponent<AudioSource>();

        // These paths depend on the exact child order of the correct-answer prefab. The X, Z and Y
        // labels sit under children 0, 2 and 4, and Question_SetUp fills them with the first,
        // second and third fraction respectively.
        correctAnsDisplay_XLabel1 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<UILabel>();
        correctAnsDisplay_XLabel2 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<UILabel>();
        correctAnsDisplay_XLabel3 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(0).GetChild(0).GetComponent<UILabel>();

        correctAnsDisplay_YLabel1 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<UILabel>();
        correctAnsDisplay_YLabel2 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(4).GetChild(1).GetChild(1).GetComponent<UILabel>();
        correctAnsDisplay_YLabel3 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(4).GetChild(0).GetComponent<UILabel>();

        correctAnsDisplay_ZLabel1 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<UILabel>();
        correctAnsDisplay_ZLabel2 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UILabel>();
        correctAnsDisplay_ZLabel3 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(2).GetChild(0).GetComponent<UILabel>();

        // The answer boxes are children 0, 2 and 4 of child 3, and each receives one numerator.
        correctAnsDisplay_Ans1 = correctAnsDisplay.animStuff_Parent.GetChild(3).GetChild(0).GetComponent<UILabel>();
        correctAnsDisplay_Ans2 = correctAnsDisplay.animStuff_Parent.GetChild(3).GetChild(2).GetComponent<UILabel>();
        correctAnsDisplay_Ans3 = correctAnsDisplay.animStuff_Parent.GetChild(3).GetChild(4).GetComponent<UILabel>();

        #region Voice Over Setup
            numberStatementVO.Initialize();

            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        #endregion

        isPlayingVO = false;

        // Six per axis gives slider steps of 1/6 and a pool sized for the largest 6x6x6 stack.
        maxWidth = maxLength = maxHeight = 6;

        cover_TweenScale.ResetToBeginning();

        // Blocks left under block_Parent or block_Pool are destroyed, and the pool is rebuilt
        // below. The pool object is inactive, so any block parented to it is hidden.
        list_Nodes.Clear();
        NGUITools.DestroyChildren(block_Parent);
        block_Pool.gameObject.SetActive(false);
        NGUITools.DestroyChildren(block_Pool);

        #region Clone Pool Instances
            // Creates 6*6*6+1 = 217 clones, enough for the largest grid that Slider_AdjustGrid or
            // Anim_Submit can request, since each axis tops out at 6.
            for (int i = 0; i < (maxWidth * maxLength * maxHeight) + 1; i++)
            {
                Transform block = Instantiate(block_Obj).transform;
                block.parent = block_Pool;
                block.localScale = Vector3.one;
                block.localEulerAngles = new Vector3(0, -90f, 90f);
            }
        #endregion

        // The example block always shows a numerator of 1 over the shared denominator.
        block_Example.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "1";
        block_Example_Denominator = block_Example.GetChild(1).GetChild(1).GetComponent<UILabel>();
        // Chained assignment: block_Pool and the example cube's child both take block_Parent's
        // local rotation.
        block_Example.GetChild(0).GetChild(0).localEulerAngles = block_Pool.localEulerAngles = block_Parent.localEulerAngles;

        x_label1 = frac_X.GetChild(1).GetChild(0).GetComponent<UILabel>();
        x_label2 = frac_X.GetChild(1).GetChild(1).GetComponent<UILabel>();
        x_label3 = frac_X.GetChild(0).GetComponent<UILabel>();

        y_label1 = frac_Y.GetChild(1).GetChild(0).GetComponent<UILabel>();
        y_label2 = frac_Y.GetChild(1).GetChild(1).GetComponent<UILabel>();
        y_label3 = frac_Y.GetChild(0).GetComponent<UILabel>();

        z_label1 = frac_Z.GetChild(1).GetChild(0).GetComponent<UILabel>();
        z_label2 = frac_Z.GetChild(1).GetChild(1).GetComponent<UILabel>();
        z_label3 = frac_Z.GetChild(0).GetComponent<UILabel>();
        
        // The fractions stay hidden until Anim_Start shows them.
        frac_X.gameObject.SetActive(false);
        frac_Y.gameObject.SetActive(false);
        frac_Z.gameObject.SetActive(false);

        sliderX_UiLabel = sliderX.transform.GetChild(3).GetComponent<UILabel>();
        sliderY_UiLabel = sliderY.transform.GetChild(3).GetComponent<UILabel>();
        sliderZ_UiLabel = sliderZ.transform.GetChild(3).GetComponent<UILabel>();
        
        dialogue_TweenScale.ResetToBeginning();

        smoke.SetActive(false);
        // Moves the smoke object and its direct children to layer 10. Deeper descendants keep
        // their own layers.
        smoke.layer = 10;

        foreach (Transform child in smoke.transform)
        {
            child.gameObject.layer = 10;
        }

        cannon_Animator.Play("Null");

        // Gives the cannon's animation-event script a back reference to this manager.
        CannonBottom_TweenHeight.transform.parent.GetComponent<CannonAnimEvents_P319_AL>().manager = this;
        CannonBottom_TweenHeight.ResetToBeginning();
        
        CannonDoorL_TweenScale.ResetToBeginning();
        CannonDoorR_TweenScale.ResetToBeginning();

        machineOrange_TweenPos.enabled = false;
        // Places the machine at x and z 0 and at its tween's start height. Anim_Submit applies the
        // same reset after moving it.
        machineOrange_TweenPos.transform.localPosition = new Vector3(0f, machineOrange_TweenPos.from.y, 0f);

        // The hook, the cannon label fade and the three label colour tweens are fetched here by
        // component or child index (0, 2 and 4) and rewound to their start.
        hook_TweenHeight = hook.GetComponent<TweenHeight>();
        hook_TweenHeight.ResetToBeginning();

        cannon_Labels_TweenAlpha = cannon_Labels.GetComponent<TweenAlpha>();
        cannon_Labels_TweenAlpha.ResetToBeginning();
        cannon_Labels_Width = cannon_Labels.GetChild(0).GetComponent<TweenColor>();
        cannon_Labels_Length = cannon_Labels.GetChild(2).GetComponent<TweenColor>();
        cannon_Labels_Height = cannon_Labels.GetChild(4).GetComponent<TweenColor>();

        // Submit stays unclickable until Anim_Start enables it together with the slider thumbs.
        button_Submit_BoxCollider2D.enabled = false;
        submitAnimator = button_Submit_BoxCollider2D.GetComponent<Animator>();

        hand.gameObject.SetActive(false);
        handTimer = 0;
        handDuration = 8f;

        // Reset sets each slider to one step, so Slider_AdjustGrid then shows a single preview
        // block.
        Reset();
        Slider_AdjustGrid();
    }
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode AdaptiveLearningManager calls InitializeQuestion both for a new
            // question and for a replay.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }
    protected override void OnJsonDataDeserialized()
    {

    }
    protected override void OnGameReady()
    {
        base.OnGameReady();

    }
    protected override void OnGameStarted()
    {
        // Game start, the tutorial and each next question all lead into Question_SetUp through
        // InitializeQuestion.
        InitializeQuestion();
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
        InitializeQuestion();
    }
    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        
    }

    protected override void RunSubmittingAnswer()
    {
        // The normal and tutorial submit paths run the same animation. Anim_Submit ignores the
        // call while bool_Submitting is set.
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five questions with ids 0 to 4 and sets the question field to a fixed three-fraction
    /// string. The question objects themselves get no question text, so the dummy path in
    /// Question_SetUp works from the field.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        dummyQuestionList = new List<ResponseQuestion_P319>();

        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P319 tempQuestion = new ResponseQuestion_P319();

            tempQuestion.id = i.ToString();
            question = "1/2,2/2,3/2";

            dummyQuestionList.Add(tempQuestion);
        }
    }
    #endregion

    void Update()
    {
        // Any touch, mouse press or the input lock resets the idle timer and hides the hand.
        if (bool_Submitting == true || Input.touchCount > 0 || Input.GetMouseButton(0) == true)
        {
            handTimer = 0;

            if (hand.gameObject.activeSelf == true)
            {
                hand.gameObject.SetActive(false);
            }
        }
        else
        {
            // The timer only counts while the hand is hidden. Once it reaches handDuration the
            // hand appears, and counting stops until input hides it again.
            if (hand.gameObject.activeSelf == false)
            {
                handTimer += Time.deltaTime;

                if (handTimer >= handDuration)
                {
                    hand.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Returns the stage to its pre-question state. Blocks go back to the pool, characters and
    /// buildings return to idle, the cannon label colours go back to their start, and each slider
    /// moves to one step.
    /// </summary>
    void Reset()
    {
        list_Nodes.Clear();

        sliderX_UiLabel.color = sliderY_UiLabel.color = sliderZ_UiLabel.color = Color.white;

        // Reparenting child 0 removes it from block_Parent, so the loop ends once every block is
        // back in the pool.
        while(block_Parent.childCount > 0)
        {
            block_Parent.GetChild(0).parent = block_Pool;
        }

        foreach(Transform child in dude_Parent)
        {
            child.GetComponent<Animator>().Play("Dude_Idle");
        }

        foreach (Transform child in buildings)
        {
            child.GetComponent<Animator>().Play("Null");
        }

        cannon_Labels_Width.ResetToBeginning();
        cannon_Labels_Length.ResetToBeginning();
        cannon_Labels_Height.ResetToBeginning();
        cannon_Labels_Total.ResetToBeginning();

        // 1/6 is one step on a six-step slider, so each axis reads 1.
        sliderX.value = 1f / maxLength;
        sliderY.value = 1f / maxHeight;
        sliderZ.value = 1f / maxWidth;
    }

#region Slider Code
    public void Slider_AdjustHook()
    {
        // The hook lowers as sliderY rises: a value of 0.5 gives a height of 195, and 1 gives 0.
        hook.height = (int)(390f * (1f - sliderY.value));
    }
    public void Slider_AdjustNumber(Transform label)
    {
        // Called on each slider change with that slider's number label. It writes the truncated
        // step count, e.g. a value of 0.51 gives 0.51 * 6 = 3.06, which shows as 3.
        int oldNum = int.Parse(label.GetComponent<UILabel>().text);

        label.GetComponent<UILabel>().text = ((int)(label.parent.GetComponent<UISlider>().value * 6)).ToString();

        // While input is open, any slider below one step is pushed back to one step, so no axis
        // can be left at 0.
        if (bool_Submitting == false)
        {
            if (sliderX.value * maxLength < 1)
            {
                sliderX.value = 1f / maxLength;
            }

            if (sliderY.value * maxHeight < 1)
            {
                sliderY.value = 1f / maxHeight;
            }

            if (sliderZ.value * maxWidth < 1)
            {
                sliderZ.value = 1f / maxWidth;
            }
        }

        // Clicks only when the shown number actually changed and the old label held a positive
        // number. The pair of comparisons is a not-equal test.
        if (bool_Submitting == false && oldNum > 0)
        {
            if (int.Parse(label.GetComponent<UILabel>().text) > oldNum || int.Parse(label.GetComponent<UILabel>().text) < oldNum)
            {
                audioSource.PlayOneShot(audio_Click);
            }
        }

        // Re-enables the submit button animation that Anim_Submit switched off.
        if (submitAnimator.enabled == false)
        {
            submitAnimator.enabled = true;
        }
    }

    /// <summary>
    /// Rebuilds the preview grid. Every block returns to the pool, then floor(value * max) blocks
    /// per axis are laid out with the preview texture. sliderY sets the layers (y), sliderX the
    /// rows along z and sliderZ the columns along x. For example, X=2, Y=1 and Z=3 steps give 6
    /// blocks at x 0..2 and z 0..1.
    /// </summary>
    public void Slider_AdjustGrid()
    {


        while (block_Parent.childCount > 0)
        {
            block_Parent.GetChild(0).parent = block_Pool;
        }

        for (int i = 0; i < (int)(sliderY.value * maxHeight); i++)
        {
            for (int j = 0; j < (int)(sliderX.value * maxLength); j++)
            {
                for (int k = 0; k < (int)(sliderZ.value * maxWidth); k++)
                {
                    // Always takes the pool's first child, which then leaves the pool, so each
                    // iteration gets a new block. The pool must hold at least as many blocks as
                    // the grid needs.
                    list_Nodes.Add(block_Pool.GetChild(0));
                    Transform node = list_Nodes[list_Nodes.Count - 1];

                    node.parent = block_Parent;
                    node.name = "Node [" + j + ", " + i + ", " + k + "]";

                    node.localPosition = new Vector3(k, i, j);
                    node.GetComponent<MeshRenderer>().material.mainTexture = list_MatTextures[0];
                }
            }
        }
    }
#endregion


#region Draggable Code
    public void OnDragRelease(TweenPosition draggedObj_TweenPos)
    {
        // Entry point for drag-release events. The tween work runs in a coroutine.
        StartCoroutine(OnDragRelease_IEnum(draggedObj_TweenPos));
    }

    /// <summary>
    /// Snaps a dropped item back. If its parent's name contains Slot it goes to local zero,
    /// otherwise to a fixed rest point. Input is locked and the item's collider disabled for the
    /// tween's duration, so the item cannot be grabbed mid-move.
    /// </summary>
    IEnumerator OnDragRelease_IEnum(TweenPosition draggedObj_TweenPos)
    {
        bool_Submitting = true;

        draggedObj_TweenPos.GetComponent<BoxCollider2D>().enabled = false;

        // Starting from the current position makes the tween begin wherever the item was dropped.
        draggedObj_TweenPos.from = draggedObj_TweenPos.transform.localPosition;

        if (draggedObj_TweenPos.transform.parent.name.Contains("Slot"))
        {
            draggedObj_TweenPos.to = Vector3.zero;
        }
        else
        {
            draggedObj_TweenPos.to = new Vector3(36.2f, 9f, 0f);
        }

        draggedObj_TweenPos.ResetToBeginning();
        draggedObj_TweenPos.PlayForward();

        yield return new WaitForSeconds(draggedObj_TweenPos.duration);

        draggedObj_TweenPos.GetComponent<BoxCollider2D>().enabled = true;

        bool_Submitting = false;
    }
#endregion

#region Animations 
    /// <summary>
    /// Intro for each question: reveal the stage, show the dialogue, then open input. Each wait
    /// uses that tween's own duration, so the steps run in sequence.
    /// </summary>
    IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");

        cover_TweenScale.PlayReverse();

        yield return new WaitForSeconds(cover_TweenScale.duration);

        dialogue_TweenScale.PlayForward();

        yield return new WaitForSeconds(dialogue_TweenScale.duration);

        // Chained assignment enables the submit collider and all three slider thumbs together.
        button_Submit_BoxCollider2D.enabled = sliderX.thumb.GetComponent<BoxCollider2D>().enabled = sliderY.thumb.GetComponent<BoxCollider2D>().enabled = sliderZ.thumb.GetComponent<BoxCollider2D>().enabled = true;
        
        if (frac_X.gameObject.activeSelf == false)
        {
            frac_X.gameObject.SetActive(true);
            frac_Y.gameObject.SetActive(true);
            frac_Z.gameObject.SetActive(true);
        }

        if (GameSetting.IsAdaptiveLearningMode())
        {

            // Tells AdaptiveLearningManager the question can be answered, only after the controls
            // are enabled.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Clearing the lock allows Submit, slider clamping and the hint timer to run again.
        bool_Submitting = false;

        Slider_AdjustGrid();
    }

    public void Submit()
    {
        // Called by the submit button. Anim_Submit itself guards against running twice.
        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// The whole submit sequence. It locks input, grades the answer and rebuilds the stack from the
    /// submitted numbers. Then it plays the measuring and cannon show, drops the blocks in,
    /// celebrates or collapses, and hands over to Question_Submit.
    /// </summary>
    IEnumerator Anim_Submit()
    {
        if (bool_Submitting == false)
        {
            #region First Phase
                bool_Submitting = true;
                // Chained assignment switches off the button animation, the submit collider and
                // all three slider thumbs at once.
                submitAnimator.enabled = button_Submit_BoxCollider2D.enabled = sliderX.thumb.GetComponent<BoxCollider2D>().enabled = sliderY.thumb.GetComponent<BoxCollider2D>().enabled = sliderZ.thumb.GetComponent<BoxCollider2D>().enabled = false;
                submitAnimator.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

                #region Get Values
                    // Reads the slider labels, not the slider values, so grading uses exactly the
                    // numbers shown. X is width, Z is length and Y is height.
                    string submitWidth = sliderX_UiLabel.text;
                    string submitLength = sliderZ_UiLabel.text;
                    string submitHeight = sliderY_UiLabel.text;

                    int submitWidthInt = int.Parse(submitWidth);
                    int submitLengthInt = int.Parse(submitLength);
                    int submitHeightInt = int.Parse(submitHeight);

                    Debug.Log(submitWidth + ", " + submitLength + ", " + submitHeight);
                #endregion
                #region Check Answer
                    string[] splitAnswer = answer.Split(',');

                    // Exact string comparison with the numerators in order: width against the
                    // first fraction, length the second and height the third. For answer 3,4,2 the
                    // player needs X=3, Z=4 and Y=2.
                    if (submitWidth == splitAnswer[0] && submitLength == splitAnswer[1] && submitHeight == splitAnswer[2])
                    {
                        bool_QuestionCorrect = true;
                    }
                    else
                    {
                        bool_QuestionCorrect = false;
                    }
                #endregion

                // Removes the preview from the last block backwards, pausing 0.1 s after every
                // submitted width*length blocks. With width 3 and length 2 it pauses after every 6
                // blocks.
                int blockInt = 0;

                while (block_Parent.childCount > 0)
                {
                    block_Parent.GetChild(block_Parent.childCount - 1).parent = block_Pool;

                    blockInt += 1;

                    if (blockInt >= submitWidthInt * submitLengthInt)
                    {
                        blockInt = 0;
                        yield return new WaitForSeconds(0.1f);
                    }
                }

                list_Nodes.Clear();

                Debug.Log("Setting grid");

                // Random.Range with int bounds excludes the upper bound, so matInt runs from 2 to
                // Count-1. The whole stack shares this one texture.
                int matInt = Random.Range(2, list_MatTextures.Count);

                // Layers form the outer loop, so list_Nodes holds the bottom layer first and each
                // layer is width*length blocks long. The collapse loop in the second phase depends
                // on this order.
                for (int i = 0; i < submitHeightInt; i++)
                {
                    for (int j = 0; j < submitLengthInt; j++)
                    {
                        for (int k = 0; k < submitWidthInt; k++)
                        {
                            list_Nodes.Add(block_Pool.GetChild(0));

                            list_Nodes[list_Nodes.Count - 1].parent = block_Parent;
                            list_Nodes[list_Nodes.Count - 1].name = "Node [" + j + ", " + i + ", " + k + "]";
                            list_Nodes[list_Nodes.Count - 1].GetComponent<MeshRenderer>().material.mainTexture = list_MatTextures[matInt];
                          
                            // Each block's tween runs from 20 units above its cell down to the
                            // cell. It is only rewound here and is played later, in the drop step.
                            TweenPosition tempTween = list_Nodes[list_Nodes.Count - 1].GetComponent<TweenPosition>();
                            
                            tempTween.from = new Vector3(j, i + 20, k);
                            tempTween.to = new Vector3(j, i, k);
                            tempTween.ResetToBeginning();
                        }
                    }
                }


                yield return new WaitForSeconds(0.5f);

                // Starts the hook tween from its current height, so it moves on from wherever the
                // slider left it.
                hook_TweenHeight.from = hook.height;
                hook_TweenHeight.ResetToBeginning();
                hook_TweenHeight.PlayForward();

                yield return new WaitForSeconds(hook_TweenHeight.duration);

                dialogue_TweenScale.PlayReverse();

                yield return new WaitForSeconds(dialogue_TweenScale.duration);

                machineOrange_TweenPos.enabled = true;

                yield return new WaitForSeconds(1.5f);

                machineOrange_TweenPos.enabled = false;
                machineOrange_TweenPos.transform.localPosition = new Vector3(0f, machineOrange_TweenPos.from.y, 0f);

                // The cannon labels show the submitted numbers and their product; e.g. 3, 4 and 2
                // give a total of 24.
                cannon_Labels_Width.GetComponent<UILabel>().text = submitWidth;
                cannon_Labels_Length.GetComponent<UILabel>().text = submitLength;
                cannon_Labels_Height.GetComponent<UILabel>().text = submitHeight;
                cannon_Labels_Total.GetComponent<UILabel>().text = (submitWidthInt * submitLengthInt * submitHeightInt).ToString();

                cannon_Labels_TweenAlpha.PlayForward();

                yield return new WaitForSeconds(cannon_Labels_TweenAlpha.duration + 0.25f);

                // Width, length and height colour tweens play one after another with a ding after
                // each, then the labels fade out before the total is shown.
                cannon_Labels_Width.PlayForward();

                yield return new WaitForSeconds(cannon_Labels_Width.duration);

                audioSource.PlayOneShot(audio_Ding);

                yield return new WaitForSeconds(0.25f);

                cannon_Labels_Length.PlayForward();

                yield return new WaitForSeconds(cannon_Labels_Length.duration);

                audioSource.PlayOneShot(audio_Ding);

                yield return new WaitForSeconds(0.25f);

                cannon_Labels_Height.PlayForward();

                yield return new WaitForSeconds(cannon_Labels_Height.duration);

                audioSource.PlayOneShot(audio_Ding);

                yield return new WaitForSeconds(0.5f);
            
                cannon_Labels_TweenAlpha.PlayReverse();

                yield return new WaitForSeconds(cannon_Labels_TweenAlpha.duration);

                cannon_Labels_Total.PlayForward();

                yield return new WaitForSeconds(cannon_Labels_Total.duration);

                audioSource.PlayOneShot(audio_Ding);

                yield return new WaitForSeconds(0.5f);

                // Cannon bottom and doors open together, and the wait covers the bottom tween plus
                // 0.25 s.
                CannonBottom_TweenHeight.PlayForward();
                CannonDoorL_TweenScale.PlayForward();
                CannonDoorR_TweenScale.PlayForward();

                audioSource.PlayOneShot(audio_CannonReady);

                yield return new WaitForSeconds(CannonBottom_TweenHeight.duration + 0.25f);

                cannon_Animator.Play("Cannon_Firing");

                // Waits for the current layer-0 state's length plus 0.25 s, then returns the
                // cannon to its Null state and closes it.
                yield return new WaitForSeconds(cannon_Animator.GetCurrentAnimatorStateInfo(0).length + 0.25f);

                cannon_Animator.Play("Null");

                CannonBottom_TweenHeight.PlayReverse();
                CannonDoorL_TweenScale.PlayReverse();
                CannonDoorR_TweenScale.PlayReverse();

                audioSource.PlayOneShot(audio_CannonReady);

                yield return new WaitForSeconds(CannonBottom_TweenHeight.duration + 0.25f);

                Debug.Log("Playing grid tween");

                // Drops the blocks one at a time, 0.01 s apart, in list order with the bottom
                // layer first. It then waits one tween duration plus 0.5 s, taking the first
                // node's duration as the duration for all of them.
                foreach (Transform node in list_Nodes)
                {
                    node.GetComponent<TweenPosition>().PlayForward();

                    yield return new WaitForSeconds(0.01f);
                }

                yield return new WaitForSeconds(list_Nodes[0].GetComponent<TweenPosition>().duration + 0.5f);
            #endregion

            #region Second Phase
                if (bool_QuestionCorrect == true)
                {
                    foreach(Transform child in buildings)
                    {
                        child.GetComponent<Animator>().Play("Building_Yay");
                    }

                    foreach(Transform child in dude_Parent)
                    {
                        // Rebind resets each character's animator so Dude_Succeed plays from a
                        // fresh state.
                        child.GetComponent<Animator>().Rebind();
                        child.GetComponent<Animator>().Play("Dude_Succeed");
                    }
                }
                else
                {
                    #region Initializing Objects
                        AudioSource block_Parent_AudioSource = block_Parent.GetComponent<AudioSource>();
                        TweenPosition block_Parent_TweenPos = block_Parent.GetComponent<TweenPosition>();
                        
                        foreach(Transform child in smoke.transform)
                        {
                            // MainModule is a struct view onto the particle system, so setting
                            // loop on the local copy still changes the system.
                            ParticleSystem.MainModule tempMain = child.GetComponent<ParticleSystem>().main;

                            tempMain.loop = true;
                        }
                        
                        AudioSource shake_AudioSource = block_Parent.parent.GetComponent<AudioSource>();
                        TweenPosition shake_TweenPos = block_Parent.parent.GetComponent<TweenPosition>();
                        // Enabling the parent's tween and audio starts the shake while the smoke
                        // runs.
                        shake_TweenPos.enabled = true;
                        shake_AudioSource.enabled = true;

                        smoke.SetActive(true);
                    #endregion

                    yield return new WaitForSeconds(1f);

                    // Collapses one layer at a time. Layer i's blocks sit at list indices i*w*l
                    // through i*w*l+w*l-1; they return to the pool, and block_Parent slides down
                    // one block height. A 2x3x4 stack gives four steps of six blocks each.
                    for (int i = 0; i < submitHeightInt; i++)
                    {
                        for (int j = 0; j < submitWidthInt * submitLengthInt; j++)
                        {
                            list_Nodes[j + i * (submitWidthInt * submitLengthInt)].parent = block_Pool;
                        }

                        block_Parent_TweenPos.from = block_Parent.localPosition;
                        block_Parent_TweenPos.to = block_Parent.localPosition - new Vector3(0, block_Parent.localScale.y, 0);
                        block_Parent_TweenPos.ResetToBeginning();
                        block_Parent_TweenPos.PlayForward();

                        // Random.Range with int bounds excludes the upper bound, so every collapse
                        // clip can be picked.
                        block_Parent_AudioSource.PlayOneShot(list_CollapseAudios[Random.Range(0, list_CollapseAudios.Count)]);

                        yield return new WaitForSeconds(block_Parent_TweenPos.duration + 0.5f);
                    }

                    // Turning off looping lets current particles finish. The wait then covers the
                    // first smoke child's start lifetime plus 0.25 s.
                    foreach (Transform child in smoke.transform)
                    {
                        ParticleSystem.MainModule tempMain = child.GetComponent<ParticleSystem>().main;

                        tempMain.loop = false;
                    }

                    yield return new WaitForSeconds(smoke.transform.GetChild(0).GetComponent<ParticleSystem>().main.startLifetimeMultiplier + 0.25f);

                    #region Start Stuff Up Again
                        // Rewinds block_Parent's tween to a fixed start point, stops the shake and
                        // re-centres the shaking parent on x.
                        block_Parent_TweenPos.from = new Vector3(0, 273f, 1000f);
                        block_Parent_TweenPos.ResetToBeginning();
                        
                        AudioSource reset_AudioSource = block_Parent.parent.GetComponent<AudioSource>();
                        TweenPosition reset_TweenPos = block_Parent.parent.GetComponent<TweenPosition>();
                        reset_TweenPos.enabled = false;
                        reset_AudioSource.enabled = false;
                        block_Parent.parent.localPosition = new Vector2(0, block_Parent.parent.localPosition.y);
                        smoke.SetActive(false);
                    #endregion

                    foreach (Transform child in buildings)
                    {
                        child.GetComponent<Animator>().Play("Building_Nay");
                    }
                }
                
                // Started rather than awaited, so this coroutine ends while Question_Submit
                // carries on. bool_Submitting stays set until the next Anim_Start clears it.
                StartCoroutine(Question_Submit());
            #endregion
        }
    }
#endregion

#region Voice Over 

    /// <summary>
    /// After 0.5 s, plays the intro line and waits for the value PlayVoiceOverByContext returns
    /// plus 0.2 s, then chains into the question prompt.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(0.5f);

        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");

        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);

        isPlayingVO = false;

        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        // Replays the question prompt on click unless a voice-over started by these handlers is
        // still running.
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio());
        }
    }

    public void OnClickQuestionAudio2()
    {
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio2());
        }
    }

    IEnumerator RunQuestionAudio()
    {
        // Holds isPlayingVO for the value PlayVoiceOverByContext returns plus 0.2 s, which blocks
        // repeat clicks.
        isPlayingVO = true;

        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");

        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);

        isPlayingVO = false;
    }

    IEnumerator RunQuestionAudio2()
    {
        isPlayingVO = true;

        gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");

        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);

        isPlayingVO = false;
    }
#endregion

#region Question Code
    /// <summary>
    /// Sets up the current question and its fraction labels
    /// </summary>
    void Question_SetUp()
    {
        Debug.Log("Setting Up Question");

        // Reset runs first so the sliders and grid start from one step before the new question
        // appears.
        Reset();

        #region Get Values
            // With question data loaded, difficulty comes from AdaptiveLearningManager in either
            // mode. Without data it is fixed at 5. It feeds only the log line below.
            if (questionData != null)
            {
                 difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
            }
            else
            {
                difficulty = "5";
            }
            
            // No data means dummy mode, where GenerateDummyQuestions sets the question field
            // directly.
            if (questionData == null)
            {
                GenerateDummyQuestions();
            }
            else
            {
                Debug.Log("Question Found");
                question = GetCurrentQuestion().question;
            }
        #endregion

        #region Format 
            // Splits e.g. 7/3,4/3,6/3 into three fractions, and answer becomes the numerators
            // 7,4,6. Each part needs a slash and an integer numerator, or the parsing below
            // throws.
            string[] tempS = question.Split(',');
            string[] denoX_String = tempS[0].Split('/');
            string[] denoY_String = tempS[1].Split('/');
            string[] denoZ_String = tempS[2].Split('/');

            answer = denoX_String[0] + "," + denoY_String[0] + "," + denoZ_String[0];

            Debug.Log("Q: " + question + ", A: " + answer + ", D: " + difficulty);
        #endregion

        #region Display Fractions
        #region Block Example Denominator
            // Only the first fraction's denominator is read. It goes to every denominator label
            // and the example block, and the branches below parse it back from
            // block_Example_Denominator.text.
            correctAnsDisplay_ZLabel2.text = correctAnsDisplay_YLabel2.text = correctAnsDisplay_XLabel2.text = z_label2.text = y_label2.text = x_label2.text = block_Example_Denominator.text = denoX_String[1];
        #endregion
        #region X
        // Lays out the first fraction as a proper fraction, mixed number or whole number. With
        // denominator 3: numerator 2 shows 2/3 centred with no whole part. Numerator 7 gives 7/3 =
        // 2 at x -70 and 7-3*2 = 1 over 3 at x 30. Numerator 6 shows 2 centred with the fraction
        // hidden.
        if (int.Parse(denoX_String[0]) < int.Parse(block_Example_Denominator.text))
        {
            x_label3.gameObject.SetActive(false);
            correctAnsDisplay_XLabel3.gameObject.SetActive(false);

            x_label1.text = correctAnsDisplay_XLabel1.text = denoX_String[0];
            correctAnsDisplay_XLabel1.transform.parent.localPosition = x_label1.transform.parent.localPosition = new Vector3(0f, 0f, 0f);
            x_label1.transform.parent.gameObject.SetActive(true);
            correctAnsDisplay_XLabel1.transform.parent.gameObject.SetActive(true);
        }
        else if (int.Parse(denoX_String[0]) >= int.Parse(block_Example_Denominator.text))
        {
            x_label3.gameObject.SetActive(true);
            correctAnsDisplay_XLabel3.gameObject.SetActive(true);

            if (int.Parse(denoX_String[0]) % int.Parse(block_Example_Denominator.text) > 0)
            {
                x_label3.text = correctAnsDisplay_XLabel3.text = (int.Parse(denoX_String[0]) / int.Parse(block_Example_Denominator.text)).ToString();
                correctAnsDisplay_XLabel3.transform.localPosition = x_label3.transform.localPosition = new Vector3(-70f, 0f, 0f);
                x_label1.text = correctAnsDisplay_XLabel1.text = (int.Parse(denoX_String[0]) - int.Parse(block_Example_Denominator.text) * int.Parse(x_label3.text)).ToString();
                correctAnsDisplay_XLabel1.transform.parent.localPosition = x_label1.transform.parent.localPosition = new Vector3(30f, 0f, 0f);
                x_label1.transform.parent.gameObject.SetActive(true);
                correctAnsDisplay_XLabel1.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                x_label3.text = correctAnsDisplay_XLabel3.text = (int.Parse(denoX_String[0]) / int.Parse(block_Example_Denominator.text)).ToString();
                correctAnsDisplay_XLabel3.transform.localPosition = x_label3.transform.localPosition = new Vector3(0f, 0f, 0f);
                x_label1.transform.parent.gameObject.SetActive(false);
                correctAnsDisplay_XLabel1.transform.parent.gameObject.SetActive(false);
            }
        }
        #endregion
        #region Y
        // Second fraction, with the same three-way layout, written to the z labels and the panel's
        // Z labels.
        if (int.Parse(denoY_String[0]) < int.Parse(block_Example_Denominator.text))
        {
            z_label3.gameObject.SetActive(false);
            correctAnsDisplay_ZLabel3.gameObject.SetActive(false);

            z_label1.text = correctAnsDisplay_ZLabel1.text = denoY_String[0];
            correctAnsDisplay_ZLabel1.transform.parent.localPosition = z_label1.transform.parent.localPosition = new Vector3(0f, 0f, 0f);
            z_label1.transform.parent.gameObject.SetActive(true);
            correctAnsDisplay_ZLabel1.transform.parent.gameObject.SetActive(true);
        }
        else if (int.Parse(denoY_String[0]) >= int.Parse(block_Example_Denominator.text))
        {
            z_label3.gameObject.SetActive(true);
            correctAnsDisplay_ZLabel3.gameObject.SetActive(true);

            if (int.Parse(denoY_String[0]) % int.Parse(block_Example_Denominator.text) > 0)
            {
                z_label3.text = correctAnsDisplay_ZLabel3.text = (int.Parse(denoY_String[0]) / int.Parse(block_Example_Denominator.text)).ToString();
                correctAnsDisplay_ZLabel3.transform.localPosition = z_label3.transform.localPosition = new Vector3(-70f, 0f, 0f);
                z_label1.text = correctAnsDisplay_ZLabel1.text = (int.Parse(denoY_String[0]) - int.Parse(block_Example_Denominator.text) * int.Parse(z_label3.text)).ToString();
                correctAnsDisplay_ZLabel1.transform.parent.localPosition = z_label1.transform.parent.localPosition = new Vector3(30f, 0f, 0f);
                z_label1.transform.parent.gameObject.SetActive(true);
                correctAnsDisplay_ZLabel1.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                z_label3.text = correctAnsDisplay_ZLabel3.text = (int.Parse(denoY_String[0]) / int.Parse(block_Example_Denominator.text)).ToString();
                correctAnsDisplay_ZLabel3.transform.localPosition = z_label3.transform.localPosition = new Vector3(0f, 0f, 0f);
                z_label1.transform.parent.gameObject.SetActive(false);
                correctAnsDisplay_ZLabel1.transform.parent.gameObject.SetActive(false);
            }
        }
        #endregion
        #region Z
        // Third fraction, with the same layout, written to the y labels and the panel's Y labels.
        if (int.Parse(denoZ_String[0]) < int.Parse(block_Example_Denominator.text))
        {
            y_label3.gameObject.SetActive(false);
            correctAnsDisplay_YLabel3.gameObject.SetActive(false);

            y_label1.text = correctAnsDisplay_YLabel1.text = denoZ_String[0];
            correctAnsDisplay_YLabel1.transform.parent.localPosition = y_label1.transform.parent.localPosition = new Vector3(0f, 0f, 0f);
            y_label1.transform.parent.gameObject.SetActive(true);
            correctAnsDisplay_YLabel1.transform.parent.gameObject.SetActive(true);
        }
        else if (int.Parse(denoZ_String[0]) >= int.Parse(block_Example_Denominator.text))
        {
            y_label3.gameObject.SetActive(true);
            correctAnsDisplay_YLabel3.gameObject.SetActive(true);

            if (int.Parse(denoZ_String[0]) % int.Parse(block_Example_Denominator.text) > 0)
            {
                y_label3.text = correctAnsDisplay_YLabel3.text = (int.Parse(denoZ_String[0]) / int.Parse(block_Example_Denominator.text)).ToString();
                correctAnsDisplay_YLabel3.transform.localPosition = y_label3.transform.localPosition = new Vector3(-70f, 0f, 0f);
                y_label1.text = correctAnsDisplay_YLabel1.text = (int.Parse(denoZ_String[0]) - int.Parse(block_Example_Denominator.text) * int.Parse(y_label3.text)).ToString();
                correctAnsDisplay_YLabel1.transform.parent.localPosition = y_label1.transform.parent.localPosition = new Vector3(30f, 0f, 0f);
                y_label1.transform.parent.gameObject.SetActive(true);
                correctAnsDisplay_YLabel1.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                y_label3.text = correctAnsDisplay_YLabel3.text = (int.Parse(denoZ_String[0]) / int.Parse(block_Example_Denominator.text)).ToString();
                correctAnsDisplay_YLabel3.transform.localPosition = y_label3.transform.localPosition = new Vector3(0f, 0f, 0f);
                y_label1.transform.parent.gameObject.SetActive(false);
                correctAnsDisplay_YLabel1.transform.parent.gameObject.SetActive(false);
            }
        }
        #endregion
        #endregion

        #region Answer Boxes
        // The answer boxes show the raw numerators, not the mixed form.
        correctAnsDisplay_Ans1.text = denoX_String[0];
        correctAnsDisplay_Ans2.text = denoY_String[0];
        correctAnsDisplay_Ans3.text = denoZ_String[0];
        #endregion

        // Anim_Start reveals the stage and unlocks input once its tweens finish.
        StartCoroutine(Anim_Start());
    }

    IEnumerator Question_Submit()
    {
        // Finishes a graded question. It plays win or lose feedback and waits for it to end, shows
        // the correct answer after a miss, records the answer, and in normal mode scores and then
        // advances or ends the game.
        Debug.Log("Question Submit");

        JsonAnswer userAnswer = new JsonAnswer();

        // Only a correct answer increases the correct count. The correct field is sent as the
        // string 1 or 0.
        if (bool_QuestionCorrect == true)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            userAnswer.correct = "0";
            ShowWrong();
        }

        // Normal mode waits a fixed 1.5 s. Adaptive mode polls every frame, at least once, until
        // the feedback controller's animation ends.
        if ( GameSetting.IsNormalGameMode())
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

        // After a miss the panel slides in from x 2000 and holds for 2 s beyond its tween plus
        // 0.25 s. It then slides out to x -2000 and is hidden.
        if (bool_QuestionCorrect == false)
        {
            correctAnsDisplay.corrAnsUi_qLabel().text = question;
            correctAnsDisplay.panel.gameObject.SetActive(true);

            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(0f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            yield return new WaitForSeconds(2f);

            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(0f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);
        }
        
        #region Record User Answer
        // GetCurrentQuestion is called again here, so the current question index must still point
        // at the graded question.
        userAnswer.question_id = GetCurrentQuestion().id;
        // Records the shown label text for each axis, e.g. Width: 3, Length: 4, Height: 2.
        userAnswer.answer = "Width: " + sliderX_UiLabel.text + ", Length: " + sliderZ_UiLabel.text + ", Height: " + sliderY_UiLabel.text;

        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        #region Normal
        // UpdateUserScore is awaited so scoring finishes before the game ends or moves to the next
        // question.
        if (GameSetting.IsNormalGameMode())
        {
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(UpdateUserScore());
                yield return new WaitForSeconds(0.2f);

                // In accuracy mode a wrong answer resets the correct count and ends the game.
                // Any other case moves on to the next question.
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

        #endregion

        #endregion

        // Plays the cover forward in both modes. Anim_Start plays it in reverse for the next
        // question.
        cover_TweenScale.PlayForward();
    }
    #endregion
}
