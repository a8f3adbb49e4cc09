/*
 * Counts launches in the PlayerPrefs key SpawnSequence and slides in a rating card when the count
 * equals PlanetSpawnCounterMax, then hides ObjectDisables behind it. Buttons set Weblink to a
 * store or feedback page, opt out, or hide the card, and each of them resets the count.
 * VersionCompare shows update text and re-enables the card after a version change.
 * DisableNotification and SpawnSequence are shared through PlayerPrefs with CounterTracker and
 * ParentalGateManager, and ParentalGateManager is what opens Weblink.
 */
using UnityEngine;
using System.Collections;

public class RatingPageScript : MonoBehaviour {
    public GameObject RatingCard;
    public GameObject UpdatedTextLbl;
    public Vector3 RatingCard_DefPos;
    public Vector3 RatingCard_OffScreenPos = new Vector3(0, -2700, 0);
    public GameObject[] ObjectDisables;
    public UnlockNewGameScript unlockNewGameScript;
    [HideInInspector]
    public bool EnableSendLink;
    public string UpdateDesc_Text = "We've fixed bugs & added new games. Yay! Tell us what you think.";
    public int PlanetSpawnCounterMax = 3;
    [HideInInspector]
    public string Weblink = " ";

    /// <summary>
    /// Static, so it needs no instance. It counts only while DisableNotification is 0 and
    /// GameSetting.isOnline() is true; a missing key reads as 0, so the first counted launch stores
    /// 1.
    /// </summary>
    public static void AddRatingPageCounter(){
        if(PlayerPrefs.GetInt("DisableNotification") == 0 && GameSetting.isOnline()){
            PlayerPrefs.SetInt("SpawnSequence", PlayerPrefs.GetInt("SpawnSequence") + 1);
            Debug.Log(PlayerPrefs.GetInt("SpawnSequence"));
        }
    }

    /// <summary>
    /// Ignores the counter: it snaps the card off-screen, tweens it to local origin over 0.3
    /// seconds, and hides ObjectDisables once that tween ends.
    /// </summary>
    public void DirectSpawnRatingPage(){
        RatingCard.transform.localPosition = RatingCard_OffScreenPos;
        RatingCard.SetActive(true);
        UITweener tweener = TweenPosition.Begin(RatingCard, 0.3f, new Vector3(0, 0, 0));
        tweener.method = UITweener.Method.EaseIn;
        StartCoroutine(DelayedHideObject());
    }

    /// <summary>
    /// The 0.3-second wait matches the tween, so objects vanish only after the card covers them;
    /// null entries are skipped.
    /// </summary>
    IEnumerator DelayedHideObject(){
        yield return new WaitForSeconds(0.3f);
        for(int i = 0; i < ObjectDisables.Length; i++){
            if(ObjectDisables[i] != null){
                ObjectDisables[i].SetActive(false);
            }
        }
    }

    public void SpawnRatingPage(){
        StartCoroutine(RatingPage());
    }

