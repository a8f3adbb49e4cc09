/*
 * Modal box shown when getting a question fails, with its text chosen by MessageType. ShowMessage
 * fills in a localized title and message, where the technical-error text includes the given planet
 * ID. It scales the box in and starts a ten-second countdown that keeps the log-out button
 * disabled. Except for technical errors, it also polls connectivity every internetCheckingInterval
 * seconds and closes the box once online. Closing scales the box to zero, waits for that 0.1 s
 * tween, calls onCloseCallback and destroys the object, while logging out loads the login scene.
 * All waits and tweens use unscaled time, so they run while the game is paused.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class InGameGetQuestionIssueMessageBox : MonoBehaviour
{
    /// <summary>
    /// Selects the title and text in ShowMessage; TECHNICAL_ERROR is the only value that does not
    /// close itself when the connection returns.
    /// </summary>
    public enum MessageType
    {
        OFFLINE,
        TIME_OUT,
        TECHNICAL_ERROR
    };

    [SerializeField] private AudioClip clickingSound;
    [SerializeField] private UILabel titleLabel;
    [SerializeField] private UILabel messageLabel;
    [SerializeField] private UIButton logOutButton;
    [SerializeField] private UILabel logOutButtonLabel;

    // Callback
    public System.Action onCloseCallback;

    //--------------------

    private AudioSource thisAudioSource;

    /// <summary>
    /// Seconds of real time between connectivity checks.
    /// </summary>
    private float internetCheckingInterval = 2.0f;

    //--------------------

    void Awake()
    {
        thisAudioSource = GetComponent<AudioSource>();
    }

    //--------------------

    public void ShowMessage(MessageType selectedMessageType, string planetID = "")
    {
        // Disabled at once so the button cannot be used during the frame before the countdown
        // coroutine starts.
        logOutButton.isEnabled = false;

        string messageTitle = string.Empty;
        string messageText = string.Empty;

        switch (selectedMessageType)
        {
            case MessageType.OFFLINE:
                messageTitle = GameSetting.GetLocalizedString("OFFLINE");
                messageText = GameSetting.GetLocalizedString("Please make sure you are connected to the internet so that you can continue to play the game.");
                break;

            case MessageType.TIME_OUT:
                messageTitle = GameSetting.GetLocalizedString("TIME-OUT");
                messageText = GameSetting.GetLocalizedString("Please make sure your internet connection is stable and try to reconnect.");
                break;

            case MessageType.TECHNICAL_ERROR:
                messageTitle = GameSetting.GetLocalizedString("ERROR");

                // The three localized lines are joined with newlines; with the default empty
                // planetID, the middle line ends in ": " with nothing after it.
                string unexpectedError = GameSetting.GetLocalizedString("Unexpected error.");
                string planetIDMsg = GameSetting.GetLocalizedString("Planet ID") + ": " + planetID;
                string screenshotMsg = GameSetting.GetLocalizedString("Please screenshot this and send to support@quizgame.example for technical support.");

                messageText = unexpectedError + "\n" + planetIDMsg + "\n" + screenshotMsg;
                break;
        }

        titleLabel.text = messageTitle;
        messageLabel.text = messageText;

        // ignoreTimeScale lets the 0.1 s scale-in play even when Time.timeScale is 0.
        UITweener scaleTween = TweenScale.Begin(gameObject, 0.1f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseIn;
        scaleTween.ignoreTimeScale = true;

        if (selectedMessageType != MessageType.TECHNICAL_ERROR)
        {
            // Start coroutine to check internet connection
            StartTimerToCheckInternetConnection();
        }

        // Start coroutine to run Log-out Button timer
        StartCoroutine(RunLogOutButtonTimer());
    }

    IEnumerator RunLogOutButtonTimer()
    {
        // Waits one frame, then disables the button again before the countdown begins.
        yield return null;

        logOutButton.isEnabled = false;

        string buttonText = GameSetting.GetLocalizedString("Log-out");
        // The label shows the text with (10) down to (1), one real second each; after ten seconds
        // it shows the plain text and the button becomes usable.
        int countdownNumber = 10;
        do
        {
            logOutButtonLabel.text = buttonText + " (" + countdownNumber + ")";

            yield return new WaitForSecondsRealtime(1.0f);

            --countdownNumber;
        } while (countdownNumber > 0);

        logOutButtonLabel.text = buttonText;
        logOutButton.isEnabled = true;
    }

    //--------------------

    void StartTimerToCheckInternetConnection()
    {
        StartCoroutine(CheckForInternetConnection());
    }

    /// <summary>
    /// Each check waits one interval and, if still offline, starts a fresh coroutine, so polling
    /// continues until the box closes or the object is destroyed.
    /// </summary>
    IEnumerator CheckForInternetConnection()
    {
        yield return new WaitForSecondsRealtime(internetCheckingInterval);

        if (GameSetting.isOnline())
        {
            CloseThis();
        }
        else
        {
            StartTimerToCheckInternetConnection();
        }
    }

    //--------------------

    public void ClickToReconnectToInternet()
    {
        // The click sound always plays, but the box closes only if the device is online at that
        // moment.
        thisAudioSource.PlayOneShot(clickingSound);

        if (GameSetting.isOnline())
        {
            CloseThis();
        }
    }

    public void ClickToLogout()
    {
        thisAudioSource.PlayOneShot(clickingSound);

        // Input is blocked first, then the time scale is restored to 1, because it carries over
        // into the next scene, and the play-time counter is stopped before the login scene is
        // loaded.
        GameUtilZap.CreateAllBlocker(transform);

        Time.timeScale = 1.0f;

        #region Total-play-time Counter: Stop and Report
        Singleton<TotalPlayTimeCounter>.Instance.StopTimer();
        #endregion

        SceneTransition.Instance.LoadScene("#newlogin");
    }

    //--------------------

    void CloseThis()
    {
        // Scales the box to zero over 0.1 s of unscaled time; RunClosingThis destroys it after the
        // same delay.
        UITweener scaleTween = TweenScale.Begin(gameObject, 0.1f, Vector3.zero);
        scaleTween.method = UITweener.Method.EaseOut;
        scaleTween.ignoreTimeScale = true;

        StartCoroutine(RunClosingThis());
    }

    IEnumerator RunClosingThis()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        DestroyThis();
    }

    void DestroyThis()
    {
        // Callback
        if (onCloseCallback != null)
        {
            // The callback runs before Destroy, while the object still exists.
            onCloseCallback();
        }

        Destroy(gameObject);
    }
}
