/*
 * Runs a planet's stage-select map, where a character sits on an iTween path at a position given
 * as a fraction from 0 to 1 (percentage). The camera scroll bar, the saved position and the dialog
 * panels are all driven from that fraction. Start loads player data and the last saved position,
 * applies the ship and gender skins, plays a one-time intro and, unless the ending was already
 * shown, checks whether every stage is passed so it can play the ending cutscene. walkToPercentage
 * is the tap entry point: it either tweens the character to the stage's fraction or plays a short
 * deny bounce. isAbleToSelectStage blocks new taps until onFinishedWalk or animDenyWalk clears it.
 * backToSpace leaves for the navigation scene.
 */
using System.Collections;
using UnityEngine;

public class GameManager_KPlanet1 : MonoBehaviour
{
	[SerializeField] UIRoot uiRootReference;
    [SerializeField] UIButton backButton;
    [SerializeField] string SubName;
    /// <summary>
    /// onFinishedWalk plays iconRocket forward only when the position is strictly above this value,
    /// so with 0.2 a stage sitting exactly at 0.2 plays it in reverse.
    /// </summary>
    public float iconRocketTriggerPercentage = 0.2f;
    
    //define path from iTweenEditor
    public Transform[] path;

    // define percentage
    public float percentage;

    // gameobject to be moved
    public GameObject character;

    // for gameplay
    public float[] stagesPercentage;
    //------------

    // speed before next position
    public float speedWalk;

    // Debug scroll. only show when in debug mode
    public UIScrollBar scrollbarDebug;

    // scroll element
    public UIScrollBar verticleScrollBar;
    public UITweener iconRocket;

    // stages element
    public GameObject[] stages;
    public GameObject endObject;
    public GameObject startObject;

    public GameObject PanelStageDetail;
    public GameObject PanelBackToSpace;

    /// <summary>
    /// Cleared when a walk or deny bounce starts and set again when it ends; while false,
    /// walkToPercentage returns at once, so taps made mid-animation are dropped rather than queued.
    /// </summary>
    public bool isAbleToSelectStage;

    public UI2DSprite playerSpaceship;
    public Sprite[] spaceShipSprite;

    // debug mode
    public bool isDebug;
    private int selectedPlanetIndex;
    private string selectedObjectName;

    // animation element
    private float lastSavedPosition;
    /// <summary>
    /// Built in Start as SubName + "_LastPos", so each planet scene keeps its own position; it must
    /// be set before the GetFloat in Start and the SetFloat in onFinishedWalk.
    /// </summary>
    private string PREFKEY_LASTPOS; // its gonna adjust with subName later on

    // player's element
    private int playerShipType;
    private string playerName;
    private Gender playerGender;


    [SerializeField] GameObject AnimatorEndingCutscene;
    [SerializeField] GameObject mainScrollView;
    [SerializeField] GameObject[] afterEndingHideObjects;
    [SerializeField] GameObject[] afterEndingShowObjects;
    [SerializeField] UI2DSprite[] lockSprite;
    [SerializeField] GameObject[] maleObjects;
    [SerializeField] GameObject[] femaleObjects;

	[SerializeField] AudioSource gameBGM;

    public AudioClip s_showDialog;
    public AudioClip s_backToSpace;
    public AudioClip s_deny;

    enum Gender
    {
        None,
        Male,
        Female
    }

    /// <summary>
    /// Counted up in isAllGamePassed and never reset, which is correct only because Start invokes
    /// that check once per scene load.
    /// </summary>
    private int totalPassedStage;

	/// <summary>
	/// Set by backToSpace so that Update ignores further Escape presses while the next scene loads.
	/// </summary>
	bool isGoingBackToSpace;
	/// <summary>
	/// Holds the last tapped stage's component so animHideShowDialog can read it after its 0.3
	/// second delay.
	/// </summary>
	PlanetStageScript stageDetail;

    void OnDrawGizmos()
    {
        iTween.DrawPath(path);
    }

	void Update ()
	{
		// Escape (the Android back key) leaves the planet, but only once per scene.
		if (Input.GetKeyDown(KeyCode.Escape) && !isGoingBackToSpace) {
			backToSpace ();
		}
	}