    IEnumerator RatingPage(){
        // Uses equality: with the max at 3, a count of 3 shows the card and resets the count, but
        // a count already above the max never shows it.
        if(PlayerPrefs.GetInt("DisableNotification") == 0 && PlayerPrefs.GetInt("SpawnSequence") == PlanetSpawnCounterMax){
            // The count is reset before the one-second wait, so a second SpawnRatingPage during
            // the wait reads 0 and does nothing.
            PlayerPrefs.SetInt("SpawnSequence", 0);
            yield return new WaitForSeconds(1);
            RatingCard.SetActive(true);
            // Unlike DirectSpawnRatingPage, this tweens from wherever the card is now to
            // RatingCard_DefPos.
            UITweener tweener = TweenPosition.Begin(RatingCard, 0.3f, RatingCard_DefPos);
            tweener.method = UITweener.Method.EaseIn;
            yield return new WaitForSeconds(0.3f);
            for(int i = 0; i < ObjectDisables.Length; i++){
                if(ObjectDisables[i] != null){
                    ObjectDisables[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// On the first run (FirstTimeInstall 0) it only records currentVersion. On later runs with a
    /// different stored version it shows UpdateDesc_Text, resets the count and clears the opt-out;
    /// with the same version it does nothing.
    /// </summary>
    public void VersionCompare(){
        string currentVersion = "v4.1.14";
        if(PlayerPrefs.GetInt("FirstTimeInstall") == 0){
            PlayerPrefs.SetInt("FirstTimeInstall", 1);
            PlayerPrefs.SetString("CurrentVersion", currentVersion);
        }else if(PlayerPrefs.GetInt("FirstTimeInstall") == 1 && PlayerPrefs.GetString("CurrentVersion") != currentVersion){
            UpdatedTextLbl.GetComponent<UILabel>().text = UpdateDesc_Text;
            PlayerPrefs.SetInt("SpawnSequence", 0);
            PlayerPrefs.SetString("CurrentVersion", currentVersion);
            PlayerPrefs.SetInt("DisableNotification", 0);
        }
    }

    /// <summary>
    /// Editors get the Android link; on any other platform Weblink keeps its previous value, and
    /// the count is still reset.
    /// </summary>
    public void StoreRedirectLink(){
        if(Application.platform == RuntimePlatform.Android){
            Weblink = "https://play.google.com/store/apps/details?id=com.brinefen.zapzapmath";
        }else if(Application.platform == RuntimePlatform.IPhonePlayer){
            Weblink = "http://itunes.apple.com/app/id1003605763";
        }else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
            Weblink = "https://play.google.com/store/apps/details?id=com.brinefen.zapzapmath";
            Debug.Log("InsideWinEditor");
        }
        PlayerPrefs.SetInt("SpawnSequence", 0);
    }

    public void FeedbackRedirectLink(){
        Debug.Log("Feedback link");
        PlayerPrefs.SetInt("SpawnSequence", 0);
        Weblink = "https://feedback.example/beta-feedback";
    }

    /// <summary>
    /// Opt-out: DisableNotification stays 1 until VersionCompare sees a new version. The card
    /// slides off-screen and is deactivated after the 0.3-second tween.
    /// </summary>
    public void NoThanksDisable(){
        PlayerPrefs.SetInt("DisableNotification", 1);
        PlayerPrefs.SetInt("SpawnSequence", 0);
        UITweener tweener = TweenPosition.Begin(RatingCard, 0.3f, RatingCard_OffScreenPos);
        tweener.method = UITweener.Method.EaseOut;
        for(int i = 0; i < ObjectDisables.Length; i++){
            if(ObjectDisables[i] != null){
                ObjectDisables[i].SetActive(true);
            }
        }
        StartCoroutine(DelayDeactivateRatingCard());
    }

    /// <summary>
    /// Hides the card at once with no tween, restores ObjectDisables, and cancels the unlock flow
    /// if one is linked; DisableNotification is left unchanged.
    /// </summary>
    public void GenericHideRatingCard(){
        PlayerPrefs.SetInt("SpawnSequence", 0);
        for(int i = 0; i < ObjectDisables.Length; i++){
            if(ObjectDisables[i] != null){
                ObjectDisables[i].SetActive(true);
            }
        }
        RatingCard.SetActive(false);
        if(unlockNewGameScript != null){
            unlockNewGameScript.OnClickCancelButton();
        }
    }

    IEnumerator DelayDeactivateRatingCard(){
        for(int i = 0; i < ObjectDisables.Length; i++){
            if(ObjectDisables[i] != null){
                ObjectDisables[i].SetActive(true);
            }
        }
        yield return new WaitForSeconds(0.3f);
        RatingCard.SetActive(false);
    }

    /// <summary>
    /// The card starts hidden, so it appears only through one of the spawn methods.
    /// </summary>
    void Start(){
        RatingCard.SetActive(false);
    }
}
