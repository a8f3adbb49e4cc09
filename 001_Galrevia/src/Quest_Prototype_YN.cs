/*
 * Keeps player progress in static fields, so the values outlive scene loads. Navigator reads them
 * to restore position and zone locks, and writes the location back on arrival. The same component
 * runs a quest flow on its scene. The panel starts hidden, and showing it rings an alarm every 1.5
 * s. Clicking the alarm reveals the quest board, and accepting loads the quest scene. Start also
 * picks the default or upgraded ship from the stored level and game count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Quest_Prototype_YN : MonoBehaviour
{
    [Header("Save Load")]
    public static int currentUserLevel = 1;
    public static int currentGamePlayed;
    public static int currentCharLocationIndex;
    public static bool currentIsUnlockNewZone;
    public string planetMenuSceneName;

    [Header("Quest Panel")]
    public GameObject loadingPanel;
    public GameObject questPanel;
    public GameObject alarmParent;
    bool isPlayRingAudio;
    public AudioSource alarmAudioSource;
    float ringAudioCountdown;  
    public GameObject questBoardParent;
    public string questGameSceneName;
    public GameObject defaultShipObject;
    public GameObject upgradedShipObject;

    [Header("Others")]
    public GameObject exitTriggerButtonObject;
    public string endSceneName;

    // Start is called before the first frame update
    void Start()
    {
        // Everything is activated here and then scaled to zero by OnOffQuestPanel(false), so the
        // panels stay active but invisible until tweened up.
        loadingPanel.SetActive(false);
        questPanel.SetActive(true);
        alarmParent.SetActive(true);
        questBoardParent.SetActive(true);
        alarmAudioSource.enabled = false;

        OnOffQuestPanel(false);
        Debug.Log($"current level: {currentUserLevel}, game played: {currentGamePlayed}, current location index: {currentCharLocationIndex}");

        // The default ship needs both a level below 4 and fewer than 3 games. For example, level 3
        // with 2 games keeps it, while level 4 or 3 games switches to the upgraded ship.
        if (currentUserLevel < 4 && currentGamePlayed < 3)
        {
            defaultShipObject.SetActive(true);
            upgradedShipObject.SetActive(false);
        }
        else
        {
            defaultShipObject.SetActive(false);
            upgradedShipObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlayRingAudio)
        {
            // The countdown starts at 0, so the first ring plays on the first frame after the
            // panel opens, and again every 1.5 s while isPlayRingAudio stays true.
            ringAudioCountdown -= Time.deltaTime;
            if (ringAudioCountdown <= 0)
            {
                alarmAudioSource.Play();
                ringAudioCountdown = 1.5f;
            }
        }
    }

    /// <summary>
    /// Restores the same values the fields start with.
    /// </summary>
    public static void ResetNavigator()
    {
        Debug.Log("reset navigator data");
        currentUserLevel = 1;
        currentGamePlayed = 0;
        currentCharLocationIndex = 0;
        currentIsUnlockNewZone = false;
    }

    #region BUTTON_ACTION
    public void OnClickBackSpaceButton()
    {
        SceneManager.LoadScene(planetMenuSceneName);
    }

    public void OnClickEndSceneButton()
    {
        SceneManager.LoadScene(endSceneName);
    }
    #endregion

    #region SET_AND_RESET_DATA
    public static void SetUpUserLevel(int in_currentUserLevel)
    {
        currentUserLevel = in_currentUserLevel;
        Debug.Log("currentUserLevel:"+currentUserLevel);
    }

    public static void SetUpGamePlayed(int in_currentGamePlayed)
    {
        currentGamePlayed = in_currentGamePlayed;
        Debug.Log("currentGamePlayed:" + currentGamePlayed);
    }

    public static void SetUpCharPathNodeIndex(int in_currentIndex)
    {
        currentCharLocationIndex = in_currentIndex;
        Debug.Log("currentCharLocationIndex: " + currentCharLocationIndex);
    }

    public static void SetUpIsUnlockNewZone(bool in_isUnlockNewZone)
    {
        currentIsUnlockNewZone = in_isUnlockNewZone;
        Debug.Log("currentIsUnlockNewZone: " + currentIsUnlockNewZone);
    }

    public void OnClickTestQuestButton()
    {
        SetUpUserLevel(3);
        SetUpGamePlayed(2);
        // Reloads the current scene so Start re-reads the new values: level 3 with 2 games still
        // shows the default ship.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    #endregion

    #region QUEST_RELATED
    public void OnOffQuestPanel(bool in_isOn)
    {
        if (in_isOn)
        {
            TweenScale.Begin(questPanel, 0.1f, Vector3.one);
            TweenScale.Begin(alarmParent, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
            alarmAudioSource.enabled = true;
            isPlayRingAudio = true;
        }
        else
        {
            // Hiding sets the scales at once, while showing tweens them. Disabling the source and
            // clearing the flag stops the repeating ring.
            questPanel.transform.localScale = Vector3.zero;
            alarmParent.transform.localScale = Vector3.zero;
            questBoardParent.transform.localScale = Vector3.zero;
            alarmAudioSource.enabled = false;
            isPlayRingAudio = false;
        }
    }

    public void OnClickQuestAlarmButton()
    {
        // Stops the alarm and swaps the alarm icon for the quest board.
        isPlayRingAudio = false;
        alarmAudioSource.enabled = false;
        TweenScale.Begin(alarmParent, 0.1f, Vector3.zero);
        TweenScale.Begin(questBoardParent, 0.3f,Vector3.one).method = UITweener.Method.BounceIn;
    }

    public void OnClickAcceptQuestButton()
    {
        // The loading panel is shown just before the scene load begins.
        loadingPanel.SetActive(true);
        SceneManager.LoadScene(questGameSceneName);
    }
    #endregion
}
