/*
 * Backs a menu window's UI in Unity: its serialized fields hold the popups, labels, tweens, build
 * flags and grade settings the window works with, and its methods run two features. A pre/post
 * test toggle flips hasPrePostTest, stores it in PlayerPrefs under a key built from the loaded
 * user's id, and then repaints its button from that flag. A subsystem carousel keeps subsystemInt
 * as an index into list_CurrentSubsystem. Each left or right press starts a coroutine that runs
 * only when no other slide is in progress. The coroutine shifts that index within bounds,
 * refreshes the arrow buttons, slides the clipped scroll panel 1200 units over animDur seconds,
 * and then puts the neighbours' names on two fixed side labels, with isAnimating as the shared
 * flag that stops slides from overlapping.
 */
using com.alnovia.app;
using Newtonsoft.Json;
using Photon.Pun;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Facebook.Unity;
using static ZapLoginSignUpAPI_WebRequest;

public partial class UserInformationWindow : MonoBehaviour
{
	/// <summary>
	/// These statics are shared by every instance of the class and are not reset when Unity loads
	/// another scene, so their values carry over between scenes for the life of the game.
	/// </summary>
	public static UserInformationWindow mUserInfo;
	public static bool getPlanetsInSelectedSubsystem;
	public static int playerUserType;
	public static int displayGrade;
	public static bool boolIsLeavingScene;
	private static bool seenIntroduction;
	private static int gamesPlayedConsecutively;
	private static bool seenSeasonGreetings;
	private bool isPressedBack;

	#region Practice Mode
  #region Declarations
  [SerializeField]
  private PopUpMessageBox panelPracticeModeNotificationPopUp;
  [SerializeField]
  private UILabel panelPracticeModeNotificationPopUpLabel;

  [SerializeField]
  private PopUpMessageBox panelConnectionFailedPopUp;

  [SerializeField]
  private PopUpMessageBox panelCollectCoinPopUp;
  [SerializeField]
  private UILabel panelCollectCoinPopUpLabel;
  [SerializeField]
  private PopUpMessageBox panelEnterNormalModePopUp;

  [SerializeField]
  private UIButton claimCoinButton;
  [SerializeField]
  private UIButton reconnectButton;
  [SerializeField]
  private Transform claimCoinButtonPos;
  [SerializeField]
  private UILabel claimCoinButtonLabel;

  private Vector3 claimCoinButtonStartingPos;
  #endregion
  #endregion

  #region Finger Hint
  public GameObject Finger;

  public bool fingerbool = false;

  public float time = 0f;

  public float timelimit;

  #endregion

  #region Practice Mode Options
  #region Declarations
  [SerializeField]
  private UITweener tweenerPracticeModePopup;
  [SerializeField]
  private GameObject groupStarsObject;
  [SerializeField]
  private GameObject practiceModeBadgeObject;
  [SerializeField]
  private GameObject buttonPlayCostEnergyObject;
  [SerializeField]
  private GameObject buttonPlayFreeEnergyObject;
  [SerializeField]
  private GameObject spriteEnergyWindowOutlineObject;
  [SerializeField]
  private UIButtonToggleList tocButtonToggleListRef;
  [SerializeField]
  private GameObject kssrButtonObject;
  [SerializeField]
  private Transform ccssTocContainer;
  [SerializeField]
  private Transform kssrTocContainer;
  [SerializeField]
  private ObjectEnablerWithinRange tocObjectEnablerWithinRange;

  /// <summary>
  /// Counts reconnect attempts made while in practice mode; it starts at zero for each new instance
  /// of the window.
  /// </summary>
  private int reconnectingToInternetInPracticeModeAttemptNumber = 0;

  private GameObject ccssTocObj;
  private GameObject kssrTocObj;

  /// <summary>
  /// Starts false, so a newly created window treats its table of contents as not yet set up.
  /// </summary>
  private bool hasTocSetUp = false;
  [Header("Jordan Park")]
  [SerializeField]
  private UIButton[] disabledButtonsForPracticeMode;
  #endregion
  #endregion

  #region PrePost Toggle
  #region Declarations
  [Header("PrePost Toggle")]
  [SerializeField]
  private UI2DSprite buttonPrePost;
  [SerializeField]
  private UILabel buttonText;
  [SerializeField]
  private UIButton buttonButton;
  [SerializeField]
  private Sprite sprite_On;
  [SerializeField]
  private Sprite sprite_Off;
  #endregion

