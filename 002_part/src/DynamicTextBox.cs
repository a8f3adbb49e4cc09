/*
 * Sizes a UI Text to fit its message and then fits a background Image around that text. Awake
 * caches both RectTransforms. Start can fix the text width, sets a default height cap and adds a
 * ContentSizeFitter, then calls ShowMessage. ShowMessage sets the text and starts a coroutine that
 * lets the fitter measure the text for one frame and then freezes the result. The coroutine caps
 * the height and sizes the background from the text size plus padding and the offset up to a top
 * marker.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DynamicTextBox : MonoBehaviour
{
    [SerializeField]
    private string msg = string.Empty;

    [SerializeField]
    private float horizontalPadding;

    [SerializeField]
    private float bottomPadding;

    [SerializeField]
    private float fixedWidth;

    [SerializeField]
    private float heightLimit;

    [SerializeField]
    private Image backgroundRef;

    [SerializeField]
    private Text messageRef;

    [SerializeField]
    private Transform backgroundTopPoint;

    private RectTransform backgroundRectTransform;
    private RectTransform messageRectTransform;

    private ContentSizeFitter messageContentSizeFitter;

    private void Awake()
    {
        backgroundRectTransform = backgroundRef.GetComponent<RectTransform>();
        messageRectTransform = messageRef.GetComponent<RectTransform>();
    }

    private void Start()
    {
        if (fixedWidth > 0)
        {
            messageRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.fixedWidth);
        }

        // A non-positive limit falls back to the text's height as laid out in the scene, so by
        // default the text never grows taller than its design size.
        if (heightLimit <= 0)
        {
            heightLimit = messageRectTransform.rect.height;
        }

        messageContentSizeFitter = messageRectTransform.gameObject.AddComponent<ContentSizeFitter>();

        ShowMessage(msg);
    }

    private void ShowMessage(string message)
    {
        messageRef.text = message;
        StartCoroutine(RunUpdating());
    }

    private IEnumerator RunUpdating()
    {
        messageContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        // Waits one frame so the layout pass can apply the preferred height before it is read
        // below.
        yield return null;

        // Switching the fitter off stops it from overriding the height cap set next.
        messageContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

        if (messageRectTransform.rect.height > heightLimit)
        {
            messageRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightLimit);
        }

        messageRef.resizeTextForBestFit = true;

        float _width = messageRectTransform.rect.width + horizontalPadding * 2;
        // Adds the vertical gap, measured in background-local space, from the text pivot up to
        // backgroundTopPoint; e.g. text 200 tall, marker 40 above the text pivot and bottomPadding
        // 20 give a background 260 tall.
        float _height = messageRectTransform.rect.height + (backgroundRectTransform.InverseTransformPoint(backgroundTopPoint.position).y - backgroundRectTransform.InverseTransformPoint(messageRectTransform.position).y) + bottomPadding;

        backgroundRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _width);
        backgroundRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _height);
    }
}
