/*
 * NGUI loading bar created from a Resources prefab under the scene's UIRoot. Awake records the bar
 * sprite's prefab width as the full width. Start empties the bar, fetches the localized suffix and
 * starts the loading animation. SetProgress then takes a value from 0 to 1, scales the bar width
 * by it and writes a percentage label.
 */
using UnityEngine;

public class AnimatedLessonLoadingProgressBar : MonoBehaviour
{

    #region Inspector Setting

    [SerializeField]
    private UI2DSprite progressionBarSprite;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private UILabel descriptionLabel;
    [SerializeField]
    private UILabel progressionLabel;

    #endregion

    private int progressBarFullWidth;
    private string toCompleteLocalizedString;

    #region Unity Function

    private void Awake()
    {
        // Starts the suffix empty, so a SetProgress call made before Start appends nothing instead
        // of null.
        toCompleteLocalizedString = string.Empty;
        progressBarFullWidth = progressionBarSprite.width;
    }

    private void Start()
    {
        toCompleteLocalizedString = GameSetting.GetLocalizedString("to complete");
        // Any width set by SetProgress before Start runs is replaced by zero here.
        progressionBarSprite.width = 0;
        animator.Play("PopCornLoading");
    }

    #endregion



    #region Public Function

    public void SetDescriptionText(string description)
    {
        descriptionLabel.text = description;
    }

    public void SetProgress(float progressValue)
    {
        // Floors the product: with a full width of 400, a value of 0.375 gives 150 pixels and the
        // label shows 37%. Values are not clamped, so 1.2 gives 480.
        progressionBarSprite.width = Mathf.FloorToInt(progressBarFullWidth * progressValue);
        progressionLabel.text = Mathf.FloorToInt(progressValue * 100) + "% " + toCompleteLocalizedString;
    }

    public static AnimatedLessonLoadingProgressBar CreateProgressBar(int panelDepth = 100)
    {
        GameObject progressBarGameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimatedLessonLoadingProgressBar"));
        AnimatedLessonLoadingProgressBar progressbar = progressBarGameObject.GetComponent<AnimatedLessonLoadingProgressBar>();
        UIRoot uiRoot = FindObjectOfType<UIRoot>();

        progressBarGameObject.transform.SetParent(uiRoot.transform, false);
        progressBarGameObject.GetComponent<UIPanel>().depth = panelDepth;
        // Uses the LoadingProgressBar layer rather than the NGUI layer used by the error box.
        GameObjectHelper.SetLayerRecursively(progressBarGameObject, LayerMask.NameToLayer("LoadingProgressBar"));

        return progressbar;
    }

    public void DestroyProgressBar()
    {
        Destroy(gameObject);
    }

    #endregion
}
