/*
 * Drives a share-for-a-gift flow on a menu: a parental gate, a share card, an after-share gift
 * animation and a continue card, then unlocks a festive theme. The PlayerPrefs flag
 * dataIsSharedForChristmas decides whether the gift box shows closed or opened and whether the
 * theme is on. OnClickShareIconButton hands off to parentalGateScript, and
 * TurnOnShareCardPanelFromParentalGate resumes the flow. Buttons then chain coroutines that scale
 * panels between 0.1 and 1. Pressing continue persists the flag, and closing either card runs
 * SetUpChristmasBoxButton to re-read it and redraw box and theme.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChristmasSetting : MonoBehaviour
{
    string currentSceneName;
    
    public GameObject outlineScrollViewObject, systemScrollObject;
    public GameObject christmasSharePanel, shareCardPanel, afterSharePanel, continueCardPanel, parentalVerifyPanel;
    public GameObject christmasBoxClosedObject, christmasBoxOpenedObject;
    public GameObject shareButtonObject, afterShareGiftButtonObject, continueButtonObject;

    /// <summary>
    /// Cached copy of the persisted flag. 0 means not yet shared; this class writes only 0 or 1.
    /// </summary>
    private int dataIsSharedForChristmas;

    public GameObject christmasThemePanel, snowGeneratorObject, snowTopSpriteObject;
    public GameObject shareButtonLabelObject, beforeShareLabelParent, afterShareLabelObject, afterShareGiftButtonTopSprite;

    public bool isSystemMenu, isPlanetMenu;

    public GameObject menuMusicObject, christmasMusicObject;
    public AudioClip christmasAudio;

    public GameObject giftOpenedAudioObject;
    public AudioClip giftOpenedAudio;

    public SantanClauseMovement santanClauseScriptObject;
    public ParentalGateManager parentalGateScript;

    bool isSharingListOn;
    /// <summary>
    /// True from the gate callback until a card closes. SetUpChristmasTheme reads it to keep
    /// santanClauseScriptObject hidden behind the cards.
    /// </summary>
    bool isSharePanelOn;

    // Start is called before the first frame update
    void Start()
    {
        dataIsSharedForChristmas = PlayerPrefs.GetInt("dataIsSharedForChristmas", 0);
        Debug.Log("dataIsSharedForChristmas: " + dataIsSharedForChristmas);

        currentSceneName = SceneManager.GetActiveScene().name;
        Debug.Log("currentSceneName: " + currentSceneName);

        // shareCardPanel marks a scene that has the share flow. When it is unassigned, Start sets
        // up no panels, box or theme.
        if(shareCardPanel != null)
        {
            shareCardPanel.SetActive(false);
            afterSharePanel.SetActive(false);
            continueCardPanel.SetActive(false);
            christmasSharePanel.SetActive(false);
            isSharePanelOn = false;
            SetUpChristmasBoxButton();
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Clears the menu and the box and opens the parental gate; the share card itself opens later from
    /// TurnOnShareCardPanelFromParentalGate, once the gate passes.
    /// </summary>
    public void OnClickShareIconButton()
    {
        Debug.Log("click share icon and on parental gate");
        // Gives the gate script a reference to this component before showing the gate panel.
        parentalGateScript.christmasShareCard = this;
        parentalGateScript.onOffPanel(parentalVerifyPanel);
        outlineScrollViewObject.SetActive(false);
        systemScrollObject.SetActive(false);

        santanClauseScriptObject.SetSantanClauseOnOff(false);

        // Both box states are hidden behind the gate. When the share or continue card closes,
        // SetUpChristmasBoxButton shows the right one again.
        christmasBoxClosedObject.SetActive(false);
        christmasBoxOpenedObject.SetActive(false);
    }

    /// <summary>
    /// Restores the scroll views at once, then shrinks the share card away. The flag is not
    /// written, so the box and theme return to whatever they were before.
    /// </summary>
    public void OnClickCancelShareCardButton()
    {
        outlineScrollViewObject.SetActive(true);
        systemScrollObject.SetActive(true);

        base.StartCoroutine(StartOffSharePanelAnimation());
    }

    public void OnClickChristmasGift()
    {
        base.StartCoroutine(StartChristmasGiftOpenAnimation());
    }

    /// <summary>
    /// Writes the flag before the closing animation starts. The SetUpChristmasBoxButton call at the
    /// end of that animation then reads 1 and shows the opened box with the theme.
    /// </summary>
    public void OnClickContinueButton()
    {
        SetIsShared();
        outlineScrollViewObject.SetActive(true);
        systemScrollObject.SetActive(true);

        base.StartCoroutine(StartOffContinueCardPanelAnimation());
    }

    public void OnClickCommonShareButton()
    {
        Debug.Log("click common share button");
        if(Application.platform == RuntimePlatform.Android)
        {
            ShareFromAndroid();
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ShareFromIOS();
        }
        else
        {
            Debug.Log("not defined devices");
        }

        // Only the continue button writes the flag, so during a first share it is still 0 and the
        // gift panel follows. Once it is 1, the share card simply stays open.
        if(dataIsSharedForChristmas == 0)
        {
            base.StartCoroutine(StartOnAfterSharePanel());
        }
        else
        {
            Debug.Log("not first time share");
        }
     
    }

    public void OnClickTestShareButton()
    {
        ShareFromAndroid();
        Debug.Log("on click test share button");
    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent of type text/plain with a title, a subject and a link
    /// as its text, then starts it from the current Unity activity through the Java bridge.
    /// </summary>
    void ShareFromAndroid()
    {
        Debug.Log("inside ShareFromAndroid function");

		// intentClass reads the static constants such as ACTION_SEND; intentObject is the intent
		// instance being filled in.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

		// setAction, setType and putExtra each return the intent itself, so they are called with
		// an AndroidJavaObject result type and the result is discarded.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		intentObject.Call<AndroidJavaObject>("setType", "text/plain");

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Download Zap Zap Math for your Christmas gift");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Download Zap Zap Math for your Christmas gift");

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.brinefen.zapzapmath");

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		currentActivity.Call("startActivity", intentObject);
    }

    void ShareFromIOS()
    {
        Debug.Log("inside ShareFromIOS function");
    }

    /// <summary>
    /// When the flag is already 1, returns without writing PlayerPrefs or touching the theme. Only
    /// the change from 0 to 1 stores the flag and turns the theme on.
    /// </summary>
    void SetIsShared()
    {
        if(dataIsSharedForChristmas == 1)
        {
            Debug.Log("already shared");
            return;
        }
        else
        {
            Debug.Log("set data to shared");
            PlayerPrefs.SetInt("dataIsSharedForChristmas",1);
            dataIsSharedForChristmas = 1;
            SetUpChristmasTheme();
        }
   
    }

    /// <summary>
    /// Inverse of SetIsShared: stores 0, updates the cache and switches the theme off.
    /// </summary>
    void ResetIsShared()
    {
        PlayerPrefs.SetInt("dataIsSharedForChristmas",0);
        dataIsSharedForChristmas = 0;
        OffChristmasTheme();
    }

    /// <summary>
    /// Reads the flag fresh from PlayerPrefs instead of trusting the cached field. It then shows
    /// exactly one of the two box objects and switches the theme to match.
    /// </summary>
    public void SetUpChristmasBoxButton()
    {
        dataIsSharedForChristmas = PlayerPrefs.GetInt("dataIsSharedForChristmas", 0);

        if(dataIsSharedForChristmas == 0)
        {
            christmasBoxClosedObject.SetActive(true);
            christmasBoxOpenedObject.SetActive(false);
            OffChristmasTheme();
        }
        else
        {
            christmasBoxClosedObject.SetActive(false);
            christmasBoxOpenedObject.SetActive(true);
            SetUpChristmasTheme();
        }
    }

    void SetUpChristmasTheme()
    {
        christmasThemePanel.SetActive(true);
        snowGeneratorObject.GetComponent<SnowGenerator>().SetupSnowGenerator(true);
        snowTopSpriteObject.SetActive(true);

        // Keeps santanClauseScriptObject hidden while a card is open. The closing coroutines clear
        // isSharePanelOn before they get here, so it shows again afterwards.
        if(isSharePanelOn)
        {
            santanClauseScriptObject.SetSantanClauseOnOff(false);
        }
        else
        {
            santanClauseScriptObject.SetSantanClauseOnOff(true);
        }

        menuMusicObject.SetActive(false);
        // Assigns the clip and plays it only when the music object is inactive or not playing.
        // Calling this while the track plays leaves it running instead of restarting it.
        if(christmasMusicObject.activeSelf == false || christmasMusicObject.GetComponent<AudioSource>().isPlaying == false)
        {
            christmasMusicObject.SetActive(true);
            christmasMusicObject.GetComponent<AudioSource>().clip = christmasAudio;
            christmasMusicObject.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Reverses SetUpChristmasTheme: hides santanClauseScriptObject, the snow, the panel and the
    /// top sprite, and swaps the music objects back.
    /// </summary>
    void OffChristmasTheme()
    {
        santanClauseScriptObject.SetSantanClauseOnOff(false);
        snowGeneratorObject.GetComponent<SnowGenerator>().SetupSnowGenerator(false);
        christmasThemePanel.SetActive(false);
        snowTopSpriteObject.SetActive(false);
        menuMusicObject.SetActive(true);
        christmasMusicObject.SetActive(false);
    }

    /// <summary>
    /// Called once the parental gate passes. isSharePanelOn is set to true here and is cleared when
    /// the share card or the continue card closes.
    /// </summary>
    public void TurnOnShareCardPanelFromParentalGate()
    {
        isSharePanelOn = true;
        base.StartCoroutine(StartOnSharePanelAnimation());
    }

    /// <summary>
    /// Shrinks the share card over 0.1 s and waits that long before hiding it, then grows the
    /// after-share panel from 0.1 to full scale.
    /// </summary>
    IEnumerator StartOnAfterSharePanel()
    {
        // Setting scale 1 first makes the shrink start from full size, whatever scale an earlier
        // tween left behind.
        shareCardPanel.transform.localScale = new Vector3(1,1,1);
        TweenScale.Begin(shareCardPanel, 0.1f, new Vector3(0.1f,0.1f,0.1f));

		yield return new WaitForSeconds(0.1f);

        shareCardPanel.SetActive(false);

        afterSharePanel.SetActive(true);

        // Puts the lid sprite back to its closed pose, at (0, 160, 0) with no rotation.
        // StartChristmasGiftOpenAnimation moves and tilts it, so without this reset a repeat visit
        // would show it still open.
        afterShareGiftButtonTopSprite.transform.localPosition = new Vector3(0f,160f,0f);
        Quaternion beforeRotatedAngle = Quaternion.Euler(0f,0f,0f);
        afterShareGiftButtonTopSprite.transform.localRotation = beforeRotatedAngle;

        afterSharePanel.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
        TweenScale.Begin(afterSharePanel, 0.1f, new Vector3(1,1,1));

        yield return new WaitForSeconds(0.1f);

        // The button's rotation tween starts only after the panel has finished growing.
        afterShareGiftButtonObject.GetComponent<TweenRotation>().enabled = true;
    }

    /// <summary>
    /// Stops the button's rotation tween, then over 0.3 s tilts the lid to 28 degrees and moves it
    /// to (-235, 500). The 1 s wait lets that motion finish before the after-share panel shrinks
    /// and the continue card grows in its place.
    /// </summary>
    IEnumerator StartChristmasGiftOpenAnimation()
    {
        giftOpenedAudioObject.GetComponent<AudioSource>().PlayOneShot(giftOpenedAudio);
        afterShareGiftButtonObject.GetComponent<TweenRotation>().enabled = false;

        Quaternion rotatedAngle = Quaternion.Euler(0f, 0f, 28f);
        TweenRotation.Begin(afterShareGiftButtonTopSprite, 0.3f, rotatedAngle);
        TweenPosition.Begin(afterShareGiftButtonTopSprite, 0.3f, new Vector3 (-235f, 500f, 0f));
        yield return new WaitForSeconds(1f);
        TweenScale.Begin(afterSharePanel,0.1f, new Vector3(0.1f, 0.1f, 0.1f));
        yield return new WaitForSeconds(0.1f);
        afterSharePanel.SetActive(false);
        continueCardPanel.SetActive(true);

        continueCardPanel.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
        TweenScale.Begin(continueCardPanel, 0.1f, new Vector3(1,1,1));
    }

    /// <summary>
    /// Shrinks the continue card, hides the whole share panel and clears isSharePanelOn. It then
    /// calls SetUpChristmasBoxButton, which by now reads the flag that OnClickContinueButton
    /// stored.
    /// </summary>
    IEnumerator StartOffContinueCardPanelAnimation()
    {
        TweenScale.Begin(continueCardPanel, 0.1f, new Vector3(0.1f,0.1f,0.1f));

        yield return new WaitForSeconds(0.1f);

        continueCardPanel.SetActive(false);
        christmasSharePanel.SetActive(false);
        isSharePanelOn = false;

        SetUpChristmasBoxButton();
    }

    /// <summary>
    /// Hides both box objects and the other two cards, so the share card is the only card shown.
    /// The button text and the before or after label groups follow the cached flag; with flag 1 the
    /// button reads Share and the after-share label shows.
    /// </summary>
    IEnumerator StartOnSharePanelAnimation()
    {
        christmasBoxClosedObject.SetActive(false);
        christmasBoxOpenedObject.SetActive(false);

        christmasSharePanel.SetActive(true);
        afterSharePanel.SetActive(false);
        continueCardPanel.SetActive(false);

        shareCardPanel.SetActive(true);
        shareCardPanel.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
        shareButtonObject.SetActive(true);
        shareButtonObject.GetComponent<UI2DSprite>().alpha = 1;

        if(dataIsSharedForChristmas == 0)
        {
            shareButtonLabelObject.GetComponent<UILabel>().text = "I want it!";
            beforeShareLabelParent.SetActive(true);
            afterShareLabelObject.SetActive(false);
        }
        else
        {
            shareButtonLabelObject.GetComponent<UILabel>().text = "Share";
            beforeShareLabelParent.SetActive(false);
            afterShareLabelObject.SetActive(true);
        }

        TweenScale.Begin(shareCardPanel, 0.1f, new Vector3(1,1,1));

        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Waits 0.2 s, longer than the 0.1 s shrink, before hiding. It clears isSharePanelOn ahead of
    /// SetUpChristmasBoxButton so a theme turned on there shows santanClauseScriptObject again.
    /// </summary>
    IEnumerator StartOffSharePanelAnimation()
    {
        TweenScale.Begin(shareCardPanel, 0.1f, new Vector3(0.1f,0.1f,0.1f));

        yield return new WaitForSeconds(0.2f);

        shareCardPanel.SetActive(false);
        christmasSharePanel.SetActive(false);
        isSharePanelOn = false;

        SetUpChristmasBoxButton();
    }



}