  #region Public Methods
  /// <summary>
  /// Flips hasPrePostTest, saves the new value, logs it and then repaints the button. The sprite
  /// refresh comes last so it reads the already flipped flag. It needs
  /// UserMap.currentUserMapResponse.data.profile to be loaded, because the key and the log line
  /// both read user_id from it; if any link in that chain is null, a NullReferenceException is
  /// thrown before anything is saved.
  /// </summary>
  public void TogglePrePost() {
    hasPrePostTest = !hasPrePostTest;
    // The key joins the user id with a fixed suffix, so each user id keeps its own stored choice;
    // for user_id 42 the key is "42 PrePostToggleBool", stored as 1 when on and 0 when off.
    PlayerPrefs.SetInt(UserMap.currentUserMapResponse.data.profile.user_id + " PrePostToggleBool", hasPrePostTest ? 1 : 0);
    Debug.Log(UserMap.currentUserMapResponse.data.profile.user_id + " PrePostToggleBool is set to " + (hasPrePostTest ? 1 : 0) + "!");
    ChangePrePostButtonSprite();
  }
    #endregion

  #region Private Methods
  /// <summary>
  /// Makes the button show the image for the current hasPrePostTest value, sprite_On or sprite_Off,
  /// and sets a matching localized caption. It only reads the flag and never changes it, so it can
  /// be called again at any time to resync the button.
  /// </summary>
  private void ChangePrePostButtonSprite() {
    Sprite newSprite;
    if(hasPrePostTest) {
      // A chained assignment runs right to left, so the displayed sprite and all four button state
      // sprites (normal, pressed, hover, disabled) get the same image; the button then looks the
      // same in every state instead of swapping back to an older image when pressed or hovered.
      buttonPrePost.sprite2D = buttonButton.normalSprite2D = buttonButton.pressedSprite2D = buttonButton.hoverSprite2D = buttonButton.disabledSprite2D = newSprite = sprite_On;
      // The English text is passed to GameSetting.GetLocalizedString, and the label shows what
      // that call returns.
      buttonText.text = GameSetting.GetLocalizedString("Pre/Post Test On");
    } else {
      buttonPrePost.sprite2D = buttonButton.normalSprite2D = buttonButton.pressedSprite2D = buttonButton.hoverSprite2D = buttonButton.disabledSprite2D = newSprite = sprite_Off;
      buttonText.text = GameSetting.GetLocalizedString("Pre/Post Test Off");
    }
  }
  #endregion
  #endregion

  #region Subscription Info
  [Header("Morgan")]
  public GameObject iOSSubsText;
  public GameObject AndroidSubsText;
  public GameObject PayPalSubsText;
  public GameObject feedbackButton;
  #endregion

  #region Practice Mode Description
  [Header("Casey")]
  public PopUpMessageBox PanelPracticeModeDescription;
  #endregion


  #region Subsystem Navigation
  [Header("Robin's Stuff")]
	public GameObject eMark1;
	public GameObject eMark2;

	public GameObject blocker1;
	public GameObject blocker2;
	public GameObject hand;

	public GameObject button_LogOut;
	public GameObject button_TOC;
	public GameObject quickScrollGradeButtons;

	public GameObject button_TOCLeft;
	public GameObject button_TOCRight;
	public Transform button_Play;
	/// <summary>
	/// Transform kept for the hint hand's earlier position; it is not serialized, so it starts
	/// null.
	/// </summary>
	Transform oldHandPos;
	/// <summary>
	/// True while Subsystem_MoveAnim is sliding the carousel. Any move request that arrives while
	/// it is set is dropped, which keeps two slides from running on the panel at once.
	/// </summary>
	bool isAnimating;

	/// <summary>
	/// Index into list_CurrentSubsystem of the entry the carousel is centred on. Moves only work
	/// while it lies in 0 to Count-1, and each move changes it by at most one.
	/// </summary>
	int subsystemInt;
	[SerializeField] bool isWebGl;

	/// <summary>
	/// Length of one carousel slide in seconds, compared against the summed Time.deltaTime.
	/// </summary>
	[SerializeField] float animDur;

	/// <summary>
	/// Arrow buttons for the carousel; SetUpSubsystemMoveButtons hides the one that would move past
	/// either end of the list.
	/// </summary>
	[SerializeField] GameObject button_Left;
	[SerializeField] GameObject button_Right;

	/// <summary>
	/// Fixed side labels that show the names of the previous and next entries while the carousel is
	/// at rest. They are hidden during a slide.
	/// </summary>
	[SerializeField] UILabel label_Left;
	[SerializeField] UILabel label_Right;
	#endregion

	#region Misc
	[Header("Misc")]
	public float scrollViewPanelMinPosX = 0f;
	public float scrollViewPanelMaxPosX = 10000f;
	#endregion

