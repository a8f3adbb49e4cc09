/*
 * Runs one fishing round of a number-comparison quiz. Each question gives a number and a relation
 * (more than, less than or equal to), and the player holds the mouse button to lower a hook and
 * catch the fish whose number fits. InitializeQuestion resets the scene, draws one correct value
 * and several distinct wrong ones, sorts them onto 3, 4 or 5 fish by difficulty, and starts an
 * intro coroutine that enables input when it ends. FixedUpdate moves the hook and this object,
 * turns fish at the screen edges, and, when a hooked fish is back at the hook's resting point,
 * stores its number in answerchosen and calls SubmitAnswer. The submit coroutines grade that
 * number, play the win or escape sequence, record the answer and move on; tutorial mode uses a
 * fixed question and walks a list of step objects by index.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Fills in the overridable steps of GameManager_ZapZapMath for this game: JSON parsing, question
/// setup, submission and tutorial flow. Per-step input and movement run in FixedUpdate.
/// </summary>
public class GameManager_P279 : GameManager_ZapZapMath
{
    /// <summary>
    /// Parsed server payload. When dummy data is off, its data.questions list is indexed by
    /// GetCurrentQuestionIndex.
    /// </summary>
    private JsonResponse_P279 questionData;
    /// <summary>
    /// Filled only by GenerateDummyQuestions, and read in place of questionData when useDummyData
    /// is set.
    /// </summary>
    private List<ResponseQuestion_P279> dummyQuestionList;
    /// <summary>
    /// Index of the next tutorial step object to show. GoToNextTutorialStep shows that entry and
    /// then increments the index; the tutorial submit coroutine overwrites it to jump to a given
    /// step.
    /// </summary>
    private int tutorialIndex;
    /// <summary>
    /// Tutorial step objects. GoToNextTutorialStep hides all of them before showing one, so at most
    /// one is active after each call.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public AudioClip FishEscape;
    public AudioClip FishOutWater;
    public AudioClip boathorn;
    public AudioClip wavesound;
    /// <summary>
    /// The reel loops are switched through enabled rather than Play/Stop. Whenever FixedUpdate
    /// turns one loop on it turns the other off, and each is turned off when the hook reaches its
    /// depth limit or its resting point.
    /// </summary>
    public AudioSource reelinloop;
    public AudioSource reeloutloop;

    /// <summary>
    /// Response shape for this game: a JsonResponse whose data holds the question list, so one
    /// Newtonsoft DeserializeObject call fills everything.
    /// </summary>
    public class JsonResponse_P279 : JsonResponse
    {
        public ResponseData_P279 data { get; set; }
    }

    public class ResponseData_P279 : ResponseData
    {
        public List<ResponseQuestion_P279> questions { get; set; }
    }

    /// <summary>
    /// Adds no members. In this game, question holds an integer as text and answer holds one of
    /// "&gt;", "&lt;" or "=". Both InitializeQuestion and the grading coroutine parse them that
    /// way.
    /// </summary>
    public class ResponseQuestion_P279 : ResponseQuestion
    {
    }

    public GameObject GameHook;
    public GameObject AnimHook;
    public GameObject bubbleprefab;
    public Animator Boatanim;
    public Animator fish1anim;
    public Animator fish2anim;
    public Animator fish3anim;
    public Animator fish4anim;
    public Animator fish5anim;
    /// <summary>
    /// Hook's local position, captured once in OnStart. Reel-out snaps the hook back to exactly
    /// this value, and the hooked-fish checks in FixedUpdate compare against it with == to detect a
    /// finished catch.
    /// </summary>
    Vector3 hookoriginalpos;
    public GameObject gamefish;
    public GameObject oceanfloor;
    public GameObject hookextend;
    public GameObject pausemenu;
    public GameObject fish1bubble;
    public GameObject fish2bubble;
    public GameObject fish3bubble;
    public GameObject fish4bubble;
    public GameObject fish5bubble;
    public UI2DSprite fish1;
    public UI2DSprite fish2;
    public UI2DSprite fish3;
    public UI2DSprite fish4;
    public UI2DSprite fish5;
    /// <summary>
    /// Nothing in the shown flow sets these true. While one is true, FixedUpdate tilts that fish
    /// and, once the hook is home, submits its number and clears the flag so the catch submits
    /// once.
    /// </summary>
    public bool fish1hooked;
    public bool fish2hooked;
    public bool fish3hooked;
    public bool fish4hooked;
    public bool fish5hooked;
    public TweenPosition fish1tweenpos;
    public TweenPosition fish2tweenpos;
    public TweenPosition fish3tweenpos;
    public TweenPosition fish4tweenpos;
    public TweenPosition fish5tweenpos;
    public TweenRotation fish1tweenrot;
    public TweenRotation fish2tweenrot;
    public TweenRotation fish3tweenrot;
    public TweenRotation fish4tweenrot;
    public TweenRotation fish5tweenrot;
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public UILabel label4;
    public UILabel label5;
    public UILabel questionnumlabel;
    public UILabel questiontextlabel;
    public UILabel correctanswerlabel;
    public GameObject eyebrow;
    public GameObject mouth;
    /// <summary>
    /// Number read from the caught fish's label. Both submit coroutines grade this value.
    /// </summary>
    public int answerchosen;
    /// <summary>
    /// Vertical step applied to this object on each fixed step while the hook is deep enough,
    /// clamped at -1.4 or -1.9 going down and -0.6 going up.
    /// </summary>
    public float inte;
    /// <summary>
    /// Scale tween of the correct-answer display. InitializeQuestion zeroes its scale, and the
    /// wrong-answer path rewinds and replays it.
    /// </summary>
    public TweenScale showcorrect;
    /// <summary>
    /// Answer values for the current question. q1 is always the correct one and the rest are wrong.
    /// Only the first 3, 4 or 5 are drawn, depending on difficulty; the others keep their previous
    /// values.
    /// </summary>
    int q1;
    int q2;
    int q3;
    int q4;
    int q5;
    /// <summary>
    /// One-based number of the last fish caught, from 1 to 5. The wrong-answer path uses it to pick
    /// which fish hands over to its escape Animator.
    /// </summary>
    int hooknum;
    /// <summary>
    /// Lets the hook reel back up while the button is not held. Cleared with input in
    /// InitializeQuestion and set again only at the end of the intro coroutine.
    /// </summary>
    bool gamestart;
    /// <summary>
    /// Lets only the first press after ProceedToGameTutorial advance the tutorial step. Outside the
    /// tutorial, that single call does nothing.
    /// </summary>
    bool tutorialonce;
    /// <summary>
    /// Accumulates fixed-step time for the wave sound. wavetime, set to 9 s in OnStart, is the
    /// interval.
    /// </summary>
    float timer2;
    float wavetime;

    public BoxCollider2D submitcollider;
    public BoxCollider2D resetcollider;

    public GameObject transition;
    public GameObject tutorialsuccess;

    public bool submit;
    /// <summary>
    /// Gates lowering the hook in FixedUpdate. It is false from InitializeQuestion until the intro
    /// coroutine finishes.
    /// </summary>
    public bool input;
    /// <summary>
    /// Set when GoToNextTutorialStep runs past the last step and real play begins.
    /// </summary>
    public bool playedtutorial;
    string [] split;
    Vector3 submittextup;
    Vector3 resettextup;
    public float timer;
        
    /// <summary>
    /// Fills questionData from the raw JSON. GetQuestionResponseData and GetCurrentQuestion read
    /// from it afterwards.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P279>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question for the current status. Outside the tutorial it indexes the server list
    /// or the dummy list by GetCurrentQuestionIndex. In tutorial status it builds a new fixed
    /// question on every call.
    /// </summary>
    protected ResponseQuestion_P279 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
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
        else
        {
            // int.Parse with its default number style accepts trailing white space, so "6 " reads
            // as 6. That makes q1 equal to 6, the value the tutorial grading expects.
            ResponseQuestion_P279 question = new ResponseQuestion_P279();
            question.question = "6 ";
            question.answer = "=";
            question.difficulty = "1";
            return question;
        }
    }
        
    /// <summary>
    /// Runs before any question. It sets the 9 s wave interval, records the hook's resting position
    /// as the reel-out target, and starts the background music.
    /// </summary>
    protected override void OnStart()
    {
        wavetime = 9f;
        playedtutorial = false;
        hookoriginalpos = GameHook.transform.localPosition;
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip); 
    }

    protected override void SetUpGame()
    {
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    /// <summary>
    /// With the hint button enabled, the hint animation plays and the game starts at once;
    /// otherwise nothing more happens here.
    /// </summary>
    protected override void OnGameReady()
    {
        base.OnGameReady();

        if (showHintButton)
        {
            UiManager_ZapZapMath.Instance.ShowHintAnimation();
            StartGame();
        }
    }

    /// <summary>
    /// Each game start sets up the first question.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }
        
    /// <summary>
    /// Resets every fish, the hook and the view for a new question, then draws the answer values,
    /// lays them out on the fish, and starts the intro coroutine that re-enables input. Called at
    /// game start, for each next question, and when the tutorial repeats.
    /// </summary>
    protected override void InitializeQuestion()
    {
        // Returns this object to its origin. The intro coroutine later tweens it to y -0.6.
        transform.localPosition = new Vector3(0, 0, 0);
        GetSoundManager().PlaySoundEffect(boathorn, 1.0f);
        ResponseQuestion_P279 _currentQuestion = GetCurrentQuestion();
        // Shows the animated hook and hides the playable one until the intro coroutine swaps them
        // back.
        AnimHook.SetActive(true);
        GameHook.SetActive(false);
        // Blocks both reeling directions in FixedUpdate for the length of the intro.
        gamestart = false;
        input = false;
        // Puts all five fish back under gamefish before their tweens restart.
        fish1.transform.parent = gamefish.transform;
        fish2.transform.parent = gamefish.transform;
        fish3.transform.parent = gamefish.transform;
        fish4.transform.parent = gamefish.transform;
        fish5.transform.parent = gamefish.transform;
        // Turning the Animators off and the rotation tweens on hands any fish that escaped after a
        // wrong answer back to tween-driven motion.
        fish1anim.enabled = false;
        fish2anim.enabled = false;
        fish3anim.enabled = false;
        fish4anim.enabled = false;
        fish5anim.enabled = false;
        fish1tweenrot.enabled = true;
        fish2tweenrot.enabled = true;
        fish3tweenrot.enabled = true;
        fish4tweenrot.enabled = true;
        fish5tweenrot.enabled = true;
        fish1bubble.SetActive(true);
        fish2bubble.SetActive(true);
        fish3bubble.SetActive(true);
        fish4bubble.SetActive(true);
        fish5bubble.SetActive(true);
        // Clears last round's catch so FixedUpdate neither tilts nor submits any fish.
        fish1hooked = false;
        fish2hooked = false;
        fish3hooked = false;
        fish4hooked = false;
        fish5hooked = false;
        // Each position tween is stopped, rewound and played, then disabled so the fish stay still
        // until the intro coroutine enables the tweens 3.5 s later.
        fish1tweenpos.StopAllCoroutines();
        fish2tweenpos.StopAllCoroutines();
        fish3tweenpos.StopAllCoroutines();
        fish4tweenpos.StopAllCoroutines();
        fish5tweenpos.StopAllCoroutines();
        fish1tweenpos.ResetToBeginning();
        fish1tweenpos.PlayForward();
        fish2tweenpos.ResetToBeginning();
        fish2tweenpos.PlayForward();
        fish3tweenpos.ResetToBeginning();
        fish3tweenpos.PlayForward();
        fish4tweenpos.ResetToBeginning();
        fish4tweenpos.PlayForward();
        fish5tweenpos.ResetToBeginning();
        fish5tweenpos.PlayForward();
        fish1tweenpos.enabled = false;
        fish2tweenpos.enabled = false;
        fish3tweenpos.enabled = false;
        fish4tweenpos.enabled = false;
        fish5tweenpos.enabled = false;
        // A zero scale hides the correct-answer display, and the zero rotations undo the flipped
        // eyebrow and mouth left by a wrong answer.
        showcorrect.transform.localScale = new Vector3(0, 0, 0);
        fish1.transform.localRotation = Quaternion.Euler(0, 0, 0);
        fish2.transform.localRotation = Quaternion.Euler(0, 0, 0);
        fish3.transform.localRotation = Quaternion.Euler(0, 0, 0);
        fish4.transform.localRotation = Quaternion.Euler(0, 0, 0);
        fish5.transform.localRotation = Quaternion.Euler(0, 0, 0);
        eyebrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
        mouth.transform.localRotation = Quaternion.Euler(0, 0, 0);
        // Clears the hook component's own catch flag as well as this class's per-fish flags.
        GameHook.GetComponent<fishinghook>().hooked = false;
        // The question number is the main text and the relation word comes from the answer symbol.
        // An unexpected symbol leaves the previous relation text in place.
        questionnumlabel.text = _currentQuestion.question;
        if (_currentQuestion.answer == ">")
        {
            questiontextlabel.text = GameSetting.GetLocalizedString("is more than"); 
        }
        if (_currentQuestion.answer == "<")
        {
            questiontextlabel.text = GameSetting.GetLocalizedString("is less than"); 
        }
        if (_currentQuestion.answer == "=")
        {
            questiontextlabel.text = GameSetting.GetLocalizedString("is equal to"); 
        }

        // Difficulties 1 and 2 use three fish and the shallowest ocean floor, at -1477.
        if (GetPlayerCurrentDifficulty() == "1" || GetPlayerCurrentDifficulty() == "2")
        {
            oceanfloor.transform.localPosition = new Vector3(0, -1477, 0);
            // For ">", q1 is drawn below the question number and both wrong values from the number
            // up to 10. For example, question 6 gives q1 in 1..5 and q2, q3 in 6..10, because int
            // Random.Range excludes its max.
            if (_currentQuestion.answer == ">")
            {
                q1 = UnityEngine.Random.Range(1, int.Parse(_currentQuestion.question));
                do
                {
                    q2 = UnityEngine.Random.Range(int.Parse(_currentQuestion.question), 11);
                } while (q1 == q2);
                do
                {
                    q3 = UnityEngine.Random.Range(int.Parse(_currentQuestion.question), 11);
                } while(q1 == q3 || q2 == q3);
            }
            // For "<", q1 is drawn from question+1 to 9 and the wrong values from 1 to the
            // question. For example, question 7 gives q1 as 8 or 9, with q2 and q3 in 1..7.
            if (_currentQuestion.answer == "<")
            {
                q1 = UnityEngine.Random.Range(int.Parse(_currentQuestion.question)+ 1, 10);
                do
                {
                    q2 = UnityEngine.Random.Range(1, int.Parse(_currentQuestion.question) + 1);
                } while (q1 == q2);
                do
                {
                    q3 = UnityEngine.Random.Range(1, int.Parse(_currentQuestion.question) + 1);
                } while (q1 == q3 || q2 == q3);
            }
            // For "=", q1 is the question number itself, and each wrong value is redrawn from
            // 1..10 until it differs from all earlier ones.
            if (_currentQuestion.answer == "=")
            {
                q1 = int.Parse(_currentQuestion.question);
                do
                {
                    q2 = UnityEngine.Random.Range(1, 11);
                } while (q1 == q2);
                do
                {
                    q3 = UnityEngine.Random.Range(1, 11);
                } while (q1 == q3 || q2 == q3);
            }
            // correctanswerlabel always shows q1. Sorting then hides which fish carries it.
            correctanswerlabel.text = q1.ToString();
            // Sorting ascending puts the smallest number on fish1 and the largest on fish3, so
            // fish size grows with the number in the layout below.
            int[] sortnum = new int[3] { q1, q2, q3 };
            int length = 3;
            // Sorts in place. The three values are distinct thanks to the do-while redraws.
            QuickSort_Recursive(sortnum, 0, length - 1);
            Debug.Log( sortnum[0].ToString());
            Debug.Log(sortnum[1].ToString());
            Debug.Log(sortnum[2].ToString());
            label1.text = sortnum[0].ToString();
            label2.text = sortnum[1].ToString();
            label3.text = sortnum[2].ToString();
            // Each fish is sized by its number: 1-3 is small (211x151, font 80), 4-6 medium (font
            // 100) and 7 or more large (font 140). The collider offset and label position move
            // with the size. For example, sorted values 2, 5, 9 make fish1 small, fish2 403x295
            // and fish3 424x304.
            if (sortnum[0] <= 3)
            {
                fish1.width = 211;
                fish1.height = 151;
                fish1.GetComponent<BoxCollider2D>().offset = new Vector2(30, 0);
                label1.transform.localPosition = new Vector3(81, 15, 0);
                label1.fontSize = 80;
            }
            if (sortnum[0] >= 4 && sortnum[0] <= 6)
            {
                fish1.width = 424;
                fish1.height = 220;
                fish1.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label1.transform.localPosition = new Vector3(137, 15, 0);
                label1.fontSize = 100;
            }
            if (sortnum[0] >= 7)
            {
                fish1.width = 424;
                fish1.height = 304;
                fish1.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label1.transform.localPosition = new Vector3(186, 15, 0);
                label1.fontSize = 140;
            }
            // fish2 uses its own sizes and negative x offsets for the collider and label, the
            // mirror of fish1 and fish3.
            if (sortnum[1] <= 3)
            {
                fish2.width = 211;
                fish2.height = 151;
                fish2.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label2.transform.localPosition = new Vector3(-102, 0, 0);
                label2.fontSize = 80;
            }
            if (sortnum[1] >= 4 && sortnum[1] <= 6)
            {
                fish2.width = 403;
                fish2.height = 295;
                fish2.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label2.transform.localPosition = new Vector3(-180, 0, 0);
                label2.fontSize = 100;
            }
            if (sortnum[1] >= 7)
            {
                fish2.width = 507;
                fish2.height = 363;
                fish2.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label2.transform.localPosition = new Vector3(-180, 0, 0);
                label2.fontSize = 140;
            }
            if (sortnum[2] <= 3)
            {

                fish3.width = 211;
                fish3.height = 151;
                fish3.GetComponent<BoxCollider2D>().offset = new Vector2(30, 0);
                label3.transform.localPosition = new Vector3(81, 15, 0);
                label3.fontSize = 80;
            }
            if (sortnum[2] >= 4 && sortnum[2] <= 6)
            {
                fish3.width = 424;
                fish3.height = 220;
                fish3.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label3.transform.localPosition = new Vector3(137, 15, 0);
                label3.fontSize = 100;
            }
            if ( sortnum[2] >= 7)
            {
                fish3.width = 424;
                fish3.height = 304;
                fish3.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label3.transform.localPosition = new Vector3(186, 15, 0);
                label3.fontSize = 140;
            }
        }

        // Difficulties 3 and 4 add a fourth fish and a deeper floor at -2060. Here q3 and q4 for
        // ">" and "<" come from MathHelper.PickDistinctValue, called with q2's range bounds
        // followed by the earlier values.
        if (GetPlayerCurrentDifficulty() == "3" || GetPlayerCurrentDifficulty() == "4")
        {
            oceanfloor.transform.localPosition = new Vector3(0, -2060, 0); 
            if (_currentQuestion.answer == ">")
            {
                q1 = UnityEngine.Random.Range(1, int.Parse(_currentQuestion.question));
                do
                {
                    q2 = UnityEngine.Random.Range(int.Parse(_currentQuestion.question), 11);
                } while (q1 == q2);
                // First draw of q3 over the question..10 range, given q1 and q2 after the bounds.
                q3 = MathHelper.PickDistinctValue(int.Parse(_currentQuestion.question), 11, q1, q2);
                // Redraws q3 under the same constraint as the line above, so q3 remains distinct
                // from q1 and q2.
                q3 = MathHelper.PickDistinctValue(int.Parse(_currentQuestion.question), 11, q1, q2);
                q4 = MathHelper.PickDistinctValue(int.Parse(_currentQuestion.question), 11, q1, q2, q3);
            }
            if (_currentQuestion.answer == "<")
            {
                q1 = UnityEngine.Random.Range(int.Parse(_currentQuestion.question) + 1, 10);
                do
                {
                    q2 = UnityEngine.Random.Range(1, int.Parse(_currentQuestion.question) + 1);
                } while (q1 == q2);
                // Same bounds as q2 for "<": 1 up to the question number inclusive, followed by
                // the values already drawn.
                q3 = MathHelper.PickDistinctValue(1, int.Parse(_currentQuestion.question) + 1, q1, q2);
                q4 = MathHelper.PickDistinctValue(1, int.Parse(_currentQuestion.question) + 1, q1, q2, q3);
            }
            if (_currentQuestion.answer == "=")
            {
                // Three wrong values for "=", each redrawn from 1..10 until it differs from every
                // earlier value.
                q1 = int.Parse(_currentQuestion.question);
                do
                {
                    q2 = UnityEngine.Random.Range(1, 11);
                } while (q1 == q2);
                do
                {
                    q3 = UnityEngine.Random.Range(1, 11);
                } while (q1 == q3 || q2 == q3);
                do
                {
                    q4 = UnityEngine.Random.Range(1, 11);
                } while (q1 == q4 || q2 == q4 || q3 == q4);
            }
            correctanswerlabel.text = q1.ToString();
            // Four values sorted ascending, so label1 to label4 read low to high.
            int[] sortnum = new int[4] {q1,q2,q3,q4 };
            int length = 4;
            QuickSort_Recursive(sortnum, 0, length - 1);
            label1.text = sortnum[0].ToString();
            label2.text = sortnum[1].ToString();
            label3.text = sortnum[2].ToString();
            label4.text = sortnum[3].ToString();
            if (sortnum[0] <= 3)
            {
                fish1.width = 211;
                fish1.height = 151;
                fish1.GetComponent<BoxCollider2D>().offset = new Vector2(30, 0);
                label1.transform.localPosition = new Vector3(81, 15, 0);
                label1.fontSize = 80;
            }
            if (sortnum[0] >= 4 && sortnum[0] <= 6)
            {
                fish1.width = 424;
                fish1.height = 220;
                fish1.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label1.transform.localPosition = new Vector3(137, 15, 0);
                label1.fontSize = 100;
            }
            if (sortnum[0] >= 7)
            {
                fish1.width = 424;
                fish1.height = 304;
                fish1.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label1.transform.localPosition = new Vector3(186, 15, 0);
                label1.fontSize = 140;
            }
            if (sortnum[1] <= 3)
            {
                fish2.width = 211;
                fish2.height = 151;
                fish2.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label2.transform.localPosition = new Vector3(-102, 0, 0);
                label2.fontSize = 80;
            }
            if (sortnum[1] >= 4 && sortnum[1] <= 6)
            {
                fish2.width = 403;
                fish2.height = 295;
                fish2.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label2.transform.localPosition = new Vector3(-180, 0, 0);
                label2.fontSize = 100;
            }
            if (sortnum[1] >= 7)
            {
                fish2.width = 507;
                fish2.height = 363;
                fish2.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label2.transform.localPosition = new Vector3(-180, 0, 0);
                label2.fontSize = 140;
            }
            if (sortnum[2] <= 3)
            {

                fish3.width = 211;
                fish3.height = 151;
                fish3.GetComponent<BoxCollider2D>().offset = new Vector2(30, 0);
                label3.transform.localPosition = new Vector3(81, 15, 0);
                label3.fontSize = 80;
            }
            if (sortnum[2] >= 4 && sortnum[2] <= 6)
            {
                fish3.width = 424;
                fish3.height = 220;
                fish3.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label3.transform.localPosition = new Vector3(137, 15, 0);
                label3.fontSize = 100;
            }
            if (sortnum[2] >= 7)
            {
                fish3.width = 424;
                fish3.height = 304;
                fish3.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label3.transform.localPosition = new Vector3(186, 15, 0);
                label3.fontSize = 140;
            }
            // fish4 reuses fish2's mirrored sizes, offsets and label positions.
            if (sortnum[3] <= 3)
            {
                fish4.width = 211;
                fish4.height = 151;
                fish4.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label4.transform.localPosition = new Vector3(-102, 0, 0);
                label4.fontSize = 80;
            }
            if (sortnum[3] >= 4 && sortnum[3] <= 6)
            {
                fish4.width = 403;
                fish4.height = 295;
                fish4.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label4.transform.localPosition = new Vector3(-180, 0, 0);
                label4.fontSize = 100;
            }
            if (sortnum[3] >= 7)
            {
                fish4.width = 507;
                fish4.height = 363;
                fish4.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label4.transform.localPosition = new Vector3(-180, 0, 0);
                label4.fontSize = 140;
            }
        }

        // Difficulty 5 uses all five fish and the deepest floor, at -2761.
        if (GetPlayerCurrentDifficulty() == "5")
        {
            oceanfloor.transform.localPosition = new Vector3(0, -2761, 0);
            if (_currentQuestion.answer == ">")
            {
                q1 = UnityEngine.Random.Range(1, int.Parse(_currentQuestion.question));
                do
                {
                    q2 = UnityEngine.Random.Range(int.Parse(_currentQuestion.question), 11);
                } while (q1 == q2);
                // Same q3 and q4 draws as at difficulties 3 and 4, extended with a q5 that is
                // given all four earlier values.
                q3 = MathHelper.PickDistinctValue(int.Parse(_currentQuestion.question), 11, q1, q2);
                q3 = MathHelper.PickDistinctValue(int.Parse(_currentQuestion.question), 11, q1, q2);
                q4 = MathHelper.PickDistinctValue(int.Parse(_currentQuestion.question), 11, q1, q2, q3);
                // With question 6, ">" needs four distinct distractors from 6..10. When the question
                // leaves too few values in question..10, the rest are drawn from 1..10.
                q5 = MathHelper.PickDistinctValue(int.Parse(_currentQuestion.question), 11, q1, q2, q3, q4);
            }
            if (_currentQuestion.answer == "<")
            {
                q1 = UnityEngine.Random.Range(int.Parse(_currentQuestion.question) + 1, 10);
                do
                {
                    q2 = UnityEngine.Random.Range(1, int.Parse(_currentQuestion.question) + 1);
                } while (q1 == q2);
                q3 = MathHelper.PickDistinctValue(1, int.Parse(_currentQuestion.question) + 1, q1, q2);
                q4 = MathHelper.PickDistinctValue(1, int.Parse(_currentQuestion.question) + 1, q1, q2, q3);
                // With five fish, "<" needs four distinct distractors from 1..question. When the
                // question is below 4, the rest are drawn from 1..10.
                q5 = MathHelper.PickDistinctValue(1, int.Parse(_currentQuestion.question) + 1, q1, q2, q3, q4);
            }
            if (_currentQuestion.answer == "=")
            {
                // For "=", four wrong values are drawn from 1..10, each redrawn until it differs
                // from all earlier ones.
                q1 = int.Parse(_currentQuestion.question);
                do
                {
                    q2 = UnityEngine.Random.Range(1, 11);
                } while (q1 == q2);
                do
                {
                    q3 = UnityEngine.Random.Range(1, 11);
                } while (q1 == q3 || q2 == q3);
                do
                {
                    q4 = UnityEngine.Random.Range(1, 11);
                } while (q1 == q4 || q2 == q4 || q3 == q4);
                do
                {
                    q5 = UnityEngine.Random.Range(1, 11);
                } while (q1 == q5 || q2 == q5 || q3 == q5 || q4 == q5);
            }
            correctanswerlabel.text = q1.ToString();
            // Five values sorted ascending onto fish1 to fish5.
            int[] sortnum = new int[5] { q1, q2, q3, q4, q5 };
            int length = 5;
            QuickSort_Recursive(sortnum, 0, length - 1);
            label1.text = sortnum[0].ToString();
            label2.text = sortnum[1].ToString();
            label3.text = sortnum[2].ToString();
            label4.text = sortnum[3].ToString();
            label5.text = sortnum[4].ToString();
            if (sortnum[0] <= 3)
            {
                fish1.width = 211;
                fish1.height = 151;
                fish1.GetComponent<BoxCollider2D>().offset = new Vector2(30, 0);
                label1.transform.localPosition = new Vector3(81, 15, 0);
                label1.fontSize = 80;
            }
            if (sortnum[0] >= 4 && sortnum[0] <= 6)
            {
                fish1.width = 424;
                fish1.height = 220;
                fish1.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label1.transform.localPosition = new Vector3(137, 15, 0);
                label1.fontSize = 100;
            }
            if (sortnum[0] >= 7)
            {
                fish1.width = 424;
                fish1.height = 304;
                fish1.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label1.transform.localPosition = new Vector3(186, 15, 0);
                label1.fontSize = 140;
            }
            if (sortnum[1] <= 3)
            {
                fish2.width = 211;
                fish2.height = 151;
                fish2.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label2.transform.localPosition = new Vector3(-102, 0, 0);
                label2.fontSize = 80;
            }
            if (sortnum[1] >= 4 && sortnum[1] <= 6)
            {
                fish2.width = 403;
                fish2.height = 295;
                fish2.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label2.transform.localPosition = new Vector3(-180, 0, 0);
                label2.fontSize = 100;
            }
            if (sortnum[1] >= 7)
            {
                fish2.width = 507;
                fish2.height = 363;
                fish2.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label2.transform.localPosition = new Vector3(-180, 0, 0);
                label2.fontSize = 140;
            }
            if (sortnum[2] <= 3)
            {

                fish3.width = 211;
                fish3.height = 151;
                fish3.GetComponent<BoxCollider2D>().offset = new Vector2(30, 0);
                label3.transform.localPosition = new Vector3(81, 15, 0);
                label3.fontSize = 80;
            }
            if (sortnum[2] >= 4 && sortnum[2] <= 6)
            {
                fish3.width = 424;
                fish3.height = 220;
                fish3.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label3.transform.localPosition = new Vector3(137, 15, 0);
                label3.fontSize = 100;
            }
            if (sortnum[2] >= 7)
            {
                fish3.width = 424;
                fish3.height = 304;
                fish3.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label3.transform.localPosition = new Vector3(186, 15, 0);
                label3.fontSize = 140;
            }
            if (sortnum[3] <= 3)
            {
                fish4.width = 211;
                fish4.height = 151;
                fish4.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label4.transform.localPosition = new Vector3(-102, 0, 0);
                label4.fontSize = 80;
            }
            if (sortnum[3] >= 4 && sortnum[3] <= 6)
            {
                fish4.width = 403;
                fish4.height = 295;
                fish4.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label4.transform.localPosition = new Vector3(-180, 0, 0);
                label4.fontSize = 100;
            }
            if (sortnum[3] >= 7)
            {
                fish4.width = 507;
                fish4.height = 363;
                fish4.GetComponent<BoxCollider2D>().offset = new Vector2(-40, 0);
                label4.transform.localPosition = new Vector3(-180, 0, 0);
                label4.fontSize = 140;
            }
            // fish5 follows fish1's layout, except that its small-size collider offset is 40
            // rather than 30.
            if (sortnum[4] <= 3)
            {
                fish5.width = 211;
                fish5.height = 151;
                fish5.GetComponent<BoxCollider2D>().offset = new Vector2(40, 0);
                label5.transform.localPosition = new Vector3(81, 15, 0);
                label5.fontSize = 80;
            }
            if (sortnum[4] >= 4 && sortnum[4] <= 6)
            {
                fish5.width = 424;
                fish5.height = 220;
                fish5.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label5.transform.localPosition = new Vector3(137, 15, 0);
                label5.fontSize = 100;
            }
            if (sortnum[4] >= 7)
            {
                fish5.width = 424;
                fish5.height = 304;
                fish5.GetComponent<BoxCollider2D>().offset = new Vector2(60, 0);
                label5.transform.localPosition = new Vector3(186, 15, 0);
                label5.fontSize = 140;
            }
        }
        // The intro coroutine re-enables the fish tweens and input. Until it finishes, presses in
        // FixedUpdate are ignored.
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }
        
    /// <summary>
    /// Sets up the fixed tutorial question, arms the one-time first-press step, and shows tutorial
    /// step 0, leaving tutorialIndex at 1.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
        tutorialonce = false;
        tutorialIndex = 0;
        GoToNextTutorialStep();
    }

    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }
        
    protected override void OnAnswerSubmitted()
    {
    }

    /// <summary>
    /// Grading runs as a coroutine so feedback can wait on animations and sounds before moving on.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }
        
    /// <summary>
    /// Tutorial answers use a separate coroutine that drives tutorial steps instead of recording
    /// answers or score.
    /// </summary>
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }
        
    /// <summary>
    /// The next question needs no separate animation, because InitializeQuestion already runs the
    /// boat intro.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }
        
    /// <summary>
    /// Builds five local questions, one for each difficulty from 1 to 5, used when useDummyData is
    /// set. For example, the "&gt;" question with number 2 leaves q1 only the value 1.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P279>();

        ResponseQuestion_P279 dummyQuestion1 = new ResponseQuestion_P279();
        dummyQuestion1.id = "1";
        dummyQuestion1.question = "5";
        dummyQuestion1.answer = "=";
        dummyQuestion1.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion1);
        ResponseQuestion_P279 dummyQuestion2 = new ResponseQuestion_P279();
        dummyQuestion2.id = "2";
        dummyQuestion2.question = "7";
        dummyQuestion2.answer = "<";
        dummyQuestion2.difficulty = "2";
        dummyQuestionList.Add(dummyQuestion2);
        ResponseQuestion_P279 dummyQuestion3 = new ResponseQuestion_P279();
        dummyQuestion3.id = "3";
        dummyQuestion3.question = "5";
        dummyQuestion3.answer = "=";
        dummyQuestion3.difficulty = "3";
        dummyQuestionList.Add(dummyQuestion3);
        ResponseQuestion_P279 dummyQuestion4 = new ResponseQuestion_P279();
        dummyQuestion4.id = "4";
        dummyQuestion4.question = "6";
        dummyQuestion4.answer = "<";
        dummyQuestion4.difficulty = "4";
        dummyQuestionList.Add(dummyQuestion4);
        ResponseQuestion_P279 dummyQuestion5 = new ResponseQuestion_P279();
        dummyQuestion5.id = "5";
        dummyQuestion5.question = "2";
        dummyQuestion5.answer = ">";
        dummyQuestion5.difficulty = "5";
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Runs each physics step: wave sound timing, hook descent while the button is held, hook
    /// ascent while released, scrolling of this object, fish turns at the edges, catch completion,
    /// and random edge speeds.
    /// </summary>
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so timer2 tracks game time.
        // Every 9 s the wave sound plays and the timer restarts from 0.
        timer2 += Time.deltaTime;
        if (timer2 >= wavetime)
        {
            timer2 = 0;
            GetSoundManager().PlaySoundEffect(wavesound,1.0f);
        }
        // Holding the left button lowers the hook once input is on. A pause menu with zero x and y
        // scale counts as closed; otherwise the hook does not move.
        if ((Input.GetMouseButton(0) == true) && input == true)
        {
            if (pausemenu.transform.localScale.x == 0 && pausemenu.transform.localScale.y == 0)
            {
                // In the tutorial, the first press moves past the current step. tutorialonce keeps
                // later presses from advancing it again.
                if (!tutorialonce)
                {
                    tutorialonce = true;
                    GoToNextTutorialStep();
                }
                // Depth limits are -1350 for difficulties 1 and 2, -1965 for 3 and 4, and -2425
                // for 5. The test looks 20 units ahead while the hook moves 10 per step, so a hook
                // at -1335 snaps to -1350 and the reel loop stops.
                if (GameHook.transform.localPosition.y - 20 <= -1350 && GetPlayerCurrentDifficulty() == "1")
                {
                    GameHook.transform.localPosition = new Vector3(GameHook.transform.localPosition.x, -1350f, 0f);
                    reelinloop.enabled = false;
                }
                else if (GameHook.transform.localPosition.y - 20 <= -1350 && GetPlayerCurrentDifficulty() == "2")
                {
                    GameHook.transform.localPosition = new Vector3(GameHook.transform.localPosition.x, -1350f, 0f);
                    reelinloop.enabled = false;
                }
                else if (GameHook.transform.localPosition.y - 20 <= -1965 && GetPlayerCurrentDifficulty() == "3")
                {
                    GameHook.transform.localPosition = new Vector3(GameHook.transform.localPosition.x, -1965f, 0f);
                    reelinloop.enabled = false;
                }
                else if (GameHook.transform.localPosition.y - 20 <= -1965 && GetPlayerCurrentDifficulty() == "4")
                {
                    GameHook.transform.localPosition = new Vector3(GameHook.transform.localPosition.x, -1965f, 0f);
                    reelinloop.enabled = false;
                }
                else if (GameHook.transform.localPosition.y - 20 <= -2425 && GetPlayerCurrentDifficulty() == "5")
                {
                    GameHook.transform.localPosition = new Vector3(GameHook.transform.localPosition.x, -2425f, 0f);
                    reelinloop.enabled = false;
                }
                else
                {
                    // Below no limit, the hook sinks 10 units per fixed step, with the reel-in
                    // loop on and the reel-out loop off.
                    GameHook.transform.localPosition = new Vector3(GameHook.transform.localPosition.x, GameHook.transform.localPosition.y - 10, 0);
                    reelinloop.enabled = true;
                    reeloutloop.enabled = false;
                }
                // At difficulties 3 and 4, once the hook is at or below -710, this object moves
                // down by inte per step and is clamped at -1.4. Difficulties 1 and 2 have no
                // downward scroll.
                if (GetPlayerCurrentDifficulty() == "3" || GetPlayerCurrentDifficulty() == "4")
                { 
                    if(GameHook.transform.localPosition.y <= -710)
                    {
                        if (transform.localPosition.y - inte <= -1.4f)
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, -1.4f, 0);
                        }
                        else
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - inte, 0); 
                        }     
                    }
                }
                // Difficulty 5 scrolls the same way but clamps lower, at -1.9, matching its deeper
                // hook limit.
                if (GetPlayerCurrentDifficulty() == "5")
                {
                    if (GameHook.transform.localPosition.y <= -710)
                    {
                        if (transform.localPosition.y - inte <= -1.9f)
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, -1.9f, 0);
                        }
                        else
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - inte, 0);
                        }
                    }
                }
            }
        }
        else if (gamestart)
        {
            // With the button released and gamestart set, the hook rises 13 per step and snaps
            // exactly to hookoriginalpos once within 13 of it. For example, with a resting y of
            // 216.8, a hook at 210 gives 223, so it is set to the rest point instead of
            // overshooting. That exact snap is what lets the catch checks below match with ==.
            if (pausemenu.transform.localScale.x == 0 && pausemenu.transform.localScale.y == 0)
            {
                if (GameHook.transform.localPosition.y + 13 >= hookoriginalpos.y)
                {
                    GameHook.transform.localPosition = hookoriginalpos;
                    reeloutloop.enabled = false;
                }
                else
                {
                    GameHook.transform.localPosition = new Vector3(GameHook.transform.localPosition.x, GameHook.transform.localPosition.y + 13, 0);
                    reeloutloop.enabled = true;
                    reelinloop.enabled = false;
                }
                // While rising, difficulties 2 and 3 move this object back up by inte per step
                // once the hook is at or above -1155, and difficulties 4 and 5 once it is at or
                // above -1660. The movement stops at -0.6, the height the intro tween set.
                if (GetPlayerCurrentDifficulty() == "2" || GetPlayerCurrentDifficulty() == "3")
                {
                    if (GameHook.transform.localPosition.y >= -1155)
                    {
                        if (transform.localPosition.y + inte > -0.6f)
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, -0.6f, 0);
                        }
                        else
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + inte, 0);
                        }
                    }
                }
                if (GetPlayerCurrentDifficulty() == "4" || GetPlayerCurrentDifficulty() == "5")
                {
                    if (GameHook.transform.localPosition.y >= -1660)
                    {
                        if (transform.localPosition.y + inte > -0.6f)
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, -0.6f, 0);
                        }
                        else
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + inte, 0);
                        }
                    }
                }
            }
        }
        // A free fish that reaches an edge (x at or below -1250, or at or above 1250) is turned
        // around together with its label, and its wobble tween is re-aimed around the new facing:
        // 180 to 140 or 0 to 40 degrees about y. Hooked fish skip this.
        if (fish1.transform.localPosition.x <= -1250 && fish1hooked == false)
        {
            fish1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            label1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0F));
            fish1tweenrot.from = new Vector3(0, 180, 0);
            fish1tweenrot.to = new Vector3(0, 140, 0);
        }
        else if (fish1.transform.localPosition.x >= 1250 && fish1hooked == false)
        {
            fish1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0f));
            label1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0));
            fish1tweenrot.from = new Vector3(0, 0, 0);
            fish1tweenrot.to = new Vector3(0, 40, 0);
        }
        // fish2 and fish4 use the opposite facings to fish1, fish3 and fish5: 0 at the left edge
        // and 180 at the right.
        if (fish2.transform.localPosition.x <= -1250 && fish2hooked == false)
        {
            fish2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0f));
            label2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0f));
            fish2tweenrot.from = new Vector3(0, 0, 0);
            fish2tweenrot.to = new Vector3(0, 40, 0);
        }
        else if (fish2.transform.localPosition.x >= 1250 && fish2hooked == false)
        {
            fish2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            label2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0));
            fish2tweenrot.from = new Vector3(0, 180, 0);
            fish2tweenrot.to = new Vector3(0, 140, 0);
        }
        if (fish3.transform.localPosition.x <= -1250 && fish3hooked == false)
        {
            fish3.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            label3.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            fish3tweenrot.from = new Vector3(0, 180, 0);
            fish3tweenrot.to = new Vector3(0, 140, 0);
        }
        else if (fish3.transform.localPosition.x >= 1250 && fish3hooked == false)
        {
            fish3.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0f));
            label3.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0));
            fish3tweenrot.from = new Vector3(0, 0f, 0);
            fish3tweenrot.to = new Vector3(0, 40, 0);
        }
        if (fish4.transform.localPosition.x <= -1250 && fish4hooked == false)
        {
            fish4.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0f));
            label4.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0f));
            fish4tweenrot.from = new Vector3(0, 0, 0);
            fish4tweenrot.to = new Vector3(0, 40, 0);
        }
        else if (fish4.transform.localPosition.x >= 1250 && fish4hooked == false)
        {
            fish4.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            label4.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            fish4tweenrot.from = new Vector3(0, 180, 0);
            fish4tweenrot.to = new Vector3(0, 140, 0);
        }
        if (fish5.transform.localPosition.x <= -1250 && fish5hooked == false)
        {
            fish5.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            label5.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            fish5tweenrot.from = new Vector3(0, 180, 0);
            fish5tweenrot.to = new Vector3(0, 140, 0);
        }
        else if (fish5.transform.localPosition.x >= 1250 && fish5hooked == false)
        {
            fish5.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0f));
            label5.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0f));
            fish5tweenrot.from = new Vector3(0, 0, 0);
            fish5tweenrot.to = new Vector3(0, 40, 0);
        }
        // A hooked fish loses its bubble, and its rotation tween becomes a 0.5 s tilt about z,
        // from -60 to -120 for odd fish and 60 to 120 for even ones.
        if (fish1hooked == true)
        {
            fish1bubble.SetActive(false);
            fish1tweenrot.from = new Vector3(0, 0, -60);
            fish1tweenrot.to = new Vector3(0, 0, -120);
            fish1tweenrot.duration = 0.5f;
            // The catch completes only when the hook is exactly back at hookoriginalpos.
            // answerchosen is set before SubmitAnswer, the flag is cleared so the next step cannot
            // submit again, and hooknum records which fish to animate on a wrong answer.
            if (GameHook.transform.localPosition == hookoriginalpos)
            {
                answerchosen = int.Parse(label1.text);
                GetSoundManager().PlaySoundEffect(FishOutWater, 1.0f);
                SubmitAnswer();
                fish1hooked = false;
                hooknum = 1;
            }
        }
        // Same catch handling as fish1, with the tilt mirrored to positive z.
        if (fish2hooked == true)
        {
            fish2bubble.SetActive(false);
            fish2tweenrot.from = new Vector3(0, 0, 60);
            fish2tweenrot.to = new Vector3(0, 0, 120);
            fish2tweenrot.duration = 0.5f;
            if (GameHook.transform.localPosition == hookoriginalpos)
            {
                GetSoundManager().PlaySoundEffect(FishOutWater, 1.0f);
                answerchosen = int.Parse(label2.text);
                SubmitAnswer();
                fish2hooked = false;
                hooknum = 2;
            }
        }
        if (fish3hooked == true)
        {
            fish3bubble.SetActive(false);
            fish3tweenrot.from = new Vector3(0, 0, -60);
            fish3tweenrot.to = new Vector3(0, 0, -120);
            fish3tweenrot.duration = 0.5f;
            if (GameHook.transform.localPosition == hookoriginalpos)
            {
                GetSoundManager().PlaySoundEffect(FishOutWater, 1.0f);
                answerchosen = int.Parse(label3.text);
                SubmitAnswer();
                fish3hooked = false;
                hooknum = 3;
            }
        }
        if (fish4hooked == true)
        {
            fish4bubble.SetActive(false);
            fish4tweenrot.from = new Vector3(0, 0, 60);
            fish4tweenrot.to = new Vector3(0, 0, 120);
            fish4tweenrot.duration = 0.5f;
            if (GameHook.transform.localPosition == hookoriginalpos)
            {
                GetSoundManager().PlaySoundEffect(FishOutWater, 1.0f);
                answerchosen = int.Parse(label4.text);
                SubmitAnswer();
                fish4hooked = false;
                hooknum = 4;
            }
        }
        if (fish5hooked == true)
        {
            fish5bubble.SetActive(false);
            fish5tweenrot.from = new Vector3(0, 0, -60);
            fish5tweenrot.to = new Vector3(0, 0, -120);
            fish5tweenrot.duration = 0.5f;
            if (GameHook.transform.localPosition == hookoriginalpos)
            {
                GetSoundManager().PlaySoundEffect(FishOutWater, 1.0f);
                answerchosen = int.Parse(label5.text);
                SubmitAnswer();
                fish5hooked = false;
                hooknum = 5;
            }
        }
        // At either edge, each fish's position tween gets a new duration of 5, 6 or 7 s (int
        // Random.Range excludes 8). The draw repeats on every fixed step the fish stays past the
        // edge.
        if (fish1.transform.localPosition.x >= 1250)
        {
            fish1tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
        if (fish1.transform.localPosition.x <= -1250)
        {
            fish1tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
        if (fish2.transform.localPosition.x >= 1250)
        {
            fish2tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
        if (fish2.transform.localPosition.x <= -1250)
        {
            fish2tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
        if (fish3.transform.localPosition.x >= 1250)
        {
            fish3tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
        if (fish3.transform.localPosition.x <= -1250)
        {
            fish3tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
        if (fish4.transform.localPosition.x >= 1250)
        {
            fish4tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
        if (fish4.transform.localPosition.x <= -1250)
        {
            fish4tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
        if (fish5.transform.localPosition.x >= 1250)
        {
            fish5tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
        if (fish5.transform.localPosition.x <= -1250)
        {
            fish5tweenpos.duration = UnityEngine.Random.Range(5, 8);
        }
    }

    /// <summary>
    /// One partition pass of a Hoare-style quicksort. It takes numbers[left] as pivot, walks left
    /// past smaller values and right past larger ones, swaps the out-of-place pair, and repeats.
    /// For [7,2,9,4]: indices 0 and 3 swap to give [4,2,9,7], then 2 and 3 swap to give [4,2,7,9],
    /// and the scans meet at 2, where 7 sits with smaller values before it and larger ones after.
    /// </summary>
    public static int Partition(int[] numbers, int left, int right)
    {
        var pivot = numbers[left];
        while (true)
        {
            while (numbers[left] < pivot)
            {
                left++;
            }

            while (numbers[right] > pivot)
            {
                right--;
            }

            if (left < right)
            {
                int temp = numbers[right];
                numbers[right] = numbers[left];
                numbers[left] = temp;
            }
            else
            {
                // When the scans meet or cross, right is the split index handed back to the
                // caller.
                return right;
            }
        }
    }

    /// <summary>
    /// Sorts arr[left..right] ascending in place by partitioning, then recursing into each side of
    /// the returned index. The pivot &gt; 1 guard only skips a left side lying within index 0..0;
    /// other one-element or empty sides are passed on and stop at the left &lt; right test.
    /// Continuing [4,2,7,9] from split 2, the left side [4,2] becomes [2,4] and the right side is
    /// the single 9, giving [2,4,7,9].
    /// </summary>
    public static void QuickSort_Recursive(int[] arr, int left, int right)
    {
        if (left < right)
        {
            var pivot = Partition(arr, left, right);
            
            if (pivot > 1)
            {
                QuickSort_Recursive(arr, left, pivot - 1);
            }
            if (pivot + 1 < right)
            {
                QuickSort_Recursive(arr, pivot + 1, right);
            }
        }
    }
    /// <summary>
    /// Turns both reel loop sources off at once.
    /// </summary>
    public void stopreelsound()
    {
        reelinloop.enabled = false;
        reeloutloop.enabled = false;
    }
    /// <summary>
    /// Boat intro for each question. It plays BoatIn from the start, swaps to the playable hook at
    /// its launch spot after 1.5 s, releases the fish tweens and moves this object to y -0.6 after
    /// 2 s more, and enables input and gamestart after 1 s more: about 4.5 s in all.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Boatanim.Play("BoatIn", 0, 0f);
        yield return new WaitForSeconds(1.5f);
        AnimHook.SetActive(false);
        GameHook.SetActive(true);
        GameHook.transform.localPosition = new Vector3(-10.3f, 216.8f, 0);
        yield return new WaitForSeconds(2f);
        fish1tweenpos.enabled = true;
        fish2tweenpos.enabled = true;
        fish3tweenpos.enabled = true;
        fish4tweenpos.enabled = true;
        fish5tweenpos.enabled = true;
        // NGUI's TweenPosition.Begin moves this object's local position to y -0.6 over 1 s. The
        // reel-up code in FixedUpdate clamps to that same height.
        TweenPosition.Begin(this.gameObject, 1.0f, new Vector3(0,-0.6f,0));
        AnimHook.SetActive(false);
        GameHook.SetActive(true);
        GameHook.transform.localPosition = new Vector3(-10.3f, 216.8f, 0);
        yield return new WaitForSeconds(1.0f);
        // From here FixedUpdate responds to presses and releases, so the player can reel.
        input = true;
        gamestart = true;
    }

    /// <summary>
    /// Grades answerchosen against the current question, then plays the win sequence or the escape
    /// sequence, records the answer, replays the transition, and calls NextQuestion.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        // Nothing is read before this one-frame yield, so fields the caller sets later in the same
        // step, such as hooknum after SubmitAnswer, are already in place.
        yield return null;

        ResponseQuestion_P279 _currentQuestion = GetCurrentQuestion();

        // "<" needs a chosen number above the question number, and ">" one below it, matching how
        // InitializeQuestion drew q1. For example, with question 7 and "<", only q1 (8 or 9)
        // passes, because the wrong values came from 1..7.
        if (_currentQuestion.answer == "<" && int.Parse(_currentQuestion.question) < answerchosen)
        {
            isAnswerCorrect = true;
        }
        if (_currentQuestion.answer == ">" && int.Parse(_currentQuestion.question) > answerchosen)
        {
            isAnswerCorrect = true;
        }
        if (_currentQuestion.answer == "=" && int.Parse(_currentQuestion.question) == answerchosen)
        {
            isAnswerCorrect = true;
        }
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            IncreaseUserCorrectCount();
            // The score is the total of correct answers times 1000, so the third correct answer
            // sets 3000.
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            // The progress bar is updated and the answer recorded with correct "1", the question
            // id, and the chosen number as text.
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = answerchosen.ToString();
            AddUserAnswerIntoList(userAnswer);
            // Turning the object off and back on in one step reruns its enable logic, so the
            // transition plays again even when it was already active.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            NextQuestion();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            // Only the caught fish leaves tween control and plays its Animator. InitializeQuestion
            // turns the Animators off again for the next question.
            if (hooknum == 1)
            {
                fish1tweenpos.enabled = false;
                fish1tweenrot.enabled = false;
                fish1anim.enabled = true;
            }
            if (hooknum == 2)
            {
                fish2tweenpos.enabled = false;
                fish2tweenrot.enabled = false;
                fish2anim.enabled = true;
            }
            if (hooknum == 3)
            {
                fish3tweenpos.enabled = false;
                fish3tweenrot.enabled = false;
                fish3anim.enabled = true;
            }
            if (hooknum == 4)
            {
                fish4tweenpos.enabled = false;
                fish4tweenrot.enabled = false;
                fish4anim.enabled = true;
            }
            if (hooknum == 5)
            {
                fish5tweenpos.enabled = false;
                fish5tweenrot.enabled = false;
                fish5anim.enabled = true;
            }
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(FishEscape, 1.0f);
            yield return new WaitForSeconds(1f);
            // Rotating the eyebrow and mouth by 180 degrees about z changes the face.
            // InitializeQuestion resets both to zero.
            eyebrow.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            mouth.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            yield return new WaitForSeconds(0.5f);
            // Rewinds and replays the correct-answer display's scale tween, which
            // InitializeQuestion set to zero scale.
            showcorrect.ResetToBeginning();
            showcorrect.enabled = true;
            ShowWrong();
            yield return new WaitForSeconds(2.5f);
            // The wrong answer is recorded with correct "0", after about 6 s of feedback, before
            // moving to the next question.
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = answerchosen.ToString();
            AddUserAnswerIntoList(userAnswer);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            NextQuestion();
        }
        
    }

    /// <summary>
    /// Tutorial grading against the fixed answer 6. It drives tutorial steps and neither records
    /// the answer nor changes the score.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        yield return null;

        if (answerchosen == 6)
        {
            isAnswerCorrect = true;
        }
        else
        {
            isAnswerCorrect = false;
        }
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            NextQuestion();
            // Jumping the index to 8 makes GoToNextTutorialStep show step 8. If the list has 8 or
            // fewer entries, it starts the real game instead.
            tutorialIndex = 8;
            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            if (hooknum == 1)
            {
                fish1tweenpos.enabled = false;
                fish1tweenrot.enabled = false;
                fish1anim.enabled = true;
            }
            if (hooknum == 2)
            {
                fish2tweenpos.enabled = false;
                fish2tweenrot.enabled = false;
                fish2anim.enabled = true;
            }
            if (hooknum == 3)
            {
                fish3tweenpos.enabled = false;
                fish3tweenrot.enabled = false;
                fish3anim.enabled = true;
            }
            if (hooknum == 4)
            {
                fish4tweenpos.enabled = false;
                fish4tweenrot.enabled = false;
                fish4anim.enabled = true;
            }
            if (hooknum == 5)
            {
                fish5tweenpos.enabled = false;
                fish5tweenrot.enabled = false;
                fish5anim.enabled = true;
            }
            // The tutorial's wrong path skips the escape sound and waits 2 s before changing the
            // face.
            yield return new WaitForSeconds(2f);
            eyebrow.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            mouth.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            yield return new WaitForSeconds(0.5f);
            showcorrect.ResetToBeginning();
            showcorrect.enabled = true;
            ShowWrong();
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Index 2 shows tutorial step 2 again, and the tutorial question is set up anew.
            // tutorialonce stays true, so the first press does not advance the step a second time.
            tutorialIndex = 2;
            GoToNextTutorialStep();
            RunNextQuestionAnimation();
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Acts only in tutorial status. It hides every step object, shows the one at tutorialIndex,
    /// and advances the index. Once the index runs past the list, it starts the game, sets up a
    /// question and marks the tutorial as played; with 10 steps, for example, index 10 ends the
    /// tutorial.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject item in tutorialStepObjectList)
            {
                item.SetActive(false);
            }

            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex.ToString() + "gg");
                StartGame();
                InitializeQuestion();
                playedtutorial = true;
            }
            tutorialIndex++;
        }
    }

}
