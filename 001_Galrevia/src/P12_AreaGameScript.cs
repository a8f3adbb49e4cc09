/*
 * Runs one round of an area-building puzzle: it fetches a question set from the server, builds a
 * square board of cells, and lets the player drag shape pieces from four option buttons onto free
 * cells until the summed area matches a target. Start begins the server GET, and its callback
 * builds the board and opens the tutorial choice; the tutorial paths then lead into SetUpQuestion.
 * While a piece is held, Update moves it with the pointer and tints it green or red. On release
 * the piece either snaps to the nearest free cell block or is destroyed. Cells are looked up by
 * their generated names and carry an occupied flag that placement and the board resets share.
 * Submit starts a feedback coroutine that records the answer and advances; after five questions,
 * or the first miss in accuracy mode, the result is scored, posted and shown.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// One MonoBehaviour holds all round state: the parsed server reply, board geometry, the held
/// piece, remaining piece counts and the running placed area. The input handlers, Update and the
/// coroutines all read and write these fields, so the order of calls between them matters.
/// </summary>
public class P12_AreaGameScript : MonoBehaviour
{
    /// <summary>
    /// Holds one question in plain fields: the target area, four option codes each paired with a
    /// piece count, two preset piece codes and a difficulty. The constructor copies each argument
    /// straight into the field of the same meaning.
    /// </summary>
    public class AreaFarmQuestionClass {
        public int question, o1Num, o2Num, o3Num, o4Num, difficulty;
        public string option1, option2, option3, option4, prefix1, prefix2;

        public AreaFarmQuestionClass(int in_question, string in_o1, int in_o1Num, string in_o2, int in_o2Num, string in_o3, int in_o3Num, string in_o4, int in_o4Num, string in_pre1, string in_pre2, int in_difficulty) {
            this.question = in_question;
            this.option1 = in_o1;
            this.o1Num = in_o1Num;
            this.option2 = in_o2;
            this.o2Num = in_o2Num;
            this.option3 = in_o3;
            this.o3Num = in_o3Num;
            this.option4 = in_o4;
            this.o4Num = in_o4Num;
            this.prefix1 = in_pre1;
            this.prefix2 = in_pre2;
            this.difficulty = in_difficulty;
        }
    }

    /// <summary>
    /// Root of the GET reply, built by JsonConvert in ConvertedReturnGETJSON. The property names
    /// are the JSON keys, so renaming a property stops that key from being filled.
    /// </summary>
    public class JsonResponseP165
    {
        public string status { get; set; }
        public ResponseDataP165 data { get; set; }
    }

    /// <summary>
    /// The parts of the reply that are used: planet.id is sent back with the result,
    /// status.difficulty is stored and posted, coin_rewards goes to the result page,
    /// planet_top_score[0] is shown as the world score, and questions is indexed by
    /// currentQuestionIndex.
    /// </summary>
    public class ResponseDataP165
    {
        public ResponsePlanetP165 planet { get; set; }
        public ResponseStatusP165 status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponsePlanetTopScoreP165> planet_top_score { get; set; }
        public List<ResponseQuestionsP165> questions { get; set; }
    }

    public class ResponsePlanetP165
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int question_count { get; set; }
        public ResponseBadgesP165 badges { get; set; }
    }

    public class ResponseBadgesP165
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    public class ResponseStatusP165
    {
        public int star { get; set; }
        public int difficulty { get; set; }
        public int top_score { get; set; }
    }

    public class ResponsePlanetTopScoreP165
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public int score { get; set; }
    }

    /// <summary>
    /// One question. question is the target area in unit². Each optionN is a code made of a shape
    /// letter, a width digit and a height digit, and optionN_num is how many pieces of it the
    /// player gets. prefix1 and prefix2 are piece codes placed for the player, and are skipped when
    /// null or the text "null".
    /// </summary>
    public class ResponseQuestionsP165
    {
        public int id { get; set; }
        public int question { get; set; }
        public string option1 { get; set; }
        public int option1_num { get; set; }
        public string option2 { get; set; }
        public int option2_num { get; set; }
        public string option3 { get; set; }
        public int option3_num { get; set; }
        public string option4 { get; set; }
        public int option4_num { get; set; }
        public string prefix1 { get; set; }
        public string prefix2 { get; set; }
        public int difficulty { get; set; }
        public List<QuestionSubjectP165> subject { get; set; }
    }

    public class QuestionSubjectP165
    {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// Stays null until the GET callback fills it. Question setup, the tutorial question label and
    /// scoring all read it, so none of them may run before ConvertedReturnGETJSON.
    /// </summary>
    public JsonResponseP165 sQuestions;

    /// <summary>
    /// Body of the result POST. Each value is written with ToString on an int or a bool, so status
    /// holds "True" or "False", and answers is the list gathered in StartFeedbackAnimation.
    /// </summary>
    public class JsonResultP165{
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSONP165Badges badges { get; set; }
        public List<AnswerP165> answers { get; set; }
    }
    public class JSONP165Badges {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    /// <summary>
    /// One entry per submitted question. answer is the placed area as text and correct is 1 or 0.
    /// </summary>
    public class AnswerP165{
        public int question_id { get; set; }
        public string answer { get; set; }
        public int correct { get; set; }
    }


    /// <summary>
    /// StartFeedbackAnimation replaces this with a fresh instance before filling it, so each entry
    /// added to userAnswerArray is a separate object.
    /// </summary>
    public AnswerP165 userAnswer = new AnswerP165();
    public List<AnswerP165> userAnswerArray = new List<AnswerP165>();
    /// <summary>
    /// The score label shows this count times 1000, so three correct answers display 3000. A miss
    /// in accuracy mode sets it back to 0 before scoring.
    /// </summary>
    public int userCorrectCount;

    /// <summary>
    /// Key used both for the locally stored difficulty and for the GET and result requests.
    /// </summary>
    private string planetID = "165";
    private string gameTitle = "Space Farm";

    /// <summary>
    /// Handed to the result page together with the computed rank.
    /// </summary>
    private string[] rankNameArr = new string[] { "Junior Harvester", "Rookie Harvester", "Senior Harvester", "Champ Harvester", "Master Harvester" };

    public bool isGaming, isOffGame, isEndGame;
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// playerCurrentDifficulty is read from local storage in Start and then overwritten with the
    /// server value. diff is only set when the result is calculated.
    /// </summary>
    private string playerCurrentDifficulty, diff = "1";
    private float multiplier;
    /// <summary>
    /// Counts down from 240 for as long as a round is active and is passed to the score
    /// calculation.
    /// </summary>
    private float timeBonus = 240;

    private bool isAcquiredSpeedBadge, isAcquiredAccuracyBadge, isPassed;
    private int rank;

    public Sprite[] storyCardSpriteArray;

    /// <summary>
    /// Pixel side length of one cell, set in GenerateGrid. It sizes the pieces and the tutorial
    /// quad and is the divisor used when snapping to a cell.
    /// </summary>
    public float unitSize;
    /// <summary>
    /// Cells per board side, 6 or 8. It bounds the nearest-cell clamp and indexes the far edge in
    /// farmGridPosX and farmGridPosY.
    /// </summary>
    public int farmGridAlignCount;
    public int currentQuestionIndex;
    /// <summary>
    /// Sum of the areas of all placed pieces, preset pieces included. CheckAnswer compares it with
    /// the target.
    /// </summary>
    public float currentUserSize;
    /// <summary>
    /// Pieces left for each of the four buttons. A button press is ignored when its count is 0, and
    /// each placement made from a button takes one away.
    /// </summary>
    public int[] shapeEachAmount;
    public float[] shapeEachSize;
    public int totalShapeTypeAvailable;
    private string storyTextArray = "We need to adjust the harvester using basic shape patterns to get what we need.";
    private string tutorialText1 = "Make the correct size of the area with the shapes given.";
    private string tutorialText2 = "Tap Submit to submit your answer.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    /// <summary>
    /// Chosen once per board in the range 1 to 5. It selects both the cell sprite and the vegetable
    /// sprite harvested in the feedback animation.
    /// </summary>
    public int randomFarmID;
    public bool isNightTime;
    public bool isPressingScreen;
    /// <summary>
    /// True while a piece follows the pointer. Update only moves and tints a piece while this is
    /// set, and the shape buttons refuse new pieces while it is set.
    /// </summary>
    public bool isLocatingShape;
    /// <summary>
    /// True only during SetUpQuestionPrefix. It makes SetShapeScale store the new piece as
    /// prefixShapeObject instead of handing it to the player.
    /// </summary>
    public bool isLocatingPrefix;
    /// <summary>
    /// The green or red result of the last position check. On release a piece that is not the first
    /// is placed only if this is still true.
    /// </summary>
    public bool isAvailableLocation;
    /// <summary>
    /// While true, a piece may go on any free block. After a placement it is false, and later
    /// pieces must touch an existing piece at a side.
    /// </summary>
    public bool isFirstShapeObject;
    public Vector3 mousePosition;
    public int pressedShapeButtonIndex;

    /// <summary>
    /// Grid line coordinates, one more than the cell count per axis. Index farmGridAlignCount is
    /// the right edge in X and the bottom edge in Y, and both position checks use these as their
    /// far bounds.
    /// </summary>
    public float[] farmGridPosX;
    public float[] farmGridPosY;
    public float initialFarmGridPosX;
    public float initialFarmGridPosY;
    /// <summary>
    /// Set 100 past the top edge and 100 past the left edge, so a piece whose anchor sits slightly
    /// above or left of the board still counts as being on it.
    /// </summary>
    public float extraTopSpace;
    public float extraLeftSpace;
    public float extraRightSpace;

    /// <summary>
    /// Refilled on every CheckIsAbleLocateShape call with the free cells found under the tested
    /// block. It is only complete when that call returns true.
    /// </summary>
    public List<GameObject> availableFarmGridList = new List<GameObject>();

    /// <summary>
    /// Captured in Start so the feedback animation can return the UFO and the vegetables to their
    /// starting places after each run.
    /// </summary>
    private Vector3 ufoInitialPosition;
    private Vector3 vegetableParentInitialPosition;
    private Color backgroundNightColor = new Color(85f / 255f, 68f/ 255f, 152f/ 255f, 255f/ 255f);
    private Color barnDayColor = new Color(244f / 255f, 1, 1, 200f / 255f);
    private Color towerDayColor = new Color(247f / 255f, 1, 250f/ 255f, 200f / 255f);
    private Color farmCarDayColor = new Color(1, 1, 1, 200 / 255f);

    public GameObject gamePanel, loadingPanel, resultPanel, generalUIPanel, pauseGamePanel, feedbackPanel, progressBarPanel, storyCardPanel, tutorialPanel, tutorialConfirmationPanel;
    public GameObject storyLabelObject;
    public bool isInteractiveTutorial;
    public bool isTutorialAnswered;
    public GameObject userScoreLabelObject, worldScoreLabelObject, questionIDLabelObject, questionLabelObject, userCurrentSizeLabelObject;
    public GameObject PFeedbackObject, NFeedbackObject;
    public GameObject resetButtonObject, submitButtonObject;

    public GameObject[] shapeButtonObjectArray = new GameObject[4];
    public GameObject[] shapeButtonIconSpriteArray = new GameObject[4];
    public GameObject[] shapeButtonWidthLabelArray = new GameObject[4];
    public GameObject[] shapeButtonHeightLabelArray = new GameObject[4];
    public GameObject[] shapeButtonAmountLabelArray = new GameObject[4];
    public Sprite isoTriangleSprite;
    public Sprite rightTriangleSprite;
    public Sprite squareSprite;
    public Sprite trapezoidSprite;
    public Sprite parallalogramSprite;

    public Sprite[] alienCarrotFarmSpriteArray = new Sprite[2];
    public Sprite[] alienOnionFarmSpriteArray = new Sprite[2];
    public Sprite[] alienPotatoFarmSpriteArray = new Sprite[2];
    public Sprite[] alienTurnipFarmSpriteArray = new Sprite[2];
    public Sprite[] alienPumpkinFarmSpriteArray = new Sprite[2];
    public Sprite alienCarrotSprite;
    public Sprite alienOnionSprite;
    public Sprite alienPotatoSprite;
    public Sprite alienTurnipSprite;
    public Sprite alienPumpkinSprite;

    public GameObject blackGridObject;
    public GameObject topLeftIndicatorObject;
    public GameObject mousePosTracerObject;
    public GameObject selectedShapeObject;
    public GameObject prefixShapeObject;

    public GameObject starsParent;
    public GameObject[] barnLightList;
    public GameObject backgroundSpriteObject;
    public GameObject farmCarSpriteObject;
    public GameObject barnSpriteObject;
    public GameObject towerSpriteObject;
    public GameObject ufoSpriteObject; 
    public GameObject ufoLightSpriteObject; 
    public GameObject vegetableSpriteParent;
    public GameObject[] vegetableSpriteObjectList;

    public GameObject tutorialFingerObject;
    public GameObject tutorialShapeButtonObject;
    public GameObject tutorialSubmitButtonObject;
    public GameObject tutorialQuadObject;
    public GameObject tutorialLabelObject;

    public GameObject farmGridPrefab;
    public GameObject quadShapePrefab;
    public GameObject rightTrianglePrefab;
    public GameObject isoTriangleShapePrefab;
    public GameObject trapezoidShapePrefab;
    public GameObject parallalogramShapePrefab;
    public GameObject farmGridsParent;
    public GameObject shapesParent;
    public P12_MusicScript musicScriptObject;
    public TutorialObjectsManagerScript tutorialObjectsScript;

    public bool isGotInternet;

    // Use this for initialization
    void Start()
    {
        // Night ambience plays from the start, and the day and night transitions later stop and
        // restart it.
        musicScriptObject.PlayAmbienceAudioSource();
        isGotInternet = false;

        // Holds the locally stored value until the server reply replaces it in
        // ConvertedReturnGETJSON.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
        print("playerDiff : " + playerCurrentDifficulty);

        // These are captured before any tween moves the objects, so the feedback animation always
        // restores the original spots.
        ufoInitialPosition = ufoSpriteObject.transform.localPosition;
        vegetableParentInitialPosition = vegetableSpriteParent.transform.localPosition;
        ufoLightSpriteObject.GetComponent<UI2DSprite>().alpha = 0;
        vegetableSpriteParent.SetActive(false);

        currentQuestionIndex = 0;

        isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects(false);
        tutorialConfirmationPanel.SetActive(false);
        tutorialPanel.SetActive(false);
        progressBarPanel.SetActive(true);
        gamePanel.SetActive(false);
        storyCardPanel.SetActive(false);
        resultPanel.SetActive(false);
        feedbackPanel.SetActive(false);
        // The loading panel stays up until the GET callback turns it off and shows the game panel.
        loadingPanel.SetActive(true);

        // The request is asynchronous, so nothing that reads sQuestions can run in Start.
        GETQuestion();

    }

    // Update is called once per frame
    void Update()
    {
        //Mobile

        if (Input.touchCount > 0)
        { 
            // Touch and mouse both drive isPressingScreen, so the same code path serves mobile and
            // desktop.
            if (Input.GetTouch(0).phase == TouchPhase.Began){//Pressing
                isPressingScreen = true;
            }
            // Hiding the tracer on release keeps it from showing over the board between drags.
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled){//Releasing
                mousePosTracerObject.SetActive(false);

                isPressingScreen = false;
            }
         }

        if (Input.GetMouseButtonDown(0)){
            // Pressing
            isPressingScreen = true;
        }
        if (Input.GetMouseButtonUp(0)){//Releasing
            mousePosTracerObject.SetActive(false);
            
            isPressingScreen = false;
        }


        // Each frame while pressed, the pointer's screen position is turned into a world point
        // through the UI camera and the tracer is moved there. MovingShape later reads the
        // tracer's local position, so this step must come before it in the same frame.
        if (isPressingScreen)
        {
            mousePosTracerObject.SetActive(true);
            mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePosTracerObject.transform.position = mousePosition;
        }

        // While a piece is held, it is moved first and then tinted, so the check always sees this
        // frame's position.
        if (isLocatingShape)
        {
            MovingShape();

            //first time to locate
            if (isFirstShapeObject)
            {
                // The first piece is tinted green on any free block inside the board area, with no
                // need to touch another piece.
                CheckCurrentShapePosition(selectedShapeObject);
            }

            // A later piece can only turn green when its collider reports an overlap with a placed
            // piece and the link flag allows joining at that side. The overlap and link flags come
            // from P12_ShapeObjectScript.
            if (!isFirstShapeObject)
            {
                //was overlap
                if (selectedShapeObject.GetComponent<P12_ShapeObjectScript>().isOverlap)
                {
                    if(selectedShapeObject.GetComponent<P12_ShapeObjectScript>().isAbleLinkSide){
                        //close tile left/right
                        GameObject overlappedObject = selectedShapeObject.GetComponent<P12_ShapeObjectScript>().overlappedObject;

                        int overlapLocatedPosX = overlappedObject.GetComponent<P12_ShapeObjectScript>().locatePosX;
                        int overlapLocatedPosY = overlappedObject.GetComponent<P12_ShapeObjectScript>().locatePosY;
                        // Cell index of the bottom-right cell of the touched piece. A 2-by-2 piece
                        // anchored at (2,2) ends at (3,3).
                        int overlapLocatedBottomRightPosX = overlapLocatedPosX + (overlappedObject.GetComponent<P12_ShapeObjectScript>().scaleX - 1);
                        int overlapLocatedBottomRightPosY = overlapLocatedPosY + (overlappedObject.GetComponent<P12_ShapeObjectScript>().scaleY - 1);

                        // Exclusive index bounds for the held piece around the touched one. With
                        // the touched 2-by-2 piece at (2,2) and a 1-by-1 held piece, maxLeftID is
                        // 1, maxRightID is 4, maxTopID is 1 and maxBottomID is 4, so only rows or
                        // columns 2 and 3 pass the strict comparisons below.
                        int maxLeftID = overlapLocatedPosX - selectedShapeObject.GetComponent<P12_ShapeObjectScript>().scaleX;
                        int maxRightID = overlapLocatedBottomRightPosX + selectedShapeObject.GetComponent<P12_ShapeObjectScript>().scaleX;
                        int maxTopID = overlapLocatedPosY - selectedShapeObject.GetComponent<P12_ShapeObjectScript>().scaleY;
                        int maxBottomID = overlapLocatedBottomRightPosY + selectedShapeObject.GetComponent<P12_ShapeObjectScript>().scaleY;

                        int currentShapeNearestPosXID = ReturnNearestShapePosXID(selectedShapeObject);
                        int currentShapeNearestPosYID = ReturnNearestShapePosYID(selectedShapeObject);

                        // Joining on the left or the right needs the held piece's row to fall
                        // within the touched piece's vertical span, and joining on the top or the
                        // bottom needs its column to fall within the horizontal span. Passing that
                        // test only leads to the usual free-block check.
                        if(selectedShapeObject.GetComponent<P12_ShapeObjectScript>().isOverlapLeft && currentShapeNearestPosYID > maxTopID && currentShapeNearestPosYID < maxBottomID){
                            //top and bottom condition~
                            Debug.Log("currentShapeNearestYID: " + currentShapeNearestPosYID + "locate left, maxTopID: " + maxTopID +", maxBottomID: " + maxBottomID);
                            CheckCurrentShapePosition(selectedShapeObject);

                        }else if(selectedShapeObject.GetComponent<P12_ShapeObjectScript>().isOverlapRight && currentShapeNearestPosYID > maxTopID && currentShapeNearestPosYID < maxBottomID){
                            //top and bottom condition~
                            Debug.Log("currentShapeNearestYID: " + currentShapeNearestPosYID + "locate right, maxTopID: " + maxTopID +", maxBottomID: " + maxBottomID);
                            CheckCurrentShapePosition(selectedShapeObject);  

                        }else if(selectedShapeObject.GetComponent<P12_ShapeObjectScript>().isOverlapTop && currentShapeNearestPosXID > maxLeftID && currentShapeNearestPosXID < maxRightID){
                            // left and right condition~
                            Debug.Log("currentShapeNearestXID: " + currentShapeNearestPosXID + "locate top, maxLeftID: " + maxLeftID + ", maxRightID: " + maxRightID);
                            CheckCurrentShapePosition(selectedShapeObject);

                        }else if(selectedShapeObject.GetComponent<P12_ShapeObjectScript>().isOverlapBottom && currentShapeNearestPosXID > maxLeftID && currentShapeNearestPosXID < maxRightID){
                            // left and right condition~
                            Debug.Log("currentShapeNearestXID: " + currentShapeNearestPosXID + "locate bottom, maxLeftID: " + maxLeftID + ", maxRightID: " + maxRightID);
                            CheckCurrentShapePosition(selectedShapeObject);
                        }else{
                            // Any overlap that matches none of the four side rules is shown red,
                            // which also clears isAvailableLocation, so releasing here destroys
                            // the piece.
                            SetRedColorAsNotAvailableLocation(selectedShapeObject);
                        }
                    }
                        

                }else if(!selectedShapeObject.GetComponent<P12_ShapeObjectScript>().isOverlap){

                    // A later piece that touches nothing is always red and cannot be placed.
                    SetRedColorAsNotAvailableLocation(selectedShapeObject);
                }
                
            }
        }
    }

    void FixedUpdate()
    {
        if (isGaming && !isEndGame)
        {
            // In FixedUpdate, Time.deltaTime returns the fixed step, so this takes off real
            // seconds. It keeps running through the feedback animations because isGaming stays
            // true until StartCalculateResult clears it.
            timeBonus -= Time.deltaTime;
            //faster and score is higher
        }
    }

    #region Button methods

    /// <summary>
    /// Starts the hands-on tutorial. isInteractiveTutorial sends Submit to CheckTutorialAnswer and
    /// keeps the reset button disabled.
    /// </summary>
    public void OnClickYesTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);

        //tutorial question
        //play animation
        isInteractiveTutorial = true;
        StartCoroutine(StartInteractiveTutorialAnimation());

    }

    /// <summary>
    /// Goes straight to the first real question with no tutorial.
    /// </summary>
    public void OnClickNoTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);

        //prepare for gameplay~
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Reached from the panel shown after a correct tutorial answer. Clearing isInteractiveTutorial
    /// first means EnableAllButtons inside SetUpQuestion re-enables the reset button.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        tutorialObjectsScript.OffInteractiveTutorialMainPanel();

        //prepare for gameplay~
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Plays the scripted finger demo, which calls SetUpQuestion itself when it ends.
    /// </summary>
    public void OnClickStoryPlayGameButton()
    {
        storyCardPanel.SetActive(false);

        //skip to gameplay~
        //tutorial text and description is here~
        StartCoroutine(StartTutorialAnimation());

    }

    public void OnClickSkipTutorialButton()
    {
        // Stopping the coroutines halts StartTutorialAnimation so it does not call SetUpQuestion a
        // second time after this one. It also stops any other coroutine running on this behaviour.
        StopAllCoroutines();

        tutorialPanel.SetActive(false);
        progressBarPanel.SetActive(true);

        SetUpQuestion();
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        musicScriptObject.PlaySubmitButtonAudio();

        // In the tutorial the target is a fixed 10 rather than the server question.
        if(!isInteractiveTutorial){
            CheckAnswer();
        }else{
            CheckTutorialAnswer();
        }
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        musicScriptObject.PlayResetButtonAudio();
        // Clears the placed pieces, places the preset pieces again and restores the piece counts.
        ResetQuestionData();
    }

    public void OnPressingButton(){

        Debug.Log("on pressing~~");

        // Lets Update start moving the held piece.
        isLocatingShape = true;

    }

    public void OnReleaseShapeButton(){

        Debug.Log("on released~~");
        // Does nothing when no piece is held. Otherwise it clears isLocatingShape first so Update
        // stops moving the piece, then places or destroys it, retints every placed piece and
        // clears their overlap flags, drops the reference and re-enables the buttons.
        if(selectedShapeObject != null){//if forget release, check valid for deployment~
            isLocatingShape = false;
            CheckAndLocateShapeObject(selectedShapeObject);
            SetAllShapeObjectToGrey();
            selectedShapeObject = null;
            EnableAllButtons();
        }
        
        Debug.Log("reset selected shape object");

    }

    /// <summary>
    /// These test buttons make a fixed 2-by-2 piece of each kind without setting
    /// pressedShapeButtonIndex, so the index from the last button press decides which count the
    /// placement takes from.
    /// </summary>
    public void OnPressQuadTestButton(){
        if(!isLocatingShape){

            CheckAndGenerateShape("A22");

        }
            
    }

    public void OnPressRightTriangleTestButton(){
        if(!isLocatingShape){

            CheckAndGenerateShape("B22");
        }
    }

    public void OnPressIsoTriangleTestButton(){
        if(!isLocatingShape){

            CheckAndGenerateShape("C22");
        }

        
    }

    public void OnPressTranpezoidTestButton(){
        if(!isLocatingShape){
            CheckAndGenerateShape("D22");
        }
        
    }

    public void OnPressParallalogramTestButton(){
        if(!isLocatingShape){

            CheckAndGenerateShape("E22");
        }

    }

    /// <summary>
    /// A press only makes a piece when none is held and that button still has pieces left. Storing
    /// the index lets SetShapeObjectToSelectedPosition take one from the right count.
    /// </summary>
    public void OnPressShapeButton1(){

        Debug.Log("clicking button 1: " + shapeButtonObjectArray[0].GetComponent<P12_ShapeButtonScript>().optionString);

        if(!isLocatingShape){
            if(shapeEachAmount[0] != 0){
                pressedShapeButtonIndex = 0;
                CheckAndGenerateShape(shapeButtonObjectArray[0].GetComponent<P12_ShapeButtonScript>().optionString);
            }
        }

    }

    public void OnPressShapeButton2(){
        Debug.Log("clicking button 2: " + shapeButtonObjectArray[1].GetComponent<P12_ShapeButtonScript>().optionString);

        if(!isLocatingShape){
            if(shapeEachAmount[1] != 0){
                pressedShapeButtonIndex = 1;
                CheckAndGenerateShape(shapeButtonObjectArray[1].GetComponent<P12_ShapeButtonScript>().optionString);
            }
        }

    }

    public void OnPressShapeButton3(){

        Debug.Log("clicking button 3: " + shapeButtonObjectArray[2].GetComponent<P12_ShapeButtonScript>().optionString);

        if(!isLocatingShape){
            if(shapeEachAmount[2] != 0){
                pressedShapeButtonIndex = 2;
                CheckAndGenerateShape(shapeButtonObjectArray[2].GetComponent<P12_ShapeButtonScript>().optionString);
            }
        }

    }

    public void OnPressShapeButton4(){
        Debug.Log("clicking button 4: " + shapeButtonObjectArray[3].GetComponent<P12_ShapeButtonScript>().optionString);

        if(!isLocatingShape){
            if(shapeEachAmount[3] != 0){
                pressedShapeButtonIndex = 3;
                CheckAndGenerateShape(shapeButtonObjectArray[3].GetComponent<P12_ShapeButtonScript>().optionString);
            }
        }

    }

    #endregion

    /// <summary>
    /// Turns off and greys the four shape buttons, reset and submit. It runs whenever a piece is
    /// generated and during the feedback animations, so nothing can be pressed mid-drag or
    /// mid-animation.
    /// </summary>
    private void DisableAllButtons()
    {
        Debug.Log("disable all buttons");
        for (int i = 0; i < shapeButtonObjectArray.Length; i++)
        {
            shapeButtonObjectArray[i].GetComponent<UIButton>().enabled = false;
            shapeButtonObjectArray[i].GetComponent<UI2DSprite>().color = Color.grey;
        }

        resetButtonObject.GetComponent<UIButton>().enabled = false;
        resetButtonObject.GetComponent<UI2DSprite>().color = Color.grey;

        submitButtonObject.GetComponent<UIButton>().enabled = false;
        submitButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
    }

    /// <summary>
    /// The reset button is only turned back on outside the interactive tutorial, so the tutorial
    /// board can only be cleared by a wrong answer.
    /// </summary>
    private void EnableAllButtons()
    {
        Debug.Log("enable all buttons");
        for (int i = 0; i < shapeButtonObjectArray.Length; i++)
        {
            shapeButtonObjectArray[i].GetComponent<UIButton>().enabled = true;
            shapeButtonObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
        }

        if (!isInteractiveTutorial)
        {
            resetButtonObject.GetComponent<UIButton>().enabled = true;
            resetButtonObject.GetComponent<UI2DSprite>().color = Color.white;
        }

        submitButtonObject.GetComponent<UIButton>().enabled = true;
        submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
    }

    /// <summary>
    /// Element 0 of each farm sprite pair is the plain cell look. IDs 1 to 5 each pick a crop, and
    /// any other ID logs and falls back to carrot.
    /// </summary>
    private void SetUpFarmSprite(GameObject in_farmGridObject, int in_farmID){

        switch (in_farmID)
        {
            case 1:
                //carrot
                in_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienCarrotFarmSpriteArray[0];

                break;
            case 2:

                in_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienOnionFarmSpriteArray[0];

                break;

            case 3:

                in_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienPotatoFarmSpriteArray[0];

                break;

            case 4:

                in_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienPumpkinFarmSpriteArray[0];

                break;

            case 5:

                in_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienTurnipFarmSpriteArray[0];

                break;

            default:

                Debug.Log("invalid farm ID");
                in_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienCarrotFarmSpriteArray[0];


                break;
        }
    }


    /// <summary>
    /// Gives element 1 of the pair to every cell in availableFarmGridList, the cells found free by
    /// the last CheckIsAbleLocateShape call.
    /// </summary>
    private void LightUpAvailableFarmGrid(int in_farmID){

        foreach (GameObject each_farmGridObject in availableFarmGridList){

            switch (in_farmID)
            {
                case 1:
                    //carrot
                    each_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienCarrotFarmSpriteArray[1];

                    break;
                case 2:

                    each_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienOnionFarmSpriteArray[1];

                    break;

                case 3:

                    each_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienPotatoFarmSpriteArray[1];

                    break;

                case 4:

                    each_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienPumpkinFarmSpriteArray[1];

                    break;

                case 5:

                    each_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienTurnipFarmSpriteArray[1];

                    break;

                default:

                    Debug.Log("invalid farm ID");
                    each_farmGridObject.GetComponent<UI2DSprite>().sprite2D = alienCarrotFarmSpriteArray[1];


                    break;
            }
        }

    }

    private void SetUpFarmGrid(int in_difficulty)
    {

        // The integer overload of Random.Range excludes its upper bound, so this picks 1 to 5.
        randomFarmID = UnityEngine.Random.Range(1,6);
        Debug.Log("generated farmID: " + randomFarmID);

        // Difficulty 1 or 2 gives a 6-by-6 board and anything higher gives 8-by-8. The caller
        // passes the first question's difficulty, so the board size holds for the whole round.
        if (in_difficulty <= 2){
            
            farmGridAlignCount = 6;
            GenerateGrid(farmGridAlignCount, randomFarmID);  

        }else if(in_difficulty > 2){

            farmGridAlignCount = 8;
            GenerateGrid(farmGridAlignCount, randomFarmID);  

        }


    }

    public void GenerateGrid(int in_size, int in_farmID)
    {
        // The board fills the black grid sprite minus 20 pixels. With a 620-pixel-wide sprite and
        // 6 cells, (620 - 20) / 6 is 100 in integer arithmetic, and that value becomes unitSize.
        int blackGridWidth = blackGridObject.GetComponent<UI2DSprite>().width;
        int blackGridHeight = blackGridObject.GetComponent<UI2DSprite>().height;

        //unit size includes border and grid size
        unitSize = (blackGridWidth - 20) / in_size;

        // Top-left corner of the board. With the black grid centred at (0,0) and 620 by 620, the
        // corner is at (-300, 300), and the indicator object is moved there because nearest-cell
        // snapping measures from it.
        initialFarmGridPosX = (blackGridObject.transform.localPosition.x) - ((blackGridWidth - 20) / 2);
        initialFarmGridPosY = (blackGridObject.transform.localPosition.y) + ((blackGridHeight - 20) / 2);
        topLeftIndicatorObject.transform.localPosition = new Vector3(initialFarmGridPosX, initialFarmGridPosY, 0f);

        farmGridPosX = new float[in_size + 1];
        farmGridPosY = new float[in_size + 1];

        // With the example above, X lines run -300, -200 … 300 and Y lines run 300, 200 … -300.
        // Index 6 holds the right and bottom edges used as bounds.
        for (int i = 0; i < in_size + 1; i++)
        {
            //+ is right and down, - is left and up
            farmGridPosX[i] = initialFarmGridPosX + (i * unitSize);
            farmGridPosY[i] = initialFarmGridPosY - (i * unitSize);
        }

        extraTopSpace = farmGridPosY[0] + 100;
        extraLeftSpace= farmGridPosX[0] - 100;

        for (int i = 0; i < in_size; i++){

            // The outer index i is the column (X) and the inner index j is the row (Y). In the
            // example, cell Grid23 sits at (-100, 0), which is the top-left of its square.
            for(int j = 0; j < in_size; j++){

                GameObject tempFarmGridObject = Instantiate(farmGridPrefab);

                //make as child
                tempFarmGridObject.transform.parent = farmGridsParent.transform;
                tempFarmGridObject.transform.localScale = new Vector3(1f, 1f, 1f);

                //position, starting top left
                float posX = initialFarmGridPosX + (i * unitSize);
                float posY = initialFarmGridPosY - (j * unitSize);

                tempFarmGridObject.transform.localPosition = new Vector3(posX, posY, 0f);

                //naming it
                tempFarmGridObject.name = "Grid" + i + j;
                tempFarmGridObject.tag = "Top";

                // Cells are drawn 5 pixels smaller than unitSize, so a gap shows between
                // neighbours.
                tempFarmGridObject.GetComponent<UI2DSprite>().width = (int)unitSize - 5;
                tempFarmGridObject.GetComponent<UI2DSprite>().height = (int)unitSize - 5;

                //defaultStatus
                tempFarmGridObject.GetComponent<P12_FarmGridScript>().currentGridStatus = P12_FarmGridScript.GridStatus.NOT_OCCUPIED;

                SetUpFarmSprite(tempFarmGridObject, in_farmID);

            }   

        }
    }

    public void DestroyGridObject(){

        // Finds every object tagged "Top", which is every generated cell, and destroys them.
        GameObject[] gridObjectList = GameObject.FindGameObjectsWithTag("Top");

        foreach(GameObject eachGridObject in gridObjectList){

            Destroy(eachGridObject);

        }

        print("done remove farm grids");

    }

    /// <summary>
    /// Marks one cell occupied or free by name. Callers only pass cells that CheckIsAbleLocateShape
    /// has just found, so the lookup is expected to succeed.
    /// </summary>
    private void SetFarmGridStatus(int in_posXID, int in_posYID, bool in_isOccupied){

        string farmGridName = "" +"Grid" + in_posXID + in_posYID;
        GameObject tempFarmGridObject = GameObject.Find(farmGridName);
        if(in_isOccupied){

            tempFarmGridObject.GetComponent<P12_FarmGridScript>().currentGridStatus = P12_FarmGridScript.GridStatus.IS_OCCUPIED;

        }else if(!in_isOccupied){

            tempFarmGridObject.GetComponent<P12_FarmGridScript>().currentGridStatus = P12_FarmGridScript.GridStatus.NOT_OCCUPIED;

        }

        print("set " + farmGridName + " status isOccupied as " + in_isOccupied);

    }

    /// <summary>
    /// Finds a cell by its column and row through the same naming rule used in GenerateGrid. The
    /// result is null if no such cell exists.
    /// </summary>
    private GameObject ReturnSelectedFarmGrid(int in_posXID, int in_posYID){

        string farmGridName = "" +"Grid" + in_posXID + in_posYID;
        GameObject tempFarmGridObject = GameObject.Find(farmGridName);

        return tempFarmGridObject;

    }

    public void CheckAndGenerateShape(string in_option){

        // Buttons are greyed before the piece exists. OnReleaseShapeButton or ResetQuestionData
        // turn them back on.
        DisableAllButtons();

        // Characters 1 and 2 of the option code are the width and height in cells, so "B32" gives
        // a right triangle 3 cells wide and 2 tall.
        int scaleX = (int)Char.GetNumericValue(in_option[1]);
        int scaleY = (int)Char.GetNumericValue(in_option[2]);
        Debug.Log("check and generate shape: " + in_option +", with scaleX: " + scaleX + ", scaleY: " + scaleY);
        // The letters are tested with Contains in the order A to E. The first letter found
        // anywhere in the code picks the shape.
        if(in_option.Contains("A")){
            GenerateDynamicQuad(in_option, scaleX, scaleY);
        }else if(in_option.Contains("B")){
            GenerateRightTriangle(in_option, scaleX, scaleY);
        }else if(in_option.Contains("C")){
            GenerateIsoTriangle(in_option, scaleX, scaleY);
        }else if(in_option.Contains("D")){
            GenerateSingleTranpezoid(in_option, scaleX, scaleY);
        }else if(in_option.Contains("E")){
            GenerateDynamicParallalogram(in_option, scaleX, scaleY);
        }
        else
        {
            Debug.Log("undefined shape");
        }

    }

    /// <summary>
    /// Creates a preset piece through the normal generation path. Because the caller sets
    /// isLocatingPrefix with isLocatingShape false, SetShapeScale stores the piece as
    /// prefixShapeObject instead of giving it to the pointer. The method returns whether a corner
    /// held it; if none did, the piece stays where SetShapeScale put it and is not placed.
    /// </summary>
    private bool CheckAndGeneratePrefixShape(string in_option)
    {
        bool isSuccessLocatePrefix = false;
        bool isShapeLocated = false;

        CheckAndGenerateShape(in_option);
        // Setting -1 means the coming placement takes nothing from any button count.
        pressedShapeButtonIndex = -1;

        //set to somewhere defined~, like how checkAndLocateShape but disable all raycast and call to do something
        if (prefixShapeObject != null)
        {
            print("set prefixShapeObject to location");
            //set 4 locations only, default as triangle

            //topright
            int topRightShapePosYID = farmGridAlignCount  - (prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleY);
            int topRightShapePosXID =  farmGridAlignCount - (prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleX);

            // Triangles only try the top-left corner and then the top-right corner.
            if (prefixShapeObject.GetComponent<P12_ShapeObjectScript>().currentShapeType == P12_ShapeObjectScript.ShapeType.ISOSCELES_TRIANGLE ||
                prefixShapeObject.GetComponent<P12_ShapeObjectScript>().currentShapeType == P12_ShapeObjectScript.ShapeType.RIGHT_TRIANGLE)
            {

                if(SetPrefixToLocation(0, 0, topRightShapePosYID, 0, topRightShapePosXID)){
                    isShapeLocated = true;
                    isSuccessLocatePrefix = true;


                }else if(SetPrefixToLocation(1, 0, topRightShapePosYID, 0, topRightShapePosXID)){    
                    isShapeLocated = true;
                    isSuccessLocatePrefix = true;


                }


            }
            else
            {

                //check top left
                //check top right
                //check bottom left
                //check bottom right

                int locationID = 0;

                // Other shapes try top-left, top-right, bottom-left and bottom-right in that order
                // and stop at the first corner where the whole block is free.
                do
                {
                    Debug.Log("location id: " + locationID);

                    if(SetPrefixToLocation(locationID, 0, topRightShapePosYID, 0, topRightShapePosXID)){

                        isShapeLocated = true;
                        isSuccessLocatePrefix = true;


                    }
                    locationID++;

                } while (isShapeLocated == false && locationID < 4);

            }

        }


        return isSuccessLocatePrefix;

    }

    /// <summary>
    /// Maps a location ID to an anchor cell: 0 is (0,0), 1 is (in_rightID, 0), 2 is (0,
    /// in_bottomID) and 3 is (in_rightID, in_bottomID). The piece is placed only if the full block
    /// there is free. Placing it marks cells occupied and adds its area to currentUserSize, just as
    /// a player placement does.
    /// </summary>
    private bool SetPrefixToLocation(int in_locationID, int in_topID, int in_bottomID, int in_leftID, int in_rightID)
    {
        bool isSuccessOperation = false;

        if(in_locationID == 0){

            if (CheckIsAbleLocateShape(0, 0, prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleX, prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleY))
            {

                Debug.Log("set prefixShapeObject to top left");
                SetShapeObjectToSelectedPosition(0, 0, prefixShapeObject);
                isSuccessOperation = true;

            }

        }else if(in_locationID == 1){

            if (CheckIsAbleLocateShape(in_rightID, 0, prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleX, prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleY))
            {

                Debug.Log("set prefixShapeObject to top right");
                SetShapeObjectToSelectedPosition(in_rightID, 0, prefixShapeObject);
                isSuccessOperation = true;

            }

        }else if(in_locationID == 2){

            if (CheckIsAbleLocateShape(0, in_bottomID, prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleX, prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleY))
            {

                Debug.Log("set prefixShapeObject to bottom left");
                SetShapeObjectToSelectedPosition(0, in_bottomID, prefixShapeObject);
                isSuccessOperation = true;

            }

        }else if(in_locationID == 3){

            if (CheckIsAbleLocateShape(in_rightID, in_bottomID, prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleX, prefixShapeObject.GetComponent<P12_ShapeObjectScript>().scaleY))
            {

                Debug.Log("set prefixShapeObject to bottom right");
                SetShapeObjectToSelectedPosition(in_rightID, in_bottomID, prefixShapeObject);
                isSuccessOperation = true;

            }
        }

        return isSuccessOperation;

    }


    public void SetShapeScale(string in_option, float in_shapeArea, GameObject in_shapeObject, int in_scaleX, int in_scaleY){

        // Parenting under shapesParent and tagging "Three" is what lets the resets, the retint and
        // the black fade find every piece.
        in_shapeObject.transform.parent = shapesParent.transform;
        in_shapeObject.tag = "Three";

        StartCoroutine(StartShapeScaleBig(in_shapeObject));


        in_shapeObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        // The sprite spans whole cells, for example 2 by 3 cells at a unitSize of 100 gives 200 by
        // 300 pixels.
        in_shapeObject.GetComponent<UI2DSprite>().width = (int)(in_scaleX * unitSize);
        in_shapeObject.GetComponent<UI2DSprite>().height = (int)(in_scaleY * unitSize);
        in_shapeObject.GetComponent<P12_ShapeObjectScript>().SetShapeData(in_shapeArea, in_option, in_scaleX, in_scaleY);
        //collider will be smaller than object game size itself, at least 50 because of parallalogram
        float colliderSizeX = in_shapeObject.GetComponent<UI2DSprite>().width - 20;
        float colliderSizeY = in_shapeObject.GetComponent<UI2DSprite>().height - 20;

        if(colliderSizeX < 50){
            colliderSizeX = 50;
        }

        if(colliderSizeY < 50){
            colliderSizeY = 50;
        }

        in_shapeObject.GetComponent<BoxCollider2D>().size = new Vector2(colliderSizeX, colliderSizeY);

        // New pieces start red, which also clears isAvailableLocation until Update finds a valid
        // spot.
        SetRedColorAsNotAvailableLocation(in_shapeObject);

        // When no piece is held and no preset is being made, the new piece becomes the held piece
        // and starts following the pointer. During preset setup it goes to prefixShapeObject
        // instead.
        if(!isLocatingShape && !isLocatingPrefix){
            selectedShapeObject = in_shapeObject;
            isLocatingShape = true;
        }

        if(!isLocatingShape && isLocatingPrefix){

            prefixShapeObject = in_shapeObject;

        }

    }


    IEnumerator StartShapeScaleBig(GameObject in_shapeObject)
    {

        // The piece pops in from a tenth of its size to full size over 0.1 seconds.
        in_shapeObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        TweenScale.Begin(in_shapeObject, 0.1f, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(0.1f);
    }

    public void GenerateDynamicQuad(string in_option, int in_scaleX, int in_scaleY){

        // A quad covers its whole block, so "A32" adds 6.
        float addedFarmQuadSize = in_scaleX * in_scaleY;
        Debug.Log("generating dynamic quad with size: " + addedFarmQuadSize);
        GameObject newFarmQuadShapeObject = Instantiate(quadShapePrefab);
        newFarmQuadShapeObject.GetComponent<P12_ShapeObjectScript>().currentShapeType = P12_ShapeObjectScript.ShapeType.DYNAMIC_QUAD;

        SetShapeScale(in_option, addedFarmQuadSize, newFarmQuadShapeObject, in_scaleX, in_scaleY);


    }

    public void GenerateRightTriangle(string in_option, int in_scaleX, int in_scaleY){

        // Half the block, computed in integers before it becomes a float: "B22" gives 2 and "B42"
        // gives 4.
        float addedTriangleSize = (in_scaleX * in_scaleY) / 2;
        Debug.Log("generating right triangle with size: " + addedTriangleSize);
        GameObject newTriangleShapeObject = Instantiate(rightTrianglePrefab);
        newTriangleShapeObject.GetComponent<P12_ShapeObjectScript>().currentShapeType = P12_ShapeObjectScript.ShapeType.RIGHT_TRIANGLE;

        SetShapeScale(in_option, addedTriangleSize, newTriangleShapeObject, in_scaleX, in_scaleY);

    }

    public void GenerateIsoTriangle(string in_option, int in_scaleX, int in_scaleY){

        // Same area rule as the right triangle: "C32" gives 3.
        float addedTriangleSize = (in_scaleX * in_scaleY) / 2;
        Debug.Log("generating iso triangle with size: " + addedTriangleSize);
        GameObject newTriangleShapeObject = Instantiate(isoTriangleShapePrefab);
        newTriangleShapeObject.GetComponent<P12_ShapeObjectScript>().currentShapeType = P12_ShapeObjectScript.ShapeType.ISOSCELES_TRIANGLE;

        SetShapeScale(in_option, addedTriangleSize, newTriangleShapeObject, in_scaleX, in_scaleY);



    }

    public void GenerateSingleTranpezoid(string in_option, int in_scaleX, int in_scaleY){

        // Three quarters of the block in integer arithmetic: "D22" gives 12 / 4 = 3 and "D42"
        // gives 24 / 4 = 6.
        float addedTranpezoidSize = (in_scaleX * in_scaleY * 3) / 4;
        Debug.Log("generating tranpezoid with size: " + addedTranpezoidSize);
        GameObject newTranpezoidShapeObject = Instantiate(trapezoidShapePrefab);
        newTranpezoidShapeObject.GetComponent<P12_ShapeObjectScript>().currentShapeType = P12_ShapeObjectScript.ShapeType.SINGLE_TRANPEZOID;
        SetShapeScale(in_option, addedTranpezoidSize, newTranpezoidShapeObject, in_scaleX, in_scaleY);

    }

    public void GenerateDynamicParallalogram(string in_option, int in_scaleX, int in_scaleY){

        // Two thirds of the block in integer arithmetic: "E32" gives 12 / 3 = 4 and "E33" gives 18
        // / 3 = 6.
        float addedParallalogramSize = (in_scaleX * in_scaleY) * 2 / 3;
        Debug.Log("generating parallalogram with size: " + addedParallalogramSize);
        GameObject newParallalogramShapeObject = Instantiate(parallalogramShapePrefab);
        newParallalogramShapeObject.GetComponent<P12_ShapeObjectScript>().currentShapeType = P12_ShapeObjectScript.ShapeType.DYNAMIC_PARALLALOGRAM;
        SetShapeScale(in_option, addedParallalogramSize, newParallalogramShapeObject, in_scaleX, in_scaleY);


    }

    private void MovingShape(){

        if(selectedShapeObject != null){
            
            // The piece's position is set half its width to the left of the pointer and half its
            // height above it. That same point is what gets compared with the grid lines and
            // snapped to a cell's position on release.
            float shapePosX = mousePosTracerObject.transform.localPosition.x - (selectedShapeObject.GetComponent<UI2DSprite>().width / 2);
            float shapePosY = mousePosTracerObject.transform.localPosition.y + (selectedShapeObject.GetComponent<UI2DSprite>().height / 2);

            selectedShapeObject.transform.localPosition = new Vector3(shapePosX, shapePosY, 0f);

        }else{
            Debug.Log("no selected shape object");
        }

    }

    /// <summary>
    /// Tints the held piece and sets isAvailableLocation. The piece's anchor must lie between
    /// extraLeftSpace and the right edge and between extraTopSpace and the bottom edge, and then
    /// the nearest cell's block must be free for green. Anything outside that area turns red.
    /// </summary>
    private void CheckCurrentShapePosition(GameObject in_shapeObject){

        //check inside or on the farm ground
        if(in_shapeObject.transform.localPosition.x >= extraLeftSpace && in_shapeObject.transform.localPosition.x <= farmGridPosX[farmGridAlignCount] &&
        in_shapeObject.transform.localPosition.y <= extraTopSpace && in_shapeObject.transform.localPosition.y >= farmGridPosY[farmGridAlignCount]){
            //inside the background grid

            if(in_shapeObject.transform.localPosition.x > extraLeftSpace){
                if(in_shapeObject.transform.localPosition.x < farmGridPosX[farmGridAlignCount]){
                    if(in_shapeObject.transform.localPosition.y < extraTopSpace){
                        if(in_shapeObject.transform.localPosition.y > farmGridPosY[farmGridAlignCount]){

                            int nearestShapePosXID = ReturnNearestShapePosXID(in_shapeObject);
                            int nearestShapePosYID = ReturnNearestShapePosYID(in_shapeObject);
                            int currentScaleX = in_shapeObject.GetComponent<P12_ShapeObjectScript>().scaleX;
                            int currentScaleY = in_shapeObject.GetComponent<P12_ShapeObjectScript>().scaleY;

                            string nearestFarmGridName = "" +"Grid" + nearestShapePosXID + nearestShapePosYID;
                            GameObject nearestFarmGrid = GameObject.Find(nearestFarmGridName);
                            // A missing nearest cell counts as not available.
                            if(nearestFarmGrid == null)
                            {
                                Debug.Log("something wrong to find current nearest farm grid");
                                isAvailableLocation = false;

                            }else{

                                if(CheckIsAbleLocateShape(nearestShapePosXID, nearestShapePosYID, currentScaleX, currentScaleY)){
                                    isAvailableLocation = true;
                                    SetGreenColorAsAvailableLocation(in_shapeObject);


                                }else{
                                    isAvailableLocation = false;
                                    SetRedColorAsNotAvailableLocation(in_shapeObject);

                                }
                                
                            }

                        }
                    }

                }
            }
            
        }else{
            //outside background grid
            isAvailableLocation = false;
            SetRedColorAsNotAvailableLocation(in_shapeObject);

        }

    }

    /// <summary>
    /// Only logs the shape types of the touched piece and the held piece.
    /// </summary>
    private void CheckPossibleMainFarmGrid(GameObject in_overlappedObject, GameObject in_currenShapeObject){

        P12_ShapeObjectScript.ShapeType oldShapeType = in_overlappedObject.GetComponent<P12_ShapeObjectScript>().currentShapeType;
        P12_ShapeObjectScript.ShapeType newShapeType = in_currenShapeObject.GetComponent<P12_ShapeObjectScript>().currentShapeType;

        Debug.Log("old shape type: " + oldShapeType + ", new shape type: " + newShapeType);

    }

    /// <summary>
    /// Decides the held piece's fate on release. Outside the board area it is destroyed. The first
    /// piece needs only a free block. A later piece also needs the held piece's link flag and the
    /// green state left by the last Update. A destroyed piece adds no area and uses up no count.
    /// </summary>
    private void CheckAndLocateShapeObject(GameObject in_shapeObject){

        Debug.Log("start checking shape object");
        //for locating background grid cube
        if(in_shapeObject != null){

            //check inside or on the farm ground
            if(in_shapeObject.transform.localPosition.x < extraLeftSpace || in_shapeObject.transform.localPosition.x > farmGridPosX[farmGridAlignCount] ||
            in_shapeObject.transform.localPosition.y > extraTopSpace || in_shapeObject.transform.localPosition.y < farmGridPosY[farmGridAlignCount]){

                //outside background grid
                Debug.Log("shape object is outside farm grid");
                Destroy(in_shapeObject);

            }else{

                if(in_shapeObject.transform.localPosition.x > extraLeftSpace){
                    if(in_shapeObject.transform.localPosition.x < farmGridPosX[farmGridAlignCount]){
                        if(in_shapeObject.transform.localPosition.y < extraTopSpace){
                            if(in_shapeObject.transform.localPosition.y > farmGridPosY[farmGridAlignCount]){

                                Debug.Log("shape object is inside farm grid");
                                int nearestShapePosXID = ReturnNearestShapePosXID(in_shapeObject);
                                int nearestShapePosYID = ReturnNearestShapePosYID(in_shapeObject);
                                int currentScaleX = in_shapeObject.GetComponent<P12_ShapeObjectScript>().scaleX;
                                int currentScaleY = in_shapeObject.GetComponent<P12_ShapeObjectScript>().scaleY;

                                Debug.Log("nearest farm grid ID: " + nearestShapePosXID + nearestShapePosYID + " with scale: " + currentScaleX + currentScaleY);

                                if(isFirstShapeObject){

                                    Debug.Log("is first shape object");
                                    //if first shape then don't need to connect to others~
                                    //check from the first to trace to number of tiles
                                    if(CheckIsAbleLocateShape(nearestShapePosXID, nearestShapePosYID, currentScaleX, currentScaleY)){
                                        Debug.Log("is able to put shape");
                                        SetShapeObjectToSelectedPosition(nearestShapePosXID, nearestShapePosYID, in_shapeObject);

                                    }else{
                                        Debug.Log("not able to put shape");
                                        Destroy(in_shapeObject);
                                    }


                                }else{

                                    Debug.Log("not the first shape object");
                                    // This reads selectedShapeObject rather than the parameter.
                                    // OnReleaseShapeButton passes selectedShapeObject, so both are
                                    // the same piece there.
                                    if(selectedShapeObject.GetComponent<P12_ShapeObjectScript>().isAbleLinkSide && isAvailableLocation){

                                        if(CheckIsAbleLocateShape(nearestShapePosXID, nearestShapePosYID, currentScaleX, currentScaleY)){
                                            Debug.Log("is able to put shape");
                                            SetShapeObjectToSelectedPosition(nearestShapePosXID, nearestShapePosYID, in_shapeObject);

                                        }else{
                                            Debug.Log("not able to put shape");
                                            Destroy(in_shapeObject);
                                        }

                                    }else{
                                        Debug.Log("not able to put shape");
                                        Destroy(in_shapeObject);
                                    }

                                }

                            }
                        }
                    }
                }
                

            }
        }else{
            Debug.Log("gameObject is null and nothing to check");
        }
    }


    /// <summary>
    /// Rounds the distance from the board's top-left corner to the nearest cell column, rounding
    /// halves up. With unitSize 100, a distance of 260 gives 2.6, so 3. On an 8-cell board, 790
    /// gives 7.9, which rounds to 8 and is clamped to 7.
    /// </summary>
    private int ReturnNearestShapePosXID(GameObject in_gameObject){

        int nearestPosID = -1;
        float differenceBetweenObjAndTopLeftPointX = Mathf.Abs(in_gameObject.transform.localPosition.x - topLeftIndicatorObject.transform.localPosition.x);
        float differenceInOneDecimal = Mathf.Round(differenceBetweenObjAndTopLeftPointX);

        float multipleOfUnit = differenceInOneDecimal / unitSize;
        int quotient = (int)(differenceInOneDecimal / unitSize);

        nearestPosID = quotient;
        if((multipleOfUnit - quotient) >= 0.5f){

            nearestPosID = quotient + 1;

        }

        if(nearestPosID >= farmGridAlignCount){
            Debug.Log("too big");
            nearestPosID = farmGridAlignCount - 1;

        }

        return nearestPosID;

    }

    /// <summary>
    /// The same rounding and clamping for rows, measured downward from the top-left corner.
    /// </summary>
    private int ReturnNearestShapePosYID(GameObject in_gameObject){

        int nearestPosID = -1;
        float differenceBetweenObjAndTopLeftPointY = Mathf.Abs(in_gameObject.transform.localPosition.y - topLeftIndicatorObject.transform.localPosition.y);
        float differenceInOneDecimal = Mathf.Round(differenceBetweenObjAndTopLeftPointY);

        float multipleOfUnit = differenceInOneDecimal / unitSize;
        int quotient = (int)(differenceInOneDecimal / unitSize);

        nearestPosID = quotient;
        if((multipleOfUnit - quotient) >= 0.5f){

            nearestPosID = quotient + 1;

        }

        if(nearestPosID >= farmGridAlignCount){
            Debug.Log("too big");
            nearestPosID = farmGridAlignCount - 1;

        }

        return nearestPosID;

    }

    /// <summary>
    /// Returns true only if every cell of the in_scaleX by in_scaleY block starting at the given
    /// column and row is free. On a 6-cell board, anchoring a 2-wide piece at column 5 needs column
    /// 6, which does not exist and counts as occupied, so the piece is refused.
    /// availableFarmGridList collects the free cells it passes, so it is only complete on success.
    /// </summary>
    private bool CheckIsAbleLocateShape(int in_posXID, int in_posYID, int in_scaleX, int in_scaleY){

        bool isAble = false;

        availableFarmGridList.Clear();

        if(!CheckFarmGridIsOccupied(in_posXID, in_posYID)){
            
            isAble = true;
            
            for(int i = 0; i < in_scaleX; i++){
                for(int j = 0; j < in_scaleY; j++){

                    if(CheckFarmGridIsOccupied(in_posXID + i, in_posYID + j)){
                        isAble = false;
                        // The break only leaves the inner loop; the isAble test below leaves the
                        // outer one.
                        break;
                    }else if(!CheckFarmGridIsOccupied(in_posXID + i, in_posYID + j)){
                        availableFarmGridList.Add(ReturnSelectedFarmGrid(in_posXID + i, in_posYID + j));
                    }
                }

                if(!isAble){
                    break;
                }
                
            }


        }else if(CheckFarmGridIsOccupied(in_posXID, in_posYID)){
            Debug.Log("farm grid" + in_posXID + in_posYID + " is occupied!!");
            isAble = false;
        }

        return isAble;
    }

    /// <summary>
    /// A cell name with no matching object counts as occupied, which is how blocks running past the
    /// board edge get refused.
    /// </summary>
    private bool CheckFarmGridIsOccupied(int in_posXID, int in_posYID){

        bool isOccupied = false;

        //use farm grid instead loop all shapeobject
        string farmGridName = "" +"Grid" + in_posXID + in_posYID;

        GameObject tempFarmGridObject = GameObject.Find(farmGridName);
        if(tempFarmGridObject == null)
        {
            Debug.Log("no grid: " + farmGridName);
            isOccupied = true;
        }else if (tempFarmGridObject.GetComponent<P12_FarmGridScript>().currentGridStatus == P12_FarmGridScript.GridStatus.IS_OCCUPIED)
        {
            isOccupied = true;
        }else if(tempFarmGridObject.GetComponent<P12_FarmGridScript>().currentGridStatus == P12_FarmGridScript.GridStatus.NOT_OCCUPIED){
            isOccupied = false;
        }

        return isOccupied;


    }

    /// <summary>
    /// Snaps the piece's position to the anchor cell's top-left, records the anchor on the piece,
    /// marks every cell of its block occupied, adds its area and takes one from the button count.
    /// For preset pieces the index is -1, so no count changes.
    /// </summary>
    private void SetShapeObjectToSelectedPosition(int in_posXID, int in_posYID, GameObject in_shapeObject){

        StartCoroutine(StartShapeScaleSmall(in_shapeObject));

        //center
        string farmGridName = "" +"Grid" + in_posXID + in_posYID;
        GameObject tempFarmGridObject = GameObject.Find(farmGridName);

        Vector3 posToBeLocated = tempFarmGridObject.transform.localPosition;

        int scaleX = in_shapeObject.GetComponent<P12_ShapeObjectScript>().scaleX;
        int scaleY = in_shapeObject.GetComponent<P12_ShapeObjectScript>().scaleY;

        in_shapeObject.transform.localPosition = posToBeLocated;
        in_shapeObject.GetComponent<P12_ShapeObjectScript>().SetLocatedFarmGrid(in_posXID, in_posYID, tempFarmGridObject);

        //set all farm grid as occupied~
        for(int i = 0; i < scaleX; i++){

            for(int j = 0; j < scaleY; j++){

                SetFarmGridStatus(in_posXID + i, in_posYID + j, true);

            }

        }

        // After any placement, preset pieces included, later pieces must link at a side until
        // something sets this back to true.
        if(isFirstShapeObject){
            isFirstShapeObject = false;
        }

        if(isInteractiveTutorial){

            if(!isTutorialAnswered){
                isTutorialAnswered = true;
            }

        }

        SetGreyColorAsFinishedLocateShape(in_shapeObject);

        currentUserSize += in_shapeObject.GetComponent<P12_ShapeObjectScript>().shapeArea;
        // This also resets pressedShapeButtonIndex to -1 and refreshes the count labels.
        ReduceShapeEachAmountByOne(pressedShapeButtonIndex);
    }


    IEnumerator StartShapeScaleSmall(GameObject in_shapeObject)
    {

        // A short pulse from 1 to 1.1 and back over about 0.2 seconds shows that the piece has
        // landed.
        in_shapeObject.transform.localScale = new Vector3(1f, 1f, 1f);
        TweenScale.Begin(in_shapeObject, 0.1f, new Vector3(1.1f, 1.1f, 1.1f));
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(in_shapeObject, 0.1f, new Vector3(1f, 1f, 1f));
    }

    /// <summary>
    /// Clears the board the same way ResetQuestionData does, but places no preset pieces and uses
    /// four fixed quad options with 3 of each against a target of 10. One solution is A22 + A31 +
    /// A21 + A11 = 4 + 3 + 2 + 1. The ID label still reads sQuestions, so this needs the server
    /// reply.
    /// </summary>
    private void SetUpInteractiveTutorialQuestion()
    {

        Debug.Log("start set up tutorial question: ");

        //reset game
        GameObject[] tempGameObjects = GameObject.FindGameObjectsWithTag("Three");
        foreach (GameObject shapeObject in tempGameObjects)
        {
            Destroy(shapeObject);
        }

        GameObject[] farmGridObjectList = GameObject.FindGameObjectsWithTag("Top");
        if (farmGridObjectList != null)
        {
            foreach (GameObject farmGridObject in farmGridObjectList)
            {
                farmGridObject.GetComponent<P12_FarmGridScript>().currentGridStatus = P12_FarmGridScript.GridStatus.NOT_OCCUPIED;
                farmGridObject.GetComponent<UI2DSprite>().color = Color.white;
            }
        }

        availableFarmGridList.Clear();

        currentUserSize = 0f;

        for (int i = 0; i < shapeButtonObjectArray.Length; i++)
        {
            shapeButtonObjectArray[i].SetActive(true);
        }

        isFirstShapeObject = true;

        DisableAllButtons();

        //tutorial question: 
        SetUpShapeButton(0, "A11", 3);
        SetUpShapeButton(1, "A21", 3);
        SetUpShapeButton(2, "A22", 3);
        SetUpShapeButton(3, "A31", 3);

        totalShapeTypeAvailable = 4;
        shapeEachAmount = new int[4];
        shapeEachAmount[0] = 3;
        shapeEachAmount[1] = 3;
        shapeEachAmount[2] = 3;
        shapeEachAmount[3] = 3;

        // Unlike real questions, the tutorial target gets a localized unit suffix.
        questionLabelObject.GetComponent<UILabel>().text = "10" + GameSetting.GetLocalizedString("unit²");
        questionIDLabelObject.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionIndex].id.ToString();
        submitButtonObject.SetActive(true);
        EnableAllButtons();

        isGaming = true;
        isOffGame = false;
        isEndGame = false;
        isTutorialAnswered = false;

        Debug.Log("finish set up tutorial question");
    }

    private void SetUpQuestion()
    {
        //if bigger than stage, call result here~
        Debug.Log("start set up question: " + currentQuestionIndex);
        // Five questions make a round, and index 5 goes to scoring.
        if(currentQuestionIndex >= 5){
            StartCoroutine(StartCalculateResult());
        }else{
            
            //partly reset game and question
            ResetQuestionData();

            for (int i = 0; i < shapeButtonObjectArray.Length; i++)
            {
                shapeButtonObjectArray[i].SetActive(true);
            }

            isFirstShapeObject = true;
            submitButtonObject.SetActive(true);
            resetButtonObject.SetActive(true);

            // The buttons are disabled while the options are rebuilt and re-enabled after, which
            // also undoes the disabling done during preset generation.
            DisableAllButtons();

            SetUpQuestionWithRealData();

            EnableAllButtons();

            isGaming = true;
            isOffGame = false;
            isEndGame = false;

            Debug.Log("finish set up question");
        }
    }

    private void SetUpQuestionWithDummyData()
    {
    }

    /// <summary>
    /// Loads the four option buttons and their counts from the current question. The counts were
    /// also set in ResetQuestionData, and this sets them again from the same data.
    /// </summary>
    private void SetUpQuestionWithRealData()
    {
        SetUpShapeButton(
            0,
            sQuestions.data.questions[currentQuestionIndex].option1,
            sQuestions.data.questions[currentQuestionIndex].option1_num
        );

        SetUpShapeButton(
            1,
            sQuestions.data.questions[currentQuestionIndex].option2,
            sQuestions.data.questions[currentQuestionIndex].option2_num
        );

        SetUpShapeButton(
            2,
            sQuestions.data.questions[currentQuestionIndex].option3,
            sQuestions.data.questions[currentQuestionIndex].option3_num
        );

        SetUpShapeButton(
            3,
            sQuestions.data.questions[currentQuestionIndex].option4,
            sQuestions.data.questions[currentQuestionIndex].option4_num
        );

        totalShapeTypeAvailable = 4;
        shapeEachAmount = new int[4];
        shapeEachAmount[0] = sQuestions.data.questions[currentQuestionIndex].option1_num;
        shapeEachAmount[1] = sQuestions.data.questions[currentQuestionIndex].option2_num;
        shapeEachAmount[2] = sQuestions.data.questions[currentQuestionIndex].option3_num;
        shapeEachAmount[3] = sQuestions.data.questions[currentQuestionIndex].option4_num;

        // The target label is the raw target number with "unit²" appended.
        questionLabelObject.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionIndex].question.ToString() + "unit²";
        userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
        questionIDLabelObject.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionIndex].id.ToString();
    }

    private void SetUpQuestionPrefix()
    {

        bool isSameValue = true;
        // Draws two different values in 0 to 3, drawing the second again until it differs from the
        // first. The pair is only written to the log.
        int prefixID01 = UnityEngine.Random.Range(0, 4);
        int prefixID02 = 0;
        do
        {
            prefixID02 = UnityEngine.Random.Range(0, 4);
            if (prefixID02 != prefixID01)
            {
                isSameValue = false;
            }

        } while (isSameValue);

        print("prefix 1: " + prefixID01 + ", prefix 2: " + prefixID02);
        // Each preset code that is present is generated and placed at a corner. The flags are
        // reset before each one so SetShapeScale routes it to prefixShapeObject, and
        // isLocatingPrefix is cleared at the end so player pieces are handled normally again.
        if (sQuestions.data.questions[currentQuestionIndex].prefix1 != null && sQuestions.data.questions[currentQuestionIndex].prefix1 != "null"){
            prefixShapeObject = null;
            isLocatingShape = false;
            isLocatingPrefix = true;

            if(CheckAndGeneratePrefixShape(sQuestions.data.questions[currentQuestionIndex].prefix1)){

                Debug.Log("done creating prefix 1");

            }else{

                Debug.Log("failed creating prefix 1");

            }

        }

        if (sQuestions.data.questions[currentQuestionIndex].prefix2 != null && sQuestions.data.questions[currentQuestionIndex].prefix2 != "null")
        {
                prefixShapeObject = null;
                isLocatingShape = false;
                isLocatingPrefix = true;

                if(CheckAndGeneratePrefixShape(sQuestions.data.questions[currentQuestionIndex].prefix2)){

                    Debug.Log("done creating prefix 2");

                }else{

                    Debug.Log("failed creating prefix 2");

                }
        }

        isLocatingPrefix = false;

    }


    /// <summary>
    /// Shows one option on a button: its shape icon, its width and height digits and its count. It
    /// also passes the area per piece to the button's script. Icons are 100 by 100 for square
    /// blocks and 100 by 70 or 70 by 100 otherwise, so "A31" gets a 100-wide, 70-tall icon.
    /// </summary>
    private void SetUpShapeButton(int in_buttonIndex, string in_option, int in_amount)
    {
        //use integer to compare
        bool isSquareSize = false;
        bool isSmallerThanSquare = false;
        bool isBiggerThanSquare = false;

        int scaleX = (int)Char.GetNumericValue(in_option[1]);
        int scaleY = (int)Char.GetNumericValue(in_option[2]);
        float buttonIconObjectSizeMultiplier = 0;
        Debug.Log("set shape button " + in_buttonIndex + " with option: " + in_option + " and amount: " + in_amount);

        // Wider than tall sets isSmallerThanSquare and taller than wide sets isBiggerThanSquare.
        // These flags only pick the icon's proportions.
        if(scaleY == scaleX){
            isSquareSize = true;
        }else if(scaleX > scaleY){
            isSmallerThanSquare = true;
        }else if(scaleX < scaleY){
            isBiggerThanSquare = true;
        }

        //make it into center by default
        shapeButtonIconSpriteArray[in_buttonIndex].gameObject.transform.localPosition = new Vector3(0, -15f, 0f);

        //have to change both sprite and size of icon
        if (in_option.Contains("A"))
        {
            buttonIconObjectSizeMultiplier = (scaleX) * (scaleY);

            shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().sprite2D = squareSprite;
            if(isSquareSize){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;


            }else if(isSmallerThanSquare){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 70;


            }else if(isBiggerThanSquare){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 70;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;


            }
            
            Debug.Log("this is a quad with size: " + buttonIconObjectSizeMultiplier);

        }
        else if (in_option.Contains("B"))
        {
            buttonIconObjectSizeMultiplier = ((scaleX) * (scaleY)) / 2;

            shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().sprite2D = rightTriangleSprite;

            if(isSquareSize){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;


            }else if(isSmallerThanSquare){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 70;


            }else if(isBiggerThanSquare){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 70;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;

            }

            Debug.Log("this is a right-angle-triangle with size: " + buttonIconObjectSizeMultiplier);

        }
        else if (in_option.Contains("C"))
        {
            buttonIconObjectSizeMultiplier = ((scaleX) * (scaleY)) / 2;

            shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().sprite2D = isoTriangleSprite;

            if(isSquareSize){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;


            }else if(isSmallerThanSquare){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 70;


            }else if(isBiggerThanSquare){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 70;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;


            }

            Debug.Log("this is a isosceles triangle with size: " + buttonIconObjectSizeMultiplier);


        }
        else if (in_option.Contains("D"))
        {
            // Here the division by 4 comes before the multiplication by 3, so "D22" gives 1 × 3 =
            // 3, matching GenerateSingleTranpezoid's 12 / 4.
            buttonIconObjectSizeMultiplier = ((scaleX) * (scaleY) / 4 ) * 3;

            shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().sprite2D = trapezoidSprite;

            if(isSquareSize){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;


            }else if(isSmallerThanSquare){

                // In the trapezoid branch a wider-than-tall option gets a 70-wide, 100-tall icon,
                // the reverse of the other shapes.
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 70;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;


            }else if(isBiggerThanSquare){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 70;

            }

            Debug.Log("this is a trapezoid with size: " + buttonIconObjectSizeMultiplier);

        }
        else if (in_option.Contains("E"))
        {
            // Here the division by 3 comes first, so "E33" gives 3 × 2 = 6.
            buttonIconObjectSizeMultiplier = ((scaleX) * (scaleY) / 3) * 2;

            shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().sprite2D = parallalogramSprite;

            if(isSquareSize){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;


            }else if(isSmallerThanSquare){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 100;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 70;


            }else if(isBiggerThanSquare){

                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().width = 70;
                shapeButtonIconSpriteArray[in_buttonIndex].GetComponent<UI2DSprite>().height = 100;



            }
            
            Debug.Log("this is a parallalogram with size: " + buttonIconObjectSizeMultiplier);

        }
        else
        {
            Debug.Log("undefined button icon shape");
        }

        shapeButtonObjectArray[in_buttonIndex].GetComponent<P12_ShapeButtonScript>().SetShapeButtonData(buttonIconObjectSizeMultiplier, in_option, scaleX, scaleY);
        //set up information like size
        shapeButtonWidthLabelArray[in_buttonIndex].GetComponent<UILabel>().text = scaleX.ToString();
        shapeButtonHeightLabelArray[in_buttonIndex].GetComponent<UILabel>().text = scaleY.ToString();
        shapeButtonAmountLabelArray[in_buttonIndex].GetComponent<UILabel>().text = in_amount.ToString();

    }

    /// <summary>
    /// Lets other scripts stop the held piece from following the pointer.
    /// </summary>
    public void ResetIsLocatingShape()
    {
        if (isLocatingShape)
        {
            isLocatingShape = false;
        }
    }

    /// <summary>
    /// Index -1, used for preset pieces, changes no count. The index is cleared either way so the
    /// next placement must come from a fresh button press.
    /// </summary>
    private void ReduceShapeEachAmountByOne(int in_buttonIndex)
    {
        if (in_buttonIndex != -1)
        {
            shapeEachAmount[in_buttonIndex] -= 1;

        }

        pressedShapeButtonIndex = -1;

        DisplayShapeButtonEachAmount();
    }

    /// <summary>
    /// Refreshes the count labels for the first totalShapeTypeAvailable buttons, which is 4
    /// everywhere it is set.
    /// </summary>
    private void DisplayShapeButtonEachAmount()
    {
        for (int i = 0; i < totalShapeTypeAvailable; i++)
        {

            shapeButtonAmountLabelArray[i].GetComponent<UILabel>().text = shapeEachAmount[i].ToString();

        }
    }

    private void CheckAnswer()
    {
        Debug.Log("question: " + sQuestions.data.questions[currentQuestionIndex].question + ", current user answer: " + currentUserSize);
        // The placed area is truncated to an int before comparing. With a target of 10, a 2-by-2
        // quad (4) and a 3-by-2 quad (6) make a correct answer.
        if ((int)currentUserSize == sQuestions.data.questions[currentQuestionIndex].question)
        {
            Debug.Log("correct answer~~");
            StartCoroutine(StartFeedbackAnimation(true));


        }
        else
        {
            Debug.Log("wrong answer~~");
            StartCoroutine(StartFeedbackAnimation(false));


        }

    }

    private void CheckTutorialAnswer()
    {
        Debug.Log("tutorial answer: 10, current user answer: " + currentUserSize);
        if ((int)currentUserSize == 10){

            Debug.Log("correct answer~~");
            StartCoroutine(StartTutorialFeedbackAnimation(true));


        }else{
            Debug.Log("wrong answer~~");
            
            StartCoroutine(StartTutorialFeedbackAnimation(false));

        }
            
    }

    /// <summary>
    /// Clears the board for the current question. Placed pieces are destroyed, all cells are freed
    /// and the area goes back to 0 before the preset pieces are placed, so their area and cells
    /// count toward the answer. The counts are restored after the presets, and isFirstShapeObject
    /// goes back to true, so the player's first piece may go on any free block even next to the
    /// presets.
    /// </summary>
    private void ResetQuestionData()
    {

        Debug.Log("reset question data!!");

        // Destroy only takes effect at the end of the frame, but the cells are freed right away,
        // which is why the presets placed just below can reuse them.
        GameObject[] tempGameObjects = GameObject.FindGameObjectsWithTag("Three");
        foreach (GameObject shapeObject in tempGameObjects)
        {
            Destroy(shapeObject);
        }

        GameObject[] farmGridObjectList = GameObject.FindGameObjectsWithTag("Top");
        if (farmGridObjectList != null)
        {
            foreach (GameObject farmGridObject in farmGridObjectList)
            {
                farmGridObject.GetComponent<P12_FarmGridScript>().currentGridStatus = P12_FarmGridScript.GridStatus.NOT_OCCUPIED;
                farmGridObject.GetComponent<UI2DSprite>().color = Color.white;
            }
        }

        availableFarmGridList.Clear();

        currentUserSize = 0f;

        //prefix
        SetUpQuestionPrefix();

        shapeEachAmount = new int[4];
        shapeEachAmount[0] = sQuestions.data.questions[currentQuestionIndex].option1_num;
        shapeEachAmount[1] = sQuestions.data.questions[currentQuestionIndex].option2_num;
        shapeEachAmount[2] = sQuestions.data.questions[currentQuestionIndex].option3_num;
        shapeEachAmount[3] = sQuestions.data.questions[currentQuestionIndex].option4_num;

        DisplayShapeButtonEachAmount();

        isFirstShapeObject = true;

        
        EnableAllButtons();
    }

    private void SetGreenColorAsAvailableLocation(GameObject in_shapeObject)
    {

        in_shapeObject.GetComponent<UI2DSprite>().color = Color.green;
        in_shapeObject.GetComponent<UI2DSprite>().alpha = 0.5f;

    }

    /// <summary>
    /// Red also clears isAvailableLocation, so any red state at release makes a later piece be
    /// destroyed.
    /// </summary>
    private void SetRedColorAsNotAvailableLocation(GameObject in_shapeObject)
    {

        in_shapeObject.GetComponent<UI2DSprite>().color = Color.red;
        in_shapeObject.GetComponent<UI2DSprite>().alpha = 0.5f;

        isAvailableLocation = false;
    }

    private void SetGreyColorAsFinishedLocateShape(GameObject in_shapeObject)
    {

        in_shapeObject.GetComponent<UI2DSprite>().color = Color.grey;
        in_shapeObject.GetComponent<UI2DSprite>().alpha = 0.5f;


    }

    /// <summary>
    /// Despite its name, SetAllShapeObjectToGrey uses this tint for every placed piece after each
    /// release, at 0.7 alpha.
    /// </summary>
    private void SetYellowColorAsFinishedLocateShape(GameObject in_shapeObject)
    {

    	Debug.Log("change yellow");
        in_shapeObject.GetComponent<UI2DSprite>().color = new Color(135f/255f, 140f/255f, 105f/255f, 0.7f);

        in_shapeObject.GetComponent<UI2DSprite>().alpha = 0.7f;


    }

    private void SetBlueColorAsSelectedShape(GameObject in_shapeObject)
    {

        in_shapeObject.GetComponent<UI2DSprite>().color = Color.blue;
        in_shapeObject.GetComponent<UI2DSprite>().alpha = 0.5f;

    }

    private void SetBlackColorAsPickedShape(GameObject in_shapeObject)
    {
        in_shapeObject.GetComponent<UI2DSprite>().color = Color.black;
        in_shapeObject.GetComponent<UI2DSprite>().alpha = 1f;
    }

    /// <summary>
    /// Runs after every release. It retints every piece tagged "Three" and clears their overlap
    /// flags so stale contacts do not carry over to the next drag.
    /// </summary>
    private void SetAllShapeObjectToGrey()
    {
    	GameObject[] tempShapeObjects = GameObject.FindGameObjectsWithTag("Three");
        foreach (GameObject shapeObject in tempShapeObjects)
        {
            SetYellowColorAsFinishedLocateShape(shapeObject);
            shapeObject.GetComponent<P12_ShapeObjectScript>().CloseAllIsOverlap();
        }

    }

    #region tutorial

    /// <summary>
    /// Shows or hides the highlights around the submit button, the question and the options.
    /// </summary>
    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
    }

    /// <summary>
    /// Plays the scripted demo of about 4.5 seconds: the finger moves to the shape button, a
    /// one-cell quad appears and glides with the finger to cell (3,3), then the finger taps Submit.
    /// It uses unitSize and looks up a cell, so the board must already exist. It ends by starting
    /// the first question unless OnClickSkipTutorialButton stops it.
    /// </summary>
    IEnumerator StartTutorialAnimation()
    {

        string localizedText = "text~~";
        tutorialPanel.SetActive(true);
        tutorialQuadObject.SetActive(false);

        localizedText = I2.Loc.ScriptLocalization.Get("Click and drag shape to farm grid");
        Debug.Log("localizedText : " + localizedText);
        tutorialLabelObject.GetComponent<UILabel>().text = localizedText;

        TweenPosition.Begin(tutorialFingerObject, 0.8f, tutorialShapeButtonObject.transform.localPosition);
        yield return new WaitForSeconds(1f);

        tutorialShapeButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
        yield return new WaitForSeconds(0.3f);

        tutorialQuadObject.SetActive(true);
        tutorialQuadObject.GetComponent<UI2DSprite>().width = (int)unitSize;
        tutorialQuadObject.GetComponent<UI2DSprite>().height = (int)unitSize;
        tutorialQuadObject.transform.localPosition = tutorialShapeButtonObject.transform.localPosition;
        yield return new WaitForSeconds(0.2f);

        tutorialShapeButtonObject.GetComponent<UI2DSprite>().color = Color.white;
        GameObject tutorialFarmGrid = ReturnSelectedFarmGrid(3, 3);
        TweenPosition.Begin(tutorialFingerObject, 1, tutorialFarmGrid.transform.localPosition);
        TweenPosition.Begin(tutorialQuadObject, 1, tutorialFarmGrid.transform.localPosition);
        yield return new WaitForSeconds(1.3f);
        localizedText = I2.Loc.ScriptLocalization.Get("Click Submit");
        Debug.Log("localizedText : " + localizedText);
        tutorialLabelObject.GetComponent<UILabel>().text = localizedText;
        TweenPosition.Begin(tutorialFingerObject, 0.5f, tutorialSubmitButtonObject.transform.localPosition);
        yield return new WaitForSeconds(0.7f);

        tutorialSubmitButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
        yield return new WaitForSeconds(1f);

        tutorialPanel.SetActive(false);

        SetUpQuestion();
    }

    /// <summary>
    /// Shows the highlights and the first instruction, then builds the tutorial board 0.1 seconds
    /// later.
    /// </summary>
    IEnumerator StartInteractiveTutorialAnimation()
    {
        OnOffAllInteractiveTutorialObjects(true);
        tutorialObjectsScript.SetupTutorialLabelPanel();
        tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        yield return new WaitForSeconds(0.1f);

        SetUpInteractiveTutorialQuestion();
    }

    /// <summary>
    /// Shows the second instruction and re-enables only the submit button.
    /// </summary>
    IEnumerator StartShowSubmitButtonAnimation()
    {
        tutorialObjectsScript.OnOffTutorialTextParentWithText(2, tutorialText2);
        yield return new WaitForSeconds(0.1f);
        submitButtonObject.GetComponent<UIButton>().enabled = true;
        submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;

    }

    /// <summary>
    /// A correct answer hides the highlights and shows the continue panel, whose button starts the
    /// real game. A wrong answer shows the retry message, rebuilds the tutorial board after 1
    /// second and brings back the first instruction 2 seconds after that.
    /// </summary>
    IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect){
        
        DisableAllButtons();

        if(in_isCorrect){
            
            OnOffAllInteractiveTutorialObjects(false);
            tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);

            musicScriptObject.PlayPFeedbackAudio();
            yield return new WaitForSeconds(0.1f);

        }else{
            //show that's not right. try again.
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
            musicScriptObject.PlayNFeedbackAudio();
            yield return new WaitForSeconds(1f);
 
            SetUpInteractiveTutorialQuestion();

            yield return new WaitForSeconds(2f);

            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);

        }
        
    }
    #endregion

    /// <summary>
    /// isNightTime follows the transition: false while the harvest result shows and true again
    /// before the next question.
    /// </summary>
    private void PlayNightToDayTimeTransition(){

        isNightTime = false;
        StartCoroutine(StartNightToDayAnimation());

    }

    private void PlayDayToNightTimeTransition(){

        isNightTime = true;
        StartCoroutine(StartDayToNightAnimation());

    }

    /// <summary>
    /// Plays the harvest and records the answer, taking about 6.5 seconds of waits in all (0.8 +
    /// 0.2 + 1.5 + 0.2 + 0.8 + 0.5 + 2 + 0.5). The buttons stay disabled the whole time until
    /// SetUpQuestion or the result screen takes over.
    /// </summary>
    IEnumerator StartFeedbackAnimation(bool in_isCorrect)
    {
        DisableAllButtons();

        //change progress bar color, ufo animation to transfer different thing from answer shape
        //call next question

        musicScriptObject.PlayUfoInOutAudio();

        // The UFO is put back to its start and its light hidden before each run, then it tweens to
        // (0, 580) over 0.7 seconds.
        ufoSpriteObject.transform.localPosition = ufoInitialPosition;
        ufoLightSpriteObject.GetComponent<UI2DSprite>().alpha = 0f;
        TweenPosition.Begin(ufoSpriteObject, 0.7f, new Vector3(0f, 580f, 0f));
        yield return new WaitForSeconds(0.8f);

        TweenAlpha.Begin(ufoLightSpriteObject, 0.1f, 1f, 0f);
        yield return new WaitForSeconds(0.2f);

        vegetableSpriteParent.SetActive(true);
        vegetableSpriteParent.transform.localPosition = vegetableParentInitialPosition;

        // The harvested vegetables match the crop chosen for the board, with the same carrot
        // fallback as the cell sprites.
        switch (randomFarmID)
        {

            case 1:
                //carrot
                foreach (GameObject tempSprite in vegetableSpriteObjectList)
                {
                    tempSprite.GetComponent<UI2DSprite>().sprite2D = alienCarrotSprite;

                }

                break;
            case 2:

                foreach (GameObject tempSprite in vegetableSpriteObjectList)
                {
                    tempSprite.GetComponent<UI2DSprite>().sprite2D = alienOnionSprite;

                }

                break;

            case 3:

                foreach (GameObject tempSprite in vegetableSpriteObjectList)
                {
                    tempSprite.GetComponent<UI2DSprite>().sprite2D = alienPotatoSprite;

                }

                break;

            case 4:

                foreach (GameObject tempSprite in vegetableSpriteObjectList)
                {
                    tempSprite.GetComponent<UI2DSprite>().sprite2D = alienPumpkinSprite;

                }

                break;

            case 5:

                foreach (GameObject tempSprite in vegetableSpriteObjectList)
                {
                    tempSprite.GetComponent<UI2DSprite>().sprite2D = alienTurnipSprite;

                }

                break;

            default:

                Debug.Log("invalid farm ID");
                foreach (GameObject tempSprite in vegetableSpriteObjectList)
                {
                    tempSprite.GetComponent<UI2DSprite>().sprite2D = alienCarrotSprite;

                }

                break;
        }

        musicScriptObject.PlayCropsSuckUpAudio();
        // The vegetables fly to the UFO while every placed piece fades to black, and both run in
        // parallel.
        TweenPosition.Begin(vegetableSpriteParent, 1.3f, ufoSpriteObject.transform.localPosition);
        //color shape from grey to black
        StartCoroutine(StartColorShapeObjectToBlack());
        yield return new WaitForSeconds(1.5f);

        vegetableSpriteParent.SetActive(false);

        TweenAlpha.Begin(ufoLightSpriteObject, 0.1f, 0f, 0f);
        yield return new WaitForSeconds(0.2f);

        TweenPosition.Begin(ufoSpriteObject, 0.7f, new Vector3(0f, ufoInitialPosition.y, 0f));
        yield return new WaitForSeconds(0.8f);

        PlayNightToDayTimeTransition();


        // A new object per answer keeps list entries from sharing one instance.
        userAnswer = new AnswerP165();
        yield return new WaitForSeconds(0.5f);
        if (in_isCorrect)
        {
            userAnswer.correct = 1;
            userCorrectCount += 1;

            //prepare to move next question, feedback animation, progress bar
            StartCoroutine(StartGoodFeedback());

        } else if (!in_isCorrect){
            //if person lose, play feedback and game over animation~
            //prepare to move next question, feedback animation, progress bar

            userAnswer.correct = 0;

            StartCoroutine(StartBadFeedback()); 

        }

        yield return new WaitForSeconds(2f);

        // The progress bar is given the index before it is advanced, so the first question fills
        // slot 0.
        progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex, in_isCorrect);

        // The recorded answer is the placed area, presets included, written as float text.
        userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;
        userAnswer.answer = currentUserSize.ToString();

        userAnswerArray.Add(userAnswer);

        userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();

        PlayDayToNightTimeTransition();

        yield return new WaitForSeconds(0.5f);
        
        // In accuracy mode one wrong answer ends the round with the correct count reset to 0.
        // Other modes go on to the next question.
        if(!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY){

            userCorrectCount = 0;
            //force end game~
            StartCoroutine(StartCalculateResult());

        }else{

            //next question
            currentQuestionIndex++;
            // The index is advanced before SetUpQuestion, which turns to scoring once it reaches
            // 5.
            SetUpQuestion();

        }    

    }

    /// <summary>
    /// Turns on the positive feedback animation and sound for 2 seconds, then hides the panel.
    /// </summary>
    IEnumerator StartGoodFeedback()
    {

        feedbackPanel.SetActive(true);
        PFeedbackObject.SetActive(true);
        PFeedbackObject.GetComponent<Animator>().enabled = true;

        musicScriptObject.PlayPFeedbackAudio();
        yield return new WaitForSeconds(2f);

        PFeedbackObject.GetComponent<Animator>().enabled = false;
        PFeedbackObject.SetActive(false);
        feedbackPanel.SetActive(false);

    }

    /// <summary>
    /// The same 2-second sequence for a wrong answer.
    /// </summary>
    IEnumerator StartBadFeedback()
    {

        feedbackPanel.SetActive(true);
        NFeedbackObject.SetActive(true);
        NFeedbackObject.GetComponent<Animator>().enabled = true;

        musicScriptObject.PlayNFeedbackAudio();
        yield return new WaitForSeconds(2f);

        NFeedbackObject.GetComponent<Animator>().enabled = false;
        NFeedbackObject.SetActive(false);
        feedbackPanel.SetActive(false);

    }

    /// <summary>
    /// Night look over 0.3 seconds: the background goes to the night colour, the buildings go
    /// white, and the stars and barn lights fade in. Ambience restarts.
    /// </summary>
    IEnumerator StartDayToNightAnimation()
    {

        musicScriptObject.PlayAmbienceAudioSource();
        
        TweenColor.Begin(backgroundSpriteObject, 0.3f, backgroundNightColor);
        TweenColor.Begin(towerSpriteObject, 0.3f, Color.white);
        TweenColor.Begin(barnSpriteObject, 0.3f, Color.white);
        TweenColor.Begin(farmCarSpriteObject, 0.3f, Color.white);
        //duration, from, to
        TweenAlpha.Begin(starsParent, 0.3f, 1f, 0f);
        foreach (GameObject temp in barnLightList)
        {
            TweenAlpha.Begin(temp, 0.3f, 1f, 0f);

        }

        yield return new WaitForSeconds(0.3f);

    }

    /// <summary>
    /// Day look over 1 second with the ambience stopped: the stars and barn lights fade out and the
    /// buildings take their day tints.
    /// </summary>
    IEnumerator StartNightToDayAnimation()
    {
        musicScriptObject.StopAmbienceAudioSource();

        TweenColor.Begin(backgroundSpriteObject, 1f, Color.white);
        TweenColor.Begin(towerSpriteObject, 1f, towerDayColor);
        TweenColor.Begin(barnSpriteObject, 1f, barnDayColor);
        TweenColor.Begin(farmCarSpriteObject, 1f, farmCarDayColor);
        //duration, from, to
        TweenAlpha.Begin(starsParent, 1f, 0f, 0f);
        foreach (GameObject temp in barnLightList)
        {
            TweenAlpha.Begin(temp, 1f, 0f, 0f);

        }

        yield return new WaitForSeconds(1f);

    }

    /// <summary>
    /// Every placed piece is marked as no longer in play and fades to opaque black over 0.8
    /// seconds.
    /// </summary>
    IEnumerator StartColorShapeObjectToBlack()
    {
        GameObject[] listOfShapeObject = GameObject.FindGameObjectsWithTag("Three");

        foreach (GameObject temp in listOfShapeObject)
        {
            temp.GetComponent<P12_ShapeObjectScript>().isGaming = false;
            TweenAlpha.Begin(temp, 0.8f, 1f, 0f);
            TweenColor.Begin(temp, 0.8f, Color.black);

        }

        yield return new WaitForSeconds(0.8f);
    }

    #region Server get and submit

    public void GETQuestion()
    {
        // The callback is attached before the request coroutine starts, so the reply cannot be
        // missed. The difficulty comes from PlayerPrefs and falls back to "5" when unset.
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;

        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "5")));

    }

    /// <summary>
    /// Parses the reply, stores the server's difficulty locally, shows the world top score, builds
    /// the board and opens the tutorial choice. A reply without data or questions would fail at the
    /// first field read.
    /// </summary>
    private void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP165>(jsonStr);

        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        //show off world top score
        if (GameSetting.isOnline ()) {
            if (sQuestions.data.planet_top_score.Count != 0) {
                worldScoreLabelObject.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString ();
                resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score [0].score.ToString());

            }
        } else {

            worldScoreLabelObject.GetComponent<UILabel> ().text = "Offline";

        }


        // The board size comes from the first question's difficulty alone.
        SetUpFarmGrid(sQuestions.data.questions[0].difficulty);

        OnStoryPanelAfterGetQuestion();
    }

    /// <summary>
    /// Ends the round. Clearing isGaming stops the timeBonus countdown. The result is scored
    /// locally, posted, and shown at once without waiting for the POST reply, whose callback only
    /// logs.
    /// </summary>
    IEnumerator StartCalculateResult()
    {
        isGaming = false;

        this.gameObject.GetComponent<AudioSource>().Stop();

        diff = sQuestions.data.status.difficulty.ToString();

        yield return new WaitForSeconds(0.3f);
        Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();

        // The arguments are the planet ID, the difficulty, the number of correct answers, 5, the
        // remaining timeBonus and 60. In accuracy mode a miss has already set userCorrectCount to
        // 0.
        gr = GameUtilZap.calculateGameResult(
                sQuestions.data.planet.id.ToString(),
                diff,
                userCorrectCount,
                5,
                timeBonus,
                60
        );

        print("gr.userScore : " + gr.userScore);

        // Builds the POST body from the computed result. The bools become "True" or "False", and
        // the answers list holds one entry per question actually played.
        JsonResultP165 jr = new JsonResultP165();
        JSONP165Badges badges = new JSONP165Badges();
        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();

        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArray;

        string serializedResult = JsonConvert.SerializeObject(jr);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;

        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));
        
        resultPanel.SetActive(true);
        gamePanel.SetActive(false);
        generalUIPanel.SetActive(false);

        resultPanel.GetComponent<ResultPageScript>().setScore(
            sQuestions.data.planet.id.ToString(),
            gr.userAccuracy,
            gr.userScore,
            gr.rank,
            gr.isAcquiredSpeedBadge,
            gr.isAcquiredAccuracyBadge,
            gr.isPassed,
            diff,
            gameTitle,
            rankNameArr,
            worldScoreLabelObject.GetComponent<UILabel>().text,
            sQuestions.data.coin_rewards

        );

    }

    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }
    #endregion

    /// <summary>
    /// Runs once the board exists: it swaps the loading panel for the game panel, sets the
    /// localized story text and shows the tutorial yes/no panel.
    /// </summary>
    private void OnStoryPanelAfterGetQuestion()
    {
        loadingPanel.SetActive(false);
        gamePanel.SetActive(true);
        storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);

        tutorialConfirmationPanel.SetActive(true);
    }


}
