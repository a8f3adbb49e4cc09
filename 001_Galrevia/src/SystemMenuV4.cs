/*
 * Runs the galaxy hub scene, where the player flies a ship among planets, opens record, jigsaw and
 * settings windows, and lands on a planet to load its scene. Start restores gender, ship type and
 * last position from the saved data, then either plays the intro cutscene or calls
 * GivePlayerControl; when every ending flag is set, it jumps to the ending scene and skips the
 * rest. FixedUpdate does the flight, planet proximity selection, the camera-follow lerp and the
 * minimap each physics step, while Update wraps the jigsaw page and routes Escape to the topmost
 * window. CheckIfWindowIsOpen is the shared gate: most open actions and thrusting refuse to run
 * while any window or the full map is showing. Saves go through GameSystemDataManagement_Data.data
 * followed by GameSystemDataManagement.Save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SystemMenuV4 : MonoBehaviour
{
    [Header("Main")]
    public UIRoot uiRootReference;
    /// <summary>
    /// Set to the live instance in Start so other scripts can reach it without a scene lookup; it
    /// is assigned there and nowhere else.
    /// </summary>
    public static SystemMenuV4 mManager;
    public GameObject[] listObjectEnableOnStart;
    public enum CameraFollow
    {
        None = 0,
        PlayerShip,
        SelectedPlanet,
    }
    /// <summary>
    /// Length in seconds of the intro loop in PlayIntroCutscene; skipping drives the timer eight
    /// times faster rather than ending it at once.
    /// </summary>
    public float floatIntroCutsceneDuration = 30.0f;
    public Camera cameraWorld;
    public Camera cameraUI;
    /// <summary>
    /// Read in FixedUpdate to decide what the navigation group recentres on; GivePlayerControl and
    /// GoToEndingScene switch it to PlayerShip.
    /// </summary>
    public CameraFollow mCameraFollow = CameraFollow.None;
    /// <summary>
    /// Fraction of the remaining gap per second closed by the camera-follow lerp; with 4 and a 0.02
    /// s fixed step, each step covers 8% of the distance left.
    /// </summary>
    public float objectGroupNavigationPosLerpRate = 4.0f;
    public GameObject objectPanelIntroCutscene;
    public enum Gender
    {
        None = 0,
        Male,
        Female,
    }
    /// <summary>
    /// Static so it survives a scene load; Start consumes it by resetting it to false before the
    /// cutscene, so reloading this scene does not replay the intro.
    /// </summary>
    public static bool showIntroCutscenes = false;
    /// <summary>
    /// Default of (0, -2500, 0) is replaced in Start by the saved position, and
    /// cEnterSelectedPlanet writes the landing approach point into it.
    /// </summary>
    public static Vector3 playerShipLastPosition = Vector3.down * 2500.0f;
    public static string stringPlayerName = string.Empty;
    public static Gender playerGender = Gender.None;
    public static int playerShipType = 0;
    public GameObject[] objectMaleOnly, objectFemaleOnly;
    public GameObject objectIntroScreenCoverFadeFromWhite;
    public AudioSource audioMusic;
    public GameObject objectGroupNavigation;
    public GameObject objectPlayerShip;
    public GameObject objectPlayerShipHighlight;
    public GameObject[] objectPlayerShipType;
    public float speedThrustAcceleration = 100.0f;
    public float speedThrustMaximum = 100.0f;
    public ParticleSystem[] particleShipThrusters;
    /// <summary>
    /// Nothing shown sets this true; while false, the coasting branch of FixedUpdate is free to
    /// stop the thruster particles.
    /// </summary>
    bool forcePlayParticleShipThrusters = false;
    public AudioSource audioSourceThrusters;
    /// <summary>
    /// Current forward speed, raised by speedThrustAcceleration per second while thrusting and
    /// lowered by the same rate otherwise, kept within 0 and speedThrustMaximum.
    /// </summary>
    float speedThrustCurrent = 0.0f;
    /// <summary>
    /// Half-extents of the flight area: FixedUpdate starts a pushback once the ship's x leaves
    /// -10000..10000 or its y leaves -8000..8000 with these defaults.
    /// </summary>
    public Vector2 shipBoundaryBox = new Vector2(10000.0f, 8000.0f);
    public UI2DSprite spriteBoundaryN, spriteBoundaryS, spriteBoundaryW, spriteBoundaryE;
    public ParticleSystem shipBoundaryPushbackParticle;
    public float shipBoundaryPushbackForce = 2.0f;
    public float shipBoundaryPushbackDuration = 1.0f;
    public ImpactWave shipBoundaryPushbackImpactWave;
    /// <summary>
    /// Extra distance beyond the box edge where the four boundary sprites are placed, and added
    /// into their computed lengths in Start.
    /// </summary>
    public float floatBoundaryPositionOffset = 128.0f;
    /// <summary>
    /// Ship-to-planet distance below which FixedUpdate selects a planet, and above which the
    /// selection is dropped again.
    /// </summary>
    public float shipToPlanetSelectRadius = 400.0f;
    public UIPanel panelShipLandParticle;
    public ParticleSystem particleSystemSpark;
    public TweenScale tweenerPlanetInfo;
    public float shipRotationLerpRate = 8.0f;
    public GameObject objectPlanetInfoPointer;
    /// <summary>
    /// Captured in Start so the pointer can be shifted horizontally from its authored spot instead
    /// of drifting from wherever it was last frame.
    /// </summary>
    Vector3 objectPlanetInfoPointerPosInit = Vector3.zero;
    public UILabel labelPlanetInfoHeader, labelPlanetInfoBody;
    public GameObject objectButtonEnterPlanet;
    public string stringPlanetInfoHeaderLock = "LOCKED", stringPlanetInfoBodyLock = "You cannot enter this planet now. Please come back later.";
    /// <summary>
    /// Added to the planet position when the view recentres on a selected or entered planet, so the
    /// planet sits off the screen centre.
    /// </summary>
    public Vector3 planetSelectedViewOffset = Vector3.up * 150.0f;
    /// <summary>
    /// First landing waypoint, reached before the land sound; it is also what gets saved as the
    /// ship's last position on entry.
    /// </summary>
    public Vector3 positionShipLandPlanetOffset1 = Vector3.up * 300.0f;
    public float floatShipLandPlanetLerpRate1 = 8.0f;
    public Vector3 positionShipLandPlanetOffset2 = Vector3.up * 50.0f;
    public float floatShipLandPlanetLerpRate2 = 4.0f;
    public Vector3 panelShipLandParticlePosOffset = Vector3.down * 100.0f;
    public float delayBeforeDisplayingPlanetInfo = 1.0f;
    public GameObject[] objectBackgroundParallax;
    /// <summary>
    /// Paired index by index with objectBackgroundParallax; a layer with no matching multiplier is
    /// left unmoved.
    /// </summary>
    public float[] floatBackgroundParallaxPositionMultiplier = new float[] { 0.08f };

    [Header("Player Records")]
    public GameObject objectPanelPlayerRecords;
    public GameObject[] objectPanelPlayerRecordsTab;
    public UILabel labelPlayerRecordsStars, labelPlayerRecordsJigsawPieces;
    public GameObject objectPlayerGenderMale, objectPlayerGenderFemale;
    public SystemMenuV4_CategoryRecord[] listPlayerRecordsCategory1;
    public UILabel labelPlayerRecordsCategory1Stars, labelPlayerRecordsCategory1JigsawPieces;
    public SystemMenuV4_CategoryRecord[] listPlayerRecordsCategory2;
    public UILabel labelPlayerRecordsCategory2Stars, labelPlayerRecordsCategory2JigsawPieces;
    public SystemMenuV4_CategoryRecord[] listPlayerRecordsCategory3;
    public UILabel labelPlayerRecordsCategory3Stars, labelPlayerRecordsCategory3JigsawPieces;

    [Header("Player Records : Ship Change")]
    public UILabel labelPlayerShipName;
    public string[] stringPlayerShipName = new string[] { "Default" };
    public UI2DSprite[] objectPanelPlayerRecordsShipType;
    public Sprite[] spritePlayerShipList;
    public UIPanel panelScrollViewPlayerShip = null;
    public UIPanel panelScrollViewPlayerShipLock = null;
    public GameObject[] objectPlayerShipUseButton;

    [Header("Player Records : Category Progress")]
    public GameObject objectPanelPlayerRecordsCategoryProgressDisplay;
    /// <summary>
    /// Remembers the record whose progress window is open, filled by
    /// PanelRecordsOpenCategoryProgress.
    /// </summary>
    SystemMenuV4_CategoryRecord objectPanelPlayerRecordsCurrentCategory;
    public UI2DSprite spriteCurrentCategory;
    public UILabel labelCurrentCategoryName, labelCurrentCategoryDescription;
    public UIWidget[] widgetCurrentCategoryStars;
    public UILabel labelCurrentCategoryClearTime;
    public UILabel labelSkillRatingPercentage;
    public UI2DSprite spriteStarBar;
    public UI2DSprite spriteSkillRating;
    public AdaptiveLearningResultProgressGraph graphPlayerRecordsCategory;

    [Header("Minimap")]
    public Camera cameraRadar;
    public Camera cameraMain;
    public GameObject objectRadarPlayerShipSprite;

    [Header("Misc.")]
    public float delayBeforeSceneLoad = 2.0f;
    public string stringNextScene = "nextscenehere";
    public string stringSceneNameTitle = "TitleMenu";
    public TweenScale tweenerNextSceneTransition;
    public UIPanel panelCollisionBlocker;

    [Header("Player Interface")]
    public UIPanel groupPlayerInterface;
    public float floatPlayerInterfaceRevealDuration = 1.0f;
    /// <summary>
    /// Latches on the first thrust so the interface fade and the first-move tracking event happen
    /// only once per scene.
    /// </summary>
    bool isPlayerInterfaceVisible = false;

    [Header("Galaxy Map")]
    public GameObject objectGalaxyMap;
    public GameObject objectMapIconPlayerShip;
    public GameObject[] objectMapIconPlayerShipType;
    public GameObject prefabMapIconPlanet;
    public float multiplierMapIconPosition = 0.1f;
    public float multiplierMapIconSize = 0.2f;

    [Header("Puzzle Jigsaw Pieces")]
    public UIPanel panelJigsawPuzzlePieces;
    public UIPanel panelJigsawPuzzlePiecesScrollView;
    public int intJigsawPuzzlePiecesPagesMaximum = 5;
    public float floatJigsawPuzzlePiecesScrollViewPerObjectPositionHori = 1000.0f;
    public float floatJigsawPuzzlePiecesScrollViewLerpRate = 16.0f;
    public float floatJigsawPuzzlePiecesZoomSize = 0.6f;
    /// <summary>
    /// Holds the direction of the next zoom: false means the next tap zooms in, true means it zooms
    /// back out.
    /// </summary>
    bool tappedScreenDisplayJigsaw = false;
    public GameObject objectJigsawPuzzleButtonBack;
    public UI2DSprite[] spriteJigsawPuzzlePiecesList;
    public UILabel labelJigzawPuzzleName;

    [Header("Settings")]
    public UIPanel panelSettings;
    public UIPanel panelSettingsNameChange;
    public UIInput inputSettingsNameChange;
    public UITweener tweenerWindowNameChangeConfirm;
    public UITweener tweenerWindowExitConfirm;
    public UITweener tweenerWindowResetConfirm;
    public GameObject objectWindowResetParentGate;
    public UITweener[] tweenerWindowResetParentGateParentSpriteNormal;
    public UITweener[] tweenerWindowResetParentGateIncorrectInputMessage;
    public UILabel labelWindowParentGateMessage;
    public UIInput inputWindowParentGateAnswer;
    /// <summary>
    /// Public so it is visible in the inspector; ParentGateCheckSwipe first stores the shown factor
    /// here and then replaces it with the product it expects.
    /// </summary>
    public int intWindowParentGateAnswer = 0;
    /// <summary>
    /// Set by SubmitParentGateAnswer and consumed by the parent gate loop, which clears it after
    /// checking each answer.
    /// </summary>
    bool boolWindowParentGateAnswerSubmit = false;
    public UITweener tweenerNotificationWindow;
    public UILabel labelNotificationWindow; 
    public UITweener tweenerPanelCongratulations;
    public GameObject[] objectCongratulationsCharacter;
    public UILabel[] labelPlayerName;

    public string endingSceneName = "FinalEndingScene";
    public string creditsSceneName = "CreditScene";

    [Header("Debug")]
    public GameObject[] objectDebug;
    public UIPanel panelDebugMenu;
    public bool forceWatchEndingScene = false;

    [Header("Audio")]
    public AudioClip clipButtonAdvance;
    public AudioClip clipButtonBack;
    public AudioClip clipBoundaryPushback;
    public AudioClip clipShipLand;
    AudioSource aSrc;

    /// <summary>
    /// Starts true so FixedUpdate neither plays nor stops thruster particles during the intro;
    /// GivePlayerControl and DisableShipThruster clear it.
    /// </summary>
    bool doNotUpdateParticle = true;
    bool skipCutscene = false;
    bool allowPlayerControl = false;
    /// <summary>
    /// Set on the first thrust; until then the minimap camera stays hidden and the map toggle does
    /// nothing.
    /// </summary>
    bool tappedShip = false;
    /// <summary>
    /// Filled once in Start from the scene's planet components; planets found later are not part of
    /// proximity selection or the galaxy map.
    /// </summary>
    SystemMenuV4_PlanetInfo[] listPlanetSelectable;
    SystemMenuV4_PlanetInfo planetCurrentSelected = null;
    bool displayMap = false;

    bool shipMove = false;
    bool enteringPlanet = false;
    /// <summary>
    /// Read once in Start and used as the unlock count for ship types and jigsaw pieces for the
    /// rest of the scene.
    /// </summary>
    int totalGamesPassed = 0;
    public void ToggleMapDisplay()
    {
        // The map refuses to open before a gender is chosen, while records are open, before the
        // minimap has appeared, or before the first thrust.
        if (playerGender == Gender.None)
        {
            Debug.Log("Cannot open map. Gender is \"None\".");
            return;
        }
        if (objectPanelPlayerRecords.activeSelf)
        {
            Debug.Log("Cannot open map. Player records panel is open.");
            return;
        }
        if (displayMap == false && cameraMain.gameObject.activeSelf == false)
        {
            Debug.Log("Cannot open map. Either it is already open or minimap is not visible.");
            return;
        }
        if (tappedShip == false)
        {
            return;
        }
        // Opening needs no other window open; for closing, displayMap itself makes
        // CheckIfWindowIsOpen return true, so the second branch always closes a map that is
        // showing.
        if (displayMap == false && CheckIfWindowIsOpen() == false)
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "OpenedFullMap", DateTimeHelper.GetCurrentStandardDateTimeInString());
            displayMap = !displayMap;
        }
        else if (displayMap == true && CheckIfWindowIsOpen() == true)
        {
            displayMap = !displayMap;
        }
    }

    public void EnableShipThruster()
    {
        // Thrust cannot start while a window or the map is open; the tap still counts as not
        // having moved the ship.
        if (CheckIfWindowIsOpen())
        {
            return;
        }
        shipMove = true;
        tappedShip = true;

        if (isPlayerInterfaceVisible == false)
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "TappedScreenToMoveShipFirstTime", DateTimeHelper.GetCurrentStandardDateTimeInString());
            isPlayerInterfaceVisible = true;
            objectPlayerShipHighlight.SetActive(false);
            StartCoroutine("ShowPlayerInterface");
        }
    }

    public void DisableShipThruster()
    {
        shipMove = false;

        // Particles are stopped at once here, and clearing doNotUpdateParticle hands further play
        // and stop decisions back to FixedUpdate.
        foreach (ParticleSystem x in particleShipThrusters)
        {
            x.Stop();
        }
        doNotUpdateParticle = false;
    }

    IEnumerator ShowPlayerInterface()
    {
        // The first frame is skipped, then alpha climbs by deltaTime over the reveal duration;
        // with a duration of 1 s and 60 fps it rises by about 0.017 a frame and is set to exactly
        // 1 at the end.
        yield return null;
        float i = 0.0f;
        while (i < 1.0f)
        {
            groupPlayerInterface.alpha = i;
            yield return null;
            i += Time.deltaTime / floatPlayerInterfaceRevealDuration;
        }
        groupPlayerInterface.alpha = 1.0f;
        yield break;
    }



    IEnumerator ShipPushback()
    {
        // Everything up to the first yield runs inside the StartCoroutine call, so
        // allowPlayerControl is already false when FixedUpdate returns and the same step cannot
        // start a second pushback.
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "HitFlightBoundary", DateTimeHelper.GetCurrentStandardDateTimeInString());
        speedThrustCurrent = 0.0f;
        allowPlayerControl = false;
        Vector3 impactDir = objectPlayerShip.transform.up.normalized;
        Vector2 impactDir2D = new Vector2(impactDir.x, impactDir.y);
        // Maps the ship's facing onto a point near the middle of the effect's normalised space;
        // facing straight up gives (0.5, 0.7), facing left gives (0.3, 0.5).
        shipBoundaryPushbackImpactWave.setImpactPos(impactDir2D * 0.2f + Vector2.one * 0.5f);
        PlaySound(clipBoundaryPushback, 1.0f);

        spriteBoundaryN.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteBoundaryN.GetComponent<TweenAlpha>().PlayForward();
        spriteBoundaryS.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteBoundaryS.GetComponent<TweenAlpha>().PlayForward();
        spriteBoundaryW.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteBoundaryW.GetComponent<TweenAlpha>().PlayForward();
        spriteBoundaryE.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteBoundaryE.GetComponent<TweenAlpha>().PlayForward();

        yield return null;
        // Target is a half turn from the heading at impact, taken once so the lerp keeps aiming at
        // a fixed rotation.
        Quaternion uTurn = objectPlayerShip.transform.rotation * Quaternion.Euler(0.0f, 0.0f, 180.0f);
        // The push factor decays from 1 to 0 over shipBoundaryPushbackDuration seconds, so the
        // ship drifts along its turning nose with shrinking speed while swinging round.
        float i = 1.0f;
        while (i > 0.0f)
        {
            objectPlayerShip.transform.localPosition += objectPlayerShip.transform.up * speedThrustMaximum * Time.fixedDeltaTime * i * shipBoundaryPushbackForce;
            objectPlayerShip.transform.rotation = Quaternion.Lerp(objectPlayerShip.transform.rotation, uTurn, Time.deltaTime * shipRotationLerpRate * 2.0f);
            yield return null;
            i -= Time.deltaTime / shipBoundaryPushbackDuration;
        }

        Vector3 sPos = objectPlayerShip.transform.localPosition;
        // Pulls the ship 10 units inside the box so the next boundary check does not fire again; a
        // 10000 by 8000 box clamps x to -9990..9990 and y to -7990..7990.
        sPos.x = Mathf.Clamp(sPos.x, -shipBoundaryBox.x + 10.0f, shipBoundaryBox.x - 10.0f);
        sPos.y = Mathf.Clamp(sPos.y, -shipBoundaryBox.y + 10.0f, shipBoundaryBox.y - 10.0f);
        objectPlayerShip.transform.localPosition = sPos;

        allowPlayerControl = true;
        yield break;
    }



    // Use this for initialization
    void Start()
    {
        // Initialisation order matters: listed objects are enabled first so later lookups can find
        // them, the planets are collected before any UI is hidden, and the saved data is loaded
        // before gender, ship and position are read from it. Null entries in the enable list are
        // skipped.
        foreach (GameObject x in listObjectEnableOnStart)
        {
            if (x == null)
            {
                continue;
            }
            x.SetActive(true);
        }

        mManager = this;
        aSrc = GetComponent<AudioSource>();

        // FindObjectsOfType returns only active objects, so planets must already be active when
        // this runs.
        listPlanetSelectable = FindObjectsOfType<SystemMenuV4_PlanetInfo>();
        objectPlanetInfoPointerPosInit = objectPlanetInfoPointer.transform.localPosition;

        totalGamesPassed = AdaptiveLearningManager.GetNumberOfGamesPassed();

        cameraRadar.gameObject.SetActive(true);
        objectGalaxyMap.SetActive(false);

        tweenerPlanetInfo.gameObject.SetActive(false);
        tweenerPlanetInfo.ResetToBeginning();

        tweenerNextSceneTransition.gameObject.SetActive(false);
        tweenerNextSceneTransition.ResetToBeginning();

        // The minimap camera stays off at start; FixedUpdate turns it on only once all of its
        // visibility conditions hold.
        cameraMain.gameObject.SetActive(false);

        objectPanelPlayerRecords.SetActive(false);
        groupPlayerInterface.gameObject.SetActive(true);
        groupPlayerInterface.alpha = 0.0f;

        panelJigsawPuzzlePieces.gameObject.SetActive(false);
        panelScrollViewPlayerShipLock.gameObject.SetActive(false);

        panelSettings.gameObject.SetActive(false);
        panelSettingsNameChange.gameObject.SetActive(false);
        tweenerWindowNameChangeConfirm.gameObject.SetActive(false);
        tweenerWindowNameChangeConfirm.ResetToBeginning();

        panelShipLandParticle.gameObject.SetActive(false);
        objectIntroScreenCoverFadeFromWhite.SetActive(false);
        panelDebugMenu.gameObject.SetActive(false);

        objectPlayerShip.SetActive(false);
        objectPlayerShipHighlight.SetActive(false);

        tweenerWindowExitConfirm.gameObject.SetActive(false);
        tweenerWindowResetConfirm.gameObject.SetActive(false);
        objectWindowResetParentGate.SetActive(false);
        tweenerNotificationWindow.gameObject.SetActive(false);
        tweenerNotificationWindow.ResetToBeginning();
        foreach(UITweener x in tweenerWindowResetParentGateParentSpriteNormal)
        {
            x.gameObject.SetActive(false);
            x.enabled = false;
            x.ResetToBeginning();
        }
        foreach(UITweener x in tweenerWindowResetParentGateIncorrectInputMessage)
        {
            x.gameObject.SetActive(false);
            x.enabled = false;
            x.ResetToBeginning();
        }

        tweenerPanelCongratulations.gameObject.SetActive(false);
        foreach(GameObject x in objectCongratulationsCharacter)
        {
            x.SetActive(false);
        }

        foreach (GameObject x in objectDebug)
        {
            // Debug-only objects follow the build type, so release builds hide them all.
            x.SetActive(Debug.isDebugBuild);
        }

        GameSystemDataManagement.Load();
        // Saved gender is stored as an integer: 1 is male, 2 is female, and any other value
        // becomes None.
        switch (GameSystemDataManagement_Data.data.playerGender)
        {
            default:
                playerGender = Gender.None;
                break;
            case 1:
                playerGender = Gender.Male;
                break;
            case 2:
                playerGender = Gender.Female;
                break;
        }
        stringPlayerName = TitleMenuV4.userName;
        objectPlayerGenderMale.SetActive(playerGender == Gender.Male);
        objectPlayerGenderFemale.SetActive(playerGender == Gender.Female);

        playerShipType = GameSystemDataManagement_Data.data.playerShipType;
        playerShipLastPosition = GameSystemDataManagement_Data.data.playerShipLastPos;

        // All three endings played and the final scene never viewed, or a debug build with
        // forceWatchEndingScene, sends the player to the ending; the ViewedFinalScene key is
        // written first so this branch runs once.
        if ((PlayerPrefs.GetString("NumberRecognition_endingPlayed") == "yes" &&
            PlayerPrefs.GetString("PlusMinus_endingPlayed") == "yes" &&
            PlayerPrefs.GetString("ShapeMeasurement_endingPlayed") == "yes" &&
            !PlayerPrefs.HasKey("ViewedFinalScene")) ||
            (Debug.isDebugBuild && forceWatchEndingScene))
        {
            PlayerPrefs.SetString("ViewedFinalScene", "true");
            PlayerPrefs.Save();

            panelCollisionBlocker.gameObject.SetActive(true);
            // All three congratulation flags are marked as seen so none of those windows appears
            // after returning from the ending.
            GameSystemDataManagement_Data.data.congratulationWindow1 = true;
            GameSystemDataManagement_Data.data.congratulationWindow2 = true;
            GameSystemDataManagement_Data.data.congratulationWindow3 = true;
            GameSystemDataManagement.Save();
            AdaptiveLearningManager.POST_EvraRaUpdateSetting(null);

            StartCoroutine(GoToEndingScene());
            // Returning here skips boundary setup, map icons and GivePlayerControl; the scene is
            // left one frame later by GoToEndingScene.
            return;
        }
        else
        {
            // Because these are chained with else-if, at most one congratulation window opens per
            // Start, checked in the order NumberRecognition, ShapeMeasurement, PlusMinus; the next
            // one appears on a later visit.
            if (PlayerPrefs.GetString("NumberRecognition_endingPlayed") == "yes" &&
            !GameSystemDataManagement_Data.data.congratulationWindow1 &&
            !PlayerPrefs.HasKey("ViewedFinalScene"))
            {
                tweenerPanelCongratulations.gameObject.SetActive(true);
                tweenerPanelCongratulations.ResetToBeginning();
                tweenerPanelCongratulations.PlayForward();
                objectCongratulationsCharacter[1].SetActive(true);
                GameSystemDataManagement_Data.data.congratulationWindow1 = true;
                GameSystemDataManagement.Save();
                AdaptiveLearningManager.POST_EvraRaUpdateSetting(null);
            }
            else if (PlayerPrefs.GetString("ShapeMeasurement_endingPlayed") == "yes" &&
            !GameSystemDataManagement_Data.data.congratulationWindow2 &&
            !PlayerPrefs.HasKey("ViewedFinalScene"))
            {
                tweenerPanelCongratulations.gameObject.SetActive(true);
                tweenerPanelCongratulations.ResetToBeginning();
                tweenerPanelCongratulations.PlayForward();
                // For this window, character slot 2 shows only for female players and slot 3 only
                // for male players.
                objectCongratulationsCharacter[2].SetActive(playerGender == Gender.Female);
                objectCongratulationsCharacter[3].SetActive(playerGender == Gender.Male);
                GameSystemDataManagement_Data.data.congratulationWindow2 = true;
                GameSystemDataManagement.Save();
                AdaptiveLearningManager.POST_EvraRaUpdateSetting(null);
            }
            else if (PlayerPrefs.GetString("PlusMinus_endingPlayed") == "yes" &&
            !GameSystemDataManagement_Data.data.congratulationWindow3 &&
            !PlayerPrefs.HasKey("ViewedFinalScene"))
            {
                tweenerPanelCongratulations.gameObject.SetActive(true);
                tweenerPanelCongratulations.ResetToBeginning();
                tweenerPanelCongratulations.PlayForward();
                objectCongratulationsCharacter[0].SetActive(true);
                GameSystemDataManagement_Data.data.congratulationWindow3 = true;
                GameSystemDataManagement.Save();
                AdaptiveLearningManager.POST_EvraRaUpdateSetting(null);
            }
        }

        // Every sprite renderer found is made fully opaque, so alpha values left from the editor
        // or an earlier fade do not carry over.
        SpriteRenderer[] listSpritesInWorld = GameObject.FindObjectsOfType<SpriteRenderer>();
        foreach (SpriteRenderer x in listSpritesInWorld)
        {
            if (x == null)
            {
                continue;
            }
            x.gameObject.SetActive(true);
            Color xwatts = x.color;
            xwatts.a = 1.0f;
            x.color = xwatts;
        }

        spriteBoundaryN.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteBoundaryS.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteBoundaryW.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteBoundaryE.GetComponent<TweenAlpha>().ResetToBeginning();
        // Each boundary sprite sits just past its edge of the box; with a box of 10000 by 8000 and
        // an offset of 128, north is at y = 8128 and east at x = 10128.
        spriteBoundaryN.transform.localPosition = Vector3.up * (shipBoundaryBox.y + floatBoundaryPositionOffset);
        spriteBoundaryS.transform.localPosition = Vector3.down * (shipBoundaryBox.y + floatBoundaryPositionOffset);
        spriteBoundaryW.transform.localPosition = Vector3.left * (shipBoundaryBox.x + floatBoundaryPositionOffset);
        spriteBoundaryE.transform.localPosition = Vector3.right * (shipBoundaryBox.x + floatBoundaryPositionOffset);
        // North and south span the full width plus half of each side sprite: with W and E each 64
        // wide, ceil(10000 + 128 + 64) * 2 = 20384.
        spriteBoundaryS.width = spriteBoundaryN.width = Mathf.CeilToInt(shipBoundaryBox.x + floatBoundaryPositionOffset + (spriteBoundaryW.width + spriteBoundaryE.width) / 2) * 2;
        // East and west span the full height: ceil(8000 + 128) * 2 = 16256 with the defaults.
        spriteBoundaryE.height = spriteBoundaryW.height = Mathf.CeilToInt(shipBoundaryBox.y + floatBoundaryPositionOffset) * 2;

        // One icon is built per planet on the galaxy map, scaled down by
        // multiplierMapIconPosition, so a planet at (3000, -1500) maps to (300, -150) at 0.1.
        foreach (SystemMenuV4_PlanetInfo x in listPlanetSelectable)
        {
            if (x == null)
            {
                continue;
            }
            GameObject y = GameObject.Instantiate(prefabMapIconPlanet);
            y.transform.SetParent(objectGalaxyMap.transform);
            y.transform.localScale = Vector3.one;
            y.transform.localPosition = x.transform.localPosition * multiplierMapIconPosition;
            y.SetActive(true);
            UI2DSprite ys = y.GetComponent<UI2DSprite>();
            if (ys != null && x.GetComponent<UI2DSprite>() != null)
            {
                ys.sprite2D = x.GetComponent<UI2DSprite>().sprite2D;
                // Icon size follows the planet sprite's texture rectangle; a 512 by 256 sprite at
                // 0.2 becomes 103 by 52 after rounding up.
                ys.width = Mathf.CeilToInt(ys.sprite2D.textureRect.width * multiplierMapIconSize);
                ys.height = Mathf.CeilToInt(ys.sprite2D.textureRect.height * multiplierMapIconSize);
            }
        }


        foreach (ParticleSystem x in particleShipThrusters)
        {
            x.Stop();
        }

        objectPlayerShip.transform.localRotation = Quaternion.Euler(Vector3.zero);
        objectPlayerShip.transform.localPosition = playerShipLastPosition;

        // Once the intro has been seen, the navigation group is snapped to the negated ship
        // position so the ship starts centred instead of being lerped in from the origin.
        if (GameSystemDataManagement_Data.data.seenIntro)
        {
            objectGroupNavigation.transform.localPosition = -playerShipLastPosition;
        }
        if (showIntroCutscenes)
        {
            showIntroCutscenes = false;

            // A missing gender is forced to male in both the static field and the saved value,
            // since the cutscene picks its gender objects from the saved integer.
            if (playerGender == Gender.None)
            {
                Debug.LogWarning("WARNING: Detected that a gender was not selected before. Defaulting to male.");
                playerGender = Gender.Male;
                GameSystemDataManagement_Data.data.playerGender = 1;
            }
            StartCoroutine("PlayIntroCutscene");
        }
        else
        {
            GivePlayerControl();
        }
    }
    IEnumerator GoToEndingScene()
    {
        // The ship is shown and placed so the single frame before the load is not empty.
        objectPlayerShip.SetActive(true);
        mCameraFollow = CameraFollow.PlayerShip;
        objectPlayerShip.transform.localPosition = playerShipLastPosition;

        yield return null;
        SceneManager.LoadScene(endingSceneName);
        yield break;
    }

    void GivePlayerControl()
    {
        // Hands over control after the intro or directly from Start: music starts, the ship
        // appears and the camera begins following it.
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "GainShipControl", DateTimeHelper.GetCurrentStandardDateTimeInString());
        audioMusic.Play();
        objectPlayerShip.SetActive(true);
        mCameraFollow = CameraFollow.PlayerShip;


        foreach (ParticleSystem x in particleShipThrusters)
        {
            x.Stop();
        }
        allowPlayerControl = true;
        // From here FixedUpdate may play and stop thruster particles.
        doNotUpdateParticle = false;



        foreach (UILabel x in labelPlayerName)
        {
            x.text = stringPlayerName;
        }

        // The ship window is refreshed first, then the saved type is applied, which reverts to the
        // stored type if the chosen one is locked and saves the data.
        PanelRecordsChangeShipInWindow();
        PanelRecordsChangeActualShip();
        for (int i = 0; i < objectPlayerShipType.Length; i++)
        {
            objectPlayerShipType[i].SetActive(i == playerShipType);
        }
    }

    IEnumerator PlayIntroCutscene()
    {
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "IntroCutscenePlayed", DateTimeHelper.GetCurrentStandardDateTimeInString());

        objectPanelIntroCutscene.SetActive(true);
        yield return null;
        foreach (GameObject y in objectMaleOnly)
        {
            // Gender-specific cutscene objects read the saved integer, which Start has already
            // defaulted to male if it was missing.
            y.SetActive(GameSystemDataManagement_Data.data.playerGender == 1);
        }
        foreach (GameObject y in objectFemaleOnly)
        {
            y.SetActive(GameSystemDataManagement_Data.data.playerGender == 2);
        }
        objectPanelIntroCutscene.GetComponent<Animator>().Play("Intro_Scene01", -1, 0.0f);

        skipCutscene = false;
        float timer = 0.0f;
        float skipSpeed = 8.0f;
        // Escape, Space or the skip button set skipCutscene; from then the animator runs at 8x and
        // the timer advances 8x, so skipping at 10 s of a 30 s intro ends about 2.5 s later.
        while (timer < floatIntroCutsceneDuration)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
            {
                SkipCutscene();
            }
            if (skipCutscene)
            {
                objectPanelIntroCutscene.GetComponent<Animator>().speed = skipSpeed;
                timer += Time.deltaTime * skipSpeed;
            }
            else
            {
                timer += Time.deltaTime;
            }
            yield return null;
        }

        objectPanelIntroCutscene.SetActive(false);
        objectIntroScreenCoverFadeFromWhite.SetActive(true);
        // The ship highlight appears only for players with no passed games; EnableShipThruster
        // hides it on the first thrust.
        objectPlayerShipHighlight.SetActive(totalGamesPassed <= 0);
        GameSystemDataManagement_Data.data.seenIntro = true;
        GameSystemDataManagement.Save();
        GivePlayerControl();
        yield break;
    }

    public void SkipCutscene()
    {
        // Tracking and the click sound happen only on the first skip, so repeated key presses
        // during the fast-forward stay silent.
        if (skipCutscene == false)
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "IntroCutsceneSkipped", DateTimeHelper.GetCurrentStandardDateTimeInString());
            PlaySound(clipButtonAdvance, 1.0f);
        }
        skipCutscene = true;
    }

    public void PanelRecordsOpen()
    {
        if (CheckIfWindowIsOpen())
        {
            return;
        }
        // Records cannot open once a planet landing has begun.
        if (enteringPlanet == false)
        {
            StartCoroutine(cPanelRecordsOpen());
        }
    }

    IEnumerator cPanelRecordsOpen()
    {
        objectPanelPlayerRecords.SetActive(true);
        objectPanelPlayerRecords.GetComponent<UITweener>().ResetToBeginning();
        objectPanelPlayerRecords.GetComponent<UITweener>().PlayForward();
        PlaySound(clipButtonAdvance, 1.0f);

        // Totals are computed a frame after the panel is activated.
        yield return null;

        int starsAcquired = 0;
        int piecesUnlocked = 0;

        // The first pass refreshes every record's icons and sums all stars across the three
        // categories.
        foreach (SystemMenuV4_CategoryRecord x in listPlayerRecordsCategory1)
        {
            x.RefreshIconSprites();
            starsAcquired += x.obtainedStars;
        }
        foreach (SystemMenuV4_CategoryRecord x in listPlayerRecordsCategory2)
        {
            x.RefreshIconSprites();
            starsAcquired += x.obtainedStars;
        }
        foreach (SystemMenuV4_CategoryRecord x in listPlayerRecordsCategory3)
        {
            x.RefreshIconSprites();
            starsAcquired += x.obtainedStars;
        }
        // The star total is shown against five stars per jigsaw piece, so 20 pieces give a maximum
        // of 100; the piece label uses the passed-game count against the piece count.
        labelPlayerRecordsStars.text = starsAcquired.ToString() + "/" + (spriteJigsawPuzzlePiecesList.Length * 5).ToString();
        labelPlayerRecordsJigsawPieces.text = (totalGamesPassed).ToString() + "/" + spriteJigsawPuzzlePiecesList.Length.ToString();

        starsAcquired = 0;
        piecesUnlocked = 0;
        foreach (SystemMenuV4_CategoryRecord x in listPlayerRecordsCategory1)
        {
            starsAcquired += x.obtainedStars;
            // A record counts toward its category's piece percentage once it has two or more
            // stars.
            if (x.obtainedStars >= 2)
            {
                piecesUnlocked++;
            }
        }
        // Integer percentages are floored: 7 stars over 4 records of 5 stars each is 100 * 7 / 20
        // = 35%.
        labelPlayerRecordsCategory1Stars.text = Mathf.FloorToInt(100.0f * starsAcquired / (listPlayerRecordsCategory1.Length * 5)).ToString("f0") + "%";
        labelPlayerRecordsCategory1JigsawPieces.text = Mathf.FloorToInt(100.0f * piecesUnlocked / (listPlayerRecordsCategory1.Length)).ToString("f0") + "%";

        starsAcquired = 0;
        piecesUnlocked = 0;
        foreach (SystemMenuV4_CategoryRecord x in listPlayerRecordsCategory2)
        {
            starsAcquired += x.obtainedStars;
            if (x.obtainedStars >= 2)
            {
                piecesUnlocked++;
            }
        }
        labelPlayerRecordsCategory2Stars.text = Mathf.FloorToInt(100.0f * starsAcquired / (listPlayerRecordsCategory2.Length * 5)).ToString("f0") + "%";
        labelPlayerRecordsCategory2JigsawPieces.text = Mathf.FloorToInt(100.0f * piecesUnlocked / (listPlayerRecordsCategory2.Length)).ToString("f0") + "%";

        starsAcquired = 0;
        piecesUnlocked = 0;
        foreach (SystemMenuV4_CategoryRecord x in listPlayerRecordsCategory3)
        {
            starsAcquired += x.obtainedStars;
            if (x.obtainedStars >= 2)
            {
                piecesUnlocked++;
            }
        }
        labelPlayerRecordsCategory3Stars.text = Mathf.FloorToInt(100.0f * starsAcquired / (listPlayerRecordsCategory3.Length * 5)).ToString("f0") + "%";
        labelPlayerRecordsCategory3JigsawPieces.text = Mathf.FloorToInt(100.0f * piecesUnlocked / (listPlayerRecordsCategory3.Length)).ToString("f0") + "%";

        yield break;
    }

    public void PanelRecordsClose()
    {
        // Closing by this route commits the viewed ship if it is unlocked, or reverts to the saved
        // type if not, and saves either way.
        PanelRecordsChangeActualShip();
        objectPanelPlayerRecords.SetActive(false);
        PlaySound(clipButtonAdvance, 1.0f);
    }

    public void PanelRecordsCloseNoShipChange()
    {
        // Discards the viewed ship by reloading the saved type and redrawing the window before
        // hiding it.
        playerShipType = GameSystemDataManagement_Data.data.playerShipType;
        PanelRecordsChangeShipInWindow();
        objectPanelPlayerRecords.SetActive(false);
        PlaySound(clipButtonBack, 1.0f);
    }

    public void PanelRecordsSwitchTab0()
    {
        PanelRecordsSwitchTab(0);
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "OpenProfileDashboard", DateTimeHelper.GetCurrentStandardDateTimeInString());
    }

    public void PanelRecordsSwitchTab1()
    {
        PanelRecordsSwitchTab(1);
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "OpenShipSelection", DateTimeHelper.GetCurrentStandardDateTimeInString());
    }

    public void PanelRecordsSwitchTab2()
    {
        PanelRecordsSwitchTab(2);
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "OpenUnopenableScreen", DateTimeHelper.GetCurrentStandardDateTimeInString());
    }

    /// <summary>
    /// Exactly the tab at this index is shown; an index outside the array hides every tab.
    /// </summary>
    public void PanelRecordsSwitchTab(int tab)
    {
        for (int i = 0; i < objectPanelPlayerRecordsTab.Length; i++)
        {
            objectPanelPlayerRecordsTab[i].SetActive(i == tab);
        }
    }

    public void PanelRecordsChangeShipPrev()
    {
        // Wraps below zero to the last ship type, so from 0 with six types it goes to 5.
        playerShipType--;
        PlaySound(clipButtonAdvance, 1.0f);

        if (playerShipType < 0)
        {
            playerShipType = objectPlayerShipType.Length - 1;
        }
        PanelRecordsChangeShipInWindow();
        // The scroll view is jumped to the left slot's offset; FixedUpdate then eases it back to
        // zero at rate 24, which makes the new ship appear to slide in.
        panelScrollViewPlayerShip.transform.localPosition = objectPanelPlayerRecordsShipType[0].transform.localPosition;
        panelScrollViewPlayerShip.clipOffset = new Vector2(-objectPanelPlayerRecordsShipType[0].transform.localPosition.x, -objectPanelPlayerRecordsShipType[0].transform.localPosition.y);
    }
    public void PanelRecordsChangeShipNext()
    {
        // Wraps past the last ship type back to 0.
        playerShipType++;
        PlaySound(clipButtonAdvance, 1.0f);

        if (playerShipType >= objectPlayerShipType.Length)
        {
            playerShipType = 0;
        }
        PanelRecordsChangeShipInWindow();
        panelScrollViewPlayerShip.transform.localPosition = objectPanelPlayerRecordsShipType[2].transform.localPosition;
        panelScrollViewPlayerShip.clipOffset = new Vector2(-objectPanelPlayerRecordsShipType[2].transform.localPosition.x, -objectPanelPlayerRecordsShipType[0].transform.localPosition.y);
    }

    /// <summary>
    /// Ship 0 is always available; ship n unlocks after 5n passed games, so ship 2 needs 10, or
    /// earlier if its id is in the saved unlock list. Duplicate ids in that list make no
    /// difference.
    /// </summary>
    bool GetUnlockedShip(int id)
    {
        bool isShipUnlocked = false;
        if (id == 0)
        {
            isShipUnlocked = true;
        }
        else
        {
            isShipUnlocked = totalGamesPassed >= id * 5;
        }
        if (!isShipUnlocked)
        {
            for (int i = 0; i < GameSystemDataManagement_Data.data.playerShipTypeUnlock.Count; i++)
            {
                if (GameSystemDataManagement_Data.data.playerShipTypeUnlock[i] == id)
                {
                    isShipUnlocked = true;
                    break;
                }
            }
        }
        return isShipUnlocked;
    }

    void PanelRecordsChangeShipInWindow()
    {
        bool isShipUnlocked = GetUnlockedShip(playerShipType);

        panelScrollViewPlayerShipLock.gameObject.SetActive(!isShipUnlocked);

        Debug.Log("PanelRecordsChangeShipInWindow, isShipUnlocked = " + isShipUnlocked + "(playerShipType = " + playerShipType + ")");
        // Computes the neighbours shown beside the current ship, wrapping both ends; with six
        // sprites and ship 0 selected, the slots show 5, 0 and 1.
        int prevShip = playerShipType - 1;
        int currShip = playerShipType;
        int nextShip = playerShipType + 1;
        if (prevShip < 0)
        {
            prevShip = spritePlayerShipList.Length - 1;
        }
        if (nextShip >= spritePlayerShipList.Length)
        {
            nextShip = 0;
        }

        // A locked ship is drawn black with its name replaced by "?", and use button 0 is shown in
        // place of button 1.
        if (isShipUnlocked)
        {
            labelPlayerShipName.text = GameSetting.GetLocalizedString(stringPlayerShipName[currShip]);
            objectPanelPlayerRecordsShipType[1].color = Color.white;
        }
        else
        {
            labelPlayerShipName.text = "?";
            objectPanelPlayerRecordsShipType[1].color = Color.black;
        }
        objectPlayerShipUseButton[0].SetActive(!isShipUnlocked);
        objectPlayerShipUseButton[1].SetActive(isShipUnlocked);
        isShipUnlocked = GetUnlockedShip(prevShip);
        objectPanelPlayerRecordsShipType[0].color = isShipUnlocked ? Color.white : Color.black;
        isShipUnlocked = GetUnlockedShip(nextShip);
        objectPanelPlayerRecordsShipType[2].color = isShipUnlocked ? Color.white : Color.black;

        objectPanelPlayerRecordsShipType[0].sprite2D = spritePlayerShipList[prevShip];
        objectPanelPlayerRecordsShipType[0].width = Mathf.CeilToInt(spritePlayerShipList[prevShip].rect.width);
        objectPanelPlayerRecordsShipType[0].height = Mathf.CeilToInt(spritePlayerShipList[prevShip].rect.height);
        objectPanelPlayerRecordsShipType[1].sprite2D = spritePlayerShipList[currShip];
        objectPanelPlayerRecordsShipType[1].width = Mathf.CeilToInt(spritePlayerShipList[currShip].rect.width);
        objectPanelPlayerRecordsShipType[1].height = Mathf.CeilToInt(spritePlayerShipList[currShip].rect.height);
        objectPanelPlayerRecordsShipType[2].sprite2D = spritePlayerShipList[nextShip];
        objectPanelPlayerRecordsShipType[2].width = Mathf.CeilToInt(spritePlayerShipList[nextShip].rect.width);
        objectPanelPlayerRecordsShipType[2].height = Mathf.CeilToInt(spritePlayerShipList[nextShip].rect.height);
    }

    /// <summary>
    /// Applies playerShipType to the flying ship and its map icon only if that type is unlocked;
    /// otherwise the field is put back to the saved type. The ship position is saved in both cases.
    /// </summary>
    void PanelRecordsChangeActualShip()
    {
        bool isShipUnlocked = GetUnlockedShip(playerShipType);
        Debug.Log("PanelRecordsChangeActualShip, isShipUnlocked = " + isShipUnlocked + "(playerShipType = " + playerShipType + ")");
        if (isShipUnlocked)
        {
            for (int i = 0; i < objectPlayerShipType.Length; i++)
            {
                objectPlayerShipType[i].SetActive(i == playerShipType);
                objectMapIconPlayerShipType[i].SetActive(i == playerShipType);
            }
            GameSystemDataManagement_Data.data.playerShipType = playerShipType;
        }
        else
        {
            playerShipType = GameSystemDataManagement_Data.data.playerShipType;
            PanelRecordsChangeShipInWindow();
        }

        GameSystemDataManagement_Data.data.playerShipLastPos = objectPlayerShip.transform.localPosition;
        GameSystemDataManagement.Save();
        AdaptiveLearningManager.POST_EvraRaUpdateSetting(null);
    }

    public void PanelRecordsOpenCategoryProgress(SystemMenuV4_CategoryRecord category)
    {
        PlaySound(clipButtonAdvance, 1.0f);
        objectPanelPlayerRecordsCategoryProgressDisplay.SetActive(true);
        objectPanelPlayerRecordsCurrentCategory = category;
        objectPanelPlayerRecordsCategoryProgressDisplay.GetComponent<UITweener>().ResetToBeginning();
        objectPanelPlayerRecordsCategoryProgressDisplay.GetComponent<UITweener>().PlayForward();

        spriteCurrentCategory.sprite2D = objectPanelPlayerRecordsCurrentCategory.GetComponent<UI2DSprite>().sprite2D;
        labelCurrentCategoryName.text = GameSetting.GetLocalizedString(objectPanelPlayerRecordsCurrentCategory.categoryName);
        labelCurrentCategoryDescription.text = GameSetting.GetLocalizedString(objectPanelPlayerRecordsCurrentCategory.categoryDesc);

        // Formats seconds as minutes, seconds and hundredths, each two digits: 125.37 s gives
        // 02:05:37.
        labelCurrentCategoryClearTime.text =
            Mathf.FloorToInt(objectPanelPlayerRecordsCurrentCategory.gameClearTime / 60.0f).ToString("00") +
            ":" + Mathf.FloorToInt(objectPanelPlayerRecordsCurrentCategory.gameClearTime % 60.0f).ToString("00") +
            ":" + Mathf.FloorToInt((objectPanelPlayerRecordsCurrentCategory.gameClearTime * 100.0f) % 100.0f).ToString("00");
        if (labelSkillRatingPercentage != null)
        {
            // Rating is a 0..1 fraction shown as a rounded percentage, so 0.834 shows 83%; the
            // fill bar uses the raw fraction.
            labelSkillRatingPercentage.text = Mathf.RoundToInt(objectPanelPlayerRecordsCurrentCategory.skillRating * 100.0f).ToString("f0") + "%";
        }
        spriteSkillRating.fillAmount = objectPanelPlayerRecordsCurrentCategory.skillRating;
        graphPlayerRecordsCategory.StartCoroutine(graphPlayerRecordsCategory.RunGraphAnimation(objectPanelPlayerRecordsCurrentCategory.result));

        // Exactly five star widgets are expected; the first obtainedStars of them are shown.
        for (int i = 0; i < 5; i++)
        {
            widgetCurrentCategoryStars[i].gameObject.SetActive(i < objectPanelPlayerRecordsCurrentCategory.obtainedStars);
        }
        // The bar starts filling at the second star: 1 star gives 0, 3 stars give 0.5, 5 stars
        // give 1, and 0 stars clamp from -0.25 to 0.
        float starBarMeter = 0.25f * (objectPanelPlayerRecordsCurrentCategory.obtainedStars - 1);
        starBarMeter = Mathf.Clamp(starBarMeter, 0.0f, 1.0f);
        spriteStarBar.fillAmount = starBarMeter;
    }
    public void PanelRecordsCloseCategoryProgress()
    {
        objectPanelPlayerRecordsCategoryProgressDisplay.SetActive(false);
        PlaySound(clipButtonBack, 1.0f);
    }

    public void ShipUnlock(int id)
    {
        // Adds without checking for duplicates; GetUnlockedShip only tests presence, so repeated
        // ids are harmless.
        GameSystemDataManagement_Data.data.playerShipTypeUnlock.Add(id);
    }

    public void PanelJigsawPuzzlePiecesOpen()
    {
        if (enteringPlanet)
        {
            return;
        }
        if (CheckIfWindowIsOpen())
        {
            return;
        }
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "OpenJigsawPuzzleCollection", DateTimeHelper.GetCurrentStandardDateTimeInString());
        panelJigsawPuzzlePieces.gameObject.SetActive(true);
        panelJigsawPuzzlePieces.GetComponent<UITweener>().ResetToBeginning();
        panelJigsawPuzzlePieces.GetComponent<UITweener>().PlayForward();
        PlaySound(clipButtonAdvance, 1.0f);

        // The scroll view is snapped to the saved page so it does not animate on opening; page 2
        // at 1000 units per page sets x to -2000 and the clip offset to +2000.
        panelJigsawPuzzlePiecesScrollView.transform.localPosition = Vector3.left * floatJigsawPuzzlePiecesScrollViewPerObjectPositionHori * GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent;
        panelJigsawPuzzlePiecesScrollView.clipOffset = Vector2.right * floatJigsawPuzzlePiecesScrollViewPerObjectPositionHori * GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent;
        for (int i = 0; i < spriteJigsawPuzzlePiecesList.Length; i++)
        {
            // Pieces appear in order as games are passed, so with 7 passed games pieces 0 to 6 are
            // shown.
            if (i < totalGamesPassed)
            {
                spriteJigsawPuzzlePiecesList[i].gameObject.SetActive(true);
                spriteJigsawPuzzlePiecesList[i].color = Color.white;
            }
            else
            {
                spriteJigsawPuzzlePiecesList[i].gameObject.SetActive(false);
            }
        }
    }
    public void PanelJigsawPuzzlePiecesClose()
    {
        panelJigsawPuzzlePieces.gameObject.SetActive(false);
        PlaySound(clipButtonBack, 1.0f);
    }

    public void PanelJigsawPuzzlePiecesPageNext()
    {
        // Page index may step outside the valid range here; Update wraps it back before
        // FixedUpdate scrolls to it.
        GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent++;
        PlaySound(clipButtonAdvance, 1.0f);
    }
    public void PanelJigsawPuzzlePiecesPagePrev()
    {
        GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent--;
        PlaySound(clipButtonAdvance, 1.0f);
    }

    public void PanelJigsawPuzzlePiecesZoom()
    {
        // Stopping by name cancels a zoom still running, so rapid taps do not leave two coroutines
        // fighting over the camera size.
        StopCoroutine("PanelJigsawPuzzlePiecesZoomEffect");
        // The coroutine receives the value before it is flipped, so the first tap passes false and
        // zooms in.
        StartCoroutine("PanelJigsawPuzzlePiecesZoomEffect", tappedScreenDisplayJigsaw);
        tappedScreenDisplayJigsaw = !tappedScreenDisplayJigsaw;
        PlaySound(clipButtonAdvance, 1.0f);
    }

    IEnumerator PanelJigsawPuzzlePiecesZoomEffect(bool toggle)
    {
        // Zooming in hides the back button at once; zooming out shows it again only after the
        // camera is back at size 1.
        if (toggle == false)
        {
            objectJigsawPuzzleButtonBack.SetActive(false);
        }
        // The ramp advances five times per second, so either direction takes about 0.2 s; zooming
        // in runs the size from 1 down to floatJigsawPuzzlePiecesZoomSize, and zooming out runs it
        // back up.
        float i = 0.0f;
        while (i < 1.0f)
        {
            if (toggle == false)
            {
                cameraUI.orthographicSize = 1.0f - (i * (1.0f - floatJigsawPuzzlePiecesZoomSize));
            }
            else
            {
                cameraUI.orthographicSize = floatJigsawPuzzlePiecesZoomSize + (i * (1.0f - floatJigsawPuzzlePiecesZoomSize));
            }
            yield return null;
            i += Time.deltaTime * 5.0f;
        }

        if (toggle == false)
        {
            cameraUI.orthographicSize = floatJigsawPuzzlePiecesZoomSize;
        }
        else
        {
            cameraUI.orthographicSize = 1.0f;
        }
        if (toggle == true)
        {
            objectJigsawPuzzleButtonBack.SetActive(true);
        }
        yield break;
    }
    
    public void PanelSettingsOpen()
    {
        if (enteringPlanet)
        {
            return;
        }
        if (CheckIfWindowIsOpen())
        {
            return;
        }
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "OpenSettingsMenu", DateTimeHelper.GetCurrentStandardDateTimeInString());
        PlaySound(clipButtonAdvance, 1.0f);
        panelSettings.gameObject.SetActive(true);
        panelSettings.GetComponent<UITweener>().ResetToBeginning();
        panelSettings.GetComponent<UITweener>().PlayForward();
    }
    public void PanelSettingsClose()
    {
        PlaySound(clipButtonBack, 1.0f);
        panelSettings.gameObject.SetActive(false);
    }

    public void PanelSettingsNameChangeOpen()
    {
        PlaySound(clipButtonAdvance, 1.0f);
        inputSettingsNameChange.value = stringPlayerName;
        panelSettingsNameChange.gameObject.SetActive(true);
    }
    public void PanelSettingsNameChangeClose()
    {
        // An empty name is rejected and the panel stays open.
        if (inputSettingsNameChange.value == string.Empty || inputSettingsNameChange.value.Length < 1)
        {
            return;
        }
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "ChangedNameInSettingsMenu", inputSettingsNameChange.value + " | " + DateTimeHelper.GetCurrentStandardDateTimeInString());
        PlaySound(clipButtonAdvance, 1.0f);
        foreach (UILabel x in labelPlayerName)
        {
            // One value is written to the label, the static name and the saved data in one chain,
            // repeated for every name label.
            x.text = stringPlayerName = GameSystemDataManagement_Data.data.playerName = inputSettingsNameChange.value;
        }
        // The ship position is saved as well, since this Save writes the whole data object.
        GameSystemDataManagement_Data.data.playerShipLastPos = objectPlayerShip.transform.localPosition;
        GameSystemDataManagement.Save();
        // The new name is also stored in PlayerPrefs under the title screen key.
        PlayerPrefs.SetString("title_username", inputSettingsNameChange.value);
        PlayerPrefs.Save();

        panelSettingsNameChange.gameObject.SetActive(false);
        tweenerWindowNameChangeConfirm.gameObject.SetActive(true);
        tweenerWindowNameChangeConfirm.PlayForward();
    }
    public void PanelSettingsNameChangeCloseNoAlter()
    {
        PlaySound(clipButtonBack, 1.0f);
        inputSettingsNameChange.value = stringPlayerName;
        panelSettingsNameChange.gameObject.SetActive(false);
    }

    public void PanelSettingsLanguageSelectionOpen()
    {
        PlaySound(clipButtonAdvance, 1.0f);
        EvraRa_LanguagePopUp.InstantiateLanguagePopUp(uiRootReference, true);
    }

    public void GoToCreditsScene()
    {
        PlaySound(clipButtonAdvance, 1.0f);
        panelCollisionBlocker.gameObject.SetActive(true);
        SceneTransitionV4.SceneLoad(creditsSceneName, 0);
    }

    public void PanelExitConfirmOpen()
    {
        tweenerWindowExitConfirm.gameObject.SetActive(true);
        tweenerWindowExitConfirm.ResetToBeginning();
        tweenerWindowExitConfirm.PlayForward();
    }
    public void PanelExitConfirmClose()
    {
        PlaySound(clipButtonAdvance, 1.0f);
        tweenerWindowExitConfirm.gameObject.SetActive(false);
    }

    public void PanelResetConfirmOpen()
    {
        tweenerWindowResetConfirm.gameObject.SetActive(true);
        tweenerWindowResetConfirm.ResetToBeginning();
        tweenerWindowResetConfirm.PlayForward();
    }
    public void PanelResetConfirmClose()
    {
        PlaySound(clipButtonAdvance, 1.0f);
        tweenerWindowResetConfirm.gameObject.SetActive(false);
    }
    public void SubmitParentGateAnswer()
    {
        boolWindowParentGateAnswerSubmit = true;
    }
    IEnumerator ParentGateCheckSwipe()
    {
        objectWindowResetParentGate.SetActive(true);

        // Random.Range with integers excludes the maximum, so the factor is 2, 3 or 4 and the
        // expected answer is 10, 15 or 20.
        intWindowParentGateAnswer = UnityEngine.Random.Range(2, 5);
        labelWindowParentGateMessage.text = GameSetting.GetLocalizedString("What is " + intWindowParentGateAnswer + " X 5?");
        inputWindowParentGateAnswer.value = string.Empty;

        // The question is shown half a second before the parent-gate sprites tween in.
        yield return new WaitForSeconds(0.5f);
        foreach (UITweener x in tweenerWindowResetParentGateParentSpriteNormal)
        {
            x.gameObject.SetActive(true);
            x.PlayForward();
        }
        boolWindowParentGateAnswerSubmit = false;
        bool isApproved = false;
        // From here the field holds the product; a factor of 3 is asked as 3 X 5 and 15 is
        // required.
        intWindowParentGateAnswer *= 5;
        // Polls once a frame for a submission; a wrong answer plays the back sound, shows the
        // notification and keeps waiting, and only a correct answer leaves the loop.
        while (true)
        {
            if (boolWindowParentGateAnswerSubmit)
            {
                boolWindowParentGateAnswerSubmit = false;
                if (inputWindowParentGateAnswer.value.Length > 0 &&
                    int.Parse(inputWindowParentGateAnswer.value) == intWindowParentGateAnswer)
                {
                    isApproved = true;
                    break;
                }
                else
                {
                    PlaySound(clipButtonBack, 1.0f);
                    tweenerNotificationWindow.gameObject.SetActive(true);
                    tweenerNotificationWindow.PlayForward();
                    labelNotificationWindow.text = GameSetting.GetLocalizedString("Incorrect answer.");
                }
            }
            yield return null;
        }
        foreach (UITweener x in tweenerWindowResetParentGateIncorrectInputMessage)
        {
            x.PlayReverse();
        }
        foreach (UITweener x in tweenerWindowResetParentGateParentSpriteNormal)
        {
            x.PlayReverse();
        }
        objectWindowResetParentGate.SetActive(false);
        if (isApproved)
        {
            PlaySound(clipButtonAdvance, 1.0f);
            // A correct answer proceeds straight to the real reset, which wipes saved data and
            // loads the title scene.
            PerformGameResetActual();
            yield break;
        }
        yield break;
    }
    public void ParentGateCancel()
    {
        objectWindowResetParentGate.SetActive(false);
    }

    /// <summary>
    /// Reset always goes through the parent gate first.
    /// </summary>
    public void PerformGameReset()
    {
        StartCoroutine(ParentGateCheckSwipe());
    }
    public void PerformGameResetActual()
    {
        PlaySound(clipButtonAdvance, 1.0f);
        AdaptiveLearningManager.DeleteAllPlayerPrefsDataExceptAssetBundleRecord();
        GameSystemDataManagement_Data.data.Reset();
        panelCollisionBlocker.gameObject.SetActive(true);
        SceneTransitionV4.SceneLoad(stringSceneNameTitle, 0);
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "ResetAllData", DateTimeHelper.GetCurrentStandardDateTimeInString());
    }

    public void PanelDebugToggle()
    {
        if (panelDebugMenu.gameObject.activeSelf == false)
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "OpenDebugMenu", DateTimeHelper.GetCurrentStandardDateTimeInString());
        }
        PlaySound(clipButtonAdvance, 1.0f);
        panelDebugMenu.gameObject.SetActive(!panelDebugMenu.gameObject.activeSelf);
    }

    public void DebugShipUnlock1()
    {
        ShipUnlock(1);
    }
    public void DebugShipUnlock2()
    {
        ShipUnlock(2);
    }
    public void DebugShipUnlock3()
    {
        ShipUnlock(3);
    }
    public void DebugShipUnlock4()
    {
        ShipUnlock(4);
    }
    public void DebugShipUnlock5()
    {
        ShipUnlock(5);
    }
    public void DebugShipUnlockAll()
    {
        // Unlocks ship ids 1 through 5.
        for (int i = 1; i < 6; i++)
        {
            ShipUnlock(i);
        }
    }
    public void DebugShipLockAll()
    {
        GameSystemDataManagement_Data.data.playerShipTypeUnlock.Clear();
    }

    public void ReturnToTitle()
    {
        if (enteringPlanet)
        {
            return;
        }
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "ReturnToTitleScreen", DateTimeHelper.GetCurrentStandardDateTimeInString());
        // The ship position is saved before leaving so the next visit starts where the player
        // stopped.
        GameSystemDataManagement_Data.data.playerShipLastPos = objectPlayerShip.transform.localPosition;
        GameSystemDataManagement.Save();
        panelCollisionBlocker.gameObject.SetActive(true);
        SceneTransitionV4.SceneLoad(stringSceneNameTitle, 0);
    }

    private void FixedUpdate()
    {
        // During landing, player control is replaced: the ship is eased upright and the view
        // recentres on the planet plus planetSelectedViewOffset.
        if (enteringPlanet)
        {
            objectPlayerShip.transform.rotation = Quaternion.Lerp(objectPlayerShip.transform.rotation, Quaternion.Euler(Vector3.zero), Time.fixedDeltaTime * 2.0f);
            if (planetCurrentSelected != null)
            {
                objectGroupNavigation.transform.localPosition = Vector3.Lerp(objectGroupNavigation.transform.localPosition, -(planetCurrentSelected.transform.localPosition + planetSelectedViewOffset), objectGroupNavigationPosLerpRate * Time.fixedDeltaTime);
            }

            // The pointer follows the planet's horizontal screen offset, which is the navigation x
            // plus the planet x: -1200 + 1500 gives 300, and -1200 + 1700 gives 500, clamped to
            // 370.
            float markerHoriLimit = 370.0f;
            float gnPos = objectGroupNavigation.transform.localPosition.x + planetCurrentSelected.transform.localPosition.x;
            gnPos = Mathf.Clamp(gnPos, -markerHoriLimit, markerHoriLimit);
            objectPlanetInfoPointer.transform.localPosition = objectPlanetInfoPointerPosInit + Vector3.right * gnPos;
        }
        else
        {
            if (planetCurrentSelected == null)
            {
                // The minimap camera shows only with no map, a chosen gender, no cutscene, no
                // window open and after the first thrust.
                cameraMain.gameObject.SetActive(displayMap == false &&
                                                playerGender != Gender.None &&
                                                objectPanelIntroCutscene.activeInHierarchy == false &&
                                                objectPanelPlayerRecords.activeSelf == false &&
                                                panelJigsawPuzzlePieces.gameObject.activeSelf == false &&
                                                panelSettings.gameObject.activeSelf == false &&
                                                panelDebugMenu.gameObject.activeSelf == false &&
                                                tappedShip);

                Vector3 radarPos = objectPlayerShip.transform.position;
                // The radar camera sits on the ship at z = -1 so it looks at the ship's plane from
                // in front.
                radarPos.z = -1.0f;
                cameraRadar.transform.position = radarPos;
                // The first planet in array order within the radius is selected, not necessarily
                // the nearest, and the search stops there.
                foreach (SystemMenuV4_PlanetInfo x in listPlanetSelectable)
                {
                    if (Vector3.Distance(objectPlayerShip.transform.localPosition, x.transform.localPosition) < shipToPlanetSelectRadius)
                    {
                        planetCurrentSelected = x;
                        cameraMain.gameObject.SetActive(false);

                        tweenerPlanetInfo.gameObject.SetActive(true);
                        // While control is locked, for example during a pushback, the info panel
                        // is tweened closed instead of open.
                        if (allowPlayerControl)
                        {
                            tweenerPlanetInfo.PlayForward();
                        }
                        else
                        {
                            tweenerPlanetInfo.PlayReverse();
                        }

                        if (x.isLocked == false)
                        {
                            objectButtonEnterPlanet.SetActive(true);
                            labelPlanetInfoBody.text = GameSetting.GetLocalizedString(planetCurrentSelected.planetInfoBody);
                            labelPlanetInfoHeader.text = GameSetting.GetLocalizedString(planetCurrentSelected.planetInfoHeader);
                        }
                        else
                        {
                            objectButtonEnterPlanet.SetActive(false);
                            labelPlanetInfoBody.text = GameSetting.GetLocalizedString(stringPlanetInfoBodyLock);
                            labelPlanetInfoHeader.text = GameSetting.GetLocalizedString(stringPlanetInfoHeaderLock);
                        }
                        break;
                    }
                }
            }
            else
            {
                // While still in range, the pointer and labels are refreshed every step so they
                // track the view and the current language.
                if (Vector3.Distance(objectPlayerShip.transform.localPosition, planetCurrentSelected.transform.localPosition) < shipToPlanetSelectRadius)
                {
                    float markerHoriLimit = 370.0f;
                    float gnPos = objectGroupNavigation.transform.localPosition.x + planetCurrentSelected.transform.localPosition.x;
                    gnPos = Mathf.Clamp(gnPos, -markerHoriLimit, markerHoriLimit);
                    objectPlanetInfoPointer.transform.localPosition = objectPlanetInfoPointerPosInit + Vector3.right * gnPos;

                    labelPlanetInfoBody.text = GameSetting.GetLocalizedString(planetCurrentSelected.planetInfoBody);
                    labelPlanetInfoHeader.text = GameSetting.GetLocalizedString(planetCurrentSelected.planetInfoHeader);
                }
                else
                {
                    // Leaving the radius drops the selection, closes the info panel and restores
                    // the minimap by the same rule as above.
                    planetCurrentSelected = null;
                    tweenerPlanetInfo.PlayReverse();
                    cameraMain.gameObject.SetActive(displayMap == false &&
                                                playerGender != Gender.None &&
                                                objectPanelIntroCutscene.activeInHierarchy == false &&
                                                objectPanelPlayerRecords.activeSelf == false &&
                                                panelJigsawPuzzlePieces.gameObject.activeSelf == false &&
                                                panelSettings.gameObject.activeSelf == false &&
                                                panelDebugMenu.gameObject.activeSelf == false &&
                                                tappedShip);
                }
            }

            // Thrust needs control, a held thrust and no open window; otherwise the ship coasts to
            // a stop.
            if (allowPlayerControl && shipMove && CheckIfWindowIsOpen() == false)
            {
                if (doNotUpdateParticle == false)
                {
                    foreach (ParticleSystem x in particleShipThrusters)
                    {
                        x.Play();
                    }
                }

                // With acceleration 100 and maximum 100, full speed is reached after one second of
                // thrust.
                speedThrustCurrent += speedThrustAcceleration * Time.fixedDeltaTime;
                if (audioSourceThrusters.isPlaying == false)
                {
                    audioSourceThrusters.Play();
                }
                if (speedThrustCurrent > speedThrustMaximum)
                {
                    speedThrustCurrent = speedThrustMaximum;
                }
                // Steering aims the ship at the pointer relative to the screen centre. Touch gives
                // pixels directly; the mouse is turned into a viewport point and scaled back to
                // pixels, so both give a centre-relative pixel offset.
                if (Input.touchCount > 0 || Input.GetMouseButton(0))
                {
                    Vector2 sPos = Vector3.zero;
                    if (Application.isMobilePlatform)
                    {
                        sPos = Input.GetTouch(0).position;
                        sPos.x -= Screen.width / 2.0f;
                        sPos.y -= Screen.height / 2.0f;
                    }
                    else
                    {
                        sPos = cameraWorld.ScreenToViewportPoint(Input.mousePosition);
                        sPos.x = (sPos.x * Screen.width) - Screen.width / 2.0f;
                        sPos.y = (sPos.y * Screen.height) - Screen.height / 2.0f;
                    }

                    sPos.Normalize();
                    float eulerZ = Mathf.Atan2((sPos.y), (sPos.x)) * Mathf.Rad2Deg;
                    // The ship's forward is its up axis, so 90 degrees is subtracted: a pointer to
                    // the right gives atan2 = 0 and a rotation of -90, which points up toward the
                    // right.
                    eulerZ -= 90.0f;
                    Quaternion tRot = Quaternion.Euler(0, 0, eulerZ);
                    objectPlayerShip.transform.rotation = Quaternion.Lerp(objectPlayerShip.transform.rotation, tRot, Time.fixedDeltaTime * shipRotationLerpRate);
                }
            }
            else
            {
                if (doNotUpdateParticle == false && forcePlayParticleShipThrusters == false)
                {
                    foreach (ParticleSystem x in particleShipThrusters)
                    {
                        x.Stop();
                    }
                }

                // Coasting slows at the same rate as acceleration, so full speed of 100 bleeds
                // away in one second.
                speedThrustCurrent -= speedThrustAcceleration * Time.fixedDeltaTime;
                audioSourceThrusters.Stop();
                if (speedThrustCurrent < 0.0f)
                {
                    speedThrustCurrent = 0.0f;
                }
            }
            // Motion is applied every step, including while coasting, along the ship's current
            // facing.
            objectPlayerShip.transform.localPosition += objectPlayerShip.transform.up * speedThrustCurrent * Time.fixedDeltaTime;

            objectRadarPlayerShipSprite.transform.rotation = objectPlayerShip.transform.rotation;

            // The boundary test runs only with control allowed, which ShipPushback clears until it
            // has finished.
            if (allowPlayerControl)
            {
                if (objectPlayerShip.transform.localPosition.x > shipBoundaryBox.x ||
                    objectPlayerShip.transform.localPosition.x < -shipBoundaryBox.x ||
                    objectPlayerShip.transform.localPosition.y > shipBoundaryBox.y ||
                    objectPlayerShip.transform.localPosition.y < -shipBoundaryBox.y)
                {
                    StartCoroutine("ShipPushback");
                }
            }

            // Eases the ship carousel back to centre after a prev or next jump.
            panelScrollViewPlayerShip.transform.localPosition = Vector3.Lerp(panelScrollViewPlayerShip.transform.localPosition, Vector3.zero, Time.fixedDeltaTime * 24.0f);
            panelScrollViewPlayerShip.clipOffset = Vector2.Lerp(panelScrollViewPlayerShip.clipOffset, Vector2.zero, Time.fixedDeltaTime * 24.0f);

            switch (mCameraFollow)
            {
                case CameraFollow.None:
                default:
                    break;
                case CameraFollow.PlayerShip:
                    if (objectPlayerShip != null)
                    {
                        // The navigation group moves opposite the ship, so the ship drifts toward
                        // the screen centre.
                        objectGroupNavigation.transform.localPosition = Vector3.Lerp(objectGroupNavigation.transform.localPosition, -objectPlayerShip.transform.localPosition, objectGroupNavigationPosLerpRate * Time.fixedDeltaTime);
                    }
                    break;
                case CameraFollow.SelectedPlanet:
                    if (planetCurrentSelected != null)
                    {
                        objectGroupNavigation.transform.localPosition = Vector3.Lerp(objectGroupNavigation.transform.localPosition, -(planetCurrentSelected.transform.localPosition + planetSelectedViewOffset), objectGroupNavigationPosLerpRate * Time.fixedDeltaTime);
                    }
                    break;
            }

            if (panelJigsawPuzzlePieces.gameObject.activeSelf)
            {
                panelJigsawPuzzlePiecesScrollView.transform.localPosition = Vector3.Lerp(panelJigsawPuzzlePiecesScrollView.transform.localPosition, Vector3.left * floatJigsawPuzzlePiecesScrollViewPerObjectPositionHori * GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent, floatJigsawPuzzlePiecesScrollViewLerpRate * Time.fixedDeltaTime);
                panelJigsawPuzzlePiecesScrollView.clipOffset = Vector2.Lerp(panelJigsawPuzzlePiecesScrollView.clipOffset, Vector2.right * floatJigsawPuzzlePiecesScrollViewPerObjectPositionHori * GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent, floatJigsawPuzzlePiecesScrollViewLerpRate * Time.fixedDeltaTime);
                // Jigsaw page p is titled with ship p + 1, shown as "?" until that ship is
                // unlocked.
                if (GetUnlockedShip(GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent + 1))
                {
                    labelJigzawPuzzleName.text = GameSetting.GetLocalizedString(stringPlayerShipName[GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent + 1]);
                }
                else
                {
                    labelJigzawPuzzleName.text = "?";
                }
            }

            objectGalaxyMap.SetActive(displayMap);

            for (int i = 0; i < objectBackgroundParallax.Length && i < floatBackgroundParallaxPositionMultiplier.Length; i++)
            {
                // Each layer is offset by the navigation group's world position times its
                // multiplier; at 0.08, a navigation position of (-5000, 0) moves the layer to
                // (-400, 0).
                objectBackgroundParallax[i].transform.localPosition = (objectGroupNavigation.transform.position * floatBackgroundParallaxPositionMultiplier[i]);
            }
            objectMapIconPlayerShip.transform.localPosition = objectPlayerShip.transform.localPosition * multiplierMapIconPosition;
        }
    }

    void Update()
    {
        // Wraps the jigsaw page into 0..max-1 once per frame: with 5 pages, -1 becomes 4 and 5
        // becomes 0. Pages move by one per click, so a single correction is enough.
        if (GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent < 0)
        {
            GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent += intJigsawPuzzlePiecesPagesMaximum;
        }
        else if (GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent >= intJigsawPuzzlePiecesPagesMaximum)
        {
            GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent -= intJigsawPuzzlePiecesPagesMaximum;
        }

        // Escape closes the topmost window in a fixed priority order, and opens the exit prompt
        // only when nothing else is open. It is ignored while the downloader blocks back input or
        // before a gender is chosen.
        if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<AssetBundleDownloader>.Instance.IsBackButtonDisabled())
        {
            EvraRa_LanguagePopUp lpopUp = FindObjectOfType<EvraRa_LanguagePopUp>();
            if (playerGender == Gender.None)
            {
                return;
            }

            if (lpopUp != null)
            {
                lpopUp.ClosePopUp();
            }
            else if (panelSettingsNameChange.gameObject.activeSelf)
            {
                PanelSettingsNameChangeCloseNoAlter();
            }
            else if (displayMap)
            {
                ToggleMapDisplay();
            }
            else if (objectPanelPlayerRecordsCategoryProgressDisplay.activeSelf)
            {
                PanelRecordsCloseCategoryProgress();
            }
            else if (objectPanelPlayerRecords.activeSelf)
            {
                // Closing records through Escape commits the viewed ship the same way as the close
                // button.
                PanelRecordsClose();
            }
            else if (panelJigsawPuzzlePieces.gameObject.activeSelf)
            {
                PanelJigsawPuzzlePiecesClose();
            }
            else if (tweenerWindowResetConfirm.gameObject.activeSelf)
            {
                PanelResetConfirmClose();
            }
            else if (tweenerWindowExitConfirm.gameObject.activeSelf)
            {
                PanelExitConfirmClose();
            }
            else if (panelSettings.gameObject.activeSelf)
            {
                PanelSettingsClose();
            }
            else
            {
                PanelExitConfirmOpen();
            }
        }
    }

    private bool CheckIfWindowIsOpen()
    {
        // Shared gate for opening windows and thrusting; the full map counts as an open window.
        bool result =
            panelSettingsNameChange.gameObject.activeSelf ||
            panelSettings.gameObject.activeSelf ||
            objectPanelPlayerRecordsCategoryProgressDisplay.activeSelf ||
            objectPanelPlayerRecords.activeSelf ||
            panelJigsawPuzzlePieces.gameObject.activeSelf ||
            tweenerWindowResetConfirm.gameObject.activeSelf ||
            tweenerWindowExitConfirm.gameObject.activeSelf ||
            displayMap;
        return result;
    }

    private void PlaySound(AudioClip x, float volume=1.0f)
    {
        // A missing audio source or clip skips both the tracking event and the sound.
        if (aSrc == null || x == null)
        {
            return;
        }
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "PlaySFX", x.name + " | " + DateTimeHelper.GetCurrentStandardDateTimeInString());
        aSrc.PlayOneShot(x, volume);
    }

    public void PlanetTouch(SystemMenuV4_PlanetInfo planet)
    {
        // Planets are compared by object name, so touching the selected planet, or another planet
        // with the same name, changes nothing.
        if (planetCurrentSelected == null ||
            planetCurrentSelected.name != planet.name)
        {
            planetCurrentSelected = planet;
            // Restarting cancels a pending delay so only the latest touched planet's info appears.
            StopCoroutine("MoveToTouchedPlanet");
            StartCoroutine("MoveToTouchedPlanet");
        }
    }

    IEnumerator MoveToTouchedPlanet()
    {
        // Hides the info panel, waits delayBeforeDisplayingPlanetInfo seconds, then shows it for
        // the selected planet with the locked text if it is locked.
        tweenerPlanetInfo.gameObject.SetActive(false);
        tweenerPlanetInfo.ResetToBeginning();
        yield return new WaitForSeconds(delayBeforeDisplayingPlanetInfo);

        tweenerPlanetInfo.gameObject.SetActive(true);
        tweenerPlanetInfo.PlayForward();

        if (planetCurrentSelected.isLocked == false)
        {
            objectButtonEnterPlanet.SetActive(true);
            labelPlanetInfoBody.text = GameSetting.GetLocalizedString(planetCurrentSelected.planetInfoBody);
            labelPlanetInfoHeader.text = GameSetting.GetLocalizedString(planetCurrentSelected.planetInfoHeader);
        }
        else
        {
            objectButtonEnterPlanet.SetActive(false);
            labelPlanetInfoBody.text = GameSetting.GetLocalizedString(stringPlanetInfoBodyLock);
            labelPlanetInfoHeader.text = GameSetting.GetLocalizedString(stringPlanetInfoHeaderLock);
        }
    }
    public void EnterSelectedPlanet()
    {
        // Entry needs no landing already running, a selected planet and a chosen gender.
        if (enteringPlanet == false && planetCurrentSelected != null && playerGender != Gender.None)
        {
            StartCoroutine(cEnterSelectedPlanet());
        }
    }
    IEnumerator cEnterSelectedPlanet()
    {
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.SYSTEM_MENU, "EnterPlanet", planetCurrentSelected.planetInfoHeader + " (" + planetCurrentSelected.planetSceneName + ")");

        // Setting this flag switches FixedUpdate to its landing branch and blocks the record,
        // jigsaw and settings windows and returning to title.
        enteringPlanet = true;
        panelShipLandParticle.gameObject.SetActive(true);
        audioSourceThrusters.Play();
        ParticleSystem[] panelShipLandParticleList = panelShipLandParticle.GetComponentsInChildren<ParticleSystem>();
        PlaySound(clipButtonAdvance, 1.0f);
        foreach (ParticleSystem x in particleShipThrusters)
        {
            x.Play();
        }

        // The saved last position is the first waypoint above the planet, so the next visit starts
        // the ship there; it is saved before the ship moves.
        Vector3 targetPos = planetCurrentSelected.transform.localPosition + positionShipLandPlanetOffset1;
        GameSystemDataManagement_Data.data.playerShipType = playerShipType;
        playerShipLastPosition = GameSystemDataManagement_Data.data.playerShipLastPos = targetPos;
        GameSystemDataManagement.Save();
        // Each frame closes floatShipLandPlanetLerpRate1 * deltaTime of the gap, about 13% at rate
        // 8 and 60 fps, until the ship is within 4 units.
        while (Vector3.Distance(objectPlayerShip.transform.localPosition, targetPos) > 4.0f)
        {
            objectPlayerShip.transform.localPosition = Vector3.Lerp(objectPlayerShip.transform.localPosition, targetPos, floatShipLandPlanetLerpRate1 * Time.deltaTime);
            yield return null;
        }

        PlaySound(clipShipLand, 1.0f);
        yield return new WaitForSeconds(0.06f);

        // Second leg: the landing particles are placed below the lower waypoint and run while the
        // ship eases down at the slower rate.
        targetPos = planetCurrentSelected.transform.localPosition + positionShipLandPlanetOffset2;
        panelShipLandParticle.transform.localPosition = targetPos + panelShipLandParticlePosOffset;
        foreach (ParticleSystem x in panelShipLandParticleList)
        {
            x.Play();
        }

        while (Vector3.Distance(objectPlayerShip.transform.localPosition, targetPos) > 4.0f)
        {
            objectPlayerShip.transform.localPosition = Vector3.Lerp(objectPlayerShip.transform.localPosition, targetPos, floatShipLandPlanetLerpRate2 * Time.deltaTime);
            yield return null;
        }
        foreach (ParticleSystem x in panelShipLandParticleList)
        {
            x.Stop();
        }
        foreach (ParticleSystem x in particleShipThrusters)
        {
            x.Stop();
        }
        audioSourceThrusters.Stop();
        // The planet's scene name is loaded with mode 1, where the other loads in this class pass
        // 0, behind the collision blocker.
        stringNextScene = planetCurrentSelected.planetSceneName;
        panelCollisionBlocker.gameObject.SetActive(true);
        SceneTransitionV4.SceneLoad(stringNextScene, 1);
        yield break;
    }
}
