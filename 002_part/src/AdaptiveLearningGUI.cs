/*
 * Drives the on-screen game interface for an adaptive learning round and defines the asset type
 * that lists the available games. ShowGUI places the health holder, pause button and hint buttons
 * at their start positions, loads the avatar and sizes the level label, then starts
 * RunOpeningAnimation. That coroutine slides each element in one after another, builds the hearts,
 * waits for the instruction animation, shows the level and finally starts the game. During play,
 * the public Show methods react to game events: progress, lives, stars, level changes and feedback
 * text. They share the current bar segment and three flags that ShowNextQuestion consumes. Update
 * keeps the active bar segment stretched to the progress character every frame.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdaptiveLearningGUI : MonoBehaviour
{
    /// <summary>
    /// Shown by ShowLoadingScreen, hidden by HideLoadingScreen; its symbols get a new random colour
    /// each time it is shown.
    /// </summary>
    [SerializeField] private GameObject loadingScreen = null;
    [SerializeField] private UI2DSprite[] loadingScreenSymbols = null;

    //Health Bar Variables
    [Header("Health")]
    [SerializeField] private Transform healthHolder = null;
    /// <summary>
    /// Target positions the elements tween to, while the elements start 250 units away from them.
    /// </summary>
    [SerializeField] private Transform healthHolderPos = null;
    [SerializeField] private Transform adaptiveLearningHeartPos = null;
    /// <summary>
    /// Template cloned once per maximum life in RunOpeningAnimation; each clone must carry an
    /// Animator with the heart states played here.
    /// </summary>
    [SerializeField] private GameObject adaptiveLearningHeartRef = null;
    [SerializeField] private Transform adaptiveLearningHeartContainer = null;

    //Progress Bar Variables
    [Header("Progress Bar")]
    [SerializeField] private bool isProgressBarColorSplitted = false;
    [SerializeField] private GameObject progressBarObject = null;
    [SerializeField] private Transform progressBarCharacter = null;
    [SerializeField] private UI2DSprite progressBarCharacterSprite = null;
    [SerializeField] private Transform progressBarStartPoint = null;
    [SerializeField] private Transform progressBarEndPoint = null;
    [SerializeField] private UI2DSprite barSprite = null;
    /// <summary>
    /// Template for the extra segments created by CreateNewColorBarInProgressBar.
    /// </summary>
    [SerializeField] private UI2DSprite colorBarSprite = null;
    /// <summary>
    /// Indexed by the current star count 0 to 5; any other count leaves the bar colour unchanged.
    /// </summary>
    [SerializeField] private Color colorForLevelZero = Color.red;
    [SerializeField] private Color colorForLevelOne = Color.red;
    [SerializeField] private Color colorForLevelTwo = Color.red;
    [SerializeField] private Color colorForLevelThree = Color.red;
    [SerializeField] private Color colorForLevelFour = Color.red;
    [SerializeField] private Color colorForLevelFive = Color.red;
    /// <summary>
    /// Exactly one star object is kept active, chosen by star count and login mode in
    /// UpdateStarBasedOnCurrentNumberOfStars.
    /// </summary>
    [SerializeField] private GameObject starContainer = null;
    [SerializeField] private GameObject starForLevelZero = null;
    [SerializeField] private GameObject starForLevelOne = null;
    [SerializeField] private GameObject starForLevelTwo = null;
    [SerializeField] private GameObject starForLevelThree = null;
    [SerializeField] private GameObject starForLevelFour = null;
    [SerializeField] private GameObject starForLevelFive = null;

    [Header("Progress Bar - Practice Mode")]
    [SerializeField] private GameObject practiceModeStarContainer = null;
    [SerializeField] private GameObject practiceModeStarForLevelZero = null;
    [SerializeField] private GameObject practiceModeStarForLevelOne = null;
    [SerializeField] private GameObject practiceModeStarForLevelTwo = null;
    [SerializeField] private GameObject practiceModeStarForLevelThree = null;
    [SerializeField] private GameObject practiceModeStarForLevelFour = null;
    [SerializeField] private GameObject practiceModeStarForLevelFive = null;

    //Button Variables
    [Header("Buttons")]
    [SerializeField] private UIButton pauseButton = null;
    [SerializeField] private Transform pauseButtonPos = null;
    [SerializeField] private UIButton hintButton = null;
    [SerializeField] private Transform hintButtonPos = null;
    [SerializeField] private UIButton hintButtonTwo = null;
    [SerializeField] private Transform hintButtonTwoPos = null;

    //Display Text Variables
    [Header("Display Text")]
    [SerializeField] private Color colorForShowingLevel = Color.white;
    [SerializeField] private Color colorForShowingTryAgain = Color.white;
    [SerializeField] private Color colorForShowingNextQuestion = Color.white;
    [SerializeField] private Color colorForShowingLevelComplete = Color.white;

    //For Displaying Particle Effect
    [Header("Particle Effects")]
    [SerializeField] private ParticleSystem levelUpgradeParticleLow = null;
    [SerializeField] private ParticleSystem levelUpgradeParticleHigh = null;
    [SerializeField] private UILabel levelShowingLabel = null;
    [SerializeField] private Animator levelShowingAnimator = null;
    [SerializeField] private ParticleSystem recoverParticle = null;
    [SerializeField] private UI2DSprite damageEffectSprite = null;

    //Panels
    [Header("Panels")]
    [SerializeField] private AdaptiveLearningPauseMenu pauseMenuPanel = null;

    //Audio Clips
    [Header("Audio Clips")]
    [SerializeField] private AudioClip clickingSound = null;

    //Timing variables
    [Header("Timing")]
    [SerializeField] private float uiStartDelayDuration = 0.5f;
    [SerializeField] private float uiInbetweenDelayDuration = 0.1f;
    [SerializeField] private float healthHolderComingInDuration = 0.5f;
    [SerializeField] private float progressBarComingInDuration = 0.5f;
    [SerializeField] private float pauseButtonComingInDuration = 0.5f;
    [SerializeField] private float hintButtonComingInDuration = 0.5f;
    [SerializeField] private float lifeShowingDelay = 0.3f;
    [SerializeField] private float uiEndDelayDuration = 0.2f;
    [SerializeField] private float uiMovingOutDuration = 0.5f;

    //Other Variables
    [SerializeField] private int fontSizeForShowingLevel = 120;
    [SerializeField] private int fontSizeForShowingTryAgain = 120;
    [SerializeField] private int fontSizeForShowingNextQuestion = 120;
    [SerializeField] private int fontSizeForShowingLevelComplete = 120;
    [SerializeField] private float delayToShowDamageEffect = 0.2f;
    [SerializeField] private float damageEffectBlinkingInterval = 1f;
    [SerializeField] private int damageEffectBlinkingAmount = 2;
    [SerializeField] private float damageEffectBlinkingMaxRed = 0.7f;

    /// <summary>
    /// Index i holds heart i. It stays null until RunOpeningAnimation fills it, so the life methods
    /// must not run before that.
    /// </summary>
    private Animator[] healthAnimatorArray = null;
    /// <summary>
    /// Segment whose width Update ties to the character; it starts as barSprite and is replaced by
    /// each new split segment.
    /// </summary>
    private UI2DSprite currentBarSprite = null;
    private GameObject currentStarObject = null;

    /// <summary>
    /// Set by RunShowingLevel and cleared by the next ShowNextQuestion, so the "NEXT QUESTION" text
    /// is skipped once after a level text.
    /// </summary>
    private bool isChangingLevel = false;       //Track if it is changing the level
    private bool isShowingHintButton = false;   //Track if hint button two is shown
    /// <summary>
    /// Raised by OnCurrentNumberOfStarsChanged and consumed by ShowNextQuestion, which defers the
    /// bar change to the next question.
    /// </summary>
    private bool isChangingNumberOfStars = false;

    private Vector3 healthHolderStartingPos = Vector3.zero; //Storing the start position of health holder when it is tweened in
    private Vector3 pauseButtonStartingPos = Vector3.zero;  //Storing the start position of pause button when it is tweened in
    private Vector3 hintButtonStartingPos = Vector3.zero;   //Storing the start position of hint button when it is tweened in
    private Vector3 hintButtonTwoStartingPos = Vector3.zero;//Storing the start position of hint button two when it is tweened in
    private Vector3 progressBarStartingPos = Vector3.zero;  //Storing the start position of progress bar when it is tweened in
    /// <summary>
    /// Local x of the bar ends, cached in ShowGUI and used to map progress 0 to 1 onto a position.
    /// </summary>
    private float progressBarStartPointX = 0f;
    private float progressBarEndPointX = 0f;

    /// <summary>
    /// Receives the unlocalised display text, e.g. "LEVEL 3" or "TRY AGAIN", each time a feedback
    /// text is shown.
    /// </summary>
    public Action<string> onQuestionFeedbackShownCallback = null;

    private void Update()
    {
        //Handle the bar dynamically change according to the position of progress character
        if (currentBarSprite != null)
        {
            // Width is the character's local x minus the segment's local x, e.g. a character at
            // 300 and a segment at -200 gives 500.
            currentBarSprite.width = Mathf.RoundToInt(progressBarCharacter.transform.localPosition.x - currentBarSprite.transform.localPosition.x);
        }
    }

    //Function for showing GUI
    public void ShowGUI()
    {
        UI2DSprite _healthHolderSprite = healthHolder.GetComponent<UI2DSprite>();
        // Holder width grows 65 per life plus 55, e.g. 3 lives gives 250, matching the 65-unit
        // heart spacing used later.
        _healthHolderSprite.width = 55 + AdaptiveLearningManager.Instance.GetMaximumNumberOfLives() * 65;
        // Start position sits left of the target by 250 plus the holder width, e.g. 500 units for
        // 3 lives; HideGUI tweens back here.
        healthHolderStartingPos = healthHolderPos.localPosition + new Vector3(-250f - _healthHolderSprite.width, 0f, 0f);
        healthHolder.localPosition = healthHolderStartingPos;
        // Kept inactive until RunOpeningAnimation activates it.
        healthHolder.gameObject.SetActive(false);
        
        // Each button starts 250 units to the right of its target; these saved positions are also
        // where HideGUI and ShowNextQuestion send them back.
        pauseButtonStartingPos = pauseButtonPos.localPosition + new Vector3(250f, 0f, 0f);
        pauseButton.transform.localPosition = pauseButtonStartingPos;
        pauseButton.gameObject.SetActive(false);
        
        hintButtonStartingPos = hintButtonPos.localPosition + new Vector3(250f, 0f, 0f);
        hintButton.transform.localPosition = hintButtonStartingPos;
        hintButton.gameObject.SetActive(false);
        
        hintButtonTwoStartingPos = hintButtonTwoPos.localPosition + new Vector3(250f, 0f, 0f);
        hintButtonTwo.transform.localPosition = hintButtonTwoStartingPos;
        hintButtonTwo.gameObject.SetActive(false);
        
        // Only the current position is saved; the opening animation moves the bar to a fixed spot,
        // and HideGUI returns it here.
        progressBarStartingPos = progressBarObject.transform.localPosition;

        //Assigning Avatar
        string _avatarID = PlayerPrefs.GetString("AvatarID");
        // Uses the avatar ID saved in PlayerPrefs; if no sprite loads for it, the fixed imgAvatar3
        // sprite is used instead.
        Sprite _avatar = Resources.Load<Sprite>("Sprites/imgAvatar" + _avatarID + "@sprite");
        if (_avatar == null)
        {
            _avatar = Resources.Load<Sprite>("Sprites/imgAvatar3@sprite");
        }
        progressBarCharacterSprite.sprite2D = _avatar;

        progressBarStartPointX = progressBarStartPoint.localPosition.x;
        progressBarEndPointX = progressBarEndPoint.localPosition.x;
        // Character starts at the bar's start point with zero y and z.
        progressBarCharacter.localPosition = new Vector3(progressBarStartPointX, 0f, 0f);
        // Must be set before the colour update below, which colours currentBarSprite.
        currentBarSprite = barSprite;

        UpdateProgressBarColorBasedOnCurrentNumberOfStars();
        
        float _currentRatio = (float)Screen.width / (float)Screen.height;
        // Maps the screen aspect to a label width: 0.5625 gives 400, and each extra 0.1875 adds
        // 280, e.g. 0.75 gives 680.
        int _result = Mathf.RoundToInt((_currentRatio - 0.5625f) / 0.1875f * 280f) + 400;
        // Clamped to 400 to 680, so wide landscape ratios also end at 680.
        levelShowingLabel.width = Mathf.Clamp(_result, 400, 680);

        // Updates colour and star without level text and refreshes the background immediately.
        ShowCurrentDifficultyLevel(false, false);

        // Only the container for the current login mode is activated; any other mode activates
        // neither.
        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
        {
            starContainer.SetActive(true);
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTISE_MODE)
        {
            practiceModeStarContainer.SetActive(true);
        }

        // Runs asynchronously; ShowGUI returns before any element is visible.
        StartCoroutine(RunOpeningAnimation());
    }

    //Hide the GUI
    public void HideGUI()
    {
        // Buttons are disabled first so no clicks land while elements slide out.
        pauseButton.isEnabled = false;
        hintButton.isEnabled = false;
        hintButtonTwo.isEnabled = false;
        
        // Each tween returns to a start position saved by ShowGUI, so ShowGUI must have run first.
        TweenPosition _healthHolderTweenPos = TweenPosition.Begin(healthHolder.gameObject, uiMovingOutDuration, healthHolderStartingPos);
        _healthHolderTweenPos.method = UITweener.Method.EaseIn;

        TweenPosition _pauseButtonTweenPos = TweenPosition.Begin(pauseButton.gameObject, uiMovingOutDuration, pauseButtonStartingPos);
        _pauseButtonTweenPos.method = UITweener.Method.EaseIn;

        TweenPosition _hintButtonTweenPos = TweenPosition.Begin(hintButton.gameObject, uiMovingOutDuration, hintButtonStartingPos);
        _hintButtonTweenPos.method = UITweener.Method.EaseIn;

        // Hint button two only moves if it is currently shown.
        if (isShowingHintButton)
        {
            TweenPosition _hintButtonTwoTweenPos = TweenPosition.Begin(hintButtonTwo.gameObject, uiMovingOutDuration, hintButtonTwoStartingPos);
            _hintButtonTwoTweenPos.method = UITweener.Method.EaseIn;
        }

        TweenPosition _bgTweenPos = TweenPosition.Begin(progressBarObject, uiMovingOutDuration, progressBarStartingPos);
        _bgTweenPos.method = UITweener.Method.EaseIn;

        // Deactivates everything once the move-out tweens have had their full duration; the string
        // must match the method name.
        Invoke("HideAllUiObjects", uiMovingOutDuration);
    }

    //Hide all the game objects in UI
    private void HideAllUiObjects()
    {
        healthHolder.gameObject.SetActive(false);
        pauseButton.gameObject.SetActive(false);
        hintButton.gameObject.SetActive(false);
        hintButtonTwo.gameObject.SetActive(false);
        progressBarObject.SetActive(false);
    }

    //Coroutine for showing the animation for opening GUI (tween in)
    private IEnumerator RunOpeningAnimation()
    {
        //Wait for start delay
        yield return new WaitForSeconds(uiStartDelayDuration);

        //Show the health holder
        healthHolder.gameObject.SetActive(true);
        // The last argument makes the tween target the world position of the anchor transform.
        UITweener _tp1 = TweenPosition.Begin(healthHolder.gameObject, healthHolderComingInDuration, healthHolderPos.position, true);
        _tp1.method = UITweener.Method.BounceIn;

        // Waiting for tween length plus a gap makes the pieces arrive one after another.
        yield return new WaitForSeconds(healthHolderComingInDuration + uiInbetweenDelayDuration);

        //Show the pause button
        pauseButton.isEnabled = false;
        hintButton.isEnabled = false;

        pauseButton.gameObject.SetActive(true);
        pauseButton.isEnabled = false;
        UITweener _tp2 = TweenPosition.Begin(pauseButton.gameObject, pauseButtonComingInDuration, pauseButtonPos.position, true);
        _tp2.method = UITweener.Method.BounceIn;

        yield return null;

        pauseButton.isEnabled = false;
        yield return new WaitForSeconds(pauseButtonComingInDuration + uiInbetweenDelayDuration);

        //Show the hint button
        hintButton.gameObject.SetActive(true);
        hintButton.isEnabled = false;
        UITweener _tp3 = TweenPosition.Begin(hintButton.gameObject, hintButtonComingInDuration, hintButtonPos.position, true);
        _tp3.method = UITweener.Method.BounceIn;

        yield return null;

        hintButton.isEnabled = false;
        yield return new WaitForSeconds(hintButtonComingInDuration + uiInbetweenDelayDuration);

        //Show the progress bar
        progressBarObject.SetActive(true);
        // Unlike the buttons, the bar tweens to a fixed local position rather than to an anchor.
        UITweener _tp4 = TweenPosition.Begin(progressBarObject, progressBarComingInDuration, new Vector3(0f, 948, 0f));
        _tp4.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(progressBarComingInDuration + uiInbetweenDelayDuration);

        int _startingLives = AdaptiveLearningManager.Instance.GetStartingNumberOfLives();
        int _maxLives = AdaptiveLearningManager.Instance.GetMaximumNumberOfLives();

        // One slot per possible life, including lives not yet owned.
        healthAnimatorArray = new Animator[_maxLives];

        //Show the health icons
        Vector3 _healthPos = adaptiveLearningHeartPos.position;
        // Each heart is parented keeping its world position, placed on the anchor, then shifted 65
        // local units per index, e.g. the third heart is 130 units right.
        for (int i = 0; i < _maxLives; i++)
        {
            GameObject _healthObj = Instantiate(adaptiveLearningHeartRef);
            _healthObj.transform.SetParent(adaptiveLearningHeartContainer, true);
            _healthObj.transform.position = _healthPos;
            _healthObj.transform.localPosition += new Vector3(i * 65f, 0f, 0f);
            Animator _healthAnimator = _healthObj.GetComponent<Animator>();

            // Starting lives pop in one at a time with a delay. Later slots stay inactive but are
            // stored so ShowGainingLife can reveal them.
            if (i < _startingLives)
            {
                _healthAnimator.gameObject.SetActive(true);
                _healthAnimator.Play("Heart_In");
                yield return new WaitForSeconds(lifeShowingDelay);
            }
            else
            {
                _healthAnimator.gameObject.SetActive(false);
            }

            healthAnimatorArray[i] = _healthAnimator;
        }

        yield return new WaitForSeconds(uiEndDelayDuration);

        //Show the instruction to player
        yield return StartCoroutine(AdaptiveLearningManager.Instance.GetHintController().ShowAnimationOfInstruction(false));

        //Show the level
        RunShowingLevel();
        // RunShowingLevel sets this flag, and it is cleared here, so the first ShowNextQuestion
        // still shows its text.
        isChangingLevel = false;

        // Buttons stay disabled for 1.6 seconds while the level text plays.
        yield return new WaitForSeconds(1.6f);
        pauseButton.isEnabled = true;
        hintButton.isEnabled = true;
        hintButtonTwo.isEnabled = true;

        GameObject _feedbackFormObject = AdaptiveLearningManager.Instance.GetFeedbackFormRef().gameObject;

        // Brings the feedback form to its parent's origin.
        TweenPosition _feedbackFormTweenPos = TweenPosition.Begin(_feedbackFormObject, 0.5f, new Vector3(0f, 0f, 0f));
        _feedbackFormTweenPos.method = UITweener.Method.EaseIn;

        //Start the game
        AdaptiveLearningManager.Instance.StartGame();
    }

    //Function for updating the display of level
    public void ShowCurrentDifficultyLevel(bool showLevelText = true, bool needToDelay = true)
    {
        // In split mode colour is not changed here, because CreateNewColorBarInProgressBar colours
        // the new segment at the next question.
        if (!isProgressBarColorSplitted)
        {
            UpdateProgressBarColorBasedOnCurrentNumberOfStars();
        }
        UpdateStarBasedOnCurrentNumberOfStars();

        //Show the display of next level
        if (showLevelText)
        {
            RunShowingLevel();
        }

        if (needToDelay)
        {
            // With the delay, the background update waits 0.5 seconds, e.g. to let the level text
            // start first.
            Invoke("CallToUpdateBackground", 0.5f);
        }
        else
        {
            CallToUpdateBackground();
        }
    }

    private void CallToUpdateBackground()
    {
        AdaptiveLearningManager.Instance.UpdateBackground();
    }

    //Function for showing the current level
    private void RunShowingLevel()
    {
        // The English text is both the localisation key and the value passed to the callback.
        string _displayText = "LEVEL " + AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        levelShowingLabel.text = GameSetting.GetLocalizedString(_displayText);
        levelShowingLabel.color = colorForShowingLevel;
        levelShowingLabel.fontSize = fontSizeForShowingLevel;
        // The level text uses its own animation state, while the other feedback texts share
        // TransitionText_In2.
        levelShowingAnimator.Play("TransitionText_In");

        isChangingLevel = true;

        if (onQuestionFeedbackShownCallback != null)
        {
            onQuestionFeedbackShownCallback(_displayText);
        }
    }

    public void ShowLevelComplete()
    {
        // Example text for level 2 is "LEVEL 2 COMPLETE!".
        string _displayText = "LEVEL " + AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() + " COMPLETE!";
        levelShowingLabel.text = GameSetting.GetLocalizedString(_displayText);
        levelShowingLabel.color = colorForShowingLevelComplete;
        levelShowingLabel.fontSize = fontSizeForShowingLevelComplete;
        levelShowingAnimator.Play("TransitionText_In2");

        if (onQuestionFeedbackShownCallback != null)
        {
            onQuestionFeedbackShownCallback(_displayText);
        }
    }

    //Function for pausing the game
    public void ClickToPauseGame()
    {
        PlayClickingSound();
        pauseMenuPanel.PauseGame();
    }

    public void ClickToShowInstruction()
    {
        PlayClickingSound();
        AdaptiveLearningManager.Instance.GetHintController().OpenInstruction(true);
    }

    public void ClickToShowHint()
    {
        PlayClickingSound();
        // Opens the hint for the manager's current hint index and logs an analytics event tagged
        // with the scene name.
        AdaptiveLearningManager.Instance.GetHintController().OpenHint(AdaptiveLearningManager.Instance.GetCurrentHintIndex());
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.IN_GAME, "Hint_Clicked", SceneManager.GetActiveScene().name);
    }

    //Function for showing a life is gained
    public void ShowGainingLife(int numberOfLives)
    {
        // The argument is the new life count, so the last owned heart is index count minus one,
        // e.g. going from 2 to 3 lives shows heart 2. It must be 1 to maximum.
        Animator _healthAnimator = healthAnimatorArray[numberOfLives - 1];
        _healthAnimator.gameObject.SetActive(true);
        _healthAnimator.Play("Heart_In");

        // The recovery particle plays at the progress character.
        recoverParticle.transform.position = progressBarCharacter.transform.position;
        recoverParticle.Play();
    }

    //Function for showing a life is lost
    public void ShowLosingLife(int numberOfLives)
    {
        // The damage flash runs alongside the heart animation.
        StartCoroutine(PlayDamageEffect());
        // The argument is the count after the loss, which indexes the heart just lost, e.g. 3 to 2
        // plays on heart 2. It must be 0 to maximum minus one.
        healthAnimatorArray[numberOfLives].Play("HeartOut");
    }

    //Function for showing the edge of screen glowing red when player has lost a life
    private IEnumerator PlayDamageEffect()
    {
        yield return new WaitForSeconds(delayToShowDamageEffect);

        damageEffectSprite.gameObject.SetActive(true);
        // Speed is chosen so one rise and fall takes the interval, e.g. max 0.7 over 1 second
        // gives 1.4 per second, with 0.5 seconds up and 0.5 seconds down.
        float _blinkingSpeed = damageEffectBlinkingMaxRed * 2 / damageEffectBlinkingInterval;
        float _redValue = 0f;
        for(int i=0; i<damageEffectBlinkingAmount; i++)
        {
            while (_redValue < damageEffectBlinkingMaxRed)
            {
                yield return null;
                _redValue += Time.deltaTime * _blinkingSpeed;
                // Only red changes, and the three-argument Color sets alpha to 1.
                damageEffectSprite.color = new Color(_redValue, damageEffectSprite.color.g, damageEffectSprite.color.b);
            }

            // The step is applied before the check, so red can overshoot the max or dip below 0,
            // and the next loop starts from that value.
            while (_redValue > 0)
            {
                yield return null;
                _redValue -= Time.deltaTime * _blinkingSpeed;
                damageEffectSprite.color = new Color(_redValue, damageEffectSprite.color.g, damageEffectSprite.color.b);
            }
        }
        damageEffectSprite.gameObject.SetActive(false);
    }

    //Function for showing the level is upgraded
    public void ShowUpgradingDifficultyLevel()
    {
        // Levels 4 and above use the high particle; levels 3 and below use the low one.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() > 3)
        {
            levelUpgradeParticleHigh.Play();
        }
        else
        {
            levelUpgradeParticleLow.Play();
        }

        // Upgrades and downgrades both refresh with level text and the delayed background update.
        ShowCurrentDifficultyLevel();
    }

    //Function for showing the level is downgraded
    public void ShowDowngradingDifficultyLevel()
    {
        ShowCurrentDifficultyLevel();
    }

    public void UpdateProgressBarColorBasedOnCurrentNumberOfStars()
    {
        int _currentStars = AdaptiveLearningManager.Instance.GetCurrentNumberOfStars();
        // Colours whichever segment is current, which in split mode is the newest one.
        UI2DSprite _barSprite = currentBarSprite;

        switch (_currentStars)
        {
            case 0:
                _barSprite.color = colorForLevelZero;
                break;
            case 1:
                _barSprite.color = colorForLevelOne;
                break;
            case 2:
                _barSprite.color = colorForLevelTwo;
                break;
            case 3:
                _barSprite.color = colorForLevelThree;
                break;
            case 4:
                _barSprite.color = colorForLevelFour;
                break;
            case 5:
                _barSprite.color = colorForLevelFive;
                break;
        }

    }

    /// <summary>
    /// Picks the star object from the star count and login mode, then swaps it in only if it
    /// differs from the one shown.
    /// </summary>
    public void UpdateStarBasedOnCurrentNumberOfStars()
    {
        GameObject _newStarObject = null;
        int _currentStars = AdaptiveLearningManager.Instance.GetCurrentNumberOfStars();

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
        {
            switch (_currentStars)
            {
                case 0:
                    _newStarObject = starForLevelZero;
                    break;
                case 1:
                    _newStarObject = starForLevelOne;
                    break;
                case 2:
                    _newStarObject = starForLevelTwo;
                    break;
                case 3:
                    _newStarObject = starForLevelThree;
                    break;
                case 4:
                    _newStarObject = starForLevelFour;
                    break;
                case 5:
                    _newStarObject = starForLevelFive;
                    break;
            }
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTISE_MODE)
        {
            switch (_currentStars)
            {
                case 0:
                    _newStarObject = practiceModeStarForLevelZero;
                    break;
                case 1:
                    _newStarObject = practiceModeStarForLevelOne;
                    break;
                case 2:
                    _newStarObject = practiceModeStarForLevelTwo;
                    break;
                case 3:
                    _newStarObject = practiceModeStarForLevelThree;
                    break;
                case 4:
                    _newStarObject = practiceModeStarForLevelFour;
                    break;
                case 5:
                    _newStarObject = practiceModeStarForLevelFive;
                    break;
            }
        }

        Debug.Log("_currentStars = " + _currentStars);
        // The previous star is deactivated before the new one is shown, so only one stays visible.
        if (_newStarObject != currentStarObject)
        {
            if (currentStarObject != null)
            {
                currentStarObject.SetActive(false);
            }
            currentStarObject = _newStarObject;
            currentStarObject.SetActive(true);
        }
    }

    //Function for showing progress is increasing
    public void ShowIncreasingProgress(float currentProgress)
    {
        // Linear mapping of progress to x, e.g. with ends at -300 and 300, progress 0.5 gives 0.
        // Values outside 0 to 1 land beyond the ends.
        float _newProgressCharacterX = progressBarStartPointX + (currentProgress * (progressBarEndPointX - progressBarStartPointX));
        TweenPosition _progressCharacterTween = TweenPosition.Begin(progressBarCharacter.gameObject, 0.5f, new Vector3(_newProgressCharacterX, 0, 0));
        _progressCharacterTween.method = UITweener.Method.EaseInOut;

        // The scale pulse runs alongside the 0.5-second move.
        StartCoroutine(RunProgressBarCharacterMoving());
    }

    private IEnumerator RunProgressBarCharacterMoving()
    {
        // The character grows to 1.2 in 0.1 seconds, holds until 0.4 seconds, then shrinks back in
        // 0.1 seconds, ending with the move.
        TweenScale _tw = TweenScale.Begin(progressBarCharacter.gameObject, 0.1f, new Vector3(1.2f, 1.2f, 1f));

        yield return new WaitForSeconds(0.4f);

        TweenScale _tw2 = TweenScale.Begin(progressBarCharacter.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
    }

    //Function for showing next question
    public void ShowNextQuestion()
    {
        // A pending star change is applied here, and in split mode that means starting a new
        // segment at the character.
        if (isChangingNumberOfStars)
        {
            if (isProgressBarColorSplitted)
            {
                CreateNewColorBarInProgressBar();
            }
            isChangingNumberOfStars = false;
        }

        // Skips the "NEXT QUESTION" text once if a level text was just shown.
        if (isChangingLevel)
        {
            isChangingLevel = false;
        }
        else
        {
            string _displayText = "NEXT QUESTION";
            levelShowingLabel.text = GameSetting.GetLocalizedString(_displayText);
            levelShowingLabel.color = colorForShowingNextQuestion;
            levelShowingLabel.fontSize = fontSizeForShowingNextQuestion;
            levelShowingAnimator.Play("TransitionText_In2");

            if (onQuestionFeedbackShownCallback != null)
            {
                onQuestionFeedbackShownCallback(_displayText);
            }
        }


        // Slides hint button two out after the question it was shown for.
        if (isShowingHintButton)
        {
            isShowingHintButton = false;
            Transform _hintButtonTwoTransform = hintButtonTwo.transform;
            // The world position of the local off-position is found by setting it, reading the
            // world position and restoring the original, because this tween works in world space.
            Vector3 _originalPos = _hintButtonTwoTransform.position;
            _hintButtonTwoTransform.localPosition = hintButtonTwoPos.localPosition + new Vector3(250f, 0f, 0f);
            Vector3 _endPos = _hintButtonTwoTransform.position;
            _hintButtonTwoTransform.position = _originalPos;

            TweenPosition _hintTweenPos = TweenPosition.Begin(hintButtonTwo.gameObject, hintButtonComingInDuration, _endPos, true);
            _hintTweenPos.method = UITweener.Method.BounceOut;

            // Runs the hide step by name once the tween duration has passed.
            Invoke("HideHintButtonTwo", hintButtonComingInDuration);
        }
    }

    //Function for showing the game need to try again
    public void ShowTryAgain()
    {
        string _displayText = "TRY AGAIN";
        levelShowingLabel.text = GameSetting.GetLocalizedString(_displayText);
        levelShowingLabel.color = colorForShowingTryAgain;
        levelShowingLabel.fontSize = fontSizeForShowingTryAgain;
        levelShowingAnimator.Play("TransitionText_In2");

        if (onQuestionFeedbackShownCallback != null)
        {
            onQuestionFeedbackShownCallback(_displayText);
        }
    }

    //Function for showing the hint button two
    public void ShowHintButtonTwo()
    {
        // The flag lets HideGUI and ShowNextQuestion slide the button back out.
        isShowingHintButton = true;
        hintButtonTwo.gameObject.SetActive(true);

        UITweener _tp3 = TweenPosition.Begin(hintButtonTwo.gameObject, hintButtonComingInDuration, hintButtonTwoPos.position, true);
        _tp3.method = UITweener.Method.BounceIn;
    }

    public void ShowLoadingScreen()
    {
        loadingScreen.SetActive(true);
        foreach (UI2DSprite _sprite in loadingScreenSymbols)
        {
            // Each symbol gets a random hue, saturation 0 to 0.5 and brightness 0.4 to 0.8.
            _sprite.color = UnityEngine.Random.ColorHSV(0f, 1f, 0f, 0.5f, 0.4f, 0.8f);
        }
    }

    public void HideLoadingScreen()
    {
        loadingScreen.SetActive(false);
    }

    public GameObject GetLoadingScreen()
    {
        return loadingScreen;
    }

    /// <summary>
    /// Only raises the flag; the bar and segment change waits for ShowNextQuestion.
    /// </summary>
    public void OnCurrentNumberOfStarsChanged()
    {
        Debug.Log("Current number of stars is changed.");
        isChangingNumberOfStars = true;
    }

    private void CreateNewColorBarInProgressBar()
    {
        UI2DSprite _currentBar = currentBarSprite;

        // The new segment is cloned from the template and parented under the bar. Its local
        // position and scale are then reset so the parent's transform does not distort it.
        UI2DSprite _newBar = Instantiate(colorBarSprite, new Vector3(0f, 0f, 0f), Quaternion.identity);
        _newBar.transform.SetParent(progressBarObject.transform);
        _newBar.transform.localPosition = Vector3.zero;
        _newBar.transform.localScale = Vector3.one;
        _newBar.gameObject.SetActive(true);
        // It starts at the right edge of the current segment: its x is the current x plus the
        // current width.
        _newBar.transform.localPosition = new Vector3(_currentBar.transform.localPosition.x + _currentBar.width, 0f, 0f);
        // The new segment becomes current, so Update grows it from now on and the colour below
        // applies to it.
        currentBarSprite = _newBar;

        UpdateProgressBarColorBasedOnCurrentNumberOfStars();

        // The base bar is set to reach 30 units past the character, measured from its own x.
        barSprite.width = Mathf.RoundToInt(progressBarCharacter.transform.localPosition.x + 30f - barSprite.transform.localPosition.x);
    }

    public bool GetProgressBarStatus()
    {
        return isProgressBarColorSplitted;
    }

    public void PlayClickingSound()
    {
        AdaptiveLearningManager.Instance.PlaySoundEffect(clickingSound, 1f);
    }

    public void HidePauseMenuPanel()
    {
        pauseMenuPanel.gameObject.SetActive(false);
    }

    //Function for making the game object inactive
    public void HideThisGameObjet()
    {
        gameObject.SetActive(false);
    }
}

//The object that is used to store the data of game (World)
[CreateAssetMenu(fileName = "AdaptiveLearningGameListing", menuName = "Scriptable Object/LormeRix/Adaptive Learning Game Listing")]
public class AdaptiveLearningGameListing : ScriptableObject
{
    /// <summary>
    /// Searched in order by GetAdaptiveLearningGameData; the order also defines the indices used by
    /// GetAdaptiveLearningGameDataByIndex.
    /// </summary>
    [SerializeField] private AdaptiveLearningGameData[] adaptiveLearningGames = null;   //The data of games

    #region Getter Method

    //Function for getting the data of a game by its planet ID
    public AdaptiveLearningGameData GetAdaptiveLearningGameData(string planetID)
    {
        // Returns the first entry whose planet ID equals the argument by ordinal string
        // comparison. Later duplicates are never returned, and null is returned when nothing
        // matches.
        for (int i=0; i<adaptiveLearningGames.Length; i++)
        {
            AdaptiveLearningGameData _temp = adaptiveLearningGames[i];
            if (_temp.GetPlanetID() == planetID)
            {
                return _temp;
            }
        }
        return null;
    }

    public AdaptiveLearningGameData GetAdaptiveLearningGameDataByIndex(int dataIndex)
    {
        // An index outside 0 to Length minus one throws an IndexOutOfRangeException.
        return adaptiveLearningGames[dataIndex];
    }

    public int GetNumberOfGames()
    {
        return adaptiveLearningGames.Length;
    }

    #endregion
}

//Class for containing the information of game (World)
[Serializable]
public class AdaptiveLearningGameData
{
    /// <summary>
    /// The fields are serialised so the listing asset can set them in the inspector, while the
    /// constructor creates entries in code.
    /// </summary>
    [SerializeField] private string planetID = string.Empty;         //The ID of game
    [SerializeField] private string planetName = string.Empty;       //The name of game
    [SerializeField] private string skillName = string.Empty;        //The name of skill
    /// <summary>
    /// Defaults to 0 when not set in the asset.
    /// </summary>
    [SerializeField] private int minimumStarsToPass;  //The minimum stars to pass the game

    public AdaptiveLearningGameData(string planetID, string planetName, string skillName, int minimumStarsToPass)
    {
        this.planetID = planetID;
        this.planetName = planetName;
        this.skillName = skillName;
        this.minimumStarsToPass = minimumStarsToPass;
    }

    #region Getter Method

    public string GetPlanetID()
    {
        return planetID;
    }

    public string GetPlanetName()
    {
        return planetName;
    }

    public string GetSkillName()
    {
        return skillName;
    }

    public int GetMinimumStarsToPass()
    {
        return minimumStarsToPass;
    }

    #endregion
}