    // Use this for initialization
    void Start()
    {
        // Hidden until EnableBackButton runs 1 second later through the Invoke at the end of
        // Start.
        backButton.gameObject.SetActive(false);

        GameSystemDataManagement.Load();
        playerShipType = GameSystemDataManagement_Data.data.playerShipType;
        playerName = GameSystemDataManagement_Data.data.playerName;

        PREFKEY_LASTPOS = SubName + "_LastPos";

        // Stored codes 1 and 2 map to Male and Female; any other stored value becomes None, which
        // later takes the same skin branch as Female.
        switch(GameSystemDataManagement_Data.data.playerGender)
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

        isAbleToSelectStage = true;

        // show debug scroll if debug mode
        scrollbarDebug.gameObject.SetActive(isDebug);

        // get player last position preference
        lastSavedPosition = PlayerPrefs.GetFloat(PREFKEY_LASTPOS);
        // apply last position preference to the UI elements that need so
        iTween.PutOnPath(character, path, lastSavedPosition); // update animation path
        // GetFloat returns 0 when the key was never written, so a first visit starts at the path's
        // start. The main scroll bar runs opposite to the path, so a saved 0.3 puts it at 0.7.
        verticleScrollBar.value = 1.0f - lastSavedPosition;
        scrollbarDebug.value = lastSavedPosition;
        percentage = lastSavedPosition;

        // This intro key is fixed, not built from SubName, so it is shared by every scene that
        // reads it.
        if(PlayerPrefs.GetString("isIntroPlanet1Played") != "played"){
            StartCoroutine( startIntro() );
        }

        // Set Ship Skin
        if(spaceShipSprite.Length > 0)
        {
            // The stored ship type is used directly as an index, so it must be below
            // spaceShipSprite.Length.
            playerSpaceship.sprite2D = spaceShipSprite[playerShipType];
        }

        // Set Character Skin
        if(playerGender == Gender.Male)
        {
            // Only the Male gender reaches this branch; None and Female both take the else branch
            // below.
            if(maleObjects != null)
            {
                foreach(GameObject obj in maleObjects)
                {
                    obj.SetActive(true);
                }

                foreach(GameObject obj in femaleObjects)
                {
                    obj.SetActive(false);
                }

            }

            // The character's child 1 is the male look and child 0 the female look, so the child
            // order in the hierarchy matters.
            character.GetComponent<CharacterScript>().setGender(true);
            character.transform.GetChild(0).gameObject.SetActive(false);
            character.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            if(femaleObjects != null)
            {
                foreach(GameObject obj in femaleObjects)
                {
                    obj.SetActive(true);
                }
                foreach(GameObject obj in maleObjects)
                {
                    obj.SetActive(false);
                }
            }

            character.GetComponent<CharacterScript>().setGender(false);
            character.transform.GetChild(0).gameObject.SetActive(true);
            character.transform.GetChild(1).gameObject.SetActive(false);
        }

        // cek apa cutscene ending sudah ditampilkan.
        // kalau sudah ditampilkan diawal --> Tampilkan Maskot dan Sign baru
        // kalau belum ditampilkan diawal --> Cek apakah semua game sudah di play
        string isPlayed = PlayerPrefs.GetString(SubName + "_endingPlayed");
        // If the ending was shown on an earlier visit, the after-ending state is restored at once
        // without replaying the cutscene.
        if(isPlayed == "yes"){

            if(afterEndingHideObjects.Length > 0)
            {
                foreach(GameObject obj in afterEndingHideObjects)
                {
                    obj.SetActive(false);
                }
            }

            if(afterEndingShowObjects.Length > 0)
            {
                foreach(GameObject obj in afterEndingShowObjects)
                {
                    obj.SetActive(true);
                }
            }
        }
        else
        {
            // Invoke finds the method by its string name, so renaming isAllGamePassed breaks this
            // call silently; the check runs 1.5 seconds after Start.
            Invoke("isAllGamePassed", 1.5f);
            
        }

        Invoke("EnableBackButton", 1.0f);
    }

    void EnableBackButton()
    {
        backButton.gameObject.SetActive(true);
    }

    void isAllGamePassed()
    {
        foreach(GameObject stage in stages)
        {
            PlanetStageScript stageDetail = stage.GetComponent<PlanetStageScript>();
            if(stageDetail.stage_isPassed)
            {
                totalPassedStage++;
            }
        }

        // The ending plays only when the count equals the array length; for example, 5 passed out
        // of 6 just logs "5 / 6". An empty stages array gives 0 == 0 and counts as a win.
        if(totalPassedStage == stages.Length)
        {
            Debug.Log("WIN");
            playEndingCutscene();
        }
        else
        {
            Debug.Log( totalPassedStage + " / " + stages.Length );
        }
    }

