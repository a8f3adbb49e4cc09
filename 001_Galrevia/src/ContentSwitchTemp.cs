/*
 * Toggles the content view each time it runs. Every instance shares one static flag, so it swaps
 * the content button against the scroll view, icons and top bar, hides the description box, and
 * hides the planets or restores them.
 */
using UnityEngine;

public class ContentSwitchTemp : MonoBehaviour {

    public GameObject contentBtn, descBox, scrollView, planets, topCenter, iconCont, uIManager;

    /// <summary>
    /// Being static, flag and pBool are shared by every instance and persist across scenes; flag
    /// starts true.
    /// </summary>
    private static bool flag = true, pBool;

    public UI2SFX sfx;

    // Use this for initialization
    void Start () {

        uIManager = GameObject.FindGameObjectWithTag (Tagger.uImanager);
        sfx = uIManager.GetComponent<UI2SFX>();
    }
	
    private void OnClick()
    {
        ReactivateMenuStuff();
    }

    public void ReactivateMenuStuff()
    {
        sfx.PlaySubButtonClip();
        contentBtn.SetActive(flag);
        scrollView.SetActive(!flag);
        iconCont.SetActive(!flag);

        // Hiding planets that are showing sets pBool, so the next call brings them back; planets
        // that were already hidden without pBool stay hidden.
        if (planets.activeSelf) {
            planets.SetActive(false);
            pBool = true;
        }
        else if (pBool && !planets.activeSelf)
        {
            planets.SetActive(true);
            pBool = false;
        }

        if (descBox.activeSelf) {
            descBox.SetActive(false);
        }

        topCenter.SetActive(!flag);

        // The flip comes last, so every SetActive above uses the state from before this call.
        flag = !flag;
    }
}
