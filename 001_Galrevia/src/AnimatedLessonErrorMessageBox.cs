/*
 * Shows an NGUI error popup. CreateErrorMessageBox instantiates the prefab from Resources, parents
 * it under the scene's UIRoot at the given panel depth and fills in the message. It then wires the
 * retry and home buttons and plays the scale tween that reveals the box. Each button first
 * schedules the box for destruction and then runs the caller's action, if one was given. Setting
 * the text starts a recursive pass that lowers the font size one step at a time until the label
 * fits within maxLabelHeight.
 */
using UnityEngine;

public class AnimatedLessonErrorMessageBox : MonoBehaviour {

    #region Inspector Setting

    [SerializeField]
    private TweenScale tweenScale;
    [SerializeField]
    private UILabel messageLabel;
    [SerializeField]
    private UIButton retryButton;
    [SerializeField]
    private UIButton homeButton;

    [SerializeField]
    private int maxFontSize;
    [SerializeField]
    private int maxLabelHeight;

    private int messageLabelHeight;

    private System.Action OnReloadButtonClick;
    private System.Action OnHomeButtonClick;

    #endregion

    private void Start()
    {
        messageLabel.fontSize = maxFontSize;
    }

    void setRetryButtonAction(System.Action onClick)
    {
        // Clearing first means a second call replaces the earlier handlers instead of stacking
        // them.
        retryButton.onClick.Clear();

        // Destroy is deferred until the end of the frame, so the caller's action added next still
        // runs on the same click.
        retryButton.onClick.Add(new EventDelegate( () => DestroyMessageBox()));

        if(onClick != null)
        {
            retryButton.onClick.Add(new EventDelegate(() => onClick()));
        }
    }


    void setHomeButtonAction(System.Action onClick)
    {
        homeButton.onClick.Clear();

        homeButton.onClick.Add(new EventDelegate(() => DestroyMessageBox()));

        if (onClick != null)
        {
            homeButton.onClick.Add(new EventDelegate(() => onClick()));
        }
    }

    void setMessageText(string message)
    {
        messageLabel.text = message;
        autoAdjustFontAndLabelSize(messageLabel);
    }

    /// <summary>
    /// Each recursive call re-reads label.height, so the pass stops once the label reports a height
    /// within maxLabelHeight or the font reaches 0. With a starting font of 30 and a label that
    /// never fits, that is 30 reductions before the log line.
    /// </summary>
    void autoAdjustFontAndLabelSize(UILabel label)
    {
        int labelHeight = label.height;
        int fontSize = label.fontSize;
        UILabel _label = label;

        if (labelHeight <= maxLabelHeight)
        {
            return;
        }
        else if(fontSize == 0) //no more font size to reduce
        {
            Debug.Log("Message are too long, display nothing !");
            return;
        }
        else
        {
            _label.fontSize = fontSize - 1;
            autoAdjustFontAndLabelSize(_label);
        }

    }

    public void DestroyMessageBox()
    {
        Destroy(gameObject);
    }


    public static AnimatedLessonErrorMessageBox CreateErrorMessageBox(string message, System.Action onRetryButtonClick, System.Action onHomeButtonClick, int panelDepth = 2000)
    {
        GameObject messageBoxGameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimatedLessonErrorMessageBox"));
        AnimatedLessonErrorMessageBox messageBox = messageBoxGameObject.GetComponent<AnimatedLessonErrorMessageBox>();
        // Needs a UIRoot in the loaded scene; with none, FindObjectOfType returns null and the
        // SetParent call throws.
        UIRoot uiRoot = FindObjectOfType<UIRoot>();

        // Passing false keeps the prefab's local position, rotation and scale relative to the
        // UIRoot instead of preserving its world transform.
        messageBoxGameObject.transform.SetParent(uiRoot.transform, false);
        // The default depth of 2000 is above the loading bar's default of 100, so under NGUI's
        // depth ordering the error box draws over the bar.
        messageBoxGameObject.GetComponent<UIPanel>().depth = panelDepth;
        GameObjectHelper.SetLayerRecursively(messageBoxGameObject, LayerMask.NameToLayer("NGUI"));
        messageBox.setMessageText(message);
        messageBox.setRetryButtonAction(onRetryButtonClick);
        messageBox.setHomeButtonAction(onHomeButtonClick);

        messageBox.tweenScale.PlayForward();

        return messageBox;
    }
}