    void playEndingCutscene()
    {
        // The default "no" makes a missing key count as not played, and any stored value other
        // than "no" skips the cutscene.
        string isPlayed = PlayerPrefs.GetString(SubName + "_endingPlayed", "no");
        if(isPlayed == "no"){
            StartCoroutine( playHiddenObject() );
        }
        else
        {
            Debug.Log("Ending has played before");
        }
    }

    IEnumerator playHiddenObject()
    {
        // The objects that the after-ending state hides are switched on here for the cutscene, and
        // the lock sprites are turned off.
        foreach(GameObject obj in afterEndingHideObjects)
        {
            obj.SetActive(true);
        }

        foreach(UI2DSprite obj in lockSprite)
        {
            obj.enabled = false;
        }

        // The 2 second wait happens before the music stops and the cutscene animator starts.
        yield return new WaitForSeconds(2);
		gameBGM.enabled = false;
        AnimatorEndingCutscene.SetActive(true);

        // Fades the main scroll view to alpha 0 over 0.35 seconds so only the cutscene is visible.
        TweenAlpha.Begin(mainScrollView, 0.35f, 0, 0);
        
        // Only Male plays the male clip; None and Female both play the female clip.
        if(playerGender == Gender.Male)
        {
            AnimatorEndingCutscene.GetComponent<Animator>().Play("EnviromentEnding01_Male", -1);

        }
        else // isFemale // Other
        {
            AnimatorEndingCutscene.GetComponent<Animator>().Play("EnviromentEnding01_Female", -1);
        }

        // The played flag is written as soon as the clip starts, so leaving mid-cutscene still
        // counts as played on the next Start.
        PlayerPrefs.SetString(SubName + "_endingPlayed", "yes");

        float animLength = AnimatorEndingCutscene.GetComponent<Animator>().GetNextAnimatorStateInfo(0).length;
        print("animLength : " + animLength);
    }

    IEnumerator endingFinished(float waitForSec)
    {
        // Waits the given number of seconds and then leaves through backToSpace.
        yield return new WaitForSeconds(waitForSec);
        backToSpace();
    }
    
	PlanetStageScript GetStageData(string stageObjName)
    {
        // If no stage object has the given name, the freshly constructed instance from this line
        // is returned instead of a component found in the scene.
        PlanetStageScript result = new PlanetStageScript();

        foreach (GameObject stage in stages)
        {
            if (stage.name == stageObjName)
            {
                result = stage.GetComponent<PlanetStageScript>();
                print("stageDetail : " + result);
                return result;
            }
        }

        return result;
    }

    bool checkIsStagePlayable(string stageObjName)
    {
        bool result = false;

        // The checks run in order: debug mode allows everything, the end object is never playable,
        // the start object is always reachable, and otherwise the matching stage's flag decides.
        if(isDebug)
        {
            return true;
        }

        // end object cannot be played
        if(stageObjName == endObject.name)
        {
            return false;
        }

        // start object cannot be played
        if(stageObjName == startObject.name)
        {
            // Despite the comment above, the code returns true, so walking back to the start
            // object is never denied.
            return true;
        }

        foreach (GameObject stage in stages)
        {
            PlanetStageScript stageDetail = stage.GetComponent<PlanetStageScript>();
            // A stage's stage_id must equal its GameObject name to match. If several match, the
            // last one wins, and if none match, the result stays false.
            if(stageDetail.stage_id == stageObjName)
            {
                result = stageDetail.stage_isAvailableToPlay;
            }
        }

        return result;
    }

