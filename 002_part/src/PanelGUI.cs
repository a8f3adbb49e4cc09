/*
 * Shows and hides the two hint button objects, and passes a hint click to the UI manager
 * singleton, which plays the hint animation.
 */
using UnityEngine;

public class PanelGUI : MonoBehaviour {

    [SerializeField] private GameObject hintButtonOneObject;
    [SerializeField] private GameObject hintButtonTwoObject;

    // --------------------
    // Public Methods
    // --------------------

    public void ShowHintButtonOne()
    {
        hintButtonOneObject.SetActive(true);
    }

    public void HideHintButtonOne()
    {
        hintButtonOneObject.SetActive(false);
    }

    public void ShowHintButtonTwo()
    {
        hintButtonTwoObject.SetActive(true);
    }

    public void HideHintButtonTwo()
    {
        hintButtonTwoObject.SetActive(false);
    }

    public void ClickToShowHint()
    {
        UiManager_ZapZapMath.Instance.ShowHintAnimation();
    }
}
