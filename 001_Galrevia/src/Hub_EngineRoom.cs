/*
 * Drives a hub pop-up where a user sees which grade keys their account has unlocked, buys more
 * keys, and swaps one key for another after a parent login. SetUpEngineRoom reads the current user
 * map's subscriptions to light engine lights and set each grade button's state. Awake hooks four
 * result callbacks on _zzm_IAP, and each request method here starts a call whose callback opens a
 * success or failure panel. Every open and close coroutine shares the static
 * Hub_SceneManager.isAnimating flag as a lock: an entry point sets it, and the coroutine that ends
 * the visible step clears it. After a successful purchase or swap the user map is fetched again
 * and the room is rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hub_EngineRoom : MonoBehaviour {
    /// <summary>
    /// Set in Awake so the static entry points (GradeInfo_Open, ParentLogin_Open, SwapConfirm_Open)
    /// can reach the instance; the last instance to wake is the one they use.
    /// </summary>
    static Hub_EngineRoom _this;
    /// <summary>
    /// Becomes true after the first successful parent login and is never reset here, so later
    /// ParentLogin_Open calls skip the login form and go straight to the success panel.
    /// </summary>
    bool isLoginPassed = false;

    Transform originalParent;

    /// <summary>
    /// The button a swap starts from. ParentLogin_Open sets it, and the success header, the from/to
    /// button setup, SwapCancel and SwapGrade_Confirm all read it, so ParentLogin_Open must run
    /// before any of those.
    /// </summary>
    Hub_GradeButton button_From;
    /// <summary>
    /// Grade string of the swap target, stored by SwapConfirm_Open_IEnum and sent as the
    /// destination in SwapGrade_Confirm.
    /// </summary>
    string button_To_Grade;

    /// <summary>
    /// Grade chosen in GradeInfo_Open; PurchaseGrade buys every grade when it is "all" and that
    /// single grade otherwise.
    /// </summary>
    string gradeToBuy;
    public zzm_IAP _zzm_IAP;

    #region Pop Up Stuff
    [Header("Pop Up Stuff")]
    public TweenPosition popUp_TweenPos;
    public TweenAlpha closeButton_TweenAlpha;
    public Transform panels;
    #endregion

    #region Purchase Grade List Stuff
    [Header("Purchase Grade List Stuff")]
    public Transform purchaseGradeList;
    public UIScrollBar purchaseGradeList_ScrollBar;
    public GameObject purchaseGradeList_CloseButton;
    public GameObject purchaseGradeList_CancelButton;
    TweenScale purchaseGradeList_TweenScale;
    #endregion

    #region Grade Info Stuff
    [Header("Grade Info Stuff")]
    public TweenScale gradeInfo_TweenScale;
    public UILabel gradeInfo_Title;
    public UILabel gradeInfo_Body;
    public UILabel gradeInfo_Price;

    /// <summary>
    /// Indexed in parallel with list_Prices: entry 0 is grade K, entry n is grade n, and the last
    /// entry is read for "all", so both arrays need the same length.
    /// </summary>
    [TextArea] public string[] list_BodyText;
    public string[] list_Prices;

    #endregion

    #region Privacy Policy Stuff
    [Header("Privacy Policy Stuff")]
    public UIScrollBar pricingPolicy_ScrollBar;
    public UIScrollBar childPrivacyPolicy_ScrollBar;
    public TweenScale pricingPolicy_TweenScale;
    public TweenScale childPrivacyPolicy_TweenScale;

    public GameObject iOSSubsText;
    public GameObject AndroidSubsText;
    public GameObject PayPalSubsText;
    #endregion

    #region Purchase Success/Failed Stuff
    [Header("Purchase Success/Failed Stuff")]
    public UILabel purchase_Failed_UiLabel;
    public TweenScale purchase_S_TweenScale;
    public TweenScale purchase_F_TweenScale;
    #endregion

    #region Parent Login Stuff
    [Header("Parent Login Stuff")]
    public UIInput parentLogin_Email;
    public UIInput parentLogin_Password;
    public UILabel parentLogin_Success_Header;
    public UILabel parentLogin_Failed_Header;
    public TweenScale parentLogin_TweenScale;
    public TweenScale parentLogin_S_TweenScale;
    public TweenScale parentLogin_F_TweenScale;
    #endregion

    #region Swap Confirm Stuff
    [Header("Swap Confirm Stuff")]
    public UILabel swapConfirmBody_UiLabel;
    public UILabel swapConfirm_Failed_UiLabel;
    public TweenScale swapConfirm_TweenScale;
    public TweenScale swapConfirm_S_TweenScale;
    public TweenScale swapConfirm_F_TweenScale;
    #endregion

    #region If Teacher Pop Up Stuff
    [Header("If Teacher Pop Up Stuff")]
    public TweenScale teacher_TweenScale;
    public TweenAlpha teacher_TweenAlpha;
    #endregion

    #region Engine Lights Stuff
    [Header("Engine Lights Stuff")]
    public List<GameObject> list_EngineLights_Lit = new List<GameObject>();
    public List<GameObject> list_EngineLights_Unlit = new List<GameObject>();

    /// <summary>
    /// Filled in Awake with the TweenScale of each child of panels; PopUp_Close_IEnum collapses all
    /// of them and times its wait by the first one.
    /// </summary>
    List<TweenScale> list_PanelsTweenScale = new List<TweenScale>();
    #endregion

    #region Grade Buttons Stuff
    [Header("Grade Buttons Stuff")]
    public List<Hub_GradeButton> list_GradeButtons = new List<Hub_GradeButton>();
    #endregion

    #region Unity Functions
    /// <summary>
    /// Runs before any other method here uses _this, the panel list or the callbacks.
    /// </summary>
    private void Awake() {
        _this = this;

        // Remembered so PopUp_Close_IEnum can move the pop-up back after PopUp_Open_IEnum
        // reparents it.
        originalParent = popUp_TweenPos.transform.parent;

        // Every child of panels must carry a TweenScale; ResetToBeginning puts each at its start
        // state so it opens from closed on the first PlayForward.
        list_PanelsTweenScale.Clear();
        foreach (Transform t in panels) {
            TweenScale tS = t.GetComponent<TweenScale>();
            tS.ResetToBeginning();
            list_PanelsTweenScale.Add(tS);
        }

        purchaseGradeList_TweenScale = purchaseGradeList.GetComponent<TweenScale>();

        popUp_TweenPos.ResetToBeginning();
        closeButton_TweenAlpha.ResetToBeginning();

        #region Make All Tweens That Move in Tandem Be The Same
        // Tweens that play together get equal durations, so one WaitForSeconds covers both. For
        // example, the pop-up slide takes the close button fade's duration, and the login success
        // panel takes the login panel's duration so the one growing in lines up with the one
        // shrinking.
        popUp_TweenPos.duration = closeButton_TweenAlpha.duration;

        teacher_TweenScale.duration = teacher_TweenAlpha.duration;

        parentLogin_S_TweenScale.duration = parentLogin_TweenScale.duration;

        swapConfirm_S_TweenScale.duration = swapConfirm_TweenScale.duration;
        #endregion

        #region Make Proper Version Of List of purchased permits appear in Grade Info Pop Up
        // Exactly one of the three subscription texts is active: iOS shows the first, Android the
        // second, and any other platform the third.
        iOSSubsText.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
        AndroidSubsText.SetActive(Application.platform == RuntimePlatform.Android);
        PayPalSubsText.SetActive(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android);
        #endregion

        // The purchase, server-posting, parent-login and swap results all come back through these
        // delegates; each handler opens a panel whose coroutine clears isAnimating.
        _zzm_IAP.OnPurchasedComplete = OnPurchasedComplete;
        _zzm_IAP.OnPostingSubscriptionToServerComplete = OnPostingSubscriptionToServerComplete;
        _zzm_IAP.OnParentLoginComplete = ParentLogin_Complete;
        _zzm_IAP.OnSwapSubscriptionComplete = SwapGrade_Complete;
    }

    /// <summary>
    /// Number key 1 makes the first three grade buttons swappable and locks the rest; number key 2
    /// locks every button.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            for (int i = 0; i < list_GradeButtons.Count; i++) {
                if (i < 3) list_GradeButtons[i].SetSwappable();
                else list_GradeButtons[i].SetLocked();
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            for (int i = 0; i < list_GradeButtons.Count; i++) {
                list_GradeButtons[i].SetLocked();
            }
        }
    }
    #endregion

    #region General Functions
    /// <summary>
    /// Rebuilds the lights and buttons from UserMap.currentUserMapResponse, so the user map must be
    /// loaded first; it runs again after each successful purchase or swap. It first resets
    /// everything to off and locked, then applies each subscription, then fills the gaps with unlit
    /// lights.
    /// </summary>
    public void SetUpEngineRoom() {
        // Turns true when any subscription names a single grade, or when there are no
        // subscriptions; only then are unlit lights drawn.
        bool hasOpenedOne = false;

        purchaseGradeList_ScrollBar.value = 0;
        purchaseGradeList_CloseButton.SetActive(true);
        purchaseGradeList_CancelButton.SetActive(false);

        foreach (GameObject obj in list_EngineLights_Lit) obj.SetActive(false);
        foreach (GameObject obj in list_EngineLights_Unlit) obj.SetActive(false);
        foreach (Hub_GradeButton btn in list_GradeButtons) btn.SetLocked();

        if (UserMap.currentUserMapResponse.data.profile.subscriptions.Count > 0) {
            foreach (UserMap.UserSubscription sub in UserMap.currentUserMapResponse.data.profile.subscriptions) {
                string s = sub.unlocked_grade;
                Debug.Log("Curr Unlocked Grade: " + s);
                // An "all" subscription lights every light and makes every button unavailable; on
                // its own it leaves hasOpenedOne false, so no unlit light is shown.
                if (s == "all") {
                    foreach (GameObject obj in list_EngineLights_Lit) obj.SetActive(true);
                    foreach (Hub_GradeButton btn in list_GradeButtons) btn.SetUnavailable();
                } else {
                    hasOpenedOne = true;

                    int grade = 0;
                    int _index = 0;

                    // "k" or "K" maps to index 0 and a number maps to itself; a number not below
                    // the light count, such as "12" with seven lights, is only logged and _index
                    // stays 0.
                    if(s == "k" || s == "K") {
                        _index = 0;
                    } else if(int.TryParse(s, out grade) && int.Parse(s) < list_EngineLights_Lit.Count) {
                        _index = int.Parse(s);
                    } else {
                        Debug.Log("Unknown grade found: " + s);
                    }


                    // The light and the button at the same index stand for the same grade, so
                    // list_EngineLights_Lit and list_GradeButtons must line up index by index.
                    list_EngineLights_Lit[_index].SetActive(true);
                    list_GradeButtons[_index].SetIconTo(Hub_GradeButton._iconType_Unlocked());
                    // A subscription with transfers left shows the swap account on its button;
                    // with zero it shows unavailable, so its key cannot be swapped.
                    if (sub.remaining_transfers > 0) {
                        list_GradeButtons[_index].SetAccountTo(Hub_GradeButton._accountType_Swap()); // Send Back That You Can Swap Your Permit.
                    } else {
                        list_GradeButtons[_index].SetAccountTo(Hub_GradeButton._accountType_Unavailable()); // Send Back That You Can Not Swap Your Permit.
                    }
                }
            }
        } else {
            // With no subscriptions every light is dark, so the next block draws every unlit
            // light.
            hasOpenedOne = true;
        }

        if(hasOpenedOne) {
            // Stays true only if every lit light is active. For example, subscriptions "k" and "3"
            // with seven lights light indices 0 and 3, show unlit lights at 1, 2, 4, 5 and 6, and
            // set the flag false. Single-grade subscriptions covering every index leave it true.
            bool hasNotUnlockedAny = true;
            for (int i = 0; i < list_EngineLights_Lit.Count; i++) {
                if(!list_EngineLights_Lit[i].activeSelf) {
                    list_EngineLights_Unlit[i].SetActive(true);
                    hasNotUnlockedAny = false;
                }
            }

            // When every lit light is active, every button is made unavailable, the same result an
            // "all" subscription gives.
            if(hasNotUnlockedAny) {
                foreach(Hub_GradeButton btn in list_GradeButtons) {
                    btn.SetUnavailable();
                }
            }
        }

        Debug.Log("Engine Room Finished Set Up: User is subscribed to " + UserMap.currentUserMapResponse.data.profile.subscriptions.Count + " items.");
    }

    #region Pop Up Events
    /// <summary>
    /// The public open and close entry points only start coroutines; each coroutine does nothing
    /// while another animation holds isAnimating.
    /// </summary>
    public void PopUp_Open() {
        StartCoroutine(PopUp_Open_IEnum());
    }
    public void PopUp_Close() {
        StartCoroutine(PopUp_Close_IEnum());
    }
    IEnumerator PopUp_Open_IEnum() {
        if(!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            // Moves the pop-up under the scene's pop-up holder and starts the slide from where it
            // now sits locally, so the tween begins at the current position rather than a stored
            // one.
            popUp_TweenPos.transform.parent = Hub_SceneManager.GetForPopUpsObj;
            popUp_TweenPos.from = popUp_TweenPos.transform.localPosition;

            popUp_TweenPos.PlayForward();
            closeButton_TweenAlpha.PlayForward();

            // Teacher accounts see the teacher panel instead of the grade list, and the wait
            // matches whichever panel was shown.
            if (UserMap.currentUserMapResponse.data.profile.user_role == "teacher") {
                teacher_TweenAlpha.PlayForward();
                teacher_TweenScale.PlayForward();
                yield return new WaitForSeconds(teacher_TweenAlpha.duration);
            } else {
                purchaseGradeList_TweenScale.PlayForward();
                yield return new WaitForSeconds(purchaseGradeList_TweenScale.duration);
            }
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Engine Room", "Opened");
            Hub_SceneManager.isAnimating = false;
        }
    }

    /// <summary>
    /// Closes the pop-up and every inner panel in one step, then resets the grade list to its
    /// scrolled-top, close-button state so the next open starts the same way.
    /// </summary>
    IEnumerator PopUp_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            popUp_TweenPos.PlayReverse();
            closeButton_TweenAlpha.PlayReverse();

            // Panels that were played forward are reversed; any other panel is snapped straight to
            // its from scale so none is left half shown.
            foreach (TweenScale tS in list_PanelsTweenScale) {
                if(tS.direction == AnimationOrTween.Direction.Forward) {
                    tS.PlayReverse();
                } else {
                    tS.transform.localScale = tS.from;
                }
            }
            // Uses the first panel's duration as the wait for all of them, so panels needs at
            // least one child.
            yield return new WaitForSeconds(list_PanelsTweenScale[0].duration);

            purchaseGradeList_ScrollBar.value = 0;
            purchaseGradeList_CloseButton.SetActive(true);
            purchaseGradeList_CancelButton.SetActive(false);

            // Returns the pop-up to the parent saved in Awake; the SetActive off and on pair then
            // runs its disable and enable callbacks.
            popUp_TweenPos.transform.parent = originalParent;

            popUp_TweenPos.gameObject.SetActive(false);
            popUp_TweenPos.gameObject.SetActive(true);
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Engine Room", "Closed");

            Hub_SceneManager.isAnimating = false;
        }
    }
    #endregion

    #region Grade Info Pop Up
    /// <summary>
    /// Static entry used by grade buttons; it fills the grade info panel for the chosen grade and
    /// stores the grade in gradeToBuy for PurchaseGrade.
    /// </summary>
    public static void GradeInfo_Open(string grade) {
        if(!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            int text_Index = 0;
            _this.gradeToBuy = grade;

            // "all" reads the last body text and price, and "k" or "K" reads index 0. Any other
            // string is parsed as an index, so "4" reads entry 4. A string that does not parse
            // leaves text_Index at 0, because int.TryParse sets its output to 0 on failure.
            if(_this.gradeToBuy == "all") {
                text_Index = _this.list_BodyText.Length - 1;
                _this.gradeInfo_Title.text = GameSetting.GetLocalizedString("ALL GRADES");
            } else if(_this.gradeToBuy == "K" || _this.gradeToBuy == "k") {
                text_Index = 0;
                _this.gradeInfo_Title.text = GameSetting.GetLocalizedString("GRADE K");
            } else {
                int.TryParse(_this.gradeToBuy, out text_Index);
                _this.gradeInfo_Title.text = GameSetting.GetLocalizedString("GRADE " + _this.gradeToBuy);
            }
            _this.gradeInfo_Body.text = GameSetting.GetLocalizedString(_this.list_BodyText[text_Index]);
            _this.gradeInfo_Price.text = GameSetting.GetLocalizedString(_this.list_Prices[text_Index]);

            _this.StartCoroutine(_this.GradeInfo_Open_IEnum());
        }
    }
    /// <summary>
    /// Clears the isAnimating flag set in GradeInfo_Open once the panel has grown in.
    /// </summary>
    IEnumerator GradeInfo_Open_IEnum() {
        gradeInfo_TweenScale.PlayForward();
        yield return new WaitForSeconds(gradeInfo_TweenScale.duration);
        Hub_SceneManager.isAnimating = false;
    }

    public void GradeInfo_Close() {
        StartCoroutine(GradeInfo_Close_IEnum());
    }
    IEnumerator GradeInfo_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            gradeInfo_TweenScale.PlayReverse();
            yield return new WaitForSeconds(gradeInfo_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }
    #endregion

    #region Pricing and Privacy Policy Stuff
    public void PrivacyPolicy_Open() {
        StartCoroutine(PrivacyPolicy_Open_IEnum());
    }
    public void PrivacyPolicy_Close() {
        StartCoroutine(PrivacyPolicy_Close_IEnum());
    }
    /// <summary>
    /// Scrolls the pricing policy to the top before it opens; the close coroutine mirrors this with
    /// a reverse play.
    /// </summary>
    IEnumerator PrivacyPolicy_Open_IEnum() {
        if(!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            pricingPolicy_ScrollBar.value = 0;

            pricingPolicy_TweenScale.PlayForward();
            yield return new WaitForSeconds(pricingPolicy_TweenScale.duration);

            // Toggling the object off and on after the tween runs its disable and enable
            // callbacks, the same step the child privacy policy and the main pop-up take.
            pricingPolicy_TweenScale.gameObject.SetActive(false);
            pricingPolicy_TweenScale.gameObject.SetActive(true);

            Hub_SceneManager.isAnimating = false;
        }
    }
    IEnumerator PrivacyPolicy_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            pricingPolicy_TweenScale.PlayReverse();
            yield return new WaitForSeconds(pricingPolicy_TweenScale.duration);

            pricingPolicy_TweenScale.gameObject.SetActive(false);
            pricingPolicy_TweenScale.gameObject.SetActive(true);

            Hub_SceneManager.isAnimating = false;
        }
    }

    public void ViewTermsOfUse() {
        Application.OpenURL("https://www.learninghub.example/terms");
    }
    public void ViewPrivacyPolicy() {
        Application.OpenURL("https://www.learninghub.example/privacy");
    }

    public void ChildPrivacyPolicy_Open() {
        StartCoroutine(ChildPrivacyPolicy_Open_IEnum());
    }
    public void ChildPrivacyPolicy_Close() {
        StartCoroutine(ChildPrivacyPolicy_Close_IEnum());
    }
    IEnumerator ChildPrivacyPolicy_Open_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            childPrivacyPolicy_ScrollBar.value = 0;

            childPrivacyPolicy_TweenScale.PlayForward();
            yield return new WaitForSeconds(childPrivacyPolicy_TweenScale.duration);

            childPrivacyPolicy_TweenScale.gameObject.SetActive(false);
            childPrivacyPolicy_TweenScale.gameObject.SetActive(true);

            Hub_SceneManager.isAnimating = false;
        }
    }
    IEnumerator ChildPrivacyPolicy_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            childPrivacyPolicy_TweenScale.PlayReverse();
            yield return new WaitForSeconds(childPrivacyPolicy_TweenScale.duration);

            childPrivacyPolicy_TweenScale.gameObject.SetActive(false);
            childPrivacyPolicy_TweenScale.gameObject.SetActive(true);

            Hub_SceneManager.isAnimating = false;
        }
    }
    #endregion

    #region Purchase Success/Failed Stuff
    #region zzm Stuff
    /// <summary>
    /// Holds isAnimating until a purchase result arrives. OnPurchasedComplete only releases it on
    /// failure; on success the lock stays held until OnPostingSubscriptionToServerComplete opens
    /// its panel.
    /// </summary>
    public void PurchaseGrade() {
        Debug.Log("Purchasing Grade " + gradeToBuy);
        if(!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            if (gradeToBuy == "all") _zzm_IAP.clickedBuyMasterKey();
            else _zzm_IAP.clickedBuyIndividualKey(gradeToBuy);
        }
    }

    /// <summary>
    /// A successful store purchase shows nothing here; the success panel waits for the server
    /// posting result.
    /// </summary>
    void OnPurchasedComplete(bool isSuccessful, string messageResult) {
        Debug.Log("OnPurchasedComplete: " + messageResult);
        if(!isSuccessful) {
            purchase_Failed_UiLabel.text = GameSetting.GetLocalizedString(messageResult);
            StartCoroutine(PurchaseFailed_Open_IEnum());
        }
    }
    /// <summary>
    /// Success refreshes the room and shows the success panel; failure shows the localized message
    /// in the failure panel. Both coroutines clear isAnimating.
    /// </summary>
    void OnPostingSubscriptionToServerComplete(bool isSuccessful, string messageResult) {
        Debug.Log("OnPostingSubscriptionToServerComplete: " + messageResult);
        if (isSuccessful) {
            StartCoroutine(PurchaseSuccess_Open_IEnum());
        } else {
            purchase_Failed_UiLabel.text = GameSetting.GetLocalizedString(messageResult);
            StartCoroutine(PurchaseFailed_Open_IEnum());
        }
    }
    #endregion
    public void PurchaseSuccess_Close() {
        StartCoroutine(PurchaseSuccess_Close_IEnum());
    }
    /// <summary>
    /// Shows the loading panel, asks for a fresh user map and waits until Hub_GetAPI.isApiReady is
    /// true, so SetUpEngineRoom reads the new subscriptions. Then the grade info panel shrinks
    /// while the success panel grows.
    /// </summary>
    IEnumerator PurchaseSuccess_Open_IEnum() {
        Hub_SceneManager.GetPanelLoading.SetActive(true);
        Hub_GetAPI.GetUserMap();
        yield return new WaitUntil(() => Hub_GetAPI.isApiReady);
        Hub_SceneManager.GetPanelLoading.SetActive(false);

        SetUpEngineRoom();

        gradeInfo_TweenScale.PlayReverse();
        purchase_S_TweenScale.PlayForward();
        yield return new WaitForSeconds(purchase_S_TweenScale.duration);
        Hub_SceneManager.isAnimating = false;
    }
    IEnumerator PurchaseSuccess_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            purchase_S_TweenScale.PlayReverse();
            yield return new WaitForSeconds(purchase_S_TweenScale.duration);
            // The flag is cleared before starting PopUp_Close_IEnum because that coroutine skips
            // its work while isAnimating is set.
            Hub_SceneManager.isAnimating = false;

            StartCoroutine(PopUp_Close_IEnum());
        }
    }

    public void PurchaseFailed_Close() {
        StartCoroutine(PurchaseFailed_Close_IEnum());
    }
    /// <summary>
    /// Swaps the grade info panel for the failure panel; the caller sets the label text before this
    /// starts.
    /// </summary>
    IEnumerator PurchaseFailed_Open_IEnum() {
        gradeInfo_TweenScale.PlayReverse();
        purchase_F_TweenScale.PlayForward();
        yield return new WaitForSeconds(purchase_F_TweenScale.duration);
        Hub_SceneManager.isAnimating = false;
    }
    IEnumerator PurchaseFailed_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            purchase_F_TweenScale.PlayReverse();
            yield return new WaitForSeconds(purchase_F_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }
    #endregion

    #region Parent Login Stuff
    /// <summary>
    /// Static entry from a grade button: stores the button the swap starts from, then shows the
    /// login form, or the success panel directly if a parent login already passed.
    /// </summary>
    public static void ParentLogin_Open(Hub_GradeButton fromButton) {
        _this.button_From = fromButton;

        if (!_this.isLoginPassed) {
            _this.StartCoroutine(_this.ParentLogin_Open_IEnum());
        } else {
            _this.StartCoroutine(_this.ParentLoginSuccess_Open_IEnum());
        }
    }
    IEnumerator ParentLogin_Open_IEnum() {
        if(!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            parentLogin_TweenScale.PlayForward();
            yield return new WaitForSeconds(parentLogin_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }

    public void ParentLogin_Close() {
        StartCoroutine(ParentLogin_Close_IEnum());
    }
    IEnumerator ParentLogin_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            parentLogin_TweenScale.PlayReverse();
            yield return new WaitForSeconds(parentLogin_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }

    /// <summary>
    /// Checks both fields before calling _zzm_IAP.parentLogin; if both are empty, the password
    /// message is the one shown, since it is assigned second. On an error the message box is placed
    /// at the origin of the scene camera object and the lock is released at once, while a sent
    /// login keeps the lock until ParentLogin_Complete opens a panel.
    /// </summary>
    public void ParentLogin_Submit() {
        if(!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            string errorMessage = null;
            if (parentLogin_Email.value.Length == 0) {
                errorMessage = "Please enter your e-mail address.";
            }
            if (parentLogin_Password.value.Length == 0) {
                errorMessage = "Please enter your password.";
            }

            if (errorMessage != null) {
                GameMessageBox gmb = ZapRalbeMexUtility.ShowGameMessageBox("ERROR", errorMessage, true);
                gmb.transform.parent = Hub_SceneManager.GetCameraObj;
                gmb.transform.localPosition = Vector3.zero;

                Hub_SceneManager.isAnimating = false;
                return;
            } else _zzm_IAP.parentLogin(parentLogin_Email.value, parentLogin_Password.value);
        }
    }
    /// <summary>
    /// Success also sets isLoginPassed so later swaps skip the form; failure shows the localized
    /// message.
    /// </summary>
    void ParentLogin_Complete(bool isSuccessful, string messageResult) {
        Debug.Log("On Parent Login Complete: " + messageResult);
        if(isSuccessful) {
            isLoginPassed = true;
            StartCoroutine(ParentLoginSuccess_Open_IEnum());
        } else {
            parentLogin_Failed_Header.text = GameSetting.GetLocalizedString(messageResult);
            StartCoroutine(ParentLoginFailed_Open_IEnum());
        }
    }

    public void ParentLoginSuccess_Close() {
        StartCoroutine(ParentLoginSuccess_Close_IEnum());
    }
    /// <summary>
    /// The header names the from button's grade, so grade "2" gives the localized "GRADE 2
    /// UNLOCKED"; the login form shrinks while this panel grows.
    /// </summary>
    IEnumerator ParentLoginSuccess_Open_IEnum() {
        parentLogin_Success_Header.text = GameSetting.GetLocalizedString("GRADE " + button_From.grade + " UNLOCKED");

        parentLogin_TweenScale.PlayReverse();
        parentLogin_S_TweenScale.PlayForward();
        yield return new WaitForSeconds(parentLogin_S_TweenScale.duration);
        Hub_SceneManager.isAnimating = false;
    }
    IEnumerator ParentLoginSuccess_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            parentLogin_S_TweenScale.PlayReverse();
            yield return new WaitForSeconds(parentLogin_S_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }
    #endregion

    #region Swap Confirm/Cancel
    /// <summary>
    /// Puts the grade list in swap mode. The from button shows its from state, every other
    /// swappable button is made unavailable, every priced button becomes a possible target, and
    /// Cancel replaces Close. SwapCancel undoes these steps in reverse.
    /// </summary>
    public void SetUpFromToButtons() {
        button_From.SetAccountTo(button_From.accountType_From);

        foreach(Hub_GradeButton btn in list_GradeButtons) {
            if (btn.accountType_Swap.activeSelf) btn.SetAccountTo(btn.accountType_Unavailable);
        }
        foreach (Hub_GradeButton btn in list_GradeButtons) {
            if (btn.accountType_Price.activeSelf) btn.SetAccountTo(btn.accountType_To);
        }
        purchaseGradeList_CloseButton.SetActive(false);
        purchaseGradeList_CancelButton.SetActive(true);
    }

    public void ParentLoginFailed_Close() {
        StartCoroutine(ParentLoginFailed_Close_IEnum());
    }

    IEnumerator ParentLoginFailed_Open_IEnum() {
        parentLogin_F_TweenScale.PlayForward();
        yield return new WaitForSeconds(parentLogin_F_TweenScale.duration);
        Hub_SceneManager.isAnimating = false;
    }
    IEnumerator ParentLoginFailed_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            parentLogin_F_TweenScale.PlayReverse();
            yield return new WaitForSeconds(parentLogin_F_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }

    /// <summary>
    /// Moves the buttons back out of swap mode: unavailable buttons return to swap and target
    /// buttons return to priced, then Close replaces Cancel.
    /// </summary>
    public void SwapCancel() {
        button_From.SetAccountTo(button_From.accountType_Swap);

        foreach (Hub_GradeButton btn in list_GradeButtons) {
            if (btn.accountType_Unavailable.activeSelf) btn.SetAccountTo(btn.accountType_Swap);
        }
        foreach (Hub_GradeButton btn in list_GradeButtons) {
            if (btn.accountType_To.activeSelf) btn.SetAccountTo(btn.accountType_Price);
        }
        purchaseGradeList_CloseButton.SetActive(true);
        purchaseGradeList_CancelButton.SetActive(false);
    }
    public static void SwapConfirm_Open(string grade) {
        _this.StartCoroutine(_this.SwapConfirm_Open_IEnum(grade));
    }

    public void SwapConfirm_Close() {
        StartCoroutine(SwapConfirm_Close_IEnum());
    }
    IEnumerator SwapConfirm_Open_IEnum(string grade) {
        if(!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            button_To_Grade = grade;

            string stringText = GameSetting.GetLocalizedString("Are you sure you want to swap your @1 key to @2 key?");
            stringText = stringText.Replace("@1", GameSetting.GetLocalizedString("GRADE " + button_From.grade));
            stringText = stringText.Replace("@2", GameSetting.GetLocalizedString("GRADE " + button_To_Grade));
            swapConfirmBody_UiLabel.text = stringText;

            swapConfirm_TweenScale.PlayForward();
            yield return new WaitForSeconds(swapConfirm_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }
    IEnumerator SwapConfirm_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            swapConfirm_TweenScale.PlayReverse();
            yield return new WaitForSeconds(swapConfirm_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }

    /// <summary>
    /// Finds the product id of the subscription whose grade matches the from button, ignoring case,
    /// so "K" matches "k"; with no match the id stays empty. The lock stays held until
    /// SwapGrade_Complete opens a panel.
    /// </summary>
    public void SwapGrade_Confirm() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;

            string productId = string.Empty;
            foreach(UserMap.UserSubscription sub in UserMap.currentUserMapResponse.data.profile.subscriptions) {
                if(sub.unlocked_grade.ToLower() == button_From.grade.ToLower()) {
                    productId = sub.product_id;
                    break;
                }
            }

            _zzm_IAP.swapSubscription(UserMap.currentUserMapResponse.data.profile.username, UserMap.currentUserMapResponse.data.profile.user_id, productId, button_From.grade, button_To_Grade);
        }
    }
    /// <summary>
    /// Success refreshes the room and shows the swap success panel; failure shows the localized
    /// message. Both coroutines clear isAnimating.
    /// </summary>
    void SwapGrade_Complete(bool isSuccessful, string messageResult) {
        Debug.Log("OnSwapSubscriptionComplete: " + messageResult);
        if (isSuccessful) {
            StartCoroutine(SwapGradeSuccess_Open_IEnum());
        } else {
            swapConfirm_Failed_UiLabel.text = GameSetting.GetLocalizedString(messageResult);
            StartCoroutine(SwapGradeFailed_Open_IEnum());
        }
    }

    public void SwapGradeSuccess_Close() {
        StartCoroutine(SwapGradeSuccess_Close_IEnum());
    }
    /// <summary>
    /// Follows the same refresh-then-show order as PurchaseSuccess_Open_IEnum: the lights and
    /// buttons are rebuilt from the new user map before the confirm panel gives way to the success
    /// panel.
    /// </summary>
    IEnumerator SwapGradeSuccess_Open_IEnum() {
        Hub_SceneManager.GetPanelLoading.SetActive(true);
        Hub_GetAPI.GetUserMap();
        yield return new WaitUntil(() => Hub_GetAPI.isApiReady);
        Hub_SceneManager.GetPanelLoading.SetActive(false);

        SetUpEngineRoom();

        swapConfirm_TweenScale.PlayReverse();
        swapConfirm_S_TweenScale.PlayForward();
        yield return new WaitForSeconds(swapConfirm_S_TweenScale.duration);
        Hub_SceneManager.isAnimating = false;
    }
    IEnumerator SwapGradeSuccess_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            swapConfirm_S_TweenScale.PlayReverse();
            yield return new WaitForSeconds(swapConfirm_S_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }

    public void SwapGradeFailed_Close() {
        StartCoroutine(SwapGradeFailed_Close_IEnum());
    }
    /// <summary>
    /// Only the failure panel is played here, so the swap confirm panel stays open behind it.
    /// </summary>
    IEnumerator SwapGradeFailed_Open_IEnum() {
        swapConfirm_F_TweenScale.PlayForward();
        yield return new WaitForSeconds(swapConfirm_F_TweenScale.duration);
        Hub_SceneManager.isAnimating = false;
    }
    IEnumerator SwapGradeFailed_Close_IEnum() {
        if (!Hub_SceneManager.isAnimating) {
            Hub_SceneManager.isAnimating = true;
            swapConfirm_F_TweenScale.PlayReverse();
            yield return new WaitForSeconds(swapConfirm_F_TweenScale.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }
    #endregion
    #endregion
}