	#region For Development Use Only
	[Header("For Development Use Only")]
	public bool ignoreGradeRequirement = true;
	public bool ignorePlanetIsEnabled = true;
	public float planetScaleAdjustRate = 3f;
	private float planetScale = 1f, planetWIPScale = 1f;
	#endregion

	#region Build Settings
	[Header("Build Settings")]
	public SeasonEvent currentSeason;
	public bool isAmazonBuild = false;
	public bool useOptimisedOfflineCoinClaimingApi = false;
	public bool hasEnergyBar = true;
	public bool hasQuiz = true;
	/// <summary>
	/// Defaults to true; TogglePrePost flips it and writes the new value to PlayerPrefs as 1 or 0.
	/// </summary>
	public bool hasPrePostTest = true;
	public bool forceGradeRequirement = false;
	public bool playButtonDoesNotLoadScene = false;
	public bool doNotRememberLastSelection = false;
	public bool forceShowIntroductionSlides = false, doNotShowIntroductionSlides = false;
	public bool forceShowStarObtainAnimation = false;
	public bool forceShowSignedUpThankYou = false;
	public bool forceShowSubscribedThankYou = false;
	public bool forceShowRateGame = false;
	public bool forceShowRewardIntro = false;
	public bool forceShowRewardHighlight = false;
	public bool forceShowPreTest = false;
	public bool forceShowPostTest = false;
	#endregion

	[Header("")]
	public UIRoot uiRoot;

	[Header("Planet Manager Stuff")]
	public PlanetDisplayAndSelect planetManager;
	public GameObject objectPlanetInaccessibleButtonUpgrade;
	public UILabel objectPlanetInaccessibleButtonLabel;

	public GameObject badgeBasic,
										badgeAccuracy,
										badgeSpeed,
										badgeMission,
										badgePremium;

	public Color[] spriteWindowPlanetMainColor;
	public Color[] spriteWindowPlanetBackColor;
	public Color[] spriteWindowPlanetBackBtmColor;

	[Header("System Scrollbar Stuff")]
	public UIScrollBar scrollBarSystem;
	/// <summary>
	/// Last scroll bar position that was shown; starts at the left end, 0.
	/// </summary>
	float scrollBarLastDisplayPosition = 0.0f;
	/// <summary>
	/// Normalized UIScrollBar values in the 0 to 1 range, one per grade from K to 6 and rising in
	/// that order. Being private and without [SerializeField], they are not serialized, so the
	/// values written here are the ones used.
	/// </summary>
	[HideInInspector] float scrollBarValueGradeK = 0f;
	[HideInInspector] float scrollBarValueGrade1 = 0.1210628f;
	[HideInInspector] float scrollBarValueGrade2 = 0.2768865f;
	[HideInInspector] float scrollBarValueGrade3 = 0.4324673f;
	[HideInInspector] float scrollBarValueGrade4 = 0.5882027f;
	[HideInInspector] float scrollBarValueGrade5 = 0.743858f;
	[HideInInspector] float scrollBarValueGrade6 = 0.89957f;
	/// <summary>
	/// Compile-time constant rate for lerping toward an automatic scroll target. Because it is
	/// const, it cannot be changed in the Inspector.
	/// </summary>
	private const float AUTOSCROLL_LERP_RATE = 30f;

	[Header("Energy Gate Stuff")]
	public EnergyGate mEnergyGate;
	public GameObject objectEnergyGateWindow;
	public GameObject[] objectButtonPlay;
	public IndividualWindow windowEnergyGateNoEnergyWarning;
	public GameObject objectGroupUseEnergy;
	public ParticleSystem particleUseEnergy;
	bool boolEnableParticleUseEnergy;

	[Header("User Information Stuff")]
	public UISprite[] spriteUserProfile;
	public UILabel labelUserName;
	public UILabel labelUserInfo1;
	public UILabel labelUserInfo2;
	public UILabel labelUserInfo3;
	public UILabel labelUserInfo4;
	public GameObject objectBasicBadge;
	public GameObject objectPremiumBadge;
	int userCurrentGrade;

	public GameObject[] objectAnimationStarObtain;
	public GameObject objectExpandingStar;
	[Header("Animations Stuff")]
	public float timeBeforeAnimationStarObtain = 0.4f;
	public float objectExpandingStarScaleChangeDelay1 = 0.6f;
	public float objectExpandingStarScaleChangeDelay2 = 0.5f;
	public float objectExpandingStarScaleChangeRate = 1.5f;
	public float objectExpandingStarScaleMaximumValue = 4.0f;

