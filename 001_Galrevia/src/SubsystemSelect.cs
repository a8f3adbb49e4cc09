using UnityEngine;

/// <summary>
/// Subsystem button of a system box. A tap loads the subsystem's planets in the profile window and
/// marks this button as the selected one.
/// </summary>
public class SubsystemSelect : MonoBehaviour
{
    public int systemNumber;
    // Subsystems count from 1 in the user map.
    public int subsystemNumber = 1;

    public UserInformationWindow userInfoWindow;
    public UIDragScrollView dragScrollView;

    // Shown while this subsystem is the selected one.
    public GameObject[] objectEnableOnSelect;

    void OnClick()
    {
        userInfoWindow.SubsystemSelected(systemNumber, subsystemNumber);

        foreach (SubsystemSelect button in FindObjectsOfType<SubsystemSelect>())
        {
            button.ShowSelected(button == this);
        }
    }

    private void ShowSelected(bool in_isSelected)
    {
        foreach (GameObject g in objectEnableOnSelect)
        {
            g.SetActive(in_isSelected);
        }
    }
}
