/*
 * Runs a settings panel that pauses the game while open. Confirming a new time or a difficulty
 * resumes time and reloads the current scene so the change takes effect. The panel is hidden by
 * scaling it to zero and shown with a scale tween, and its label is filled from the main script's
 * per-level timer.
 */
using UnityEngine;

public class DemoSettingScript : MonoBehaviour {

    //script references
    public P08_ScriptManager mainGameScript;

    //game object references
    public GameObject timeDifficultySettingPanel;
    public GameObject gameTimeInputWidgetObject;

    //class references
    public UILabel gameTimeInputUILabelClass;

    public int currentDifficulty;
    public int currentGameTime;

    // Use this for initialization
    void Start () {
        timeDifficultySettingPanel.transform.localScale = Vector3.zero;
    }

    // Update is called once per frame
    void Update () {
        
    }

    public void OnClickTimeDifficultySettingButton()
    {
        Time.timeScale = 0;
        TweenScale.Begin(timeDifficultySettingPanel, 0.1f, new Vector3(1, 1, 1));
        gameTimeInputUILabelClass.text = mainGameScript.timerPerLvl.ToString();
    }


    public void OnClickCancelButton()
    {
        timeDifficultySettingPanel.transform.localScale = Vector3.zero;
        Time.timeScale = 1;
    }

    public void OnChangeGameTime ()
    {
        // int.Parse throws if the label text is not a whole number, so nothing is saved and the
        // scene does not reload.
        int currentGameTime = int.Parse(gameTimeInputUILabelClass.text);
        mainGameScript.SetUpNewGameTime(currentGameTime);
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void OnClickDifficulty (string in_difficultyString)
    {
        // Storing the choice in PlayerPrefs lets it outlive the scene reload below.
        PlayerPrefs.SetString("playerSelectedDiff", in_difficultyString);

        // Time.timeScale carries over scene loads, so without this reset the reloaded scene would
        // start paused.
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
