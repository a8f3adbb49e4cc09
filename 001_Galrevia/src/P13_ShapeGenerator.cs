/*
 * Runs the shape-counting game. On Start it requests questions from the server, and the callback
 * deserializes them, fills the per-slot arrays, and offers a choice between tutorial and game.
 * Each question spawns a shape for each spawn point with a computed number of active sides, and
 * labels each slot with upper and lower values. The slot marked "?" supplies the expected Answer.
 * The dial script drives the per-question loop through submitAnswerData, DestroyAllShapes,
 * DataAssignning, StartGenerateShape and ShowQuestion. CallEndGame computes the result, posts it,
 * and shows the result page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class P13_ShapeGenerator : MonoBehaviour
{

    /// <summary>
    /// Index of the next tutorial step to show; Tutorial_NextStep advances it and resets it to 0
    /// when the tutorial ends.
    /// </summary>
    int int_TutorialInt = 0;
    /// <summary>
    /// While true, answers are not recorded, the time bonus does not count down, and the dial
    /// script does not advance currentQID.
    /// </summary>
    public bool bool_TutorialBool = false;
    public List<GameObject> list_TutorialSteps128 = new List<GameObject>();//enable each step of the tutorial
    public GameObject panel_TutorialConfirm;//tutorial Ad panel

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

    public int numOfQuestions = 5;
    public string planetID;
    public GameSetting.GameTypeID gameTypeID;
    public string gameTitle = "Diamond Scanner";
    public string[] rankNameArr;
    string playerCurrentDifficulty;

    public int currentQID;
    /// <summary>
    /// Counts down only while the game itself is on screen and is passed to the result calculation;
    /// it can go below zero.
    /// </summary>
    float timeBonus = 240.0f;//additional bonus time for complete the game

    public P13_KnobRotationScript knobRotationScript;

    public int userCorrectCount; //player correct marks
    
    /// <summary>
    /// Replaced with a new object for each real answer before it is filled and added to
    /// userAnswerArr.
    /// </summary>
    AnswerP128 userAnswerP128 = new AnswerP128();
    List<AnswerP128> userAnswerArr = new List<AnswerP128>();

    JsonResponseP128 sQuestions;
    
    //Shapes Here
    public GameObject[] ShapePrefab;
    /// <summary>
    /// Indexed by shape code rather than by slot, giving the full side count of each shape prefab.
    /// </summary>
    public float[] TotalSidesForEachShape;

    //Values from Masterdata
    public int[] Data_UpperValue_activeSidesForEachShape;
    public int[] Data_LowerValue_activeSidesForEachShape;
    public string[] Q_UpperVal;
    public string[] Q_LowerVal;
    public GameObject[] UpperLabels;
    public GameObject[] LowerLabels;
    /// <summary>
    /// Set by ShowQuestion; when several slots hold "?", the last one checked wins, with lower
    /// slots checked after upper ones.
    /// </summary>
    public int Answer = 0;

    public int[] ShapeCode;

    public GameObject[] SpawnPoints;
    public GameObject SpawnPointManager;
    public GameObject ShapeScaleManager;

    public GameObject FeedBackAnimation;
    public Sprite CorrectSprite;
    public Sprite WrongSprite;

    public Sprite[] storyCardSpriteArray;

    [HideInInspector]
    public bool correct;

    public int Difficulty = 1;
    // Start is called before the first frame update
    void Start()
    {
        panel_TutorialConfirm.SetActive(false);
        // The request runs as a coroutine, so the question data is only available once
        // ConvertedReturnGETJSON runs.
        GETQuestion();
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

        // The time bonus drains only when no result, feedback, loading, tutorial-choice or story
        // panel is showing and the tutorial is off.
        if (!panelResultPage.activeSelf && !FeedBackAnimation.activeSelf && !panelLoading.activeSelf && !panel_TutorialConfirm.activeSelf
            && !panelStory.activeSelf && !bool_TutorialBool)
        {
            timeBonus -= Time.deltaTime;
        }
    }

    public void StopTutAnim()
    {
        panelTutorial.SetActive(false);
        // Spawning waits 0.3 seconds after the tutorial panel is hidden.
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

    void SpawnShapes( int mSpawnPts, int shapetype,int NumberOfActiveSides   )
    {
        GameObject ReferenceShape = Instantiate(ShapePrefab[shapetype], SpawnPoints[mSpawnPts].transform.position, Quaternion.identity);
        // Spawned shapes are parented under the scale manager so they follow its transform.
        ReferenceShape.transform.parent = ShapeScaleManager.transform;

        // At difficulty 5, children 1 up to childCount-N-1 are enabled. Example: 7 children and N
        // = 2 enable children 1 to 4. At other difficulties, children 1 to N are enabled. Child 0
        // is never switched on here.
        if ( Difficulty == 5 )
        {
            for (int i = 1; i < ReferenceShape.transform.childCount-NumberOfActiveSides; i++)
            {
                ReferenceShape.transform.GetChild(i).gameObject.SetActive(true);

            }
        }
        else if ( Difficulty != 5 )
        {
            for (int i = 1; i < NumberOfActiveSides+1; i++)
            {
                ReferenceShape.transform.GetChild(i).gameObject.SetActive(true);

            }
        }




       
    }

    public void DestroyAllShapes()
    {
        // Removes every object tagged "One" in the scene, whatever created it.
        GameObject[] GameObjectArray = GameObject.FindGameObjectsWithTag("One");

        for (int i = 0; i < GameObjectArray.Length; i++)
        {
            Destroy(GameObjectArray[i]);

        }

        
    }

    public void ShowQuestion()
    {
        // A "?" label marks the hidden value, and Answer takes the numeric value of the same slot.
        // The lower loop is bounded by UpperLabels.Length, so both label arrays must have the same
        // length.
        for (int i = 0; i < UpperLabels.Length; i++)
        {
            UpperLabels[i].GetComponent<UILabel>().text = Q_UpperVal[i];
            if ( Q_UpperVal[i] == "?" )
            {
                Answer = Data_UpperValue_activeSidesForEachShape[i];
            }
        }
        for (int i = 0; i < UpperLabels.Length; i++)
        {
            LowerLabels[i].GetComponent<UILabel>().text = Q_LowerVal[i];
            if (Q_LowerVal[i] == "?")
            {
                Answer = Data_LowerValue_activeSidesForEachShape[i];
            }
        }
    }

    public void StartGenerateShape()
    {
        for (int i = 0; i<SpawnPoints.Length; i++)
        {
            // Active sides = lower / (upper / total sides), truncated to int below. Example: upper
            // 4, lower 2, total 8 gives 2 / 0.5 = 4. Upper 3, lower 1, total 8 gives 2.67, which
            // becomes 2.
            float ActiveSides = ( Data_LowerValue_activeSidesForEachShape[i] / ( Data_UpperValue_activeSidesForEachShape[i] / TotalSidesForEachShape[ShapeCode[i]]));

            SpawnShapes(i, ShapeCode[i], (int)ActiveSides);

            if ( i == SpawnPoints.Length-1)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Copies the four slots of the question at currentQID into the parallel arrays, which must
    /// hold at least four entries. int.Parse throws if a numeric field is not a whole number.
    /// </summary>
    public void DataAssignning()
    {
        Debug.Log("IN DATA FUNC");
        Difficulty = sQuestions.data.questions[currentQID].difficulty;
        Data_UpperValue_activeSidesForEachShape[0] = int.Parse(sQuestions.data.questions[currentQID].c1au);
        Data_UpperValue_activeSidesForEachShape[1] = int.Parse(sQuestions.data.questions[currentQID].c2au);
        Data_UpperValue_activeSidesForEachShape[2] = int.Parse(sQuestions.data.questions[currentQID].c3au);
        Data_UpperValue_activeSidesForEachShape[3] = int.Parse(sQuestions.data.questions[currentQID].c4au);

        Data_LowerValue_activeSidesForEachShape[0] = int.Parse(sQuestions.data.questions[currentQID].c1ad);
        Data_LowerValue_activeSidesForEachShape[1] = int.Parse(sQuestions.data.questions[currentQID].c2ad);
        Data_LowerValue_activeSidesForEachShape[2] = int.Parse(sQuestions.data.questions[currentQID].c3ad);
        Data_LowerValue_activeSidesForEachShape[3] = int.Parse(sQuestions.data.questions[currentQID].c4ad);

        Q_UpperVal[0] = sQuestions.data.questions[currentQID].c1u;
        Q_UpperVal[1] = sQuestions.data.questions[currentQID].c2u;
        Q_UpperVal[2] = sQuestions.data.questions[currentQID].c3u;
        Q_UpperVal[3] = sQuestions.data.questions[currentQID].c4u;

        Q_LowerVal[0] = sQuestions.data.questions[currentQID].c1d;
        Q_LowerVal[1] = sQuestions.data.questions[currentQID].c2d;
        Q_LowerVal[2] = sQuestions.data.questions[currentQID].c3d;
        Q_LowerVal[3] = sQuestions.data.questions[currentQID].c4d;

        ShapeCode[0] = int.Parse(sQuestions.data.questions[currentQID].c1);
        ShapeCode[1] = int.Parse(sQuestions.data.questions[currentQID].c2);
        ShapeCode[2] = int.Parse(sQuestions.data.questions[currentQID].c3);
        ShapeCode[3] = int.Parse(sQuestions.data.questions[currentQID].c4);
    }

	public void submitAnswerData()
	{
        // In the tutorial no answer record is created, and only the tutorial step sequence
        // changes.
        if (bool_TutorialBool == false)
        {
            userAnswerP128 = new AnswerP128();
            userAnswerP128.answer = knobRotationScript.TotalValue.ToString();
            userAnswerP128.question_id = sQuestions.data.questions[currentQID].id.ToString();
        }

        if (correct)
        {
            if ( bool_TutorialBool == false)
            {
                userCorrectCount++;
                userAnswerP128.correct = "1";
                progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
            }
            else
            {
                // Trace from the tutorial start, where the counter is 1 after step 0: a correct
                // answer raises it to 2 and shows step 2. A wrong answer shows step 1, and the
                // decrement after Tutorial_NextStep puts the counter back to 1, so each wrong
                // answer shows step 1 again.
                int_TutorialInt++;
                Tutorial_NextStep();
            }


        }
        else
        {
            if (bool_TutorialBool == false)
            {
                userAnswerP128.correct = "0";
                progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
            }
            else
            {
                Tutorial_NextStep();
                int_TutorialInt--;
            }


        }

        if (bool_TutorialBool == false)
        {
            userAnswerArr.Add(userAnswerP128);
        }

        // The displayed score is 1000 per correct answer.
        PlayerScore.GetComponent<UILabel>().text = (1000 * userCorrectCount).ToString();
    }

        public void GETQuestion()
        {
            ServerRequest myServerRequest = new ServerRequest();
            myServerRequest.Callback_GET += ConvertedReturnGETJSON;
            // The difficulty comes from PlayerPrefs, with the literal "NULL" sent when none is
            // stored.
            StartCoroutine(myServerRequest.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
        }

        void ConvertedReturnGETJSON(string jsonStr)
        {
            print("jsonStr : " + jsonStr);
            sQuestions = JsonConvert.DeserializeObject<JsonResponseP128>(jsonStr);
            // The server's difficulty is stored first and then overwritten below by the first
            // question's own difficulty.
            playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
            GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);


            // Get World Score /top score:
            if (GameSetting.isOnline())
            {               
                // Only the first entry of the top-score list is used; an empty list leaves the
                // world score label unchanged.
                if (sQuestions.data.planet_top_score.Count != 0)
                {
                    WorldScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                    panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
                }
            }
            else
                WorldScore.GetComponent<UILabel>().text = "Offline";

            panelLoading.SetActive(false);

            // Loads question currentQID so the labels are ready behind the tutorial-choice panel,
            // whose buttons call Panel_ToTutorial or Panel_ToGame.
            DataAssignning();
            GameSetting.SetPlanetDiff(planetID, Difficulty.ToString());
            panel_TutorialConfirm.SetActive(true);
        ShowQuestion();

        PlayerScore.GetComponent<UILabel>().text = "0";
    }

        public void CallEndGame()
        {
            StartCoroutine(endAnim());
        }

        /// <summary>
        /// Stops the music, waits 0.3 seconds, builds the result from the correct count and the
        /// remaining time bonus, posts it, and shows the result page. It hides the game and GUI
        /// panels 0.3 seconds later.
        /// </summary>
        IEnumerator endAnim()
        {
            BGM.GetComponent<AudioSource>().Stop();

            string currentDiff = sQuestions.data.status.difficulty.ToString();

            yield return new WaitForSeconds(0.3f);

            Debug.Log("game end and calculating score");
            GameResult gr = new GameResult();
            // The 60 passed in is handed on to GameUtilZap.calculateGameResult unchanged; its
            // meaning is set there.
            gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), currentDiff, userCorrectCount, numOfQuestions, timeBonus, 60);
            print("gr.userScore : " + gr.userScore);

            JsonResultP128 jr = new JsonResultP128();
            JSONP128Badges badges = new JSONP128Badges();
            badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
            badges.speed = gr.isAcquiredSpeedBadge.ToString();
            jr.score = gr.userScore.ToString();
            jr.status = gr.isPassed.ToString();
            jr.difficulty = sQuestions.data.status.difficulty.ToString();
            jr.badges = badges;
            jr.answers = userAnswerArr;

            string serializedResult = JsonConvert.SerializeObject(jr);

            ServerRequest sr = new ServerRequest();
            sr.Callback_POST += sr_PostCallBack;
            // The post reply is only printed; the result page is filled from the local calculation
            // regardless of the reply.
            StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

            panelResultPage.SetActive(true);


            yield return new WaitForSeconds(0.3f);

            panelGame.SetActive(false);
            panelGUI.SetActive(false);
            panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, currentDiff, gameTitle, rankNameArr, WorldScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
        }

        void sr_PostCallBack(string postResult)
        {
            print("postResult : " + postResult);
        }

    //TutorialAd
    public void Panel_ToTutorial()
    {
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = true;
        StartGenerateShape();
        ShowQuestion();
        Tutorial_NextStep();
    }

    public void Panel_ToGame()
    {
        panelLoading.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = false;
        StartGenerateShape();
        ShowQuestion();
    }

    /// <summary>
    /// Hides every step, then shows the step at the counter. Running past the last step ends the
    /// tutorial and resets the counter to 0; otherwise the counter moves to the following step.
    /// </summary>
    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);

        //disable all
        foreach (GameObject go in list_TutorialSteps128)
        {
            go.SetActive(false);
        }

        //enable next
        if (int_TutorialInt < list_TutorialSteps128.Count)
        {
            list_TutorialSteps128[int_TutorialInt].SetActive(true);
        }
        else
        {
            bool_TutorialBool = false;
        }

        //increment
        if (bool_TutorialBool)
        {
            int_TutorialInt++;
        }
        else
        {
            int_TutorialInt = 0;
        }
    }
}

/// <summary>
/// Shape of the question response, filled by JsonConvert.DeserializeObject in
/// ConvertedReturnGETJSON.
/// </summary>
public class JsonResponseP128
{
    public string status { get; set; }
    public ResponseDataP128 data { get; set; }
}

public class ResponseDataP128
{
    public ResponsePlanetP128 planet { get; set; }
    public ResponseStatusP128 status { get; set; }
    public ResponseCoinReward coin_rewards { get; set; }
    public List<ResponsePlanetTopScoreP128> planet_top_score { get; set; }
    public List<ResponseQuestionsP128> questions { get; set; }
}

public class ResponsePlanetP128
{
    public int id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public int question_count { get; set; }
    public ResponseBadgesP128 badges { get; set; }
}

public class ResponseBadgesP128
{
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusP128
{
    public int star { get; set; }
    public int difficulty { get; set; }
    public int top_score { get; set; }
}

public class ResponsePlanetTopScoreP128
{
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public int score { get; set; }
}

/// <summary>
/// Each of the four slots has a shape code (cN), upper and lower label texts (cNu, cNd) and upper
/// and lower numbers (cNau, cNad), all kept as strings and parsed in DataAssignning.
/// </summary>
public class ResponseQuestionsP128
{
    public int id { get; set; }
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
    public int difficulty { get; set; }
    public List<QuestionSubjectP128> subject { get; set; }
}

public class QuestionSubjectP128
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}

/// <summary>
/// The result payload serialized and posted by endAnim; its values are sent as strings.
/// </summary>
public class JsonResultP128
{
    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }
    public JSONP128Badges badges { get; set; }
    public List<AnswerP128> answers { get; set; }
}

public class JSONP128Badges
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}

public class AnswerP128
{
    public string question_id { get; set; }
    public string answer { get; set; }
    public string correct { get; set; }
}
