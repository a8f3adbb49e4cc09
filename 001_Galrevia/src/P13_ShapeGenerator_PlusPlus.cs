/*
 * Runs one round of a fraction game on a planet. It fetches the question set from the server and
 * copies the current question's fields into per-shape arrays. It then spawns shapes with a
 * computed number of visible sides at fixed spawn points and fills the fraction labels. The knob
 * script drives each answer through submitAnswerData, DestroyAllShapes, DataAssignning,
 * StartGenerateShape and ShowQuestion, with currentQID selecting the question, and none of these
 * can run before ConvertedReturnGETJSON fills sQuestions. A tutorial mode walks through step
 * panels without recording answers, and endAnim scores the run, posts the result and opens the
 * result page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P13_ShapeGenerator_PlusPlus : MonoBehaviour
{
    /// <summary>
    /// Step panels shown one at a time by Tutorial_NextStep, indexed by int_TutorialInt.
    /// </summary>
    public List<GameObject> list_TutorialSteps143 = new List<GameObject>();
    int int_TutorialInt = 0;
    /// <summary>
    /// True while in the tutorial; it stops answer recording, question advancing and the time
    /// countdown.
    /// </summary>
    public bool bool_TutorialBool = false;
    public GameObject panel_TutorialConfirm;

    public GameObject panelResultPage;
    public GameObject panelTutorial;
    public GameObject panelGUI;
    public GameObject panelStory;
    public GameObject panelGame;
    public GameObject progressBarPanel;
    public GameObject panelLoading;
    public GameObject PlayerScore;
    public GameObject WorldScore;
    public GameObject BGM;

    public string planetID = "13";
    public GameSetting.GameTypeID gameTypeID;
    public string gameTitle = "Diamond Scanner";
    public string[] rankNameArr;
    string playerCurrentDifficulty;
    public P13_KnobRotationScript_PlusPlus knobRotationScript;

    public int numOfQuestions = 5;
    public int currentQID = 0;
    /// <summary>
    /// Seconds left for the speed bonus; counted down in Update and passed to the result
    /// calculation in endAnim.
    /// </summary>
    private float timeBonus = 240.0f;
    public int userCorrectCount = 0;

    /// <summary>
    /// Parsed server response. It stays null until the GET callback runs, so any method reading
    /// questions must wait for it.
    /// </summary>
    private JsonResponseP143 sQuestions;


    public GameObject[] ShapePrefab;
    /// <summary>
    /// Indexed by shape code, not by spawn point: entry ShapeCode[s] gives the side count for the
    /// shape at spawn point s.
    /// </summary>
    public float[] TotalSidesForEachShape;

    //Data Values To Figure Out Amount Of Sides To Be Generated

    //For Upper Part (Active Sides) e.g 1/6
    public int[] Data_UpperValue_activeSidesForEachShape; // Parsed Value For Upper Part Of Fraction

    //For Lower Part (Active Sides) e.g 1/6
    public int[] Data_LowerValue_activeSidesForEachShape; // Parsed Value For Lower Part Of Fraction

    //These Are For Labels In The Game
    public string[] Q_UpperVal;
    public string[] Q_LowerVal;
    public GameObject[] UpperLabels;
    public GameObject[] LowerLabels;

    public int Difficulty = 1; //Mainly For Knowing The Player's Current Progress In The Game

    public int Answer;

    public int[] ShapeCode; //Represent The Type Of Shape To Be Generated In [0] to [3].

    /// <summary>
    /// Answer entry built in submitAnswerData and appended to userAnswerArr, which endAnim sends as
    /// the answers list.
    /// </summary>
    private AnswerP143 userAnswerP143 = new AnswerP143();
    private List<AnswerP143> userAnswerArr = new List<AnswerP143>();

    //SpawnPoints
    public GameObject[] SpawnPoints;
    public GameObject SpawnPointManager;

    public GameObject ShapeScaleManager;

    # region UI Elements

    public GameObject FeedBackAnimation;

    public Sprite CorrectSprite;
    public Sprite WrongSprite;

    //Story Cards
    public Sprite[] storyCardSpriteArray;
    #endregion
    
    [HideInInspector]
    public bool correct;


    //Stops Tut Anim, When Grabbed By Player
    public void StopTutAnim()
    {
        panelTutorial.SetActive(false);
        StartCoroutine(GenerateShapeDelay());   
    }

    IEnumerator GenerateShapeDelay()
    {
        yield return new WaitForSeconds(0.3f);
        StartGenerateShape();
    }

    public void EnableTutAnim()
    {   
        panelTutorial.SetActive(true);
    }

    public void DisableStoryCard()
    {
        panelStory.SetActive(false);
    }

    //Spawn Shapes In Random Location Around Spawn Area
    void SpawnShapes(int mSpawnPts, int shapetype, int NumberOfActiveSides)
    {
        // Each shape is placed at its spawn point and parented under ShapeScaleManager, so later
        // changes to that object's transform carry over to the shape.
        GameObject temp = Instantiate(ShapePrefab[shapetype], SpawnPoints[mSpawnPts].transform.position, Quaternion.identity);

        temp.transform.parent = ShapeScaleManager.transform;

        if (Difficulty != 5)
        {
            //Parent Child Activation of Sides (Not For Hard: Already Pre-Generated)
            for (int i = 1; i < NumberOfActiveSides + 1; i++)
            {
                temp.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (Difficulty == 5)
        {
            // At difficulty 5 the count is taken from the end instead: with 7 children and 2
            // active sides, i runs from 1 to 4, switching on children 1 to 4.
            for (int i = 1; i < temp.transform.childCount - NumberOfActiveSides; i++)
            {
                temp.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    //For Destroying Shapes When Answer Submitted
    public void DestroyAllShapes()
    {
        // FindGameObjectsWithTag returns only active objects, so inactive objects tagged One are
        // left in place.
        GameObject[] temp = GameObject.FindGameObjectsWithTag("One");
        for (int i = 0; i < temp.Length; i++)
        {
            Destroy(temp[i]);
        }
    }


    //For Displaying Labels In Game
    public void ShowQuestion()
    {
        //Set Display Upper Labels
        for (int i = 0; i < UpperLabels.Length; i++)
        {
            // Labels and Q_ arrays pair by index with the spawn points, so label i shows the
            // fraction for shape i.
            UpperLabels[i].GetComponent<UILabel>().text = Q_UpperVal[i];
        }

        //Set Display Lower Labels
        for (int i = 0; i < UpperLabels.Length; i++)
        {
            LowerLabels[i].GetComponent<UILabel>().text = Q_LowerVal[i];
        }
    }


    //Generate Shapes
    public void StartGenerateShape()
    {
        //Based On Data About to be generated , Will Generate The Amount Of Objects And Objects Shape Based On It...
        for (int s = 0; s < SpawnPoints.Length; s++)
        {
            // Side count = lower / (upper / total sides). Both divisions are done in floating
            // point because TotalSidesForEachShape is float. For example, upper 3, lower 2 and a
            // 6-sided shape give 3 / 6 = 0.5, then 2 / 0.5 = 4, so 4 sides are switched on; the
            // int cast drops any fractional part.
            float number = ((Data_LowerValue_activeSidesForEachShape[s]) / (Data_UpperValue_activeSidesForEachShape[s] / TotalSidesForEachShape[ShapeCode[s]]));
            SpawnShapes(s, ShapeCode[s], ((int)(number)));

            if (s != (SpawnPoints.Length - 1))
            {
                continue;
            }
            break;
        }
    }

    //For Assigning Values To Data Variables (Based On JSON Question ID)
    public void DataAssignning()
    {
        Debug.Log("IN DATA FUNC");
        // int.Parse throws on text that is not a whole number, so every numeric field of the
        // question must be present and numeric.
        Difficulty = int.Parse(sQuestions.data.questions[currentQID].difficulty);
        Answer = int.Parse(sQuestions.data.questions[currentQID].answer);

        //Setting the fractions e.g 1 / 2
        //Sub 1 (Setting vals for upper numbers)
        Data_UpperValue_activeSidesForEachShape[0] = int.Parse(sQuestions.data.questions[currentQID].c1au);
        Data_UpperValue_activeSidesForEachShape[1] = int.Parse(sQuestions.data.questions[currentQID].c2au);
        Data_UpperValue_activeSidesForEachShape[2] = int.Parse(sQuestions.data.questions[currentQID].c3au);
        Data_UpperValue_activeSidesForEachShape[3] = int.Parse(sQuestions.data.questions[currentQID].c4au);

        //Sub 2 (Setting vals for lower numbers)
        Data_LowerValue_activeSidesForEachShape[0] = int.Parse(sQuestions.data.questions[currentQID].c1ad);
        Data_LowerValue_activeSidesForEachShape[1] = int.Parse(sQuestions.data.questions[currentQID].c2ad);
        Data_LowerValue_activeSidesForEachShape[2] = int.Parse(sQuestions.data.questions[currentQID].c3ad);
        Data_LowerValue_activeSidesForEachShape[3] = int.Parse(sQuestions.data.questions[currentQID].c4ad);

        //Set Upper Q Labels Val
        Q_UpperVal[0] = sQuestions.data.questions[currentQID].c1u;
        Q_UpperVal[1] = sQuestions.data.questions[currentQID].c2u;
        Q_UpperVal[2] = sQuestions.data.questions[currentQID].c3u;
        Q_UpperVal[3] = sQuestions.data.questions[currentQID].c4u;

        //Set Lower Q Labels Val
        Q_LowerVal[0] = sQuestions.data.questions[currentQID].c1d;
        Q_LowerVal[1] = sQuestions.data.questions[currentQID].c2d;
        Q_LowerVal[2] = sQuestions.data.questions[currentQID].c3d;
        Q_LowerVal[3] = sQuestions.data.questions[currentQID].c4d;

        //Setting Up The Shape Code
        ShapeCode[0] = int.Parse(sQuestions.data.questions[currentQID].c1);
        ShapeCode[1] = int.Parse(sQuestions.data.questions[currentQID].c2);
        ShapeCode[2] = int.Parse(sQuestions.data.questions[currentQID].c3);
        ShapeCode[3] = int.Parse(sQuestions.data.questions[currentQID].c4);
    }

    public void CallEndGame()
    {
        StartCoroutine(endAnim());
    }

    // Use this for initialization
    void Start()
    {
        // The request runs as a coroutine, so sQuestions is still unset when Start returns; the
        // rest of the setup happens in ConvertedReturnGETJSON.
        GETQuestion();
        // Read from local settings here and replaced by the server's value once the response
        // arrives.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
        FeedBackAnimation.SetActive(false);
        panelStory.SetActive(false);
        currentQID = 0;
        panelResultPage.SetActive(false);
        BGM.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown pauses while any overlay panel is shown or the tutorial runs.
        if (panelResultPage.activeSelf != true && FeedBackAnimation.activeSelf != true
            && panelLoading.activeSelf != true && panel_TutorialConfirm.activeSelf != true
            && panelStory.activeSelf != true && bool_TutorialBool != true)
        {
            timeBonus -= Time.deltaTime;
        }
    }

    public void submitAnswerData()
    {
        if (bool_TutorialBool == false)
        {
            // A fresh entry is made per answer, so entries already added to userAnswerArr are not
            // changed.
            userAnswerP143 = new AnswerP143();
            userAnswerP143.answer = knobRotationScript.TotalValue.ToString();
            userAnswerP143.question_id = sQuestions.data.questions[currentQID].id.ToString();
        }

        if (correct == true)
        {
            if (bool_TutorialBool == false)
            {
                userCorrectCount++;
                userAnswerP143.correct = "1";

                progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
            }
            else
            {
                // Tutorial trace: while step 0 is showing, int_TutorialInt is 1. A correct answer
                // raises it to 2, and Tutorial_NextStep then shows step 2 and leaves the index at
                // 3.
                int_TutorialInt++;
                Tutorial_NextStep();
            }
        }
        else
        {
            if (bool_TutorialBool == false)
            {
                userAnswerP143.correct = "0";

                progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
            }
            else
            {
                // A wrong answer shows step 1: Tutorial_NextStep shows it and raises the index to
                // 2, then the next line brings it back to 1, so repeated wrong answers stay on
                // step 1.
                Tutorial_NextStep();
                int_TutorialInt--;
            }
        }

        if (bool_TutorialBool == false)
        {
            userAnswerArr.Add(userAnswerP143);
        }
        else
        {
            // Puts the question index back to 0 after 2.6 seconds.
            StartCoroutine(DelayedQuestionIntReset());
        }
        // Each correct answer adds 1000 shown points; tutorial answers do not raise
        // userCorrectCount.
        PlayerScore.GetComponent<UILabel>().text = (1000 * userCorrectCount).ToString();
    }

    //Get Questions
    public void GETQuestion()
    {
        ServerRequest SR = new ServerRequest();
        // The handler runs when the request finishes, and all question-dependent setup waits for
        // it.
        SR.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        // The selected difficulty comes from player preferences, with the text NULL passed when
        // none is stored.
        StartCoroutine(SR.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);

        // Newtonsoft matches JSON keys to the property names of the classes below, so those
        // classes define the expected response shape.
        sQuestions = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponseP143>(jsonStr);

        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline() == true)
        {
            // When online and the top score list is empty, the world score label keeps its
            // previous text.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                WorldScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            WorldScore.GetComponent<UILabel>().text = "Offline";
        }

        panelLoading.SetActive(false);
        // currentQID is 0 here, so the first question is loaded, and its own difficulty then
        // replaces the stored planet difficulty.
        DataAssignning();
        GameSetting.SetPlanetDiff(planetID, Difficulty.ToString());
        // Shapes are not spawned yet; they appear when the player picks tutorial or game on this
        // panel, or through StopTutAnim.
        panel_TutorialConfirm.SetActive(true);
        ShowQuestion();

        PlayerScore.GetComponent<UILabel>().text = "0";
    }

    IEnumerator endAnim()
    {
        BGM.GetComponent<AudioSource>().Stop();
        // The server's difficulty at load time, not the per-question value stored locally, is what
        // gets scored and reported.
        string currentDiff = sQuestions.data.status.difficulty.ToString();
        yield return new WaitForSeconds(0.3f);

        Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();

        // The score is computed from the correct count, the question count and the remaining
        // timeBonus.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), currentDiff, userCorrectCount, numOfQuestions, timeBonus, 60);

        print("gr.userScore : " + gr.userScore);

        JsonResultP143 jr = new JsonResultP143();
        JSONP143Badges badges = new JSONP143Badges();

        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();

        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArr;

        string serializedResult = Newtonsoft.Json.JsonConvert.SerializeObject(jr);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        // The post runs alongside the rest of this coroutine, and its callback only logs the
        // reply.
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

        panelResultPage.SetActive(true);
        yield return new WaitForSeconds(0.3f);

        panelGame.SetActive(false);
        panelGUI.SetActive(false);

        // The world score is read back from the label, so it is the server top score or Offline.
        panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy,
            gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, currentDiff, gameTitle, rankNameArr,
            WorldScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }

    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    #region Tutorial
    public void Panel_ToTutorial()
    {
        panel_TutorialConfirm.SetActive(false);
        // Tutorial and game entry both build the current question; they differ only in the
        // tutorial flag and the first step panel.
        bool_TutorialBool = true;
        StartGenerateShape();
        ShowQuestion();
        Tutorial_NextStep();
    }

    public void Panel_ToGame()
    {
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = false;
        StartGenerateShape();
        ShowQuestion();
    }

    IEnumerator DelayedQuestionIntReset()
    {
        yield return new WaitForSeconds(2.6f);
        currentQID = 0;
    }

    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);
        foreach (GameObject obj in list_TutorialSteps143)
        {
            obj.SetActive(false);
        }

        // Past the last step the tutorial ends and the index returns to 0.
        if (int_TutorialInt < list_TutorialSteps143.Count)
        {
            list_TutorialSteps143[int_TutorialInt].SetActive(true);
        }
        else
            bool_TutorialBool = false;

        // While the tutorial runs, the index is left one past the step now shown; for example,
        // showing step 0 leaves it at 1.
        if (bool_TutorialBool)
        {
            int_TutorialInt++;
        }
        else
        {
            int_TutorialInt = 0;
        }
    }
    #endregion
}

#region Json
public class JsonResponseP143
{
    /// <summary>
    /// Property names mirror the server's JSON keys; numeric question fields arrive as strings and
    /// are parsed in DataAssignning.
    /// </summary>
    public string status { get; set; }
    public ResponseDataP143 data { get; set; }
}

public class ResponseDataP143
{
    public ResponsePlanetP143 planet { get; set; }
    public ResponseStatusP143 status { get; set; }
    public ResponseCoinReward coin_rewards { get; set; }
    public List<ResponsePlanetTopScoreP143> planet_top_score { get; set; }
    public List<ResponseQuestionsP143> questions { get; set; }
}

public class ResponsePlanetP143
{
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string question_count { get; set; }
    public ResponseBadgesP143 badges { get; set; }
}

public class ResponseBadgesP143
{
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusP143
{
    public int star { get; set; }
    public int difficulty { get; set; }
    public int top_score { get; set; }
}

public class ResponsePlanetTopScoreP143
{
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public int score { get; set; }
}

/// <summary>
/// Fields c1 to c4 describe the four shapes. Each shape has a shape code, upper and lower label
/// text, and upper and lower values for the side count.
/// </summary>
public class ResponseQuestionsP143
{
    public string id { get; set; }
    public string answer { get; set; }
    public string c1 { get; set; }
    public string c1u { get; set; }
    public string c1d { get; set; }
    public string c1au { get; set; }
    public string c1ad { get; set; }

    public string c2 { get; set; }
    public string c2u { get; set; }
    public string c2d { get; set; }
    public string c2au { get; set; }
    public string c2ad { get; set; }

    public string c3 { get; set; }
    public string c3u { get; set; }
    public string c3d { get; set; }
    public string c3au { get; set; }
    public string c3ad { get; set; }

    public string c4 { get; set; }
    public string c4u { get; set; }
    public string c4d { get; set; }
    public string c4au { get; set; }
    public string c4ad { get; set; }

    public string difficulty { get; set; }
    public List<QuestionSubjectP143> subject { get; set; }
}

public class QuestionSubjectP143
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}

/// <summary>
/// Result body that endAnim serialises and posts.
/// </summary>
public class JsonResultP143
{
    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }
    public JSONP143Badges badges { get; set; }
    public List<AnswerP143> answers { get; set; }
}

public class JSONP143Badges
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}

public class AnswerP143
{
    public string question_id { get; set; }
    public string answer { get; set; }
    public string correct { get; set; }
}
#endregion
