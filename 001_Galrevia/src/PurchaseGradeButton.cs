/*
 * Relays purchase and swap button presses to the shared UserInformationWindow.mUserInfo, passing
 * this button's stringGrade so one component serves every grade key.
 */
using UnityEngine;

public class PurchaseGradeButton : MonoBehaviour
{
    public GameObject objectBlocker;
    public GameObject objectSwapMain;
    public GameObject objectSwapFrom, objectSwapHighlight, objectSwapTo, objectUnswappable;
    public GameObject objectStatusLocked, objectStatusUnlocked;
    /// <summary>
    /// Set for each button; "K" is only the default.
    /// </summary>
    public string stringGrade = "K";


    // Purchasing grade.
    public void PurchaseGrade()
    {
        UserInformationWindow.mUserInfo.PurchaseGradeKey(stringGrade);
    }
    // Swap grade.
    public void SwapGrade()
    {
        UserInformationWindow.mUserInfo.KeySwapButton(stringGrade);
    }
    public void SwapOtherGrade()
    {
        UserInformationWindow.mUserInfo.KeySwapButtonOther(stringGrade);
    }
}
