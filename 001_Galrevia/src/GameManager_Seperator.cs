/*
 * Runs a train-loading division game. It fetches a question set from the server. For each
 * question, it lays out a grid of passengers as the dividend and splits the carriages, the
 * divisor, across two trains. On submit, it checks that every carriage shows the quotient. Control
 * runs from Awake to GETQuestion to ConvertedReturnGETJSON, then through a panel choice into
 * Game_QuestionSetup, which starts Anim_TransportationEnter. Player input goes through
 * selector_Start/selector_End, TargetCarriageSet and Game_QuestionSubmit, whose coroutines loop
 * back into Game_QuestionSetup until postResult sends the score. The flags bool_Submitting and
 * isPassengerMoving gate input while animations play, and a tutorial mode replays a fixed 4 ÷ 2
 * question without recording answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Awake and the setup code dereference the inspector-assigned panels, templates, trains and tweens
/// directly, so each of them must be set before the scene starts.
/// </summary>
public class GameManager_Seperator : MonoBehaviour
{
    public string planetID, gameTitle;
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Parsed server response. It stays null until ConvertedReturnGETJSON runs, and
    /// Game_QuestionSetup falls back to a fixed 4 ÷ 2 question while it is null or while the
    /// tutorial runs.
    /// </summary>
    private JsonResponse_Seperator sQuestions;

    /// <summary>
    /// Expected per-carriage count as text, e.g. "3" for 12 ÷ 4, compared string-for-string with
    /// each carriage's label on submit.
    /// </summary>
    private string answer;
    /// <summary>
    /// carriageNo is a running index while carriages are built, and afterwards the index of the
    /// carriage chosen in TargetCarriageSet.
    /// </summary>
    private int    peopleInt, carriageInt, carriageNo;
    /// <summary>
    /// Zero-based index into the question list. Once it passes 4, the next call to
    /// Game_QuestionSetup posts the result instead of building a question.
    /// </summary>
    public  int    int_QuestionInt;
    /// <summary>
    /// bool_Submitting blocks selection and submission. It is true from Awake until the enter
    /// animation finishes, and is set again on each submit.
    /// </summary>
    private bool   bool_Submitting, bool_QuestionCorrect;
    /// <summary>
    /// Set while selected passengers walk to a carriage; selection and submission are ignored
    /// during that time.
    /// </summary>
    public bool isPassengerMoving;

    public GameObject panel_Loading, panel_GUI, panel_Game, panel_Pause, panel_Results;

    public GameObject object_CardCorrect, object_CardWrong;
    public GameObject label_UserScore, label_HighScore;
    public GameObject object_ProgressBar;
    public AudioClip  audio_Correct, audio_Wrong;

    /// <summary>
    /// Spacing factor for grid nodes, set to 0.9 in setup, so neighbouring nodes sit 90% of a
    /// node's width or height apart.
    /// </summary>
    float       offsetX, offsetY;
    GameObject  targetCarriage;
    /// <summary>
    /// train1CarriageCount is the rounded-up half of the carriages, which train1 carries; train2
    /// takes the rest.
    /// </summary>
    private int grid_Width, grid_Height, train1CarriageCount;
    
    public Sprite happy, sad, carriage1, carriage2;

    public GameObject  button_Submit, question_Object, selector;
    public GameObject  node_Parent, passenger_Parent;
    public GameObject  node, train1, train2, carriage, bus, passenger, floor;
    public AudioClip   audio_Bus, audio_Train, audio_Passenger, audio_Yay, audio_Nay;
    TweenPosition      busTweenPos, train1TweenPos, train2TweenPos;
    /// <summary>
    /// arr_Carriages is indexed by the number written into each carriage's name, which
    /// TargetCarriageSet parses back.
    /// </summary>
    public GameObject[]  arr_Carriages, arr_PassengersList;
    public List<Sprite>  list_PassengerSprites = new List<Sprite>();
    /// <summary>
    /// Passengers picked for the next move; Anim_PassengerMove sends all of them to targetCarriage
    /// and then clears the list.
    /// </summary>
    public List<GameObject> list_PassengerTweenSet = new List<GameObject>();
    /// <summary>
    /// Nodes are indexed [column, row] and rebuilt for each question.
    /// </summary>
    private GameObject[,] grid_NodeArray;

    private int    userCorrectCount;
    private string playerCurrentDifficulty;
    /// <summary>
    /// Seconds of time bonus, counted down in Update from 240 and passed to the score calculation
    /// in postResult.
    /// </summary>
    float          timeBonus = 240;
    private float  multiplier;
    private bool   isAcquiredSpeedBadge, isAcquiredAccuracyBadge, isPassed;
    private int    rank, userAccuracy, userScore;
    
    /// <summary>
    /// Passed to the results page together with the computed rank.
    /// </summary>
    public string[] rankNameArr = {"Beginner","Rookie","Captain","Ranger","Champion"};

    /// <summary>
    /// One record per non-tutorial question, sent with the final result.
    /// </summary>
    private List<Answer_Seperator> userAnswerArr = new List<Answer_Seperator>();

    #region Tutorial Vars.
    /// <summary>
    /// Index of the next tutorial step to show; Tutorial_NextStep shows that step and then advances
    /// the index.
    /// </summary>
    public int       int_TutorialInt;
    public bool      bool_TutorialBool;
    /// <summary>
    /// Filled in Awake from the children of object_TutorialObjects, in hierarchy order.
    /// </summary>
    public List<GameObject>  list_TutorialSteps = new List<GameObject>();
    public GameObject panel_TutorialConfirm, object_TutorialObjects;
    #endregion

    /// <summary>
    /// Starts a normal round from the tutorial prompt; the first question is built right away.
    /// </summary>
    public void Panel_ToGame()
    {
        Debug.Log("To Game");
        panel_Loading.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        panel_Game.SetActive(true);
        Game_QuestionSetup();
    }

    /// <summary>
    /// Starts the tutorial round. With bool_TutorialBool set, Game_QuestionSetup builds the fixed 4
    /// ÷ 2 question instead of a server one.
    /// </summary>
    public void Panel_ToTutorial()
    {
        Debug.Log("To Tutorial");
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = true;
        panel_Game.SetActive(true);
        Game_QuestionSetup();
    }

    /// <summary>
    /// Tutorial counterpart of Game_QuestionSubmitIenum. It shows the feedback card for two seconds
    /// but records no answer and leaves int_QuestionInt unchanged.
    /// </summary>
    IEnumerator Tutorial_SubmitAnswer()
    {
        Debug.Log("Tutorial Question Submit");
        
        foreach (var item in list_TutorialSteps)
        {
            item.SetActive(false);
        }
        
        if (bool_QuestionCorrect)
        {
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(audio_Correct);
            GetComponent<AudioSource>().PlayOneShot(audio_Yay);
        }
        else
        {
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);
            GetComponent<AudioSource>().PlayOneShot(audio_Nay);
        }

        yield return new WaitForSeconds(2);
        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        object_CardCorrect.GetComponent<Animator>().enabled = object_CardWrong.GetComponent<Animator>().enabled = false;
        
        // On a correct answer the counter skips past the current step, the step after it is shown
        // if one exists, and tutorial mode ends, so the following setup uses server questions. On
        // a wrong answer the decrement undoes Tutorial_NextStep's increment, so the same step
        // stays current and the 4 ÷ 2 question is built again.
        if (bool_QuestionCorrect)
        {
            int_TutorialInt++;
            Tutorial_NextStep();
            bool_TutorialBool = false;
        }
        else
        {
            Tutorial_NextStep();
            int_TutorialInt--;
        }
        Game_QuestionSetup();
    }

    /// <summary>
    /// Hides every step, shows the one at int_TutorialInt and moves the counter on. Running past
    /// the last step ends tutorial mode, and whenever tutorial mode is off the counter resets to 0.
    /// Example with three steps: counter 2 shows step 2 and becomes 3; the next call finds 3 ≥ 3,
    /// turns the tutorial off and sets the counter to 0.
    /// </summary>
    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);
        foreach (var item in list_TutorialSteps)
        {
            item.SetActive(false);
        }

        if (int_TutorialInt < list_TutorialSteps.Count)
        {
            list_TutorialSteps[int_TutorialInt].SetActive(true);
        }
        else
        {
            bool_TutorialBool = false;
        }

        if (bool_TutorialBool)
        {
            int_TutorialInt++;
        }
        else
        {
            int_TutorialInt = 0;
        }
    }

    /// <summary>
    /// Locks input, links the selector back to this manager and caches the three tweens before
    /// asking the server for questions. The tutorial prompt appears only once that request returns.
    /// </summary>
    void Awake()
    {
        int_QuestionInt     = 0;
        bool_Submitting     = true;

        selector.SetActive(false);
        selector.GetComponent<Seperator_Selector>().gameManagerScript = this;
        busTweenPos    = bus.GetComponent<TweenPosition>();
        train1TweenPos = train1.GetComponent<TweenPosition>();
        train2TweenPos = train2.GetComponent<TweenPosition>();

        // Nodes take the passenger's size, so the grid spacing fits one passenger per node.
        node.GetComponent<UIWidget>().width     = passenger.GetComponent<UIWidget>().width;
        node.GetComponent<UIWidget>().height    = passenger.GetComponent<UIWidget>().height;
        // grid_Width and grid_Height are still zero here, so this array is empty until
        // Game_QuestionSetup reallocates it.
        grid_NodeArray = new GameObject[grid_Width, grid_Height];

        // Hides the template passenger's child that carries the happy/sad sprite, so clones made
        // from it start with it hidden too.
        passenger.transform.GetChild(1).gameObject.SetActive(false);
        question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;

        #region Tutorial Game Storytelling
        list_TutorialSteps.Clear();
        foreach (Transform child in object_TutorialObjects.transform)
        {
            list_TutorialSteps.Add(child.gameObject);
        }

        foreach (var item in list_TutorialSteps)
        {
            item.SetActive(false);
        }
        #endregion
       
        panel_Loading.SetActive(true);
        GETQuestion();
    }
    
    void Update()
    {
        // The timer runs only during play. Loading, the tutorial prompt, tutorial mode, the
        // results panel and both feedback cards all pause it.
        if(!panel_Loading.activeSelf && !panel_TutorialConfirm.activeSelf && !bool_TutorialBool && !panel_Results.activeSelf && !object_CardCorrect.activeSelf && !object_CardWrong.activeSelf)
            timeBonus -= Time.deltaTime;
    }

    /// <summary>
    /// Builds one question: it picks the counts and grid shape, lays out nodes and passengers,
    /// builds the carriages across both trains, then starts Anim_TransportationEnter. After the
    /// question at index 4 it posts the result instead.
    /// </summary>
    void Game_QuestionSetup()
    {
        Debug.Log("Setting Up Question");
        if (int_QuestionInt > 4)
        {
            postResult();          
        }
        else
        {
            offsetX = offsetY = 0.9f;
            // Server questions are used only outside tutorial mode and once the response has
            // arrived.
            if (sQuestions != null && !bool_TutorialBool)
            {
                // question_param_1 is the passenger count and question_param_2 the carriage count.
                peopleInt   = int.Parse(sQuestions.data.questions[int_QuestionInt].question_param_1);
                carriageInt = int.Parse(sQuestions.data.questions[int_QuestionInt].question_param_2);

                // Example: 12 passengers and 3 carriages give a 3 × 4 grid at difficulty 1 or 3,
                // and a 4 × 3 grid at difficulty 2 or 4. Any other difficulty uses an 11 × 6 grid.
                // Difficulty 3 then adds one row and difficulty 4 one column, which the patterns
                // below thin out again.
                if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "3")
                {
                    grid_Width  = carriageInt;
                    grid_Height = peopleInt / carriageInt;
                }
                else if (sQuestions.data.status.difficulty == "2" || sQuestions.data.status.difficulty == "4")
                {
                    grid_Width  = peopleInt / carriageInt;
                    grid_Height = carriageInt;                   
                }
                else
                {
                    grid_Width  = 11;
                    grid_Height = 6;
                }

                if (sQuestions.data.status.difficulty == "3")
                    grid_Height++;
                else if (sQuestions.data.status.difficulty == "4")
                    grid_Width++;
            }
            else
            {
                // Tutorial or no data: a fixed 4 ÷ 2 question on a 2 × 2 grid.
                peopleInt   = 4;
                carriageInt = 2;
                grid_Width  = peopleInt / carriageInt;
                grid_Height = carriageInt;
            }
            
            // Integer division, so any remainder is dropped from the expected count.
            answer = (peopleInt / carriageInt).ToString();
            Debug.Log("Question: " + peopleInt + "/ " + carriageInt);
            Debug.Log("Answer: " + answer);

            int sNodeLn   = 0;
            grid_NodeArray = new GameObject[grid_Width, grid_Height];
            
            // Destroy takes effect at the end of the frame, so the old children still exist for
            // now. The code below therefore finds each new clone as the last child rather than at
            // a fixed index.
            foreach (Transform child in node_Parent.transform)
            {
                Destroy(child.gameObject);
            }

            foreach (Transform child in passenger_Parent.transform)
            {
                Destroy(child.gameObject);
            }

            // Row-major layout centred on the parent. Example with width 3 and node width 100: the
            // step is 90, so columns sit at x = -90, 0 and 90. Rows run downward from the top in
            // the same way.
            for (int i = 0; i < grid_Height; i++)
            {
                for (int j = 0; j < grid_Width; j++)
                {
                    grid_NodeArray[j, i]                     = NGUITools.AddChild(node_Parent, node);
                    grid_NodeArray[j, i].name                = "Node [" + j + ", " + i + "]";
                    grid_NodeArray[j, i].transform.localPosition =
                        new Vector2(-(grid_Width - 1) * (node.GetComponent<UIWidget>().width * offsetX) / 2 + node.GetComponent<UIWidget>().width * offsetX * j, (grid_Height - 1) * (node.GetComponent<UIWidget>().height * offsetY) / 2 - node.GetComponent<UIWidget>().height * offsetY * i);
                }
            }
            
            if (sQuestions != null && !bool_TutorialBool)
            {
                // Difficulty 3 hides one node per column, the bottom one in odd columns and the
                // top one in even columns. With 3 columns and 5 rows this removes 3 of 15 nodes,
                // leaving exactly 12 for the passengers.
                if (sQuestions.data.status.difficulty == "3")
                {
                    Debug.Log("Pattern Difficulty 3");
                    for (int i = 0; i < grid_Width; i++)
                    {
                        if (i % 2 > 0)
                        {
                            grid_NodeArray[i, grid_Height - 1].SetActive(false);
                        }
                        else
                        {
                            grid_NodeArray[i, 0].SetActive(false);
                        }
                    }
                }
                else if (sQuestions.data.status.difficulty == "4")
                {
                    // Difficulty 4 does the same per row: the left edge node in odd rows and the
                    // right edge node in even rows.
                    Debug.Log("Pattern Difficulty 4");
                    for (int i = 0; i < grid_Height; i++)
                    {
                        if (i % 2 > 0)
                        {
                            grid_NodeArray[0, i].SetActive(false);
                        }
                        else
                        {
                            grid_NodeArray[grid_Width - 1, i].SetActive(false);
                        }
                    }
                }
                else if (sQuestions.data.status.difficulty == "5")
                {
                    // Difficulty 5 hides random nodes until the grid size minus the passenger
                    // count are hidden, retrying picks that land on an already hidden node. With
                    // 66 nodes and 20 passengers, 46 nodes end up hidden.
                    Debug.Log("Pattern Difficulty 5");
                    int blankInt = 0;
                    while (blankInt < grid_Width * grid_Height - peopleInt)
                    {
                        int randomWidth  = UnityEngine.Random.Range(0, grid_Width);
                        int randomHeight = UnityEngine.Random.Range(0, grid_Height);
                        if (grid_NodeArray[randomWidth, randomHeight].activeSelf)
                        {
                            grid_NodeArray[randomWidth, randomHeight].SetActive(false);
                            blankInt++;
                        }
                    }
                    Debug.Log("Blank Int: " + blankInt);
                }
            }
            
            // Sized to peopleInt and filled in the same row-major order as the nodes.
            arr_PassengersList = new GameObject[peopleInt];
            
            for (int i = 0; i < grid_Height; i++)
            {
                for (int j = 0; j < grid_Width; j++)
                {
                    // Keeping the template inactive makes every clone start hidden;
                    // Anim_TransportationEnter activates them as they leave the bus.
                    passenger.SetActive(false);
                    // Passengers fill active nodes in row-major order, stopping at peopleInt. Each
                    // clone keeps its node position as its tween target.
                    if (sNodeLn < peopleInt && grid_NodeArray[j, i].activeSelf)
                    {
                        NGUITools.AddChild(passenger_Parent, passenger);
                        GameObject temp_passenger      = passenger_Parent.transform.GetChild(passenger_Parent.transform.childCount - 1).gameObject;
                        temp_passenger.GetComponent<TweenPosition>().to = grid_NodeArray[j, i].transform.localPosition;
                        temp_passenger.GetComponent<UI2DSprite>().sprite2D    = list_PassengerSprites[UnityEngine.Random.Range(0, list_PassengerSprites.Count)];
                        arr_PassengersList[sNodeLn] = temp_passenger;
                        sNodeLn++;
                    }
                }
            }

            // Both parents share one position, so node coordinates can be used directly as
            // passenger coordinates.
            passenger_Parent.transform.localPosition = node_Parent.transform.localPosition = new Vector2(0, -360);
            
            carriageNo = 0;

            // Each train tweens from where it stands to a screen edge at x = ±540, offset by half
            // its width; Anim_TransportationEnter plays these tweens.
            train1TweenPos.from = train1.transform.localPosition;
            train1TweenPos.to   = new Vector2(-540 + train1.GetComponent<UIWidget>().width / 2, train1.transform.localPosition.y);
            train1TweenPos.ResetToBeginning();
            
            train2TweenPos.from = train2.transform.localPosition;
            train2TweenPos.to   = new Vector2(540 - train2.GetComponent<UIWidget>().width / 2, train2.transform.localPosition.y);
            train2TweenPos.ResetToBeginning();

            arr_Carriages = new GameObject[carriageInt];

            foreach (Transform child in train1.transform)
            {
                Destroy(child.gameObject);
            }
            foreach (Transform child in train2.transform)
            {
                Destroy(child.gameObject);
            }
            
            // train1 gets the rounded-up half. Example: 5 carriages give 3 on train1 (names 0–2)
            // and 2 on train2 (names 3–4).
            if (carriageInt % 2 > 0)
                train1CarriageCount = carriageInt / 2 + 1;
            else
                train1CarriageCount = carriageInt / 2;

            for (int i = 0; i < train1CarriageCount; i++)
            {
                NGUITools.AddChild(train1, carriage);
                GameObject temp_Carriage      = train1.transform.GetChild(train1.transform.childCount - 1).gameObject;
                temp_Carriage.GetComponent<Seperator_Carriage>().gameManagerScript = this;
                // train1 carriages extend to the right of the engine and are flipped; train2
                // carriages extend to the left.
                temp_Carriage.transform.localPosition = new Vector2(carriage.GetComponent<UIWidget>().width * (i + 1), 0);
                temp_Carriage.GetComponent<UI2DSprite>().sprite2D    = carriage1;
                temp_Carriage.GetComponent<UI2DSprite>().flip        = UIBasicSprite.Flip.Horizontally;
                arr_Carriages[carriageNo]   = temp_Carriage.gameObject;
                arr_Carriages[carriageNo].name = carriageNo.ToString();
                carriageNo++;
            }
            
            for (int i = 0; i < carriageInt / 2; i++)
            {
                NGUITools.AddChild(train2, carriage);
                GameObject temp_Carriage      = train2.transform.GetChild(train2.transform.childCount - 1).gameObject;
                temp_Carriage.transform.localPosition = new Vector2(-carriage.GetComponent<UIWidget>().width * (i + 1), 0);
                temp_Carriage.GetComponent<UI2DSprite>().sprite2D    = carriage1;
                temp_Carriage.GetComponent<Seperator_Carriage>().gameManagerScript = this;
                arr_Carriages[carriageNo]   = temp_Carriage.gameObject;
                arr_Carriages[carriageNo].name = carriageNo.ToString();
                carriageNo++;
            }

            // Each carriage's highlight (child 0) starts hidden until TargetCarriageSet shows one.
            carriageNo = 0;
            foreach (GameObject item in arr_Carriages)
            {
                item.transform.GetChild(0).gameObject.SetActive(false);
            }

            selector.transform.localPosition = new Vector2(0, -1100);
            StartCoroutine(Anim_TransportationEnter());
        }
    }
    
    /// <summary>
    /// Ignored until the enter animation has finished and no passengers are moving. The answer is
    /// correct only if every carriage on both trains shows the expected count; train2 is not
    /// checked once train1 has a mismatch.
    /// </summary>
    public void Game_QuestionSubmit()
    {
        if (!bool_Submitting && !isPassengerMoving)
        {
            bool_Submitting = bool_QuestionCorrect = true;
            selector.SetActive(false);
            button_Submit.GetComponent<TweenRotation>().PlayReverse();
            question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;
            foreach (Transform child in train1.transform)
            {
                if (child.transform.GetChild(1).GetComponent<UILabel>().text != answer)
                {
                    bool_QuestionCorrect = false;
                    break;
                }
            }
            if (bool_QuestionCorrect)
            {
                foreach (Transform child in train2.transform)
                {
                    if (child.transform.GetChild(1).GetComponent<UILabel>().text != answer)
                    {
                        bool_QuestionCorrect = false;
                        break;
                    }
                }
            }

            // The exit animation runs alongside the feedback coroutine, and the feedback coroutine
            // is the one that drives the next setup.
            StartCoroutine(Anim_TransportationExit());
            if (!bool_TutorialBool)
            {
                StartCoroutine(Game_QuestionSubmitIenum());    
            }
            else
            {
                StartCoroutine(Tutorial_SubmitAnswer());
            }
        }
    }

    /// <summary>
    /// Records the answer, shows feedback for two seconds, and updates the progress bar and score.
    /// It then either ends the game or moves to the next question.
    /// </summary>
    IEnumerator Game_QuestionSubmitIenum()
    {
        Debug.Log("Question Submit");

        Answer_Seperator userAnswerSeperator = new Answer_Seperator();

        
        if (bool_QuestionCorrect)
        {
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);
            userAnswerSeperator.correct =  "1";
            userCorrectCount++;
            GetComponent<AudioSource>().PlayOneShot(audio_Correct);
            GetComponent<AudioSource>().PlayOneShot(audio_Yay);
        }
        else
        {
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);
            userAnswerSeperator.correct =  "0";
            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);
            GetComponent<AudioSource>().PlayOneShot(audio_Nay);
        }

        yield return new WaitForSeconds(2);
        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        object_CardCorrect.GetComponent<Animator>().enabled = object_CardWrong.GetComponent<Animator>().enabled = false;
        
        // The stored answer is the computed quotient string, paired with the question id from the
        // server list.
        userAnswerSeperator.question_id  =  sQuestions.data.questions[int_QuestionInt].id;
        userAnswerSeperator.answer  =  answer;
        userAnswerArr.Add(userAnswerSeperator);
        object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(int_QuestionInt, bool_QuestionCorrect);
        if (userCorrectCount > 0)
        {
            // The score shows the correct count followed by three zeros, e.g. 3 correct shows
            // "3000"; it is left unchanged while the count is 0.
            label_UserScore.GetComponent<UILabel>().text = userCorrectCount + "000";
        }

        // Pulses the score label up to 1.3× for 0.4 s, then back to normal size.
        TweenScale.Begin(label_UserScore, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);
        TweenScale.Begin(label_UserScore, 0.4f, Vector3.one);
        
        // In accuracy mode a wrong answer ends the game at once and clears the correct count
        // before the result is calculated.
        if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            postResult();
        }
        else
        {
            int_QuestionInt++;
            Game_QuestionSetup();
        }
    }

    /// <summary>
    /// Called when a selection begins; shows the selector only while input is unlocked.
    /// </summary>
    public void selector_Start()
    {
        if (!bool_Submitting && !isPassengerMoving)
            selector.SetActive(true);
    }

    /// <summary>
    /// Called when a selection ends. It hides the selector and moves whichever passengers are now
    /// in list_PassengerTweenSet.
    /// </summary>
    public void selector_End()
    {
        if (!bool_Submitting && !isPassengerMoving)
        {
            selector.SetActive(false);
            
            StartCoroutine(Anim_PassengerMove());
        }
    }

    /// <summary>
    /// Does nothing for an empty selection. Otherwise it locks input, tints the floor and shows
    /// happy faces. It then walks each selected passenger to targetCarriage with a 0.1 s stagger,
    /// checks whether every carriage is filled, and finally untints and unlocks.
    /// </summary>
    IEnumerator Anim_PassengerMove()
    {        
        if (list_PassengerTweenSet.Count > 0)
        {
            Debug.Log("Moving " + list_PassengerTweenSet.Count + " Passenger(s)");
            
            if (bool_TutorialBool && int_TutorialInt == 1)
            {
                foreach (var item in list_TutorialSteps)
                {
                    item.SetActive(false);
                }
            }

            isPassengerMoving = true;
            floor.GetComponent<TweenColor>().PlayForward();
            yield return new WaitForSeconds(floor.GetComponent<TweenColor>().duration);

            foreach (GameObject passenger in list_PassengerTweenSet)
            {
                passenger.transform.GetChild(1).gameObject.SetActive(true);
                passenger.transform.GetChild(1).transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = happy;
            }
            
            yield return new WaitForSeconds(1.1f);

            foreach (GameObject passenger in list_PassengerTweenSet)
            {
                TweenPosition passengerTweenPos = passenger.GetComponent<TweenPosition>();
                passenger.transform.GetChild(0).gameObject.SetActive(false);
                passenger.transform.GetChild(1).gameObject.SetActive(false);
                passengerTweenPos.from  = passenger.transform.localPosition;
                // Converts the carriage position into passenger_Parent's space. Example: a
                // carriage at (200, 0) on a train at (-300, 100), with passenger_Parent at (0,
                // -360), gives (-100, 460).
                passengerTweenPos.to    = targetCarriage.transform.localPosition + targetCarriage.transform.parent.localPosition - passenger.transform.parent.localPosition;
                passengerTweenPos.PlayForward();
                yield return new WaitForSeconds(0.1f);
            }
            
            yield return new WaitForSeconds(0.5f);

            // A carriage whose label (child 1) still reads "0" counts as empty; the submit button
            // can turn only when no carriage does.
            bool isAllFilled = true;
            for (int i = 0; i < arr_Carriages.Length; i++)
            {
                if (arr_Carriages[i].transform.GetChild(1).GetComponent<UILabel>().text == "0")
                {
                    isAllFilled = false;
                    break;
                }
            }
            
            if (isAllFilled)
            {
                // The button animation plays only when the tutorial counter is 0 or 3.
                if (int_TutorialInt == 0 || int_TutorialInt == 3)
                {
                    button_Submit.GetComponent<TweenRotation>().PlayForward();
                }
            }

            floor.GetComponent<TweenColor>().PlayReverse();
            yield return new WaitForSeconds(floor.GetComponent<TweenColor>().duration);

            if (bool_TutorialBool && int_TutorialInt == 1)
            {
                Tutorial_NextStep();
            }
            
            // The list is cleared before input is unlocked, so the next selection starts from
            // nothing.
            list_PassengerTweenSet.Clear();
            yield return new WaitForSeconds(0.1f);
            isPassengerMoving = false;
        }
    }

    /// <summary>
    /// Makes one carriage the destination for moved passengers. It clears the highlight and
    /// isPickingUp on every carriage of both trains, then sets both on the given one. Its name must
    /// parse as an int, which holds for carriages built in Game_QuestionSetup.
    /// </summary>
    public void TargetCarriageSet(GameObject carriage)
    {
        foreach (Transform child in train1.transform)
        {
            child.GetComponent<Seperator_Carriage>().isPickingUp = false;
            child.GetChild(0).gameObject.SetActive(false);
        }
        foreach (Transform child in train2.transform)
        {
            child.GetComponent<Seperator_Carriage>().isPickingUp = false;
            child.GetChild(0).gameObject.SetActive(false);
        }
        targetCarriage    = carriage;
        carriageNo        = int.Parse(carriage.name);
        targetCarriage.transform.GetChild(0).gameObject.SetActive(true);
        targetCarriage.GetComponent<Seperator_Carriage>().isPickingUp = true;
    }

    /// <summary>
    /// Plays the arrival sequence: the bus drives to x = 0, passengers leave it in shuffled order,
    /// and the bus drives on. Both trains then arrive, the question label pops, and input is
    /// unlocked.
    /// </summary>
    IEnumerator Anim_TransportationEnter()
    {
        Debug.Log("Transport Enter");
        yield return new WaitForSeconds(0.25f);
        busTweenPos.from = new Vector2(bus.transform.localPosition.x, bus.transform.localPosition.y);
        busTweenPos.to   = new Vector2(0, bus.transform.localPosition.y);
        busTweenPos.ResetToBeginning();
        busTweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Bus);
        yield return new WaitForSeconds(busTweenPos.duration + 0.5f);

        #region Randomise Passenger Entrance
        // Fisher–Yates shuffle, so every passenger order is equally likely.
        for (int i = 0; i < arr_PassengersList.Length; i++)
        {
            GameObject temp   = arr_PassengersList[i];
            int        random = UnityEngine.Random.Range(i, arr_PassengersList.Length);
            arr_PassengersList[i] = arr_PassengersList[random];
            arr_PassengersList[random] = temp;
        }

        foreach (GameObject arr_Object in arr_PassengersList)
        {
            arr_Object.gameObject.SetActive(true);
            // Each passenger starts within 5 units of the bus's stop position horizontally (the
            // int Range excludes 6). Its y is the bus's y converted into passenger_Parent's space.
            arr_Object.GetComponent<TweenPosition>().from = new Vector2(busTweenPos.to.x + UnityEngine.Random.Range(-5, 6), busTweenPos.to.y - arr_Object.transform.parent.localPosition.y);
            arr_Object.GetComponent<TweenPosition>().PlayForward();
            GetComponent<AudioSource>().PlayOneShot(audio_Passenger);
            yield return new WaitForSeconds(0.1f);
        }
        #endregion

        yield return new WaitForSeconds(passenger.GetComponent<TweenPosition>().duration);
        // The bus drives on to the mirror of where it started, e.g. from -800 through 0 to 800.
        busTweenPos.to   = new Vector2(-busTweenPos.from.x, bus.transform.localPosition.y);
        busTweenPos.from = bus.transform.localPosition;
        busTweenPos.ResetToBeginning();
        busTweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Bus);
        yield return new WaitForSeconds(bus.GetComponent<TweenPosition>().duration);
        train1TweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Train);
        train2TweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Train);
        yield return new WaitForSeconds(train1TweenPos.duration);
        question_Object.transform.GetChild(1).GetComponent<UILabel>().text = peopleInt + " ÷ " + carriageInt;
        question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);
        question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayReverse();
        yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);
        if (bool_TutorialBool && int_TutorialInt == 0)
        {
            Tutorial_NextStep();
        }
        
        // Mirrors the bus back to its start side, e.g. from 800 to -800, ready for the next
        // question.
        bus.transform.localPosition = new Vector2(-bus.transform.localPosition.x, bus.transform.localPosition.y);
        // The first train1 carriage, named "0", is the default target.
        TargetCarriageSet(train1.transform.GetChild(0).gameObject);
        // With from and to both set to the current position, resetting these tweens leaves each
        // passenger where it stands.
        foreach (GameObject passenger in arr_PassengersList)
        {
            passenger.GetComponent<TweenPosition>().from = passenger.transform.localPosition;
            passenger.GetComponent<TweenPosition>().to   = passenger.transform.localPosition;
            passenger.GetComponent<TweenPosition>().ResetToBeginning();
        }

        // Only from here can the player select or submit.
        bool_Submitting = false;
    }

    /// <summary>
    /// Shows every passenger's reaction, happy if correct and sad if not, and drives both trains
    /// off to x = ±3000. On a wrong answer the passengers also walk off towards the side they stand
    /// on.
    /// </summary>
    public IEnumerator Anim_TransportationExit()
    {
        Debug.Log("Transport Exit");
        foreach (Transform passengerTransform in passenger_Parent.transform)
        {
            GameObject waitingActivator = passengerTransform.transform.GetChild(1).gameObject;
            waitingActivator.SetActive(true);
            if (bool_QuestionCorrect)
            {
                waitingActivator.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = happy;
            }
            else
            {
                waitingActivator.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = sad;
            }
        }

        train1TweenPos.from = train1.transform.localPosition;
        train1TweenPos.to = new Vector2(-3000, train1.transform.localPosition.y);
        train1TweenPos.ResetToBeginning();
        train1TweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Train);

        train2TweenPos.from = train2.transform.localPosition;
        train2TweenPos.to   = new Vector2(3000, train2.transform.localPosition.y);
        train2TweenPos.ResetToBeginning();
        train2TweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Train);

        yield return new WaitForSeconds(train1TweenPos.duration);

        if (!bool_QuestionCorrect)
        {
            foreach (Transform transform in passenger_Parent.transform)
            {
                TweenPosition tweenPosition = transform.gameObject.GetComponent<TweenPosition>();
                // Passengers exactly at x = 0 pick a side at random.
                if (transform.localPosition.x > 0)
                {
                    tweenPosition.from = transform.localPosition;
                    tweenPosition.to = new Vector2(3000, transform.localPosition.y);
                }
                else if(transform.localPosition.x < 0)
                {
                    tweenPosition.from = transform.localPosition;
                    tweenPosition.to = new Vector2(-3000, transform.localPosition.y);
                }
                else
                {
                    int random = UnityEngine.Random.Range(0, 2);

                    if (random == 0)
                    {
                        tweenPosition.from = transform.localPosition;
                        tweenPosition.to = new Vector2(3000, transform.localPosition.y);
                    }
                    else
                    {
                        tweenPosition.from = transform.localPosition;
                        tweenPosition.to = new Vector2(-3000, transform.localPosition.y);
                    }
                }
                tweenPosition.duration = 1;
                tweenPosition.ResetToBeginning();
                tweenPosition.PlayForward();
            }
        }

        // Tops the wait up to two seconds in total when the train tween is shorter than that.
        yield return new WaitForSeconds(2 - train1TweenPos.duration);
    }
    
    /// <summary>
    /// Requests questions for planetID at the difficulty saved in PlayerPrefs; the reply arrives
    /// through ConvertedReturnGETJSON.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;

        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Stores the questions and the difficulty, and shows the planet's top score when online and
    /// one exists. It then swaps the loading panel for the tutorial prompt.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_Seperator>(jsonStr);
        playerCurrentDifficulty = sQuestions.data.status.difficulty;

        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
        
        if (GameSetting.isOnline())
        {
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score;
                panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score);
            }
        }
        else
        {
            label_HighScore.GetComponent<UILabel>().text = "Offline";
        }
        
        panel_Loading.SetActive(false);
        panel_TutorialConfirm.SetActive(true);
    }

    /// <summary>
    /// Loads cached questions for this planet and difficulty from GameSetting instead of the
    /// server, and shows "Offline" for the high score. A status other than "success" is only
    /// logged.
    /// </summary>
    void useLocalData()
    {
        Debug.Log("Use LocalData");

        string localData = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);

        sQuestions = JsonConvert.DeserializeObject<JsonResponse_Seperator>(localData);
        if (sQuestions.status.ToString() != "success")
        {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }

        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    /// <summary>
    /// Ends the round: computes the result, posts it with all recorded answers, and shows the
    /// results panel in place of the game. After a wrong answer in accuracy mode, int_QuestionInt
    /// is the failed question's index, so the question count passed is below the 5 of a full run.
    /// </summary>
    void postResult()
    {
        Debug.Log("game end and calculating score");

        object_ProgressBar.SetActive(false);
        gameObject.GetComponent<AudioSource>().enabled = false;
        
        GameResult sGameResult = new GameResult();

        // Passes the correct count, int_QuestionInt as the number of questions reached, and the
        // remaining timeBonus.
        sGameResult = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), playerCurrentDifficulty, userCorrectCount, int_QuestionInt, timeBonus, 60);

        print("gr.userScore : " + sGameResult.userScore);
        
        JsonResult_Seperator sJsonResult = new JsonResult_Seperator();
        JSON_Seperator_Badges sJsonBadge = new JSON_Seperator_Badges();
        sJsonBadge.accuracy = sGameResult.isAcquiredAccuracyBadge.ToString();
        sJsonBadge.speed = sGameResult.isAcquiredSpeedBadge.ToString();

        sJsonResult.score = sGameResult.userScore.ToString();
        sJsonResult.status = sGameResult.isPassed.ToString();
        sJsonResult.difficulty = sQuestions.data.status.difficulty;
        sJsonResult.badges = sJsonBadge;
        sJsonResult.answers = userAnswerArr;

        string toJSON = JsonConvert.SerializeObject(sJsonResult);
        
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;

        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), toJSON));

        panel_Results.SetActive(true);
        panel_GUI.gameObject.SetActive(false);
        panel_Game.gameObject.SetActive(false);

        // The results page also receives the high-score label text, which reads "Offline" when not
        // online.
        panel_Results.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(),sGameResult.userAccuracy,sGameResult.userScore,sGameResult.rank,sGameResult.isAcquiredSpeedBadge,sGameResult.isAcquiredAccuracyBadge,sGameResult.isPassed,playerCurrentDifficulty,gameTitle, rankNameArr, label_HighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
        
    }

    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    #region Editable Class Formats (Jsons)

    /// <summary>
    /// JSON shape of the question response. Newtonsoft maps keys onto these property names, and
    /// scalar values arrive as strings that are parsed where needed.
    /// </summary>
    public class JsonResponse_Seperator
    {
        public string status {get;set;}
        public ResponseData_Seperator data {get;set;}
    }

    public class ResponseData_Seperator
    {
        public ResponsePlanet_Seperator planet {get;set;}
        public ResponseStatus_Seperator status {get;set;}
        public ResponseCoinReward coin_rewards {get;set;}
        public List<ResponsePlanetTopScore_Seperator> planet_top_score { get; set; }
        public List<ResponseQuestions_Seperator> questions {get;set;}
    }

    public class ResponsePlanet_Seperator
    {
        public string id {get;set;}
        public string name {get;set;}
        public string description {get;set;}
        public string parameters {get;set;}
        public string question_count {get;set;}
        public ResponseBadges_Seperator badges {get;set;}
    }

    public class ResponseBadges_Seperator
    {
        public string speed {get;set;}
        public string accuracy {get;set;}
        
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    public class ResponseStatus_Seperator
    {
        public string star {get;set;}
        public string difficulty {get;set;}
        public string top_score {get;set;}
    }
    
    public class ResponsePlanetTopScore_Seperator
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public string score { get; set; }
    }

    /// <summary>
    /// Game_QuestionSetup reads question_param_1 as the passenger count and question_param_2 as the
    /// carriage count.
    /// </summary>
    public class ResponseQuestions_Seperator
    {
        public string id {get;set;}
        public string question_param_1 {get;set;}
        public string question_param_2 {get;set;}
        public string answer {get;set;}
        public string difficulty {get;set;}
        public List<QuestionSubject_Seperator> subject {get;set;}
    }

    public class QuestionSubject_Seperator
    {
        public string subject_code {get;set;}
        public string name {get;set;}
        public string description {get;set;}
    }
    
    /// <summary>
    /// Body posted by postResult; score and status carry the calculated result as text.
    /// </summary>
    public class JsonResult_Seperator
    {
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSON_Seperator_Badges badges { get; set; }
        public List<Answer_Seperator> answers { get; set; }
    }

    public class JSON_Seperator_Badges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }
    
    /// <summary>
    /// One answered question; correct is "1" or "0".
    /// </summary>
    public class Answer_Seperator
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        public string correct { get; set; } 
    }

    #endregion
}
