using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knob spinning challenge: counts knob steps after a 3-2-1 countdown until the signed total
/// reaches endCountCondition in either direction, then reports elapsed time and spin rate.
/// </summary>
public class GameManager_KnobTest : GameManager_ZapZapMath {



    /* General Game Values */

    /* List of classes along with instantiated object from respective classes.*/



    /// <summary>
    /// Example questions the question builder class will use to extend from GameManager_ZapZapMath.ResponseQuestion.
    /// </summary>
    public class ResponseQuestion_Example : ResponseQuestion { }
    /// <summary>
    /// Example questions data the question builder class will use to extend from GameManager_ZapZapMath.ResponseData.
    /// </summary>
    public class ResponseData_Example : ResponseData { public List<ResponseQuestion_Example> questions { get; set; } }
    /// <summary>
    /// Example JSON response data the question builder class will use to extend from GameManager_ZapZapMath.JsonResponse.
    /// </summary>
    public class JsonResponse_Example : JsonResponse
    {
        public ResponseData_Example data { get; set; }
    }
    //----------------





    /* "Quick Note"s explain what variables and functions to disuse for the purposes of question building and assigning values from JSON encoded files. */

    /* Quick Note: Declare JSON class in game manager for use in parsing questions. */
    JsonResponse_Example questionData;
    //----------------

    /* Quick Note:
     * Declare GameObjects that will be used in the game.
     */
    public AnswerManipulation_KnobRotation objectKnob;
    //----------------

    /* Quick Note: Declare UILabels that will automatically assign the JSON value to its text value. */
    public UILabel labelCurrentAnswer;
    public UILabel labelCurrentTime;
    

    public UILabel labelSpinRate;

    /// <summary>
    /// Spin target in knob steps; the loop ends when the signed total reaches this value or its
    /// negative, so either direction finishes the game.
    /// </summary>
    public int endCountCondition = 200;

    public string stringCountReady = "3!";
    public string stringCountSet = "2!";
    public string stringCountGo = "1!";
    public Color colorAlertCountReady = Color.red;
    public Color colorAlertCountSet = Color.yellow;
    public Color colorAlertCountGo = Color.green;
    public Color colorAlertTimerRun = Color.white;
    public Color colorAlertTimerEnd = Color.cyan;
    private float timer = 0f;


    /* Quick Note: Sound effects */
    public AudioClip clipCountdown;
    public AudioClip clipCountend;
    public AudioClip clipAnswerChange;
    public AudioClip clipGameEnd;

    //----------------




    /* "Required"s are functions or values to assign/disuse for the game manager to use along side with the question builder. */


