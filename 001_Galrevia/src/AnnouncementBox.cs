/*
 * Opens a message box from a Resources prefab and then turns it into an announcement by swapping
 * in an icon for its type. Each static Show variant goes through ShowAnnouncementBox. That method
 * opens the box with GameMessageBox, sizes it to its message, and only then calls SetUp on the
 * AnnouncementBox component the prefab must carry. SetUp looks the type id up in iconDataList and
 * loads the matching sprite by path. The universal variant also adjusts its side bars and depth
 * after the box is shown.
 */
using UnityEngine;

/// <summary>
/// <para>Used for showing the opening announcement before a Text-based activity starts.</para>
/// 
/// <para>The opening announcement that describes the activity to the user.</para>
/// 
/// <para>Used for displaying Title TypeBox.</para>
/// </summary>
[AddComponentMenu("Zap Zap Math/Message Box/Announcement Box")]
[RequireComponent(typeof(GameMessageBox))]
public class AnnouncementBox : MonoBehaviour
{

    /// <summary>
    /// One inspector row that pairs an announcement type id with the Resources path of its icon
    /// sprite.
    /// </summary>
    [System.Serializable]
    public class MessageTypeIconData
    {
        [SerializeField]
        private int iconTypeId = 0;

        [SerializeField]
        private string iconSpritePath = string.Empty;

        /// <summary>
        /// Getter function for icon type identifier assigned to this icon data.
        /// </summary>
        /// <returns></returns>
        public int GetIconTypeId()
        {
            return iconTypeId;
        }

        /// <summary>
        /// Getter function for icon sprite asset path.
        /// </summary>
        /// <returns></returns>
        public string GetIconSpritePath()
        {
            return iconSpritePath;
        }
    }

    /// <summary>
    /// Type icon 2D sprite object.
    /// Make sure that this is a child of the ContentsWrapper object.
    /// </summary>
    [SerializeField]
    private UI2DSprite messageTypeIcon;

    [SerializeField]
    private MessageTypeIconData[] iconDataList;

    /// <summary>
    /// Function to be called after calling AnnouncementBox.Show...
    /// </summary>
    public void SetUp(int announcementType)
    {
        // When no row matches, the icon keeps whatever sprite the prefab already had.
        MessageTypeIconData tempIconData = GetIconData(announcementType);
        if (tempIconData != null)
        {
            // The path goes to Resources.Load as is, so it must be relative to a Resources folder
            // and leave out the file extension.
            messageTypeIcon.sprite2D = Resources.Load<Sprite>(tempIconData.GetIconSpritePath());
            // Resizes the widget to the new sprite's native size.
            messageTypeIcon.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Scans in list order, so if two rows share a type id the first one wins; null comes back when
    /// none match.
    /// </summary>
    private MessageTypeIconData GetIconData(int typeId)
    {
        for (int i = 0; i < iconDataList.Length; i++)
        {
            MessageTypeIconData i_iconData = iconDataList[i];

            if (i_iconData.GetIconTypeId() == typeId)
            {
                return i_iconData;
            }
        }

        return null;
    }

    public static GameMessageBox ShowAnnouncementBox2D(int announcementType, string title, string message, params GameMessageBox.OnClickCallback[] callbacks)
    {
        // 1270 and 1720 go to ShowAnnouncementBox as the extra height and the maximum height for
        // the message-based resize, and the box is then moved to local (0, 15, 0).
        return ShowAnnouncementBox("Prefabs/AnnouncementBox_2D", 1270, 1720, announcementType, title, message, callbacks)
            .SetLocalPosition(new Vector3(0, 15, 0));
    }

    public static GameMessageBox ShowAnnouncementBox3D(int announcementType, string title, string message, params GameMessageBox.OnClickCallback[] callbacks)
    {
        return ShowAnnouncementBox("Prefabs/AnnouncementBox_3D", 1270, 1720, announcementType, title, message, callbacks)
            .SetLocalPosition(new Vector3(0, 15, 0));
    }

    public static GameMessageBox ShowAnnouncementBoxUniversal(int announcementType, string title, string message, params GameMessageBox.OnClickCallback[] callbacks)
    {
        GameMessageBox tempMessageBoxComponent = ShowAnnouncementBox("Prefabs/AnnouncementBox_Universal", 1270, 1720, announcementType, title, message, callbacks)
            .SetLocalPosition(new Vector3(0, 15, 0));

        // Turn off decorations on sides if height is less than reference height.
        Transform i_transformComponent = tempMessageBoxComponent.transform;

        // The height is read after the auto-resize. A box that ends up at 900 hides both side
        // bars, while one at 1100 or more keeps them.
        if (tempMessageBoxComponent.GetHeight() < 1100)
        {
            i_transformComponent.Find("Bar_Left").gameObject.SetActive(false);
            i_transformComponent.Find("Bar_Right").gameObject.SetActive(false);
        }

        // If local dimension type is 3D, then change z position of some objects.
        if (GameSetup.GetCurrentGameDimensionType() == GameSetup.GameDimensionType.THREE_DIMENSIONAL)
        {

            // OK button.
            Transform tempTransform = i_transformComponent.Find("Button_OK");
            // In 3D mode the OK button is pulled to local z -1.
            Vector3 tempVector3 = tempTransform.localPosition;
            tempVector3.z = -1f;
            tempTransform.localPosition = tempVector3;

            // Whole object.
            tempVector3 = i_transformComponent.position;
            // This sets world z, not local z, so the box lands at the shared message-box depth
            // whatever its parent is.
            tempVector3.z = GameSetup.Z_POSITION_OF_GAME_MESSAGE_BOX;
            i_transformComponent.position = tempVector3;
        }

        return tempMessageBoxComponent;
    }

    public static GameMessageBox ShowAnnouncementBox(string prefabPath, int extraHeightForBoxResizingBasedOnMessage, int maximumBoxHeight,
        int announcementType, string title, string message, params GameMessageBox.OnClickCallback[] callbacks)
    {
        GameMessageBox tempMessageBoxComponent = GameMessageBox.ShowMessageBox(prefabPath, title, message, callbacks)
            .SetAutoHeightBasedOnMessage(extraHeightForBoxResizingBasedOnMessage, maximumBoxHeight);

        // SetUp has to come after ShowMessageBox because the AnnouncementBox component exists only
        // on the instantiated box; a prefab without one makes this line throw.
        tempMessageBoxComponent.GetComponent<AnnouncementBox>().SetUp(announcementType);
        return tempMessageBoxComponent;
    }
}