	[Header("Dunno What This Stuff Is Stuff")]
	public SubsystemSelectModifier[] systemBoxPrefab;
	public Color[] systemBoxGradeColor;
	public UIPanel systemBoxScrollViewPanel;
	public UI2DSprite spriteBoxBack;
	public UIRect.AnchorPoint systemBoxScrollViewAnchorLeftPC;
	public UIRect.AnchorPoint systemBoxScrollViewAnchorRightPC;
	public Vector3 systemBoxSpawnPointInitial;
	public Vector3 systemBoxSpawnPointPerOther;
	public UITweener tweenerUnlockMoreGamesPopup;
	public UITweener tweenerMultiplayerPopup;

	/// <summary>
	/// Both start at -1, which is outside any list index, so nothing counts as selected until a
	/// real index is stored.
	/// </summary>
	private int currentSystem = -1;
	private int currentSubsystem = -1;


	/// <summary>
	/// Entries of the carousel in display order; subsystemInt indexes this list, and its Count sets
	/// where the left and right moves stop.
	/// </summary>
	List<SubsystemSelectModifier> list_CurrentSubsystem = new List<SubsystemSelectModifier>();
	/// <summary>
	/// Marked [SerializeField], so the separator colours come from the Inspector even though the
	/// field is private.
	/// </summary>
	[SerializeField] List<Color> list_SeperatorColors = new List<Color>();

	/// <summary>
	/// One list of topic entries per grade, K through 6; each starts empty when the window is
	/// created.
	/// </summary>
	private List<SubsystemSelectModifier> listTopicListGradeK = new List<SubsystemSelectModifier>();
	private List<SubsystemSelectModifier> listTopicListGrade1 = new List<SubsystemSelectModifier>();
	private List<SubsystemSelectModifier> listTopicListGrade2 = new List<SubsystemSelectModifier>();
	private List<SubsystemSelectModifier> listTopicListGrade3 = new List<SubsystemSelectModifier>();
	private List<SubsystemSelectModifier> listTopicListGrade4 = new List<SubsystemSelectModifier>();
	private List<SubsystemSelectModifier> listTopicListGrade5 = new List<SubsystemSelectModifier>();
	private List<SubsystemSelectModifier> listTopicListGrade6 = new List<SubsystemSelectModifier>();


	public SubsystemGradeDisplay systemGradeDisplayPrefab;
	public Vector3 systemGradeDisplayPointInitial;
	public Vector3 systemGradeDisplaySpawnPointPerOther;
	/// <summary>
	/// One flag per grade, K through 6; all start false.
	/// </summary>
	bool systemGradeDisplayK = false;
	bool systemGradeDisplay1 = false;
	bool systemGradeDisplay2 = false;
	bool systemGradeDisplay3 = false;
	bool systemGradeDisplay4 = false;
	bool systemGradeDisplay5 = false;
	bool systemGradeDisplay6 = false;
	public GameObject panelCurrentGrade;
	Vector3 panelCurrentGradeInitialPosition;
	bool panelCurrentGradeIsActive = false;
	/// <summary>
	/// Last grade seen; -1 until a grade has been recorded.
	/// </summary>
	int intLastGrade = -1;

	[SerializeField] float claimCoinButtonComingInDelay = 0.5f;
	[SerializeField] float claimCoinButtonComingInDuration = 0.3f;
	[SerializeField] float claimCoinButtonMovingOutDuration = 0.3f;

	public UILabel labelCurrentGrade;
	public UI2DSprite spriteGradeArt;
	public Sprite[] listGradeArtSprite;
	public UI2DSprite spriteGradeBar;
	public Color[] spriteGradeBarColor;
	public Animator animButtonGradeSwipe;
	[Header("Grade display Stuff")]
	public bool boolUseSystemGradeDisplay = true;
	public string systemGradeDisplayMessageOpening = "You are now entering Grade";
	public string systemGradeDisplayMessageClosing = ".";
	public float panelCurrentGradeMoveSpeed = 500.0f;
	public string labelCurrentGradePrefix = "Grade ";
	public string labelCurrentGradeSuffix = string.Empty;
	public float spriteGradeArtScaleChangeRate = 16.0f;
	public float spriteGradeArtScaleMaximum = 1.5f;
	/// <summary>
	/// Idle time starts at zero, and isNotIdle starts false.
	/// </summary>
	private float systemIdlePeriod = 0.0f;
	private bool isNotIdle = false;
	private Vector3 animButtonGradeSwipePosInit;

	public Color[] backgroundGradeColor1;
	public Color[] backgroundGradeColor2;

	public GameObject panelWait;