    /// <summary>
    /// Required Function: Disusable function for the question builder child class. The declared data variable of the Example Json Response class will be the 
    /// assigned value of the questionData, which is also inherited from the GameManager_ZapZapMath class as Json Response.
    /// </summary>
    /// <param name="jsonString">JSON string used for deserialization.</param>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Overwrites any earlier parsed data; GetCurrentQuestion reads from this field.
        questionData = JsonConvert.DeserializeObject<JsonResponse_Example>(jsonString);
    }

    /// <summary>
    /// Required Function: Disusable function for the question builder child class. The declared return value must be within the declaration area to be exact in terms of
    /// to compensate for (Example) JsonResponse
    /// </summary>
    /// <returns>Returns the data declared in questionData.</returns>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Required Function: Disusable function for the question builder child class. Assign what the current question is in the referenced data.
    /// </summary>
    /// <returns>Returns the respective question in the referenced class data.</returns>
    protected ResponseQuestion_Example GetCurrentQuestion()
    {
        // Outside TUTORIAL with real data, the question is indexed from the parsed list, so
        // questionData must already be deserialized and the index in range. Otherwise a fixed
        // placeholder question is returned.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL && !useDummyData) {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else {
            return
                new ResponseQuestion_Example
                {
                    id = "0",
                    difficulty = "1",
                    question = "1 + 0",
                    answer = "1"
                }
                ;
        }
    }



    /* "OnCertainEvent" functions describes what to operate when at a certain time within the game. */
    protected override void OnStart()
    {
        labelCurrentTime.text = string.Empty;
    }
    protected override void SetUpGame()
    {
    }
    protected override void OnJsonDataDeserialized()
    {
    }
    protected override void OnGameStarted()
    {
    }
    protected override void OnGameEnded()
    {
    }



    /* "Initialize"s are functions to start/re-start an innate function to begin with, e.g. to initialize a game tutorial, to initialize a question. */
    protected override void InitializeQuestion()
    {
    }



    /* "ProceedTo"s are functions relevant to completing a section of the game and planning to advance to the next section while running additional functions for said section. */

    protected override void ProceedToGameTutorial()
    {
        // The tutorial starts the same loop as normal play, so entering both paths would run two
        // loops updating the same labels and timer.
        StartCoroutine(EternalLoop());
    }
    /// <summary>
    /// Function that starts the knob game after the tutorial transcript.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        StartCoroutine(EternalLoop());
    }



    /* "On"s are functions when something is being triggered. */
    protected override void OnAnswerSubmitted()
    {

    }



    /* "Run"s are whichever functions participate on a specific matter. */

    protected override void RunSubmittingAnswer()
    {
    }
    protected override void RunSubmittingAnswerForTutorial()
    {
    }

    protected override void RunNextQuestionAnimation()
    {
    }
    protected override void GenerateDummyQuestions()
    {
    }



    /* Coroutines that disuse certain values or call for certain things while having a timer checker. */

    IEnumerator EternalLoop()
    {
        // currentAnswer is the signed step total; knobValueLast holds the previous knob reading so
        // each frame only adds the change since then.
        int                 currentAnswer           = 0 ;
        int                 knobValueCurrent        = 0 ;
        int                 knobValueLast           = 0 ;

        // Short pause before the countdown begins.
        yield return new WaitForSeconds(0.5f);

        /**
         * Count down   3 (start)
         * 
         */

        labelCurrentTime.text = stringCountReady;
        labelCurrentTime.color = colorAlertCountReady;
        labelCurrentTime.GetComponent <UITweener> ( ). PlayForward ( ) ;
        GetSoundManager ( ). PlaySoundEffect ( clipCountdown) ;

        yield return new WaitForSeconds(1f);

        /**
        * Count Set 2 (1 sec)
        * 
        */
        labelCurrentTime.text = stringCountSet ;
        labelCurrentTime.color = colorAlertCountSet ;
        // Rewinding the tween before replaying lets each countdown step animate again from the
        // start.
        labelCurrentTime.GetComponent <UITweener> ( ) . ResetToBeginning ( ) ;
        labelCurrentTime.GetComponent <UITweener> ( ). PlayForward ( ) ;
        GetSoundManager ( ) . PlaySoundEffect ( clipCountdown ) ;

        yield return new WaitForSeconds(1f);

        /**
        * Count Go 1 (2 sec)
        * 
        */
        labelCurrentTime.text = stringCountGo ;
        labelCurrentTime.color = colorAlertCountGo ;
        labelCurrentTime.GetComponent <UITweener> ( ) . ResetToBeginning ( );
        labelCurrentTime.GetComponent <UITweener> ( ). PlayForward ( ) ;
        GetSoundManager ( ). PlaySoundEffect ( clipCountdown ) ;

        yield return new WaitForSeconds(1f);
    
        /** 
        * Begin the game and start the timer (3.0 sec)
        *
        */
        labelCurrentTime.text = "0.0 sec";
        labelCurrentTime.color = colorAlertTimerRun;
        GetSoundManager ( ). PlaySoundEffect ( clipCountend ) ;
        GetSoundManager ( ). PlayBackgroundMusic ( backgroundMusicClip ) ;



        // Runs once per frame until the target is reached; timer only advances inside this loop,
        // so the countdown is not counted.
        while (true) {

            knobValueCurrent = objectKnob.GetCurrentValue( );



            // The change sound plays whenever the reading differs from the last one, before the
            // value is read again below.
            if ( knobValueLast != knobValueCurrent ) {
                GetSoundManager ( ). PlaySoundEffect ( clipAnswerChange ) ;
            }

            knobValueCurrent = objectKnob.GetCurrentValue( );

            if(knobValueLast != knobValueCurrent) {
                Debug.Log("Knob Value: " + knobValueLast.ToString() + " > " + knobValueCurrent.ToString());
                // Knob readings wrap around, taken here as eight positions. A jump of 5 or more is
                // treated as crossing the wrap point, so the direction is flipped. For example, 7
                // to 0 gives 0-7 = -7, and -7 + 8 = 1 step forward, not 7 back. Turning the knob
                // raises the reading and lowers the total, so the total's sign follows the
                // direction of rotation.
                if(Mathf.Abs(knobValueCurrent - knobValueLast) < 5) {
                    currentAnswer -= (knobValueCurrent - knobValueLast);
                }
                else {
                    if(knobValueLast < knobValueCurrent) {
                        currentAnswer -= (knobValueCurrent - knobValueLast) - 8;
                    }
                    else {
                        currentAnswer -= (knobValueCurrent - knobValueLast) + 8;
                    }
                }
                


                // Updated only on change, so the next difference is measured from the last
                // accepted reading.
                knobValueLast = knobValueCurrent;

            }

            // The label shows the magnitude only, so both turning directions count up on screen.
            labelCurrentAnswer.text = (Mathf.Abs(currentAnswer)).ToString();

            if (currentAnswer >= endCountCondition || currentAnswer <= -endCountCondition) {
                break;
            }
            // Time.deltaTime is added each frame; the label shows two decimals.
            timer += Time.deltaTime;
            labelCurrentTime.text = ( timer ). ToString ( "f2" ) + " sec" ;
            yield return null;
        }
        /**
         * Game has ended at this point
         */
        labelCurrentTime.color = colorAlertTimerEnd;
        GetSoundManager ( ). PlaySoundEffect ( clipGameEnd ) ;

        labelCurrentTime.GetComponent<UITweener>().ResetToBeginning();
        labelCurrentTime.GetComponent<UITweener>().PlayForward();

        GetSoundManager ( ) . StopBackgroundMusic ( );





        // 7.5 = 60 / 8 turns each step-per-second into revolutions per minute, assuming 8 steps
        // per turn. For example, 200 steps in 20 s gives 7.5 × 200 / 20 = 75 RPM. If no frame ran,
        // timer would be zero.
        labelSpinRate.text = Mathf.Abs(7.5f * currentAnswer / timer).ToString("f2") + " RPM"; 



        // Keeps the coroutine alive after the game ends without doing anything more.
        while(true) {
            yield return null;
        }
    }

}
