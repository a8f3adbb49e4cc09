/*
 * Lets the player pick a comparison sign and an integer. A centered scroll of number cells runs
 * from -rangeFromZero to rangeFromZero, and an arrow button flips between > and <. Centering
 * changes play left or right ticks. currentSiblingIndex is shared with
 * P331_NumberScrollerAudioManager so that a cell already ticked during a drag is not ticked again.
 */
using UnityEngine;

public class P331_NumberScroller : MonoBehaviour
{
    [SerializeField] private P331_NumberNode nodePrefab;
    [SerializeField] private UILabel questionLabel;

    [SerializeField] private int rangeFromZero;

    [Header("SFX")]
    [SerializeField] private AudioClip rightAudio;
    [SerializeField] private AudioClip leftAudio;

    [SerializeField] private UIButton arrowToggler;
    [SerializeField] private TweenScale arrowToggleTween;
    private Transform arrowTransform;

    private P331_NumberScrollerAudioManager audioScrollPlayer;
    private UIGrid grid;
    private UICenterOnChild centerOnChild;
    private UIDragScrollView dragScrollView;

    private bool isToggledGreater;

    private Transform zeroNode;

    public int getFocusedNodeNumber => centerOnChild.centeredObject.GetComponent<P331_NumberNode>().number;
    /// <summary>
    /// Reads like "&gt;-3": the sign followed by the centered cell's number.
    /// </summary>
    public string getAnswer => (isToggledGreater ? ">" : "<") + centerOnChild.centeredObject.GetComponent<P331_NumberNode>().number;
    public string getGreaterOrLessSymbol => isToggledGreater ? ">" : "<";

    /// <summary>
    /// The getter reports only the drag state; the setter switches drag, tick audio and the arrow
    /// button together.
    /// </summary>
    public bool interactable
    {
        get => dragScrollView.enabled;
        set
        {
            dragScrollView.enabled = value;
            audioScrollPlayer.enabled = value;
            arrowToggler.enabled = value;
        }
    }

    private void Awake()
    {
        audioScrollPlayer = GetComponentInChildren<P331_NumberScrollerAudioManager>();
        grid = GetComponentInChildren<UIGrid>();
        centerOnChild = GetComponentInChildren<UICenterOnChild>();
        dragScrollView = GetComponentInChildren<UIDragScrollView>();

        arrowTransform = arrowToggleTween.GetComponent<Transform>();

        EventDelegate toggleArrow = new EventDelegate(this, "OnClickArrowToggler");
        EventDelegate.Set(arrowToggler.onClick, toggleArrow);

        // Cells are created in order, so sibling index i holds i - rangeFromZero. With
        // rangeFromZero 20 there are 41 cells, -20 to 20, and index 20 is zero.
        int totalSize = rangeFromZero * 2 + 1;
        for (int i = 0; i < totalSize; i++)
        {
            P331_NumberNode newNode = Instantiate(nodePrefab, grid.transform, false);
            if (i == rangeFromZero)
            {
                zeroNode = newNode.transform;
            }
            newNode.SetData(i - rangeFromZero);
        }
        grid.Reposition();

        centerOnChild.onCenter += OnCenterOnChild;
    }

    /// <summary>
    /// Returns to the zero cell with OnCenterOnChild detached, so the reset plays no tick. It then
    /// shows the question and picks &gt; or &lt; at random, each with even chance, since
    /// Random.Range(0, 2) gives 0 or 1.
    /// </summary>
    public void SetData(GameManager_P331_AL.ResponseQuestion_P331.P331_Question question)
    {
        //NOTE: Suppress onCenter
        centerOnChild.onCenter -= OnCenterOnChild;
        centerOnChild.CenterOn(zeroNode);
        centerOnChild.onCenter += OnCenterOnChild;

        questionLabel.text = question.question;

        arrowTransform.localScale = Vector3.zero;
        isToggledGreater = Random.Range(0, 2) < 1;
        if (isToggledGreater)
        {
            arrowToggleTween.PlayForward();
        }
        else
        {
            arrowToggleTween.PlayReverse();
        }
    }

    private void OnClickArrowToggler()
    {
        isToggledGreater = !isToggledGreater;
        if (isToggledGreater)
        {
            arrowToggleTween.PlayForward();
        }
        else
        {
            arrowToggleTween.PlayReverse();
        }
    }

    /// <summary>
    /// A sibling index below the shared one means a lower number and plays leftAudio, and one above
    /// plays rightAudio. An equal index plays nothing, which covers cells the drag manager has
    /// already ticked.
    /// </summary>
    private void OnCenterOnChild(GameObject go)
    {
        int newSiblingIndex = go.transform.GetSiblingIndex();

        if (newSiblingIndex == audioScrollPlayer.currentSiblingIndex)
        {
            return;
        }

        SoundManager_ZapZapMath.Instance.PlaySoundEffect(newSiblingIndex < audioScrollPlayer.currentSiblingIndex ? leftAudio : rightAudio);
        audioScrollPlayer.currentSiblingIndex = newSiblingIndex;
    }
}