	public GameObject panelSignUp;
	public SignUpForm submissionFormSignUp;
	public float panelSignUpScaleIncrement = 2.0f;
	public float panelSignUpScaleDecrement = 2.0f;
	float panelSignUpScale = 0.0f;
	public TweenScale[] panelSignUpCheckbox;
	public static bool displaySignUpPanel = false;
	public UIInput labelSignUpName;
	public UIInput labelSignUpEmail;
	public UIInput labelSignUpPassword1;
	public UIInput labelSignUpPassword2;
	public TweenPosition panelSignUpWindowTween;
	int panelSignUpWindowTweenInput = 0; //0 standing, 1 raised
	public UI2DSprite spriteScreenBlind;
	public GameObject objectSignUpButton;
	public GameObject[] objectsDisableOnSignUp;

	public TweenScale panelSignUpZapID;
	public UILabel panelSignUpZapIDLabel;

	public GameObject panelSignedUpThankYou;
	public TweenScale panelSignedUpThankYouTweenScale;
	public TweenAlpha panelSignedUpThankYouTweenAlpha;

	public GameObject panelSubscribedThankYou;
	public UILabel panelSubscribedThankYouLabelBody2;
	public string panelSubscribedThankYouLabelBody2NoAccountMessage = "Sign up now to track your progress!";

	public GameObject panelSignUpCloseConfirm;
	public bool displaySignUpCloseConfirmPanel = false;
	float panelSignUpCloseConfirmScale = 0.0f;
	public float panelSignUpCloseConfirmScaleAdjustRate = 4.0f;

	public GameObject panelIntroduction;

	[Header("Table of Contents Stuff")]
	public GameObject panelTableOfContents;
	public GameObject panelTableOfContentsButton;
	public UIScrollView panelTableOfContentsScrollView;
	public bool displayTableOfContents = false;
	public Vector3 panelTableOfContentsHidePosition;
	public float panelTableOfContentsLerpRate = 12.0f;
	List<string> listTableOfContentsShortcut = new List<string>();
	public int[] panelTableOfContentsPageQuantity;
	public UIPanel panelTableOfContentsTopicDetails;
	public UILabel labelTableOfContentsTopicDetailsHeader;
	public UILabel labelTableOfContentsTopicDetailsBody;
	public TableOfContents_TopicChangeOnTap prefabTopicDetailItem;
	public Transform parentTopicDetailItem;
	public UIScrollView scrollViewTopicDetailItem;
	private float panelTableOfContentsTopicDetailsScale;
	private bool panelTableOfContentsTopicDetailsDisplay = false;
	public float panelTableOfContentsPageWidth = 800.0f;
	public float panelTableOfContentsPageSwitchThreshold = 20.0f;
	private bool panelTableOfContentsIsDragging = false;
	private bool panelTableOfContentsIsSwitchingPage = false;
	private int panelTableOfContentsCurrentPage = 0;
	private int panelTableOfContentsCurrentPageDelta = 0;
	private int panelTableOfContentsType = 0; //0 for gameplay help, 1 for basic rules, 2 for buttons
	public GameObject[] objectTableOfContentsTypeCurrentIndicator;
	private List<TableOfContents_TopicChangeOnTap> listTopicDetailItem = new List<TableOfContents_TopicChangeOnTap>();
	/// <summary>
	/// Starting local position of the topic detail scroll view: 15 units left and 140 down.
	/// </summary>
	private Vector3 scrollViewTopicDetailItemInitPos = new Vector3(-15, -140, 0);
	/// <summary>
	/// Vector3.down times 100 gives (0, -100, 0), a step of 100 units straight down.
	/// </summary>
	public Vector3 topicDetailItemOtherPos = Vector3.down * 100.0f;
	/// <summary>
	/// Replacement text for the topic details body when a description is empty.
	/// </summary>
	public string labelTableOfContentsTopicDetailsBodyEmptyDescReplace = "No description available.";

	public GameObject panelUserFeatures;
	public GameObject[] windowUserFeatures;
	bool displayUserFeatures = false;
	string stringSelectedGrade = string.Empty;
	public UIPanel scrollViewPremiumUpgrade;
	public TweenScale[] tweenerUserFeaturesSubscription;
	public float panelUserFeaturesScaleChangeRate = 8.0f;
	float panelUserFeaturesCurrentScale = 0.0f;
	public PurchaseSubscription objectPurchaseSubscription;
	public UILabel labelButtonUpgradePremium;
	public UILabel labelTextPriceUpgradePremium;
	public GameObject[] objectUpgradeToPremium;
	public GameObject panelUserTermsAndPricingInfo;
	public IndividualWindow individualWindowFirst;
	public IndividualWindow[] listIndividualWindowUserFeatures;

	//Purchase Grade Tray
	public PurchaseGradeButton[] arrayGradeButton;
	public UILabel labelPurchaseGradeInfoHeader;
	public UILabel labelPurchaseGradeInfoBody;
	public UILabel labelPurchaseGradeInfoPrice;
	[TextArea()]
	public string[] stringPurchaseGradeInfoBody;
	public string[] stringPurchaseGradeInfoPrice;

