/*
 * Lays out a ring of planet sprites around a camera pivot from pipe-delimited entries, tracks
 * which planet is selected, and shows its details. CreatePlanets clears the old ring, builds one
 * PlanetInfo per kept entry, and spaces them evenly around the pivot. The static selection index
 * wraps around when the buttons step it, or when a horizontal drag is released, which FixedUpdate
 * checks each physics step. ChangePlanetInformation fills the labels from the planet whose queue
 * number matches that index, and a touched PlanetInfo writes its own queue number and ID into the
 * shared statics.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class PlanetController : MonoBehaviour
{
    //Reference
    public GameObject groupPlanetNavigationUI;
    public GameObject objectDraggableArea;
    Vector3 objectDraggableAreaInitPos;
    public GameObject planetCameraPivot;
    public Camera planetCamera;
    public PlanetListing[] planetList;
    public PlanetInfo planetPrefab;
    public Sprite[] planetSpriteList;
    /// <summary>
    /// Static, so it is shared by every controller and by PlanetInfo.isTouched. It holds a queue
    /// position in objectPlanetList, not a planet ID.
    /// </summary>
    public static int currentSelectedPlanetID = -1;
    int selectedPlanetID;
    private string selectedPlanetName = string.Empty;
    private string selectedPlanetDesc = string.Empty;
    [HideInInspector]
    public string selectedPlanetStar = "0";
    [HideInInspector]
    public string selectedPlanetPlayable = "0";
    public Sprite planetSpriteWIP;
    public AudioSource audioSourceSFX;
    public AudioClip clipPlanetSelectionChange;
    public AudioClip clipPlanetInformationPopup;
    public AudioClip clipDifficultyChange;
    public AudioClip clipError;
    public UILabel labelPlanetID;
    public UILabel labelPlanetName;
    public UILabel labelPlanetDesc;
    public GameObject objectPremiumBadge;

    public List<PlanetInfo> objectPlanetList = new List<PlanetInfo>();

    //System
    bool isRotating;
    bool gotPlanetInfo;
    //Touch On Planet
    float onPlanetTimer;
    //Variables
    public float planetDistanceFromPivot = 2.0f;

    //Planet Selection Display
    float selectedPlanetDisplayWindowScale;

    List<string> planetInformationList = new List<string>();
    public string labelPlanetNameTextEmpty = "No Title";
    public string labelPlanetDescTextEmpty = "Empty description.";


    //Easy Touch
    public static bool isPlanetTouched;
    public static int planetTouchedID;

    //Drag to Switch
    bool onPressed;
    float additionalDragRot;
    public float dragRequirementToSwitchPlanets = 200.0f;

    void Awake()
    {
        planetCameraPivot.transform.rotation = Quaternion.Euler(0, 90, 0);
        groupPlanetNavigationUI.SetActive(false);
        // Captured so DraggableObject can snap the drag area back after each release.
        objectDraggableAreaInitPos = objectDraggableArea.transform.localPosition;
    }

    void FixedUpdate()
    {
        DraggableObject();
    }

    void PlaySound(AudioClip clip)
    {
        if (audioSourceSFX != null && clip != null)
        {
            audioSourceSFX.PlayOneShot(clip);
        }
    }

    //OnPress-Call Func
    public void PlanetSelectionChangeMinus()
    {
        PlaySound(clipPlanetSelectionChange);
        if (objectPlanetList.Count <= 1)
            return;

        //MinusNumber
        currentSelectedPlanetID--;
        if (currentSelectedPlanetID < 0)
        {
            // Wraps below zero to the last planet: with 5 planets, 0 becomes -1 and then 4. The
            // camera turns a fixed 5 degrees per step whatever the planet count.
            currentSelectedPlanetID += objectPlanetList.Count;
        }

        //Rotate Camera
        planetCameraPivot.transform.Rotate(new Vector3(0, 5, 0));
        Debug.Log("'currentSelectedPlanetID--' currentSelectedPlanetID: " + currentSelectedPlanetID);
    }

    public void PlanetSelectionChangePlus()
    {
        PlaySound(clipPlanetSelectionChange);
        if (objectPlanetList.Count <= 1)
            return;

        //PlusNumber
        currentSelectedPlanetID++;
        if (currentSelectedPlanetID >= objectPlanetList.Count)
        {
            // Wraps past the end to the first planet: with 5 planets, 4 becomes 5 and then 0.
            currentSelectedPlanetID -= objectPlanetList.Count;
        }

        //Rotate Camera
        planetCameraPivot.transform.Rotate(new Vector3(0, -5, 0));
        Debug.Log("'currentSelectedPlanetID++' currentSelectedPlanetID: " + currentSelectedPlanetID);
    }

    //Reset Planet
    public void ResetPlanetList()
    {
        foreach (PlanetInfo planetKeep in objectPlanetList)
        {
            Destroy(planetKeep.gameObject);
        }
        objectPlanetList.Clear();

        // The index and pivot rotation return to their starting state, so a rebuilt ring begins at
        // the first planet.
        currentSelectedPlanetID = 0;
        planetCameraPivot.transform.rotation = Quaternion.Euler(0, 90, 0);
        isRotating = false;
        gotPlanetInfo = false;
        selectedPlanetDisplayWindowScale = 0;
        onPlanetTimer = 0;
    }

    public void CreatePlanets()
    {
        ResetPlanetList();
        for (int i = 0; i < planetInformationList.Count; i++)
        {
            //planetID|planetStar|planetName|planetDesc|planetPlayable|isPremium
            char _SPLIT = '|';
            string[] _data = planetInformationList[i].Split(_SPLIT);

            // Entries with ID "0" are skipped. Every entry needs at least six fields and integer
            // ID and premium fields, or the array indexing or int.Parse throws.
            if (_data[0] == "0")
                continue;

            PlanetInfo newPlanet = Instantiate(planetPrefab);
            newPlanet.planetManager = this;
            newPlanet.planetID = int.Parse(_data[0]);
            newPlanet.planetStar = _data[1];
            newPlanet.planetName = _data[2];
            newPlanet.planetDesc = _data[3];
            newPlanet.planetPlayable = _data[4];
            newPlanet.is_premium_game = int.Parse(_data[5]);
            // The queue number is the list count before adding, so kept planets are numbered 0, 1,
            // 2 in order even when entries are skipped. For IDs 0, 12 and 7, planets 12 and 7 get
            // queue numbers 0 and 1.
            newPlanet.planetQueue = objectPlanetList.Count;

            if (newPlanet.planetPlayable == "1")
            {
                // sRenderer is already set here, because Awake runs during Instantiate for an
                // active object.
                newPlanet.sRenderer.sprite = GetPlanetSprite(newPlanet.planetID);
            }
            else
            {
                newPlanet.sRenderer.sprite = planetSpriteWIP;
            }

            objectPlanetList.Add(newPlanet);
        }

        for (int i = 0; i < objectPlanetList.Count; i++)
        {
            // Spaces the planets evenly: 4 planets get 0, 90, 180 and 270 degrees. Each planet is
            // turned to its angle, placed on the pivot, then moved back along its own local z.
            // This puts it on a circle of radius planetDistanceFromPivot.
            float _degreePerPlanet = (360f * i) / (objectPlanetList.Count);
            objectPlanetList[i].transform.rotation = Quaternion.Euler(0, -_degreePerPlanet, 0);
            objectPlanetList[i].transform.position = planetCameraPivot.transform.position;
            objectPlanetList[i].transform.Translate(0, 0, -planetDistanceFromPivot);
        }
    }

    public Sprite GetPlanetSprite(int planetID)
    {
        foreach (PlanetListing data in planetList)
        {
            foreach (PlanetData planet in data.listPlanetData)
            {
                if (planetID == planet.planetID)
                {
                    // The first matching ID in any listing wins, and Resources.Load returns null
                    // if no sprite exists at that path. With no match, the fallback needs
                    // planetSpriteList to have at least one element.
                    Sprite res = Resources.Load<Sprite>("Sprites_Planet/" + planet.planetSpriteFileName);
                    return res;
                }
            }
        }
        return planetSpriteList[0];
    }


    /////PLANET MANAGER/////
    void SelectedPlanet()
    {
        // Only logs the current IDs. The sign-up panel or a rotating camera stops it early.
        if (UserInformationWindow.displaySignUpPanel == true)
            return;

        if (isRotating)
        {
            Debug.Log("Camera is rotating.");
            return;
        }

        Debug.Log("planetTouchedID: " + planetTouchedID + " | currentSelectedPlanetID: " + currentSelectedPlanetID);
    }

    void DraggableObject()
    {
        if (UserInformationWindow.displaySignUpPanel == true)
            return;

        if (onPressed)
        {
            additionalDragRot = objectDraggableArea.transform.localPosition.x;
        }
        else
        {
            // On release, a drag past the threshold switches planets once. With the default 200, x
            // = 250 steps to the previous planet, x = -250 steps to the next, and x = 150 does
            // nothing.
            if (objectDraggableArea.transform.localPosition.x > dragRequirementToSwitchPlanets && !isRotating)
            {
                PlanetSelectionChangeMinus();
            }
            if (objectDraggableArea.transform.localPosition.x < -dragRequirementToSwitchPlanets && !isRotating)
            {
                PlanetSelectionChangePlus();
            }

            additionalDragRot = 0;
            // Snapping back in the same step means the next step reads the start position. So one
            // release does not keep switching, provided that position lies within the threshold.
            objectDraggableArea.transform.localPosition = objectDraggableAreaInitPos;
        }
    }

    void ChangePlanetInformation()
    {
        selectedPlanetID = 0;
        selectedPlanetName = string.Empty;
        selectedPlanetDesc = string.Empty;
        selectedPlanetStar = "0";
        selectedPlanetPlayable = "0";

        foreach (PlanetInfo planet in objectPlanetList)
        {
            // Matches by queue position, not by ID. If no planet matches, the labels show ID 0 and
            // the placeholder texts, and the premium badge keeps its previous state.
            if (planet.planetQueue == currentSelectedPlanetID)
            {
                // Also overwrites the static touched ID with the selected planet's ID.
                selectedPlanetID = planetTouchedID = planet.planetID;
                selectedPlanetName = planet.planetName;
                selectedPlanetDesc = planet.planetDesc;
                selectedPlanetStar = planet.planetStar;
                selectedPlanetPlayable = planet.planetPlayable;

                if (objectPremiumBadge != null)
                {
                    objectPremiumBadge.SetActive(planet.is_premium_game == 1);
                }
                break;
            }
        }

        labelPlanetID.text = "ID " + selectedPlanetID.ToString();
        // The name is localized only for zh-cn and ru, and other languages show the raw name. The
        // description is always passed through GetLocalizedString.
        if (LocalizationManager.CurrentLanguage.ToLower() == "zh-cn")
        {
            labelPlanetName.text = GameSetting.GetLocalizedString(selectedPlanetName);
        }
        else if (LocalizationManager.CurrentLanguage.ToLower() == "ru")
        {
            labelPlanetName.text = GameSetting.GetLocalizedString(selectedPlanetName);
        }
        else
        {
            labelPlanetName.text = selectedPlanetName;
        }
        labelPlanetDesc.text = GameSetting.GetLocalizedString(selectedPlanetDesc);

        // Checked after localization, so an empty localized result also falls back to the
        // placeholder.
        if (labelPlanetName.text == string.Empty)
        {
            labelPlanetName.text = GameSetting.GetLocalizedString(labelPlanetNameTextEmpty);
        }
        if (labelPlanetDesc.text == string.Empty)
        {
            labelPlanetDesc.text = GameSetting.GetLocalizedString(labelPlanetDescTextEmpty);
        }
    }

    void PlanetColorAdjust()
    {
        foreach (PlanetInfo planet in objectPlanetList)
        {
            float dist = Vector3.Distance(planetCamera.transform.position, planet.transform.position);
            SpriteRenderer renderer = planet.GetComponent<SpriteRenderer>();
            float nearDist = 2.5f;
            float farDist = 10.0f;
            if (dist < nearDist)
            {
                renderer.color = Color.white;
            }
            else if (dist > farDist)
            {
                renderer.color = Color.clear;
            }
            else
            {
                // Between 2.5 and 10 the planet darkens linearly while staying opaque: at distance
                // 6.25, 1 - 3.75 / 7.5 gives 0.5, mid grey. At exactly 10 it is black, and only
                // beyond 10 does it turn fully transparent.
                float alphaValue = 1 - ((dist - nearDist) / (farDist - nearDist));
                renderer.color = new Color(alphaValue, alphaValue, alphaValue, 1);
            }
        }
    }

    public void onPressTrue()
    {
        onPressed = true;
    }

    public void onPressFalse()
    {
        onPressed = false;
    }

    //PLANET INFO
    public class PlanetInfo : MonoBehaviour
    {
        /// <summary>
        /// The position CreatePlanets assigned in objectPlanetList. The selection index is compared
        /// against this value.
        /// </summary>
        public int planetQueue;
        public int planetID;
        [HideInInspector]
        public SpriteRenderer sRenderer;
        [HideInInspector]
        public PlanetController planetManager;
        public string planetName = string.Empty;
        public string planetDesc = string.Empty;
        public int is_premium_game;
        public string planetStar = "0";
        public string planetPlayable = "0";

        void Awake()
        {
            sRenderer = GetComponent<SpriteRenderer>();
        }

        public void isTouched()
        {
            PlanetController.isPlanetTouched = true;
            // Writes the outer class's statics, so touching any planet changes the selection
            // shared by every controller. It does not refresh the labels itself.
            currentSelectedPlanetID = planetQueue;
            PlanetController.planetTouchedID = planetID;
        }
    }
}
