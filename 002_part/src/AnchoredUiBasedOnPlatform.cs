using UnityEngine;

/// <summary>
/// Lays out UI anchored to a frame for the device it runs on: on a mobile device the first pair
/// (frame, UI) is used, elsewhere the second. The widgets of the chosen UI, anchored to that
/// frame, read their anchors again so they fit it once it has settled.
/// </summary>
public class AnchoredUiBasedOnPlatform : MonoBehaviour
{
    public void UpdateAnchoredUIs(Transform mobileAnchor, Transform otherAnchor, Transform mobileUi, Transform otherUi)
    {
        Transform anchoredUi = Application.isMobilePlatform ? mobileUi : otherUi;
        if (anchoredUi == null)
        {
            return;
        }
        foreach (UIRect uiRect in anchoredUi.GetComponentsInChildren<UIRect>(true))
        {
            uiRect.UpdateAnchors();
        }
    }
}