	//Upgrade Account Tray
	public UIInput inputParentLoginEmail;
	public UIInput inputParentLoginPassword;
	public GameObject objectGradeListClose;
	public GameObject objectGradeListCancelKeySwap;
	public UILabel labelInfoSwapHeader;
	public UILabel labelInfoSwapConfirmBody;
	private string stringGradeKeySwap1 = string.Empty;
	private string stringGradeKeySwap2 = string.Empty;

	//Window displayed on purchase success/fail
	public IndividualWindow individualWindowOnPurchaseCompleteSuccess;
	public IndividualWindow individualWindowOnPurchaseCompleteFailure;
	public UILabel labelOnPurchaseCompleteFailure;

	//Window displayed on subscription POST success/fail
	public IndividualWindow individualWindowOnSubscriptionPostSuccess;
	public IndividualWindow individualWindowOnSubscriptionPostFailure;
	public UILabel labelOnSubscriptionPostFailure;

	//Window displayed on parent login success/fail
	public IndividualWindow individualWindowOnParentLogin;
	public IndividualWindow individualWindowOnParentLoginSuccess;
	public IndividualWindow individualWindowOnParentLoginFailure;
	public UILabel labelOnParentLoginFailure;
	private bool boolParentLoginSuccess;

	//Window displayed on subscription swap confirm/success/fail
	public IndividualWindow individualWindowOnSubscriptionSwapConfirm;
	public IndividualWindow individualWindowOnSubscriptionSwapSuccess;
	public IndividualWindow individualWindowOnSubscriptionSwapFailure;


	public GameObject panelUpgradeInfo;
	bool displayUpgradeInfo = false;
	public float panelUpgradeInfoScaleChangeRate = 8.0f;
	float panelUpgradeInfoCurrentScale = 0.0f;

	public GameObject panelRateGame;
	bool displayRateGame = false;
	public float panelRateGameScaleChangeRate = 8.0f;
	float panelRateGameCurrentScale = 0.0f;
	public UILabel labelRateGameTitle;
	public UILabel labelRateGameContent;
	public UILabel labelRateGameButtonRateNow;
	public UI2DSprite[] spriteRateGameBody;

	public GameObject panelRewardIntro;
	bool displayRewardIntro = false;
	public float panelRewardIntroScaleChangeRate = 8.0f;
	float panelRewardIntroCurrentScale = 0.0f;

	public GameObject[] objectButtonSpaceshipHighlight;

	public _QuizControl.JsonQuiz sQuizInfo;
	public GameObject[] objectQuizButtonUnplayed;
	public UILabel[] labelQuizButtonUnplayedQuantity;

	string currentQuizID = string.Empty;

	public string sceneNameButtonQuiz = "QuizMenu";
	public string JSONQuizListInfoURL = "multi-player-quiz/player";
	public string JSONQuizGuestListInfoURL = "multi-player-quiz/guest/history";
	public string JSONQuizNotificationURLPrefix = "multi-player-quiz/player/";
	public string JSONQuizNotificationURLSuffix = "/reward";
	public string JSONQuizNotificationClaimURLSuffix = "/claim";

	private static QuizNotification sQuizNotification;

	public TweenScale tweenScaleQuizNotification;
	public UILabel labelQuizNotificationHeader;
	public UILabel labelQuizNotificationUserRank;
	public UILabel labelQuizNotificationMathlingSpeech;
	public UILabel labelQuizNotificationRewardValue;
	public UILabel labelQuizNotificationNoReward;
	public int intQuizCoinReward = 0;
	public string stringQuizNotificationStatusClaimableReward = "Can claim reward";
	public GameObject groupQuizNotificationParticle;
	public ParticleSystem particleQuizRewardGain;
	public int quizRewardGainIncreaseDelay = 20;
	public int quizRewardGainIncreaseDuration = 100;
	public TweenScale tweenScaleSpriteCoin;
	private List<ParticleSystem> listQuizNotificationParticle = new List<ParticleSystem>();

	public string stringSceneNamePreTest = "PreTest";
	public IndividualWindow panelPreTest;
	public IndividualWindow panelPreTestFinish;
	public static int intPreTestOpened = 0;
	public static bool boolPreTestOpen;

	public string stringSceneNamePostTest = "PostTest";
	public IndividualWindow panelPostTest;
	public IndividualWindow panelPostTestFinish;
	public static int intPostTestOpened = 0;
	public static bool boolPostTestOpen;

