/*
 * Runs the animated math lessons for grades K to 6 from one menu scene: play, pause, replay,
 * fast-forward, auto-hiding button panels, and a rating prompt the first time a lesson is watched.
 * The grade and topic are set through the static setters before the play button is pressed.
 * SetUpLessonAnimation picks that grade's animator, clips and audio, then InitializeObjects brings
 * in the controls. Playback state lives in the shared flags isPlaying, isPausing and
 * isFastForwarding and in the global Time.timeScale. ButtonChangesIsPausing reads those flags to
 * choose which buttons to show, and PlayLessonClipCoroutine times the lesson and decides what
 * happens when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class AnimatedLessonManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the value set through SetCurrentGrade lasts beyond this component; "K" is the
    /// start value, and any value not handled by the switches below falls back to grade K in
    /// SetAnimatedLessonDetail.
    /// </summary>
    public static string currentGrade = "K";
    public static string currentTopicName = string.Empty;

    [Header("Panels and Others")]
    public GameObject menuPanelsParent;
    public GameObject animatedPanelsParent;
    public GameObject ratingPanel;
    public GameObject confirmBackMenuPanel;
    public string menuSceneName;
    public GameObject ratingYesButtonObject;
    public GameObject ratingNoButtonObject;
    public GameObject ratingBackVideoMenuButtonObject;

    [Header("Animated Lessons Panels")]
    public GameObject gradeKLessonPanel;
    public GameObject grade1LessonPanel;
    public GameObject grade2LessonPanel;
    public GameObject grade3LessonPanel;
    public GameObject grade4LessonPanel;
    public GameObject grade5LessonPanel;
    public GameObject grade6LessonPanel;

    public Animator gradeKAnimator;
    public Animator grade1Animator;
    public Animator grade2Animator;
    public Animator grade3Animator;
    public Animator grade4Animator;
    public Animator grade5Animator;
    public Animator grade6Animator;

    /// <summary>
    /// Filled by SetAnimatedLessonDetail and cleared to null by ResetAnimatedLesson; the playback
    /// methods rely on it being set, so they are meant to run only after a lesson has been set up.
    /// </summary>
    public Animator currentAnimator;
    public string currentClipName;
    public string currentStateName;

    /// <summary>
    /// Animator state names passed to Animator.Play; they need not match the clip names below
    /// (grade 2 differs), because the clips are only used to look up the lesson length.
    /// </summary>
    private string gradeKStateName = "animatedlesson_GradeK_AddAndSubtract_V2";
    private string grade1StateName = "animatedlesson_Grade1_MeaningOfTheEqualSign";
    private string grade2StateName = "AnimatedLesson_Recomposer";
    private string grade3StateName = "animatedlesson_Grade3_Division_V2";
    private string grade4StateName = "animatedlesson_Grade4_MultiplicationofTwoTwoDigitNumbers";
    private string grade5StateName = "animatedlesson_Grade5_MultiplyingDecimalsByDecimals_V2";
    private string grade6StateName = "AnimatedLessonG6_GreatestCommonFactor";

    /// <summary>
    /// Matched against the names of the animator controller's clips to find the clip whose length
    /// sets how long the lesson runs.
    /// </summary>
    private string gradeKClipName = "animatedlesson_GradeK_AddAndSubtract_V2";
    private string grade1ClipName = "animatedlesson_Grade1_MeaningOfTheEqualSign";
    private string grade2ClipName = "animatedlesson_Grade2_AddingTwoDigitNumbers";
    private string grade3ClipName = "animatedlesson_Grade3_Division_V2";
    private string grade4ClipName = "animatedlesson_Grade4_MultiplicationofTwoTwoDigitNumbers";
    private string grade5ClipName = "animatedlesson_Grade5_MultiplyingDecimalsByDecimals_V2";
    private string grade6ClipName = "animatedlesson_Grade6_GreatestCommonFactor";

    private AnimationClip[] lessonClipArray;
    private AnimationClip currentLessonClip;
    /// <summary>
    /// Lesson length in seconds, taken from the matched clip; it is the target for clipTimer and is
    /// also used as the panel timer while fast-forwarding.
    /// </summary>
    public float currentClipLength;

    /// <summary>
    /// 1 for normal play, 2 while fast-forwarding; it is copied to the animator's speed on every
    /// frame of PlayLessonClipCoroutine.
    /// </summary>
    public float animationClipSpeed;
    public float clipTimer;

    [Header("Buttons Controllers")]
    public UILabel topicLabelClass;

    public GameObject buttonTopPanel;
    public GameObject buttonBottomPanel;
    /// <summary>
    /// Filled in Start from where the panels sit in the scene layout, so the layout positions are
    /// the on-screen targets.
    /// </summary>
    private Vector3 buttonTopPanelInScreenPosition;
    private Vector3 buttonBottomPanelInScreenPosition;
    /// <summary>
    /// Off-screen targets 1300 units above and below, used to hide the top and bottom button
    /// panels.
    /// </summary>
    private Vector3 buttonTopPanelOutScreenPosition = new Vector3(0, 1300, 0);
    private Vector3 buttonBottomPanelOutScreenPosition = new Vector3(0, -1300, 0);

    public GameObject screenTouchedWidget;
    /// <summary>
    /// While true, Update counts buttonPanelsInScreenTimer down and slides the panels out when it
    /// reaches zero.
    /// </summary>
    private bool isButtonPanelsInScreen;
    private float buttonPanelsInScreenTimer;
    public GameObject playButton;
    public GameObject pauseButton;
    public GameObject replayButton;
    public GameObject fastForwardButton;
    public GameObject fastForwardNormalStateButton;
    public GameObject fastForwardPressedStateButton;
    public GameObject largePlayButton;
    public GameObject fastForwardIconObject;

    public bool isPlaying;
    public bool isPausing;
    public bool isFastForwarding;
    public bool isOnAudio;

    [Header("PlayerPrefs")]
    private bool isWatchedVideo;

    [Header("Audio Objects")]
    public AudioSource bgmAudioSource;

    public AudioSource sfxAudioSource;
    /// <summary>
    /// The lesson's own audio, taken from the AudioSource on the selected grade's animator object;
    /// kept apart from the background music so fast-forward and the audio toggle can mute it alone.
    /// </summary>
    private AudioSource currentGradeAudioSource;

    public AudioClip gradeKBGMAudio;
    public AudioClip grade1BGMAudio;
    public AudioClip grade2BGMAudio;
    public AudioClip grade3BGMAudio;
    public AudioClip grade4BGMAudio;
    public AudioClip grade5BGMAudio;
    public AudioClip grade6BGMAudio;

    private AudioClip currentBGM;

    void Start()
    {
        isPlaying = false;
        isPausing = true;
        animationClipSpeed = 1f;

        // The on-screen positions must be read before the panels are moved off-screen just below,
        // or the hidden positions would be stored as the visible ones.
        buttonTopPanelInScreenPosition = buttonTopPanel.transform.localPosition;
        buttonBottomPanelInScreenPosition = buttonBottomPanel.transform.localPosition;
        OnOffButtons(false);
        screenTouchedWidget.SetActive(false);

        buttonTopPanel.transform.localPosition = buttonTopPanelOutScreenPosition;
        buttonBottomPanel.transform.localPosition = buttonBottomPanelOutScreenPosition;

        menuPanelsParent.SetActive(true);
        animatedPanelsParent.SetActive(false);
        ratingPanel.SetActive(false);
        confirmBackMenuPanel.SetActive(false);
        confirmBackMenuPanel.transform.localScale = Vector3.zero;
        // Resets the global time scale, the flags and the grade panels, so the scene always starts
        // paused at the menu with the large play button visible.
        ResetAnimatedLesson();
    }

    /// <summary>
    /// Drives the auto-hide of the button panels. Time.deltaTime scales with Time.timeScale, so the
    /// countdown stops while paused; pausing also clears the flag.
    /// </summary>
    void Update()
    {
        if (isButtonPanelsInScreen == true)
        {
            buttonPanelsInScreenTimer -= Time.deltaTime;
            if (buttonPanelsInScreenTimer <= 0)
            {
                isButtonPanelsInScreen = false;
                // The flag is cleared first because InOutButtonPanels(false) leaves it unchanged.
                InOutButtonPanels(false);
            }
        }
    }

    /// <summary>
    /// Static setters for the grade and topic that SetUpLessonAnimation reads.
    /// </summary>
    public static void SetTopicName(string in_topicName) {
        currentTopicName = in_topicName;
    }

    public static void SetCurrentGrade(string in_grade) {
        currentGrade = in_grade;
    }

    /// <summary>
    /// Entry point from the menu: logs the event, then builds the lesson for the grade set earlier.
    /// </summary>
    public void OnClickPlayAnimationButton() {
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.ANIM_LESSON, "ClickPlayAnimatedLesson", DateTimeHelper.GetCurrentStandardDateTimeInString());
        SetUpLessonAnimation();
    }

    /// <summary>
    /// Pauses first, which sets Time.timeScale to 0, then scales the confirm panel up from zero
    /// over 0.1 seconds.
    /// </summary>
    public void OnClickBackVideoMenuButton()
    {
        OnClickPauseButton();
        confirmBackMenuPanel.SetActive(true);
        TweenScale.Begin(confirmBackMenuPanel, 0.1f, Vector3.one);
    }

    /// <summary>
    /// Confirms leaving the lesson: resets playback (which restores Time.timeScale to 1) and brings
    /// back the same panel layout as Start.
    /// </summary>
    public void OnClickYesBackMenuButton()
    {
        ResetAnimatedLesson();
        buttonTopPanel.transform.localPosition = buttonTopPanelOutScreenPosition;
        buttonBottomPanel.transform.localPosition = buttonBottomPanelOutScreenPosition;
        OnOffButtons(false);
        screenTouchedWidget.SetActive(false);

        menuPanelsParent.SetActive(true);
        animatedPanelsParent.SetActive(false);
        ratingPanel.SetActive(false);
        confirmBackMenuPanel.SetActive(false);
        confirmBackMenuPanel.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Only scales the dialog down to zero. It stays active, and the lesson stays paused until play
    /// is pressed.
    /// </summary>
    public void OnClickNoBackMenuButton()
    {
        TweenScale.Begin(confirmBackMenuPanel, 0.1f, Vector3.zero);
    }

    public void OnClickBackToSystemMenuButton()
    {
        SceneManager.LoadScene(menuSceneName);
    }

    /// <summary>
    /// Sends the "Reset" key, which clears the watched flag of all seven grades; the 0 passed here
    /// is not used by that branch.
    /// </summary>
    public void OnClickResetPlayerPrefButton()
    {
        SetPlayerPrefIsWatch("Reset", 0);
    }

    /// <summary>
    /// Yes and No do the same thing apart from the event name. Both mark the current grade as
    /// watched, so the rating panel won't appear again for it, and then open the back-to-menu
    /// confirmation.
    /// </summary>
    public void OnClickRatingYesButton()
    {
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.ANIM_LESSON, "RateYes", DateTimeHelper.GetCurrentStandardDateTimeInString());
        SetPlayerPrefIsWatch(currentGrade, 1);
        OnClickBackVideoMenuButton();
    }

    public void OnClickRatingNoButton()
    {
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.ANIM_LESSON, "RateNo", DateTimeHelper.GetCurrentStandardDateTimeInString());
        SetPlayerPrefIsWatch(currentGrade, 1);
        OnClickBackVideoMenuButton();
    }

    /// <summary>
    /// Resumes or starts playback at normal speed, clearing fast-forward and unmuting the lesson
    /// audio that fast-forward muted.
    /// </summary>
    public void OnClickPlayButton()
    {
        Debug.Log("playing");
        Time.timeScale = 1f;
        isPausing = false;
        isFastForwarding = false;
        fastForwardIconObject.SetActive(false);
        bgmAudioSource.UnPause();
        if (currentGradeAudioSource != null)
        {
            currentGradeAudioSource.mute = false;
            currentGradeAudioSource.UnPause();
        }

        animationClipSpeed = 1f;
        isButtonPanelsInScreen = true;
        buttonPanelsInScreenTimer = 2.5f;
        // When nothing is playing (first play, or after the lesson ended), the animator is enabled
        // and the coroutine restarts the lesson from time 0; otherwise only time and audio are
        // resumed.
        if (isPlaying == false)
        {
            currentAnimator.enabled = true;
            StartCoroutine(PlayLessonClipCoroutine());
        }
        // StartCoroutine runs the coroutine up to its first yield at once, so isPlaying is already
        // true here and the replay button appears.
        ButtonChangesIsPausing();
        largePlayButton.SetActive(false);
    }

    /// <summary>
    /// Setting Time.timeScale to 0 freezes every time-scaled thing in the scene, including the
    /// coroutine's clipTimer, since Time.deltaTime becomes 0.
    /// </summary>
    public void OnClickPauseButton()
    {
        Debug.Log("pausing");
        Time.timeScale = 0f;
        isPausing = true;
        isFastForwarding = false;
        fastForwardIconObject.SetActive(false);
        bgmAudioSource.Pause();
        if (currentGradeAudioSource != null)
        {
            currentGradeAudioSource.Pause();
        }

        // Keeps the button panels on screen while paused by stopping the auto-hide countdown.
        isButtonPanelsInScreen = false;
        ButtonChangesIsPausing();
    }

    /// <summary>
    /// Restarts the lesson from the start whatever its state: StopAllCoroutines ends the running
    /// playback coroutine (and InitializeObjects if it is still waiting), then a new playback
    /// coroutine starts with clipTimer at 0.
    /// </summary>
    public void OnClickReplayButton()
    {
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.ANIM_LESSON, "Replay", DateTimeHelper.GetCurrentStandardDateTimeInString());
        Time.timeScale = 1f;
        StopAllCoroutines();
        bgmAudioSource.UnPause();
        if (currentGradeAudioSource != null)
        {
            currentGradeAudioSource.mute = false;
            currentGradeAudioSource.UnPause();
        }
        isPlaying = false;
        isPausing = false;

        animationClipSpeed = 1f;
        isButtonPanelsInScreen = true;
        buttonPanelsInScreenTimer = 2.5f;
        StartCoroutine(PlayLessonClipCoroutine());
        ButtonChangesIsPausing();
    }

    /// <summary>
    /// Hold-to-fast-forward variant: only doubles the speed. Setting the panel timer to the clip
    /// length keeps the panels up for as long as the whole lesson could take.
    /// </summary>
    public void OnPressingFastForward()
    {
        isFastForwarding = true;
        animationClipSpeed = 2f;

        isButtonPanelsInScreen = true;
        buttonPanelsInScreenTimer = currentClipLength;
    }

    /// <summary>
    /// Restores normal speed and restarts the usual 2.5-second auto-hide.
    /// </summary>
    public void OnReleasingFastForward()
    {
        isFastForwarding = false;
        animationClipSpeed = 1f;

        isButtonPanelsInScreen = true;
        buttonPanelsInScreenTimer = 2.5f;
    }

    /// <summary>
    /// Toggle-style fast-forward. It doubles the speed, stops and mutes the lesson audio, and shows
    /// the play button so that pressing play returns to normal speed and unmutes.
    /// </summary>
    public void OnClickFastForward()
    {
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.ANIM_LESSON, "Fast-Forward", DateTimeHelper.GetCurrentStandardDateTimeInString());
        isFastForwarding = true;
        animationClipSpeed = 2f;

        isButtonPanelsInScreen = true;
        buttonPanelsInScreenTimer = currentClipLength;

        fastForwardIconObject.SetActive(true);
        currentGradeAudioSource.Stop();
        currentGradeAudioSource.mute = true;
        playButton.SetActive(true);
        pauseButton.SetActive(false);
        fastForwardNormalStateButton.SetActive(false);
        fastForwardPressedStateButton.SetActive(true);
    }

    /// <summary>
    /// Tapping the screen brings the button panels back and restarts the 2.5-second auto-hide.
    /// </summary>
    public void OnClickScreenTouchedWidget()
    {
        InOutButtonPanels(true);
    }

    /// <summary>
    /// Flips isOnAudio, then stops the lesson audio and sets its mute to match: true unmutes, false
    /// mutes. isOnAudio starts false, so the first tap unmutes.
    /// </summary>
    public void OnClickIsOnAudio()
    {
        isOnAudio = !isOnAudio;
        if (isOnAudio == true)
        {
            if (currentGradeAudioSource != null)
            {
                currentGradeAudioSource.Stop();
                currentGradeAudioSource.mute = false;
            }
        }
        else
        {
            if (currentGradeAudioSource != null)
            {
                currentGradeAudioSource.Stop();
                currentGradeAudioSource.mute = true;
            }
        }
    }

    /// <summary>
    /// Reads the watched flag before choosing the lesson, so PlayLessonClipCoroutine later knows
    /// whether to ask for a rating.
    /// </summary>
    private void SetUpLessonAnimation()
    {
        RetrieveIsWatch(currentGrade);
        SetAnimatedLessonDetail(currentGrade);
        topicLabelClass.text = currentTopicName;
        // A zero length or null clip means no clip matched currentClipName. The menu then stays up
        // and playback is not prepared.
        if (currentLessonClip != null && currentClipLength != 0)
        {
            Debug.Log("set up lesson clip: " + currentLessonClip.name + ", clip length: " + currentClipLength.ToString("0.00") + ", is watched: " + isWatchedVideo.ToString());
            animatedPanelsParent.SetActive(true);
            menuPanelsParent.SetActive(false);

            StartCoroutine(InitializeObjects());
        }
        else
        {
            Debug.Log("something wrong in set up");
        }
    }

    /// <summary>
    /// True hands off to ButtonChangesIsPausing. False hides all six playback buttons, including
    /// fastForwardButton, which this class only ever hides.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn == true)
        {
            ButtonChangesIsPausing();
        }
        else
        {
            playButton.SetActive(false);
            pauseButton.SetActive(false);
            fastForwardButton.SetActive(false);
            fastForwardNormalStateButton.SetActive(false);
            fastForwardPressedStateButton.SetActive(false);
            replayButton.SetActive(false);
        }
    }

    /// <summary>
    /// Paused shows play; playing shows pause and the normal fast-forward button. Replay is shown
    /// only while a lesson coroutine is running (isPlaying), so it is hidden again once the lesson
    /// ends.
    /// </summary>
    private void ButtonChangesIsPausing()
    {
        if (isPausing)
        {
            playButton.SetActive(true);
            pauseButton.SetActive(false);
            fastForwardNormalStateButton.SetActive(false);
            fastForwardPressedStateButton.SetActive(false);
        }
        else
        {
            playButton.SetActive(false);
            pauseButton.SetActive(true);
            fastForwardNormalStateButton.SetActive(true);
            fastForwardPressedStateButton.SetActive(false);
        }

        if (isPlaying)
        {
            replayButton.SetActive(true);
        }
        else
        {
            replayButton.SetActive(false);
        }
    }

    /// <summary>
    /// Returns playback to a stopped, paused state and hides every grade panel.
    /// </summary>
    private void ResetAnimatedLesson()
    {
        // Time.timeScale is global, so it must go back to 1 here, or a lesson left while paused
        // would keep the whole scene frozen.
        Time.timeScale = 1f;
        StopAllCoroutines();
        bgmAudioSource.Stop();
        isPlaying = false;
        isPausing = true;
        isFastForwarding = false;
        fastForwardIconObject.SetActive(false);
        animationClipSpeed = 1f;
        if (currentAnimator != null)
        {
            currentAnimator.enabled = false;
        }

        // currentLessonClip and currentClipLength are not cleared here, so a later setup whose
        // clip search finds nothing keeps the previous lesson's values.
        currentAnimator = null;

        currentBGM = null;
        currentGradeAudioSource = null;

        gradeKLessonPanel.SetActive(false);
        grade1LessonPanel.SetActive(false);
        grade2LessonPanel.SetActive(false);
        grade3LessonPanel.SetActive(false);
        grade4LessonPanel.SetActive(false);
        grade5LessonPanel.SetActive(false);
        grade6LessonPanel.SetActive(false);
        largePlayButton.SetActive(true);
    }

    /// <summary>
    /// Maps the grade string to that grade's animator, state, clip name, music and panel, then
    /// looks up the clip length.
    /// </summary>
    private void SetAnimatedLessonDetail(string in_grade)
    {
        switch (in_grade)
        {
            // Both "K" and "k" select kindergarten; the other grades must be the exact digit
            // strings "1" to "6".
            case "K":
            case "k":
                currentAnimator = gradeKAnimator;
                currentAnimator.enabled = false;
                currentStateName = gradeKStateName;
                currentClipName = gradeKClipName;
                bgmAudioSource.clip = gradeKBGMAudio;
                currentGradeAudioSource = gradeKAnimator.gameObject.GetComponent<AudioSource>();
                gradeKLessonPanel.SetActive(true);
                break;

            case "1":
                currentAnimator = grade1Animator;
                currentAnimator.enabled = false;
                currentStateName = grade1StateName;
                currentClipName = grade1ClipName;
                bgmAudioSource.clip = grade1BGMAudio;
                currentGradeAudioSource = grade1Animator.gameObject.GetComponent<AudioSource>();
                grade1LessonPanel.SetActive(true);
                break;

            case "2":
                currentAnimator = grade2Animator;
                currentAnimator.enabled = false;
                currentStateName = grade2StateName;
                currentClipName = grade2ClipName;
                bgmAudioSource.clip = grade2BGMAudio;
                currentGradeAudioSource = grade2Animator.gameObject.GetComponent<AudioSource>();
                grade2LessonPanel.SetActive(true);
                break;

            case "3":
                currentAnimator = grade3Animator;
                currentAnimator.enabled = false;
                currentStateName = grade3StateName;
                currentClipName = grade3ClipName;
                bgmAudioSource.clip = grade3BGMAudio;
                currentGradeAudioSource = grade3Animator.gameObject.GetComponent<AudioSource>();
                grade3LessonPanel.SetActive(true);
                break;

            case "4":
                currentAnimator = grade4Animator;
                currentAnimator.enabled = false;
                currentStateName = grade4StateName;
                currentClipName = grade4ClipName;
                bgmAudioSource.clip = grade4BGMAudio;
                currentGradeAudioSource = grade4Animator.gameObject.GetComponent<AudioSource>();
                grade4LessonPanel.SetActive(true);
                break;

            case "5":
                currentAnimator = grade5Animator;
                currentAnimator.enabled = false;
                currentStateName = grade5StateName;
                currentClipName = grade5ClipName;
                bgmAudioSource.clip = grade5BGMAudio;
                currentGradeAudioSource = grade5Animator.gameObject.GetComponent<AudioSource>();
                grade5LessonPanel.SetActive(true);
                break;

            case "6":
                currentAnimator = grade6Animator;
                currentAnimator.enabled = false;
                currentStateName = grade6StateName;
                currentClipName = grade6ClipName;
                bgmAudioSource.clip = grade6BGMAudio;
                currentGradeAudioSource = grade6Animator.gameObject.GetComponent<AudioSource>();
                grade6LessonPanel.SetActive(true);
                break;

            // Any other grade string, including an empty one, is logged and treated as grade K, so
            // a lesson is always chosen.
            default:
                Debug.Log("invalid grade: " + in_grade);
                currentAnimator = gradeKAnimator;
                currentAnimator.enabled = false;
                currentStateName = gradeKStateName;
                currentClipName = gradeKClipName;
                bgmAudioSource.clip = gradeKBGMAudio;
                currentGradeAudioSource = gradeKAnimator.gameObject.GetComponent<AudioSource>();
                gradeKLessonPanel.SetActive(true);
                break;
        }

        // The clip array comes from the animator's controller, so the named clip must be in that
        // controller to be found.
        lessonClipArray = new AnimationClip[currentAnimator.runtimeAnimatorController.animationClips.Length];
        lessonClipArray = currentAnimator.runtimeAnimatorController.animationClips;
        // Linear search by exact name; the first match wins and sets both the clip and its length
        // in seconds, for example a 90-second clip gives currentClipLength 90.
        for (int i = 0; i < lessonClipArray.Length; i++)
        {
            if (lessonClipArray[i].name == currentClipName)
            {
                currentLessonClip = lessonClipArray[i];
                currentClipLength = lessonClipArray[i].length;
                break;
            }
        }
    }

    /// <summary>
    /// Reads the per-grade watched key, defaulting to 0 when it was never saved.
    /// </summary>
    private void RetrieveIsWatch(string in_grade)
    {
        isWatchedVideo = false;
        int savedValue = 0;
        switch (in_grade)
        {
            case "K":
            case "k":
                savedValue = PlayerPrefs.GetInt("IsWatchedGradeK", 0);
                break;

            case "1":
                savedValue = PlayerPrefs.GetInt("IsWatchedGrade1", 0);
                break;

            case "2":
                savedValue = PlayerPrefs.GetInt("IsWatchedGrade2", 0);
                break;

            case "3":
                savedValue = PlayerPrefs.GetInt("IsWatchedGrade3", 0);
                break;

            case "4":
                savedValue = PlayerPrefs.GetInt("IsWatchedGrade4", 0);
                break;

            case "5":
                savedValue = PlayerPrefs.GetInt("IsWatchedGrade5", 0);
                break;

            case "6":
                savedValue = PlayerPrefs.GetInt("IsWatchedGrade6", 0);
                break;

            default:
                Debug.Log("invalid grade: " + in_grade);
                break;
        }
        // Any non-zero saved value counts as watched. An unknown grade leaves savedValue at 0, so
        // it reads as unwatched.
        if (savedValue == 0)
        {
            isWatchedVideo = false;
        }
        else
        {
            isWatchedVideo = true;
        }
    }

    // in_value: 0 -> not watch, 1 -> watched
    private void SetPlayerPrefIsWatch(string in_grade, int in_value)
    {
        // Keys follow the pattern "IsWatchedGrade" plus the grade, with "k" written to the same
        // key as "K".
        switch (in_grade)
        {
            case "K":
            case "k":
                PlayerPrefs.SetInt("IsWatchedGradeK", in_value);
                break;

            case "1":
                PlayerPrefs.SetInt("IsWatchedGrade1", in_value);
                break;

            case "2":
                PlayerPrefs.SetInt("IsWatchedGrade2", in_value);
                break;

            case "3":
                PlayerPrefs.SetInt("IsWatchedGrade3", in_value);
                break;

            case "4":
                PlayerPrefs.SetInt("IsWatchedGrade4", in_value);
                break;

            case "5":
                PlayerPrefs.SetInt("IsWatchedGrade5", in_value);
                break;

            case "6":
                PlayerPrefs.SetInt("IsWatchedGrade6", in_value);
                break;

            // "Reset" is a special key that writes 0 to all seven grades whatever in_value is.
            case "Reset":
                PlayerPrefs.SetInt("IsWatchedGradeK", 0);
                PlayerPrefs.SetInt("IsWatchedGrade1", 0);
                PlayerPrefs.SetInt("IsWatchedGrade2", 0);
                PlayerPrefs.SetInt("IsWatchedGrade3", 0);
                PlayerPrefs.SetInt("IsWatchedGrade4", 0);
                PlayerPrefs.SetInt("IsWatchedGrade5", 0);
                PlayerPrefs.SetInt("IsWatchedGrade6", 0);
                break;

            // Unknown grades write nothing and are only logged.
            default:
                Debug.Log("invalid grade: " + in_grade);
                break;
        }
        Debug.Log("set is watch: " + in_value + ", grade: " + in_grade);
    }

    /// <summary>
    /// Both directions tween over 0.3 seconds with ease-in-out. Only showing the panels restarts
    /// the 2.5-second auto-hide.
    /// </summary>
    private void InOutButtonPanels(bool in_isIn)
    {
        if (in_isIn == true)
        {
            TweenPosition.Begin(buttonTopPanel, 0.3f, buttonTopPanelInScreenPosition).method = UITweener.Method.EaseInOut;
            TweenPosition.Begin(buttonBottomPanel, 0.3f, buttonBottomPanelInScreenPosition).method = UITweener.Method.EaseInOut;
            isButtonPanelsInScreen = true;
            buttonPanelsInScreenTimer = 2.5f;
        }
        else
        {
            TweenPosition.Begin(buttonTopPanel, 0.3f, buttonTopPanelOutScreenPosition).method = UITweener.Method.EaseInOut;
            TweenPosition.Begin(buttonBottomPanel, 0.3f, buttonBottomPanelOutScreenPosition).method = UITweener.Method.EaseInOut;
        }
    }

    /// <summary>
    /// Prepares the lesson screen: starts the background music and silences the lesson audio at
    /// full volume.
    /// </summary>
    private IEnumerator InitializeObjects()
    {
        bgmAudioSource.Play();
        currentGradeAudioSource.Stop();
        currentGradeAudioSource.volume = 1f;

        // WaitForSeconds uses scaled time, so these two 0.5-second steps also wait out any pause.
        // The buttons and the tap widget appear first, then the panels slide in 0.5 seconds later.
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
        screenTouchedWidget.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        InOutButtonPanels(true);
    }

    /// <summary>
    /// Plays the lesson once and decides what happens when it ends.
    /// </summary>
    private IEnumerator PlayLessonClipCoroutine()
    {
        isPlaying = true;
        // Layer -1 plays the first state with this name, and normalized time 0 starts it from the
        // beginning, which is what makes replay restart.
        currentAnimator.Play(currentStateName, -1, 0f);
        isFastForwarding = false;
        clipTimer = 0f;
        
        // Play Animation Here
        while (clipTimer < currentClipLength)
        {
            // clipTimer measures lesson time, not real time. At speed 2 each frame adds twice the
            // real delta, so a 60-second clip ends after about 30 real seconds. Without
            // fast-forward the timer grows by the plain delta.
            if (isFastForwarding == true)
            {
                currentAnimator.speed = animationClipSpeed;
                clipTimer += Time.deltaTime * animationClipSpeed;
            }
            else
            {
                currentAnimator.speed = animationClipSpeed;
                clipTimer += Time.deltaTime;
            }
            yield return null;
        }

        // Marks the lesson as finished and paused, so the next press of play starts a new run from
        // the beginning.
        isPlaying = false;
        isPausing = true;

        // Short 0.1-second scaled delay before the end-of-lesson screen appears.
        yield return new WaitForSeconds(0.1f);

        // First viewing of this grade: shows the rating panel with Yes and No and hides its back
        // button, so the only way out is to rate.
        if (isWatchedVideo == false)
        {
            Debug.Log("first time video grade " + currentGrade);
            ratingBackVideoMenuButtonObject.SetActive(false);
            ratingYesButtonObject.SetActive(true);
            ratingNoButtonObject.SetActive(true);
            ratingPanel.SetActive(true);
        }
        else
        {
            // Already watched: shows the paused controls and slides the panels in.
            ButtonChangesIsPausing();
            InOutButtonPanels(true);
            // Cleared after InOutButtonPanels sets it, so the panels stay on screen after the
            // lesson ends instead of hiding after 2.5 seconds.
            isButtonPanelsInScreen = false;
        }
    }
}
