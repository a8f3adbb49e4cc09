/*
 * Represents one grade button. It shows one icon and one account panel at a time by activating
 * only the matching child under each parent. SetLocked, SetSwappable and SetUnavailable each
 * choose an icon and panel pair. The button handlers pass the grade string, or the button itself,
 * to Hub_EngineRoom. A static instance and its getters expose this button's objects to static
 * callers.
 */
using UnityEngine;

public class Hub_GradeButton : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so when there are several buttons the last one to start wins. The static
    /// getters read through it and need some button to have started first.
    /// </summary>
    public static Hub_GradeButton _this;
    public bool isPurchased;

    public Transform icon_Parent;
    public Transform account_Parent;

    [Header("Icon Types")]
    public GameObject iconType_Locked;
    public GameObject iconType_Unlocked;

    [Header("Account Types")]
    public GameObject accountType_Price;
    public GameObject accountType_Swap;
    public GameObject accountType_From;
    public GameObject accountType_To;
    public GameObject accountType_Unavailable;

    /// <summary>
    /// Sent to Hub_EngineRoom when grade info or swap confirm is opened.
    /// </summary>
    public string grade = "K";

    #region Gets

    public static GameObject _iconType_Locked() { return _this.iconType_Locked; }
    public static GameObject _iconType_Unlocked() { return _this.iconType_Unlocked; }
    public static GameObject _accountType_Price() { return _this.accountType_Price; }
    public static GameObject _accountType_Swap() { return _this.accountType_Swap; }
    public static GameObject _accountType_From() { return _this.accountType_From; }
    public static GameObject _accountType_To() { return _this.accountType_To; }
    public static GameObject _accountType_Unavailable() { return _this.accountType_Unavailable; }

    #endregion

    #region Unity Basic Methods

    private void Start()
    {
        _this = GetComponent<Hub_GradeButton>();
    }

    #endregion

    #region Other Methods

    /// <summary>
    /// Only direct children of icon_Parent are checked, so if icon is not one of them, every child
    /// ends up hidden.
    /// </summary>
    public void SetIconTo(GameObject icon)
    {
        foreach (Transform child in icon_Parent)
        {
            if (child.gameObject == icon) { child.gameObject.SetActive(true); }
            else { child.gameObject.SetActive(false); }
        }
    }

    /// <summary>
    /// Uses the same rule as SetIconTo, applied to the children of account_Parent.
    /// </summary>
    public void SetAccountTo(GameObject acc)
    {
        foreach (Transform child in account_Parent)
        {
            if (child.gameObject == acc) { child.gameObject.SetActive(true); }
            else { child.gameObject.SetActive(false); }
        }
    }

    // Grade Stuff

    public void SetLocked()
    {
        SetIconTo(iconType_Locked);
        SetAccountTo(accountType_Price);
    }

    public void SetSwappable() 
    {
        SetIconTo(iconType_Unlocked);
        SetAccountTo(accountType_Swap);
    }

    public void SetUnavailable()
    {
        SetIconTo(iconType_Unlocked);
        SetAccountTo(accountType_Unavailable);
    }

    // Button Functions

    public void OpenGradeInfo()
    {
        Hub_EngineRoom.GradeInfo_Open(grade);
    }

    public void OpenParentLogin()
    {
        // Unlike the other two handlers, this passes the button itself rather than its grade.
        Hub_EngineRoom.ParentLogin_Open(this);
    }

    public void OpenSwapConfrim()
    {
        Hub_EngineRoom.SwapConfirm_Open(grade);
    }

    #endregion
}