	// For gameplay. Character will walk according to percentage set
	public void walkToPercentage( GameObject stageObj )
    {
        // Drops the tap while a walk or deny animation is still running.
        if(isAbleToSelectStage == false)
        {
            return;
        }

        isAbleToSelectStage = false;

        // The object name is parsed as an integer, so a stage named "3" reads stagesPercentage[3]
        // and is later used as stages[3]. A non-numeric name throws here after the gate has
        // already been cleared.
        selectedPlanetIndex = int.Parse(stageObj.name);
        selectedObjectName = stageObj.name;

        float newPercentage  = stagesPercentage[ selectedPlanetIndex ];
        stageDetail = stageObj.GetComponent<PlanetStageScript>();
        
        // Exact float equality works because percentage was earlier assigned from this same array
        // entry. Tapping the stage the character stands on skips the walk and shows its panel (or
        // nothing more, for the start object).
        if(percentage == newPercentage)
        {
            onFinishedWalk();
            if(selectedObjectName == startObject.name)
            {
                return;
            }

            PanelStageDetail.GetComponent<PanelStageDetailScript>().setData(
                                                                     stageDetail.stage_desc, 
                                                                     stageDetail.stage_skillPercentage, 
                                                                     stageDetail.stage_isPassed,
                                                                     stageDetail.sceneName,
                                                                     stageDetail.isStageIconAtRightSideOfScreen,
                                                                     stageDetail.s_LetsGo
                                                                     );
            return;
        }

        // Playability is checked only after the same-position case, so the stage already stood on
        // is never denied.
        if(!checkIsStagePlayable(selectedObjectName))
        {
            playWalkDenyAnim();
            return;
        }

        // play animation
        character.GetComponent<CharacterScript>().charState = CharacterScript.CharacterState.WALKING;

        // play tween animation
        iTween.ValueTo( this.gameObject, iTween.Hash(  
                                 "from", percentage, 
                                 "to", newPercentage, 
                                 "time", speedWalk, 
                                 "onUpdate", "UpdateCharacterPos", 
                                 "oncomplete", "onFinishedWalk"
                             ) );

        // set percentage
        percentage = newPercentage;


        // update the dialog scene preview
        PanelStageDetail.GetComponent<UITweener>().PlayReverse();
        // Both panels are faded out while walking; onFinishedWalk fades the right one back in.
        PanelBackToSpace.GetComponent<UITweener>().PlayReverse();

        // The panel's content is swapped 0.3 seconds later, after the fade-out has started, so the
        // old text is not seen changing.
        StartCoroutine( animHideShowDialog() );
    }
    
    IEnumerator animHideShowDialog()
    {
        // tween fading the dialog away
        yield return new WaitForSeconds(0.3f);
        // A Unity object tests false when it is null or destroyed, so this skips a stage with no
        // PlanetStageScript.
        if(stageDetail)
        {
            // update the script
            PanelStageDetail.GetComponent<PanelStageDetailScript>().setData(
                stageDetail.stage_desc, 
                stageDetail.stage_skillPercentage, 
                stageDetail.stage_isPassed,
                stageDetail.sceneName,
                stageDetail.isStageIconAtRightSideOfScreen,
                stageDetail.s_LetsGo);

        }
    }

    /// <summary>
    /// Bounces the character forward a little and back to where it stood; the second tween's 0.21
    /// second delay starts it just after the first 0.2 second tween ends.
    /// </summary>
    void playWalkDenyAnim()
    {
        isAbleToSelectStage = false;
        
        // load event deny
        PanelStageDetail.GetComponent<UITweener>().PlayReverse();

            // For example, standing at 0.40 moves the character to 0.43 and back to 0.40.
            // percentage itself never changes, so nothing is saved.
            float newPercentage = percentage + 0.03f;
            // play animation
            character.GetComponent<CharacterScript>().charState = CharacterScript.CharacterState.WALKING;

            // play tween animation
            iTween.ValueTo( this.gameObject, iTween.Hash(  
                                    "from", percentage, 
                                    "to", newPercentage, 
                                    "time", 0.2f, 
                                    "onUpdate", "UpdateCharacterPos"
                            ) );

            iTween.ValueTo( this.gameObject, iTween.Hash(  
                                    "from", newPercentage, 
                                    "to", percentage, 
                                    "time", 0.2f, 
                                    "onUpdate", "UpdateCharacterPos", 
                                    "oncomplete", "onFinishedDenyWalk",
                                    "delay", 0.21f
                                ) );

    }

    void onFinishedDenyWalk()
    {
        StartCoroutine( animDenyWalk() );
    }
      
    IEnumerator animDenyWalk()
	{
		character.GetComponent<CharacterScript>().charState = CharacterScript.CharacterState.DENY;	
        // Stop comes before PlayOneShot so the deny sound does not overlap a sound that is still
        // playing.
        GetComponent<AudioSource>().Stop(); GetComponent<AudioSource>().PlayOneShot(s_deny);

        yield return new WaitForSeconds(0.5f);
        character.GetComponent<CharacterScript>().charState = CharacterScript.CharacterState.IDLE;

        // This picks which panel the deny ends on; selectedObjectName still holds the stage that
        // was just refused.
        if(selectedObjectName == startObject.name)
        {
            GetComponent<AudioSource>().Stop(); GetComponent<AudioSource>().PlayOneShot(s_backToSpace);
            PanelBackToSpace.GetComponent<UITweener>().PlayForward();
        }
        else 
        {
            GetComponent<AudioSource>().Stop(); GetComponent<AudioSource>().PlayOneShot(s_showDialog);
            PanelStageDetail.GetComponent<UITweener>().PlayForward();
            PanelBackToSpace.GetComponent<UITweener>().PlayReverse();
        }

        // New taps are accepted again only after the 0.5 second deny pose.
        isAbleToSelectStage = true;
    }

