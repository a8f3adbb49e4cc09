/*
 * Fronts the game's interface: it holds serialized references to panels, labels, sprites and
 * animation components, and its show, hide, get and set methods forward to them. A single instance
 * is reachable through Instance. If the result page is not assigned, RunInit searches every UIRoot
 * each frame until it finds one, then activates it. Every result-page call restarts that search
 * and queues a coroutine that waits for the page before forwarding. Tutorial playback prefers a
 * tutorial animation, falls back to an instruction animation with a completion callback, and
 * reports false when neither exists.
 */
using System;
using System.Collections;

using UnityEngine;

public class UiManager_ZapZapMath : MonoBehaviour
{
    [SerializeField]
    private Transform uiRoot = null;

    [SerializeField]
    private GameObject loadingScreen = null;

    [SerializeField]
    private GameObject tutorialDialogBox = null;

    [SerializeField]
    private UILabel worldTopScoreLabel = null;

    [SerializeField]
    private UILabel userScoreLabel = null;

    [SerializeField]
    private ResultPageScript resultPage = null;

    [SerializeField]
    private GameTutorialAnimation tutorialAnimation = null;

    [SerializeField]
    private GameHintAnimation hintAnimation = null;

    [SerializeField]
    private GameInstructionAnimation instructionAnimation = null;

    [SerializeField]
    private GameObject guiPanel = null;
    /// <summary>
    /// PanelGUI taken from guiPanel and filled lazily by InitializeGuiPanelComponent; read it only
    /// after that method has run.
    /// </summary>
    private PanelGUI guiPanelComponent = null;
    
    [SerializeField]
    private ProgressBar progressBarPanel = null;

    [SerializeField]
    private PanelPauseMenuScript pauseMenuPanel = null;

    [SerializeField]
    private PanelFeedbackScript feedbackPanel = null;

    [SerializeField]
    private GameObject gamePanel = null;

    [SerializeField]
    private UI2DSprite winningUiSprite = null;

    [SerializeField]
    private UI2DSprite losingUiSprite = null;

    // Callback for instruction animation
    public Action onInstructionAnimationComplete;

    // Instruction animation state
    private bool isPlayingInstructionAnimation = false;

    // Variable
    private static UiManager_ZapZapMath _instance;
    public static UiManager_ZapZapMath Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UiManager_ZapZapMath>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;

        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
        
