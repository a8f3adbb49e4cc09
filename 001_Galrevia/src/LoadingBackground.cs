/*
 * Drives the loading-screen UI. Start hides the close button, widens this rect to the canvas
 * reference width and sizes the dark background to match. The setters let LoadSceneAdditive show a
 * percentage, a failure message and a close button.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class LoadingBackground : MonoBehaviour
{
    [SerializeField] private CanvasScaler canvasScaler;
    [SerializeField] private Image darkBackground;
    [SerializeField] private Text progressionText;
    [SerializeField] private Button closeButton;

    void Start()
    {
        // The close button stays hidden until setCloseButtonActive is called.
        closeButton.gameObject.SetActive(false);
        //only change Size in X axis, otherwise we will lose our proportion
        float fSpriteWidth = canvasScaler.referenceResolution.x;
        transform.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fSpriteWidth);

        // Reads this rect's size after the widening above, so the dark background covers the same
        // area.
        darkBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, this.GetComponent<RectTransform>().sizeDelta.y);
        setProgressionTextSize(260);
    }

    public void setProgression(float progress)
    {
        // FloorToInt truncates, so 0.999 shows "99%" and only 1 shows "100%".
        progressionText.text = Mathf.FloorToInt(progress * 100f) + "%";
    }

    public void setProgressionTextSize(int size)
    {
        progressionText.fontSize = size;
    }

    public void setProgressionText(string text)
    {
        progressionText.text = text;
    }

    public void setCloseButtonActive()
    {
        closeButton.gameObject.SetActive(true);
    }

    public void addButtonListener(UnityEngine.Events.UnityAction action)
    {
        // AddListener appends, so each call adds one more handler to the button.
        closeButton.onClick.AddListener(action);
    }
}
