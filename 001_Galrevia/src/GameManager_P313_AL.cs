/*
 * Runs a fraction question in which a cake is cut into pieces and shared among a row of cake
 * eaters, and drives its intro, submission and tutorial animations. Question data arrives as JSON
 * and is stored in questionData; GetCurrentQuestion picks the active question by game status,
 * dummy flag and game mode, and every other method reads it through that call. InitializeQuestion
 * destroys the objects spawned for the previous question, builds a stack of cake, hand and ghost
 * sprites from the denominator digit, spawns one eater per question_param_2, and then starts
 * RunAnimationOfInitializingQuestion, which turns input on only when it ends. Submission compares
 * answerlabel's text with the answer string, redistributes the cake among the eaters' slots,
 * records the answer, and in normal mode moves to the next question or ends the game.
 * tutorialIndex, togglelines, start, split and the spawned-object lists are shared across these
 * methods, so the order of calls matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Newtonsoft.Json;

public class GameManager_P313_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Filled only by DeserializeObjectFromJson. Normal mode reads data.questions by index, and
    /// adaptive mode reads data.all_questions grouped by difficulty.
    /// </summary>
    JsonResponse_P312 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and read only when useDummyData is true and the game is not
    /// in the tutorial, indexed by GetCurrentQuestionIndex.
    /// </summary>
    List<ResponseQuestion_P312> dummyQuestionList;

    /// <summary>
    /// Position in tutorialStepObjectList. GoToNextTutorialStep shows the step at this index and
    /// then adds one. ToogleLines advances only at 2, and answerincrease and answerdecrease only at
    /// 3. The tutorial submit coroutine jumps it to 8 when correct or 4 when wrong.
    /// </summary>
    int tutorialIndex = 0;
    /// <summary>
    /// Copied into the first dummy question's question_param_1. InitializeQuestion splits that
    /// value on '/' and reads the first character of each side, so it must hold text such as "1/3"
    /// whenever dummy data is used.
    /// </summary>
    public string mm;


    public Animator questionanim;
    public AudioClip clicksound;
    public AudioClip swoosh;
    public UI2DSprite cake;
    public GameObject line;
    public GameObject linesparent;
    public GameObject cakeparent;
    public GameObject hintui;
    public UILabel qdenom;
    public UILabel qnumer;
    public UILabel qwhole;
    public UILabel answerlabel;
    public GameObject answerpanel;
    public GameObject tutorialhighlight1;
    public GameObject tutorialhighlight2;
    public GameObject tutorialhighlight3;
    public GameObject tutorialhighlight4;
    /// <summary>
    /// Tutorial step objects, shown one at a time by GoToNextTutorialStep and all hidden when a
    /// tutorial answer is submitted.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public List<GameObject> questionobject = new List<GameObject>();
    public List<GameObject> lines = new List<GameObject>();
    /// <summary>
    /// StealHands, takeawaycakes, ghostcakes and CakeEaters hold objects spawned at runtime.
    /// InitializeQuestion destroys and clears all four at the start of each question; the submit
    /// coroutines also reuse takeawaycakes for the shared pieces.
    /// </summary>
    public List<GameObject> StealHands = new List<GameObject>();
    public List<GameObject> takeawaycakes = new List<GameObject>();
    public List<GameObject> ghostcakes = new List<GameObject>();
    /// <summary>
    /// Fixed eater slots, indexed from 0. Eaters go into slots 0 to question_param_2 minus 1, and
    /// the wrong-answer path also uses slot question_param_2 itself, so this list needs at least
    /// question_param_2 plus one entries.
    /// </summary>
    public List<TweenPosition> CakeEaterParent = new List<TweenPosition>();
    /// <summary>
    /// Eater prefabs. Random.Range(1,6) picks an index from 1 to 5, so this needs at least six
    /// entries, and entry 0 is never chosen.
    /// </summary>
    public List<GameObject> CakeEatersPrefab = new List<GameObject>();
    public List<GameObject> CakeEaters = new List<GameObject>();

    /// <summary>
    /// Height of the most recent ghost cake, which is the cake height minus 128 for the current
    /// denominator. ToogleLines divides it by the whole count to space the subdivision lines on
    /// each ghost.
    /// </summary>
    int ghostheight;
    /// <summary>
    /// True while no guide lines exist. ToogleLines builds lines and sets it false, or destroys
    /// them and sets it true. OnStart sets it true before the first question.
    /// </summary>
    bool togglelines;
    /// <summary>
    /// False while InitializeQuestion is building the scene and true after, which makes ToogleLines
    /// choose the setup layout or the subdivision layout.
    /// </summary>
    bool start;
    /// <summary>
    /// Scratch array that the wrong-answer paths use to find each eater's NormalSet and SadSet
    /// sprites, including inactive ones.
    /// </summary>
    UI2DSprite[] parts;
    public BoxCollider2D submitcollider;
    public BoxCollider2D arrowupcollider;
    public BoxCollider2D arrowdowncollider;
    public GameObject transition;
    public GameObject tutorialsuccess;
    public GameObject stealhand;
    public GameObject cutcake;
    public bool submit = false;
    public bool input = false;
    /// <summary>
    /// Set true only after a wrong answer in the tutorial.
    /// </summary>
    public bool playedtutorial = false;
    Vector3 submittextup;
    Vector3 resettextup;
    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel showcorrectquestionbase;
    public UILabel showcorrectquestionbasic;
    public UILabel showcorrectanswer;
    public float timer;
    public float timelimit;
    /// <summary>
    /// The current question_param_1 split on '/'. InitializeQuestion and ToogleLines both overwrite
    /// it, and index 1 must exist, so the text has to contain a '/'.
    /// </summary>
    string[] split;




    /// <summary>
    /// Parses the whole JSON payload into questionData. In adaptive mode it also hands the data to
    /// the adaptive manager and registers how many questions each difficulty has.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P312>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // The online setup runs only when the adaptive manager reports being online. The
                // per-difficulty totals below are registered either way.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            // Maps difficulty to question count. For example, groups "1" with 10 questions and "2"
            // with 8 give {1:10, 2:8}. int.Parse throws on a non-numeric difficulty, and
            // Dictionary.Add throws if two groups share a difficulty.
            Dictionary<int, int> dictionaryOfDifficultyLevelAndTotalNumberOfQuestions = new Dictionary<int, int>();
            for (int i = 0, isize = questionData.data.all_questions.Count; i < isize; i++)
            {
                dictionaryOfDifficultyLevelAndTotalNumberOfQuestions.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dictionaryOfDifficultyLevelAndTotalNumberOfQuestions);
        }
    }

    /// <summary>
    /// Returns the question list of the first group whose difficulty string equals the argument, or
    /// null when none does. The match is an exact string compare, so a group labelled "01" is not
    /// found for level 1, since int.ToString gives "1".
    /// </summary>
    private List<ResponseQuestion_P312> GetQuestions(string difficulty)
    {
        for (int i = 0, isize = questionData.data.all_questions.Count; i < isize; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }


    /// <summary>
    /// Gives the base class the deserialized data object.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }


    /// <summary>
    /// Picks the question in this order: tutorial status gets the fixed question at the end.
    /// Otherwise dummy data is indexed by the current question index. Otherwise normal mode indexes
    /// data.questions, and adaptive mode indexes the list for the current difficulty with the
    /// adaptive manager's own question index. If neither mode applies, it also falls through to the
    /// fixed question.
    /// </summary>
    protected ResponseQuestion_P312 GetCurrentQuestion()
    {
        if (this.GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (useDummyData == false)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();

                    List<ResponseQuestion_P312> _currentQuestionListOnTheAvailableDifficulty = GetQuestions(currentDifficultyLevel.ToString());
                    int currentQuestionIndexOnTheAvailableQuestionList = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    // GetQuestions returns null when the current difficulty has no group, and this
                    // line indexes the result directly, so every level the adaptive manager can
                    // report needs a matching group.
                    return _currentQuestionListOnTheAvailableDifficulty[currentQuestionIndexOnTheAvailableQuestionList];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Fixed question used throughout the tutorial: denominator 3 from "1/3", two eaters from
        // question_param_2, and expected answer "6".
        return new ResponseQuestion_P312
        {
            id = "1",
            question = "1/3",
            answer = "6",
            question_param_1 = "1/3",
            question_param_2 = "2",
            difficulty = "1"
        };
    }

    protected override void OnStart()
    {
        // Starts in the "no lines" state, so the first ToogleLines call builds lines instead of
        // destroying them.
        togglelines = true;



        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        VoiceOverAssetBundleManager.Instance.Initialize();
    }

    protected override void SetUpGame()
    {
        // In adaptive mode the adaptive manager calls InitializeQuestion both for a new question
        // and for a replay, so that method must be safe to call again on a scene that is already
        // built.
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
        // Builds the first question once the game starts.
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Resets the scene and builds it for the current question. Labels and input are reset first.
    /// Objects left from the last question are destroyed. Cake pieces are then spawned from the
    /// first digit of the denominator, eaters from question_param_2, and everything that slides in
    /// is offset left by 600 before the intro coroutine starts. Only the first character of each
    /// side of question_param_1 is read, so "1/12" shows a denominator of 1.
    /// </summary>
    protected override void InitializeQuestion()
    {
        ResponseQuestion_P312 _currentQuestion = GetCurrentQuestion();

        split = _currentQuestion.question_param_1.Split(new char[] { '/' });
        qdenom.text = split[1][0].ToString();
        qnumer.text = split[0][0].ToString();
        // qwhole keeps question_param_2 as text. ToogleLines and the wrong-answer paths later
        // parse it back with int.Parse as the number of pieces.
        qwhole.text = _currentQuestion.question_param_2;
        // The answer always restarts at "1". The answer panel is parked below the screen at y
        // -1500, and the intro coroutine tweens it up to -900.
        answerlabel.text="1";
        answerpanel.transform.localPosition=new Vector3(209,-1500,0);
        start = false;
        // Input stays off while the scene is rebuilt and the intro plays.
        // RunAnimationOfInitializingQuestion turns it back on at its end.
        arrowupcollider.enabled=false;
        arrowdowncollider.enabled=false;
        submitcollider.enabled=false;
        // If lines from the last question still exist, this call destroys them and sets
        // togglelines true, so the setup call in the denominator block below builds fresh lines.
        if(!togglelines){ToogleLines();}
        foreach(GameObject questionobj in questionobject){
            questionobj.SetActive(true);
        }
        foreach(TweenPosition parent in CakeEaterParent){
            // Puts every eater slot's animator back into its "New State" state, which clears the
            // Happy state left by a correct answer.
            parent.GetComponent<Animator>().Play("New State");
        }
        // The submit animation reparents the main cake under eater slot 0 and shrinks it to 0.2,
        // so it is moved back under cakeparent at (0,248) with scale 1 before new pieces are
        // cloned from it.
        cake.transform.SetParent(cakeparent.transform); 
        cake.transform.localPosition = new Vector3(0,248,0);
        cake.transform.localScale = new Vector3(1,1,1);
        // Unity's Destroy takes effect at the end of the frame. Clearing the lists right after
        // keeps the old objects out of the loops that follow.
        foreach(GameObject cakeeater in CakeEaters){
            Destroy(cakeeater);
        }
        foreach(GameObject takeaway in takeawaycakes){
            Destroy(takeaway);
        }
        foreach(GameObject stealhand in StealHands){
            Destroy(stealhand);
        }
        foreach(GameObject ghostcake in ghostcakes){
            Destroy(ghostcake);
        }
        CakeEaters.Clear();
        takeawaycakes.Clear();
        StealHands.Clear();
        ghostcakes.Clear();
        // Pushes every eater slot 759 to the right of where it is now. The intro later resets each
        // slot's TweenPosition and plays it forward.
        foreach(TweenPosition cakeparent in CakeEaterParent){
            cakeparent.transform.localPosition = new Vector3(cakeparent.transform.localPosition.x + 759,cakeparent.transform.localPosition.y,0);
        }
        split = _currentQuestion.question_param_1.Split(new char[]{'/'});
        // Each denominator from 2 to 8 has its own block: a fixed main-cake height and denominator
        // minus 1 sets of takeaway cake, steal hand and ghost cake. For denominator 2 the cake is
        // 706 high; the one takeaway cake sits at x -600, y 248+(706-113)=841, the hand at x -530
        // on the same y, and the ghost is 706-128=578 high at y 841+128=969. A digit outside 2 to
        // 8 matches no block, so no pieces are made and the cake keeps its previous height.
        if(split[1][0].ToString()=="2"){
            // start is still false and togglelines is true here, so this builds the setup guide
            // lines and sets togglelines false.
            ToogleLines();
            cake.height=706;
            for(int i=1;i<2;i++){
                // Clones the main cake after its height is set, so each takeaway cake has the same
                // height and sprite. Its depth is one lower per step, which draws higher pieces
                // behind lower ones.
                GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                takeawaycakes.Add(temp);
                temp.transform.localPosition = new Vector3(-600,cake.transform.localPosition.y+i*(cake.height-113),0);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                // The steal hand gets depth one below its paired cake, is half scale, and starts
                // 70 to the right of the cake. The intro then slides each hand and its cake away
                // together.
                temp = Instantiate(stealhand.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                StealHands.Add(temp);
                temp.transform.localPosition = new Vector3(-530,cake.transform.localPosition.y+i*(cake.height-113),0);
                temp.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i-1;
                // The ghost is a faint copy (alpha 0.3) of cutcake that stays where the takeaway
                // cake was once it has been pulled away. Its height of cake height minus 128 is
                // stored in ghostheight for ToogleLines.
                temp = Instantiate(cutcake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                ghostcakes.Add(temp);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp.GetComponent<UI2DSprite>().alpha = 0.3f;
                temp.GetComponent<UI2DSprite>().height = cake.height-128;
                ghostheight = temp.GetComponent<UI2DSprite>().height;
                temp.transform.localPosition = new Vector3(0,takeawaycakes[i-1].transform.localPosition.y+128,0);
            }
        }
        // Denominator 3: cake 518 high, with two sets. Takeaway cakes sit at y 248+391i, giving
        // 639 and 1030; hands at 248+405i, giving 653 and 1058; ghosts are 390 high at 767 and
        // 1158.
        if(split[1][0].ToString()=="3"){
            ToogleLines();
            cake.height=518;
            for(int i=1;i<3;i++){
                GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                takeawaycakes.Add(temp);
                temp.transform.localPosition = new Vector3(-600,cake.transform.localPosition.y+i*(cake.height-127),0);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp = Instantiate(stealhand.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                StealHands.Add(temp);
                temp.transform.localPosition = new Vector3(-530,cake.transform.localPosition.y+i*(cake.height-113),0);
                temp.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i-1;
                temp = Instantiate(cutcake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                ghostcakes.Add(temp);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp.GetComponent<UI2DSprite>().alpha = 0.3f;
                temp.GetComponent<UI2DSprite>().height = cake.height-128;
                ghostheight = temp.GetComponent<UI2DSprite>().height;
                temp.transform.localPosition = new Vector3(0,takeawaycakes[i-1].transform.localPosition.y+128,0);
            }
        }
        // Denominator 4: cake 421 high, with three sets spaced 421-128=293 apart, starting at y
        // 541.
        if(split[1][0].ToString()=="4"){
            ToogleLines();
            cake.height=421;
            for(int i=1;i<4;i++){
                GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                takeawaycakes.Add(temp);
                temp.transform.localPosition = new Vector3(-600,cake.transform.localPosition.y+i*(cake.height-128),0);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp = Instantiate(stealhand.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                StealHands.Add(temp);
                temp.transform.localPosition = new Vector3(-530,cake.transform.localPosition.y+i*(cake.height-113),0);
                temp.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i-1;
                temp = Instantiate(cutcake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                ghostcakes.Add(temp);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp.GetComponent<UI2DSprite>().alpha = 0.3f;
                temp.GetComponent<UI2DSprite>().height = cake.height-128;
                ghostheight = temp.GetComponent<UI2DSprite>().height;
                temp.transform.localPosition = new Vector3(0,takeawaycakes[i-1].transform.localPosition.y+128,0);
            }
        }
        // Denominator 5: cake 362 high, with four sets. Takeaway spacing uses 124.6, and the float
        // result becomes the y coordinate.
        if(split[1][0].ToString()=="5"){
            ToogleLines();
            cake.height=362;
            for(int i=1;i<5;i++){
                GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                takeawaycakes.Add(temp);
                temp.transform.localPosition = new Vector3(-600,cake.transform.localPosition.y+i*(cake.height-124.6f),0);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp = Instantiate(stealhand.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                StealHands.Add(temp);
                temp.transform.localPosition = new Vector3(-530,cake.transform.localPosition.y+i*(cake.height-113),0);
                temp.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i-1;
                temp = Instantiate(cutcake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                ghostcakes.Add(temp);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp.GetComponent<UI2DSprite>().alpha = 0.3f;
                temp.GetComponent<UI2DSprite>().height = cake.height-128;
                ghostheight = temp.GetComponent<UI2DSprite>().height;
                temp.transform.localPosition = new Vector3(0,takeawaycakes[i-1].transform.localPosition.y+128,0);
            }
        }
        // Denominators 6 to 8 place each ghost 110 above its takeaway cake instead of 128.
        if(split[1][0].ToString()=="6"){
            ToogleLines();
            cake.height=323;
            for(int i=1;i<6;i++){
                GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                takeawaycakes.Add(temp);
                temp.transform.localPosition = new Vector3(-600,cake.transform.localPosition.y+i*(cake.height-121),0);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp = Instantiate(stealhand.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                StealHands.Add(temp);
                temp.transform.localPosition = new Vector3(-530,cake.transform.localPosition.y+i*(cake.height-113),0);
                temp.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i-1;
                temp = Instantiate(cutcake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                ghostcakes.Add(temp);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp.GetComponent<UI2DSprite>().alpha = 0.3f;
                temp.GetComponent<UI2DSprite>().height = cake.height-128;
                ghostheight = temp.GetComponent<UI2DSprite>().height;
                temp.transform.localPosition = new Vector3(0,takeawaycakes[i-1].transform.localPosition.y+110,0);
            }
        }
        if(split[1][0].ToString()=="7"){
            ToogleLines();
            cake.height=295;
            for(int i=1;i<7;i++){
                GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                takeawaycakes.Add(temp);
                temp.transform.localPosition = new Vector3(-600,cake.transform.localPosition.y+i*(cake.height-121),0);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp = Instantiate(stealhand.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                StealHands.Add(temp);
                temp.transform.localPosition = new Vector3(-530,cake.transform.localPosition.y+i*(cake.height-113),0);
                temp.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i-1;
                temp = Instantiate(cutcake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                ghostcakes.Add(temp);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp.GetComponent<UI2DSprite>().alpha = 0.3f;
                temp.GetComponent<UI2DSprite>().height = cake.height-128;
                ghostheight = temp.GetComponent<UI2DSprite>().height;
                temp.transform.localPosition = new Vector3(0,takeawaycakes[i-1].transform.localPosition.y+110,0);
            }
        }
        if(split[1][0].ToString()=="8"){
            // Here the height is set before ToogleLines is called. That call reads qdenom and not
            // the cake height, and it restores the height it changes.
            cake.height=274;
            ToogleLines();
            for(int i=1;i<8;i++){
                GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                takeawaycakes.Add(temp);
                temp.transform.localPosition = new Vector3(-600,cake.transform.localPosition.y+i*(cake.height-121),0);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp = Instantiate(stealhand.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                StealHands.Add(temp);
                temp.transform.localPosition = new Vector3(-530,cake.transform.localPosition.y+i*(cake.height-113),0);
                temp.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i-1;
                temp = Instantiate(cutcake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                ghostcakes.Add(temp);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp.GetComponent<UI2DSprite>().alpha = 0.3f;
                temp.GetComponent<UI2DSprite>().height = cake.height-128;
                ghostheight = temp.GetComponent<UI2DSprite>().height;
                temp.transform.localPosition = new Vector3(0,takeawaycakes[i-1].transform.localPosition.y+110,0);
            }
        }
        // One eater per unit of question_param_2, placed at the origin of its own slot and scaled
        // 1.7. With question_param_2 "2" it fills slots 0 and 1.
        for(int i=0;i<int.Parse(_currentQuestion.question_param_2);i++){
            int random = UnityEngine.Random.Range(1,6);
            GameObject temp = Instantiate(CakeEatersPrefab[random], new Vector3(0,0,0), Quaternion.identity);
            temp.transform.SetParent(CakeEaterParent[i].transform);
            CakeEaters.Add(temp);
            temp.transform.localPosition = new Vector3(0,0,0);
            temp.transform.localScale = new Vector3(1.7f,1.7f,1);
        }
        // Ghosts stay hidden until the intro reveals them, once the takeaway cakes have slid into
        // place.
        foreach(GameObject ghostcake in ghostcakes){
            ghostcake.SetActive(false);
        }
        // The main cake and hint panel move 600 left so the intro can tween them back by 600. The
        // takeaway cakes were already created at x -600 for the same slide.
        cake.transform.localPosition = new Vector3(cake.transform.localPosition.x-600,cake.transform.localPosition.y,0);
        hintui.transform.localPosition = new Vector3(hintui.transform.localPosition.x-600,hintui.transform.localPosition.y,0);
        // Destroys the setup lines made above and leaves togglelines true with an empty lines
        // list. The player's next ToogleLines call, with start true, then builds the subdivision
        // lines.
        if(!togglelines){ToogleLines();}
        // From here on ToogleLines uses the subdivision layout.
        start = true;

        // StartCoroutine runs the coroutine up to its first yield before returning, so the intro
        // animation state is set before the renaming below.
        StartCoroutine(RunAnimationOfInitializingQuestion());
        // Instantiated clones carry a "(Clone)" suffix; every spawned eater is given the plain
        // name "customer".
        foreach(GameObject obj in CakeEaters){
            obj.name = "customer";
        }


    }

    /// <summary>
    /// GetCurrentQuestion returns the fixed tutorial question here because the status is TUTORIAL.
    /// Step 0 is shown right away, and the intro coroutine's own GoToNextTutorialStep call shows
    /// step 1 when it ends.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();

        tutorialIndex = 0;
        GoToNextTutorialStep();
    }

    protected override void ProceedToPlayingGame()
    {
        // Builds the first question before StartGame is called.
        InitializeQuestion();
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {

    }



    /// <summary>
    /// The result, scoring and what happens next are all handled inside the coroutine.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {

        StartCoroutine(RunAnimationOfSubmittingAnswer());

    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());

    }

    /// <summary>
    /// Rebuilds the scene straight away; the intro coroutine that InitializeQuestion starts
    /// supplies the transition.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();

    }

    /// <summary>
    /// Five sample questions, used only when useDummyData is true. The first takes its fraction
    /// from mm and has six eaters, so CakeEaterParent needs at least seven slots for it. The others
    /// use denominators 4, 2 and 3 with one eater each. Answers are compared as exact strings
    /// against answerlabel's text at submission.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P312>();

        ResponseQuestion_P312 data1 = new ResponseQuestion_P312();
        data1.id = "1";
        data1.question = "1/2";
        data1.answer = "12";
        data1.question_param_1=mm;
        data1.question_param_2="6";
        data1.answer_option_3="6";
        data1.difficulty="1";
        dummyQuestionList.Add(data1);

        ResponseQuestion_P312 data2 = new ResponseQuestion_P312();
        data2.id = "2";
        data2.question = "4/8";
        data2.answer = "2/4";
        data2.question_param_1="1/4";
        data2.question_param_2="1";
        data2.answer_option_3="4";
        data2.difficulty=("2");
        dummyQuestionList.Add(data2);

        ResponseQuestion_P312 data3 = new ResponseQuestion_P312();
        data3.id = "3";
        data3.question = "3/6";
        data3.answer = "1/2";
        data3.question_param_1="1/2";
        data3.question_param_2="1";
        data3.answer_option_3="2";
        data3.difficulty="3";
        dummyQuestionList.Add(data3);

        ResponseQuestion_P312 data4 = new ResponseQuestion_P312();
        data4.id = "4";
        data4.question = "3/4";
        data4.answer = "6/8";
        data4.question_param_1="1/3";
        data4.question_param_2="1";
        data4.answer_option_3="3";
        data4.difficulty="4";
        dummyQuestionList.Add(data4);

        ResponseQuestion_P312 data5 = new ResponseQuestion_P312();
        data5.id = "5";
        data5.question = "1/2";
        data5.answer = "2/4";
        data5.question_param_1="1/4";
        data5.question_param_2="1";
        data5.answer_option_3="4";
        data5.difficulty="5";
        dummyQuestionList.Add(data5);
    }
    void Update(){
        
    }









    // ---------------------------------------------------------------------
    public void ToogleLines(){
        // Every call plays the click sound and re-reads the current question. Three cases follow.
        // Before setup ends with no lines, it builds full-height setup lines. After setup with no
        // lines, it builds subdivision lines. In every other case it destroys all lines. Every
        // case can then advance the tutorial when tutorialIndex is 2, including calls made from
        // InitializeQuestion.
        GetSoundManager().PlaySoundEffect(clicksound);
        ResponseQuestion_P312 _currentQuestion = GetCurrentQuestion();
        split = _currentQuestion.question_param_1.Split(new char[]{'/'});
        Debug.Log(togglelines);
        if(!start&&togglelines){
            int cakeheight=cake.height;
            // Setup layout: the cake height is set to 1172/denominator+120 with integer division,
            // then restored at the end. For denominator 3 the height is 510, and lines are made at
            // y 254, 660, 1042 and 1424: the first at 254, the second at 150+height, and the rest
            // at 278+(height-128)(i-1). That is denominator plus one lines in all.
            cake.height=1172/int.Parse(qdenom.text)+120;
            for (int i = 1; i <= int.Parse(qdenom.text)+1; i++){
                if(i==2){
                GameObject temp = Instantiate(line, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(linesparent.transform);
                lines.Add(temp);
                temp.transform.localPosition = new Vector3(0,150+cake.height*(i-1),0);
                temp.transform.localScale = new Vector3(0.1f,0.1f,1);
                }
                else if(i>2){
                GameObject temp = Instantiate(line, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(linesparent.transform);
                lines.Add(temp);
                temp.transform.localPosition = new Vector3(0,278+(cake.height-128)*(i-1),0);
                temp.transform.localScale = new Vector3(0.1f,0.1f,1);                       
                }
                else{
                GameObject temp = Instantiate(line, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(linesparent.transform);
                lines.Add(temp);
                temp.transform.localPosition = new Vector3(0,254+(cake.height-128)*(i-1),0);
                temp.transform.localScale = new Vector3(0.1f,0.1f,1);
                }
            }
            lines[0].transform.localPosition= new Vector3(0,lines[0].transform.localPosition.y,0);
            cake.height = cakeheight;
            togglelines = false;
        }
        else if(start&&togglelines){
            // Subdivision lines are built only at adaptive difficulty levels 1 to 3. At other
            // levels nothing is created and togglelines stays true. This reads the adaptive
            // manager in every game mode.
            if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel()==1||AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel()==2||AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel()==3){
                int cakeheight=cake.height;
                cake.height=1172/int.Parse(qdenom.text)+120;
                for (int i = 1; i <= int.Parse(qdenom.text)-1; i++){
                    // Each ghost cake gets whole minus 1 rows of three lines at x -70, 0.5 and 70.
                    // Rows are spaced by ghostheight/whole with integer division. For denominator
                    // 2 and whole 3, the ghost at y 969 with height 578 gets rows at 969+192=1161
                    // and 1353. With whole 1 no rows are made.
                    for (int k = 1; k <= int.Parse(qwhole.text)-1; k++){
                        GameObject temp = Instantiate(line, new Vector3(0,0,0), Quaternion.identity);
                        temp.transform.SetParent(linesparent.transform);
                        lines.Add(temp);
                        temp.transform.localPosition = new Vector3(-70,ghostcakes[i-1].transform.localPosition.y+ghostheight/int.Parse(qwhole.text)*k,0);
                        temp.transform.localScale = new Vector3(0.1f,0.1f,1);   
                        temp = Instantiate(line, new Vector3(0,0,0), Quaternion.identity);
                        temp.transform.SetParent(linesparent.transform);
                        lines.Add(temp);
                        temp.transform.localPosition = new Vector3(0.5f,ghostcakes[i-1].transform.localPosition.y+ghostheight/int.Parse(qwhole.text)*k,0);
                        temp.transform.localScale = new Vector3(0.1f,0.1f,1);
                        temp = Instantiate(line, new Vector3(0,0,0), Quaternion.identity);
                        temp.transform.SetParent(linesparent.transform);
                        lines.Add(temp);
                        temp.transform.localPosition = new Vector3(70,ghostcakes[i-1].transform.localPosition.y+ghostheight/int.Parse(qwhole.text)*k,0);
                        temp.transform.localScale = new Vector3(0.1f,0.1f,1); 
                    }
                }
                togglelines = false;
                cake.height=cakeheight;
                // The main cake gets the same three-line rows above its base, at cake
                // y+128+(height-128)/whole*i. For height 706 at y 248 with whole 3, that gives
                // rows at 568 and 760.
                for (int i = 1; i <= int.Parse(qwhole.text)-1; i++){
                    GameObject temp = Instantiate(line, new Vector3(0,0,0), Quaternion.identity);
                    temp.transform.SetParent(linesparent.transform);
                    lines.Add(temp);
                    temp.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+128+(cake.height-128)/int.Parse(qwhole.text)*i,0);
                    temp.transform.localScale = new Vector3(0.1f,0.1f,1);
                    temp = Instantiate(line, new Vector3(0,0,0), Quaternion.identity);
                    temp.transform.SetParent(linesparent.transform);
                    lines.Add(temp);
                    temp.transform.localPosition = new Vector3(-70,cake.transform.localPosition.y+128+(cake.height-128)/int.Parse(qwhole.text)*i,0);
                    temp.transform.localScale = new Vector3(0.1f,0.1f,1); 
                    temp = Instantiate(line, new Vector3(0,0,0), Quaternion.identity);
                    temp.transform.SetParent(linesparent.transform);
                    lines.Add(temp);
                    temp.transform.localPosition = new Vector3(70,cake.transform.localPosition.y+128+(cake.height-128)/int.Parse(qwhole.text)*i,0);
                    temp.transform.localScale = new Vector3(0.1f,0.1f,1); 
                }
            }
        }else{
            // Destroys every line made in either layout, then empties the list and marks the lines
            // as off, so the next call builds them again.
            foreach(GameObject line in lines){
                Destroy(line);
            }
            lines.Clear();
            togglelines=true;
            Debug.Log("WHY");
        }
        if(tutorialIndex==2){
            tutorialIndex=2;
            GoToNextTutorialStep();
        }
    }

    /// <summary>
    /// Does not change answerlabel. At tutorial step 3 it advances the tutorial and shows the
    /// fourth highlight, which is hidden again when the tutorial answer is submitted.
    /// </summary>
    public void answerincrease(){
        if(tutorialIndex==3){
            tutorialIndex=3;
            GoToNextTutorialStep();
            tutorialhighlight4.SetActive(true);
        }

    }
    /// <summary>
    /// Same as answerincrease: at tutorial step 3 it advances the tutorial and shows the fourth
    /// highlight, and it leaves answerlabel unchanged.
    /// </summary>
    public void answerdecrease(){
        if(tutorialIndex==3){
            tutorialIndex=3;
            GoToNextTutorialStep();
            tutorialhighlight4.SetActive(true);
        }

    }



    /// <summary>
    /// Intro timeline, all in fixed waits: question in (0.7s), cake and takeaway cakes slide 600
    /// right (1s), then for each hand 0.3s to snatch its paired cake, 0.8s, eater slots tween in,
    /// 0.8s, second question animation (1s), hint slides in (0.5s), answer panel rises (0.5s). For
    /// denominator 3 that is 5.3+0.3×2 = 5.9 seconds before input is enabled.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {

        questionanim.Play("QuestionIn", 0, 0);
        yield return new WaitForSeconds(0.7f);
        TweenPosition.Begin(cake.gameObject, 0.3f, new Vector3(cake.transform.localPosition.x+600,cake.transform.localPosition.y,0));
        foreach(GameObject temp in takeawaycakes){
            TweenPosition.Begin(temp, 0.3f, new Vector3(temp.transform.localPosition.x+600,temp.transform.localPosition.y,0));
        }
        yield return new WaitForSeconds(1);
        // Ghosts appear only after the takeaway cakes have arrived, so each ghost marks the spot
        // its piece is taken from.
        foreach(GameObject temp in ghostcakes){
            temp.SetActive(true);
        }
        // StealHands[k] is paired with takeawaycakes[k]; both are added once per loop iteration in
        // InitializeQuestion, so their counts match. Each hand tweens to x 0, waits 0.15s, then
        // moves 600 left with its cake.
        for(int k=0;k<StealHands.Count;k++){
            TweenPosition.Begin(StealHands[k], 0.15f, new Vector3(0,StealHands[k].transform.localPosition.y,0));
            yield return new WaitForSeconds(0.15f);
            GetSoundManager().PlaySoundEffect(swoosh);
            TweenPosition.Begin(StealHands[k], 0.15f, new Vector3(StealHands[k].transform.localPosition.x-600,StealHands[k].transform.localPosition.y,0));
            TweenPosition.Begin(takeawaycakes[k], 0.15f, new Vector3(takeawaycakes[k].transform.localPosition.x-600,takeawaycakes[k].transform.localPosition.y,0));
            yield return new WaitForSeconds(0.15f);
        }
        yield return new WaitForSeconds(0.8f);
        // Each slot's TweenPosition is reset to its start value and played forward, which brings
        // the eaters in after the InitializeQuestion offset.
        foreach(TweenPosition parent in CakeEaterParent){
            parent.ResetToBeginning();
            parent.PlayForward();
        }
        yield return new WaitForSeconds(0.8f);
        questionanim.Play("QuestionIn1", 0, 0);
        yield return new WaitForSeconds(1);
        TweenPosition.Begin(hintui, 0.3f, new Vector3(hintui.transform.localPosition.x+600,hintui.transform.localPosition.y,0));
        yield return new WaitForSeconds(0.5f);
        // Has no effect outside the tutorial. In the tutorial this shows the step at the current
        // tutorialIndex once the intro has finished.
        GoToNextTutorialStep();
        TweenPosition.Begin(answerpanel, 0.5f, new Vector3(209,-900,0));
        yield return new WaitForSeconds(0.5f);
        // Input is turned back on only here, at the very end of the intro, so a question cannot be
        // answered mid-animation.
        arrowupcollider.enabled=true;
        arrowdowncollider.enabled=true;
        submitcollider.enabled=true;
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    /// <summary>
    /// Scores one submission. It locks input, compares answerlabel's text with the answer string,
    /// and animates the cake being split among the eaters' slots. Then it records the answer and
    /// waits for the feedback. In normal mode it finishes by updating the score and either ending
    /// the game or moving on. Input stays locked until the next question's intro re-enables it.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {

        bool isAnswerCorrect = false;

        JsonAnswer userAnswer = new JsonAnswer();

        ResponseQuestion_P312 _currentQuestion = GetCurrentQuestion();

        arrowupcollider.enabled=false;
        arrowdowncollider.enabled=false;
        submitcollider.enabled=false;
        GetSoundManager().PlaySoundEffect(clicksound);
        
        Debug.Log(answerlabel.text);
        Debug.Log(_currentQuestion.answer);
        // Exact string equality, so "6" and "06" do not match.
        if (answerlabel.text == _currentQuestion.answer){
            isAnswerCorrect = true;
        }


        if (isAnswerCorrect) {

            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
            // The score is the correct count times 1000; after three correct answers it is "3000".
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            foreach(GameObject temp in takeawaycakes){
                Destroy(temp);
            }
            takeawaycakes.Clear();

            // Correct answer: the main cake is resized to one share, (height-128)/eaters+128,
            // using integer division. For denominator 3 (height 518) and two eaters that is
            // 390/2+128 = 323. One copy goes to each slot from 1 up, and the main cake goes to
            // slot 0.
            cake.height=(cake.height-128)/int.Parse(_currentQuestion.question_param_2)+128;
            for(int i=1;i<int.Parse(_currentQuestion.question_param_2);i++){
                GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                takeawaycakes.Add(temp);
                temp.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+i*(cake.height-128),0);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                // Each piece is first placed under cakeparent to get its stacking position, then
                // reparented into its eater slot and tweened to (0,72) at 0.2 scale.
                temp.transform.SetParent(CakeEaterParent[i].transform);
                TweenPosition.Begin(temp, 0.5f, new Vector3(0,72,0));
                TweenScale.Begin(temp, 0.3f, new Vector3(0.2f,0.2f,1));
            }
            cake.transform.SetParent(CakeEaterParent[0].transform);
            TweenPosition.Begin(cake.gameObject, 0.5f, new Vector3(0,72,0));
            TweenScale.Begin(cake.gameObject, 0.3f, new Vector3(0.2f,0.2f,1));
            foreach(TweenPosition parent in CakeEaterParent){
                    parent.GetComponent<Animator>().Play("Happy");
                    print("Happy");
            }
            yield return new WaitForSeconds(1);
            ShowCorrect();

            
            // Records "1/" plus the submitted number as correct, along with the question id and
            // expected answer. The wrong branch sets only the first two.
            userAnswer.correct = ("1/" + answerlabel.text);
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = _currentQuestion.answer;
            AddUserAnswerIntoList(userAnswer);
        }else {

            GetSoundManager().PlaySoundEffect(losingSoundClip);
            foreach(GameObject temp in takeawaycakes){
                Destroy(temp);
            }
            takeawaycakes.Clear();

            // Submitted number divided by the denominator, used to choose the wrong-answer
            // animation. For 4 over 2 it is 2.0, which is even.
            float tempfloat = ((float)(float.Parse(answerlabel.text) / (float.Parse(qdenom.text))));
            // Wrong answer larger than expected: the cake is cut into whole+1 shares, one for each
            // eater slot from 1 up, and an extra share is placed in slot question_param_2, which
            // is one past the last eater. For two eaters at height 518 the share is 390/3+128 =
            // 258.
            if(int.Parse(answerlabel.text)>int.Parse(_currentQuestion.answer)){
                cake.height=(cake.height-128)/(int.Parse(qwhole.text)+1)+128;
                for(int i=1;i<int.Parse(_currentQuestion.question_param_2);i++){
                    GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                    temp.transform.SetParent(cakeparent.transform);
                    takeawaycakes.Add(temp);
                    temp.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+i*(cake.height-128),0);
                    temp.transform.localScale = new Vector3(1,1,1);
                    temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                    temp.transform.SetParent(CakeEaterParent[i].transform);
                    TweenPosition.Begin(temp, 0.5f, new Vector3(0,72,0));
                    TweenScale.Begin(temp, 0.3f, new Vector3(0.2f,0.2f,1));
                }
                    GameObject temp2 = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                    temp2.transform.SetParent(cakeparent.transform);
                    takeawaycakes.Add(temp2);
                    temp2.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+int.Parse(_currentQuestion.question_param_2)*(cake.height-128),0);
                    temp2.transform.localScale = new Vector3(1,1,1);
                    temp2.GetComponent<UI2DSprite>().depth = cake.depth-int.Parse(_currentQuestion.question_param_2);
                    temp2.transform.SetParent(CakeEaterParent[int.Parse(_currentQuestion.question_param_2)].transform);
                cake.transform.SetParent(CakeEaterParent[0].transform);
                TweenPosition.Begin(cake.gameObject, 0.5f, new Vector3(0,72,0));
                TweenScale.Begin(cake.gameObject, 0.3f, new Vector3(0.2f,0.2f,1));
            }else if(tempfloat%2==0){
                cake.height=(cake.height-128)/(int.Parse(qwhole.text)+1)+128;
                for(int i=1;i<((float)(float.Parse(answerlabel.text) / (float.Parse(qdenom.text))));i++){
                    GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                    temp.transform.SetParent(cakeparent.transform);
                    takeawaycakes.Add(temp);
                    temp.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+i*(cake.height-128),0);
                    temp.transform.localScale = new Vector3(1,1,1);
                    temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                    temp.transform.SetParent(CakeEaterParent[i].transform);
                    TweenPosition.Begin(temp, 0.5f, new Vector3(0,72,0));
                    TweenScale.Begin(temp, 0.3f, new Vector3(0.2f,0.2f,1));
                }
                cake.height=Mathf.CeilToInt(cake.height*1.5f);
                cake.transform.SetParent(CakeEaterParent[0].transform);
                TweenPosition.Begin(cake.gameObject, 0.5f, new Vector3(0,72,0));
                TweenScale.Begin(cake.gameObject, 0.3f, new Vector3(0.2f,0.2f,1));
            }else{
                // Any other case uses integer division plus one as the share count. For 3 over 2
                // it is 1+1 = 2, so the cake is halved above its base, one copy goes to slot 1,
                // and the main cake is then made 1.5 times taller.
                int tempint=int.Parse(answerlabel.text)/int.Parse(qdenom.text)+1;
                cake.height=(cake.height-128)/tempint+128;
                for(int i=1;i<tempint;i++){
                    GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                    temp.transform.SetParent(cakeparent.transform);
                    takeawaycakes.Add(temp);
                    temp.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+i*(cake.height-128),0);
                    temp.transform.localScale = new Vector3(1,1,1);
                    temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                    temp.transform.SetParent(CakeEaterParent[i].transform);
                    TweenPosition.Begin(temp, 0.5f, new Vector3(0,72,0));
                    TweenScale.Begin(temp, 0.3f, new Vector3(0.2f,0.2f,1));
                }
                cake.height=Mathf.CeilToInt(cake.height*1.5f);
                cake.transform.SetParent(CakeEaterParent[0].transform);
                TweenPosition.Begin(cake.gameObject, 0.5f, new Vector3(0,72,0));
                TweenScale.Begin(cake.gameObject, 0.3f, new Vector3(0.2f,0.2f,1));
            }
                
            userAnswer.correct = ("1/" + answerlabel.text);
            userAnswer.question_id = _currentQuestion.id;
            AddUserAnswerIntoList(userAnswer);
            // Every eater slot switches from NormalSet to SadSet. The true argument makes
            // GetComponentsInChildren include inactive children, so a currently hidden SadSet is
            // found.
            foreach(TweenPosition parent in CakeEaterParent){
                parts = parent.GetComponentsInChildren<UI2DSprite>(true);
                foreach(UI2DSprite part in parts){
                    if(part.name=="NormalSet"){
                        part.gameObject.SetActive(false);
                    }
                    if(part.name=="SadSet"){
                        part.gameObject.SetActive(true);
                    }
                }
            }
            ShowWrong();
            // Fills the correct-answer panel with the denominator, the whole count and the
            // expected answer before it slides in.
            showcorrectquestionbase.text=qdenom.text;
            showcorrectquestionbasic.text=qwhole.text;
            showcorrectanswer.text=_currentQuestion.answer;
            yield return new WaitForSeconds(1.45f);
            correctAnsDisplay.panel.gameObject.SetActive(true);
            // The panel slides in from x 2000 to 0, holds for the tween duration plus 2.25s, then
            // slides out to x -2000 and is hidden.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2f);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }


        // Both outcomes wait 0.5s; normal mode adds a fixed 1.5s, and adaptive mode instead polls
        // every frame until its feedback animation ends.
        yield return new WaitForSeconds(0.5f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds (1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            //Wait until done playing feedback animation
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // Passes the submitted text for this question to the progress bar. question_id is set in
        // both branches above.
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, answerlabel.text);

        // In adaptive mode nothing more is called here; InitializeQuestion is reached through the
        // callbacks registered in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode, a single wrong answer resets the correct count and ends the game.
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
    }

    /// <summary>
    /// Tutorial version of submission. It uses the same correct and wrong cake animations but
    /// records no answer and never increases the correct count. It starts by waiting one frame and
    /// hiding the tutorial highlight and every step object.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        yield return null;
        tutorialhighlight4.SetActive(false);

        ResponseQuestion_P312 _currentQuestion = GetCurrentQuestion();
        foreach(GameObject temp in tutorialStepObjectList){
            temp.SetActive(false);
        }
        GetSoundManager().PlaySoundEffect(clicksound);
        arrowupcollider.enabled=false;
        arrowdowncollider.enabled=false;
        submitcollider.enabled=false;
        GetSoundManager().PlaySoundEffect(clicksound);
        if (answerlabel.text == _currentQuestion.answer){
            isAnswerCorrect = true;
        }


        if (isAnswerCorrect) {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            // The score is set from the existing correct count, which the tutorial never
            // increases.
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            foreach(GameObject temp in takeawaycakes){
                Destroy(temp);
            }
            takeawaycakes.Clear();

            cake.height=(cake.height-128)/int.Parse(_currentQuestion.question_param_2)+128;
            for(int i=1;i<int.Parse(_currentQuestion.question_param_2);i++){
                GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                temp.transform.SetParent(cakeparent.transform);
                takeawaycakes.Add(temp);
                temp.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+i*(cake.height-128),0);
                temp.transform.localScale = new Vector3(1,1,1);
                temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                temp.transform.SetParent(CakeEaterParent[i].transform);
                TweenPosition.Begin(temp, 0.5f, new Vector3(0,72,0));
                TweenScale.Begin(temp, 0.3f, new Vector3(0.2f,0.2f,1));
            }
            cake.transform.SetParent(CakeEaterParent[0].transform);
            TweenPosition.Begin(cake.gameObject, 0.5f, new Vector3(0,72,0));
            TweenScale.Begin(cake.gameObject, 0.3f, new Vector3(0.2f,0.2f,1));
            foreach(TweenPosition parent in CakeEaterParent){
                    parent.GetComponent<Animator>().Play("Happy");
                    print("Happy");
            }
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            // Turning the transition object off and then on makes it go through its enable step
            // again, replaying whatever runs when it becomes active.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            NextQuestion();
            // Jumps straight to step 8. If tutorialStepObjectList has eight or fewer entries,
            // GoToNextTutorialStep treats this as the end: it shows tutorialsuccess, starts the
            // game and builds the first real question.
            tutorialIndex=8;
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }else {
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            foreach(GameObject temp in takeawaycakes){
                Destroy(temp);
            }
            takeawaycakes.Clear();

            float tempfloat = ((float)(float.Parse(answerlabel.text) / (float.Parse(qdenom.text))));
            if(int.Parse(answerlabel.text)>int.Parse(_currentQuestion.answer)){
                cake.height=(cake.height-128)/(int.Parse(qwhole.text)+1)+128;
                for(int i=1;i<int.Parse(_currentQuestion.question_param_2);i++){
                    GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                    temp.transform.SetParent(cakeparent.transform);
                    takeawaycakes.Add(temp);
                    temp.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+i*(cake.height-128),0);
                    temp.transform.localScale = new Vector3(1,1,1);
                    temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                    temp.transform.SetParent(CakeEaterParent[i].transform);
                    TweenPosition.Begin(temp, 0.5f, new Vector3(0,72,0));
                    TweenScale.Begin(temp, 0.3f, new Vector3(0.2f,0.2f,1));
                }
                    GameObject temp2 = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                    temp2.transform.SetParent(cakeparent.transform);
                    takeawaycakes.Add(temp2);
                    temp2.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+int.Parse(_currentQuestion.question_param_2)*(cake.height-128),0);
                    temp2.transform.localScale = new Vector3(1,1,1);
                    temp2.GetComponent<UI2DSprite>().depth = cake.depth-int.Parse(_currentQuestion.question_param_2);
                    temp2.transform.SetParent(CakeEaterParent[int.Parse(_currentQuestion.question_param_2)].transform);
                cake.transform.SetParent(CakeEaterParent[0].transform);
                TweenPosition.Begin(cake.gameObject, 0.5f, new Vector3(0,72,0));
                TweenScale.Begin(cake.gameObject, 0.3f, new Vector3(0.2f,0.2f,1));
            }else if(tempfloat%2==0){
                cake.height=(cake.height-128)/(int.Parse(qwhole.text)+1)+128;
                for(int i=1;i<((float)(float.Parse(answerlabel.text) / (float.Parse(qdenom.text))));i++){
                    GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                    temp.transform.SetParent(cakeparent.transform);
                    takeawaycakes.Add(temp);
                    temp.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+i*(cake.height-128),0);
                    temp.transform.localScale = new Vector3(1,1,1);
                    temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                    temp.transform.SetParent(CakeEaterParent[i].transform);
                    TweenPosition.Begin(temp, 0.5f, new Vector3(0,72,0));
                    TweenScale.Begin(temp, 0.3f, new Vector3(0.2f,0.2f,1));
                }
                cake.height=Mathf.CeilToInt(cake.height*1.5f);
                cake.transform.SetParent(CakeEaterParent[0].transform);
                TweenPosition.Begin(cake.gameObject, 0.5f, new Vector3(0,72,0));
                TweenScale.Begin(cake.gameObject, 0.3f, new Vector3(0.2f,0.2f,1));
            }else{
                int tempint=int.Parse(answerlabel.text)/int.Parse(qdenom.text)+1;
                cake.height=(cake.height-128)/tempint+128;
                for(int i=1;i<tempint;i++){
                    GameObject temp = Instantiate(cake.gameObject, new Vector3(0,0,0), Quaternion.identity);
                    temp.transform.SetParent(cakeparent.transform);
                    takeawaycakes.Add(temp);
                    temp.transform.localPosition = new Vector3(0,cake.transform.localPosition.y+i*(cake.height-128),0);
                    temp.transform.localScale = new Vector3(1,1,1);
                    temp.GetComponent<UI2DSprite>().depth = cake.depth-i;
                    temp.transform.SetParent(CakeEaterParent[i].transform);
                    TweenPosition.Begin(temp, 0.5f, new Vector3(0,72,0));
                    TweenScale.Begin(temp, 0.3f, new Vector3(0.2f,0.2f,1));
                }
                cake.height=Mathf.CeilToInt(cake.height*1.5f);
                cake.transform.SetParent(CakeEaterParent[0].transform);
                TweenPosition.Begin(cake.gameObject, 0.5f, new Vector3(0,72,0));
                TweenScale.Begin(cake.gameObject, 0.3f, new Vector3(0.2f,0.2f,1));
            }
                
            foreach(TweenPosition parent in CakeEaterParent){
                parts = parent.GetComponentsInChildren<UI2DSprite>(true);
                foreach(UI2DSprite part in parts){
                    if(part.name=="NormalSet"){
                        part.gameObject.SetActive(false);
                    }
                    if(part.name=="SadSet"){
                        part.gameObject.SetActive(true);
                    }
                }
            }
            ShowWrong();
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            // A wrong tutorial answer goes back to step 4; the advance shows it and leaves the
            // index at 5. The rebuild below shows the same fixed question again, and its intro
            // then shows step 5.
            tutorialIndex=4;
            GoToNextTutorialStep();
            playedtutorial=true;
            RunNextQuestionAnimation();
        }

    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }



//===================================================================================================================================================================
    // Tutorial
//===================================================================================================================================================================
    public void GoToNextTutorialStep()
    {
        // Only acts while the status is TUTORIAL, so the intro coroutine can call it on every
        // question.
        if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject temp in tutorialStepObjectList)
            {
                // The three highlights are hidden inside the loop, so they are turned off only
                // when tutorialStepObjectList has at least one entry.
                temp.SetActive(false);
                tutorialhighlight1.SetActive(false);
                tutorialhighlight2.SetActive(false);
                tutorialhighlight3.SetActive(false);
            }

            // Past the last step the tutorial ends: the success object is shown, the game starts
            // and a real question is built. tutorialIndex is still increased afterwards.
            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex.ToString()+"gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            }
            // Step 1 adds the first highlight, and step 2 adds the second and third. Usual order:
            // 0 on entry, 1 after the intro, 2 after ToogleLines, 3 after the answer buttons.
            if (tutorialIndex == 1){
                tutorialhighlight1.SetActive(true);
            }
            if(tutorialIndex == 2){
                tutorialhighlight3.SetActive(true);
                tutorialhighlight2.SetActive(true);
            }
            tutorialIndex += 1;
        }
    }


    /// <summary>
    /// JSON wrapper whose data field carries both question layouts.
    /// </summary>
    public class JsonResponse_P312 : JsonResponse
    {
        public ResponseData_P312 data { get; set; }
    }

    /// <summary>
    /// questions is read in normal mode by question index; all_questions is read in adaptive mode,
    /// one group per difficulty.
    /// </summary>
    public class ResponseData_P312 : ResponseData
    {
        public List<ResponseQuestion_P312> questions { get; set; }
        public List<ResponseQuestion_P312_Question> all_questions { get; set; }
    }
    /// <summary>
    /// Difficulty is kept as a string; GetQuestions compares it with the adaptive level's ToString
    /// text, and DeserializeObjectFromJson parses it with int.Parse.
    /// </summary>
    public class ResponseQuestion_P312_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P312> questions { get; set; }
    }

    public class ResponseQuestion_P312 : ResponseQuestion
    {
        /// <summary>
        /// question_param_1 is a fraction written "n/d", and only the first character of each side
        /// is read. question_param_2 is the whole count, which sets how many eaters and shares
        /// there are.
        /// </summary>
        public String question_param_1;
        public String question_param_2;
        public String answer_option_3;
    }
}
