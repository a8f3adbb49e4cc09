/*
 * Runs a counting game: each question gives how many ships come in from the left and from the
 * right, with decoy ships on harder questions, and the player picks "more than", "equal to" or
 * "less than" on a three-way scrolling selector and submits. The base-class hooks only start
 * coroutines. GameLoopAnswerInput builds the scene and polls input every frame until a submit is
 * accepted, then calls SubmitAnswer. GameResult grades the choice, animates the ships and moves
 * on. The tap handlers only set fields (tappedAnswer, tappedSubmit, hasOrganizedShips,
 * isChangingAnswer), which the running loop reads on its next frame, so they have no effect while
 * no round is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Excellence.ZapZapMath;
using Newtonsoft.Json;

public class GameManager_SpaceHighway : GameManager_ZapZapMath
{
    /// <summary>
    /// JSON shape read by DeserializeObjectFromJson; data.questions is indexed by the base class's
    /// current question index.
    /// </summary>
    public class JsonResponse_P288 : JsonResponse
    {
        public ResponseData_P288 data { get; set; }
    }

    public class ResponseData_P288 : ResponseData
    {
        public List<ResponseQuestion_P288> questions { get; set; }
    }

    /// <summary>
    /// One question. Counts arrive as strings and are parsed with int.Parse. answers.answer is
    /// compared as a plain string with "&gt;", "=" or "&lt;" in GameResult.
    /// </summary>
    public class ResponseQuestion_P288 : ResponseQuestion
    {
        public Questions questions;
        public Answers answers;
    }

    /// <summary>
    /// The _1 fields are the ship counts that decide the comparison and must be numeric. The _2
    /// fields are decoy counts and must be a number or string.Empty, since only string.Empty is
    /// treated as "no decoys" before int.Parse.
    /// </summary>
    public class Questions
    {
        public string left_question_1;
        public string left_question_2;
        public string right_question_1;
        public string right_question_2;
    }

    public class Answers
    {
        public string answer;
    }

    private JsonResponse_P288 questionData;

    /// <summary>
    /// Filled by GenerateDummyQuestions and read instead of questionData whenever useDummyData is
    /// set.
    /// </summary>
    private List<ResponseQuestion_P288> dummyQuestionList = new List<ResponseQuestion_P288>();

    public enum DebugForceOrganize
    {
        None,
        ForceAlwaysOrganize,
        ForceNeverOrganize
    }

    public DebugForceOrganize debugForceOrganize = DebugForceOrganize.None;

    public Transform objectVehicleParent;
    public GameObject prefabVehicleLeft;
    public GameObject prefabVehicleRight;
    public Sprite[] listSpriteVehicle;

    /// <summary>
    /// Ships now on screen for each side, with real and decoy ships mixed after the shuffle. The
    /// list order sets each ship's slot in OrganizeShips, and only the first ten are pushed in
    /// FusRoDah.
    /// </summary>
    private List<GameObject> listObjectVehicleLeft = new List<GameObject>();
    private List<GameObject> listObjectVehicleRight = new List<GameObject>();

    /// <summary>
    /// Resting positions recorded when MoveShipsIntoScreen ends, kept parallel by index to the ship
    /// lists. The answer loop bobs each ship around its entry here.
    /// </summary>
    private List<Vector3> listObjectVehicleLeftPosInit = new List<Vector3>();
    private List<Vector3> listObjectVehicleRightPosInit = new List<Vector3>();

    /// <summary>
    /// Ships spawn at the spawn point plus a random offset of up to ±positionVehicleLeftRandom on
    /// each axis. Organized slot i sits at OrganizeInitial + OrganizePerOther * i.
    /// </summary>
    public Vector3 positionVehicleLeftSpawn;
    public Vector2 positionVehicleLeftRandom;
    public Vector3 positionVehicleLeftOrganizeInitial;
    public Vector3 positionVehicleLeftOrganizePerOther;

    public Vector3 positionVehicleRightSpawn;
    public Vector2 positionVehicleRightRandom;
    /// <summary>
    /// These are Vector2, so the right side's organized slots get z = 0 when they are used as
    /// Vector3 positions.
    /// </summary>
    public Vector2 positionVehicleRightOrganizeInitial;
    public Vector2 positionVehicleRightOrganizePerOther;

    /// <summary>
    /// Default push for FusRoDah: a magnitude of 400 to 1000, with the direction tilted by up to
    /// ±0.3 vertically before it is normalized.
    /// </summary>
    public float vehicleMoveOffForceMin = 400f;
    public float vehicleMoveOffForceMax = 1000f;
    public float vehicleMoveOffVariationX = 0.3f;

    public TweenPosition tweenPositionCharacterPatrol;
    public Animator animationCharacterPatrol;

    public TweenPosition tweenPositionOrganizeTimer;
    public UI2DSprite spriteOrganizeTimerGauge;
    public Color spriteOrganizeTimerGaugeColor1 = Color.green;
    public Color spriteOrganizeTimerGaugeColor2 = Color.yellow;
    public Color spriteOrganizeTimerGaugeColor3 = Color.red;

    public UILabel labelCurrentQuestion;

    public UIScrollView scrollViewAnswerList;
    private Vector3 scrollViewAnswerListPosInit;
    /// <summary>
    /// Distance by which the answer panel and its clip offset are shifted when one selector step is
    /// committed.
    /// </summary>
    public int labelAnswerUnitSwitchVerticalMove = 120;
    public UILabel labelAnswerDisplay1;
    public UILabel labelAnswerDisplay2;
    public UILabel labelAnswerDisplay3;
    /// <summary>
    /// The order matters. Indices 0, 1 and 2 map to "&gt;", "=" and "&lt;" in GameResult. Each
    /// entry is passed through GameSetting.GetLocalizedString before it is shown.
    /// </summary>
    public string[] stringAnswerInput = new string[] { "is more than", "is equal to", "is less than" };

    public UI2DSprite spriteDisplayShipIconLeft;
    public UI2DSprite spriteDisplayShipIconRight;

    public TweenPosition tweenInterfaceAnswer;

    public UI2DSprite spriteScreenCover;
    /// <summary>
    /// Alpha change per second for both cover fades. At 1.2 a full fade takes about 0.83 s.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    /// <summary>
    /// Step 0 appears once a tutorial round's ships have arrived, and step 1 appears when
    /// organizing finishes. During the tutorial, submit is accepted only while step 1 is active.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Index 0 is shown after a correct tutorial answer and index 1 after a wrong one. Each stays
    /// up until the next submit tap.
    /// </summary>
    public GameObject[] objectTutorialResult;

    /// <summary>
    /// Index of the next step that GoToNextTutorialStep will show. It is reset to 0 when a wrong
    /// tutorial answer restarts the tutorial.
    /// </summary>
    private int tutorialIndex = 0;

    public AudioClip clipWhistle;
    public AudioClip clipHorn1;
    public AudioClip clipHorn2;
    public AudioClip clipHorn3;
    public AudioClip clipCrash;

    /// <summary>
    /// Sign picked in the last GameResult. It is copied into the JsonAnswer recorded for a
    /// non-tutorial question.
    /// </summary>
    private string userAnswerInput = string.Empty;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P288>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// The tutorial always gets the same built question, 3 ships against 1 with no decoys and the
    /// answer "&gt;". Otherwise the entry at the base class's current index is taken from the JSON
    /// data or from dummyQuestionList, depending on useDummyData. There is no bounds check, so the
    /// index must fall inside the chosen list.
    /// </summary>
    protected ResponseQuestion_P288 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            ResponseQuestion_P288 dummyQuestionTutorial = new ResponseQuestion_P288();
            dummyQuestionTutorial.id = "0";
            dummyQuestionTutorial.difficulty = "1";
            dummyQuestionTutorial.question = "Show the correct sign!";
            dummyQuestionTutorial.questions = new Questions();
            dummyQuestionTutorial.questions.left_question_1 = "3";
            dummyQuestionTutorial.questions.left_question_2 = string.Empty;
            dummyQuestionTutorial.questions.right_question_1 = "1";
            dummyQuestionTutorial.questions.right_question_2 = string.Empty;
            dummyQuestionTutorial.answers = new Answers();
            dummyQuestionTutorial.answers.answer = ">";
            return dummyQuestionTutorial;
        }
        else
        {
            if (!useDummyData)
            {
                return questionData.data.questions[GetCurrentQuestionIndex()];
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
            
        }
    }

    protected override void OnStart()
    {
        // The cover starts fully shown, so the first round's ScreenCoverFadeOut reveals the scene
        // from black.
        spriteScreenCover.gameObject.SetActive(true);

        tweenInterfaceAnswer.ResetToBeginning();
        tweenPositionOrganizeTimer.ResetToBeginning();

        // The panel's starting local position is the rest point the selector eases back to after
        // every drag.
        scrollViewAnswerListPosInit = scrollViewAnswerList.GetComponent<UIPanel>().transform.localPosition;
    }

    protected override void SetUpGame()
    {
        
    }

    protected override void OnJsonDataDeserialized()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void OnGameStarted()
    {
        // Each question's round runs in GameLoopAnswerInput. It destroys the previous question's
        // ships before spawning new ones.
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnGameEnded()
    {
        
    }

    protected override void InitializeQuestion()
    {
        
    }

    protected override void ProceedToGameTutorial()
    {
        // The tutorial variant of the round shows tutorial steps and accepts submit only after the
        // ships have been organized.
        StartCoroutine(GameLoopAnswerInput(true));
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
        // GameResult grades tappedAnswer as the finished round left it.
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

    /// <summary>
    /// Builds five random questions with difficulties 1 to 5. Integer Random.Range excludes its
    /// max, so each real count is 1 to 10 and each decoy count is 0 up to 9 minus the real count (0
    /// when the real count is 10), which keeps every side at ten ships or fewer. The first two
    /// questions get no decoys, so decoys start at difficulty 3, the level at which
    /// GameLoopAnswerInput spawns them. The answer compares real counts only. For example, left 4
    /// with 3 decoys against right 6 gives "&lt;".
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        for (int i = 0; i < 5; i++)
        {
            int randomLeftValid = UnityEngine.Random.Range(1, 11);
            int randomLeftFake = UnityEngine.Random.Range(0, 10 - randomLeftValid);

            int randomRightValid = UnityEngine.Random.Range(1, 11);
            int randomRightFake = UnityEngine.Random.Range(0, 10 - randomRightValid);

            ResponseQuestion_P288 dummyQuestionData = new ResponseQuestion_P288
            {
                id = i.ToString(),
                difficulty = (i + 1).ToString(),
                question = "Show the correct sign!",
                questions = new Questions
                {
                    left_question_1 = randomLeftValid.ToString(),
                    right_question_1 = randomRightValid.ToString()
                },
                answers = new Answers()
            };

            if (i > 1)
            {
                dummyQuestionData.questions.left_question_2 = randomLeftFake.ToString();
            }
            else
            {
                dummyQuestionData.questions.left_question_2 = string.Empty;
            }

            if (i > 1)
            {
                dummyQuestionData.questions.right_question_2 = randomRightFake.ToString();
            }
            else
            {
                dummyQuestionData.questions.right_question_2 = string.Empty;
            }

            if (randomLeftValid > randomRightValid)
            {
                dummyQuestionData.answers.answer = ">";
            }
            else if (randomLeftValid < randomRightValid)
            {
                dummyQuestionData.answers.answer = "<";
            }
            else if (randomLeftValid == randomRightValid)
            {
                dummyQuestionData.answers.answer = "=";
            }
            else
            {
                dummyQuestionData.answers.answer = ">";
            }

            dummyQuestionList.Add(dummyQuestionData);

            Debug.Log((i + 1).ToString() + ": " + dummyQuestionData.question + " | " + dummyQuestionData.answer);
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Set by the submit button. It is cleared by the answer loop, or by the tutorial result wait,
    /// once it has been read.
    /// </summary>
    private bool tappedSubmit = false;

    public void TapButtonSubmit()
    {
        tappedSubmit = true;
    }

    /// <summary>
    /// Selected option: 0, 1 or 2 for "&gt;", "=" or "&lt;". It is -1 only before the first round,
    /// because every round sets it to 1.
    /// </summary>
    private int tappedAnswer = -1;

    public void TapButtonAnswer1()
    {
        tappedAnswer = 0;
    }

    public void TapButtonAnswer2()
    {
        tappedAnswer = 1;
    }

    public void TapButtonAnswer3()
    {
        tappedAnswer = 2;
    }

    /// <summary>
    /// Cleared at the start of each round and set when the character is tapped, which makes the
    /// loop organize the ships. It is also cleared when the 15 s organize timer runs out.
    /// </summary>
    private bool hasOrganizedShips = false;

    public void TapCharacterOrganizeShips()
    {
        if (!hasOrganizedShips)
        {
            hasOrganizedShips = true;
        }
    }

    /// <summary>
    /// ChangeAnswerOn and ChangeAnswerOff bracket a drag on the selector. The loop commits at most
    /// one step after each drag ends.
    /// </summary>
    public void ChangeAnswerOn()
    {
        isChangingAnswer = true;
    }

    public void ChangeAnswerOff()
    {
        isChangingAnswer = false;
    }

    private bool isChangingAnswer = false;
    /// <summary>
    /// Latched on every frame of a drag, so the step is applied on the first frame after release
    /// and then cleared.
    /// </summary>
    private bool changeAnswer = false;

    /// <summary>
    /// Per-second rates used with Lerp and Time.deltaTime. ROTATION_LERP also sets how fast the
    /// selector eases back.
    /// </summary>
    private const float ROTATION_LERP = 16f;
    private const float POSITION_LERP = 4f;

    /// <summary>
    /// Drives one question from setup to submission. It parses the counts, respawns the ships,
    /// fades the scene in and slides the ships on screen. It then loops once per frame over
    /// bobbing, the organize timer, the selector and submit, until a submit is accepted. Finally it
    /// organizes the ships if that has not happened, waits for that to finish and calls
    /// SubmitAnswer. A difficulty or count that is not numeric makes int.Parse throw before
    /// anything is spawned.
    /// </summary>
    private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        ResponseQuestion_P288 _question = GetCurrentQuestion();
        Debug.Log("Difficulty: " + _question.difficulty);

        int difficulty = int.Parse(_question.difficulty);

        int amountVehicleLeft = int.Parse(_question.questions.left_question_1);
        int amountVehicleFakeLeft = 0;

        if (_question.questions.left_question_2 != string.Empty)
        {
            amountVehicleFakeLeft = int.Parse(_question.questions.left_question_2);
        }

        int amountVehicleRight = int.Parse(_question.questions.right_question_1);
        int amountVehicleFakeRight = 0;

        if (_question.questions.right_question_2 != string.Empty)
        {
            amountVehicleFakeRight = int.Parse(_question.questions.right_question_2);
        }

        Debug.Log("Left: " + amountVehicleLeft.ToString() + " (" + amountVehicleFakeLeft.ToString() + " are fake) | Right: " + amountVehicleRight.ToString() + " (" + amountVehicleFakeRight.ToString() + " are fake)");

        // For organizing
        int amountVehicleHighestOnOneSide = amountVehicleLeft + amountVehicleFakeLeft;

        // The larger side total, decoys included, sets how long organizing takes. For example,
        // left 4+3 against right 6+0 gives 7.
        if (amountVehicleHighestOnOneSide < amountVehicleRight + amountVehicleFakeRight)
        {
            amountVehicleHighestOnOneSide = amountVehicleRight + amountVehicleFakeRight;
        }

        hasOrganizedShips = false;
        float organizeTimer = -1f;
        // Every round starts on "=", the middle option, and UpdateLabelAnswers lays out the labels
        // from this value.
        tappedAnswer = 1;

        // listSpriteVehicle needs at least three sprites, because these do-while loops keep
        // redrawing until the right sprite differs from the left and the decoy sprite differs from
        // both.
        int spriteItemVehicleLeft = UnityEngine.Random.Range(0, listSpriteVehicle.Length);
        int spriteItemVehicleRight = 0;

        do
        {
            spriteItemVehicleRight = UnityEngine.Random.Range(0, listSpriteVehicle.Length);
        }
        while (spriteItemVehicleRight == spriteItemVehicleLeft);

        int spriteItemVehicleFake = 0;

        do
        {
            spriteItemVehicleFake = UnityEngine.Random.Range(0, listSpriteVehicle.Length);
        }
        while (spriteItemVehicleFake == spriteItemVehicleLeft || spriteItemVehicleFake == spriteItemVehicleRight);

        labelCurrentQuestion.text = GameSetting.GetLocalizedString(_question.question);

        UpdateLabelAnswers();

        animationCharacterPatrol.SetInteger("state", 0);

        // Last question's ships are destroyed before the lists are cleared. New ships are parented
        // to objectVehicleParent with unit scale.
        foreach (GameObject temp in listObjectVehicleLeft)
        {
            Destroy(temp);
        }

        foreach (GameObject temp in listObjectVehicleRight)
        {
            Destroy(temp);
        }

        tweenPositionCharacterPatrol.ResetToBeginning();

        // Resting positions are cleared here and refilled only when MoveShipsIntoScreen ends.
        listObjectVehicleLeftPosInit.Clear();
        listObjectVehicleRightPosInit.Clear();

        listObjectVehicleLeft.Clear();
        listObjectVehicleRight.Clear();

        for (int i = 0; i < amountVehicleLeft; i++)
        {
            GameObject tempVehicle = Instantiate(prefabVehicleLeft);
            tempVehicle.transform.SetParent(objectVehicleParent);
            tempVehicle.transform.localScale = Vector3.one;
            tempVehicle.transform.localPosition = positionVehicleLeftSpawn + new Vector3(Random.Range(-positionVehicleLeftRandom.x, positionVehicleLeftRandom.x), Random.Range(-positionVehicleLeftRandom.y, positionVehicleLeftRandom.y));
            tempVehicle.GetComponent<UI2DSprite>().sprite2D = listSpriteVehicle[spriteItemVehicleLeft];

            listObjectVehicleLeft.Add(tempVehicle);
        }

        for (int i = 0; i < amountVehicleRight; i++)
        {
            GameObject tempVehicle = Instantiate(prefabVehicleRight);
            tempVehicle.transform.SetParent(objectVehicleParent);
            tempVehicle.transform.localScale = Vector3.one;
            tempVehicle.transform.localPosition = positionVehicleRightSpawn + new Vector3(Random.Range(-positionVehicleRightRandom.x, positionVehicleRightRandom.x), Random.Range(-positionVehicleRightRandom.y, positionVehicleRightRandom.y));
            tempVehicle.GetComponent<UI2DSprite>().sprite2D = listSpriteVehicle[spriteItemVehicleRight];

            listObjectVehicleRight.Add(tempVehicle);
        }

        // Decoys are spawned only at difficulty 3 or above, use their own sprite and join the same
        // side list. Below difficulty 3, any decoy count is parsed but no decoy ships are created.
        if (difficulty >= 3)
        {
            if (amountVehicleFakeLeft > 0)
            {
                for (int i = 0; i < amountVehicleFakeLeft; i++)
                {
                    GameObject tempVehicle = Instantiate(prefabVehicleLeft);
                    tempVehicle.transform.SetParent(objectVehicleParent);
                    tempVehicle.transform.localScale = Vector3.one;
                    tempVehicle.transform.localPosition = positionVehicleLeftSpawn + new Vector3(Random.Range(-positionVehicleLeftRandom.x, positionVehicleLeftRandom.x), Random.Range(-positionVehicleLeftRandom.y, positionVehicleLeftRandom.y));
                    tempVehicle.GetComponent<UI2DSprite>().sprite2D = listSpriteVehicle[spriteItemVehicleFake];

                    listObjectVehicleLeft.Add(tempVehicle);
                }

                // Fisher–Yates shuffle. Range(i, Count) picks an index from i to Count - 1, so
                // real and decoy ships end up in random order, and that order decides their
                // organized slots.
                for (int i = 0; i < listObjectVehicleLeft.Count; i++)
                {
                    GameObject temp = listObjectVehicleLeft[i];
                    int randomIndex = UnityEngine.Random.Range(i, listObjectVehicleLeft.Count);
                    listObjectVehicleLeft[i] = listObjectVehicleLeft[randomIndex];
                    listObjectVehicleLeft[randomIndex] = temp;
                }
            }

            if (amountVehicleFakeRight > 0)
            {
                for (int i = 0; i < amountVehicleFakeRight; i++)
                {
                    GameObject tempVehicle = Instantiate(prefabVehicleRight);
                    tempVehicle.transform.SetParent(objectVehicleParent);
                    tempVehicle.transform.localScale = Vector3.one;
                    tempVehicle.transform.localPosition = positionVehicleRightSpawn + new Vector3(Random.Range(-positionVehicleRightRandom.x, positionVehicleRightRandom.x), Random.Range(-positionVehicleRightRandom.y, positionVehicleRightRandom.y));
                    tempVehicle.GetComponent<UI2DSprite>().sprite2D = listSpriteVehicle[spriteItemVehicleFake];

                    listObjectVehicleRight.Add(tempVehicle);
                }

                for (int i = 0; i < listObjectVehicleRight.Count; i++)
                {
                    GameObject temp = listObjectVehicleRight[i];
                    int randomIndex = UnityEngine.Random.Range(i, listObjectVehicleRight.Count);
                    listObjectVehicleRight[i] = listObjectVehicleRight[randomIndex];
                    listObjectVehicleRight[randomIndex] = temp;
                }
            }
        }

        // Icons show the real ships' sprites, never the decoy sprite, telling the player which
        // ships to count.
        spriteDisplayShipIconLeft.sprite2D = listSpriteVehicle[spriteItemVehicleLeft];
        spriteDisplayShipIconRight.sprite2D = listSpriteVehicle[spriteItemVehicleRight];

        // Fade-out starts now and the ships start moving 0.5 s later. MoveShipsIntoScreen takes
        // one frame plus about 0.75 s, so the following 1 s wait keeps the loop from indexing the
        // resting-position lists before they are filled.
        StartCoroutine(ScreenCoverFadeOut());
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(MoveShipsIntoScreen());

        yield return new WaitForSeconds(1f);

        tweenInterfaceAnswer.PlayForward();

        // Drops any submit tap made before the answer panel appeared.
        tappedSubmit = false;

        if (isTutorial)
        {
            tutorialStepObjectList[0].SetActive(true);
        }

        while (true)
        {
            // Not organized: the timer is held at -1 and each ship eases toward a point bobbing 30
            // units above and below its resting position. The 40 * i phase keeps the ships out of
            // step with each other.
            if (!hasOrganizedShips)
            {
                organizeTimer = -1f;

                for (int i = 0; i < listObjectVehicleLeft.Count; i++)
                {
                    Vector3 bouncePos = listObjectVehicleLeftPosInit[i] + Vector3.up * 30f * Mathf.Sin((Time.time + (40 * i)) * 0.6f);
                    listObjectVehicleLeft[i].transform.localPosition = Vector3.Lerp(listObjectVehicleLeft[i].transform.localPosition, bouncePos, POSITION_LERP * Time.deltaTime);
                }

                for (int i = 0; i < listObjectVehicleRight.Count; i++)
                {
                    Vector3 bouncePos = listObjectVehicleRightPosInit[i] + Vector3.up * 30f * Mathf.Sin((Time.time + (40 * i)) * 0.6f);
                    listObjectVehicleRight[i].transform.localPosition = Vector3.Lerp(listObjectVehicleRight[i].transform.localPosition, bouncePos, POSITION_LERP * Time.deltaTime);
                }
            }
            else
            {
                // First organized frame: a positive timer marks organizing as started, so
                // OrganizeShips runs only once. Difficulties 1 and 3 have no time limit and never
                // play the timer gauge tween.
                if (organizeTimer < 0f)
                {
                    organizeTimer = 0.001f;

                    StartCoroutine(OrganizeShips(amountVehicleHighestOnOneSide, isTutorial));

                    spriteOrganizeTimerGauge.fillAmount = 0f;


                    if (difficulty != 1 && difficulty != 3)
                    {
                        tweenPositionOrganizeTimer.PlayForward();
                    }
                }
                else
                {
                    // At timed difficulties, after 15 s the ships are released. hasOrganizedShips
                    // goes false, and on the next frame the first branch resets the timer and the
                    // ships drift back to their bobbing spots. The player can then tap again to
                    // reorganize.
                    if (difficulty != 1 && difficulty != 3 && organizeTimer > 15f)
                    {
                        hasOrganizedShips = false;

                        spriteOrganizeTimerGauge.fillAmount = 1f;

                        if (difficulty != 1 && difficulty != 3)
                        {
                            tweenPositionOrganizeTimer.PlayReverse();
                        }
                    }
                    else
                    {
                        // The gauge empties linearly over 15 s. At 6 s the fill is 0.6 and takes
                        // the second colour; at 11 s it is about 0.27 and takes the third. At
                        // untimed difficulties the timer keeps counting even though the gauge
                        // tween was never played.
                        organizeTimer += Time.deltaTime;

                        spriteOrganizeTimerGauge.fillAmount = 1f - (organizeTimer / 15f);
                        if (spriteOrganizeTimerGauge.fillAmount > 0.66f)
                        {
                            spriteOrganizeTimerGauge.color = spriteOrganizeTimerGaugeColor1;
                        }
                        else if (spriteOrganizeTimerGauge.fillAmount < 0.33f)
                        {
                            spriteOrganizeTimerGauge.color = spriteOrganizeTimerGaugeColor3;
                        }
                        else
                        {
                            spriteOrganizeTimerGauge.color = spriteOrganizeTimerGaugeColor2;
                        }
                    }
                }
            }
            
            // A drag has just ended. A clip offset beyond 1 unit either way commits one step:
            // below -1 the selection moves forward, above 1 it moves back. The panel position and
            // clip offset are shifted by labelAnswerUnitSwitchVerticalMove in opposite directions.
            // The index then wraps so that 3 becomes 0 and -1 becomes 2, and the labels are
            // rebuilt around the new choice.
            if (!isChangingAnswer && changeAnswer)
            {
                changeAnswer = false;

                float amountMove = labelAnswerUnitSwitchVerticalMove;

                if (scrollViewAnswerList.GetComponent<UIPanel>().clipOffset.y < -1f)
                {
                    Debug.Log("Answer moved DOWN.");

                    tappedAnswer++;
                    scrollViewAnswerList.GetComponent<UIPanel>().transform.localPosition += Vector3.down * amountMove;
                    scrollViewAnswerList.GetComponent<UIPanel>().clipOffset += Vector2.up * amountMove;
                }
                else if (scrollViewAnswerList.GetComponent<UIPanel>().clipOffset.y > 1f)
                {
                    Debug.Log("Answer moved UP.");

                    tappedAnswer--;
                    scrollViewAnswerList.GetComponent<UIPanel>().transform.localPosition += Vector3.up * amountMove;
                    scrollViewAnswerList.GetComponent<UIPanel>().clipOffset += Vector2.down * amountMove;
                }

                if (tappedAnswer < 0)
                {
                    tappedAnswer = 2;
                }
                else if (tappedAnswer > 2)
                {
                    tappedAnswer = 0;
                }

                UpdateLabelAnswers();
            }
            else
            {
                // While dragging, only the step is latched. When idle, the panel eases back to its
                // start position and zero clip offset.
                if (isChangingAnswer)
                {
                    changeAnswer = true;
                }
                else
                {
                    scrollViewAnswerList.GetComponent<UIPanel>().transform.localPosition = Vector3.Lerp(scrollViewAnswerList.GetComponent<UIPanel>().transform.localPosition, scrollViewAnswerListPosInit, Time.deltaTime * ROTATION_LERP);
                    scrollViewAnswerList.GetComponent<UIPanel>().clipOffset = Vector2.Lerp(scrollViewAnswerList.GetComponent<UIPanel>().clipOffset, Vector2.zero, Time.deltaTime * ROTATION_LERP);
                
                }
            }
            

            // In the tutorial, submit ends the loop only once step 1 is showing, that is, after
            // organizing. Outside the tutorial it ends the loop when an option is selected.
            // Otherwise the tap is discarded.
            if (tappedSubmit)
            {
                tappedSubmit = false;

                if (isTutorial && tutorialStepObjectList[1].activeSelf)
                {
                    break;
                }
                else
                {
                    if (!isTutorial && tappedAnswer > -1)
                    {
                        break;
                    }
                }
            }

            // Rotation is eased back to upright every frame.
            foreach (GameObject temp in listObjectVehicleLeft)
            {
                temp.transform.localRotation = Quaternion.Lerp(temp.transform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * ROTATION_LERP);
            }

            foreach (GameObject temp in listObjectVehicleRight)
            {
                temp.transform.localRotation = Quaternion.Lerp(temp.transform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * ROTATION_LERP);
            }

            yield return null;
        }

        // Every tutorial step is hidden before the round is handed off, whichever step was
        // showing.
        foreach (GameObject temp in tutorialStepObjectList)
        {
            temp.SetActive(false);
        }

        tweenInterfaceAnswer.PlayReverse();
        
        tweenPositionCharacterPatrol.PlayForward();

        // If the player never organized, it is done now. The wait covers OrganizeShips' 0.3 s cue
        // plus its 0.1 s + 0.3 s per ship run with 0.1 s to spare, so 7 ships wait 2.6 s. If the
        // ships are already organized, only the shorter wait runs.
        if (!hasOrganizedShips)
        {
            StartCoroutine(OrganizeShips(amountVehicleHighestOnOneSide, isTutorial));
            yield return new WaitForSeconds((amountVehicleHighestOnOneSide * 0.3f) + 0.5f);
        }
        else
        {

            if (difficulty != 1 && difficulty != 3)
            {
                tweenPositionOrganizeTimer.PlayReverse();
            }
            yield return new WaitForSeconds((amountVehicleHighestOnOneSide * 0.3f));
        }

        SubmitAnswer();
    }

    /// <summary>
    /// Grades the selection. tappedAnswer 0, 1 or 2 becomes "&gt;", "=" or "&lt;" and is compared
    /// as a string with answers.answer. The ship push starts at once. A correct answer then takes
    /// 1.7 s and a wrong one 2.7 s before the sound and mark. After the cover fades in,
    /// non-tutorial answers are recorded and the game moves on. In the tutorial, a correct answer
    /// starts the real game and a wrong one replays the tutorial round.
    /// </summary>
    private IEnumerator GameResult(bool isTutorial = false)
    {
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P288 _question = GetCurrentQuestion();

        string playerAnswer = string.Empty;

        switch (tappedAnswer)
        {
            case 0: playerAnswer = ">"; break;
            case 1: playerAnswer = "="; break;
            case 2: playerAnswer = "<"; break;
            // Any other index leaves the sign empty, and the empty sign is what gets graded.
            default:
                break;
        }
        userAnswerInput = playerAnswer;

        Debug.Log("Player answer: " + playerAnswer + " | Actual answer: " + _question.answers.answer);

        bool isAnswerCorrect = playerAnswer == _question.answers.answer;

        StartCoroutine(FusRoDah(isAnswerCorrect));

        // The patrol animator gets state 3 for a correct answer and state 2 for a wrong one.
        if (isAnswerCorrect)
        {
            yield return new WaitForSeconds(1f);
            animationCharacterPatrol.SetInteger("state", 3);
            yield return new WaitForSeconds(0.7f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            animationCharacterPatrol.SetInteger("state", 2);
            yield return new WaitForSeconds(2.2f);
        }

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            // Tutorial answers do not raise the correct count, but the score label is still set
            // from that count times 1000; for example, 4 correct shows 4000.
            if (!isTutorial)
            {
                IncreaseUserCorrectCount();
            }

            userAnswer.correct = "1";
            ShowCorrect();

            UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

            yield return new WaitForSeconds(1f);

            // The cover fades in over about 0.83 s, within the 1 s wait that follows, so the next
            // question starts behind a full cover.
            StartCoroutine(ScreenCoverFadeIn());

            yield return new WaitForSeconds(1f);

            if (!isTutorial)
            {
                UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            }
            else
            {
                // The tutorial waits for one more submit tap to dismiss the result panel.
                objectTutorialResult[0].SetActive(true);

                tappedSubmit = false;

                yield return new WaitUntil(() => tappedSubmit);

                objectTutorialResult[0].SetActive(false);
            }
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            userAnswer.correct = "0";
            ShowWrong();

            yield return new WaitForSeconds(1f);

            StartCoroutine(ScreenCoverFadeIn());

            yield return new WaitForSeconds(1f);

            if (!isTutorial)
            {
                UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
            }
            else
            {
                objectTutorialResult[1].SetActive(true);

                tappedSubmit = false;

                yield return new WaitUntil(() => tappedSubmit);

                objectTutorialResult[1].SetActive(false);
            }
        }

        yield return null;

        if (!isTutorial)
        {
            userAnswer.question_id = _question.id;
            userAnswer.answer = userAnswerInput;

            AddUserAnswerIntoList(userAnswer);

            // In accuracy mode the first wrong answer resets the count and ends the game. Other
            // modes move on to the next question.
            if (!isAnswerCorrect && gameTypeID.Equals(GameSetting.GameTypeID.ACCURACY))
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
            if (isAnswerCorrect)
            {
                StartGame();
            }
            else
            {
                // A wrong tutorial answer resets the step counter and replays the tutorial round
                // with the same built question.
                tutorialIndex = 0;
                ProceedToGameTutorial();
            }
        }
    }

    /// <summary>
    /// After one frame, slides every ship toward the centre at 800 units per second, left ships
    /// rightward and right ships leftward. Both the counter and the movement grow by Time.deltaTime
    /// * 800, so each ship travels about 600 units in about 0.75 s. Colliders are on only during
    /// the slide. When it ends, each ship's position is appended to the resting lists in list
    /// order, keeping them index-aligned with the ship lists.
    /// </summary>
    private IEnumerator MoveShipsIntoScreen()
    {

        yield return null;

        const float SHIP_MOVE_SPEED = 800f;

        foreach (GameObject temp in listObjectVehicleLeft)
        {
            temp.GetComponent<BoxCollider2D>().enabled = true;
        }

        foreach (GameObject temp in listObjectVehicleRight)
        {
            temp.GetComponent<BoxCollider2D>().enabled = true;
        }

        for (float sampleWaitTime = 0; sampleWaitTime < 600f; sampleWaitTime += Time.deltaTime * SHIP_MOVE_SPEED)
        {
            foreach (GameObject temp in listObjectVehicleLeft)
            {
                temp.transform.localPosition += Vector3.right * SHIP_MOVE_SPEED * Time.deltaTime;
                temp.transform.localRotation = Quaternion.Lerp(temp.transform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * ROTATION_LERP);
            }

            foreach (GameObject temp in listObjectVehicleRight)
            {
                temp.transform.localPosition += Vector3.left * SHIP_MOVE_SPEED * Time.deltaTime;
                temp.transform.localRotation = Quaternion.Lerp(temp.transform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * ROTATION_LERP);
            }

            yield return null;
        }

        foreach (GameObject temp in listObjectVehicleLeft)
        {
            temp.GetComponent<BoxCollider2D>().enabled = false;
            listObjectVehicleLeftPosInit.Add(temp.transform.localPosition);
        }

        foreach (GameObject temp in listObjectVehicleRight)
        {
            temp.GetComponent<BoxCollider2D>().enabled = false;
            listObjectVehicleRightPosInit.Add(temp.transform.localPosition);
        }
    }

    /// <summary>
    /// Lines the ships up into slots at OrganizeInitial + OrganizePerOther * index, in list order.
    /// After a 0.3 s animator cue and the whistle, ships join one by one: the left count is ceil(t
    /// * 5) and the right ceil(t * 5 - 0.5). A new left ship joins every 0.2 s with the right side
    /// 0.1 s behind; at t = 0.25 there are 2 left and 1 right. Joined ships ease in at 12 per
    /// second, 1% faster per index. After 0.1 s + 0.3 s per ship of the larger side, every ship
    /// snaps to its slot.
    /// </summary>
    private IEnumerator OrganizeShips(int amountVehicleHighestOnOneSide, bool isTutorial)
    {
        // Tutorial step 0 is hidden when organizing starts, and step 1 is shown at the end, which
        // unlocks the tutorial submit.
        if (isTutorial)
        {
            tutorialStepObjectList[0].SetActive(false);
        }

        StopCoroutine(MoveShipsIntoScreen());

        animationCharacterPatrol.SetInteger("state", 1);
        yield return new WaitForSeconds(0.3f);

        GetSoundManager().PlaySoundEffect(clipWhistle, 1f);

        animationCharacterPatrol.SetInteger("state", 0);

        const float SHIP_LERP_RATE = 12f;
        const float MULTIPLIER_PER_OTHER_SHIP = 0.01f;

        int shipsOrganizedLeft = 0;
        int shipsOrganizedRight = 0;

        foreach (GameObject temp in listObjectVehicleLeft)
        {
            temp.GetComponent<BoxCollider2D>().enabled = false;
        }

        foreach (GameObject temp in listObjectVehicleRight)
        {
            temp.GetComponent<BoxCollider2D>().enabled = false;
        }

        for (float sampleWaitTime = 0; sampleWaitTime < 0.1f + (amountVehicleHighestOnOneSide * 0.3f); sampleWaitTime += Time.deltaTime)
        {
            shipsOrganizedLeft = Mathf.CeilToInt(sampleWaitTime * 5f);
            shipsOrganizedRight = Mathf.CeilToInt((sampleWaitTime * 5f) - 0.5f);

            for (int i = 0; ((i < listObjectVehicleLeft.Count) && (i < shipsOrganizedLeft)); i++)
            {
                listObjectVehicleLeft[i].transform.localPosition = Vector3.Lerp(listObjectVehicleLeft[i].transform.localPosition, positionVehicleLeftOrganizeInitial + (positionVehicleLeftOrganizePerOther * (float)i), Time.deltaTime * SHIP_LERP_RATE * (1f + (i * MULTIPLIER_PER_OTHER_SHIP)));
            }

            for (int i = 0; ((i < listObjectVehicleRight.Count) && (i < shipsOrganizedRight)); i++)
            {
                listObjectVehicleRight[i].transform.localPosition = Vector3.Lerp(listObjectVehicleRight[i].transform.localPosition, positionVehicleRightOrganizeInitial + (positionVehicleRightOrganizePerOther * (float)i), Time.deltaTime * SHIP_LERP_RATE * (1f + (i * MULTIPLIER_PER_OTHER_SHIP)));
            }

            foreach (GameObject temp in listObjectVehicleLeft)
            {
                temp.transform.localRotation = Quaternion.Lerp(temp.transform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * ROTATION_LERP);
            }

            foreach (GameObject temp in listObjectVehicleRight)
            {
                temp.transform.localRotation = Quaternion.Lerp(temp.transform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * ROTATION_LERP);
            }

            yield return null;
        }

        for (int i = 0; i < listObjectVehicleLeft.Count; i++)
        {
            listObjectVehicleLeft[i].transform.localPosition = positionVehicleLeftOrganizeInitial + (positionVehicleLeftOrganizePerOther * (float)i);
        }

        for (int i = 0; i < listObjectVehicleRight.Count; i++)
        {
            listObjectVehicleRight[i].transform.localPosition = positionVehicleRightOrganizeInitial + (positionVehicleRightOrganizePerOther * (float)i);
        }

        if (isTutorial)
        {
            tutorialStepObjectList[1].SetActive(true);
        }
    }

    /// <summary>
    /// Sends the ships away. Every 0.15 s the next ship on each side, up to index 9, gets an
    /// AddForce outward: rightward for left ships and leftward for right ships, with a random
    /// vertical tilt. Ships past index 9 are not pushed. Colliders are switched on only for a wrong
    /// answer, and then the crash sound plays after the first push.
    /// </summary>
    private IEnumerator FusRoDah(bool isCorrect)
    {
        if (!isCorrect)
        {
            foreach (GameObject temp in listObjectVehicleLeft)
            {
                temp.GetComponent<BoxCollider2D>().enabled = true;
            }

            foreach (GameObject temp in listObjectVehicleRight)
            {
                temp.GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        yield return null;

        for (int sampleWaitTime = 0; sampleWaitTime < 10; sampleWaitTime++)
        {
            if (listObjectVehicleLeft.Count > sampleWaitTime)
            {
                Vector2 forceDirVectorLeft = (Vector3.right + (Vector3.up * Random.Range(-vehicleMoveOffVariationX, vehicleMoveOffVariationX))).normalized;
                float applyForceAmountLeft = Random.Range(vehicleMoveOffForceMin, vehicleMoveOffForceMax);
                listObjectVehicleLeft[sampleWaitTime].GetComponent<Rigidbody2D>().AddForce(forceDirVectorLeft * applyForceAmountLeft);
            }

            if (listObjectVehicleRight.Count > sampleWaitTime)
            {
                Vector2 forceDirVectorRight = (Vector3.left + (Vector3.up * Random.Range(-vehicleMoveOffVariationX, vehicleMoveOffVariationX))).normalized;
                float applyForceAmountRight = Random.Range(vehicleMoveOffForceMin, vehicleMoveOffForceMax);
                listObjectVehicleRight[sampleWaitTime].GetComponent<Rigidbody2D>().AddForce(forceDirVectorRight * applyForceAmountRight);
            }

            yield return new WaitForSeconds(0.15f);

            if (!isCorrect)
            {
                if (sampleWaitTime == 0)
                {
                    GetSoundManager().PlaySoundEffect(clipCrash, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Rotates the three option texts so that labelAnswerDisplay2 shows the selected one, with its
    /// cycle neighbours above and below. With A1 to A3 as entries 0 to 2: selection 0 shows A3, A1,
    /// A2; selection 2 shows A2, A3, A1; any other value, including 1 and -1, shows A1, A2, A3.
    /// </summary>
    private void UpdateLabelAnswers()
    {
        string stringA1 = GameSetting.GetLocalizedString(stringAnswerInput[0]);
        string stringA2 = GameSetting.GetLocalizedString(stringAnswerInput[1]);
        string stringA3 = GameSetting.GetLocalizedString(stringAnswerInput[2]);

        switch (tappedAnswer)
        {
            case 0:
                labelAnswerDisplay1.text = stringA3;
                labelAnswerDisplay2.text = stringA1;
                labelAnswerDisplay3.text = stringA2;
                break;
            default:
                labelAnswerDisplay1.text = stringA1;
                labelAnswerDisplay2.text = stringA2;
                labelAnswerDisplay3.text = stringA3;
                break;
            case 2:
                labelAnswerDisplay1.text = stringA2;
                labelAnswerDisplay2.text = stringA3;
                labelAnswerDisplay3.text = stringA1;
                break;
        }
    }

    /// <summary>
    /// After one frame, activates the cover and raises alpha from 0 by
    /// spriteScreenCoverOpacityAdjustRate per second, then pins it at exactly 1.
    /// </summary>
    private IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;

        spriteScreenCover.gameObject.SetActive(true);

        var tempColor = spriteScreenCover.color;

        for (float sampleWaitTime = 0f; sampleWaitTime < 1f; sampleWaitTime += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tempColor.a = sampleWaitTime;
            spriteScreenCover.color = tempColor;

            yield return null;
        }

        tempColor.a = 1f;
        spriteScreenCover.color = tempColor;
    }

    /// <summary>
    /// After one frame, lowers alpha from 1 at the same rate, then deactivates the cover instead of
    /// setting alpha to 0. ScreenCoverFadeIn reactivates it before fading.
    /// </summary>
    private IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;

        var tempColor = spriteScreenCover.color;

        for (float sampleWaitTime = 1f; sampleWaitTime > 0f; sampleWaitTime -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tempColor.a = sampleWaitTime;
            spriteScreenCover.color = tempColor;

            yield return null;
        }

        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every tutorial step and shows the one at tutorialIndex when it is in range; an index
    /// past the list shows nothing. The index then advances while the game is in the tutorial, or
    /// resets to 0 otherwise.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject temp in tutorialStepObjectList)
        {
            temp.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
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
}
