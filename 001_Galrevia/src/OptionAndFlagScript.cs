/*
 * Runs one whack-a-mole option card and one player's progress flag in a race game. Options are set
 * up as plain text or as a fraction, scaled in and out with tweens, and clicks go to the
 * WhackAMoleGameManager with the option's value and index. The flag moves right by widthPerJump
 * for each correct answer. In single-player mode, Update counts down a grade-based timer and
 * starts a bot coroutine that scores combos and ends the game once its jumps reach the limit.
 * InitalizeFlags must run before any jump, because it sets the width, the limit and the countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Photon;

/// <summary>
/// Implements IPunObservable so Photon can stream the shared score and state fields in
/// OnPhotonSerializeView.
/// </summary>
public class OptionAndFlagScript : Photon.MonoBehaviour, IPunObservable
{
    public WhackAMoleGameManager gameManager;

    /// <summary>
    /// Counts correct answers from both player jumps and bot jumps, is synced over the network, and
    /// drives the final score.
    /// </summary>
    public int numofcorrect;
    public bool readytostart;
    public bool isEndGame;
    public string playerusername;
    public int totalScore, totalCoin;
    public string currentGrade;

    [Header("Option object")]
    public GameObject mainOptionParent;
    public GameObject idleMoleSpriteObject;
    public GameObject correctMoleSpriteObject;
    public GameObject wrongMoleSpriteObject;
    public ParticleSystem hitParticle;
    public Vector3 questionPosition;
    public UILabel optionValue1LineLabelClass;
    public string optionValue;
    public GameObject optionFractionLabelsParent;
    public UILabel optionNumeratorLabelClass;
    public UILabel optionDenomenatorLabelClass;
    public int optionNumerator;
    public int optionDenomenator;
    public int optionIndex;

    [Header("Flag object")]
    public GameObject flagObject;
    public GameObject initialFlagPoint;
    public float jumpTimer;
    public float jumpCountdown;
    public bool isCalculatingJump;
    /// <summary>
    /// Guards Update so that only one bot jump coroutine runs at a time.
    /// </summary>
    bool isJumping;
    public float widthPerJump;
    public int jumpAttempCount;
    /// <summary>
    /// The bot ends the game once its successful jumps reach this count.
    /// </summary>
    int totalJumpAvailable;
    /// <summary>
    /// Counts consecutive bot hits, goes back to zero on a miss, and multiplies the bot's per-hit
    /// score.
    /// </summary>
    int aiBotCombo;

    void Start()
    {
        // Finds the manager at runtime, which replaces any inspector value, so the manager must
        // exist in the scene before Start.
        gameManager = FindObjectOfType<WhackAMoleGameManager>();
        initialFlagPoint = gameManager.startflag;
        totalScore = 0;
        totalCoin = 0;
    }

    void Update()
    {
        //Single player only
        if (gameManager.isSinglePlayerMode)
        {
            // isJumping is set before the coroutine starts, so the next frame cannot start a
            // second jump while this one is running.
            if (isCalculatingJump && !isEndGame && !isJumping)
            {
                jumpCountdown -= Time.deltaTime;
                if (jumpCountdown <= 0)
                {
                    isJumping = true;
                    StartCoroutine(StartJumpFlagCoroutine());
                }
            }
        }
    }

    void IPunObservable.OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The write order and the read order must match field for field; a new synced field must
        // be added at the same position in both branches.
        if (stream.isWriting)
        {
            stream.SendNext(numofcorrect);
            stream.SendNext(readytostart);
            stream.SendNext(totalScore);
            stream.SendNext(totalCoin);
            stream.SendNext(isEndGame);
            stream.SendNext(playerusername);
        }
        else
        {
            this.numofcorrect = (int)stream.ReceiveNext();
            this.readytostart = (bool)stream.ReceiveNext();
            this.totalScore = (int)stream.ReceiveNext();
            this.totalCoin = (int)stream.ReceiveNext();
            this.isEndGame = (bool)stream.ReceiveNext();
            this.playerusername = (string)stream.ReceiveNext();
        }
    }

    [PunRPC]
    void rundown()
    {
        Debug.Log("flagcall");
        // The countdown coroutine runs on the manager, so it is tied to the manager's lifetime
        // rather than this component's.
        gameManager.StartCoroutine(gameManager.RunCountdownCoroutine());
    }

    public void OnClickOption()
    {
        hitParticle.Play();
        gameManager.OnClickOption(optionValue, optionIndex);
    }

    /// <summary>
    /// The text variant shows the one-line label, hides the fraction labels and resets the mole to
    /// idle; scale zero keeps it invisible until PutOptionInScreen.
    /// </summary>
    public void SetUpOption(string in_optionValue, Vector3 in_position)
    {
        idleMoleSpriteObject.SetActive(true);
        correctMoleSpriteObject.SetActive(false);
        wrongMoleSpriteObject.SetActive(false);

        optionFractionLabelsParent.SetActive(false);

        optionValue1LineLabelClass.gameObject.SetActive(true);
        optionValue = in_optionValue;
        optionValue1LineLabelClass.text = in_optionValue;

        mainOptionParent.transform.localPosition = in_position;
        mainOptionParent.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// The fraction variant fills only the numerator and denominator labels and hides the one-line
    /// label.
    /// </summary>
    public void SetUpOption(int in_numerator, int in_denomenator, Vector3 in_position)
    {
        idleMoleSpriteObject.SetActive(true);
        correctMoleSpriteObject.SetActive(false);
        wrongMoleSpriteObject.SetActive(false);

        optionFractionLabelsParent.SetActive(true);
        optionValue1LineLabelClass.gameObject.SetActive(false);
        optionNumeratorLabelClass.text = in_numerator.ToString();
        optionDenomenatorLabelClass.text = in_denomenator.ToString();

        mainOptionParent.transform.localPosition = in_position;
        mainOptionParent.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Enables the collider so the option becomes clickable; scaling out does not disable it, which
    /// needs OnOffCollider(false).
    /// </summary>
    public void PutOptionInScreen()
    {
        TweenScale.Begin(mainOptionParent, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
        OnOffCollider(true);
    }
    public void PutOptionOutScreen()
    {
        TweenScale.Begin(mainOptionParent, 0.5f, Vector3.zero).method = UITweener.Method.BounceOut;
    }

    /// <summary>
    /// Only turns sprites on; the next SetUpOption turns the correct and wrong sprites back off.
    /// </summary>
    public void FeedbackOption(bool in_isCorrect)
    {
        idleMoleSpriteObject.SetActive(false);
        if (in_isCorrect)
        {
            correctMoleSpriteObject.SetActive(true);
        }
        else
        {
            wrongMoleSpriteObject.SetActive(true);
        }
    }

    public void OnOffCollider(bool in_isOn)
    {
        // Needs a BoxCollider2D on mainOptionParent.
        mainOptionParent.GetComponent<BoxCollider2D>().enabled = in_isOn;
    }

    public void OnOffAnswerTColor(bool in_isOn)
    {
        optionValue1LineLabelClass.GetComponent<TweenColor>().enabled = in_isOn;
        if (!in_isOn)
        {
            // Resets to black so the label does not keep a mid-tween colour.
            optionValue1LineLabelClass.color = Color.black;
        }
    }

    public void InitalizeFlags(float in_widthPerJump, int in_totalJumpAvailable)
    {
        isCalculatingJump = false;
        // Without a grade, the timer is anywhere from 5 to 15 seconds.
        jumpTimer = Random.Range(5f, 15f);
        jumpCountdown = jumpTimer;
        jumpAttempCount = 0;
        totalJumpAvailable = in_totalJumpAvailable;
        widthPerJump = in_widthPerJump;
        // Puts the flag back at the start point's x, with y and z set to zero.
        flagObject.transform.localPosition = new Vector3(initialFlagPoint.transform.localPosition.x, 0, 0);
    }

    public void InitalizeFlags(float in_widthPerJump, int in_totalJumpAvailable, string in_grade)
    {
        isCalculatingJump = false;
        currentGrade = in_grade;
        jumpCountdown = ReturnJumpTimer();
        jumpAttempCount = 0;
        totalJumpAvailable = in_totalJumpAvailable;
        widthPerJump = in_widthPerJump;
        flagObject.transform.localPosition = new Vector3(initialFlagPoint.transform.localPosition.x, 0, 0);
    }

    //Return random jump time based on grade
    float ReturnJumpTimer()
    {
        // The 10-second default is kept when the grade is not recognised. Each case adds 5 to a
        // range 4 seconds wide; grade "3" gives 11 to 15 seconds, and grade "4" gives 15 to 19.
        jumpTimer = 10.0f;
        switch (currentGrade)
        {
            case "1":
                jumpTimer = Random.Range(4.5f, 8.5f) + 5.0f;
                break;
            case "2":
                jumpTimer = Random.Range(5.0f, 9.0f) + 5.0f;
                break;
            case "3":
                jumpTimer = Random.Range(6.0f, 10.0f) + 5.0f;
                break;
            case "4":
                jumpTimer = Random.Range(10.0f, 14.0f) + 5.0f;
                break;
            case "5":
            case "6":
                jumpTimer = Random.Range(5.5f, 9.5f) + 5.0f;
                break;
            default:
                Debug.Log("wrong grade for jump timer: " + currentGrade);
                break;
        }
        return jumpTimer;
    }

    public void OnOffIsCalculatingJump(bool in_isCalculatingJump)
    {
        // Turning this off pauses the countdown but does not stop a jump already running; turning
        // it on clears isJumping so the countdown can go on.
        isCalculatingJump = in_isCalculatingJump;
        if (in_isCalculatingJump)
        {
            isJumping = false;
        }
    }

    IEnumerator StartJumpFlagCoroutine()
    {
        // The maximum is exclusive for ints, so this gives 0 to 100, and a hit is 70 of 101 values
        // (about 69%).
        int randomCorrect = Random.Range(0, 101);
        if (randomCorrect < 70)
        {
            numofcorrect += 1;
            aiBotCombo += 1;
            // The combo bonus grows per hit: three hits in a row give 10 + 20 + 30 = 60.
            AddScore(10 * aiBotCombo);
            Vector3 currentPosition = flagObject.transform.localPosition;
            TweenPosition.Begin(flagObject, 0.3f, new Vector3(currentPosition.x + widthPerJump, currentPosition.y, 0)).method = UITweener.Method.EaseInOut;
            jumpAttempCount += 1;
        }
        else
        {
            aiBotCombo = 0;
            // A miss waits 2 seconds plus the later 0.3, which is 2.3 seconds. The flag does not
            // move and the attempt count does not go up.
            yield return new WaitForSeconds(2.0f);
        }
        // Matches the 0.3-second flag tween.
        yield return new WaitForSeconds(0.3f);
        // isJumping stays true after the game ends, so Update never starts another bot jump.
        if (jumpAttempCount >= totalJumpAvailable)
        {
            Debug.Log("bot AI jump finished, end game: " + jumpAttempCount + ", totalJump: " + totalJumpAvailable);
            gameManager.EndGameFromAIBot(playerusername);
        }
        else
        {
            Debug.Log("bot AI jump attemp: " + jumpAttempCount + ", totalJump: " + totalJumpAvailable);
            jumpCountdown = ReturnJumpTimer();
            // Clearing isJumping lets Update run the new countdown.
            isJumping = false;
        }
    }

    public void StartPlayerFlagJump()
    {
        StartCoroutine(StartPlayerJumpFlagCoroutine());
    }

    /// <summary>
    /// A player jump adds to the count and moves the flag, but changes no score and does not check
    /// totalJumpAvailable.
    /// </summary>
    IEnumerator StartPlayerJumpFlagCoroutine()
    {
        numofcorrect += 1;
        Vector3 currentPosition = flagObject.transform.localPosition;
        TweenPosition.Begin(flagObject, 0.3f, new Vector3(currentPosition.x + widthPerJump, currentPosition.y, 0)).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.3f);
    }

    public void AddScore(int in_score)
    {
        totalScore += in_score;
    }

    /// <summary>
    /// Example: 7 correct with 12.5 seconds left gives (int)87.5 = 87. Added to an earlier 40, that
    /// makes 127, which becomes 4 coins by integer division by 27. A non-winner with 10 correct is
    /// counted as 9. Zero correct clears any combo points already earned.
    /// </summary>
    public void CalculateTotalScoreAndCoin(float in_remainTime, string in_winnerName)
    {
        Debug.Log(in_remainTime);
        if (numofcorrect != 0)
        {
            int pureScore = 0;
            if ((playerusername != in_winnerName) && numofcorrect == 10)
            {
                numofcorrect = 9;
            }

            if (in_remainTime > 0)
            {
                pureScore = (int)(in_remainTime * numofcorrect);
            }
            else
            {
                pureScore = numofcorrect;
            }
            
            totalScore += pureScore;
            totalCoin = totalScore / 27;
        }
        else
        {
            totalScore = 0;
            totalCoin = 0;
        }
        Debug.Log("name: " + playerusername + ", numOfCorrect: " + numofcorrect + ", total score: " + totalScore + ", total coin: " + totalCoin);
    }
}
