/*
 * Picks one question and its answer at random, shows the question, and on VerifyTheAnswer compares
 * the typed label text with the stored answer. A correct answer closes the verify panel and runs
 * one follow-up action chosen by flags that other scripts or buttons set beforehand. A wrong
 * answer toggles the negative feedback panel instead. Either way a new question is drawn, so every
 * attempt faces a fresh question. Update also reapplies the answer field's collider size each
 * frame.
 */
using UnityEngine;

/// <summary>
/// A math question that must be answered before the store, the parent dashboard, the unlock share or
/// the holiday share card opens.
/// </summary>
public class ParentalGateManager : MonoBehaviour {

public UILabel verificationQuestionTXT;
/// <summary>
/// verificationQuestions and verificationAnswers are parallel: entry i of one belongs to entry i of
/// the other, so both must keep the same length and order, and the random index is drawn from the
/// answers' length.
/// </summary>
public string[] verificationQuestions = {
     "Whats the result of 3x32",
     "Whats the result of 14x3",
     "Whats the result of 4x25",
     "Whats the result of (16x3)+2",
     "Whats the result of 18+(2x6)"
    };
    
public string[] verificationAnswers = {
    "96",
    "42",
    "100",
    "50",
    "30"
};
    /// <summary>
    /// Holds the answer text for the question currently shown, and is replaced every time a new
    /// question is drawn.
    /// </summary>
    private string correctAns;
	private string inputVanswer;
	private int randomNumber;
    public UILabel VerificationAnswerTxt;
    public GameObject verifyPanel;
    public GameObject verificationNegativeFeedback;
    public GameObject answerField;
    public GameObject[] objToDisable;
    public RatingPageScript ratingPageScript;
    public bool isForUnlockGame;
    public UnlockNewGameScript unlockGameScript;
    public string parentDashBoardURL;
    public bool isToParentDashBoardURL;
    /// <summary>
    /// Set by the holiday share card before it opens the gate, and cleared after a correct answer
    /// so the card opens only once.
    /// </summary>
    [System.NonSerialized] public ChristmasSetting christmasShareCard;

	void Start () {
	// The int overload of Random.Range excludes its upper bound, so with five answers the index is
	// 0 to 4.
	randomNumber = Random.Range(0, verificationAnswers.Length);
	Debug.Log("The question Number is:" + randomNumber);
        verifyPanel.SetActive(false);
        verificationNegativeFeedback.SetActive(false);
	    verificationQuestionTXT.text = verificationQuestions[randomNumber];
        correctAns = verificationAnswers[randomNumber];
	}

    /// <summary>
    /// Stores isKnowDashboard as 1 and sets the flag VerifyTheAnswer reads, so the next correct
    /// answer opens parentDashBoardURL instead of Weblink.
    /// </summary>
    public void OnClickVisitParentDashboardButton(){
        PlayerPrefs.SetInt("isKnowDashboard", 1);
        isToParentDashBoardURL = true;
    }
    
    public void VerifyTheAnswer()
    {
        Debug.Log("TheVariableAdded" + VerificationAnswerTxt.text);
        // Exact string comparison, so spaces count: the " 0 " left by a reset matches none of the
        // answers.
        if (VerificationAnswerTxt.text == correctAns){
            Debug.Log("Your Answer is correct");
            // onOffPanel toggles, so this hides verifyPanel only when it is currently active.
            onOffPanel(verifyPanel);
            ResetTheVerificationQuestion();

            // Decides where a correct answer leads: the unlock flow first, then the dashboard link
            // if one was requested, then the holiday share card if its gift box opened the gate,
            // otherwise the store or feedback link in Weblink.
            if(isForUnlockGame){
                unlockGameScript.ShareToSocialMedia();
                // Clearing each flag after use lets a later correct answer fall through to the
                // next branch.
                isForUnlockGame = false;
                ratingPageScript.GenericHideRatingCard();
            }else if(!isForUnlockGame && isToParentDashBoardURL){
                Application.OpenURL(parentDashBoardURL);
                isToParentDashBoardURL = false;
            }else if(christmasShareCard != null){
                christmasShareCard.TurnOnShareCardPanelFromParentalGate();
                christmasShareCard = null;
            }else if(!isForUnlockGame && !isToParentDashBoardURL){
                Application.OpenURL(ratingPageScript.Weblink);
                // With DisableNotification at 1, RatingPageScript stops counting launches and
                // stops showing the rating card.
                PlayerPrefs.SetInt("DisableNotification", 1);
                ratingPageScript.GenericHideRatingCard();
                
                Debug.Log("Website: " + ratingPageScript.Weblink);
            }
        }
        else{
            Debug.Log("Your Answer is Incorrect");    
            // onOffPanel toggles, so a second wrong answer while the feedback panel is visible
            // hides it again.
            onOffPanel(verificationNegativeFeedback);
            ResetTheVerificationQuestion();
        }
    }

    /// <summary>
    /// Tries BoxCollider first, then BoxCollider2D, and sets whichever it finds to 500 by 100; if
    /// neither exists, nothing changes.
    /// </summary>
    void ResizeCollider(){
        if(answerField.GetComponent<BoxCollider>() != null){
            answerField.GetComponent<BoxCollider>().size = new Vector2(500, 100);
        }else if(answerField.GetComponent<BoxCollider2D>() != null){
            answerField.GetComponent<BoxCollider2D>().size = new Vector2(500, 100);
        }
    }
    void Update(){
        ResizeCollider();
    }
    void ResetTheVerificationQuestion(){
         // The next question is drawn independently, so the same question can come up twice in a
         // row.
         VerificationAnswerTxt.text = " 0 ";
        randomNumber = Random.Range(0, verificationAnswers.Length);
        verificationQuestionTXT.text = verificationQuestions[randomNumber];
        correctAns = verificationAnswers[randomNumber];   
    }
    
    /// <summary>
    /// An inactive target is activated and faded up to alpha 1 over 0.1 seconds, and an active
    /// target is deactivated; alpha is set to 0 first in both cases.
    /// </summary>
    public void onOffPanel(GameObject onTarget)
    {
        onTarget.GetComponent<UIPanel>().alpha = 0;
        if (!onTarget.activeSelf){
            onTarget.SetActive(true);
            TweenAlpha.Begin(onTarget, 0.1f, 1f, 0.0f);

            }

        else if (onTarget.activeSelf)
            {
                onTarget.SetActive(false);
            }
    }
}
