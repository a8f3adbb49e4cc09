/*
 * Runs the hub settings popup. Start collects the five tab objects and hides them. PopUp_Open and
 * PopUp_Close fade the blocker and scale the panel together while holding
 * Hub_SceneManager.isAnimating. PopUp_ChangeTab shows one tab at a time, opening credits through
 * its IndividualWindow. The language buttons pass a fixed code to
 * GameUtilZap.SetSelectedLanguageCode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hub_Settings : MonoBehaviour
{
    private static Hub_Settings _this;

    public TweenAlpha blocker_TweenAlpha;
    public TweenScale settings_TweenScale;

    public GameObject settings_Main;
    public GameObject settings_Language;
    public GameObject settings_Audio;
    public GameObject settings_Credits;
    public GameObject settings_LogOut;

    private List<GameObject> list_SettingsTabs = new List<GameObject>();

    private void Start()
    {
        _this = this;

        blocker_TweenAlpha.ResetToBeginning();
        settings_TweenScale.ResetToBeginning();
        // The scale tween takes the fade's duration so that a single WaitForSeconds covers both.
        settings_TweenScale.duration = blocker_TweenAlpha.duration;

        list_SettingsTabs.Add(settings_Main);
        list_SettingsTabs.Add(settings_Language);
        list_SettingsTabs.Add(settings_Audio);
        list_SettingsTabs.Add(settings_Credits);
        list_SettingsTabs.Add(settings_LogOut);

        // All tabs start hidden. PopUp_Open then shows the main tab.
        foreach (GameObject tab in list_SettingsTabs)
        {
            tab.SetActive(false);
        }
    }

    public void PopUp_Open()
    {
        StartCoroutine(PopUp_Open_IEnum());
    }
    private IEnumerator PopUp_Open_IEnum()
    {
        // Skipped while any hub animation holds the shared flag, so a second tap during a
        // transition does nothing.
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;
            PopUp_ChangeTab(settings_Main);
            blocker_TweenAlpha.PlayForward();
            settings_TweenScale.PlayForward();
            yield return new WaitForSeconds(blocker_TweenAlpha.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }

    public void PopUp_Close()
    {
        StartCoroutine(PopUp_Close_IEnum());
    }
    private IEnumerator PopUp_Close_IEnum()
    {
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;
            blocker_TweenAlpha.PlayReverse();
            settings_TweenScale.PlayReverse();
            yield return new WaitForSeconds(blocker_TweenAlpha.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }

    /// <summary>
    /// Deactivates every other tab. If tabToOn is not in the list, all tabs end up hidden. Credits
    /// is never activated directly; its IndividualWindow opens it instead.
    /// </summary>
    public void PopUp_ChangeTab(GameObject tabToOn)
    {
        foreach (GameObject tab in list_SettingsTabs)
        {
            if (tab != tabToOn)
            {
                tab.SetActive(false);
            }
            else
            {
                //Open specific windows for credits portion
                if (tabToOn != settings_Credits)
                {
                    tab.SetActive(true);
                }
                else
                {
                    settings_Credits.GetComponent<IndividualWindow>().OpenWindow();
                }
            }
        }
    }

    //Change language
    public void ChangeLanguage_US()
    {
        GameUtilZap.SetSelectedLanguageCode("en-us");
    }
    public void ChangeLanguage_MS()
    {
        GameUtilZap.SetSelectedLanguageCode("ms");
    }
    public void ChangeLanguage_CN()
    {
        GameUtilZap.SetSelectedLanguageCode("zh-CN");
    }
    public void ChangeLanguage_SP()
    {
        GameUtilZap.SetSelectedLanguageCode("es");
    }
    public void ChangeLanguage_RU()
    {
        GameUtilZap.SetSelectedLanguageCode("ru");
    }
}