    void onFinishedWalk()
    {
        print("selectedObjectName : " + selectedObjectName);
        isAbleToSelectStage = true;

        // set last position
        lastSavedPosition = percentage;
        // The position is saved after every finished walk, and Start restores it on the next
        // visit.
        PlayerPrefs.SetFloat(PREFKEY_LASTPOS, lastSavedPosition);

        // set animation to idle
        character.GetComponent<CharacterScript>().charState = CharacterScript.CharacterState.IDLE;

        // enter the enter planet location
        if(percentage > iconRocketTriggerPercentage)
        {
            iconRocket.PlayForward();
        }
        else
        {
            iconRocket.PlayReverse();
        }

        // Arriving at the start object offers the back-to-space panel instead of a stage dialog.
        if(selectedObjectName == startObject.name)
        {

            GetComponent<AudioSource>().Stop(); GetComponent<AudioSource>().PlayOneShot(s_backToSpace);
            PanelBackToSpace.GetComponent<UITweener>().PlayForward();
        }
        else
        {
            // The panel is moved under the chosen stage and placed 100 units below it. It uses the
            // parsed name as an index into stages, so the array order must match the numeric
            // names.
            PanelStageDetail.transform.parent = stages[ selectedPlanetIndex ].transform;
            PanelStageDetail.transform.localPosition = new Vector3(0, -100, 0);

            GetComponent<AudioSource>().Stop(); GetComponent<AudioSource>().PlayOneShot(s_showDialog);
            PanelStageDetail.GetComponent<UITweener>().PlayForward();
        }
        
    }

    // MY OWN
    // set Character Pos based on current percentage var
    void UpdateCharacterPos(float newPercentage)
    {
        // iTween calls this by name each frame of a walk, passing the tweened fraction, and the
        // scroll bar follows in inverted form.
        iTween.PutOnPath(character, path, newPercentage);
        verticleScrollBar.value = 1.0f - newPercentage;
    }

    // Play Intro only on the very first time
    IEnumerator startIntro()
    {
        // The intro scrolls to 0 in 1 second, holds, then scrolls back to 1 over 4 seconds. It
        // drives the scroll bar directly, not through the inverted path value.
        iTween.ValueTo( this.gameObject, iTween.Hash(  
                                 "from", 1, 
                                 "to", 0, 
                                 "time", 1, 
                                 "onUpdate", "UpdateScroll", 
								 "EaseType", "easeInQuart"
                             ) );
        yield return new WaitForSeconds(3);
        iTween.ValueTo( this.gameObject, iTween.Hash(  
                                 "from", 0, 
                                 "to", 1, 
                                 "time", 4, 
                                 "onUpdate", "UpdateScroll", 
								 "EaseType", "easeOutQuart"
                             ) );

        // The flag is written as soon as the second tween starts, so leaving during it still marks
        // the intro as played.
        PlayerPrefs.SetString("isIntroPlanet1Played", "played");
	}

    // MY OWN
    // set Scroll position linked to UIScrollBar
    void UpdateScroll(float newPercentage)
    {
        verticleScrollBar.value = newPercentage;
    }

	public void backToSpace()
	{
		Debug.Log("backToSpace");
		isGoingBackToSpace = true;
		// Blockers are laid over the UI root so that no more taps reach the map while the
		// navigation scene loads.
		GameUtilZap.CreateAllBlocker( uiRootReference.transform );
		SceneTransitionV4.SceneLoad("AdaptiveLearning_Navigation", 0);	
	}

    /// <summary>
    /// In debug mode the slider places the character directly, with no walk, no saved position and
    /// no panel changes.
    /// </summary>
    public void onScrollDebugChanged()
    {
        //update character position
        percentage = scrollbarDebug.value;
        iTween.PutOnPath(character, path, percentage); // update animation path
        verticleScrollBar.value = 1.0f - percentage;
    }
}
