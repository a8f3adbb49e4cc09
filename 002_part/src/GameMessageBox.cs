/*
 * Creates modal message boxes from prefabs under Resources, parents them to the scene's UI root
 * and keeps a static list of open boxes so the newest can be closed or checked. ShowMessageBox
 * instantiates a prefab and calls SetUp, which wires each button to its matching callback and then
 * to the auto-close handler. The Smart and Universal variants then size the box to its message and
 * hide the side bars on short boxes. The Universal variant also places the message, sets the
 * button width and label, and handles depth in 3D. The setters return the box so they can be
 * chained after a Show call.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[AddComponentMenu("Zap Zap Math/Message Box/Game Message Box")]
public class GameMessageBox : MonoBehaviour
{
    public delegate void OnClickCallback(GameMessageBox messageBox);

    [SerializeField]
    private Transform panelForPosition;

    [SerializeField]
    private UI2DSprite panelForHeight;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private UIButton[] buttonList;

    /// <summary>
    /// Assigned in SetUp, so SetDepth works only on a box created through ShowMessageBox.
    /// </summary>
    private UIPanel thisUiPanel;

    /// <summary>
    /// When true, any button click destroys the box after that button's callback has run.
    /// </summary>
    private bool isAutoClosed = true;

    /// <summary>
    /// Shared by all boxes and created on first use, in creation order, so the last entry is the
    /// newest box still open.
    /// </summary>
    private static List<GameMessageBox> gameMessageBoxList;

    /// <summary>
    /// Button i gets callbacks[i]. Extra buttons only close the box, extra callbacks are ignored,
    /// and null entries add no handler.
    /// </summary>
    private void SetUp(string title, string message, params OnClickCallback[] callbacks)
    {
        titleLabel.text = title;
        messageLabel.text = message;

        if (buttonList.Length > 0)
        {
            for(int i = 0; i < buttonList.Length; i++)
            {
                UIButton currentButton = buttonList[i];

                if (i < callbacks.Length)
                {
                    // Copied into a local so that each closure keeps its own callback rather than
                    // a shared loop variable.
                    OnClickCallback _callbackEvent = callbacks[i];                    

                    if(_callbackEvent != null)
                    {
                        currentButton.onClick.Add(new EventDelegate(delegate ()
                        {
                            _callbackEvent(this);
                        }));
                    }
                }

                // Added after the user's callback, so the callback runs before the box is closed.
                currentButton.onClick.Add(new EventDelegate(ProcessClickEvent));
            }
        }

        thisUiPanel = GetComponent<UIPanel>();
    }

    public GameMessageBox SetIsAutoClosed(bool isAutoClosed)
    {
        this.isAutoClosed = isAutoClosed;
        return this;
    }

    public GameMessageBox SetLocalPosition(Vector3 localPosition)
    {
        this.panelForPosition.localPosition = localPosition;
        return this;
    }

    public GameMessageBox SetDepth(int depth)
    {
        this.thisUiPanel.depth = depth;
        return this;
    }

    public GameMessageBox SetHeight(int height)
    {
        panelForHeight.height = height;

        return this;
    }

    public int GetHeight()
    {
        return panelForHeight.height;
    }

    public UILabel GetMessageLabel()
    {
        return messageLabel;
    }

    /// <summary>
    /// Adds the extra height to the label's height and caps the result. E.g. extra 806 with a label
    /// 300 tall gives 1106. A label 1000 tall gives 1806, which is above a 1720 cap, so the box
    /// becomes 1720, the label 914, and the text shrinks to fit.
    /// </summary>
    public GameMessageBox SetAutoHeightBasedOnMessage(int extraHeightForBoxResizingBasedOnMessage, int maximumBoxHeight){
        panelForHeight.height = messageLabel.height + extraHeightForBoxResizingBasedOnMessage;

        if (panelForHeight.height > maximumBoxHeight)
        {
            panelForHeight.height = maximumBoxHeight;
            messageLabel.height = maximumBoxHeight - extraHeightForBoxResizingBasedOnMessage;
            messageLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
        }

        return this;
    }

    private void ProcessClickEvent()
    {
        // With auto-close off, the box stays until the caller removes it, for example through
        // DestroyMessageBox from a callback.
        if (isAutoClosed)
        {
            DestroyMessageBox(this);
        }
    }

    public static GameMessageBox ShowMessageBox2D(string title, string message, params OnClickCallback[] callbacks)
    {
        return ShowMessageBox("Prefabs/GameMessageBox_2D", title, message, callbacks);
    }

    public static GameMessageBox ShowSmartMessageBox2D(string title, string message, params OnClickCallback[] callbacks)
    {
        // With these numbers the box is at least 806 tall and at most 1720, and it is shifted 10
        // units up.
        GameMessageBox newMessageBox = ShowMessageBox("Prefabs/GameMessageBox_2D_Smart", title, message, callbacks)
            .SetAutoHeightBasedOnMessage(806, 1720)
            .SetLocalPosition(new Vector3(0, 10, 0));

        //The base box don't need the shining bars
        if (newMessageBox.GetHeight() < 1100)
        {
            newMessageBox.transform.Find("Bar_Left").gameObject.SetActive(false);
            newMessageBox.transform.Find("Bar_Right").gameObject.SetActive(false);
        }

        return newMessageBox;
    }

    public static GameMessageBox ShowMessageBox3D(string title, string message, params OnClickCallback[] callbacks)
    {
        return ShowMessageBox("Prefabs/GameMessageBox_3D", title, message, callbacks);
    }

    public static GameMessageBox ShowSmartMessageBox3D(string title, string message, params OnClickCallback[] callbacks)
    {
        GameMessageBox newMessageBox = ShowMessageBox("Prefabs/GameMessageBox_3D_Smart", title, message, callbacks)
             .SetAutoHeightBasedOnMessage(806, 1720)
             .SetLocalPosition(new Vector3(0, 10, 0));

        //The base box don't need the shining bars
        if (newMessageBox.GetHeight() < 1100)
        {
            newMessageBox.transform.Find("Bar_Left").gameObject.SetActive(false);
            newMessageBox.transform.Find("Bar_Right").gameObject.SetActive(false);
        }

        return newMessageBox;
    }

    public static GameMessageBox ShowSmartMessageBoxUniversal(string title, string message, params OnClickCallback[] callbacks)
    {
        // Uses the localized "OK" label and a 300-wide button.
        return ShowSmartMessageBoxUniversal(title, message, GameSetting.GetLocalizedString("OK"), 300, callbacks);
    }

    public static GameMessageBox ShowSmartMessageBoxUniversal(string title, string message, string buttonLabel, float buttonWidth, params OnClickCallback[] callbacks)
    {
        return ShowSmartMessageBoxUniversal("Prefabs/GameMessageBox_Universal_Smart_2", title, message, buttonLabel, buttonWidth, callbacks);
    }

    public static GameMessageBox ShowSmartMessageBoxUniversal(string prefabPath, string title, string message, string buttonLabel, float buttonWidth, params OnClickCallback[] callbacks)
    {
        // This variant adds 660 instead of 806, so short messages give a smaller box.
        GameMessageBox newMessageBox = ShowMessageBox(prefabPath, title, message, callbacks)
             .SetAutoHeightBasedOnMessage(660, 1720)
             .SetLocalPosition(new Vector3(0, 10, 0));

        var panelTransform = newMessageBox.transform;

        //The base box don't need the shining bars
        if (newMessageBox.GetHeight() < 1100)
        {
            panelTransform.Find("Bar_Left").gameObject.SetActive(false);
            panelTransform.Find("Bar_Right").gameObject.SetActive(false);
        }

        //Reposition the Message Label if the box height is smaller than default box height
        var itemMessageLabel = newMessageBox.GetMessageLabel();
        // Moves a short label down by half the difference; e.g. a label 135 tall moves down by
        // (195 - 135) * 0.5 = 30.
        if (itemMessageLabel.height < 195)
        {
            itemMessageLabel.transform.localPosition -= new Vector3(0, (195 - itemMessageLabel.height) * 0.5f, 0);
        }

        //Set Button Appropriate Position
        Transform buttonObject = panelTransform.Find("Button_OK");
        var widget = buttonObject.GetComponent<UIWidget>();
        float halvedButtonWidth = buttonWidth * 0.5f;
        // Anchors both sides to the horizontal centre with offsets of minus and plus half the
        // width; e.g. width 300 spans -150 to +150.
        widget.leftAnchor.Set(0.5f, -halvedButtonWidth);
        widget.rightAnchor.Set(0.5f, halvedButtonWidth);

        //Change Label of buttonObject to buttonLabel
        var buttonLabelObject = buttonObject.Find("Label").GetComponent<UILabel>();
        buttonLabelObject.text = buttonLabel;

        //3D CASE
        if (GameSetup.GetCurrentGameDimensionType() == GameSetup.GameDimensionType.THREE_DIMENSIONAL)
        {
            //Change button z position to minus
            var buttonPos = buttonObject.localPosition;
            buttonPos.z = -1f;
            buttonObject.localPosition = buttonPos;
        
            var panelPos = panelTransform.position;
            // The panel is also moved to the depth configured in GameSetup.
            panelPos.z = GameSetup.Z_POSITION_OF_GAME_MESSAGE_BOX;
            panelTransform.position = panelPos;
        }

        return newMessageBox;
    }

    public static GameMessageBox ShowMessageBox(string prefabPath, string title, string message, params OnClickCallback[] callbacks)
    {
        // SetParent with false keeps the prefab's local layout instead of its world position.
        UIRoot currentGuiRoot = FindObjectOfType<UIRoot>();
        GameObject createdGameMessageBoxObject = Instantiate(Resources.Load(prefabPath)) as GameObject;
        createdGameMessageBoxObject.transform.SetParent(currentGuiRoot.transform, false);

        GameMessageBox createdGameMessageBox = createdGameMessageBoxObject.GetComponent<GameMessageBox>();
        createdGameMessageBox.SetUp(title, message, callbacks);

        if (gameMessageBoxList == null)
        {
            gameMessageBoxList = new List<GameMessageBox>();
        }

        gameMessageBoxList.Add(createdGameMessageBox);

        return createdGameMessageBox;
    }

    /// <summary>
    /// Unity destroys the object at the end of the frame, but the box leaves the list at once, so
    /// HasMessageBox reflects the change immediately.
    /// </summary>
    public static void DestroyMessageBox(GameMessageBox messageBox){
        Destroy(messageBox.gameObject);
        gameMessageBoxList.Remove(messageBox);
    }

    public static void DestroyLastMessageBox()
    {
        if (gameMessageBoxList != null && gameMessageBoxList.Count > 0)
        {
            // Closes the most recently shown box that is still open.
            GameMessageBox messageBox = gameMessageBoxList[gameMessageBoxList.Count - 1];

            DestroyMessageBox(messageBox);
        }
    }

    public static bool HasMessageBox()
    {
        if(gameMessageBoxList == null)
        {
            return false;
        }
        return gameMessageBoxList.Count > 0;
    }
}
