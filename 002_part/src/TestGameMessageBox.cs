/*
 * Test hook driven from the inspector. It hides a button, shows a 2D message box with the
 * configured title, message, auto-close flag and depth, and turns the button back on from the
 * box's click callback.
 */
using UnityEngine;

public class TestGameMessageBox : MonoBehaviour
{
    public int panelDepth;
    public int boxHeight;

    public GameObject buttonObject;

    public string title = string.Empty;
    public string message = string.Empty;

    public bool isAutoClosed = true;

    public Vector3 boxLocalPosition = Vector3.zero;

    public void ShowMessageBox()
    {
        buttonObject.SetActive(false);

        GameMessageBox box = GameMessageBox.ShowMessageBox2D(title, message, new GameMessageBox.OnClickCallback(OnClick))
            .SetIsAutoClosed(isAutoClosed)
            .SetDepth(panelDepth);

        // A zero position or a non-positive height keeps the prefab's own values.
        if (boxLocalPosition != Vector3.zero)
        {
            box.SetLocalPosition(boxLocalPosition);            
        }

        if (boxHeight > 0)
        {
            box.SetHeight(boxHeight);
        }
    }

    private void OnClick(GameMessageBox _event)
    {
        Debug.Log("Button Clicked!");

        buttonObject.SetActive(true);
    }
}