	public IndividualWindow panelClassCode;
	public UIInput inputClassCode;
	public GameObject objectClassCodeInvalid;

	public UIPanel panelGameExit;

	public string[] sceneNameButtonPlay;
	public string sceneNameButtonBack = string.Empty;
	public string sceneNameButtonMultiplayer = "ZapZapMulti_MainMenu";

	public PlanetListing[] planetList;

	public string localContentPrefix;
	public string[] localContent;

	public GameObject[] groupObjectExclusiveMobile;
	public GameObject[] groupObjectExclusivePC;
	public GameObject[] listObjectUserFreeEnable;
	public GameObject[] listObjectUserFreeDisable;
	public GameObject[] listObjectUserFreeGradeEnable;
	public GameObject[] listObjectUserFreeGradeDisable;

	public GameObject objectGroupPlanetSelection;

	public GameObject[] listObjectUserAllGradeSubEnable;
	public GameObject[] listObjectUserAllGradeSubDisable;

	public GameObject[] listObjectEnableOnLoadUsermap;
	public UITweener[] listTweenerPlayOnLoadUsermap;
	public float floatTweenerPlayOnLoadUsermapDelay = 5.0f;

	public IndividualWindow panelLanguageSelection;

	public AudioSource audioSourceBGM;
	public AudioSource audioSourceSFX;
	public AudioClip clipSwitchSubsystem;
	public AudioClip clipShowSignUpPanel;
	public AudioClip clipError;
	public AudioClip clipIntroductionPanel;
	public AudioClip clipExplosionStarGet;
	public AudioClip clipTappedInputField;
	public AudioClip clipTappedCheckbox;

	public SystemMenuButtonTray mSystemMenuButtonTray;
	public GameObject objectButtonTrayPurchaseGrade;
	public TransitiionFromSystemMenuToHub transitionHub;
	public GameObject[] listObjectsThemeGeneral;
	public GameObject notificationGreetingChristmas;
	public GameObject[] listObjectsThemeChristmas;
	public IndividualWindow windowMessage;
	public UILabel labelWindowMessageHeader;
	public UILabel labelWindowMessageBody;
	public WorldPercentilePopUpPage worldPercentilePopUpPageRef;
	public zzm_IAP zzmiap;
	public GameObject loadingPage;
	public GameObject hubLoadingObject;
	public UITweener hubLoading;

	string xGameCode;

	private string getUserMapURL;
	private int getUserMapCount;
	private bool isTimeOut;

	public SignUpForm signUpFormRef;
	public LogInForm logInFormRef;
	public GameObject panelButtonTraySignUpButtonObject;
	public GameObject panelButtonTrayLogInButtonObject;
	public string uniformResourceLocatorButtonSubscriptionPurchase = "https://www.learning-portal.example/user/signin";

	private bool isProccessingToPurchaseSubscription;
	private bool isDownloadingChineseFont;
	private int tempUserTotalStar;

	#region Button-Related Method(s)
	//=======================================================================================

	#region Subsystem Moving
	public void Subsystem_MoveLeft()
	{
		// Shows the entry to the left; the coroutine lowers subsystemInt and moves the panel
		// content right. The call does nothing if a slide is already running.
		StartCoroutine(Subsystem_MoveAnim(true));
	}

	/// <summary>
	/// Shows the entry to the right; the mirror of Subsystem_MoveLeft, with the opposite offset and
	/// index step.
	/// </summary>
	public void Subsystem_MoveRight()
	{
		StartCoroutine(Subsystem_MoveAnim(false));
	}

