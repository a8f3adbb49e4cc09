/*
 * Runs one feeding quiz round for planet "204" or planet "244", chosen by planetID. Awake requests
 * the questions, ConvertedReturnGETJSON parses them and shows the tutorial prompt, and
 * Panel_ToGame or Panel_ToTutorial starts the first question. Game_QuestionSetup picks the current
 * question and AnsSpawn builds a shuffled set of answer nodes and cycles them across the screen.
 * Each fed answer comes in through AnswerListAdd, which fills the hunger or sick bar and calls
 * Game_QuestionSubmit once the question is decided. The submit coroutine plays the result card,
 * records the answer and then either moves to the next question or calls postResult, which scores
 * the round, posts it as JSON and opens the results panel. Shared per-question state such as
 * bool_Submitting, wrongCount, arr_AnsList and the field answer is reset in Game_QuestionSetup and
 * read across these coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// MonoBehaviour that expects its public references to be assigned in the scene: Awake dereferences
/// panel_Loading, object_TutorialObjects, scientist, question_Label and scientistSpeech without
/// null checks.
/// </summary>
public class GameManager_AlienFeeder_AL : MonoBehaviour {

    /// <summary>
    /// All planet-specific behaviour is chosen by exact string match against "204" and "244". Awake
    /// sets the pass thresholds only for these two, so any other value leaves wrongPassInt and
    /// answerIntMax at zero. The value is also sent with the question request.
    /// </summary>
    public string planetID;
    public string gameTitle;
    /// <summary>
    /// Compared with GameSetting.GameTypeID.ACCURACY in Game_QuestionSubmitIenum, where a single
    /// wrong answer ends the round.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Parsed server response, set in ConvertedReturnGETJSON or useLocalData and read by nearly
    /// every gameplay method, so none of them may run before it is filled. Its
    /// data.status.difficulty string, compared against "1" to "5", drives the odd/even rule, the
    /// alien choice and answer generation.
    /// </summary>
    JsonResponse_AlienFeeder sQuestions;
    /// <summary>
    /// Zero-based index into sQuestions.data.questions. It is advanced only after a non-tutorial
    /// submit, and once it passes 4 the round ends, so five questions are played.
    /// </summary>
    public int int_QuestionInt;
    /// <summary>
    /// Set by Game_QuestionSubmit so that answers arriving during the result animation cannot
    /// submit twice, and cleared at the end of either submit coroutine. FastForward and SlowDown do
    /// nothing while it is set.
    /// </summary>
    bool bool_Submitting;
    /// <summary>
    /// Outcome of the current question. AnswerListAdd or Calculate writes it just before
    /// submitting, and both submit coroutines read it.
    /// </summary>
    bool bool_QuestionCorrect;
    public GameObject panel_Loading, panel_GUI, panel_Game, panel_Pause, panel_Results;
    public GameObject object_CardCorrect, object_CardWrong;
    /// <summary>
    /// label_UserScore shows userCorrectCount with "000" appended. object_ProgressBar is updated
    /// once per scored question and hidden in postResult.
    /// </summary>
    public GameObject label_UserScore, label_HighScore, object_ProgressBar;
    public AudioClip audio_Correct, audio_Wrong;

    /// <summary>
    /// Passed unchanged to ResultPageScript.setScore together with the rank computed by
    /// GameUtilZap.
    /// </summary>
    public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

    /// <summary>
    /// Holds one entry per non-tutorial question submitted and is serialised as the answers list in
    /// postResult.
    /// </summary>
    List<Answer_AlienFeeder> userAnswerArr = new List<Answer_AlienFeeder>();

    /// <summary>
    /// Scratch state for splitting an equation such as "12-5" into str1, the operator str2 and
    /// str3. no3Bool turns true at the first non-digit so that later digits go to str3.
    /// </summary>
    bool no3Bool;
    float remainder;
    string str1, str2, str3;
    /// <summary>
    /// answer holds the value last checked and is what gets recorded for each question. q and a are
    /// the current question text and expected answer, set by Game_QuestionSetup.
    /// </summary>
    string answer, q, a;
    /// <summary>
    /// answerInt is a cursor over the spawned nodes. answerIntMax is how many nodes AnsSpawn
    /// creates per question: 20 for "204" and 5 for "244".
    /// </summary>
    int answerInt, answerIntMax;
    /// <summary>
    /// correctPassInt correct answers fill the hunger bar and pass the question. wrongPassInt
    /// misses fill the sick bar and fail it. wrongCount counts misses on the current question.
    /// </summary>
    int wrongCount, wrongPassInt, correctPassInt;
    /// <summary>
    /// Child of alien chosen for the current "204" question. Its Animator stateInt selects the
    /// idle, success and failure states.
    /// </summary>
    GameObject alienActive;
    /// <summary>
    /// Per-question answer pools, filled by AnsSpawn and cleared by Game_QuestionSetup.
    /// arr_JellyList holds plain numbers for "204" below difficulty 5, arr_EquatList holds equation
    /// strings otherwise, and arr_AnsList collects correct feeds.
    /// </summary>
    public List<int> arr_JellyList = new List<int>();
    public List<string> arr_EquatList = new List<string>();
    public List<string> arr_AnsList = new List<string>();
    /// <summary>
    /// Indexed with the same child index as the alien picked in AnsSpawn, so each list needs an
    /// entry for every alien child that can be picked.
    /// </summary>
    public List<Sprite> arr_EmoteSick = new List<Sprite>();
    public List<Sprite> arr_EmoteHunger = new List<Sprite>();
    public List<GameObject> arr_Alien = new List<GameObject>();
    /// <summary>
    /// Passed to GameUtilZap.calculateGameResult in postResult.
    /// </summary>
    float timeBonus = 240;
    public UILabel question_Label;
    public GameObject  alien, bowl, scientist, scientistSpeech;
    public GameObject answerObject, hungerBar, sickBar, answerSpawner ;
    public GameObject arrowPanelsContainer;
    /// <summary>
    /// Objects cloned under answer nodes on "244". kebab and skewer build the food, cake replaces
    /// it for difficulties 4 and 5, and plus goes between skewers.
    /// </summary>
    public GameObject kebab, skewer, cake, plus;
    /// <summary>
    /// Its BoxCollider2D is enabled on "244" only while answers are moving.
    /// </summary>
    public GameObject fastForward;

    public AudioClip audio_Yay, audio_Nay;

    List<GameObject> arr_PlateList;
    List<Vector2> arr_PopcornPos;

    int userCorrectCount;
    string playerCurrentDifficulty;
    float multiplier;
    bool isAcquiredSpeedBadge;
    bool isAcquiredAccuracyBadge;
    bool isPassed;
    int rank;
    int userAccuracy;
    int userScore;
    /// <summary>
    /// Index of the next tutorial step to show. bool_TutorialBool is true while the practice
    /// question is played, and it also pauses the time bonus in Update.
    /// </summary>
    int int_TutorialInt;
    bool bool_TutorialBool;
    public GameObject panel_TutorialConfirm;
    public GameObject object_TutorialObjects;
    /// <summary>
    /// Rebuilt in Awake from the children of object_TutorialObjects, in hierarchy order.
    /// </summary>
    public List<GameObject> list_TutorialSteps = new List<GameObject>();

    /// <summary>
    /// Starts the scored round from the tutorial prompt. With bool_TutorialBool still false,
    /// Game_QuestionSetup reads question 0 from the server data.
    /// </summary>
    public void Panel_ToGame() {
        panel_Loading.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        panel_Game.SetActive(true);
        Game_QuestionSetup();
    }

    /// <summary>
    /// The flag must be set before Game_QuestionSetup so that the fixed practice q and a are used.
    /// Tutorial_NextStep then shows step 0 and moves the cursor to 1. While the flag stays set,
    /// Game_QuestionSubmit routes the result to Tutorial_SubmitAnswer.
    /// </summary>
    public void Panel_ToTutorial() {
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = true;
        panel_Game.SetActive(true);
        Game_QuestionSetup();
        Tutorial_NextStep();
    }

    /// <summary>
    /// Tutorial counterpart of Game_QuestionSubmitIenum. It plays the same card, sounds and alien
    /// animations, but adds no score, records no answer, and leaves int_QuestionInt and the
    /// progress bar untouched.
    /// </summary>
    IEnumerator Tutorial_SubmitAnswer() {
        Debug.Log("Tutorial Question Submit");

        // Hides every hint so that none stays visible over the result card.
        foreach (GameObject tutorialStep in list_TutorialSteps) {
            tutorialStep.SetActive(false);
        }

        // Waits 0.4 s on "204" and 2 s on "244" before the card appears. Any other planetID does
        // not wait.
        if (planetID == "204") {
            yield return new WaitForSeconds(0.4f);
        } else if (planetID == "244") {
            yield return new WaitForSeconds(2f);
        }

        if (bool_QuestionCorrect) {
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(audio_Correct);
            GetComponent<AudioSource>().PlayOneShot(audio_Yay);

            if (planetID == "204") {
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 2);
            } else if (planetID == "244") {
                // PLAY ALIEN POP AND EVOLVE
                alien.GetComponent<Animator>().Rebind();
                // int_QuestionInt is still 0 during the tutorial, so this plays
                // AlienTamer_Evolve1.
                alien.GetComponent<Animator>().Play("AlienTamer_Evolve" + (int_QuestionInt + 1));
            }
        } else {
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);
            GetComponent<AudioSource>().PlayOneShot(audio_Nay);

            if (planetID == "204") {
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 3);
            } else if (planetID == "244") {
                // PLAY ALIEN FAILED
                alien.GetComponent<Animator>().Rebind();
                alien.GetComponent<Animator>().Play("AlienTamer_Failed");
            }
        }

        // The card shows for one second. On "204" a miss then switches the alien to stateInt 4 for
        // one more second before both cards hide.
        yield return new WaitForSeconds(1f);

        if (planetID == "204" && !bool_QuestionCorrect) {
            alienActive.GetComponent<Animator>().SetInteger("stateInt", 4);
        }
        yield return new WaitForSeconds(1f);

        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        // The card animators are turned off with the cards, and each is turned on again just
        // before its card is next shown.
        object_CardCorrect.GetComponent<Animator>().enabled = object_CardWrong.GetComponent<Animator>().enabled = false;

        // The score text is the correct count with three zeros appended, so 2 gives "2000". At
        // zero the label is left as it was.
        if (userCorrectCount > 0) {
            label_UserScore.GetComponent<UILabel>().text = userCorrectCount.ToString() + "000";
        }
        TweenScale.Begin(label_UserScore, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);
        TweenScale.Begin(label_UserScore, 0.4f, Vector3.one);

        // Cursor trace with three or more steps: it is 1 after Panel_ToTutorial. A correct answer
        // makes it 2, shows step 2, moves it to 3, and then drops the flag so the next setup loads
        // real question 0. A wrong answer shows step 1 and moves the cursor to 2, and the
        // decrement returns it to 1, so every retry shows step 1 again.
        if (bool_QuestionCorrect) {
            int_TutorialInt++;
            Tutorial_NextStep();
            bool_TutorialBool = false;
        } else {
            Tutorial_NextStep();
            int_TutorialInt--;
        }

        // Clears the guard before setting up the next question. Game_QuestionSetup then picks
        // practice or real data according to the flag just updated.
        bool_Submitting = false;
        Game_QuestionSetup();
    }

    /// <summary>
    /// Shows only the step at the cursor. Running past the last step ends the tutorial, and once
    /// the tutorial is over the cursor is reset to 0 instead of advanced.
    /// </summary>
    public void Tutorial_NextStep() {
        Debug.Log("Tutorial Step " + int_TutorialInt);
        foreach (GameObject tutorialStep in list_TutorialSteps) {
            tutorialStep.SetActive(false);
        }
        // With four steps, a cursor of 4 shows nothing and clears bool_TutorialBool, so the next
        // line resets the cursor to 0.
        if (int_TutorialInt < list_TutorialSteps.Count) {
            list_TutorialSteps[int_TutorialInt].SetActive(true);
        } else {
            bool_TutorialBool = false;
        }
        if (bool_TutorialBool) { int_TutorialInt++; }
        else { int_TutorialInt = 0; }
    }

    /// <summary>
    /// Prepares the scene and starts the question request. Play waits until ConvertedReturnGETJSON
    /// hides the loading panel and shows the tutorial prompt.
    /// </summary>
    void Awake () {
        panel_Loading.SetActive(true);

        // On "244" the fast-forward button stays inert until AnsSpawn launches answers.
        if (planetID == "244") {
            fastForward.GetComponent<BoxCollider2D>().enabled = false;
        }

        // Cleared first so that any entries set in the inspector are replaced by the actual
        // children.
        list_TutorialSteps.Clear();
        foreach (Transform tutorialStep in object_TutorialObjects.transform) {
            list_TutorialSteps.Add(tutorialStep.gameObject);
        }

        // Puts these tweens at their start state, so the later PlayForward calls move them from
        // there.
        scientist.GetComponent<TweenPosition>().ResetToBeginning();
        question_Label.GetComponent<TweenScale>().ResetToBeginning();
        scientistSpeech.GetComponent<TweenScale>().ResetToBeginning();

        // One correct feed completes a question on both planets. "204" allows two misses and fails
        // on the third, while "244" fails on the first miss.
        correctPassInt = 1;
        if (planetID == "204") {
            wrongPassInt = 3;
            answerIntMax = 20;
        } else if (planetID == "244") {
            wrongPassInt = 1;
            answerIntMax = 5;
        }

        GETQuestion();
    }

    void Update () {
        // The time bonus runs down whenever no card and no results are showing, but not while
        // loading, on the tutorial prompt or in the tutorial. It starts at 240 and can go below zero.
        if (!panel_Loading.activeSelf && !panel_TutorialConfirm.activeSelf && !bool_TutorialBool && !panel_Results.activeSelf && !object_CardCorrect.activeSelf && !object_CardWrong.activeSelf) {
            timeBonus -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Re-checks every collected answer against the parity rule of the current difficulty: odd for
    /// "1" and "3", even for "2", "4" and "5". It stops at the first failure, so
    /// bool_QuestionCorrect ends true only if all pass. An empty list leaves the flag unchanged.
    /// The shared answer and str fields are overwritten along the way.
    /// </summary>
    void Calculate () {
        foreach (string s in arr_AnsList) {
            answer = s;
            no3Bool = false;
            str1 = str2 = str3 = null;

            // Difficulty 5 answers are equation strings. Spaces are skipped, digits before the
            // operator go to str1 and digits after it go to str3, so "10+7" evaluates to 17.
            if (sQuestions.data.status.difficulty == "5") {
                foreach (char c in answer) {
                    if (c.ToString() != " " && c.ToString() != null) {
                        int i = 0;
                        if (int.TryParse(c.ToString(), out i)) {
                            if (!no3Bool) {
                                str1 += c.ToString();
                            } else {
                                str3 += c.ToString();
                            }
                        } else {
                            no3Bool = true;
                            str2 = c.ToString();
                        }
                    }
                }
                if (str2 == "+") {
                    answer = (int.Parse(str1) + int.Parse(str3)).ToString();
                } else if (str2 == "-") {
                    answer = (int.Parse(str1) - int.Parse(str3)).ToString();
                }
            }
            
            // % 2 of a negative odd number is -1, so the != 0 test still reads it as odd. For
            // example, "3-8" gives -5.
            remainder = int.Parse(answer) % 2;
            if (remainder != 0) {
                if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "3") {
                    bool_QuestionCorrect = true;
                } else {
                    bool_QuestionCorrect = false;
                    break;
                }
            } else {
                if (sQuestions.data.status.difficulty == "2" || sQuestions.data.status.difficulty == "4" || sQuestions.data.status.difficulty == "5") {
                    bool_QuestionCorrect = true;
                } else {
                    bool_QuestionCorrect = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// All the work happens before the first yield, and StartCoroutine runs a coroutine up to its
    /// first yield at once. The list and bar are therefore already updated when AnswerListAdd
    /// checks the counts right after starting it.
    /// </summary>
    IEnumerator HungerBarAnim(string ans) {
        arr_AnsList.Add(ans);
        // Fill height is the bar height / correctPassInt * count in integer maths. With one needed
        // answer, a 300-high bar fills completely on the first correct feed.
        hungerBar.transform.GetChild(0).GetComponent<UIWidget>().height = hungerBar.GetComponent<UIWidget>().height / correctPassInt * arr_AnsList.Count;

        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Counts a miss and grows the sick bar by one step. As with HungerBarAnim, wrongCount is
    /// updated before AnswerListAdd checks it.
    /// </summary>
    IEnumerator SickBarAnim() {
        wrongCount++;
        // With the "204" threshold of 3, a 300-high bar shows 100, 200 and then 300 for the first
        // three misses. On "244" the first miss fills it.
        sickBar.transform.GetChild(0).GetComponent<UIWidget>().height = sickBar.GetComponent<UIWidget>().height / wrongPassInt * wrongCount;

        // The scientist does not appear during the tutorial.
        if (!bool_TutorialBool) {
            StartCoroutine(ScientistAnim());
        }

        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Slides the scientist and speech bubble in with a message about the miss, holds for one
    /// second, then clears the text and plays both tweens back.
    /// </summary>
    IEnumerator ScientistAnim() {
        int diff = int.Parse(sQuestions.data.status.difficulty);

        // SCIENTIST ANIMATION
        if (planetID == "204") {
            // On "204" the message names the parity that the difficulty asks for, matching the
            // rule in AnswerListAdd.
            if (diff == 1 || diff == 3) {
                scientistSpeech.transform.GetChild(0).GetComponent<UILabel>().text = GameSetting.GetLocalizedString("That is not an odd number!");
            } else if (diff == 2 || diff == 4 || diff == 5) {
                scientistSpeech.transform.GetChild(0).GetComponent<UILabel>().text = GameSetting.GetLocalizedString("That is not an even number!");
            }
        } else if (planetID == "244") {
            scientistSpeech.transform.GetChild(0).GetComponent<UILabel>().text = GameSetting.GetLocalizedString("That is not correct!");
        }
        scientist.GetComponent<Animator>().SetBool("Wrong", true);
        scientist.GetComponent<TweenPosition>().PlayForward();
        scientistSpeech.GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(1);
        scientistSpeech.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
        scientist.GetComponent<Animator>().SetBool("Wrong", false);
        scientist.GetComponent<TweenPosition>().PlayReverse();
        scientistSpeech.GetComponent<TweenScale>().PlayReverse();
    }

    /// <summary>
    /// Judges one fed answer, grows the matching bar, and decides whether the question is finished.
    /// "204" checks the parity of ans, evaluating difficulty-5 equations first. "244" compares ans
    /// with the expected a by exact string equality. The field answer is overwritten here, and
    /// Game_QuestionSubmitIenum later records it.
    /// </summary>
    public void AnswerListAdd(string ans) {

        // CHECK ANSWER (AL)
        if (planetID == "204") {
            answer = ans;
            no3Bool = false;
            str1 = str2 = str3 = null;

            // Example for difficulty 5, where even is wanted: "3+4" evaluates to 7, which is odd,
            // so it counts as a miss. "6+6" gives 12 and fills the hunger bar.
            if (sQuestions.data.status.difficulty == "5") {
                foreach (char c in answer) {
                    if (c.ToString() != " " && c.ToString() != null) {
                        int i = 0;
                        if (int.TryParse(c.ToString(), out i)) {
                            if (!no3Bool) {
                                str1 += c.ToString();
                            } else {
                                str3 += c.ToString();
                            }
                        } else {
                            no3Bool = true;
                            str2 = c.ToString();
                        }
                    }
                }
                if (str2 == "+") {
                    answer = (int.Parse(str1) + int.Parse(str3)).ToString();
                } else if (str2 == "-") {
                    answer = (int.Parse(str1) - int.Parse(str3)).ToString();
                }
            }

            remainder = int.Parse(answer) % 2;
            if (remainder != 0) {
                if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "3") {
                    StartCoroutine(HungerBarAnim(ans));
                } else {
                    StartCoroutine(SickBarAnim());
                }
            } else {
                if (sQuestions.data.status.difficulty == "2" || sQuestions.data.status.difficulty == "4" || sQuestions.data.status.difficulty == "5") {
                    StartCoroutine(HungerBarAnim(ans));
                } else {
                    StartCoroutine(SickBarAnim());
                }
            }
        } else if (planetID == "244") {
            // answer becomes the expected a rather than ans, so the value recorded for "244" is
            // the expected one.
            Debug.Log(ans + ", " + a);
            answer = a;
            if (ans == answer) { StartCoroutine(HungerBarAnim(ans)); }
            else { StartCoroutine(SickBarAnim()); }
        }

        // The bars were updated synchronously above, so the counts here already include this
        // answer. Below the miss limit, the question passes once one correct answer is in:
        // difficulty 5 tests 1 and the others test correctPassInt, which is also 1. Reaching the
        // limit submits a failure. Calls after the submit still move the bars, but the
        // bool_Submitting guard ignores their submit.
        if (wrongCount < wrongPassInt) {
            if (sQuestions.data.status.difficulty == "5") {
                if (arr_AnsList.Count == 1) {
                    bool_QuestionCorrect = true;
                    Game_QuestionSubmit();
                }
            } else {
                if (arr_AnsList.Count == correctPassInt) {
                    bool_QuestionCorrect = true;
                    Game_QuestionSubmit();
                }
            }
        }
        else {
            bool_QuestionCorrect = false;
            Game_QuestionSubmit();
        }
    }

    /// <summary>
    /// Builds and runs the answer stream for one question. It picks and shows the alien, writes the
    /// prompt, fills and shuffles the answer pool, clones answerIntMax nodes under answerSpawner,
    /// then launches them one by one until a result card or the results panel appears.
    /// </summary>
    IEnumerator AnsSpawn() {
        // Seconds each node takes to cross the screen. The launch gap and the arrow speed below
        // are derived from it.
        int duration = 8;
        Animator currentAlienAnimator = null;

        if (planetID == "204") {
            // STOP ALIEN PREVIOUS IDLE
            if (alienActive != null) {
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 0);
                yield return new WaitForSeconds(1f);
            }

            // ALIEN SET ENABLE
            foreach (Transform child in alien.transform) {
                child.gameObject.SetActive(false);
            }
            // Difficulty 5 picks a random alien. Other difficulties use child difficulty - 1, so
            // "3" gives child 2. The same index selects the hunger and sick emotes.
            if (sQuestions.data.status.difficulty == "5") {
                int range = UnityEngine.Random.Range(0, arr_Alien.Count);
                alienActive = alien.transform.GetChild(range).gameObject;
                alien.transform.GetChild(range).gameObject.SetActive(true);
                hungerBar.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = arr_EmoteHunger[range];
                sickBar.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = arr_EmoteSick[range];
                currentAlienAnimator = alien.transform.GetChild(range).gameObject.GetComponent<Animator>();
            } else {
                int diff = int.Parse(sQuestions.data.status.difficulty) - 1;
                alienActive = alien.transform.GetChild(diff).gameObject;
                alien.transform.GetChild(diff).gameObject.SetActive(true);
                hungerBar.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = arr_EmoteHunger[diff];
                sickBar.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = arr_EmoteSick[diff];
                currentAlienAnimator = alien.transform.GetChild(diff).gameObject.GetComponent<Animator>();
            }
        } else if (planetID == "244") {
            currentAlienAnimator = alien.GetComponent<Animator>();

            foreach (Transform child in alien.transform.GetChild(0)) {
                child.gameObject.SetActive(false);
            }
            // Shows one form per correct answer so far. With two correct answers, child 2 of the
            // alien's first child is shown.
            alien.transform.GetChild(0).transform.GetChild(userCorrectCount).gameObject.SetActive(true);
            alien.GetComponent<Animator>().Rebind();
            alien.GetComponent<Animator>().Play("AlienTamer_MonsterIdle");
        }

        if (planetID == "204") {
            // The alien sits at the origin when child 3 is the one shown, and at y 110 otherwise.
            if (alien.transform.GetChild(3).gameObject.activeSelf) {
                alien.transform.localPosition = Vector2.zero;
            } else {
                alien.transform.localPosition = new Vector2(0, 110);
            }
        }

        // SET QUESTION LABEL BASE ON DIFFICULTY (AL)
        if (planetID == "204") {
            if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "3") {
                question_Label.text = GameSetting.GetLocalizedString("Feed me odd numbers!");
            } else if (sQuestions.data.status.difficulty == "2" || sQuestions.data.status.difficulty == "4" || sQuestions.data.status.difficulty == "5") {
                question_Label.text = GameSetting.GetLocalizedString("Feed me even numbers!");
            } else {
                question_Label.text = "NOT DIFFICULTY 1, 2, 3, 4, OR 5";
            }
        } else if (planetID == "244") {
            // q is inserted between two localised pieces of text.
            question_Label.text = GameSetting.GetLocalizedString("Feed me") + " " + q + " " + GameSetting.GetLocalizedString("pieces!");
        }
        // UP SCALE QUESTION LABEL
        question_Label.GetComponent<TweenScale>().PlayForward();

        // SET ANSWER LISTS BASE ON DIFFICULTY
        for (int i = 0; i < answerIntMax;) {
            if (planetID == "204") {
                if (sQuestions.data.status.difficulty == "5") {
                    // The first half of the pool is the fixed doubles "1+1" to "10+10". The rest
                    // are random sums of two numbers from 1 to 10, since the integer Range upper
                    // bound is exclusive, and any duplicate is retried.
                    if (i < answerIntMax / 2) {
                        arr_EquatList.Add((i + 1) + "+" + (i + 1));
                        i++;
                    } else {
                        bool same = false;
                        string ranEquat = (UnityEngine.Random.Range(1, 11) + "+" + UnityEngine.Random.Range(1, 11));
                        foreach (string a in arr_EquatList) {
                            if (ranEquat == a) {
                                same = true;
                                break;
                            }
                        }
                        if (!same) {
                            arr_EquatList.Add(ranEquat);
                            i++;
                        }
                    }
                } else {
                    // Below difficulty 5 the pool is simply the numbers 1 to answerIntMax.
                    arr_JellyList.Add(i + 1);
                    i++;
                }
            } else if (planetID == "244") {
                // The expected a goes in first. Every other entry repeats one random number from 1
                // to 10 as many times as a has terms, so a = "3+3+3" gives candidates like
                // "7+7+7". Any duplicate, including a itself, is retried.
                string[] eqSplit = a.Split('+');

                if (arr_EquatList.Count <= 0) {
                    Debug.Log("Adding " + a + " into List.");
                    arr_EquatList.Add(a);
                    i++;
                } else {
                    string newEquatStr = UnityEngine.Random.Range(1, 11).ToString();
                    string tempEquatStr = newEquatStr;

                    for (int j = 0; j < eqSplit.Length - 1; j++) {
                        tempEquatStr += "+" + newEquatStr;
                    }

                    bool same = false;
                    foreach (string eqTemp in arr_EquatList) {
                        if (tempEquatStr == eqTemp) {
                            same = true;
                            break;
                        }
                    }
                    if (!same) {
                        arr_EquatList.Add(tempEquatStr);
                        i++;
                    }
                }
            }
        }

        // Fisher–Yates shuffles: Range(i, Count) picks from i to Count-1, so every order is
        // equally likely and the correct "244" entry can land anywhere. Only the list filled above
        // has entries.
        for (int i = 0; i < arr_JellyList.Count; i++) {
            int temp = arr_JellyList[i];
            int randomIndex = UnityEngine.Random.Range(i, arr_JellyList.Count);
            arr_JellyList[i] = arr_JellyList[randomIndex];
            arr_JellyList[randomIndex] = temp;
        }
        for (int i = 0; i < arr_EquatList.Count; i++) {
            string temp = arr_EquatList[i];
            int randomIndex = UnityEngine.Random.Range(i, arr_EquatList.Count);
            arr_EquatList[i] = arr_EquatList[randomIndex];
            arr_EquatList[randomIndex] = temp;
        }

        // Clones one node per pool entry. NGUITools.AddChild appends, so the last child is the new
        // node.
        answerInt = 0;
        while (answerInt < answerIntMax) {
            NGUITools.AddChild(answerSpawner, answerObject);
            Transform answerSpawner_Child = answerSpawner.transform.GetChild(answerSpawner.transform.childCount - 1);
            answerSpawner_Child.GetComponent<TweenPosition>().duration = duration;

            if (planetID == "204") {
                if (sQuestions.data.status.difficulty == "5") {
                    // Equation nodes show only their label, so the pieces under the node's first
                    // child are hidden.
                    foreach (Transform child in answerSpawner_Child.transform.GetChild(0)) {
                        child.gameObject.SetActive(false);
                    }
                    answerSpawner_Child.GetComponent<UILabel>().text = arr_EquatList[answerInt];
                } else {
                    // The number node's own widget is zeroed, and the number is drawn as popcorn
                    // pieces by JellyPopcornPosSet.
                    answerSpawner_Child.GetComponent<UIWidget>().height = answerSpawner_Child.GetComponent<UIWidget>().width = 0;
                    answerSpawner_Child.GetComponent<UILabel>().text = arr_JellyList[answerInt].ToString();
                    JellyPopcornPosSet(answerSpawner_Child.gameObject);
                }
            } else if (planetID == "244") {
                answerSpawner_Child.GetComponent<UILabel>().text = arr_EquatList[answerInt];
                // Difficulties 4 and 5 show a cake at y 60 and hide the base plate's items instead
                // of building kebabs.
                if (sQuestions.data.status.difficulty == "4" || sQuestions.data.status.difficulty == "5") {
                    NGUITools.AddChild(answerSpawner_Child.gameObject, cake);
                    answerSpawner_Child.GetChild(answerSpawner_Child.childCount - 1).localPosition = new Vector2(0, 60);
                    foreach (Transform child in answerSpawner_Child.transform.GetChild(0)) {
                        child.gameObject.SetActive(false);
                    }
                } else {
                    // SET BASE
                    GameObject basePlate = answerSpawner_Child.transform.GetChild(0).gameObject;
                    // Skewers are spread across 95% of the plate width.
                    float baseWidth = basePlate.GetComponent<UIWidget>().width * 0.95f;
                    string[] eqSplit = arr_EquatList[answerInt].Split('+');
                    answerSpawner_Child.GetComponent<UIWidget>().width = answerSpawner_Child.GetComponent<UIWidget>().height = 0;

                    // UPDATE POS FOR KEBAB
                    int kebabColNum = 0;
                    int kebabRowNum = 0;
                    foreach (Transform kebabFood in kebab.transform) {
                        float tX, tY;
                        if (int.Parse(eqSplit[0]) < 6) {
                            tX = 0f;
                        } else {
                            tX = 1f;
                        }
                        if (int.Parse(eqSplit[0]) >= 5) {
                            tY = 5f;
                        } else {
                            tY = int.Parse(eqSplit[0]);
                        }

                        kebabFood.localPosition = new Vector2(
                            -kebabFood.GetComponent<UIWidget>().width * tX * 1.1f / 2 + kebabFood.GetComponent<UIWidget>().width * 1.1f * kebabRowNum,
                            -kebabFood.GetComponent<UIWidget>().height * tY * 1.1f / 2 + kebabFood.GetComponent<UIWidget>().height * 1.1f * kebabColNum
                        );
                        // kebabColNum steps the y slot from 0 to 4 and then moves to the next x
                        // slot. After two x slots both counters start over.
                        if (kebabColNum < 4) {
                            kebabColNum++;
                        } else {
                            kebabColNum = 0;
                            if (kebabRowNum < 1) {
                                kebabRowNum++;
                            } else {
                                kebabRowNum = 0;
                            }
                        }
                    }

                    // NGUITOOLS ADD KEBAB SKEWER AND PLUS SIGN
                    for (int j = 0; j < eqSplit.Length; j++) {
                        NGUITools.AddChild(basePlate, kebab);
                        GameObject kebabChild = basePlate.transform.GetChild(basePlate.transform.childCount - 1).gameObject;
                        kebabChild.transform.localPosition = new Vector2(-baseWidth / 2 + baseWidth / eqSplit.Length / 2 + (baseWidth / eqSplit.Length) * j, 50);
                        foreach (Transform child in kebabChild.transform) {
                            child.gameObject.SetActive(false);
                        }
                        for (int k = 0; k < int.Parse(eqSplit[0]); k++) {
                            kebabChild.transform.GetChild(k).gameObject.SetActive(true);
                        }
                        // Five or more pieces fill both x slots, so a skewer is placed at the x of
                        // child 2 and of child 7, one per slot; fewer pieces need one skewer.
                        // Skewers are appended after the pieces, so these indices still refer to
                        // pieces.
                        if (int.Parse(eqSplit[0]) >= 5) {
                            NGUITools.AddChild(kebabChild, skewer);
                            NGUITools.AddChild(kebabChild, skewer);
                            GameObject skewerChild1 = kebabChild.transform.GetChild(kebabChild.transform.childCount - 2).gameObject;
                            GameObject skewerChild2 = kebabChild.transform.GetChild(kebabChild.transform.childCount - 1).gameObject;
                            skewerChild1.transform.localPosition = new Vector2(kebabChild.transform.GetChild(2).localPosition.x, -47.5f);
                            skewerChild2.transform.localPosition = new Vector2(kebabChild.transform.GetChild(7).localPosition.x, -47.5f);
                        } else {
                            NGUITools.AddChild(kebabChild, skewer);
                            GameObject skewerChild1 = kebabChild.transform.GetChild(kebabChild.transform.childCount - 1).gameObject;
                            skewerChild1.transform.localPosition = new Vector2(kebabChild.transform.GetChild(2).localPosition.x, -47.5f);
                        }
                    }
                    // One plus sign per gap, centred between plate children j and j+1 and lowered
                    // by half its own height.
                    for (int j = 0; j < eqSplit.Length - 1; j++) {
                        NGUITools.AddChild(basePlate, plus);

                        // UPDATE POS FOR PLUS PLACEMENT
                        if (j + 1 < eqSplit.Length) {
                            basePlate.transform.GetChild(basePlate.transform.childCount - 1).localPosition = new Vector2((basePlate.transform.GetChild(j).localPosition.x + basePlate.transform.GetChild(j + 1).localPosition.x) / 2, basePlate.transform.GetChild(j).localPosition.y - plus.GetComponent<UIWidget>().height / 2);
                        }
                    }
                }
            }

            // The node name carries its label text for the hierarchy view.
            answerSpawner_Child.gameObject.name = "Answer Node (" + answerSpawner_Child.GetComponent<UILabel>().text + ")";

            // UPDATE CURVE TWEEN ANSWER
            if (answerSpawner_Child.GetComponent<CurveTween_AlienFeeder>() != null) {
                answerSpawner_Child.GetComponent<CurveTween_AlienFeeder>().target = bowl.gameObject;
                answerSpawner_Child.GetComponent<CurveTween_AlienFeeder>().gameManager = this.gameObject;
                answerSpawner_Child.GetComponent<CurveTween_AlienFeeder>().alienAnimator = currentAlienAnimator;
            }

            answerInt++;
        }

        // UPDATE POS AND DUR FOR ARROWPANELS
        if (answerSpawner.transform.localPosition.x < 0) {
            arrowPanelsContainer.transform.localRotation = new Quaternion(0, 0, 180, 0);
            arrowPanelsContainer.GetComponent<TweenPosition>().to.x = Mathf.Abs(arrowPanelsContainer.GetComponent<TweenPosition>().to.x);
        } else {
            arrowPanelsContainer.transform.localRotation = Quaternion.identity;
            arrowPanelsContainer.GetComponent<TweenPosition>().to.x = -Mathf.Abs(arrowPanelsContainer.GetComponent<TweenPosition>().to.x);
        }
        arrowPanelsContainer.GetComponent<TweenPosition>().to.y = arrowPanelsContainer.GetComponent<TweenPosition>().to.y;
        // Matches arrow speed to answer speed, since answers travel -spawnerX*2 in duration
        // seconds. Example: spawner at x -400, arrow target 400 and duration 8 give 8 * 400 / 800
        // = 4 seconds.
        arrowPanelsContainer.GetComponent<TweenPosition>().duration = duration * arrowPanelsContainer.GetComponent<TweenPosition>().to.x / (-answerSpawner.transform.localPosition.x * 2);
        arrowPanelsContainer.GetComponent<TweenPosition>().PlayForward();

        // Fast forward becomes usable on "244" only now that answers are about to move.
        if (planetID == "244") {
            fastForward.GetComponent<BoxCollider2D>().enabled = true;
        }

        answerInt = 0;
        // Launch loop that ends when a card or the results panel shows. Each pass restarts one
        // node from 0 to (-spawnerX*2, 0) with a random pop-in scale, waits 2 s, then waits the
        // rest of duration/2 - 2. With duration 8, launches are 4 s apart while each crossing
        // takes 8 s, so about two nodes are on screen.
        while (!object_CardCorrect.activeSelf && !object_CardWrong.activeSelf && !panel_Results.activeSelf) {
            Transform answerSpawner_Child = answerSpawner.transform.GetChild(answerInt);
            // The gap is computed before waiting, so a speed change during the wait applies from
            // the next launch. After one FastForward the duration is 2, the gap is negative, and
            // only the 2 s wait remains.
            float wait = answerSpawner_Child.GetComponent<TweenPosition>().duration / 2 - 2;

            answerSpawner_Child.GetComponent<TweenPosition>().from = Vector2.zero;
            answerSpawner_Child.GetComponent<TweenPosition>().to = new Vector2(-answerSpawner.transform.localPosition.x * 2, 0);
            answerSpawner_Child.GetComponent<TweenPosition>().ResetToBeginning();
            answerSpawner_Child.GetComponent<TweenPosition>().PlayForward();
            answerSpawner_Child.GetComponent<TweenScale>().delay = UnityEngine.Random.Range(0.1f, 0.6f);
            answerSpawner_Child.GetComponent<TweenScale>().duration = UnityEngine.Random.Range(0.3f, 0.6f);

            yield return new WaitForSeconds(2f);

            // IF THE CHILD IS DESTROYED, BREAK
            if (answerSpawner.transform.childCount <= 0) { break; }

            if (wait > 0) {
                yield return new WaitForSeconds(wait);
            }

            // Cycles round-robin through the nodes, so with 5 nodes the order runs 0 to 4 and back
            // to 0.
            if (answerInt < answerSpawner.transform.childCount - 1) {
                answerInt++;
            } else {
                answerInt = 0;
            }
        }

        Debug.Log("Ans Stop Spawning");
    }

    /// <summary>
    /// Quarters every node's travel time and recomputes the arrow duration from node 0 with the
    /// same formula as AnsSpawn. Calls stack, so 8 becomes 2 and then 0.5.
    /// </summary>
    public void FastForward() {
        if (!bool_Submitting) {
            foreach (Transform child in answerSpawner.transform) {
                child.GetComponent<TweenPosition>().duration /= 4;
            }
            arrowPanelsContainer.GetComponent<TweenPosition>().duration = answerSpawner.transform.GetChild(0).GetComponent<TweenPosition>().duration * arrowPanelsContainer.GetComponent<TweenPosition>().to.x / (-answerSpawner.transform.localPosition.x * 2);
        }
    }

    /// <summary>
    /// Inverse of FastForward: it multiplies by 4, so FastForward followed by SlowDown returns 8 to
    /// 8.
    /// </summary>
    public void SlowDown() {
        if (!bool_Submitting) {
            foreach (Transform child in answerSpawner.transform) {
                child.GetComponent<TweenPosition>().duration *= 4;
            }
            arrowPanelsContainer.GetComponent<TweenPosition>().duration = answerSpawner.transform.GetChild(0).GetComponent<TweenPosition>().duration * arrowPanelsContainer.GetComponent<TweenPosition>().to.x / (-answerSpawner.transform.localPosition.x * 2);
        }
    }

    /// <summary>
    /// Either ends the round or resets per-question state and starts AnsSpawn. The index test is
    /// &gt; 4, so indices 0 to 4 are played and the server question list must hold at least five
    /// entries.
    /// </summary>
    void Game_QuestionSetup() {
        Debug.Log("Setting Up Question");
        if (int_QuestionInt > 4) {
            // FINISHED
            postResult();
        }
        else {
            // Counters, pools and both bars must be reset before AnsSpawn refills the pools and
            // AnswerListAdd counts again.
            wrongCount = 0;
            arr_AnsList.Clear();
            arr_JellyList.Clear();
            arr_EquatList.Clear();

            hungerBar.transform.GetChild(0).GetComponent<UIWidget>().height = sickBar.transform.GetChild(0).GetComponent<UIWidget>().height = 0;

            // The tutorial uses fixed practice values for q and a instead of server data.
            if (bool_TutorialBool) {
                if (planetID == "204") {
                    // JELLY CONN TEST
                    q = "1x2";
                    a = "1+1";
                } else if (planetID == "244") {
                    // ALIEN TAMER TEST
                    q = "2x1";
                    a = "1+1";
                }
            } else {
                q = sQuestions.data.questions[int_QuestionInt].question;
                a = sQuestions.data.questions[int_QuestionInt].answer;
            }

            StartCoroutine(AnsSpawn());
        }
    }

    /// <summary>
    /// Single entry point for ending a question. The guard drops repeated calls, the fast-forward
    /// button is disabled, the prompt tween is reset, and every answer node is destroyed, which
    /// also stops the AnsSpawn loop. The game or tutorial coroutine then plays the result.
    /// </summary>
    public void Game_QuestionSubmit () {
        if (!bool_Submitting) {
            bool_Submitting = true;
            if (planetID == "244") {
                fastForward.GetComponent<BoxCollider2D>().enabled = false;
            }

            question_Label.GetComponent<TweenScale>().ResetToBeginning();
            foreach (Transform child in answerSpawner.transform) {
                UnityEngine.Object.Destroy(child.gameObject);
            }

            if (!bool_TutorialBool) {
                StartCoroutine(Game_QuestionSubmitIenum());
            } else {
                StartCoroutine(Tutorial_SubmitAnswer());
            }
        }
    }

    /// <summary>
    /// Plays the result for a scored question, records it, and moves to the next question or ends
    /// the round.
    /// </summary>
    IEnumerator Game_QuestionSubmitIenum() {
        Debug.Log("Question Submit");
        Answer_AlienFeeder userAnswerAlienFeeder = new Answer_AlienFeeder();

        if (planetID == "204") {
            yield return new WaitForSeconds(0.4f);
        } else if (planetID == "244") {
            yield return new WaitForSeconds(2f);
        }

        if (bool_QuestionCorrect) {
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);

            userAnswerAlienFeeder.correct = "1";
            // The count rises before the animation, so the first correct answer plays
            // AlienTamer_Evolve1 and the next AnsSpawn shows form 1.
            userCorrectCount++;
            GetComponent<AudioSource>().PlayOneShot(audio_Correct);
            GetComponent<AudioSource>().PlayOneShot(audio_Yay);

            if (planetID == "204") {
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 2);
            } else if (planetID == "244") {
                // PLAY ALIEN POP AND EVOLVE
                alien.GetComponent<Animator>().Rebind();
                alien.GetComponent<Animator>().Play("AlienTamer_Evolve" + userCorrectCount);
            }
        } else {
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);

            userAnswerAlienFeeder.correct = "0";
            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);
            GetComponent<AudioSource>().PlayOneShot(audio_Nay);

            if (planetID == "204") {
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 3);
            } else if (planetID == "244") {
                // PLAY ALIEN FAILED
                alien.GetComponent<Animator>().Rebind();
                alien.GetComponent<Animator>().Play("AlienTamer_Failed");
            }
        }

        yield return new WaitForSeconds(1f);

        if (planetID == "204" && !bool_QuestionCorrect) {
            alienActive.GetComponent<Animator>().SetInteger("stateInt", 4);
        }
        yield return new WaitForSeconds(1f);

        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        object_CardCorrect.GetComponent<Animator>().enabled = object_CardWrong.GetComponent<Animator>().enabled = false;

        // question_id comes from the current index, which is advanced only after this record is
        // stored.
        userAnswerAlienFeeder.question_id = sQuestions.data.questions[int_QuestionInt].id;
        // Records the shared answer field: on "204" the value checked last, evaluated if it was an
        // equation, and on "244" the expected a.
        userAnswerAlienFeeder.answer = answer;
        userAnswerArr.Add(userAnswerAlienFeeder);

        // The progress bar gets the index and outcome of the question just played.
        object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(int_QuestionInt, bool_QuestionCorrect);

        if (userCorrectCount > 0) {
            label_UserScore.GetComponent<UILabel>().text = userCorrectCount.ToString() + "000";
        }
        TweenScale.Begin(label_UserScore, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);
        TweenScale.Begin(label_UserScore, 0.4f, Vector3.one);

        // In accuracy mode one wrong answer ends the game with zero correct answers reported.
        // int_QuestionInt is not advanced, so the count passed to postResult is the index of the
        // failed question; failing the third question gives 2.
        if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
            userCorrectCount = 0;
            postResult();
        } else {
            // The next question is set up before the guard is cleared.
            int_QuestionInt++;
            Game_QuestionSetup();
        }
        bool_Submitting = false;
    }

    /// <summary>
    /// Picks a table of popcorn offsets for the number on a jelly node, one layout set for
    /// difficulties "1" and "2" and another for "3" and "4". A number outside 1 to 20 leaves
    /// arr_PopcornPos holding the previous table. Any other difficulty clears the list, so no
    /// pieces are shown. The label must hold an integer, or int.Parse throws.
    /// </summary>
    void JellyPopcornArrSet(GameObject jelly) {
        int num = int.Parse(jelly.GetComponent<UILabel>().text);

        if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "2") {
            switch (num) {
                case 1:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, -50) }     // MIDDLE
                    };
                    break;
                case 2:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(30, -50) },   // RIGHT
                        { new Vector2(-30, -50) },  // LEFT
                    };
                    break;
                case 3:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, -25) },    // TOP MIDDLE
                        { new Vector2(-45, -80) },  // BOTTOM LEFT
                        { new Vector2(45, -80) }    // BOTTOM RIGHT
                    };
                    break;
                case 4:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-30, -25) },  // TOP LEFT
                        { new Vector2(30, -25) },   // TOP RIGHT
                        { new Vector2(-30, -80) },  // BOTTOM LEFT
                        { new Vector2(30, -80) }    // BOTTOM RIGHT
                    };
                    break;
                case 5:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, 20) },     // TOP
                        { new Vector2(-30, -25) },  // TOP LEFT
                        { new Vector2(30, -25) },   // TOP RIGHT
                        { new Vector2(-30, -80) },  // BOTTOM LEFT
                        { new Vector2(30, -80) }    // BOTTOM RIGHT
                    };
                    break;
                case 6:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-45, -25) },  // TOP LEFT
                        { new Vector2(-45, -80) },  // BOTTOM LEFT
                        { new Vector2(0, -25) },    // TOP MIDDLE
                        { new Vector2(0, -80) },     // BOTTOM MIDDLE
                        { new Vector2(45, -25) },    // TOP RIGHT
                        { new Vector2(45, -80) }   // BOTTOM RIGHT
                    };
                    break;
                case 7:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, 20) },     // TOP
                        { new Vector2(-45, -25) },  // TOP LEFT
                        { new Vector2(-45, -80) },  // BOTTOM LEFT
                        { new Vector2(0, -25) },    // TOP MIDDLE
                        { new Vector2(0, -80) },    // BOTTOM MIDDLE
                        { new Vector2(45, -25) },   // TOP RIGHT
                        { new Vector2(45, -80) }    // BOTTOM RIGHT
                    };
                    break;
                case 8:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-60, -25) },  // TOP LEFT
                        { new Vector2(-60, -80) },  // BOTTOM LEFT
                        { new Vector2(-20, -25) },  // TOP MID LEFT
                        { new Vector2(-20, -80) },  // BOTTOM MID LEFT
                        { new Vector2(20, -25) },   // TOP MID RIGHT
                        { new Vector2(20, -80) },    // BOTTOM MID RIGHT
                        { new Vector2(60, -25) },   // TOP RIGHT
                        { new Vector2(60, -80) }    // BOTTOM RIGHT
                    };
                    break;
                case 9:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, 20) },     // TOP
                        { new Vector2(-60, -25) },  // TOP LEFT
                        { new Vector2(-60, -80) },  // BOTTOM LEFT
                        { new Vector2(-20, -25) },  // TOP MID LEFT
                        { new Vector2(-20, -80) },  // BOTTOM MID LEFT
                        { new Vector2(20, -25) },   // TOP MID RIGHT
                        { new Vector2(20, -80) },    // BOTTOM MID RIGHT
                        { new Vector2(60, -25) },   // TOP RIGHT
                        { new Vector2(60, -80) }    // BOTTOM RIGHT
                    };
                    break;
                case 10:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-90, -25) },  // TOP LEFT
                        { new Vector2(-90, -80) },  // BOTTOM LEFT
                        { new Vector2(-45, -25) },  // TOP MID LEFT
                        { new Vector2(-45, -80) },  // BOTTOM MID LEFT
                        { new Vector2(0, -25) },    // TOP MID
                        { new Vector2(0, -80) },    // BOTTOM MID
                        { new Vector2(45, -25) },   // TOP MID RIGHT
                        { new Vector2(45, -80) },    // BOTTOM MID RIGHT
                        { new Vector2(90, -25) },   // TOP RIGHT
                        { new Vector2(90, -80) }    // BOTTOM RIGHT
                    };
                    break;
                case 11:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, -25) },    // TOP
                        { new Vector2(-90, -75) },  // BOTTOM LEFT
                        { new Vector2(-90, -115) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-45, -75) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -115) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -75) },    // BOTTOM MID
                        { new Vector2(0, -115) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -115) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -75) },   // BOTTOM RIGHT
                        { new Vector2(90, -115) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
                case 12:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-30, -25) },  // TOP LEFT
                        { new Vector2(30, -25) },    // TOP RIGHT
                        { new Vector2(-90, -75) },  // BOTTOM LEFT
                        { new Vector2(-90, -115) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-45, -75) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -115) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -75) },    // BOTTOM MID
                        { new Vector2(0, -115) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -115) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -75) },   // BOTTOM RIGHT
                        { new Vector2(90, -115) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
                case 13:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, 20) },     // TOP
                        { new Vector2(-30, -20) },  // TOP LEFT
                        { new Vector2(30, -20) },    // TOP RIGHT
                        { new Vector2(-90, -75) },  // BOTTOM LEFT
                        { new Vector2(-90, -115) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-45, -75) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -115) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -75) },    // BOTTOM MID
                        { new Vector2(0, -115) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -115) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -75) },   // BOTTOM RIGHT
                        { new Vector2(90, -115) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
                case 14:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-30, 20) },   // TOP LEFT
                        { new Vector2(30, 20) },    // TOP RIGHT
                        { new Vector2(-30, -20) },  // MIDDLE LEFT
                        { new Vector2(30, -20) },    // MIDDLE RIGHT
                        { new Vector2(-90, -75) },  // BOTTOM LEFT
                        { new Vector2(-90, -115) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-45, -75) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -115) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -75) },    // BOTTOM MID
                        { new Vector2(0, -115) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -115) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -75) },   // BOTTOM RIGHT
                        { new Vector2(90, -115) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
                case 15:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, 45) },     // TOP
                        { new Vector2(-25, 5) },    // TOP LEFT
                        { new Vector2(25, 5) },    // TOP RIGHT
                        { new Vector2(-25, -35) },  // MIDDLE LEFT
                        { new Vector2(25, -35) },    // MIDDLE RIGHT
                        { new Vector2(-90, -90) },  // BOTTOM LEFT
                        { new Vector2(-90, -130) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-45, -90) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -130) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -90) },    // BOTTOM MID
                        { new Vector2(0, -130) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -90) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -130) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -90) },   // BOTTOM RIGHT
                        { new Vector2(90, -130) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
                case 16:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-45, 5) },    // TOP LEFT
                        { new Vector2(45, 5) },    // TOP RIGHT
                        { new Vector2(0, 5) },   // TOP MIDDLE
                        { new Vector2(0, -35) },   // MIDDLE MIDDLE
                        { new Vector2(-45, -35) },  // MIDDLE LEFT
                        { new Vector2(45, -35) },    // MIDDLE RIGHT
                        { new Vector2(-90, -75) },  // BOTTOM LEFT
                        { new Vector2(-90, -115) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-45, -75) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -115) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -75) },    // BOTTOM MID
                        { new Vector2(0, -115) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -115) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -75) },   // BOTTOM RIGHT
                        { new Vector2(90, -115) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
                case 17:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, 45) },     // TOP
                        { new Vector2(-45, 5) },    // TOP LEFT
                        { new Vector2(45, 5) },    // TOP RIGHT
                        { new Vector2(0, 5) },   // TOP MIDDLE
                        { new Vector2(0, -35) },    // MIDDLE MIDDLE
                        { new Vector2(-45, -35) },  // MIDDLE LEFT
                        { new Vector2(45, -35) },    // MIDDLE RIGHT
                        { new Vector2(-90, -75) },  // BOTTOM LEFT
                        { new Vector2(-90, -115) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-45, -75) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -115) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -75) },    // BOTTOM MID
                        { new Vector2(0, -115) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -115) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -75) },   // BOTTOM RIGHT
                        { new Vector2(90, -115) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
                case 18:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-60, 20) },   // TOP LEFT
                        { new Vector2(60, 20) },    // TOP RIGHT
                        { new Vector2(-60, -20) },  // MIDDLE LEFT
                        { new Vector2(60, -20) },    // MIDDLE RIGHT
                        { new Vector2(-20, 20) },    // TOP MID LEFT
                        { new Vector2(20, 20) },    // TOP MID RIGHT
                        { new Vector2(-20, -20) },    // MID MID LEFT
                        { new Vector2(20, -20) },    // MID MID RIGHT
                        { new Vector2(-90, -75) },  // BOTTOM LEFT
                        { new Vector2(-90, -115) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-45, -75) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -115) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -75) },    // BOTTOM MID
                        { new Vector2(0, -115) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -115) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -75) },   // BOTTOM RIGHT
                        { new Vector2(90, -115) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
                case 19:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, 45) },     // TOP
                        { new Vector2(-60, 5) },    // TOP LEFT
                        { new Vector2(60, 5) },    // TOP RIGHT
                        { new Vector2(-60, -35) },  // MIDDLE LEFT
                        { new Vector2(60, -35) },    // MIDDLE RIGHT
                        { new Vector2(-20, 5) },    // TOP MID LEFT
                        { new Vector2(20, 5) },    // TOP MID RIGHT
                        { new Vector2(-20, -35) },    // MID MID LEFT
                        { new Vector2(20, -35) },    // MID MID RIGHT
                        { new Vector2(-90, -75) },  // BOTTOM LEFT
                        { new Vector2(-90, -115) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-45, -75) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -115) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -75) },    // BOTTOM MID
                        { new Vector2(0, -115) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -115) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -75) },   // BOTTOM RIGHT
                        { new Vector2(90, -115) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
                case 20:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-90, -20) },  // TOP EXTREM LEFT
                        { new Vector2(-90, 20) },   // TOP LEFT
                        { new Vector2(-45, -20) },  // TOP MID LEFT
                        { new Vector2(-45, 20) },   // TOP MID RIGHT
                        { new Vector2(0, -20) },    // TOP MIDDLE
                        { new Vector2(0, 20) },     // TOP TOP MIDDLE
                        { new Vector2(45, -20) },   // TOP MID RIGHT
                        { new Vector2(45, 20) },    // TOP TOP MID RIGHT
                        { new Vector2(90, -20) },   // TOP EXTREM RIGHT
                        { new Vector2(90, 20) },    // TOP RIGHT
                        { new Vector2(-90, -75) },  // BOTTOM EXTREM LEFT
                        { new Vector2(-90, -115) },  // BOTTOM LEFT
                        { new Vector2(-45, -75) },  // BOTTOM MID LEFT
                        { new Vector2(-45, -115) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -75) },    // BOTTOM MID
                        { new Vector2(0, -115) },    // BOTTOM EXTREM MID
                        { new Vector2(45, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(45, -115) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(90, -75) },   // BOTTOM RIGHT
                        { new Vector2(90, -115) }    // BOTTOM EXTREM RIGHT
                    };
                    break;
            }
        } else if (sQuestions.data.status.difficulty == "3" || sQuestions.data.status.difficulty == "4") {
            switch (num) {
                case 1:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(50, -50) }     // MIDDLE
                    };
                    break;
                case 2:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(45, -50) },   // RIGHT
                        { new Vector2(-45, 0) },  // LEFT
                    };
                    break;
                case 3:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, 0) },    // TOP MIDDLE
                        { new Vector2(-45, -40) },  // BOTTOM LEFT
                        { new Vector2(30, -60) }    // BOTTOM RIGHT
                    };
                    break;
                case 4:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-30, -25) },  // TOP LEFT
                        { new Vector2(30, -25) },   // TOP RIGHT
                        { new Vector2(-65, -80) },  // BOTTOM LEFT
                        { new Vector2(65, -80) }    // BOTTOM RIGHT
                    };
                    break;
                case 5:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-30, -20) },     // TOP MID
                        { new Vector2(0, 10) },  // TOP MID
                        { new Vector2(0, -50) },   // TOP MID
                        { new Vector2(30, 40) },  // TOP MID
                        { new Vector2(30, -80) }    // TOP MID
                    };
                    break;
                case 6:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-30, -25) },  // TOP LEFT
                        { new Vector2(30, -25) },    // TOP RIGHT
                        { new Vector2(-30, -70) },  // MIDDLE LEFT
                        { new Vector2(30, -70) },    // MIDDLE RIGHT
                        { new Vector2(-30, 15) },  // TOP MID LEFT
                        { new Vector2(30, -115) },    // TOP MID RIGHT
                    };
                    break;
                case 7:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-60, -20) },     // TOP MID
                        { new Vector2(-20, 10) },  // TOP MID
                        { new Vector2(-20, -50) },   // TOP MID
                        { new Vector2(20, 40) },  // TOP MID
                        { new Vector2(20, -80) },    // TOP MID
                        { new Vector2(60, 70) },  // TOP MID
                        { new Vector2(60, -100) },    // TOP MID
                    };
                    break;
                case 8:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-60, 5) },     // TOP MID
                        { new Vector2(-60, -115) },  // TOP MID
                        { new Vector2(-30, -25) },   // TOP MID
                        { new Vector2(-30, -85) },  // TOP MID
                        { new Vector2(30, -25) },    // TOP MID
                        { new Vector2(30, -85) },  // TOP MID
                        { new Vector2(60, 5) },    // TOP MID
                        { new Vector2(60, -115) },    // TOP MID
                    };
                    break;
                case 9:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, -55) },     // TOP MID
                        { new Vector2(-60, 5) },  // TOP MID
                        { new Vector2(-60, -115) },   // TOP MID
                        { new Vector2(-30, -25) },  // TOP MID
                        { new Vector2(-30, -85) },    // TOP MID
                        { new Vector2(30, -25) },  // TOP MID
                        { new Vector2(30, -85) },    // TOP MID
                        { new Vector2(60, 5) },  // TOP MID
                        { new Vector2(60, -115) },    // TOP MID
                    };
                    break;
                case 10:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-90, -25) },  // TOP MID
                        { new Vector2(-90, -85) },   // TOP MID
                        { new Vector2(-45, 5) },  // TOP MID
                        { new Vector2(-45, -115) },    // TOP MID
                        { new Vector2(0, -35) },    // TOP MID
                        { new Vector2(0, -145) },   // TOP MID
                        { new Vector2(45, 5) },  // TOP MID
                        { new Vector2(45, -115) },    // TOP MID
                        { new Vector2(90, -25) },  // TOP MID
                        { new Vector2(90, -85) },    // TOP MID
                    };
                    break;
                case 11:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, -50) },     // TOP MID
                        { new Vector2(-90, -25) },  // TOP MID
                        { new Vector2(-90, -85) },   // TOP MID
                        { new Vector2(-45, 5) },  // TOP MID
                        { new Vector2(-45, -115) },    // TOP MID
                        { new Vector2(0, 35) },    // TOP MID
                        { new Vector2(0, -145) },   // TOP MID
                        { new Vector2(45, 5) },  // TOP MID
                        { new Vector2(45, -115) },    // TOP MID
                        { new Vector2(90, -25) },  // TOP MID
                        { new Vector2(90, -85) },    // TOP MID
                    };
                    break;
                case 12:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-100, -25) },  // TOP MID
                        { new Vector2(-100, -85) },   // TOP MID
                        { new Vector2(-60, -5) },  // TOP MID
                        { new Vector2(-60, -115) },    // TOP MID
                        { new Vector2(-20, 15) },    // TOP MID
                        { new Vector2(-20, -135) },   // TOP MID
                        { new Vector2(20, -5) },  // TOP MID
                        { new Vector2(20, -115) },    // TOP MID
                        { new Vector2(60, -25) },  // TOP MID
                        { new Vector2(60, -85) },    // TOP MID
                        { new Vector2(100, -10) },  // TOP MID
                        { new Vector2(100, -100) },    // TOP MID
                    };
                    break;
                case 13:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-100, -15) },  // TOP MID
                        { new Vector2(-100, -85) },   // TOP MID
                        { new Vector2(-60, -15) },  // TOP MID
                        { new Vector2(-60, -85) },    // TOP MID
                        { new Vector2(-20, -15) },    // TOP MID
                        { new Vector2(-20, -85) },   // TOP MID
                        { new Vector2(20, -15) },  // TOP MID
                        { new Vector2(20, -85) },    // TOP MID
                        { new Vector2(-60, -50) },  // TOP MID
                        { new Vector2(-20, -50) },    // TOP MID
                        { new Vector2(20, -50) },  // TOP MID
                        { new Vector2(60, -50) },    // TOP MID
                        { new Vector2(100, -50) },    // TOP MID
                    };
                    break;
                case 14:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-90, -15) },  // TOP MID
                        { new Vector2(-90, -85) },   // TOP MID
                        { new Vector2(-45, -15) },  // TOP MID
                        { new Vector2(-45, -85) },    // TOP MID
                        { new Vector2(0, -15) },    // TOP MID
                        { new Vector2(0, -85) },   // TOP MID
                        { new Vector2(45, -15) },  // TOP MID
                        { new Vector2(45, -85) },    // TOP MID
                        { new Vector2(90, -15) },  // TOP MID
                        { new Vector2(90, -85) },    // TOP MID
                        { new Vector2(-67.5f, -50) },  // TOP MID
                        { new Vector2(-22.5f, -50) },    // TOP MID
                        { new Vector2(22.5f, -50) },  // TOP MID
                        { new Vector2(67.5f, -50) },    // TOP MID
                    };
                    break;
                case 15:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(0, 20) },     // TOP MID
                        { new Vector2(-30, -10) },  // TOP MID
                        { new Vector2(30, -10) },   // TOP MID
                        { new Vector2(-70, -40) },    // TOP MID
                        { new Vector2(70, -40) },  // TOP MID
                        { new Vector2(-105, -70) },    // TOP MID
                        { new Vector2(105, -70) },  // TOP MID
                        { new Vector2(-140, -110) },    // TOP MID
                        { new Vector2(140, -110) },  // TOP MID
                        { new Vector2(-95, -110) },    // TOP MID
                        { new Vector2(95, -110) },  // TOP MID
                        { new Vector2(-60, -110) },    // TOP MID
                        { new Vector2(60, -110) },  // TOP MID
                        { new Vector2(-20, -110) },    // TOP MID
                        { new Vector2(20, -110) },  // TOP MID
                    };
                    break;
                case 16:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-100, -25) },  // TOP MID
                        { new Vector2(-100, -80) },   // TOP MID
                        { new Vector2(-60, -25) },  // TOP MID
                        { new Vector2(-60, -80) },    // TOP MID
                        { new Vector2(-20, -25) },    // TOP MID
                        { new Vector2(-20, -80) },   // TOP MID
                        { new Vector2(55, 55) },  // TOP MID
                        { new Vector2(20, -80) },    // TOP MID
                        { new Vector2(85, 10) },  // TOP MID
                        { new Vector2(60, -80) },    // TOP MID
                        { new Vector2(100, -25) },    // TOP MID
                        { new Vector2(100, -80) },   // TOP MID
                        { new Vector2(-20, 20) },  // TOP MID
                        { new Vector2(-20, 65) },    // TOP MID
                        { new Vector2(-20, 110) },  // TOP MID
                        { new Vector2(20, 100) },    // TOP MID
                    };
                    break;
                case 17:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-135, -25) },  // TOP MID
                        { new Vector2(-135, -75) },   // TOP MID
                        { new Vector2(-90, -25) },  // TOP MID
                        { new Vector2(-90, -75) },    // TOP MID
                        { new Vector2(0, -50) },    // TOP MID
                        { new Vector2(-45, -50) },   // TOP MID
                        { new Vector2(-45, -15) },  // TOP MID
                        { new Vector2(-45, -85) },    // TOP MID
                        { new Vector2(-45, 20) },  // TOP MID
                        { new Vector2(-45, -115) },    // TOP MID
                        { new Vector2(0, -100) },    // TOP MID
                        { new Vector2(0, 0) },   // TOP MID
                        { new Vector2(45, -20) },  // TOP MID
                        { new Vector2(45, -80) },    // TOP MID
                        { new Vector2(90, -35) },  // TOP MID
                        { new Vector2(90, -65) },    // TOP MID
                        { new Vector2(135, -50) },    // TOP MID
                    };
                    break;
                case 18:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-90, -5) },     // TOP MID
                        { new Vector2(90, -5) },  // TOP MID
                        { new Vector2(-55, 25) },   // TOP MID
                        { new Vector2(55, 25) },    // TOP MID
                        { new Vector2(-20, 55) },  // TOP MID
                        { new Vector2(20, 55) },    // TOP MID
                        { new Vector2(-45, -40) },  // TOP MID
                        { new Vector2(-45, -75) },    // TOP MID
                        { new Vector2(-45, -115) },  // TOP MID
                        { new Vector2(-90, -40) },    // TOP MID
                        { new Vector2(-90, -75) },  // TOP MID
                        { new Vector2(-90, -115) },  // TOP MID
                        { new Vector2(90, -40) },    // TOP MID
                        { new Vector2(90, -75) },  // TOP MID
                        { new Vector2(90, -115) },    // TOP MID
                        { new Vector2(45, -40) },  // TOP MID
                        { new Vector2(45, -75) },    // TOP MID
                        { new Vector2(45, -115) },  // TOP MID
                    };
                    break;
                case 19:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-75, 0) },    // TOP LEFT
                        { new Vector2(75, 0) },    // TOP RIGHT
                        { new Vector2(50, 40) },   // TOP MIDDLE
                        { new Vector2(-50, 40) },   // MIDDLE MIDDLE
                        { new Vector2(25, 80) },  // MIDDLE LEFT
                        { new Vector2(-25, 80) },    // MIDDLE RIGHT
                        { new Vector2(0, 50) },  // BOTTOM LEFT
                        { new Vector2(-20, -15) },  // BOTTOM EXTREM LEFT
                        { new Vector2(20, -15) },  // BOTTOM MID LEFT
                        { new Vector2(50, -80) },  // BOTTOM MID LEFT
                        { new Vector2(-50, -80) },    // BOTTOM EXTREM MID
                        { new Vector2(100, -35) },    // BOTTOM MID
                        { new Vector2(-100, -35) },   // BOTTOM EXTREM MID
                        { new Vector2(100, -75) },   // BOTTOM MID RIGHT
                        { new Vector2(-100, -75) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(-20, -115) },   // TOP TOP RIGHT
                        { new Vector2(20, -115) },   // TOP TOP RIGHT
                        { new Vector2(-60, -115) },   // TOP TOP RIGHT
                        { new Vector2(60, -115) },    // TOP TOP RIGHT
                    };
                    break;
                case 20:
                    arr_PopcornPos = new List<Vector2>() {
                        { new Vector2(-90, 55) },   // TOP EXTREM LEFT
                        { new Vector2(90, 55) },    // TOP LEFT
                        { new Vector2(-60, 25) },   // TOP MID LEFT
                        { new Vector2(60, 25) },  // TOP MID RIGHT
                        { new Vector2(-30, -5) },    // TOP MIDDLE
                        { new Vector2(-30, -65) },     // TOP TOP MIDDLE
                        { new Vector2(30, -5) },   // TOP MID RIGHT
                        { new Vector2(30, -65) },    // TOP TOP MID RIGHT
                        { new Vector2(-60, -95) },   // TOP EXTREM RIGHT
                        { new Vector2(60, -95) },    // TOP RIGHT
                        { new Vector2(-90, -125) },  // BOTTOM EXTREM LEFT
                        { new Vector2(90, -125) },  // BOTTOM LEFT
                        { new Vector2(0, 25) },  // BOTTOM MID LEFT
                        { new Vector2(0, 55) },  // BOTTOM EXTREM MID LEFT
                        { new Vector2(0, -95) },    // BOTTOM MID
                        { new Vector2(0, -125) },    // BOTTOM EXTREM MID
                        { new Vector2(-60, -20) },   // BOTTOM MID RIGHT
                        { new Vector2(60, -50) },    // BOTTOM EXTREM MID RIGHT
                        { new Vector2(-60, -50) },   // BOTTOM RIGHT
                        { new Vector2(60, -20) },    // BOTTOM EXTREM RIGHT
                    };
                    break;
            }
        } 
        else {
            arr_PopcornPos.Clear();
        }
    }

    /// <summary>
    /// Hides all popcorn children first, so a node keeps only the pieces for its number. It then
    /// shows as many children as the chosen table has positions, places each one, and gives it a
    /// 0.5 s tween 15 units down from its spot. The jelly's first child needs at least that many
    /// children.
    /// </summary>
    void JellyPopcornPosSet(GameObject jelly) {
        int popcornInt = 0;
        foreach (Transform child in jelly.transform.GetChild(0)) {
            child.gameObject.SetActive(false);
        }

        JellyPopcornArrSet(jelly);
        for (; popcornInt < arr_PopcornPos.Count; popcornInt++) {
            GameObject childPopcorn = jelly.transform.GetChild(0).transform.GetChild(popcornInt).gameObject;
            childPopcorn.SetActive(true);
            childPopcorn.transform.localPosition = arr_PopcornPos[popcornInt];
            childPopcorn.GetComponent<TweenPosition>().from = childPopcorn.transform.localPosition;
            childPopcorn.GetComponent<TweenPosition>().to = new Vector2(childPopcorn.transform.localPosition.x, childPopcorn.transform.localPosition.y - 15);
            childPopcorn.GetComponent<TweenPosition>().duration = 0.5f;
        }
    }

    /// <summary>
    /// Requests this planet's questions with the difficulty stored in PlayerPrefs under
    /// "playerSelectedDiff", or "NULL" if none is stored. The callback is attached before the
    /// request starts.
    /// </summary>
    public void GETQuestion () {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Parses the question response and stores its difficulty for the round and in GameSetting. It
    /// then shows the top world score when online, or "Offline" otherwise, and swaps the loading
    /// panel for the tutorial prompt.
    /// </summary>
    void ConvertedReturnGETJSON (string jsonStr) {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_AlienFeeder>(jsonStr);
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            // An empty top-score list leaves the high-score label and the results page world score
            // untouched.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else  {
            label_HighScore.GetComponent<UILabel>().text = "Offline";
        }

        panel_Loading.SetActive(false);
        panel_TutorialConfirm.SetActive(true);
    }

    /// <summary>
    /// Alternative data source that reads stored questions for this planet and
    /// playerCurrentDifficulty, so that difficulty must be set first. A status other than "success"
    /// is only logged.
    /// </summary>
    void useLocalData() {
        Debug.Log("Use LocalData");
        string localData = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_AlienFeeder>(localData);

        if (sQuestions.status.ToString() != "success") {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }

        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    /// <summary>
    /// Ends the round: scores it, sends the result, and shows the results panel without waiting for
    /// the server reply.
    /// </summary>
    void postResult () {
        Debug.Log("game end and calculating score");

        object_ProgressBar.SetActive(false);
        gameObject.GetComponent<AudioSource>().enabled = false;

        GameResult gameResults = new GameResult();
        // int_QuestionInt is passed as the question count: 5 after a full round, or the failed
        // index after an accuracy-mode miss.
        gameResults = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), playerCurrentDifficulty, userCorrectCount, int_QuestionInt,
            timeBonus, 60);
        print("gr.userScore : " + gameResults.userScore);
        
        JsonResult_AlienFeeder resultToSend = new JsonResult_AlienFeeder();
        JSON_AlienFeeder_Badges badgesToSend = new JSON_AlienFeeder_Badges();


        badgesToSend.accuracy = gameResults.isAcquiredAccuracyBadge.ToString();
        badgesToSend.speed = gameResults.isAcquiredSpeedBadge.ToString();

        resultToSend.score = gameResults.userScore.ToString();
        resultToSend.status = gameResults.isPassed.ToString();
        resultToSend.difficulty = sQuestions.data.status.difficulty.ToString();
        
        resultToSend.badges = badgesToSend;
        resultToSend.answers = userAnswerArr;

        // Serialised with Newtonsoft, using the property names of JsonResult_AlienFeeder as the
        // JSON keys.
        string jsonStr = JsonConvert.SerializeObject(resultToSend);
        
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), jsonStr));

        // The results panel opens and the game panels close right after the POST starts.
        // sr_PostCallBack only prints the reply.
        panel_Results.SetActive(true);
        panel_GUI.gameObject.SetActive(false);
        panel_Game.gameObject.SetActive(false);
        panel_Results.GetComponent<ResultPageScript>().setScore(
            sQuestions.data.planet.id.ToString(),
            gameResults.userAccuracy,
            gameResults.userScore,
            gameResults.rank,
            gameResults.isAcquiredSpeedBadge,
            gameResults.isAcquiredAccuracyBadge,
            gameResults.isPassed,
            playerCurrentDifficulty,
            gameTitle,
            rankNameArr,
            label_HighScore.GetComponent<UILabel>().text,
            sQuestions.data.coin_rewards
        );
    }

    void sr_PostCallBack(string postResult) {
        print("postResult : " + postResult);
    }

    #region AlienFeeder Class

    /// <summary>
    /// Top level of the question response. useLocalData compares status with "success".
    /// </summary>
    public class JsonResponse_AlienFeeder {
        public string status { get; set; }
        public ResponseData_AlienFeeder data { get; set; }
    }

    /// <summary>
    /// questions is indexed by int_QuestionInt, planet_top_score is read only at entry 0, and
    /// coin_rewards is passed to the results page.
    /// </summary>
    public class ResponseData_AlienFeeder {
        public ResponsePlanet_AlienFeeder planet { get; set; }
        public ResponseStatus_AlienFeeder status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponsePlanetTopScore_AlienFeeder> planet_top_score { get; set; }
        public List<ResponseQuestions_AlienFeeder> questions { get; set; }
    }

    public class ResponsePlanet_AlienFeeder {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string parameters { get; set; }
        public string question_count { get; set; }
        public ResponseBadges_AlienFeeder badges { get; set; }
    }

    public class ResponseBadges_AlienFeeder {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    public class ResponseStatus_AlienFeeder {
        public string star { get; set; }
        /// <summary>
        /// Compared against "1" to "5" throughout the game rules.
        /// </summary>
        public string difficulty { get; set; }
        public string top_score { get; set; }
    }

    public class ResponsePlanetTopScore_AlienFeeder {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public string score { get; set; }
    }

    public class ResponseQuestions_AlienFeeder {
        public string id { get; set; }
        public string question { get; set; }
        /// <summary>
        /// The expected answer, copied into a. On "244", AnsSpawn splits it on '+' to count its
        /// terms.
        /// </summary>
        public string answer { get; set; }
        public string difficulty { get; set; }
    }

    public class QuestionSubject_AlienFeeder {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// Body posted by postResult.
    /// </summary>
    public class JsonResult_AlienFeeder {
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSON_AlienFeeder_Badges badges { get; set; }
        public List<Answer_AlienFeeder> answers { get; set; }
    }

    public class JSON_AlienFeeder_Badges {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    public class Answer_AlienFeeder {
        public string question_id { get; set; }
        public string answer { get; set; }
        /// <summary>
        /// "1" for a correct question and "0" for a wrong one. answer holds the shared answer field
        /// at submit time.
        /// </summary>
        public string correct { get; set; }
    }

    #endregion

}
