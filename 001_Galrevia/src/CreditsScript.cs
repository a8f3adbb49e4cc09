/*
 * Shows a credits panel that fades in and scrolls its labels, then closes after 30 seconds or when
 * cancel is pressed. Opening hides the credits and tap-to-start buttons and sets
 * backButtonScriptObject.mSceneType to CreditPanel; closing restores both buttons and sets it to
 * ConfirmationPage. Coroutines are started by name so the cancel handler can stop the pending open
 * coroutine before the close runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsScript : MonoBehaviour
{
    public GameObject creditsPanel;
    public GameObject creditsButtonObject, tapToStartButtonObject;

    public GameObject labelsParent;
    public BackButtonScript backButtonScriptObject;

    // Start is called before the first frame update
    void Start()
    {
        creditsPanel.SetActive(false);
        // The scroll tween stays off until the panel opens, so the labels don't move while hidden.
        labelsParent.GetComponent<TweenPosition>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClickCreditsButton()
    {
        StartCoroutine("StartOnCreditsPanelAnimation");
        creditsButtonObject.SetActive(false);
        tapToStartButtonObject.SetActive(false);
        backButtonScriptObject.mSceneType = BackButtonScript.SceneType.CreditPanel;
    }

    public void OnClickCancelButton()
    {
        // Stopping by name ends the 30-second wait, so the automatic close in the opening
        // coroutine cannot run a second time after this one.
        StopCoroutine("StartOnCreditsPanelAnimation");
        StartCoroutine("StartOffCreditsPanelAnimation");
    }

    IEnumerator StartOnCreditsPanelAnimation()
    {
        // Labels go to y -2300 and the panel to alpha 0 before activation, so the panel appears
        // transparent with its labels already at the scroll start.
        labelsParent.transform.localPosition = new Vector3(0,-2300,0);
        creditsPanel.GetComponent<UIPanel>().alpha = 0f;
        creditsPanel.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        TweenAlpha.Begin(creditsPanel, 0.1f, 1f, 0f);
        // Rewinding the position tween makes every opening scroll from its first frame rather than
        // resume where the last one stopped.
        labelsParent.GetComponent<TweenPosition>().ResetToBeginning();
        labelsParent.GetComponent<TweenPosition>().enabled = true;

        // Thirty seconds on the scaled clock after the fade starts, the panel closes itself unless
        // cancel already stopped this coroutine.
        yield return new WaitForSeconds(30);

        StartCoroutine("StartOffCreditsPanelAnimation");
    }

    IEnumerator StartOffCreditsPanelAnimation()
    {
        // Stops the scroll first, then fades the panel out over 0.1 s, and hides it only after
        // that wait.
        labelsParent.GetComponent<TweenPosition>().enabled = false;
        TweenAlpha.Begin(creditsPanel, 0.1f, 0f, 0f);

        yield return new WaitForSeconds(0.1f);

        creditsPanel.SetActive(false);
        creditsButtonObject.SetActive(true);
        tapToStartButtonObject.SetActive(true);
        backButtonScriptObject.mSceneType = BackButtonScript.SceneType.ConfirmationPage;
    }
}
