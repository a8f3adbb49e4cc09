/*
 * Runs one round of a counting puzzle built from a starting zapple count and a comma-separated
 * list of "Add N" or "Remove N" steps. Question_SetUp turns the step list into signed counts and
 * display text, then starts Anim_Start. Anim_Start brings in the chef, the container and the
 * starting zapples, and waits for the player to move them all. ZappleMoved_Check compares the
 * shared counter noOfZapplesMoved with the current step. It dispenses zapples one at a time until
 * the step is met, then moves to the next step or opens the answer part. Anim_Submit runs the oven
 * sequence and judges a_Label against the answer text, then hands off to Question_Submit or
 * Question_TutorialSubmit, which start the next round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

public class GameManager_P286 : GameManager_ZapZapMath
{
    //Question Variables
    private JsonResponse_P286 questionData;
    private string question;
    /// <summary>
    /// Kept as text and compared as text with a_Label in Anim_Submit.
    /// </summary>
    private string answer;
    /// <summary>
    /// Also a string; the value "5" selects the two-step dummy question.
    /// </summary>
    private string difficulty;

    //Game Variables
    public bool bool_Tutorial;
    /// <summary>
    /// While true, Anim_Submit does nothing; it is set in OnStart and at each submit, and cleared
    /// only when Anim_Start finishes setting up a round.
    /// </summary>
    public bool bool_Submitting;
    public bool bool_QuestionCorrect;
    /// <summary>
    /// Index into tutorialStepObjectList of the next step GoToNextTutorialStep will show.
    /// </summary>
    public int tutorialIndex;
    public GameObject tutorial_Objects;
    List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public int startZappleCount;
    /// <summary>
    /// One signed count per step: "Add N" gives N and "Remove N" gives -N, so "Add 3,Remove 1"
    /// gives [3, -1].
    /// </summary>
    public List<int> list_MoveNum = new List<int>();
    /// <summary>
    /// Display text per step, e.g. "- Add 3 Zapples"; the entry at moveNumInt is what i_Label
    /// shows.
    /// </summary>
    public List<string> list_Instructions = new List<string>();

    string instruction;
    /// <summary>
    /// Set during the 1.2 s dispense wait so a second DispenseIEnum started meanwhile does nothing.
    /// </summary>
    bool isDispensing;
    /// <summary>
    /// True once the answer panel is in place; DispenseIEnum and the check coroutine stop
    /// dispensing from then on.
    /// </summary>
    public bool isPart2;
    /// <summary>
    /// Compared with startZappleCount while the round loads, then with list_MoveNum, so on a Remove
    /// step it must reach the negative count.
    /// </summary>
    public int noOfZapplesMoved;
    /// <summary>
    /// Current step, used as the index into both list_MoveNum and list_Instructions.
    /// </summary>
    public int moveNumInt;
    public UILabel i_Label;
    public UILabel a_Label;
    public GameObject zapple;
    public GameObject zappleSpawn;
    public GameObject dispenser;
    public GameObject container;
    public GameObject oven;
    public GameObject part1;
    public GameObject part2;
    public GameObject pie_Yay;
    public GameObject pie_Nay;

    //Animation
    public GameObject chef;
    public GameObject finger;
    public GameObject numbers;
    public List<GameTutorialAnimation> list_TutorialAnims = new List<GameTutorialAnimation>();

    //Audio Clip
    public AudioClip audio_PieLeaves;
    public AudioClip audio_ZappleDisappear;
    public AudioClip audio_ZapplePressed;
    public AudioClip audio_ZappleSpawned;
    public AudioClip audio_DispenserCharge;
    public AudioClip audio_ContainerMove;
    public AudioClip audio_Yay;
    public AudioClip audio_Nay;
    Animator dispenserAnimator;
    Animator ovenAnimator;
    Animator chefAnimator;
    Animator fingerAnimator;
    Animator numbersAnimator;
    TweenPosition containerTweenPos;
    TweenPosition dispenserTweenPos;
    TweenPosition part1TweenPos;
    TweenPosition part2TweenPos;
    TweenPosition pieYayTweenPos;
    TweenPosition pieNayTweenPos;
    AudioSource audioSource;

    //Question JSON
    public class JsonResponse_P286 : JsonResponse
    {
        public ResponseData_P286 data { get; set; }
    }

    public class ResponseData_P286 : ResponseData
    {
        public List<ResponseQuestion_P286> questions { get; set; }
    }

    public class ResponseQuestion_P286 : ResponseQuestion
    {
        /// <summary>
        /// Parsed with int.Parse as the starting zapple count.
        /// </summary>
        public string question_param_1 { get; set; }
        /// <summary>
        /// The comma-separated step list, e.g. "Add 3,Remove 1".
        /// </summary>
        public string question_param_2 { get; set; }
    }

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P286>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Only valid when questionData was loaded; callers check for null first.
    /// </summary>
    protected ResponseQuestion_P286 GetCurrentQuestion()
    {
        return questionData.data.questions[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Caches animators and tweens, hides every digit sprite and fills the "Zapple" pool with 30
    /// objects. bool_Submitting starts true so no submit can run before a round is set up.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        bool_Submitting = true;
        zapple.GetComponent<ZapplePie_Zapple>().gameManager = this;
        chef.SetActive(false);
        finger.SetActive(false);
        dispenserAnimator = dispenser.transform.GetChild(0).GetComponent<Animator>();
        ovenAnimator = oven.transform.GetChild(0).GetComponent<Animator>();
        chefAnimator = chef.transform.GetChild(0).GetComponent<Animator>();
        fingerAnimator = finger.GetComponent<Animator>();
        numbersAnimator = numbers.transform.GetChild(0).GetComponent<Animator>();
        foreach (Transform zapple in numbers.transform.GetChild(0).GetChild(0))
        {
            zapple.gameObject.SetActive(false);
        }
        containerTweenPos = container.GetComponent<TweenPosition>();
        containerTweenPos.ResetToBeginning();
        dispenserTweenPos = dispenser.GetComponent<TweenPosition>();
        dispenserTweenPos.ResetToBeginning();
        part1TweenPos = part1.GetComponent<TweenPosition>();
        part1TweenPos.ResetToBeginning();
        part2TweenPos = part2.GetComponent<TweenPosition>();
        part2TweenPos.ResetToBeginning();
        pieYayTweenPos = pie_Yay.GetComponent<TweenPosition>();
        // Both pies start at the end pose of their tweens; Anim_Submit rewinds only the one
        // matching the result.
        pie_Yay.transform.localPosition = pieYayTweenPos.to;
        pieNayTweenPos = pie_Nay.GetComponent<TweenPosition>();
        pie_Nay.transform.localPosition = pieNayTweenPos.to;
        audioSource = GetComponent<AudioSource>();
        PoolingSystem.Instance.Register("Zapple", zapple);
        PoolingSystem.Instance.Create("Zapple", 30);

        isPart2 = false;
        // Returns zapples left in the container to the pool.
        foreach (Transform zapple in container.transform)
        {
            if (zapple.name.Contains("Zapple"))
            {
                PoolingSystem.Instance.Destroy(zapple.gameObject);
            }
        }
        // Child 0 is the dispenser itself; a child at index 1 is a dispensed zapple still waiting
        // there.
        if (dispenser.transform.childCount > 1)
        {
            Destroy(dispenser.transform.GetChild(1).gameObject);
        }

        bool_Tutorial = false;
        tutorialStepObjectList.Clear();
        // Steps are taken in hierarchy order, and tutorialIndex counts through them.
        foreach (Transform _tutorialObject in tutorial_Objects.transform)
        {
            tutorialStepObjectList.Add(_tutorialObject.gameObject);
        }
        foreach (GameObject _tutorialObject in tutorialStepObjectList)
        {
            _tutorialObject.SetActive(false);
        }
    }
    protected override void SetUpGame()
    {
       
    }

    protected override void OnJsonDataDeserialized()
    {
        if(questionData != null)
        {
           difficulty = GetCurrentQuestion().difficulty;
        }
        else
        {
            // Without question data the difficulty falls back to "5".
            difficulty = "5";
        }
        Debug.Log(difficulty);
    }

    protected override void OnGameStarted()
    {
        //Update UI
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    protected override void InitializeQuestion()
    {
        //Initialize Question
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

    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        // Difficulty "5" gives start 1, "Add 3,Remove 1" and answer "3" (1 + 3 - 1); any other
        // value gives "Add 3" and answer "4".
        if(difficulty != "5")
        {
            startZappleCount = 1;
            instruction = "Add 3";
            answer = "4";
        }
        else
        {
            startZappleCount = 1;
            instruction = "Add 3,Remove 1";
            answer = "3";
        }
        
        
    }

    /// <summary>
    /// Resets the round state, then plays the intro and the loading of the starting zapples. It
    /// ends by opening the first step and allowing submission.
    /// </summary>
    IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");
        isPart2 = false;
        a_Label.text = "0";
        noOfZapplesMoved = moveNumInt = 0;
        pie_Yay.transform.localPosition = pieYayTweenPos.to;
        pie_Nay.transform.localPosition = pieNayTweenPos.to;
        // The digit animation stays off until the answer part is reached.
        numbersAnimator.enabled = false;
        foreach (Transform zapple in container.transform)
        {
            if (zapple.name.Contains("Zapple"))
            {
                PoolingSystem.Instance.Destroy(zapple.gameObject);
            }

        }
        // Clears a zapple that was still waiting in the dispenser from the previous round.
        if (dispenser.transform.childCount > 1)
        {
            PoolingSystem.Instance.Destroy(dispenser.transform.GetChild(1).gameObject);
        }
        
        chef.SetActive(true);
        chefAnimator.Play("Char_WalkIn");
        yield return new WaitForSeconds(2.5f);

        chefAnimator.Play("Char_Idle1");
        container.SetActive(true);
        containerTweenPos.ResetToBeginning();
        containerTweenPos.PlayForward();
        audioSource.PlayOneShot(audio_ContainerMove);
        yield return new WaitForSeconds(containerTweenPos.duration);
        for (int i = 0; i < startZappleCount; i++)
        {
            GameObject newZapple = Zapple_New();
            newZapple.transform.parent = zappleSpawn.transform;
            newZapple.transform.localPosition = new Vector2(UnityEngine.Random.Range(-25, 25), 0);
            newZapple.transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-15, 15));
            newZapple.transform.localScale = Vector3.one;
            // Zapple_New turns dragging on, so it is turned off here for the starting zapples.
            newZapple.GetComponent<UIDragObject>().enabled = false;
            audioSource.PlayOneShot(audio_ZappleSpawned);
            yield return new WaitForSeconds(0.1f);
        }

        // Polls every 0.1 s until noOfZapplesMoved equals startZappleCount; the counter is then
        // cleared for the first step.
        while(noOfZapplesMoved != startZappleCount)
        {
           yield return new WaitForSeconds(0.1f);
        }
        noOfZapplesMoved = 0;
        yield return new WaitForSeconds(1f);

        dispenserTweenPos.PlayForward();
        yield return new WaitForSeconds(dispenserTweenPos.duration);

        part1TweenPos.PlayForward();
        yield return new WaitForSeconds(part1TweenPos.duration);
        // On a Remove step the zapples already in the container are made draggable so they can be
        // taken out.
        if (list_Instructions[moveNumInt].Contains("Remove"))
        {
            foreach (Transform zapple in container.transform)
            {
                if (zapple.name.Contains("Zapple"))
                {
                    zapple.GetComponent<UIDragObject>().enabled = true;
                }
            }
        }
        // Does nothing when the first step is a Remove, because its count is negative.
        Dispense();
        
        finger.SetActive(true);
        // Picks the finger hint that matches the direction of the first step.
        if (list_Instructions[moveNumInt].Contains("Add"))
        {
            fingerAnimator.Play("Finger_DragIn");
        }
        else if (list_Instructions[moveNumInt].Contains("Remove"))
        {
            fingerAnimator.Play("Finger_DragOut");
        }

        // Shows tutorial step 0 when a tutorial round first gets this far.
        if (bool_Tutorial && tutorialIndex == 0)
        {
            GoToNextTutorialStep();
        }

        // Only from here can Anim_Submit run.
        bool_Submitting = false;
    }

    /// <summary>
    /// Because it returns at once while bool_Submitting is true, repeated presses are ignored. Both
    /// submit entry points and the button route through here.
    /// </summary>
    IEnumerator Anim_Submit()
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;

            foreach (GameObject _tutorialObject in tutorialStepObjectList)
            {
                _tutorialObject.SetActive(false);
            }

            chefAnimator.Play("Null");
            foreach (Transform zapple in numbers.transform.GetChild(0).GetChild(0))
            {
                zapple.gameObject.SetActive(false);
            }
            part2TweenPos.PlayReverse();
            yield return new WaitForSeconds(part2TweenPos.duration);
            dispenserTweenPos.PlayReverse();
            yield return new WaitForSeconds(dispenserTweenPos.duration);
            ovenAnimator.Play("Oven_Enter");
            yield return new WaitForSeconds(0.2f);
            container.SetActive(false);
            yield return new WaitForSeconds(0.85f);
            ovenAnimator.Play("Oven_Processing");
            yield return new WaitForSeconds(1.4f);
            // The check is an exact text match, so a_Label "3" matches answer "3" but "03" would
            // not.
            if (a_Label.text == answer)
            {
                bool_QuestionCorrect = true;
                // Puts the matching pie at its start pose while the oven exits; PlayForward sends
                // it off again after the chef walks out.
                pieYayTweenPos.ResetToBeginning();
            }
            else
            {
                bool_QuestionCorrect = false;
                pieNayTweenPos.ResetToBeginning();
            }
            ovenAnimator.Play("Oven_Exit");
            yield return new WaitForSeconds(1f);
            
            if(bool_QuestionCorrect)
            {
               chefAnimator.Play("Char_Win");
               chef.GetComponent<AudioSource>().PlayOneShot(audio_Yay);
            }
            else
            {
               chefAnimator.Play("Char_Lose");
                chef.GetComponent<AudioSource>().PlayOneShot(audio_Nay);
            }
            yield return new WaitForSeconds(2f);
            
            if (bool_QuestionCorrect)
            {
                chefAnimator.Play("Char_WalkOutWin");
            }
            else
            {
                chefAnimator.Play("Char_WalkOutLose");
            }
            yield return new WaitForSeconds(1f);

            if (bool_QuestionCorrect)
            {
                pieYayTweenPos.PlayForward();
            }
            else
            {
                pieNayTweenPos.PlayForward();
            }
            audioSource.PlayOneShot(audio_PieLeaves);

            // Tutorial rounds go to Question_TutorialSubmit and are not scored.
            if (bool_Tutorial)
            {
                StartCoroutine(Question_TutorialSubmit());
            }
            else
            {
                StartCoroutine(Question_Submit());
            }
        }
    }

    public void Dispense()
    {
        StartCoroutine(DispenseIEnum());
    }

    IEnumerator DispenseIEnum()
    {
        // Dispenses only before the answer part, when no dispense is in progress, no zapple is
        // waiting in the dispenser, and the current step is an Add.
        if (!isPart2 && !isDispensing && dispenser.transform.childCount <= 1 && list_MoveNum[moveNumInt] > 0)
        {
            Debug.Log("Dispensing");
            isDispensing = true;
            dispenserAnimator.Play("ZappleDispenser_ApplePopOut");
            audioSource.PlayOneShot(audio_DispenserCharge);
            yield return new WaitForSeconds(1.2f);
            GameObject newZapple = Zapple_New();
            // As child 1 of the dispenser, the zapple is what the childCount > 1 checks elsewhere
            // detect as waiting.
            newZapple.transform.parent = dispenser.transform;
            newZapple.transform.localPosition = new Vector2(-5, 325);
            newZapple.transform.localScale = Vector3.one;
            audioSource.PlayOneShot(audio_ZappleSpawned);
            dispenserAnimator.Play("Null");
            isDispensing = false;
        }
    }

    /// <summary>
    /// Adds a zapple at the spawn point like the starting ones, but leaves dragging on as
    /// Zapple_New set it.
    /// </summary>
    public void Respawn()
    {
        Debug.Log("Respawn");
        GameObject newZapple = Zapple_New();
        newZapple.transform.parent = zappleSpawn.transform;
        newZapple.transform.localPosition = new Vector2(UnityEngine.Random.Range(-25, 25), 0);
        newZapple.transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-15, 15));
        newZapple.transform.localScale = Vector3.one;
        audioSource.PlayOneShot(audio_ZappleSpawned);
    }

    public void ZappleMoved_Check()
    {
        StartCoroutine(ZappleMoved_CheckIEnum());
    }

    /// <summary>
    /// Runs after each move. It advances the step once the counter matches, and otherwise refills
    /// the dispenser.
    /// </summary>
    IEnumerator ZappleMoved_CheckIEnum()
    {
        Debug.Log("Checking how many zapples moved: " + noOfZapplesMoved);
        // With steps [3, -1] at index 0, this passes when the counter reaches 3.
        if (noOfZapplesMoved == list_MoveNum[moveNumInt])
        {
            Debug.Log("Move Num Check Passed");
            foreach (Transform zapple in container.transform)
            {
                if (zapple.name.Contains("Zapple"))
                {
                    zapple.GetComponent<UIDragObject>().enabled = false;
                }
            }
            moveNumInt++;
            part1TweenPos.PlayReverse();
            yield return new WaitForSeconds(part1TweenPos.duration);
            // Continues only while both lists have an entry at the new index; an unrecognised step
            // adds display text but no count.
            if (moveNumInt < list_MoveNum.Count && moveNumInt < list_Instructions.Count)
            {
                Debug.Log("Moving to Instruction " + (moveNumInt + 1));
                noOfZapplesMoved = 0;
                foreach (Transform zapple in container.transform)
                {
                    if (zapple.name.Contains("Zapple"))
                    {
                        Debug.Log(list_Instructions[moveNumInt]);
                        // Stops any leftover motion before the next step starts.
                        zapple.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                        if (list_Instructions[moveNumInt].Contains("Remove"))
                        {
                            zapple.GetComponent<UIDragObject>().enabled = true;
                        }
                    }
                }
                ILabel_Update();
                part1TweenPos.PlayForward();
                yield return new WaitForSeconds(part1TweenPos.duration);
            }
            else
            {
                Debug.Log("Moving to Answering Part");
                foreach (GameObject _tutorialObject in tutorialStepObjectList)
                {
                    _tutorialObject.SetActive(false);
                }
                if (dispenser.transform.childCount > 1)
                {
                    PoolingSystem.Instance.Destroy(dispenser.transform.GetChild(1).gameObject);
                }
                part2TweenPos.PlayForward();
                yield return new WaitForSeconds(part2TweenPos.duration);
                // Set only after the answer panel has slid in, which ends dispensing for the
                // round.
                numbersAnimator.enabled = isPart2 = true;
                if (bool_Tutorial && tutorialIndex == 1)
                {
                    GoToNextTutorialStep();
                }
            }
        }
        else if(!isPart2 && dispenser.transform.childCount <= 1 && !bool_Submitting)
        {
            Dispense();
        }
    }

    /// <summary>
    /// Shows a_Label's value as digit sprites, where child n of numPosition is digit n, then plays
    /// the counting animation.
    /// </summary>
    public void Anim_Numbers()
    {
        Transform numPosition = numbers.transform.GetChild(0).GetChild(0);
        foreach(Transform zapple in numPosition)
        {
            zapple.gameObject.SetActive(false);
        }
        // A single digit is centred, e.g. 7 shows child 7 at the origin.
        if (int.Parse(a_Label.text) < 10)
        {
            numPosition.GetChild(int.Parse(a_Label.text)).gameObject.SetActive(true);
            numPosition.GetChild(int.Parse(a_Label.text)).localPosition = Vector2.zero;
        }
        else if (int.Parse(a_Label.text) < 20)
        {
            // For 10 to 19, child 1 is placed at -90 and child (value - 10) at 90; 15 shows
            // children 1 and 5.
            numPosition.GetChild(1).gameObject.SetActive(true);
            numPosition.GetChild(1).localPosition = new Vector2(-90, 0);
            // Child 1 is already on the left, so 11 uses child 10 for its right-hand digit.
            if (a_Label.text == "11")
            {
                numPosition.GetChild(10).gameObject.SetActive(true);
                numPosition.GetChild(10).localPosition = new Vector2(90, 0);
            }
            else
            {
                numPosition.GetChild(int.Parse(a_Label.text) - 10).gameObject.SetActive(true);
                numPosition.GetChild(int.Parse(a_Label.text) - 10).localPosition = new Vector2(90, 0);
            }
        }
        else
        {
            // Any value of 20 or more shows children 2 and 0.
            numPosition.GetChild(2).gameObject.SetActive(true);
            numPosition.GetChild(2).localPosition = new Vector2(-95, 0);
            numPosition.GetChild(0).gameObject.SetActive(true);
            numPosition.GetChild(0).localPosition = new Vector2(95, 0);
        }
        numbersAnimator.Play("Numbers_Counting");
    }

    /// <summary>
    /// Takes a zapple from the pool and resets state that a reused object may carry. It clears
    /// velocity, sets gravity scale 0.2, sets isOutside with drag and collider on, and clears the
    /// highlight. It also shows child 0 and hides child 1.
    /// </summary>
    GameObject Zapple_New()
    {
        GameObject newZapple = PoolingSystem.Instance.Spawn("Zapple");
        newZapple.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        newZapple.GetComponent<Rigidbody2D>().gravityScale = 0.2f;
        Collider2D zappleCollider2D = newZapple.GetComponent<CircleCollider2D>();
        bool _bool = newZapple.GetComponent<ZapplePie_Zapple>().isOutside = true;
        newZapple.GetComponent<UIDragObject>().enabled = _bool;
        zappleCollider2D.enabled = _bool;
        newZapple.GetComponent<ZapplePie_Zapple>().isHighlighted = false;
        GameObject shine = newZapple.transform.GetChild(2).gameObject;
        newZapple.transform.GetChild(0).gameObject.SetActive(true);
        newZapple.transform.GetChild(1).gameObject.SetActive(false);
        // The shine tween is rewound if it last ran forward, and played back otherwise.
        if (shine.GetComponent<TweenScale>().direction == AnimationOrTween.Direction.Forward)
        {
            shine.GetComponent<TweenScale>().ResetToBeginning();
        }
        else
        {
            shine.GetComponent<TweenScale>().PlayReverse();
        }
        return newZapple;
        
    }

    /// <summary>
    /// Shows the current step, swapping its English keywords for localized text.
    /// </summary>
    void ILabel_Update()
    {
        i_Label.text = list_Instructions[moveNumInt];
        i_Label.text = i_Label.text.Replace("Add", GameSetting.GetLocalizedString("Add"));
        i_Label.text = i_Label.text.Replace("more", GameSetting.GetLocalizedString("more"));
        i_Label.text = i_Label.text.Replace("Remove", GameSetting.GetLocalizedString("Remove"));
    }

    public void Button_Submit()
    {
        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// Tutorial rounds and rounds without question data always use the dummy question.
    /// </summary>
    void Question_SetUp()
    {
        Debug.Log("Setting Up Question");
        if(questionData != null)
        {
            difficulty = GetCurrentQuestion().difficulty;
        }
        else
        {
            difficulty = "5";
        }
        if(bool_Tutorial || questionData == null)
        {
            GenerateDummyQuestions();
        }
        else
        {
            Debug.Log("Question Found");
            startZappleCount = int.Parse(GetCurrentQuestion().question_param_1);
            instruction = GetCurrentQuestion().question_param_2;
            answer = GetCurrentQuestion().answer;
        }
        Debug.Log("S : " + startZappleCount + ", I: " + instruction + ", A: " + answer + ", D: " + difficulty);
        
        // Clears the counters and lists so a new round never keeps steps from the last one.
        noOfZapplesMoved = moveNumInt = 0;
        list_Instructions.Clear();
        list_MoveNum.Clear();

        string[] _instructions = instruction.Split(',');
        foreach(string _instruction in _instructions)
        {
            if (_instruction.Contains("Add "))
            {
                // Strips " more" so "Add 2 more" parses as 2.
                string temp = _instruction.Replace(" more", string.Empty);
                list_MoveNum.Add(int.Parse(temp.Replace("Add ", string.Empty)));
            }
            else if (_instruction.Contains("Remove "))
            {
                // Remove counts are stored negative, e.g. "Remove 1" gives -1.
                list_MoveNum.Add(int.Parse(_instruction.Replace("Remove ", string.Empty)) * -1);
            }
            else
            {
                Debug.Log("Unknown Instruction: " + _instruction);
            }
            // Every piece gets display text, even one matching neither keyword.
            list_Instructions.Add("- " + _instruction + " Zapples");
        }

        ILabel_Update();
        StartCoroutine(Anim_Start());
    }

    IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");
        JsonAnswer userAnswer = new JsonAnswer();
        if (bool_QuestionCorrect)
        {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
        }
        else
        {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";
            ShowWrong();
        }
        yield return new WaitForSeconds(1f);
       
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, string.Empty, string.Empty);

        yield return new WaitForSeconds(0.5f);
        int _userCorrectCount = GetUserCorrectCount();
        if (_userCorrectCount > 0)
        {
            // The score text is the correct count followed by "000", so 4 correct shows "4000"; it
            // is left unchanged at zero.
            SetUserScore(_userCorrectCount.ToString() + "000");
        }

        GameObject _userScoreObject = GetUserScoreObject();
        TweenScale.Begin(_userScoreObject, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);
        TweenScale.Begin(_userScoreObject, 0.4f, Vector3.one);

        yield return new WaitForSeconds(0.5f);

        // Answers are recorded only for loaded questions, never for dummy ones.
        if (questionData != null) {
			userAnswer.question_id = GetCurrentQuestion().id;
			userAnswer.answer = a_Label.text;
			AddUserAnswerIntoList(userAnswer);
			Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);
		}

		// In accuracy mode, one wrong answer resets the correct count and ends the game.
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

    /// <summary>
    /// After the result is shown, the tutorial step is moved on and a new round is started through
    /// InitializeQuestion.
    /// </summary>
    IEnumerator Question_TutorialSubmit()
    {
        Debug.Log("Question Tutorial Submit");
        if (bool_QuestionCorrect)
        {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            yield return new WaitForSeconds(2f);
            // On a correct answer the index is advanced before the next step is shown, and the
            // tutorial flag is cleared so the next round uses real question data.
            tutorialIndex++;
            GoToNextTutorialStep();
            bool_Tutorial = false;
        }
        else
        {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            yield return new WaitForSeconds(2f);
            GoToNextTutorialStep();
            // Undoes the increment GoToNextTutorialStep makes during tutorial status, so the index
            // stays on the step just shown.
            tutorialIndex--;
        }
        RunNextQuestionAnimation();
    }

    /// <summary>
    /// Hides every step, then shows the one at tutorialIndex, or starts the game once the index
    /// passes the end of the list. The index is advanced during tutorial status and reset to 0
    /// otherwise; e.g. index 0 shows step 0 and leaves 1.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject _tutorialObject in tutorialStepObjectList)
        {
            _tutorialObject.SetActive(false);
        }
        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        else
        {
            StartGame();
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
