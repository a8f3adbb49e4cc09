using UnityEngine;

/// <summary>
/// Planet entry in the table of contents' topic details. A tap takes the planet menu to that
/// planet's system, subsystem and scroll position.
/// </summary>
public class TableOfContents_TopicChangeOnTap : MonoBehaviour
{
    public UI2DSprite spriteRenderer;
    public UILabel labelPlanetName;

    public float scrollViewPos;
    public int systemNumber;
    public int subsystemNumber;
    public int planetNumber;
    public int planetID = -1;

    void OnClick()
    {
        UserInformationWindow.mUserInfo.TableOfContents_TopicSelected(scrollViewPos, systemNumber, subsystemNumber, planetNumber, planetID);
    }
}
