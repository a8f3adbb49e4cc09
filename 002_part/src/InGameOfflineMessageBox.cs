/*
 * Modal offline notice that starts on its own in Start. It disables the log-out button, scales the
 * box in using unscaled time, and runs a ten-second countdown that re-enables the button.
 * Meanwhile it checks connectivity every internetCheckingInterval seconds and closes itself as
 * soon as the device is online. The reconnect button closes it only if online, and the log-out
 * button blocks input, restores the time scale, stops the play-time counter and loads the login
 * scene. Closing tweens to zero scale, waits 0.1 s, calls onCloseCallback and destroys the object.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class InGameOfflineMessageBox : MonoBehaviour
{
    [SerializeField] private AudioClip clickingSound;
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

    void Start()
    {
        logOutButton.isEnabled = false;

        UITweener scaleTween = TweenScale.Begin(gameObject, 0.1f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseIn;
        scaleTween.ignoreTimeScale = true;

        // Start coroutine to check internet connection
        StartTimerToCheckInternetConnection();

        // Start coroutine to run Log-out Button timer
        StartCoroutine(RunLogOutButtonTimer());
    }

    IEnumerator RunLogOutButtonTimer()
    {
        // Waits one frame before disabling the button again and starting the countdown.
        yield return null;

        logOutButton.isEnabled = false;

        string buttonText = GameSetting.GetLocalizedString("Log-out");
        // For example, the label counts from (10) down to (1) at one real second per number, then
        // shows the plain text and enables the button.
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
    /// A new coroutine is started after each offline result, so checks repeat every interval until
    /// the box is closed or destroyed.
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
        thisAudioSource.PlayOneShot(clickingSound);

        if (GameSetting.isOnline())
        {
            CloseThis();
        }
    }

    public void ClickToLogout()
    {
        thisAudioSource.PlayOneShot(clickingSound);

        GameUtilZap.CreateAllBlocker(transform);

        // Time.timeScale persists across scene loads, so it is restored to 1 before leaving.
        Time.timeScale = 1.0f;

        #region Total-play-time Counter: Stop and Report
        Singleton<TotalPlayTimeCounter>.Instance.StopTimer();
        #endregion

        SceneTransition.Instance.LoadScene("#newlogin");
    }

    //--------------------

    void CloseThis()
    {
        UITweener scaleTween = TweenScale.Begin(gameObject, 0.1f, Vector3.zero);
        scaleTween.method = UITweener.Method.EaseOut;
        scaleTween.ignoreTimeScale = true;

        StartCoroutine(RunClosingThis());
    }

    IEnumerator RunClosingThis()
    {
        // Matches the 0.1 s closing tween, so the box is destroyed only after it has shrunk.
        yield return new WaitForSecondsRealtime(0.1f);

        DestroyThis();
    }

    void DestroyThis()
    {
        // Callback
        if (onCloseCallback != null)
        {
            onCloseCallback();
        }

        Destroy(gameObject);
    }
}
