/*
 * Drives a ring of planet sprites around a rotating camera pivot, plus the info window and
 * five-step difficulty selector for the planet in focus. CreatePlanets parses the pipe-delimited
 * strings in planetInformationList into PlanetInfo objects and gives each a planetQueue equal to
 * its ring position. The static currentSelectedPlanetID holds the focused ring position; arrow
 * buttons, drags and PlanetInfo.isTouched change it. Each frame, Update eases the pivot toward
 * that position's angle and, once close enough, loads the planet's details through
 * ChangePlanetInformation; after half a second at rest it grows the info window. A coroutine
 * started in Awake loops every frame, walking the avatar across the difficulty circles toward
 * currentStar and scaling the PLAY sprites, and the difficultyChange methods move currentStar only
 * to unlocked levels.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Planet display and selection handler.
/// </summary>
public class PlanetDisplayAndSelect : MonoBehaviour
{
    public GameObject groupPlanetNavigationUI;  // UI display of planet selection.

    /// <summary>
    /// When true, Update hides the navigation UI, the window and the pivot even if planets exist.
    /// </summary>
    public bool isDisabled;
    public GameObject objectDraggableArea;
    private Vector3 objectDraggableAreaInitPos; // Initial position of the draggable button to return at.
    public GameObject planetCameraPivot;

    public Camera planetCamera;

    public PlanetInfo planetPrefab;

    public Sprite[] planetSpriteList;
    public Sprite planetSpriteWIP;  // Work-in-progress sprite that displays on missing planet.

    public GameObject subsystemRing;

    public GameObject[] spriteWIP;

    public GameObject windowPlanetMain;
    public UI2DSprite[] spriteWindowPlanetMain;
    public UI2DSprite[] spriteWindowPlanetBack;
    public UI2DSprite[] spriteWindowPlanetBackBtm;
    public UI2DSprite[] spriteWindowPlanetArrows;
    public Sprite[] spriteWindowPlanetArrowsSprites;

    public UI2DSprite[] spriteStarSelectMain;
    public UI2DSprite[] spriteStarSelectBack;
    public UI2DSprite[] spriteStarSelectBackBtm;

    public UILabel labelPlanetID;
    public UILabel labelPlanetName;
    public UILabel labelPlanetDesc;
    public UILabel labelPlanetStar;
    public UISprite spritePlayerAvatar;
    public UI2DSprite spritePlayerAvatarLight;
    /// <summary>
    /// Captured once at the start of MovePlayerAvatar; every later light position is an offset from
    /// it.
    /// </summary>
    private Vector3 spritePlayerAvatarLightInitialPosition;
    public UI2DSprite[] spriteCircleDifficulty;
    public DifficultyStarJump[] spriteIconStar;
    public UIWidget buttonPlay;
    public UI2DSprite[] spriteArrowPlanetSwitch;

    public UI2DSprite[] spriteButtonPlay;
    /// <summary>
    /// Per-button scale from 0 to 1, parallel to spriteButtonPlay; it needs at least as many
    /// entries as that array, since both are indexed together.
    /// </summary>
    public float[] spriteButtonPlayScale;

    public GameObject[] objectAnimationDifficultyUnlock;

    public GameObject objectPremiumBadge;

    public AudioSource audioSourceSFX;
    public AudioClip clipPlanetSelectionChange;
    public AudioClip clipPlanetInformationPopup;
    public AudioClip clipDifficultyChange;
    public AudioClip clipError;

    /// <summary>
    /// Searched by GetPlanetSprite to find a sprite file name for a planet ID.
    /// </summary>
    public PlanetListing[] planetList;
    /// <summary>
    /// Raised by PlanetTouch or PlanetInfo.isTouched, then cleared by Update, which calls
    /// SelectedPlanet once per raise.
    /// </summary>
    public static bool isPlanetTouched;
    public static int planetTouchedID;
    /// <summary>
    /// A ring position (planetQueue), not a planet ID. It is static, so it is shared by every
    /// instance and by PlanetInfo. It stays -1 until ResetPlanetList sets it to 0.
    /// </summary>
    public static int currentSelectedPlanetID = -1;
    /// <summary>
    /// Local x offset of the draggable area that a release must pass to switch planets: past the
    /// positive value selects the previous planet, past the negative value the next.
    /// </summary>
    public float dragRequirementToSwitchPlanets = 200f;

    /// <summary>
    /// Each entry holds six '|'-separated fields: id, star count, name, description, playable flag
    /// and premium flag, in that order.
    /// </summary>
    public List<string> planetInformationList = new List<string>();

    public float planetDistanceFromPivot = 2f;  // Distance from rotating pivot to the object.
    public List<PlanetInfo> objectPlanetList = new List<PlanetInfo>();
    public float objectPlanetScale = 0.16f;     // Adjust the size of the planet game object.

    public float windowScaleAdjustRate = 2.5f;  // Transition speed for window planet characteristics display.
    public string labelPlanetNameTextEmpty = "No Title";
    public string labelPlanetDescTextEmpty = "Empty description.";

    public float spritePlayerAvatarHorizontalMoveRate = 200f;   // Speed to move avatar horizontally.
    public float spritePlayerAvatarJumpHeight = 200f;           // Height for the jump while avatar is moving.
    public float spritePlayerAvatarButtonDifference = 125f;     // Distance between buttons in difficulty selection.
    public float spriteCircleDifficultyBumpForce = 12f;         // Door movement while avatar is stepping or jumping.
    public float spriteIconLerpRate = 8f;                       // Lerp speed to adjust the difficulty star jump.
    public float buttonPlayDifferencePositionX = 160f;          // Difference on 'PLAY' button every time planet difficulties changes.
    public float buttonPlayOffsetPositionY = 405f;              // Vertical position of 'PLAY' button.Button.
    public float spriteButtonPlayScaleChangeRate = 2f;          // Transition speed to transform between buttons of 'PLAY' buttons.

    public float cameraRotationSpeed = 8f;
    public Quaternion additivePlanetRotation = Quaternion.Euler(40, 0, 0);

    public float angleConditionForPlanetActions = 25f;  // Angle degree condition from origin to target for any actions for planets.

    private Quaternion targetRotation = Quaternion.identity;
    private string selectedPlanetName = string.Empty;
    private string selectedPlanetDesc = string.Empty;
    [HideInInspector]
    public string selectedPlanetStar = "0";
    [HideInInspector]
    public string selectedPlanetPlayable = "0";
    [HideInInspector]
    public int currentStar;
    /// <summary>
    /// True while the pivot is farther than angleConditionForPlanetActions from its target. While
    /// set, drag switches and SelectedPlanet do nothing.
    /// </summary>
    private bool isRotating;
    /// <summary>
    /// Makes ChangePlanetInformation run only once each time the pivot arrives at a planet; it is
    /// cleared when rotation starts again.
    /// </summary>
    private bool gotPlanetInfo;

    private bool onPressed;
    public float rotationRateOnPlanetDrag = 0.1f;
    /// <summary>
    /// Live x offset of the draggable area while pressed. Update scales it by
    /// rotationRateOnPlanetDrag and adds it to the camera angle, so the ring follows the finger
    /// before the release decides the switch.
    /// </summary>
    private float additionalDragRot = 0;

    /// <summary>
    /// Seconds the pivot has stayed on target with no press; the info window opens after 0.5.
    /// </summary>
    private float onPlanetTimer;
    private float selectedPlanetDisplayWindowScale; // Scale normalization when selecting a planet.
    private int selectedPlanetID;
    /// <summary>
    /// Latch so the popup clip plays once per window opening rather than every frame.
    /// </summary>
    private bool planetInfoDisplaySoundEffect;

    [HideInInspector]
    public bool planetAvailability;

    /// <summary>
    /// Main touch function on the planet.
    /// </summary>
    public void PlanetTouch()
    {
        // Finds the planet at the focused ring position and flags it as touched, so the next
        // Update calls SelectedPlanet. If no planet matches, no flag is raised.
        foreach (PlanetInfo element in objectPlanetList)
        {
            if (element.planetQueue == currentSelectedPlanetID)
            {
                isPlanetTouched = true;
                planetTouchedID = element.planetID;
                break;
            }
        }
    }

    /// <summary>
    /// Called before lifecycle start up.
    /// </summary>
    void Awake()
    {
        // Before gameplay starts.
        planetCameraPivot.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Starts hidden; Update turns it on once objectPlanetList has entries.
        groupPlanetNavigationUI.SetActive(false);
        // Stored so DraggableObject can snap the area back to this spot after each release.
        objectDraggableAreaInitPos = objectDraggableArea.transform.localPosition;
        // The coroutine loops until the object is disabled or destroyed, so it must start only
        // once.
        StartCoroutine(MovePlayerAvatar());

        // Only non-debug builds clear the list here. That also moves currentSelectedPlanetID from
        // -1 to 0. Debug builds keep whatever objectPlanetList already holds.
        if (!Debug.isDebugBuild)
        {
            ResetPlanetList();
        }
    }

    /// <summary>
    /// Framework-oriented initiate function - runs once.
    /// </summary>
    void Start()
    {
        // Update the scale after reading the sprite data.
        for (int a = 0; a < spriteButtonPlay.Length; a++)
        {
            // Keeps the starting scales in the same 0 to 1 range that MovePlayerAvatar later
            // clamps to.
            spriteButtonPlayScale[a] = Mathf.Clamp01(spriteButtonPlayScale[a]);
            spriteButtonPlay[a].transform.localScale = Vector3.one * spriteButtonPlayScale[a];
        }
    }

    private void PlaySound(AudioClip clip)
    {
        // A missing audio source or clip is skipped without error.
        if (audioSourceSFX != null && clip != null)
        {
            audioSourceSFX.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Change the planet display to the previous one.
    /// </summary>
    public void PlanetSelectionChangeMinus()
    {
        // Play sound effect.
        PlaySound(clipPlanetSelectionChange);

        // The click sound plays before this guard, so with zero or one planet the player hears it
        // but the selection does not change.
        if (objectPlanetList.Count <= 1)
        {
            return;
        }

        // Wraps below zero; with 4 planets, 0 becomes -1 and then 3.
        currentSelectedPlanetID--;

        if (currentSelectedPlanetID < 0)
        {
            currentSelectedPlanetID += objectPlanetList.Count;
        }

        // Nudges the pivot 5 degrees toward the new target yaw, which lies 360/n degrees higher.
        // Update's lerp then carries it the rest of the way.
        planetCameraPivot.transform.Rotate(0, 5, 0);

        Debug.Log("'currentSelectedPlanetID--' currentSelectedPlanetID: " + currentSelectedPlanetID);
    }

    /// <summary>
    /// Change the planet display to the next one.
    /// </summary>
    public void PlanetSelectionChangePlus()
    {
        // Play sound effect.
        PlaySound(clipPlanetSelectionChange);

        if (objectPlanetList.Count <= 1)
        {
            return;
        }

        // Wraps past the end; with 3 planets, 2 becomes 3 and then 0.
        currentSelectedPlanetID++;

        if (currentSelectedPlanetID >= objectPlanetList.Count)
        {
            currentSelectedPlanetID -= objectPlanetList.Count;
        }

        // Mirrors the nudge in PlanetSelectionChangeMinus, turning toward the lower target yaw.
        planetCameraPivot.transform.Rotate(0, -5, 0);

        Debug.Log("'currentSelectedPlanetID++' currentSelectedPlanetID: " + currentSelectedPlanetID);
    }

    /// <summary>
    /// Reset current planet displays and informations.
    /// </summary>
    public void ResetPlanetList()
    {
        // Destroys each planet's GameObject before the list is cleared, so the list never holds
        // destroyed objects.
        foreach (PlanetInfo element in objectPlanetList)
        {
            Destroy(element.gameObject);
        }

        objectPlanetList.Clear();

        // Resets the shared static selection to the first ring position.
        currentSelectedPlanetID = 0;

        // Same starting yaw as Awake, so a rebuilt ring eases in from the same side.
        planetCameraPivot.transform.rotation = Quaternion.Euler(0, 90, 0);

        isRotating = false;
        // With these cleared, the next arrival reloads the planet info and the window starts
        // closed again.
        gotPlanetInfo = false;
        selectedPlanetDisplayWindowScale = 0f;
        onPlanetTimer = 0f;
    }

    /// <summary>
    /// Create displayable planets on server data.
    /// </summary>
    public void CreatePlanets()
    {
        // Rebuilds from scratch, so calling this twice does not duplicate planets.
        ResetPlanetList();

        // Planet generation using server side data.
        for (int a = 0; a < planetInformationList.Count; a++)
        {
            // If exit is 0 in data file order - ignore the planet.
            char[] delimiter1 = { '|' };
            // For example "12|3|Alpha|Text|1|0" yields ID 12, star "3", name "Alpha", playable "1"
            // and premium 0. Fields are read by position, so each kept entry needs at least six,
            // and a '|' inside a name shifts the later fields.
            string[] separateData1 = planetInformationList[a].Split(delimiter1);

            // An ID field of exactly "0" skips the entry. Because planetQueue is taken from the
            // list count, skipped entries leave no gap in the ring positions.
            if (separateData1[0] == "0") // Don't even add the invalid planet.
            {
                continue;
            }

            // Planet configurations.
            PlanetInfo planetInfo = Instantiate(planetPrefab);
            planetInfo.planetManager = this;
            // int.Parse throws on a non-numeric ID or premium field, stopping the loop partway.
            planetInfo.planetID = int.Parse(separateData1[0]);
            planetInfo.planetStar = separateData1[1];
            planetInfo.planetName = separateData1[2];
            planetInfo.planetDesc = separateData1[3];
            planetInfo.planetPlayable = separateData1[4];
            planetInfo.is_premium_game = int.Parse(separateData1[5]);
            // Ring positions run 0 to n-1 without gaps, which the wrap-around in the selection
            // methods and the angle math in Update rely on.
            planetInfo.planetQueue = objectPlanetList.Count;

            // Only the exact text "1" counts as playable. Any other value shows the WIP sprite,
            // and Update never opens the info window for that planet.
            if (planetInfo.planetPlayable == "1")
            {
                planetInfo.sRenderer.sprite = GetPlanetSprite(planetInfo.planetID);
            }
            else // WIP
            {
                planetInfo.sRenderer.sprite = planetSpriteWIP;
            }

            objectPlanetList.Add(planetInfo);
        }

        // Distance and orientation from the pivot.
        for (int a = 0; a < objectPlanetList.Count; a++)
        {
            // With 4 planets the angles are 0, 90, 180 and 270. The float cast makes the division
            // fractional, so 3 planets give 0, 120 and 240.
            float planetAngle = 360 * a / (float)objectPlanetList.Count;

            // Initiate rotation on each planets.
            objectPlanetList[a].transform.rotation = Quaternion.Euler(0, -planetAngle, 0);

            // Each planet starts at the pivot and Translate moves it along its own already-rotated
            // back axis. The planets end on a circle of radius planetDistanceFromPivot, each at
            // its own angle.
            objectPlanetList[a].transform.position = planetCameraPivot.transform.position;
            objectPlanetList[a].transform.Translate(0, 0, -planetDistanceFromPivot);
        }
    }

    /// <summary>
    /// Gets the sprite object based on planet ID. Search result cannot be found, placeholder sprite will be returned.
    /// </summary>
    /// <returns>The sprite object of planet.</returns>
    /// <param name="planetID">Planet I.</param>
    public Sprite GetPlanetSprite(int planetID)
    {
        // Debug purpose only.
        bool useFallBackSeaRoutine = false;

        // Obsolete method
        if (useFallBackSeaRoutine)
        {
            int index = 0;

            switch (planetID)
            {
                case 105:
                    index = 1;
                    break;
                case 118:
                case 114:
                    index = 2;
                    break;
                case 172:
                case 119:
                case 241:
                    index = 3;
                    break;
                case 121:
                    index = 4;
                    break;
                case 145:
                    index = 5;
                    break;
                case 146:
                    index = 6;
                    break;
                case 147:
                case 148:
                    index = 7;
                    break;
                case 149:
                case 151:
                    index = 8;
                    break;
                case 111:
                    index = 9;
                    break;
                case 116:
                    index = 10;
                    break;
                case 505:
                case 103:
                    index = 11;
                    break;
                case 157:
                case 504:
                    index = 12;
                    break;
                case 109:
                    index = 13;
                    break;
                case 190:
                case 132:
                case 110:
                    index = 14;
                    break;
                case 117:
                case 192:
                    index = 15;
                    break;
                case 120:
                    index = 16;
                    break;
                case 139:
                case 138:
                case 129:
                    index = 17;
                    break;
                case 131:
                    index = 18;
                    break;
                case 133:
                case 191:
                    index = 19;
                    break;
                case 140:
                case 168:
                case 152:
                case 134:
                    index = 20;
                    break;
                case 142:
                case 135:
                case 171:
                case 136:
                    index = 21;
                    break;
                case 137:
                case 128:
                case 143:
                    index = 22;
                    break;
                case 108:
                case 107:
                    index = 23;
                    break;
                case 153:
                case 173:
                    index = 24;
                    break;
                case 175:
                case 183:
                case 154:
                    index = 25;
                    break;
                case 130:
                case 156:
                    index = 26;
                    break;
                case 165:
                    index = 27;
                    break;
                case 167:
                case 166:
                    index = 28;
                    break;
                case 185:
                    index = 29;
                    break;
                case 189:
                    index = 30;
                    break;
                case 225:
                    index = 31;
                    break;
                case 501:
                    index = 32;
                    break;
                case 502:
                    index = 33;
                    break;
                case 112:
                case 150:
                case 503:
                    index = 34;
                    break;
                case 204:
                    index = 35;
                    break;
                case 207:
                    index = 36;
                    break;
                case 202:
                    index = 37;
                    break;
                case 215:
                    index = 38;
                    break;
                case 213:
                    index = 39;
                    break;
                case 210:
                    index = 40;
                    break;
                case 194:
                    index = 41;
                    break;
                case 212:
                    index = 42;
                    break;
                case 216:
                    index = 43;
                    break;
                case 235:
                    index = 44;
                    break;
                case 228:
                    index = 45;
                    break;
                case 230:
                    index = 46;
                    break;
                case 227:
                    index = 47;
                    break;
                case 219:
                    index = 48;
                    break;
                case 197:
                    index = 49;
                    break;
                case 198:
                    index = 50;
                    break;
                case 201:
                    index = 51;
                    break;
                case 206:
                case 203:
                    index = 52;
                    break;
                case 222:
                case 205:
                    index = 53;
                    break;
                case 214:
                    index = 54;
                    break;
                case 218:
                    index = 55;
                    break;
                case 224:
                    index = 56;
                    break;
                case 229:
                    index = 57;
                    break;
                case 236:
                    index = 58;
                    break;
                case 239:
                    index = 59;
                    break;
                case 220:
                    index = 60;
                    break;
                case 221:
                    index = 61;
                    break;
                case 200:
                    index = 62;
                    break;
                case 233:
                    index = 63;
                    break;
                case 226:
                    index = 64;
                    break;
                case 231:
                case 237:
                    index = 65;
                    break;
                case 211:
                    index = 66;
                    break;
                case 196:
                    index = 67;
                    break;
                case 232:
                case 223:
                    index = 68;
                    break;
                case 123:
                    index = 69;
                    break;
                case 125:
                    index = 70;
                    break;
                case 208:
                    index = 71;
                    break;
                case 234:
                    index = 72;
                    break;
                case 193:
                    index = 73;
                    break;
                case 195:
                    index = 74;
                    break;
                default:
                    index = 0;
                    break;
            }

            return planetSpriteList[index];
        }
        else // New procedure from the planet listing.
        {
            // Check planet listing first.
            foreach (PlanetListing planetlist in planetList)
            {
                foreach (PlanetData planetdata in planetlist.listPlanetData)
                {
                    if (planetID == planetdata.planetID)
                    {
                        // Loads from the Resources folder "Sprites_Planet/" with the file name of
                        // the first entry whose planetID matches, searching the listings in order
                        // and then each listing's data in order.
                        Sprite planetSprite = Resources.Load<Sprite>("Sprites_Planet/" + planetdata.planetSpriteFileName);

                        return planetSprite;
                    }
                }
            }

            // With no match in any listing, element 0 of planetSpriteList is used, so that array
            // must not be empty.
            return planetSpriteList[0];
        }
    }

    /// <summary>
    /// Selected planet function.
    /// </summary>
    private void SelectedPlanet()
    {
        // Disables actions.
        if (UserInformationWindow.displaySignUpPanel)
        {
            return;
        }

        // Prevention of informational error.
        if (isRotating)
        {
            // Touches that arrive while the ring is turning are only logged.
            Debug.Log("Camera is rotating.");
            return;
        }

        Debug.Log("planetTouchedID: " + planetTouchedID + " | currentSelectedPlanetID: " + currentSelectedPlanetID);
    }

    /// <summary>
    /// Switch to the planet with dragging.
    /// </summary>
    private void DraggableObject()
    {
        // Disables actions.
        if (UserInformationWindow.displaySignUpPanel)
        {
            return;
        }

        if (onPressed)
        {
            // While held, the offset only previews rotation through Update; no planet switch
            // happens until release.
            additionalDragRot = objectDraggableArea.transform.localPosition.x;
        }
        else
        {
            // Runs on the first fixed step after release. With a threshold of 200, a release at
            // x=250 selects the previous planet, x=-250 the next, and x=150 neither.
            if (objectDraggableArea.transform.localPosition.x > dragRequirementToSwitchPlanets)
            {
                // Blocks a second switch while the pivot is still turning from the first.
                if (!isRotating)
                {
                    PlanetSelectionChangeMinus();
                }
            }

            if (objectDraggableArea.transform.localPosition.x < -dragRequirementToSwitchPlanets)
            {
                if (!isRotating)
                {
                    PlanetSelectionChangePlus();
                }
            }

            // Runs on every fixed step while not pressed, so the preview offset stays at zero and
            // the area keeps snapping back to its stored spot.
            additionalDragRot = 0;

            // Reset by returning back to the original position.
            objectDraggableArea.transform.localPosition = objectDraggableAreaInitPos;
        }
    }

    /// <summary>
    /// Change informations about the planet.
    /// </summary>
    private void ChangePlanetInformation()
    {
        // Defaults are reset first, so if no planet has the focused ring position the labels show
        // "ID 0" and the empty-text fallbacks.
        selectedPlanetID = 0;
        selectedPlanetName = string.Empty;
        selectedPlanetDesc = string.Empty;
        selectedPlanetStar = "0";
        selectedPlanetPlayable = "0";

        foreach (PlanetInfo element in objectPlanetList)
        {
            if (element.planetQueue == currentSelectedPlanetID)
            {
                // Data relaying.
                selectedPlanetID = planetTouchedID = element.planetID;
                selectedPlanetName = element.planetName;
                selectedPlanetDesc = element.planetDesc;
                selectedPlanetStar = element.planetStar;
                selectedPlanetPlayable = element.planetPlayable;

                // The badge changes only when a match is found; otherwise it keeps its previous
                // state.
                if (objectPremiumBadge != null)
                {
                    objectPremiumBadge.SetActive(element.is_premium_game == 1);
                }

                break;
            }
        }

        // Value update.
        labelPlanetID.text = "ID " + selectedPlanetID.ToString();

        // Only the zh-cn and ru languages localize the planet name; other languages show the raw
        // name. The description is always passed through GetLocalizedString.
        if (I2.Loc.LocalizationManager.CurrentLanguage.ToLower() == "zh-cn")
        {
            labelPlanetName.text = GameSetting.GetLocalizedString(selectedPlanetName);
        }
        else if (I2.Loc.LocalizationManager.CurrentLanguage.ToLower() == "ru")
        {
            labelPlanetName.text = GameSetting.GetLocalizedString(selectedPlanetName);
        }
        else
        {
            labelPlanetName.text = selectedPlanetName;
        }

        labelPlanetDesc.text = GameSetting.GetLocalizedString(selectedPlanetDesc);

        // Tests the final label text, so a name that becomes empty after localization also falls
        // back.
        if (labelPlanetName.text == string.Empty)
        {
            labelPlanetName.text = GameSetting.GetLocalizedString(labelPlanetNameTextEmpty);
        }

        if (labelPlanetDesc.text == string.Empty)
        {
            labelPlanetDesc.text = GameSetting.GetLocalizedString(labelPlanetDescTextEmpty);
        }

        // The current difficulty starts at the highest unlocked level. Star "2" gives 3, and star
        // "7" gives 8, capped to 5. Non-numeric star text throws here.
        currentStar = int.Parse(selectedPlanetStar) + 1;

        if (currentStar > 5) // Limit to only 5 columns.
        {
            currentStar = 5;
        }

        if (spriteIconStar.Length > 0)
        {
            for (int a = 0; a < spriteIconStar.Length; a++)
            {
                // Deselects every star icon; MovePlayerAvatar selects the right one again on its
                // next frame.
                spriteIconStar[a].isSelected = false;
                spriteIconStar[a].isRunning = false;
            }
        }

        // Star select display update.
        for (int a = 0; a < 5; a++)
        {
            if (spriteStarSelectBack[a] != null)
            {
                UITweener currentTw = spriteStarSelectBack[a].GetComponent<UITweener>();

                if (currentTw == null)
                {
                    spriteStarSelectBack[a].transform.localScale = Vector3.one;
                }
                else
                {
                    // Entries below the star count replay their tween from the start, and the rest
                    // are set to full scale with the tween stopped. With star "2", entries 0 and 1
                    // animate and entries 2 to 4 are set to full size at once.
                    if (a < int.Parse(selectedPlanetStar)) // Select to appear.
                    {
                        currentTw.ResetToBeginning();
                        currentTw.PlayForward();
                    }
                    else
                    {
                        currentTw.transform.localScale = Vector3.one;
                        currentTw.enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tints each planet by its distance from the camera: white up to 2.5, clear beyond 10, and
    /// grey in between.
    /// </summary>
    private void PlanetColorAdjust()
    {
        foreach (PlanetInfo planet in objectPlanetList)
        {
            float dist = Vector3.Distance(planetCamera.transform.position, planet.transform.position);
            SpriteRenderer sRenderer = planet.GetComponent<SpriteRenderer>();

            float maxBrightnessDist = 2.5f;
            float maxFadingDist = 10;

            if (dist < maxBrightnessDist)
            {
                sRenderer.color = Color.white;
            }
            else if (dist > maxFadingDist)
            {
                sRenderer.color = Color.clear;
            }
            else
            {
                // Brightness falls linearly from 1 at 2.5 to 0 at 10; at a distance of 6.25 it is
                // 1 - 3.75/7.5 = 0.5.
                float brightness = (1 - (dist - maxBrightnessDist) / (maxFadingDist - maxBrightnessDist));
                sRenderer.color = new Color(brightness, brightness, brightness, 1);
            }
        }
    }

    /// <summary>
    /// While pressed, DraggableObject previews the drag and Update holds onPlanetTimer still.
    /// </summary>
    public void onPressTrue()
    {
        onPressed = true;
    }

    public void onPressFalse()
    {
        onPressed = false;
    }

    // Difficulty change.
    public void difficultyChange1()
    {
        // Level N opens when selectedPlanetStar is at least N-1 and N is not already selected;
        // otherwise the error path gets index N-1. The other four methods follow the same pattern.
        if (int.Parse(selectedPlanetStar) >= 0 && currentStar != 1)
        {
            currentStar = 1;
            PlaySound(clipDifficultyChange);
        }
        else
        {
            DifficultyChangeError(0);
        }
    }
    public void difficultyChange2()
    {
        if (int.Parse(selectedPlanetStar) >= 1 && currentStar != 2)
        {
            currentStar = 2;
            PlaySound(clipDifficultyChange);
        }
        else
        {
            DifficultyChangeError(1);
        }
    }
    public void difficultyChange3()
    {
        if (int.Parse(selectedPlanetStar) >= 2 && currentStar != 3)
        {
            currentStar = 3;
            PlaySound(clipDifficultyChange);
        }
        else
        {
            DifficultyChangeError(2);
        }

    }
    public void difficultyChange4()
    {
        if (int.Parse(selectedPlanetStar) >= 3 && currentStar != 4)
        {
            currentStar = 4;
            PlaySound(clipDifficultyChange);
        }
        else
        {
            DifficultyChangeError(3);
        }
    }
    public void difficultyChange5()
    {
        if (int.Parse(selectedPlanetStar) >= 4 && currentStar != 5)
        {
            currentStar = 5;
            PlaySound(clipDifficultyChange);
        }
        else
        {
            DifficultyChangeError(4);
        }
    }

    private void DifficultyChangeError(int difficulty)
    {
        // If the pressed level is the one already selected, the condition failed only for that
        // reason, so nothing is shown. With currentStar 3, pressing level 3 passes 2 and returns
        // quietly; pressing locked level 5 with star "2" passes 4 and shows the message.
        if (difficulty == currentStar - 1)
            return;

        ZapRalbeMexUtility.ShowGameMessageBox("DIFFICULTY LOCKED", "This difficulty level is locked. Play the previous level to unlock this one!", true, null);
        PlaySound(clipError);
    }

    IEnumerator MovePlayerAvatar()
    {
        yield return null;

        bool bumpCircleDifficulty = false; // Bump to difficulty circles.
        // The avatar's continuous position in circle units. It reads 1 to 5 once settled and
        // starts at 0.
        float avatarStarPosition = 0;
        int prevStarPosition = 0;

        // Read after the one-frame wait above; every later avatar position is an offset from this.
        Vector3 spritePlayerAvatarInitialPos = spritePlayerAvatar.transform.localPosition;
        spritePlayerAvatarLightInitialPosition = spritePlayerAvatarLight.transform.localPosition;

        while (true)
        {
            // Adjust avatar horizontal movement in difficulty display.
            if (avatarStarPosition < currentStar)
            {
                // Mathf.Min stops the step at the target so it never overshoots. At a rate of 200
                // and 60 frames per second, each step is about 3.3 units, so most moves finish in
                // one or two frames.
                avatarStarPosition = Mathf.Min(avatarStarPosition + spritePlayerAvatarHorizontalMoveRate * Time.deltaTime, currentStar);

                // A bump fires on reaching the target or on crossing a whole step from the
                // last landed circle, so each circle dips once as the avatar passes.
                if (avatarStarPosition >= currentStar || avatarStarPosition > prevStarPosition + 1)
                {
                    bumpCircleDifficulty = true;
                }
            }
            else if (avatarStarPosition > currentStar)
            {
                // Mirror of the rightward step, clamped from below with Mathf.Max.
                avatarStarPosition = Mathf.Max(avatarStarPosition - spritePlayerAvatarHorizontalMoveRate * Time.deltaTime, currentStar);

                if (avatarStarPosition <= currentStar || avatarStarPosition < prevStarPosition - 1)
                {
                    bumpCircleDifficulty = true;
                }
            }

            // Nearest circle index, kept between 0 and 4. A position of 3.4 gives round(2.4) = 2,
            // the third circle; a position of 0 gives -1, clamped to 0.
            int circleItem = Mathf.Clamp(Mathf.RoundToInt(avatarStarPosition - 1), 0, 4);

            // Adjust door position based on avatar movement.
            if (bumpCircleDifficulty)
            {
                bumpCircleDifficulty = false;

                // Stores the landed circle as a 1-based position so the next step-crossing test
                // measures from it.
                prevStarPosition = circleItem + 1;

                // Snaps to the exact target once within 0.1, so the settled checks below compare
                // equal.
                if (Mathf.Abs(avatarStarPosition - currentStar) < 0.1f) // Adjust to avoid proper position error.
                {
                    avatarStarPosition = currentStar;
                }

                // Dips a circle only when it is near its rest height, so repeated bumps do not
                // push it down further.
                if (spriteCircleDifficulty[circleItem].transform.localPosition.y > -0.01f)
                {
                    spriteCircleDifficulty[circleItem].transform.localPosition += Vector3.down * spriteCircleDifficultyBumpForce;
                }
            }
            else
            {
                foreach (UI2DSprite sprite in spriteCircleDifficulty)
                {
                    // Each frame, every circle moves 30% of the way back toward y=0. A dip of -12
                    // recovers to -8.4 and then -5.88.
                    sprite.transform.localPosition += Vector3.down * sprite.transform.localPosition.y * 0.3f;
                }
            }

            // Adjust avatar position.
            spritePlayerAvatar.transform.localPosition = spritePlayerAvatarInitialPos + Vector3.right * spritePlayerAvatarButtonDifference * (avatarStarPosition - 1)
                + Vector3.up * spritePlayerAvatarJumpHeight * Mathf.Abs(Mathf.Sin(Mathf.PI * avatarStarPosition));

            // The light moves 1.3 times the avatar's horizontal offset and has no jump.
            spritePlayerAvatarLight.transform.localPosition = spritePlayerAvatarLightInitialPosition + Vector3.right * spritePlayerAvatarButtonDifference * (avatarStarPosition - 1) * 1.3f;

            // Button player position.
            buttonPlay.transform.localPosition = Vector3.right * buttonPlayDifferencePositionX * (avatarStarPosition - 3) + Vector3.up * buttonPlayOffsetPositionY;

            if (spriteIconStar.Length > 0)
            {
                for (int a = 0; a < spriteIconStar.Length; a++)
                {
                    // Selects the star icon whose index equals the current circle.
                    if (Mathf.Abs(circleItem - a) < 0.1f)
                    {
                        spriteIconStar[a].isSelected = true;

                        if (!spriteIconStar[a].gameObject.activeSelf)
                        {
                            // An icon that is inactive has its run flag cleared even while
                            // selected.
                            spriteIconStar[a].isRunning = false;
                        }
                    }
                    else
                    {
                        spriteIconStar[a].isSelected = false;
                    }
                }
            }

            // Button change due to difficulty change.
            for (int a = 0; a < spriteButtonPlay.Length; a++)
            {
                // Only the button for the current circle grows, and only once the avatar has
                // settled on the target; all others shrink. At a rate of 2, a full grow or shrink
                // takes 0.5 seconds.
                if (a == circleItem && Mathf.Abs(avatarStarPosition - currentStar) < 0.1f)
                {
                    spriteButtonPlayScale[a] += Time.deltaTime * spriteButtonPlayScaleChangeRate;
                }
                else
                {
                    spriteButtonPlayScale[a] -= Time.deltaTime * spriteButtonPlayScaleChangeRate;
                }

                spriteButtonPlayScale[a] = Mathf.Clamp01(spriteButtonPlayScale[a]);

                spriteButtonPlay[a].transform.localScale = Vector3.one * spriteButtonPlayScale[a];
            }

            yield return null;
        }
    }

    /// <summary>
    /// Called on physics action.
    /// </summary>
    void FixedUpdate()
    {
        // Drag release and snap-back are handled per physics step rather than per rendered frame.
        DraggableObject();
    }

    /// <summary>
    /// Called on every frames.
    /// </summary>
    void Update()
    {
        // Disables actions.
        if (UserInformationWindow.displaySignUpPanel)
        {
            // While the sign-up panel is shown, the whole update is skipped, including touch
            // handling; a raised touch flag waits until the panel closes.
            return;
        }

        // Option display and input activation.
        if (objectPlanetList.Count > 0 && !isDisabled)
        {
            // Shown only when planets exist and isDisabled is false; the else branch hides the
            // same objects.
            groupPlanetNavigationUI.SetActive(true);
            windowPlanetMain.SetActive(true);
            planetCameraPivot.SetActive(true);

            if (subsystemRing != null)
            {
                if (UserInformationWindow.displayingPlanets)
                {
                    subsystemRing.SetActive(true);
                }
                else
                {
                    subsystemRing.SetActive(false);
                }
            }

            // Overflow catcher.
            if (currentSelectedPlanetID >= objectPlanetList.Count)
            {
                // Resets an index left out of range after the list shrank; with the index at 4 and
                // 3 planets, it becomes 0.
                currentSelectedPlanetID = 0;
            }

            // Rotation adjusting for camera.
            float camRot = 360f * currentSelectedPlanetID / objectPlanetList.Count + additionalDragRot * rotationRateOnPlanetDrag;

            // The target yaw is the negative of the ring angle, matching how CreatePlanets placed
            // the planets. With 4 planets at index 1 and no drag, camRot is 90 and the yaw is -90;
            // a held drag at x=100 with rate 0.1 adds 10, giving -100.
            targetRotation = Quaternion.Euler(0f, -camRot, 0f);

            // The lerp factor is speed times deltaTime, so the pivot eases in. At 8 and 60 frames
            // per second, it closes about 13% of the remaining gap each frame.
            planetCameraPivot.transform.rotation = Quaternion.Lerp(planetCameraPivot.transform.rotation, targetRotation,
                cameraRotationSpeed * Time.deltaTime);

            foreach (PlanetInfo element in objectPlanetList)
            {
                // Gives every planet the camera's rotation so the sprites face it from any point
                // on the ring.
                element.transform.rotation = planetCamera.transform.rotation;
            }

            float angleDist = Quaternion.Angle(planetCameraPivot.transform.rotation, targetRotation);

            // Planet rotation condition check.
            if (angleDist < angleConditionForPlanetActions)
            {
                // Inside the threshold the pivot counts as arrived, before the lerp has fully
                // settled.
                isRotating = false;

                if (!gotPlanetInfo)
                {
                    gotPlanetInfo = true;
                    ChangePlanetInformation();
                }

                if (!onPressed)
                {
                    onPlanetTimer += Time.deltaTime;
                }
            }
            else
            {
                // With exactly one planet this branch changes nothing, so pulling the pivot off
                // target with a drag neither reloads the info nor resets the timer.
                if (objectPlanetList.Count != 1)
                {
                    isRotating = true;
                    gotPlanetInfo = false;
                    onPlanetTimer = 0;
                }
            }

            // The window opens only after more than 0.5 s at rest, while planets are being shown,
            // and for a planet whose playable flag is "1".
            if (onPlanetTimer > 0.5f && UserInformationWindow.displayingPlanets && selectedPlanetPlayable == "1")
            {
                // At a rate of 2.5, opening from 0 to full scale takes 0.4 seconds; closing takes
                // the same.
                selectedPlanetDisplayWindowScale += Time.deltaTime * windowScaleAdjustRate;

                // Prevention of continuous call of the clip.
                if (!planetInfoDisplaySoundEffect)
                {
                    planetInfoDisplaySoundEffect = true;

                    PlaySound(clipPlanetInformationPopup);
                }
            }
            else
            {
                selectedPlanetDisplayWindowScale -= Time.deltaTime * windowScaleAdjustRate;

                planetInfoDisplaySoundEffect = false;
            }

            // Keeps the scale between 0 and 1; the same value sizes both the window and the avatar
            // light.
            selectedPlanetDisplayWindowScale = Mathf.Clamp01(selectedPlanetDisplayWindowScale);

            // Window scale adjustment.
            windowPlanetMain.transform.localScale = spritePlayerAvatarLight.transform.localScale = Vector3.one * selectedPlanetDisplayWindowScale;
        }
        else
        {
            groupPlanetNavigationUI.SetActive(false);
            windowPlanetMain.SetActive(false);
            planetCameraPivot.SetActive(false);

            if (subsystemRing != null)
            {
                subsystemRing.SetActive(false);
            }
        }

        // Adjust WIP status.
        if (objectPlanetList.Count == 0 && UserInformationWindow.selectedSystemNumber != -1 && UserInformationWindow.selectedSubsystemNumber != -1)
        {
            // With no planets but both a system and a subsystem chosen, planetAvailability decides
            // whether spriteWIP[1] is shown.
            spriteWIP[1].gameObject.SetActive(planetAvailability);
        }

        foreach (UI2DSprite sprite in spriteArrowPlanetSwitch)
        {
            // The switch arrows and their colliders are active only when there is more than one
            // planet to switch between.
            sprite.gameObject.SetActive(objectPlanetList.Count > 1);
            sprite.GetComponent<BoxCollider>().enabled = objectPlanetList.Count > 1;
        }

        // Planet touch properties.
        if (isPlanetTouched)
        {
            // Cleared before the call so each touch is handled once.
            isPlanetTouched = false;

            SelectedPlanet();
        }

        // Planet star display.
        labelPlanetStar.text = "Difficulty: " + currentStar + "/" + selectedPlanetStar;
    }
}

/// <summary>
/// Planet informations.
/// </summary>
public class PlanetInfo : MonoBehaviour
{
    /// <summary>
    /// Ring position from 0 to n-1, set by CreatePlanets and compared with currentSelectedPlanetID.
    /// </summary>
    public int planetQueue;
    public string planetName = string.Empty;
    public string planetDesc = string.Empty;
    /// <summary>
    /// Read by the manager through int.Parse, so it must stay numeric.
    /// </summary>
    public string planetStar = "0";
    public string planetPlayable = "0";

    public int planetID;
    public int is_premium_game;

    [HideInInspector]
    public SpriteRenderer sRenderer;

    [HideInInspector]
    public PlanetDisplayAndSelect planetManager;

    /// <summary>
    /// Called before lifecycle start up.
    /// </summary>
    void Awake()
    {
        // Awake runs during Instantiate for an active prefab, so this is set before CreatePlanets
        // assigns the sprite.
        sRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Function call when object is touched.
    /// </summary>
    public void isTouched()
    {
        // Writes the manager's statics directly: raises the touch flag and moves the selection to
        // this planet's ring position, so the next Update turns the ring to it.
        PlanetDisplayAndSelect.isPlanetTouched = true;
        PlanetDisplayAndSelect.currentSelectedPlanetID = planetQueue;
        PlanetDisplayAndSelect.planetTouchedID = planetID;
    }
}
