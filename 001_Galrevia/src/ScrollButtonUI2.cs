/*
 * A button in a scroll list that fills the shared planets ring with one sub-system's planets.
 * Awake and Start fetch shared objects from the UI manager's ObjectRecorder. Update sets sameBtn
 * to true whenever another button is recorded as current, and OnClick only does its work in that
 * case. That work fills each ring child's FillHeaderAndDescBox from UserMapAPI_SM2 data, stores
 * the choice and the scroll position in PlayerPrefs, and, for video buttons, swaps the description
 * box for the video box. On Start, the button matching the stored choice rebuilds the ring itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrollButtonUI2 : MonoBehaviour {

    public string systemID = string.Empty;
    public string subSystemID = string.Empty;

    public List<string> gameScenes;
    public GameObject planets;
    public Transform uIManager;

    public GameObject DescBox;
    public Color BgColor;

    ObjectRecorder objr;

    UserMapAPI_SM2 um;
    PlanetsSetter ps;
    /// <summary>
    /// Flat list from PlanetInfo with four strings per planet: header, description key, ID, and a
    /// value passed to GameSetting.SetPlanetDiff; planet 2 uses entries 8 to 11.
    /// </summary>
    List<string> planetInfo;
    int NumOfGames;
    List<GameObject> planetsGames;

    public bool isVideoBtn;

    public Transform videoDescBox;

    //<<<<<<Insert Header or Game sprites
    public List<Sprite> planetsSprites;

    //TweenScale for the video description
    TweenScale ts;
    /// <summary>
    /// True while another button is recorded as current, refreshed every frame in Update; OnClick
    /// skips its main work when it is false.
    /// </summary>
    bool sameBtn;

    //Play Audio
    UI2SFX sfx;

    TweenScale tsPlanets;
    void Awake() {
        // Throws NullReferenceException if no object carries the Tagger.uImanager tag, because
        // .transform is read from the result.
        uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager).transform;
        objr = uIManager.GetComponent<ObjectRecorder>();
        um = uIManager.GetComponent<UserMapAPI_SM2>();

        planetInfo = new List<string>();
        planetsGames = new List<GameObject>();

    }

    /// <summary>
    /// Delayed restore for the stored button: after 0.3 seconds it marks this button current,
    /// applies the stored rotation and rebuilds the ring once more.
    /// </summary>
    IEnumerator Wait() {

        yield return new WaitForSeconds(0.3f);
        objr.CurrentT2Btn = transform;
        LoadPlanetRotationVal();
        OnClickHelper();

    }

    void Start() {

        objr = uIManager.GetComponent<ObjectRecorder>();

        planets = objr.PlanetsRing.gameObject;
        ps = planets.GetComponent<PlanetsSetter>();

        //Play Click SFX
        sfx = uIManager.GetComponent<UI2SFX>();

        //Tweener for planets
        tsPlanets = planets.GetComponent<TweenScale>();

        // The stored key joins object name, systemID and game code, so "Btn", "S1" and "G" give
        // "BtnS1G"; each button that does not match hides the ring and description box.
        if(PlayerPrefs.GetString("LastBtnChosen") == name+systemID+PlayerPrefs.GetString("X-game-code")) {
            StopCoroutine(Wait());
            StartCoroutine(Wait());

        }
        else {
            planets.SetActive(false);
            DescBox.SetActive(false);
        }

        //----Part of the video
        videoDescBox = objr.VideoDescBox;

        // Needs VideoDescBox already registered in ObjectRecorder; OnClick fetches it again if the
        // field is still null.
        ts = videoDescBox.GetComponent<TweenScale>();

        if(PlayerPrefs.GetString("LastBtnChosen") == name+systemID+PlayerPrefs.GetString("X-game-code")) {
            OnClickHelper();
        }

    }

    void Update() {
        if (objr.CurrentT2Btn == transform) {
            sameBtn = false;
        }
        else {
            sameBtn = true;
        }
    }

    //Save and load the current rotation of the planet
    void OnClick() {

        // The ring's scale tween is reversed on every click, including when sameBtn is false and
        // nothing else happens.
        tsPlanets.PlayReverse();
        if (sameBtn) {

            sfx.PlaySelectClip();

            // Tells ScrollViewOffset.Start to restore the saved scroll position the next time it
            // runs.
            PlayerPrefs.SetInt("ForceSnapInt", 1);

            OnClickHelper();

            //---------------------Video Desc-----------------
            if (videoDescBox == null) {
                videoDescBox = objr.VideoDescBox;
                ts = videoDescBox.GetComponent<TweenScale>();
            }
            // Mirrors the ring's yaw around 45 degrees: a yaw of 30 becomes 15, and 10 becomes 35.
            planets.transform.eulerAngles = new Vector3(planets.transform.eulerAngles.x, 45 - planets.transform.eulerAngles.y, planets.transform.eulerAngles.z);
            DescBox.GetComponent<TweenScale>().ResetToBeginning();
            DescBox.GetComponent<TweenScale>().PlayReverse();
            planets.GetComponent<SmoothTouchRotation>().allowPress = false;

            planets.GetComponent<SmoothTouchRotation>().snapTouch = false;
            ts.ResetToBeginning();
            videoDescBox.gameObject.SetActive(false);

            PlayerPrefs.SetString("LastBtnChosen", name+systemID+PlayerPrefs.GetString("X-game-code"));

            objr.CurrentT2Btn = transform;

            if (!planets.activeSelf) {
                planets.SetActive(true);
                DescBox.SetActive(true);
            }

            // The loop below reads planetInfo at 4×i up to 4×i+2, so PlanetInfo must return at
            // least four strings per counted planet or indexing throws.
            ps.DisablePlanets(um.NumOfPlanets(systemID, subSystemID));
            planetInfo = um.PlanetInfo(systemID, subSystemID);

            for (int i = 0; i < um.NumOfPlanets(systemID, subSystemID); i++) {
                
                planetsGames.Add(planets.transform.GetChild(0).transform.GetChild(i).gameObject);

                // If the localized lookup throws, the raw planetInfo string is used as the
                // description.
                try {
                    planetsGames[i].GetComponent<FillHeaderAndDescBox>().PlanetDesc = GameSetting.GetLocalizedString(planetInfo[4 * i + 1]);
                }
                catch(System.Exception e) {
                    Debug.Log(e.Message);
                    planetsGames[i].GetComponent<FillHeaderAndDescBox>().PlanetDesc = planetInfo[4 * i + 1];
                }
                planetsGames[i].GetComponent<FillHeaderAndDescBox>().PlanetHeader = planetInfo[4 * i];
                planetsGames[i].GetComponent<FillHeaderAndDescBox>().planetID = planetInfo[4 * i + 2];

                ps.planets[i].GetComponent<SpriteRenderer>().sprite = planetsSprites[i];

                //For incorrect scene name this will show null not log
                try {
                    // gameScenes may be shorter than the planet count; the out-of-range exception
                    // is caught and sceneToLoad keeps its previous value.
                    planetsGames[i].GetComponent<FillHeaderAndDescBox>().sceneToLoad = gameScenes[i];
                }
                catch {
                    print("Scene Data in not available yet");
                }

            }

            // Here the stored rotation is applied only when the ring allows rotation, while
            // OnClickHelper applies it every time.
            if (planets.GetComponent<SmoothTouchRotation>().allowRot) {
                LoadPlanetRotationVal();
            }

            //Save the current ScrollView Position
            objr.CurrentScrollView.GetComponent<ScrollViewOffset>().SaveScrollViewPos(objr.CurrentScrollView.localPosition.x);

            //Video Desc Box shows up..
            if (isVideoBtn) {
                // The video box replaces the description box and scales in from its tween's start
                // value.
                ts = videoDescBox.GetComponent<TweenScale>();
                DescBox.SetActive(false);
                videoDescBox.gameObject.SetActive(true);
                ts.ResetToBeginning();
                ts.PlayForward();
            }
        }

    }

    /// <summary>
    /// Rebuilds the ring for this button without sound, selection saving or scroll saving; Start
    /// and Wait call it to restore the stored choice.
    /// </summary>
    void OnClickHelper() {

        objr.CurrentT2Btn = transform;
        if (!planets.activeSelf) {
            planets.SetActive(true);
        }

        ps.DisablePlanets(um.NumOfPlanets(systemID, subSystemID));
        planetInfo = um.PlanetInfo(systemID, subSystemID);

        for (int i = 0; i < um.NumOfPlanets(systemID, subSystemID); i++) {
            planetsGames.Add(planets.transform.GetChild(0).transform.GetChild(i).gameObject);
            //For incorrect scene name this will show null not log
            try {
                planetsGames[i].GetComponent<FillHeaderAndDescBox>().sceneToLoad = gameScenes[i];
            }
            catch {
                print("Scene Data in not available yet");
            }

            try {
                planetsGames[i].GetComponent<FillHeaderAndDescBox>().PlanetDesc = GameSetting.GetLocalizedString(planetInfo[4 * i + 1]);
            }
            catch(System.Exception e) {
                print(e.Message);
                planetsGames[i].GetComponent<FillHeaderAndDescBox>().PlanetDesc = planetInfo[4 * i + 1];
            }
            planetsGames[i].GetComponent<FillHeaderAndDescBox>().PlanetHeader = planetInfo[4 * i];

            planetsGames[i].GetComponent<FillHeaderAndDescBox>().planetID = planetInfo[4 * i + 2];

            // Of the two fill loops, only this one forwards each planet's ID and fourth entry to
            // GameSetting.SetPlanetDiff.
            GameSetting.SetPlanetDiff(planetInfo[4 * i + 2], planetInfo[4 * i + 3]);

            try {
                // A missing sprite or planet slot is logged with this object's name, and the loop
                // goes on to the next planet.
                ps.planets[i].GetComponent<SpriteRenderer>().sprite = planetsSprites[i];
            }
            catch {
                print("Somthing is missing inside setting the textues for planet, the code is attached to: " + gameObject.name);
            }
        }

        ps.ShowComingSoonPlanet();

        //Let's update the rotation of it 
        LoadPlanetRotationVal();
    }

    //-----------------------Saving rotation of the planets
    public void SavePlanetRotationVal(float rotY) {

        print(name+systemID+subSystemID + PlayerPrefs.GetString("X-game-code")+ "rotY" + rotY);

        // The rotation key joins name, systemID, subSystemID, game code and "rotY", so "Btn",
        // "S1", "A", "G" give "BtnS1AGrotY"; Save writes it to disk at once.
        PlayerPrefs.SetFloat(name+systemID+subSystemID + PlayerPrefs.GetString("X-game-code")+ "rotY", rotY);
        PlayerPrefs.Save();
    }

    public void LoadPlanetRotationVal() {
        // PlayerPrefs.GetFloat returns 0 for a missing key, so a button that was never rotated
        // loads a yaw of 0.
        planets.GetComponent<OnLoadPlanetsRotaion>().RotateLoad(PlayerPrefs.GetFloat(name+systemID+subSystemID + PlayerPrefs.GetString("X-game-code")+ "rotY"));
    }

    public string ToTitleCase(string str) {
        // Lowercases first because TextInfo.ToTitleCase leaves all-caps words unchanged; "BLUE
        // GIANT" becomes "Blue Giant".
        return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(str.ToLower());
    }
}
