/*
 * Manages a popup that leads to a web dashboard. The icon button grows the popup in and cancel
 * shrinks it out. The go button shrinks it, records in PlayerPrefs that the dashboard is known,
 * and then opens dashboardURL. The exclamation mark icon stays visible across sessions until that
 * stored flag is 1.
 */
using UnityEngine;
using System.Collections;

public class LinkToWebDashboardScript : MonoBehaviour
{

    public GameObject dashboardIconButtonObject;
    public GameObject exclaimationMarkIconObject;
    public GameObject[] colliderObjectToTurnOnOff;

    public GameObject goToDashboardPanel;

    public string dashboardURL;

    int loadedIsKnowDashboard;

    void Start()
    {
        goToDashboardPanel.SetActive(false);

        // Defaults to 0 when the key has never been saved, so a first run shows the exclamation
        // mark.
        loadedIsKnowDashboard = PlayerPrefs.GetInt("isKnowDashboard", 0);
        CheckIsKnowDashboard(loadedIsKnowDashboard);
    }

    void Update()
    {

    }

    public void OnClickDashboardIconButton()
    {
        Debug.Log("open dashboard panel");
        // Coroutines here are started by name, so each coroutine method must keep exactly the name
        // given in its string.
        StartCoroutine("StartOnGoToDashboardPanelAnimation");
    }

    public void OnClickCancelButton()
    {
        Debug.Log("off dashboard panel");
        StartCoroutine("StartOffGoToDashboardPanelAnimation");
    }

    public void OnClickGoToWebDashboardButton()
    {
        Debug.Log("go to dashboard webside");
        PlayerPrefs.SetInt("isKnowDashboard", 1);
        // Updates the icon at once rather than re-reading PlayerPrefs.
        CheckIsKnowDashboard(1);
        StartCoroutine("StartOffAndGoToDashboardWebsiteAnimation");
    }

    void CheckIsKnowDashboard(int in_isKnowDashboard)
    {
        if(in_isKnowDashboard == 0)
        {
            exclaimationMarkIconObject.SetActive(true);
        }
        else
        {
            exclaimationMarkIconObject.SetActive(false);
        }
    }

    IEnumerator StartOnGoToDashboardPanelAnimation ()
    {
        goToDashboardPanel.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        goToDashboardPanel.SetActive(true);
        TweenScale.Begin(goToDashboardPanel, 0.1f, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(0.1f);  
    }

    IEnumerator StartOffGoToDashboardPanelAnimation ()
    {
        goToDashboardPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        // Resets to full size before shrinking to 0.1 over 0.1 s, then hides the panel once that
        // time has passed.
        TweenScale.Begin(goToDashboardPanel, 0.1f, new Vector3(0.1f, 0.1f, 0.1f));
        yield return new WaitForSeconds(0.1f);
        goToDashboardPanel.SetActive(false);
    }

    IEnumerator StartOffAndGoToDashboardWebsiteAnimation ()
    {
        goToDashboardPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        TweenScale.Begin(goToDashboardPanel, 0.1f, new Vector3(0.1f, 0.1f, 0.1f));
        yield return new WaitForSeconds(0.1f);
        goToDashboardPanel.SetActive(false);
        // The URL opens only after the panel has been hidden.
        Application.OpenURL(dashboardURL);
    }
}
