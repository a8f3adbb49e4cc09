/*
 * Plays the end-of-stage result screen. ShowResult stores the previous and current results, sends
 * tracking events, starts the music and slides the panel in, then RunAnimation plays stars, the
 * skill bar and a title. A failed stage, or a stage already passed before, goes straight to the
 * detail page, where RunResultGraph animates the graph and counts up the bonus scores. A first
 * pass shows a treasure box instead. Opening it builds a jigsaw frame from the number of games
 * passed, and after a delay either the unlocked-spaceship panel or the score page appears.
 * ShowResult must run before the counters and bar callbacks, because it assigns the AudioSource
 * they use.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AdaptiveLearningResultPage : MonoBehaviour
{

    [SerializeField] bool isWin;

    [SerializeField]
    UILabel lblTitle;

    [SerializeField]
    UILabel lblTitleDetail;

    [SerializeField]
    GameObject starBarWin;

    [SerializeField]
    GameObject starBarLose;

    [SerializeField]
    GameObject[] stars;

    [SerializeField]
    GameObject[] stars_On;

    [SerializeField]
    GameObject progressBarStar;

    /// <summary>
    /// Star i fills the bar from entry i to entry i+1, so the array needs one more entry than the
    /// number of stars obtained.
    /// </summary>
    [SerializeField]
    float[] stepProgressStar = new float[] { 0.0f, 0.2f, 0.4f, 0.6f, 0.8f };

    [SerializeField]
    GameObject skillBoardObject;

    [SerializeField]
    UILabel lblSkillName;

    [SerializeField]
    UILabel lblSkillPercentage;

    [SerializeField] GameObject progressBarSkill;

    [SerializeField]
    GameObject panelTreasure;

    [SerializeField]
    GameObject panelUnlockedSpaceship;

    [SerializeField]
    GameObject PanelDetailResultPage;

    [Range(1, 5)]
    [SerializeField] int userStar;

    [SerializeField]
    AudioClip[] s_starArr;

    [SerializeField]
    AudioClip s_skillProgress;

    [SerializeField]
    AudioClip s_starProgress;
    [SerializeField]
    AudioClip s_excelence;

    [Header("Result Graph Properties")]
    [SerializeField]
    AdaptiveLearningResultProgressGraph resultProgressGraph;

    [SerializeField] GameObject[] starsDetail;
    [SerializeField] GameObject[] starsOnDetail;
    [SerializeField]
    GameObject progressBarStarDetail;

    [SerializeField]
    UILabel lblSkillNameDetail;

    [SerializeField]
    UILabel lblSkillPercentageDetail;

    [SerializeField] GameObject progressBarSkillDetail;

    [Header("Result Score Properties")]

    [SerializeField] UIButton[] buttons;
    [SerializeField] UI2DSprite[] buttonIcons;

    [SerializeField]
    UILabel lblLifeBonus;

    [SerializeField]
    UILabel lblStarBonus;
    
    [SerializeField]
    UILabel lblTimeBonus;
    
    [SerializeField]
    UILabel lblTotalBonus;

    [SerializeField]
    float lifeBonusDuration;

    [SerializeField]
    float starBonusDuration;

    [SerializeField]
    float timeBonusDuration;

    [SerializeField]
    float totalBonusDuration;

    [SerializeField]
    string systemMenuSceneName;

    //for spaceshift process bar
    [SerializeField]
    float currentSkillProgress;
    [SerializeField]
    float updatedSkillProgress;

    /// <summary>
    /// The games-passed count read once in Start. Every puzzle-frame calculation derives from it,
    /// unless the local test value overrides it.
    /// </summary>
    int GetGamesPassedNumber;
    [Header("Puzzle Frame Properties")]
    [SerializeField]
    bool useLocalPassData;

    [Range(1, 25)]
    [SerializeField]
    int testGamePassNumber;
    [SerializeField]
    GameObject[] puzzleFrameObjects;
    [SerializeField]
    Sprite[] spaceShips_Sprite;
    [SerializeField]
    Sprite[] puzzlePieces_Sprite;
    [SerializeField]
    UI2DSprite[] jigsawPuzzleGroup;
    [SerializeField]
    Color[] jigsawPuzzleColor;
    [SerializeField]
    Color[] jigsawPuzzleOutlineColor;
    [SerializeField]
    Color[] jigsawPuzzleLabelColor;
    [SerializeField]
    UI2DSprite[] jigsawSolidColorPuzzlePieces;
    [SerializeField]
    GameObject[] jigsawPuzzleLines;
    [SerializeField]
    UI2DSprite[] jigsawPuzzleReplica;

    [SerializeField]
    Transform puzzleFrameRoot;
    [SerializeField]
    UI2DSprite[] spaceShipSprites;
    [SerializeField]
    UI2DSprite rocketPart2DSprite, overlayLocked, shadow;
    /// <summary>
    /// Cached in Start. SetupJizsawPuzzleAnimationState and CheckIsOnLootBoxExit rely on Start
    /// having run.
    /// </summary>
    Animator panelTreasureAnimator;
    /// <summary>
    /// Index of the five-piece frame the current pass count falls in; set only by
    /// SetupPuzzleFrameID and 0 until then.
    /// </summary>
    int puzzleFrameID;

    [SerializeField]
    GameObject btnOpenBox;

    [SerializeField] AudioSource audio_BGM;
    [SerializeField] AudioClip s_startResultBgm;
    [SerializeField] AudioClip s_loopResultBgm;

    void Start()
    {
        // Read once per page, so later changes to the manager's count are not seen here.
        GetGamesPassedNumber = AdaptiveLearningManager.GetNumberOfGamesPassed();
        Debug.Log(GetGamesPassedNumber);
        panelTreasureAnimator = panelTreasure.GetComponent<Animator>();
    }

    void playBGM() {
        // Loop is set on the source before both clips play. The intro clip is swapped for the loop
        // clip after one intro length, so only the loop clip keeps repeating.
        audio_BGM.loop = true;
        StartCoroutine(animPlayBGM());
    }

    IEnumerator animPlayBGM() {
        audio_BGM.clip = s_startResultBgm;
        audio_BGM.Play();
        // This is a scaled-time wait, so the intro clip's length is measured in game time.
        yield return new WaitForSeconds(s_startResultBgm.length);
        audio_BGM.clip = s_loopResultBgm;
        audio_BGM.Play();
    }

    int numberOfStarsGained, numberOfRemainingLife;
    string skillName;
    List<AdaptiveLearningManager.ResultProgress> resultProgressList;
    AdaptiveLearningManager.AdaptiveLearningResult previousResult, result;
    AudioSource audio;
    float audioVolume;
    public System.Action OnPlaySoundCallBack;

    public void ShowResult(AdaptiveLearningManager.AdaptiveLearningResult previousResultData, AdaptiveLearningManager.AdaptiveLearningResult currentResultData)
    {
        playBGM();
        // The label is the scene name plus the total time to two decimals, for example "SceneName
        // - 12.35 sec(s)".
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.RESULT_PAGE, "Total_Time", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " - " + currentResultData.GetTotalTime().ToString("F2") + " sec(s)");

        if (currentResultData.GetIsPassed())
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.RESULT_PAGE, "Is_Passed", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " - " + currentResultData.GetNumberOfStarsObtained() + " star(s)");
        }
        else
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.RESULT_PAGE, "Is_Failed", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " - " + currentResultData.GetNumberOfStarsObtained() + " star(s)");
        }

        // Both results are kept in fields because RunAnimation and RunResultGraph read them later,
        // across several frames.
        previousResult = previousResultData;
        result = currentResultData;
        audio = GetComponent<AudioSource>();
        // The panel starts invisible and 3000 units above its rest position. RunAnimation fades it
        // in while the TweenPosition slides it down to y 0, keeping its z.
        gameObject.GetComponent<UIPanel>().alpha = 0f;
        TweenPosition panelTween = GetComponent<TweenPosition>();
        panelTween.from = new Vector3(0.0f, 3000.0f, transform.localPosition.z);
        panelTween.to = new Vector3(0.0f, 0.0f, transform.localPosition.z);
        panelTween.enabled = true;
        // The starting volume is saved so the star sequence can lower it to 40% and restore it
        // afterwards.
        audioVolume = audio.volume;
        StartCoroutine(RunAnimation());
    }

    IEnumerator RunAnimation()
    {
        lblSkillNameDetail.text = GameSetting.GetLocalizedString(result.GetSkillName());
        lblSkillPercentageDetail.text = (result.GetSkillPercentage() * 100.0f).ToString("F0") + "%";
        // Fades the panel from alpha 0 to 1 over 0.3 s, with no delay.
        TweenAlpha.Begin(gameObject, 0.3f, 1, 0);

        if (result.GetIsPassed())
        {
            // title
            lblTitle.text = GameSetting.GetLocalizedString("STAGE COMPLETED");
            lblTitleDetail.text = GameSetting.GetLocalizedString("STAGE COMPLETED");

            // star  			
            starBarWin.SetActive(true);

            for (int i = 0; i < result.GetNumberOfStarsObtained(); i++)
            {
                // Each star's bar fill runs for 0.5 s, the same as the wait below, so the fills
                // play one after another. For example, the second star fills from entry 1 to entry
                // 2 of stepProgressStar.
                iTween.ValueTo(gameObject, iTween.Hash("from", stepProgressStar[i], "to", stepProgressStar[i + 1], "time", 0.5f, "onUpdate", "UpdateStarBar"));

                stars_On[i].SetActive(true);
                stars[i].GetComponent<UITweener>().PlayForward();

                audio.volume = audioVolume * 0.4f;
                audio.PlayOneShot(s_starArr[i]);

                yield return new WaitForSeconds(0.5f);

                // The matching star on the detail page is lit only after its main-page star has
                // finished.
                starsOnDetail[i].SetActive(true);
            }
            audio.volume = audioVolume;
            // skill
            lblSkillName.text = GameSetting.GetLocalizedString(result.GetSkillName());
            skillBoardObject.GetComponent<UITweener>().PlayForward();

            // The skill bar is animated over 3 s only if the skill percentage changed. Otherwise
            // it is set directly, with a shorter 1 s pause.
            if (previousResult.GetSkillPercentage() != result.GetSkillPercentage())
            {
                iTween.ValueTo(gameObject, iTween.Hash("from", previousResult.GetSkillPercentage(), "to", result.GetSkillPercentage(), "time", 3, "onUpdate", "UpdateSkillBar", "oncomplete", "onCompleteSkillProgress"));
                yield return new WaitForSeconds(3);
            }
            else
            {
                progressBarSkill.GetComponent<UI2DSprite>().fillAmount = result.GetSkillPercentage();
                lblSkillPercentage.text = (result.GetSkillPercentage() * 100.0f).ToString("F0") + "%";
                yield return new WaitForSeconds(1f);
            }

            // Only a first pass leads to the treasure delivery. From there the flow continues when
            // the player calls openTreasure, not in this coroutine.
            if (previousResult.GetIsPassed())
            {
                yield return new WaitForSeconds(1f);
                PanelDetailResultPage.SetActive(true);
                yield return StartCoroutine(RunResultGraph());
            }
            else
            {
                showDeliveryAnim();
            }

            // On a first pass the win star bar is hidden right after the delivery animation
            // starts, since showDeliveryAnim does not wait.
            starBarWin.SetActive(false);
        }
        else
        {
            // title
            lblTitle.text = GameSetting.GetLocalizedString("STAGE INCOMPLETE");
            lblTitleDetail.text = GameSetting.GetLocalizedString("STAGE INCOMPLETE");

            // star
            starBarLose.SetActive(true);

            yield return new WaitForSeconds(2.5f);
            
            PanelDetailResultPage.SetActive(true);
            yield return StartCoroutine(RunResultGraph());
        }

        // detail
        progressBarStarDetail.GetComponent<UI2DSprite>().fillAmount = result.GetSkillPercentage();
        progressBarSkillDetail.GetComponent<UI2DSprite>().fillAmount = result.GetSkillPercentage();
    }


    IEnumerator RunResultGraph()
    {
        // Waits one frame after the detail panel is activated before touching its buttons.
        yield return null;

        // Buttons stay disabled until every counter has finished, and they are tinted with their
        // own disabled colour. buttonIcons must be at least as long as buttons.
        for (int i = 0; i < buttons.Length; i++)
        {
            UIButton button = buttons[i];
            button.isEnabled = false;
            buttonIcons[i].color = button.disabledColor;
        }

        lblLifeBonus.text = "0";
        lblStarBonus.text = "0";
        lblTimeBonus.text = "0";
        lblTotalBonus.text = "0";

        yield return StartCoroutine(resultProgressGraph.RunGraphAnimation(result));
        yield return new WaitForSeconds(0.5f);

        // The four counters run one after another in this order, each taking its own duration from
        // the Inspector.
        yield return StartCoroutine(textIncreament(lblLifeBonus, 0, result.GetLifeScore(), lifeBonusDuration));
        yield return StartCoroutine(textIncreament(lblStarBonus, 0, result.GetStarScore(), starBonusDuration));
        yield return StartCoroutine(textIncreament(lblTimeBonus, 0, result.GetTimeScore(), timeBonusDuration));
        yield return StartCoroutine(textIncreament(lblTotalBonus, 0, result.GetTotalScore(), totalBonusDuration));

        for (int i = 0; i < buttons.Length; i++)
        {
            UIButton button = buttons[i];
            button.isEnabled = true;
            buttonIcons[i].color = Color.white;
        }
    }

    IEnumerator textIncreament(UILabel _text, int initialValue, int finalValue, float duration)
    {

        // A final value of 0 or less skips the counting and just shows 0.
        if (finalValue > 0)
        {


            float time = 0;
            // Time grows by the frame delta before each frame, and Mathf.Lerp clamps t to 1. For 0
            // to 200 over 2 s, at time 1 the label shows (int)100 = 100. A tick sound plays on
            // every frame.
            do
            {
                time += Time.deltaTime;
                yield return null;
                int value = (int)Mathf.Lerp(initialValue, finalValue, time / duration);
                audio.PlayOneShot(s_starProgress, 0.55f);
                _text.text = value.ToString();
            }
            while (time < duration);

            // Shows the exact final value, since the last lerp step can land just below it after
            // truncation.
            _text.text = finalValue.ToString();
        }
        else
        {
            _text.text = "0";
        }

        // If the label has a TweenScale, it plays forward and the coroutine waits its duration, so
        // the next counter starts after the pop.
        if (_text.GetComponent<TweenScale>())
        {
            _text.GetComponent<TweenScale>().PlayForward();
            yield return new WaitForSeconds(_text.GetComponent<TweenScale>().duration);
        }
    }



    void SetupPuzzleFrameID(int numberOfGamePassed)
    {
        // Zero or negative counts return early, leaving puzzleFrameID at its current value.
        if (numberOfGamePassed <= 0)
            return;

        int puzzleTotalFrame = 5;
        // Frame i holds passes up to (i+1)*5. For 7 passes, frame 0 ends at 5 and 7 > 5, while
        // frame 1 ends at 10 and 7 <= 10, so frame 1 is chosen. Counts above 25 match no frame and
        // leave the ID unchanged.
        for (int i = 0; i < puzzleTotalFrame; i++)
        {
            int totalPuzzlePieces = (i + 1) * puzzleTotalFrame;

            if (numberOfGamePassed <= totalPuzzlePieces)
            {
                puzzleFrameID = i;
                break;
            }
        }
    }

    void SetupPuzzleFrameObjectToFrameRoot()
    {
        // The chosen frame object is moved under the root and given local position zero and unit
        // scale.
        puzzleFrameObjects[GetPuzzleFrameID()].transform.SetParent(puzzleFrameRoot);
        puzzleFrameObjects[GetPuzzleFrameID()].SetActive(true);
        puzzleFrameObjects[GetPuzzleFrameID()].transform.localPosition = Vector3.zero;
        puzzleFrameObjects[GetPuzzleFrameID()].transform.localScale = Vector3.one;

        UI2DSprite[] sprites = puzzleFrameObjects[GetPuzzleFrameID()].GetComponentsInChildren<UI2DSprite>();

        foreach (UI2DSprite sprite in sprites)
        {
            // Depths are raised by 20 only when the result stays below 30, so sprites already at
            // depth 10 or more keep their depth.
            int puzzleDepth = sprite.depth + 20;

            if (puzzleDepth < 30)
                sprite.depth = puzzleDepth;
        }
    }

    void SetupPuzzlePiecesSprite()
    {
        Color transparentColor = Color.white;
        Color blackColor = new Color(1, 1, 1, 0);

        for (int i = 0; i < jigsawPuzzleGroup.Length; i++)
        {
            // Sprites are read from a flat list offset by frame. With 5 pieces per group, frame 1
            // uses sprites 5 to 9.
            jigsawPuzzleGroup[i].sprite2D = puzzlePieces_Sprite[i + GetPuzzleGroupMultipler()];
            // The group sprite is hidden and its solid-colour copy is shown, tinted and labelled
            // with the frame's colours. Of the replicas, only the last is left enabled by this
            // loop.
            jigsawPuzzleGroup[i].enabled = false;
            jigsawSolidColorPuzzlePieces[i].sprite2D = jigsawPuzzleGroup[i].sprite2D;
            jigsawSolidColorPuzzlePieces[i].color = jigsawPuzzleColor[GetPuzzleFrameID()];
            UILabel jigsawSolidColorPuzzleLabel = jigsawSolidColorPuzzlePieces[i].GetComponentInChildren<UILabel>();
            jigsawSolidColorPuzzleLabel.enabled = true;
            jigsawSolidColorPuzzleLabel.color = jigsawPuzzleLabelColor[GetPuzzleFrameID()];
            jigsawPuzzleReplica[i].sprite2D = jigsawPuzzleGroup[i].sprite2D;
            jigsawPuzzleReplica[i].enabled = false;

            if (i == jigsawPuzzleGroup.Length - 1)
            {
                jigsawPuzzleReplica[i].enabled = true;
                break;
            }
        }

        // Line groups 0 and 1 take the frame's outline colour and groups 2 and 3 its fill colour,
        // so jigsawPuzzleLines needs at least four entries.
        for (int i = 0; i < 2; i++)
        {
            UI2DSprite[] sprites = jigsawPuzzleLines[i].GetComponentsInChildren<UI2DSprite>();
            foreach (UI2DSprite sprite in sprites)
            {
                sprite.color = jigsawPuzzleOutlineColor[GetPuzzleFrameID()];
            }
        }

        for (int i = 2; i < 4; i++)
        {
            UI2DSprite[] sprites = jigsawPuzzleLines[i].GetComponentsInChildren<UI2DSprite>();
            foreach (UI2DSprite sprite in sprites)
            {
                sprite.color = jigsawPuzzleColor[GetPuzzleFrameID()];
            }
        }

        //previous unlocked won't animated
        for (int i = 0; i < GetCurrentPuzzlePieceIndex(); i++)
        {
            jigsawPuzzleReplica[i].color = transparentColor;
            jigsawPuzzleReplica[i].enabled = true;
        }
        Debug.Log("PassIndex = " + GetCurrentGamesPassedIndex());
        // These sprites are picked by the overall pass index, not the index within the frame.
        rocketPart2DSprite.sprite2D = puzzlePieces_Sprite[GetCurrentGamesPassedIndex()];
        overlayLocked.sprite2D = puzzlePieces_Sprite[GetCurrentGamesPassedIndex()];
        shadow.sprite2D = puzzlePieces_Sprite[GetCurrentGamesPassedIndex()];
    }

    void SetupJizsawPuzzleAnimationState()
    {
        // The animator takes the within-frame piece index to choose which unlock to play.
        panelTreasureAnimator.SetInteger("UnlockPuzzlePiece", GetCurrentPuzzlePieceIndex());
    }

    void SetupSpaceshipSprite()
    {
        for (int i = 0; i < spaceShipSprites.Length; i++)
        {
            // Every spaceship sprite gets the sprite that belongs to the current frame.
            spaceShipSprites[i].sprite2D = spaceShips_Sprite[GetPuzzleFrameID()];
        }
    }

    void InitializePuzzleFrame(int numberOfGamePassed)
    {
        // Order matters: the frame ID must be set first, because each later step reads it through
        // GetPuzzleFrameID.
        SetupPuzzleFrameID(numberOfGamePassed);
        SetupPuzzleFrameObjectToFrameRoot();
        SetupPuzzlePiecesSprite();
        SetupJizsawPuzzleAnimationState();
        SetupSpaceshipSprite();
    }

    int GetNumberOfGamesPassed()
    {
        // A test override set in the Inspector.
        if (useLocalPassData)
            return testGamePassNumber;

        return GetGamesPassedNumber;
    }



    /// <summary>
    /// Example: with 5 pieces, 7 games passed and frame 1, the index is 7 - 1 - 5 = 1.
    /// </summary>
    int GetCurrentPuzzlePieceIndex()
    {
        int multipleFrameID = jigsawPuzzleGroup.Length * GetPuzzleFrameID();
        int currentPuzzlePieceIndex = GetNumberOfGamesPassed() - 1 - multipleFrameID;

        return currentPuzzlePieceIndex;
    }

    int GetPuzzleFrameID()
    {
        return puzzleFrameID;
    }

    int GetPuzzleGroupMultipler()
    {
        int total = jigsawPuzzleGroup.Length;
        int puzzleID = GetPuzzleFrameID();

        return total * puzzleID;
    }

    int GetCurrentGamesPassedIndex()
    {
        // Example: 7 games passed in frame 1 gives index 6. With no games passed the index is
        // clamped to 0.
        int index = GetNumberOfGamesPassed() - 1;
        if (index < 0)
            index = 0;
        return index;
    }

    /// <summary>
    /// True only when the pass count lands exactly on a frame boundary: 5, 10, 15, 20 or 25. For
    /// example, 10 gives true and 11 gives false.
    /// </summary>
    bool isUnlockNewSpaceShip()
    {
        int puzzleTotalFrame = 5;
        int gamesPassed = GetNumberOfGamesPassed();
        bool isPerfectMatch = false;
        for (int i = 1; i <= puzzleTotalFrame; i++)
        {
            int totalPuzzlePieces = (i) * puzzleTotalFrame;

            if (gamesPassed == totalPuzzlePieces)
            {
                isPerfectMatch = true;
                break;
            }
        }

        return isPerfectMatch;
    }

    //For Process Bar
    void UpdateStarBar(float newPercentage)
    {
        // An iTween onUpdate target called by name from RunAnimation, so renaming it breaks the
        // link. It sets the bar fill and plays a tick.
        progressBarStar.GetComponent<UI2DSprite>().fillAmount = newPercentage;
        audio.PlayOneShot(s_starProgress, 0.55f);
    }

    void UpdateSkillBar(float newPercentage)
    {
        // The iTween onUpdate target for the skill bar, called by name. The source is stopped
        // before each tick is played.
        progressBarSkill.GetComponent<UI2DSprite>().fillAmount = newPercentage;
        lblSkillPercentage.text = (newPercentage * 100.0f).ToString("F0") + "%";
        audio.Stop();
        audio.PlayOneShot(s_skillProgress, 0.55f);
    }

    /// <summary>
    /// The iTween oncomplete target. It stops the tick sound and then notifies any subscriber to
    /// OnPlaySoundCallBack.
    /// </summary>
    void onCompleteSkillProgress()
    {
        audio.Stop();
        if (OnPlaySoundCallBack != null)
        {
            OnPlaySoundCallBack();
        }
    }

    void showDeliveryAnim()
    {
        panelTreasure.SetActive(true);
        panelTreasure.GetComponent<Animator>().Play("TreasureGiftDelivery", -1);
        // Fades the skill board to alpha 0 over 2 s while the delivery animation plays.
        TweenAlpha.Begin(skillBoardObject, 2f, 0, 0);
    }

    public void openTreasure()
    {

        // The button's collider is switched off so the box can only be opened once. A 3D collider
        // is checked first, then a 2D one.
        if (btnOpenBox.GetComponent<BoxCollider>() != null)
        {
            btnOpenBox.GetComponent<BoxCollider>().enabled = false;
        }
        else if (btnOpenBox.GetComponent<BoxCollider2D>() != null)
        {
            btnOpenBox.GetComponent<BoxCollider2D>().enabled = false;
        }

        // The puzzle frame is built before the open animation starts, so the pieces are in place
        // when the box opens.
        InitializePuzzleFrame(GetNumberOfGamesPassed());
        panelTreasure.GetComponent<Animator>().Play("BoxOpenUp LootBoxOpenUp", -1);

        StartCoroutine(demoUnlocked());
    }

    IEnumerator CheckIsOnLootBoxExit()
    {
        // Polls once per frame until the static AnimationTriggerPoint.isTrigger flag is set by the
        // animation, then reveals the current piece's replica in white.
        while (true)
        {
            yield return null;
            // While the animator is inactive, this waits one extra frame before checking the flag.
            if (panelTreasureAnimator.isActiveAndEnabled == false)
                yield return null;

            if (AnimationTriggerPoint.isTrigger)
            {
                jigsawPuzzleReplica[GetCurrentPuzzlePieceIndex()].color = Color.white;
                jigsawPuzzleReplica[GetCurrentPuzzlePieceIndex()].enabled = true;
                yield break;
            }
        }
    }

    IEnumerator demoUnlocked()
    {
        // The reveal poll runs in parallel; the next step follows a fixed 10 s scaled-time wait,
        // whether or not the trigger has fired.
        StartCoroutine(CheckIsOnLootBoxExit());

        yield return new WaitForSeconds(10f);
        // Reaching an exact frame boundary shows the spaceship panel instead of the score page.
        if (isUnlockNewSpaceShip())
        {
            panelUnlockedSpaceship.SetActive(true);
        }
        else
        {
            showResultScore();
        }
    }

    IEnumerator animUnlockJigsawPuzzle()
    {
        yield return new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// Public so it can be called as well as reached from demoUnlocked.
    /// </summary>
    public void showResultScore()
    {
        PanelDetailResultPage.SetActive(true);
        StartCoroutine(RunResultGraph());
    }

    public void backToSystemMenu()
    {
        // Buttons are disabled before the load so they cannot be pressed again during the
        // transition.
        for (int i = 0; i < buttons.Length; i++)
        {
            UIButton button = buttons[i];
            button.isEnabled = false;
            buttonIcons[i].color = button.disabledColor;
        }

        // Returns to the scene of the selected planet, as DataManager reports it.
        SceneTransitionV4.SceneLoad(DataManager.GetSelectedPlanetSceneName(), 0);
    }

    public void retry()
    {


        for (int i = 0; i < buttons.Length; i++)
        {
            UIButton button = buttons[i];
            button.isEnabled = false;
            buttonIcons[i].color = button.disabledColor;
        }

        // Reloads the active scene by name.
        SceneTransitionV4.SceneLoad(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, 0);
    }
}