        // Starts the result-page search as soon as the object wakes, so later result calls usually
        // find the page already set.
        Init();
    }

    private void Init()
    {
        StartCoroutine(RunInit());
    }

    /// <summary>
    /// Waits one frame before each search, then looks through every UIRoot, inactive children
    /// included, and keeps the first ResultPageScript found; this repeats until one exists. When
    /// the page is already set the loop is skipped, and the page is only activated and set to unit
    /// scale again. Each public result method calls Init, so several of these coroutines may run,
    /// each repeating the same activation.
    /// </summary>
    private IEnumerator RunInit()
    {
        while(resultPage == null)
        {
            yield return null;

            UIRoot[] uiRoots = FindObjectsOfType<UIRoot>();
            for(int i = 0; i < uiRoots.Length; i++)
            {
                if(resultPage == null)
                {
                    resultPage = uiRoots[i].GetComponentInChildren<ResultPageScript>(true);
                }
            }
        }

        // Show Result Page for text initialization
        resultPage.gameObject.SetActive(true);
        resultPage.transform.localScale = Vector3.one;
    }

    public Transform GetUiRoot()
    {
        return uiRoot;
    }

    public GameObject GetLoadingScreen()
    {
        return loadingScreen;
    }

    public GameObject GetTutorialDialogBox()
    {
        return tutorialDialogBox;
    }

    public void SetWorldTopScore(string score)
    {
        worldTopScoreLabel.text = score;
    }

    public string GetWorldTopScore()
    {
        return worldTopScoreLabel.text;
    }

    public void SetUserScore(string score)
    {
        userScoreLabel.text = score;
    }

    public string GetUserScore()
    {
        return userScoreLabel.text;
    }

    public void SetWorldTopScoreInResultPage(string score)
    {
        // Init restarts the search, and the coroutine holds setWorldScore until resultPage is set,
        // so the call may be made before the page is found and takes effect on a later frame.
        Init();
        StartCoroutine(RunSettingWorldTopScoreInResultPage(score));
    }

    private IEnumerator RunSettingWorldTopScoreInResultPage(string score)
    {
        while (resultPage == null)
        {
            yield return null;
        }

        resultPage.setWorldScore(score);
    }

    public void ShowGamePanel()
    {
        gamePanel.SetActive(true);
    }

    public void HideGamePanel()
    {
        gamePanel.SetActive(false);
    }

    public void ShowGuiPanel()
    {
        guiPanel.SetActive(true);
    }

    public void HideGuiPanel()
    {
        guiPanel.SetActive(false);
    }

    public void ShowCorrect()
    {
        feedbackPanel.setCorrect();
    }

    public void ShowWrong()
    {
        feedbackPanel.setWrong();
    }

    public void ShowProgressBarHighlightedSlot(int questionIndex)
    {
        progressBarPanel.ShowHighlightedSlot(questionIndex);
    }

    public void UpdateProgressBar(int questionIndex, bool isCorrect)
    {
        progressBarPanel.UpdateProgressBar(questionIndex, isCorrect);
    }

    public void CreateResultPage()
    {
        Init();
        StartCoroutine(RunCreatingResultPage());
    }

    private IEnumerator RunCreatingResultPage()
    {
        while (resultPage == null)
        {
            yield return null;
        }

        resultPage.Create();
    }

    public void ShowResultPage(string pid, int accuracy, int score, int rank, bool isBadgeSpeed, bool isBadgeAccuracy, 
        bool isPassed, string currentDifficulty, string title, string[] rankArr, string worldHighScore, GameManager_ZapZapMath.ResponseCoinReward coinReward)
    {
        // The coroutine captures every argument and applies them once the page exists, so the
        // result appears on the frame the page is found or later, not during this call.
        Init();
        StartCoroutine(RunShowingResultPage(pid, accuracy, score, rank, isBadgeSpeed, isBadgeAccuracy, isPassed, currentDifficulty, 
            title, rankArr, worldHighScore, coinReward));
    }

    private IEnumerator RunShowingResultPage(string pid, int accuracy, int score, int rank, bool isBadgeSpeed, bool isBadgeAccuracy, 
        bool isPassed, string currentDifficulty, string title, string[] rankArr, string worldHighScore, GameManager_ZapZapMath.ResponseCoinReward coinReward)
    {
        while (resultPage == null)
        {
            yield return null;
        }

        // Switches the page to its normal layout before the scores are filled in.
        resultPage.ShowResultForNormal();
        resultPage.setScore(pid, accuracy, score, rank, isBadgeSpeed, isBadgeAccuracy, isPassed, currentDifficulty,
            title, rankArr, worldHighScore, coinReward);
    }

    /// <summary>
    /// Quiz results use their own layout on the page and take only the three totals.
    /// </summary>
    public void ShowResultPageForQuiz(int totalCorrect, int timeBonus, int totalScore)
    {
        Init();
        StartCoroutine(RunShowingResultPageForQuiz(totalCorrect, timeBonus, totalScore));
    }

    private IEnumerator RunShowingResultPageForQuiz(int totalCorrect, int timeBonus, int totalScore)
    {
        while (resultPage == null)
        {
            yield return null;
        }

        resultPage.ShowResultForQuiz(totalCorrect, timeBonus, totalScore);
    }

    /// <summary>
    /// Returns the label itself, so callers can change more of it than the text that SetUserScore
    /// sets.
    /// </summary>
    public UILabel GetUserScoreLabel()
    {
        return userScoreLabel;
    }

    public void SetWinningUiSprite(Sprite imageSprite)
    {
        winningUiSprite.sprite2D = imageSprite;
    }

    public void SetLosingUiSprite(Sprite imageSprite)
    {
        losingUiSprite.sprite2D = imageSprite;
    }

    /// <summary>
    /// The tutorial animation wins when present, and its own result is returned. Otherwise the
    /// instruction animation starts in a coroutine and true is returned at once, and
    /// GetIsPlayingInstructionAnimation tells when it ends.
    /// </summary>
    public bool ShowTutorialAnimation()
    {
        // Return true if tutorial animation exist and play the animation

        if(tutorialAnimation != null)
        {
            return tutorialAnimation.ShowAnimation();
        }
        else if(instructionAnimation != null)
        {
            isPlayingInstructionAnimation = true;
            StartCoroutine(RunShowingInstructionAnimation());

            return true;
        }
        else
        {
            Debug.Log("No tutorial animation.");
            return false;
        }
    }

    private IEnumerator RunShowingInstructionAnimation()
    {
        // Waits for the instruction animation's coroutine to finish before the callback runs.
        yield return StartCoroutine(instructionAnimation.ShowAnimationOfInstruction(true));

        // Callback
        if (onInstructionAnimationComplete != null)
        {
            onInstructionAnimationComplete.Invoke();
            // The callback fires once; callers must assign it again before the next instruction
            // animation to be told when that one ends.
            onInstructionAnimationComplete = null;
        }

        isPlayingInstructionAnimation = false;
    }

    /// <summary>
    /// True from the start of an instruction animation until its callback has run; the tutorial
    /// animation path never sets it.
    /// </summary>
    public bool GetIsPlayingInstructionAnimation()
    {
        return isPlayingInstructionAnimation;
    }

    public void SetGameTutorialAnimation(GameTutorialAnimation tutorialAnimation)
    {
        // A tutorial animation assigned here takes precedence over the instruction animation in
        // ShowTutorialAnimation.
        this.tutorialAnimation = tutorialAnimation;
    }

    public void ShowHintButtonOne ()
    {
        // The hint button methods share the cached PanelGUI, so the component lookup happens only
        // until one is found.
        InitializeGuiPanelComponent();
        guiPanelComponent.ShowHintButtonOne();
    }

    public void HideHintButtonOne ()
    {
        InitializeGuiPanelComponent();
        guiPanelComponent.HideHintButtonOne();
    }

    public void ShowHintButtonTwo ()
    {
        InitializeGuiPanelComponent();
        guiPanelComponent.ShowHintButtonTwo();
    }

    public void HideHintButtonTwo ()
    {
        InitializeGuiPanelComponent();
        guiPanelComponent.HideHintButtonTwo();
    }

    public void ShowHintAnimation()
    {
        hintAnimation.OpenHint();
    }

    public void StopHintAnimation()
    {
        hintAnimation.CloseHint();
    }

    /// <summary>
    /// Looks up guiPanel's PanelGUI on first use and keeps it; while the lookup returns null, the
    /// next call tries again.
    /// </summary>
    private void InitializeGuiPanelComponent()
    {
        if(guiPanelComponent == null)
        {
            guiPanelComponent = guiPanel.GetComponent<PanelGUI>();
        }
    }

    public PanelPauseMenuScript GetPauseMenuPanel()
    {
        return pauseMenuPanel;
    }

    public PanelGUI GetGuiPanel ()
    {
        InitializeGuiPanelComponent();
        return guiPanelComponent;
    }
}
