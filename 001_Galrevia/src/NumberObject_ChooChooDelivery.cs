/*
 * Holds the label and highlight sprite for one shown number. Text is read and written through the
 * label, and the sprite is reset to highlightColor every time the highlight is shown or hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberObject_ChooChooDelivery : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private UI2DSprite highlight;
    [SerializeField]
    private Color highlightColor;

    public void SetLabel(string value)
    {
        label.text = value;
    }

    public string GetLableString()
    {
        return label.text;
    }

    public UILabel GetUILable()
    {
        return label;
    }

    public void SetHighlightActive(bool enable)
    {
        highlight.color = highlightColor;
        highlight.enabled = enable;
    }
}