	/// <summary>
	/// Runs one carousel slide across several frames. It works only when no slide is running and
	/// subsystemInt is a valid index, so with an empty list it does nothing. Steps: lock with
	/// isAnimating, show the neighbours' own labels, step the index, refresh the arrows, lerp the
	/// panel, swap the fixed side labels in, and unlock.
	/// </summary>
	IEnumerator Subsystem_MoveAnim(bool isMovingLeft)
	{
		if (!isAnimating && subsystemInt >= 0 && subsystemInt < list_CurrentSubsystem.Count)
		{
			isAnimating = true;
			float t = 0;

			// Called before the index changes, so it works on the neighbours of the entry being
			// left. Their own labels ride along with the sliding content while the fixed side
			// labels are hidden.
			SetUpSubsystemLabelsOnTweenStart();

			float offset;

			if (isMovingLeft)
			{
				// For example, a left move from index 2 sets offset 1200 and index 1. The clip
				// offset x goes from its start to 1200 less, and the panel's local x goes to 1200
				// more.
				offset = 1200;

				// The index is clamped at 0, so a left move from the first entry leaves
				// subsystemInt unchanged.
				if (subsystemInt > 0)
					subsystemInt--;
			}
			else
			{
				offset = -1200;

				// The index is clamped at Count-1, so a right move from the last entry leaves
				// subsystemInt unchanged.
				if (subsystemInt < list_CurrentSubsystem.Count - 1)
					subsystemInt++;
			}

			// The panel transform and its clipOffset move by the same amount in opposite
			// directions. The content slides across the screen while the clipped window stays in
			// place, which is how a clipped NGUI panel is scrolled. The end clip y is set to 0 and
			// the end z position is set to 0.
			Vector2 startOffset = systemBoxScrollViewPanel.clipOffset;
			Vector2 endOffset = new Vector2(systemBoxScrollViewPanel.clipOffset.x - offset, 0);
				
			Vector3 startPos = systemBoxScrollViewPanel.transform.localPosition;
			Vector3 endPos = new Vector3(systemBoxScrollViewPanel.transform.localPosition.x + offset, systemBoxScrollViewPanel.transform.localPosition.y, 0);

			// The arrows are updated right after the index changes, so they already match the new
			// position while the slide plays.
			SetUpSubsystemMoveButtons();

			// Time.deltaTime is added each frame until it reaches animDur. If animDur is zero or
			// less, the loop never runs and the panel does not move, but the index and labels
			// still update.
			while (t < animDur)
			{
				t += Time.deltaTime;
				// On the last frame t/animDur can go past 1, for example 0.31/0.3. Vector2.Lerp
				// and Vector3.Lerp clamp their factor to 1, so the panel ends exactly at endOffset
				// and endPos.
				systemBoxScrollViewPanel.clipOffset = Vector2.Lerp(startOffset, endOffset, t / animDur);
				systemBoxScrollViewPanel.transform.localPosition = Vector3.Lerp(startPos, endPos, t / animDur);
				yield return null;
			}
			// After the slide, the fixed side labels take the names of the new neighbours, and
			// those entries' own labels are hidden again.
			SetUpTurnOnSubsystemLabelsOnTweenEnd();

			// Unlocks the carousel so the next left or right press can start a slide.
			isAnimating = false;
		}
	}

	/// <summary>
	/// Turns both arrows on and then hides whichever would step past an end. With Count 3 and index
	/// 2, only the left arrow shows. With a single entry, both are hidden.
	/// </summary>
	void SetUpSubsystemMoveButtons()
	{
		Debug.Log("Current Subsystem List Count: " + list_CurrentSubsystem.Count);

		button_Left.SetActive(true);
		button_Right.SetActive(true);
		// At the first entry there is nothing to the left, so the left arrow is hidden.
		if (subsystemInt <= 0)
		{
			button_Left.SetActive(false);
		}
		// Count-1 is the last valid index. With an empty list this is -1, so any non-negative
		// subsystemInt hides the right arrow.
		if (subsystemInt >= list_CurrentSubsystem.Count - 1)
		{
			button_Right.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the fixed side labels and shows the name labels on the boxes next to the current
	/// entry. Each neighbour is checked against the list bounds, so the first and last entries turn
	/// on only one side.
	/// </summary>
	void SetUpSubsystemLabelsOnTweenStart()
	{
		label_Left.gameObject.SetActive(false);
		label_Right.gameObject.SetActive(false);
		// The bounds checks keep the index into list_CurrentSubsystem within range at both ends.
		if (subsystemInt > 0)
		{
			list_CurrentSubsystem[subsystemInt - 1].labelSystemName.gameObject.SetActive(true);
		}
		if(subsystemInt < list_CurrentSubsystem.Count - 1)
		{
			list_CurrentSubsystem[subsystemInt + 1].labelSystemName.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Copies each existing neighbour's name onto the matching fixed side label, shows that label
	/// and hides the neighbour's own label. A side with no neighbour keeps its fixed label hidden
	/// from the start of the slide.
	/// </summary>
	void SetUpTurnOnSubsystemLabelsOnTweenEnd()
	{
		if(subsystemInt > 0)
		{
			label_Left.gameObject.SetActive(true);
			label_Left.text = list_CurrentSubsystem[subsystemInt - 1].labelSystemName.text;
			list_CurrentSubsystem[subsystemInt - 1].labelSystemName.gameObject.SetActive(false);
		}
		if (subsystemInt < list_CurrentSubsystem.Count - 1)
		{
			label_Right.gameObject.SetActive(true);
			label_Right.text = list_CurrentSubsystem[subsystemInt + 1].labelSystemName.text;
			list_CurrentSubsystem[subsystemInt + 1].labelSystemName.gameObject.SetActive(false);
		}
	}
		#endregion
	//=======================================================================================
	#endregion
}
