/*
 * Plays a tick each time a drag moves the scroll view by one cell. It tracks the drag in screen
 * pixels and sets currentSiblingIndex to the cell being passed. Cell sizes are scaled by
 * Screen.height / 1920. SetUp replaces the defaults of 20 cells each side, 88 units wide.
 */
using UnityEngine;

public class P331_NumberScrollerAudioManager : MonoBehaviour
{
    public UIScrollView scrollView;

    [Header("SFX")]
    [SerializeField] private AudioClip rightAudio;
    [SerializeField] private AudioClip leftAudio;

    private Vector2 cumulativeDrag;
    private int horizontalHalfLength;

    private float screenMultiplier = 1;
    private int cellWidth = 88;
    private int rangeFromZero = 20;
    private int scaledCellWidth;
    private float scaledHorizontalHalfLength;

    private int nextRightSoundXPos;
    private int nextLeftSoundXPos;

    [HideInInspector]
    public int currentSiblingIndex;
    private bool isPressed;

    private void Awake()
    {
        // Example at 1080 pixels high: multiplier 0.5625, scaled cell (int)49.5 = 49, drag limit
        // 49 × 20 + 5.625 = 985.625, unscaled half length 1760. The index starts at 20, the zero
        // cell.
        screenMultiplier = Screen.height / 1920f;
        scaledCellWidth= (int)(cellWidth * screenMultiplier);
        scaledHorizontalHalfLength = (scaledCellWidth * rangeFromZero) + (10f * screenMultiplier);
        horizontalHalfLength = rangeFromZero * cellWidth;
        
        currentSiblingIndex = rangeFromZero;
    }

    public void SetUp(int rangeFromZero, int cellWidth)
    {
        this.rangeFromZero = rangeFromZero;
        this.cellWidth = cellWidth;

        screenMultiplier = Screen.height / 1920f;
        scaledCellWidth = (int)(cellWidth * screenMultiplier);
        scaledHorizontalHalfLength = (scaledCellWidth * rangeFromZero) + (10f * screenMultiplier);
        horizontalHalfLength = rangeFromZero * cellWidth;

        currentSiblingIndex = rangeFromZero;
    }

    /// <summary>
    /// On press the drag total starts from the panel's clip offset, snapped to a multiple of
    /// cellWidth, with tick thresholds one scaled cell either side.
    /// </summary>
    private void OnPress(bool pressed)
    {
        if (!enabled)
        {
            return;
        }
        
        if (pressed)
        {
            isPressed = true;
            cumulativeDrag = scrollView.panel.clipOffset * screenMultiplier;
            cumulativeDrag.x = Mathf.RoundToInt(-cumulativeDrag.x / (cellWidth)) * cellWidth;
            nextRightSoundXPos = (int)(cumulativeDrag.x - scaledCellWidth);
            nextLeftSoundXPos = (int)(cumulativeDrag.x + scaledCellWidth);
        }
        else
        {
            isPressed = false;
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (!enabled)
        {
            return;
        }

        if (!isPressed)
        {
            return;
        }

        cumulativeDrag.x += delta.x;

        // Drags past the scaled half length on either side play no ticks.
        if (Mathf.Abs(cumulativeDrag.x) > scaledHorizontalHalfLength)
        {
            return;
        }

        // A leftward drag crossing the threshold moves to the next higher index. With multiplier
        // 1, cell 88 and range 20, threshold -88 gives (88 + 1760) / 88 = 21, and the thresholds
        // then move to 0 and -176.
        if (cumulativeDrag.x < nextRightSoundXPos)
        {
            currentSiblingIndex = (-Mathf.RoundToInt(nextRightSoundXPos / screenMultiplier) + horizontalHalfLength) / cellWidth;
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(rightAudio);
            nextLeftSoundXPos = nextRightSoundXPos + scaledCellWidth;
            nextRightSoundXPos -= scaledCellWidth;
        }

        // The mirror case for a rightward drag: threshold 88 gives (-88 + 1760) / 88 = 19, a lower
        // index, and plays leftAudio.
        if (cumulativeDrag.x > nextLeftSoundXPos)
        {
            currentSiblingIndex = (-Mathf.RoundToInt(nextLeftSoundXPos / screenMultiplier) + horizontalHalfLength) / cellWidth;
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(leftAudio);
            nextRightSoundXPos = nextLeftSoundXPos - scaledCellWidth;
            nextLeftSoundXPos += scaledCellWidth;
        }
    }
}
