/*
 * Runs the hub's join-a-class popup and its class-code submission. Opening and closing are
 * coroutines that play the shared circle blocker tween in reverse, swap the popup with the
 * Mathling object, and then continue. Hub_SceneManager.isAnimating works as a shared lock, so a
 * request made while another transition runs is dropped. Submission also holds
 * Hub_GetAPI.isApiReady false until the request's callback. The callback releases both flags,
 * shows the result and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class Hub_JoinClass : MonoBehaviour
{
    public GameObject popUp;
    public UIInput inputClassCode;

    [Header("Message Window Stuff")]
    public IndividualWindow windowMessage;
    public UILabel labelWindowMessageBody;
    public UILabel labelWindowMessageHeader;

    /// <summary>
    /// Cached in Start from Hub_SceneManager, so every transition here drives the same shared
    /// tween.
    /// </summary>
    private TweenScale circleBlocker;

    void Start()
    {
        popUp.SetActive(false);

        circleBlocker = Hub_SceneManager.GetBlockerTweenScale;
    }

    public void PopUp_Open()
    {
        StartCoroutine(PopUp_Open_IEnum());
    }

    public void PopUp_Close()
    {
        StartCoroutine(PopUp_Close_IEnum());
    }

    #region Pop Up Open/Close Animation
    IEnumerator PopUp_Open_IEnum()
    {
        // When the lock is held, the coroutine ends at once and the request is not queued.
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;
            circleBlocker.PlayReverse();
            // Waits a quarter second past the tween, so a 0.5 s tween waits 0.75 s before the
            // areas are disabled.
            yield return new WaitForSeconds(circleBlocker.duration + 0.25f);

            Hub_FastTravel.DisableAllAreas();
            Hub_SceneManager.GetMathlingObj.gameObject.SetActive(false);

            popUp.SetActive(true);
            circleBlocker.PlayForward();
            yield return new WaitForSeconds(circleBlocker.duration);

            TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, action: "Join A Class", label: "Opened");
            // The lock is released only after the forward tween ends, so input during the whole
            // sequence is ignored.
            Hub_SceneManager.isAnimating = false;
        }
    }

    IEnumerator PopUp_Close_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;

            // Reverses only when the blocker sits at its forward scale; after _ClassQuizSubmit has
            // already reversed it, this step is skipped.
            if (circleBlocker.transform.localScale == circleBlocker.to)
            {
                circleBlocker.PlayReverse();
                yield return new WaitForSeconds(circleBlocker.duration + 0.25f);
            }

            popUp.SetActive(false);
            Hub_SceneManager.GetMathlingObj.gameObject.SetActive(true);

            TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, action: "Join A Class", label: "Closed");
            Hub_SceneManager.isAnimating = false;

            // Runs after the popup is hidden and the lock is released.
            Hub_FastTravel._MoveToJoinAClassTerminal();
        }
    }
    #endregion

    public void ClassQuizSubmit()
    {
        if (!Hub_SceneManager.isAnimating && Hub_GetAPI.isApiReady)
        {
            // Both flags are taken before validation. Every exit path has to restore them, as the
            // empty branch and the callback do.
            Hub_GetAPI.isApiReady = false;
            Hub_SceneManager.isAnimating = true;

            //Check for null in inputClassCode
            inputClassCode.value = inputClassCode.value.Replace(" ", string.Empty);
            // Spaces are stripped and written back to the field, so " AB 12 " becomes "AB12". A
            // code made only of spaces counts as empty.
            if (inputClassCode.value.Length == 0)
            {
                DisplayMessage("Please put in your class code to continue.", "ATTENTION");
                Hub_GetAPI.isApiReady = true;
                Hub_SceneManager.isAnimating = false;
            }
            else
            {
                StartCoroutine(_ClassQuizSubmit());
            }
        }
        else
        {
            Debug.Log(Hub_SceneManager.isAnimating + ", " + Hub_GetAPI.isApiReady);
        }
    }

    IEnumerator _ClassQuizSubmit()
    {
        circleBlocker.PlayReverse();
        // Waits for the reverse tween before reading the field and building the request.
        yield return new WaitForSeconds(circleBlocker.duration);

        string stringClassCode = inputClassCode.value;
        
        // Set API link
        string url = GameSetting.DOMAIN_NAME_NO_VERSION + "link-my-profile";

        // Setup Headers
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/x-www-form-urlencoded");
        // The username travels in a header, while the class code goes in the form body.
        headers.Add("X-username", UserMap.currentUserMapResponse.data.profile.username);

        // Setup Forms
        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("class_code", stringClassCode);

        yield return null;

        // The result arrives in __ClassQuizSubmit.
        WWWProcessorManager.CallAPI(url, form, headers, __ClassQuizSubmit, null, 60f);
    }

    void __ClassQuizSubmit(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        // Both flags are reset first, so they are released whatever the status.
        Hub_GetAPI.isApiReady = true;
        Hub_SceneManager.isAnimating = false;

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            ClassCodeFeedback response = JsonConvert.DeserializeObject<ClassCodeFeedback>(jsonString);

            DisplayMessage("You've successfully joined the class", "SUCCESS");
        }
        else
        {
            string errorTitle = string.Empty, errorMessage = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out errorTitle, out errorMessage);

            // The error box is parented to the hub camera and placed at its local origin.
            GameMessageBox gameMessageBox = ZapRalbeMexUtility.ShowGameMessageBox(errorTitle, errorMessage, false, null);
            gameMessageBox.transform.parent = Hub_SceneManager.GetCameraObj;
            gameMessageBox.transform.localPosition = Vector3.zero;
        }

        // Closes after either outcome. Since isAnimating was just cleared, the close coroutine is
        // not skipped.
        StartCoroutine(PopUp_Close_IEnum());
    }

    public void DisplayMessage(string body, string header = "")
    {
        // Without an assigned window, this falls back to the utility box with raw text. With one,
        // both strings pass through GetLocalizedString.
        if (windowMessage == null)
            ZapRalbeMexUtility.ShowGameMessageBox(header, body, true);
        else
        {
            windowMessage.OpenWindow();
            labelWindowMessageBody.text = GameSetting.GetLocalizedString(body);
            labelWindowMessageHeader.text = GameSetting.GetLocalizedString(header);
        }
    }
}

#region API Class
/// <summary>
/// Shape of the JSON that a successful response is read into.
/// </summary>
public class ClassCodeFeedback
{
    public string status { get; set; }
    public string message { get; set; }
}
#endregion
