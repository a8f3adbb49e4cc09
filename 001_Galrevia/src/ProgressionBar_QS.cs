/*
 * Drives a question-progress strip in which status items slide left together as answers arrive.
 * SetupProgressionBar must run first: it sizes the holder and clip mask for one to five questions,
 * lays the statuses out in a row and sets the left edge that marks an item as scrolled out.
 * UpdateProgressionBar then starts a coroutine that marks the answered item and, once scrolling
 * has begun, slides every item 130 units left over one second. After that second, items past the
 * left edge are cleared and moved to the right end of the row, so a fixed set of items can be
 * reused for any number of answers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProgressionBar_QS : MonoBehaviour {

    [Header ("Progression Bar Setup")]
    public UI2DSprite progressionHolder;
    public UIPanel progressionMask;
    /// <summary>
    /// Sizes per question: the holder grows by 164 and the mask clip by 129 for each question, and
    /// statuses sit 130 apart; the literal 130 in UpdateBar and moveToBack must match
    /// progressionStatusOffsetX.
    /// </summary>
    private int progressionHolderWidth = 164;
    private float progressionMaskWidth = 129;
    private float progressionMaskHeight = 95;
    private float progressionStatusOffsetX = 130f;
    /// <summary>
    /// Local x of the leftmost visible slot, set by SetupProgressionBar; a status further left than
    /// this counts as scrolled out.
    /// </summary>
    private float pointToMoveForward;
    /// <summary>
    /// Becomes true once the answered index reaches indexToMoveForward and is never cleared in this
    /// class, so every later answer scrolls the bar.
    /// </summary>
    private bool startMoving;
    public List<ProgressionStatus_QS> progressionStatus;
    public int indexToMoveForward;

    #region Singleton:ProgressionBar_QS

    private static ProgressionBar_QS _instance;

    /// <summary>
    /// Finds the first instance in the scene on first use and caches it; it stays null if the scene
    /// has none.
    /// </summary>
    public static ProgressionBar_QS Instance {
        get { if (_instance == null) { _instance = GameObject.FindObjectOfType<ProgressionBar_QS>(); } return _instance; }
    }

    #endregion

    /// <summary>
    /// Stores each status's list position, which moveToBack uses to find the neighbour that a
    /// recycled item lines up behind.
    /// </summary>
    private void Start () {
        for (int i = 0; i < progressionStatus.Count; i++) {
            progressionStatus[i].currentIndex = i;
        }
    }

    private void Update () {

    }

    /// <summary>
    /// For n = 3, indexToMoveForward is 2, the holder is 492 wide, the clip is 387 wide and
    /// statuses start at x = -130, 0, 130, 260 and onward. Any n outside 1 to 5 sets only
    /// indexToMoveForward.
    /// </summary>
    public void SetupProgressionBar (int numberOfQuestion) {
        indexToMoveForward = (numberOfQuestion - 1);
        switch (numberOfQuestion) {
            case 1:
                var _progressionStatusInitialPositionCase1 = new Vector3 (0f, 0f, 0f);
                pointToMoveForward = 0f;
                progressionHolder.width = (progressionHolderWidth * numberOfQuestion);
                progressionMask.baseClipRegion = new Vector4 (0f, 0f, (progressionMaskWidth * numberOfQuestion), progressionMaskHeight);
                for (int i = 0; i < progressionStatus.Count; i++) {
                    progressionStatus[i].transform.localPosition = _progressionStatusInitialPositionCase1 + new Vector3 (progressionStatusOffsetX * i, 0f, 0f);
                }
                break;
            case 2:
                // Each case starts 65 units further left than the one before, which keeps the row
                // centred on the wider clip.
                var _progressionStatusInitialPositionCase2 = new Vector3 (-65f, -1.25f, 0f);
                pointToMoveForward = -65f;
                progressionHolder.width = (progressionHolderWidth * numberOfQuestion);
                progressionMask.baseClipRegion = new Vector4 (0f, 0f, (progressionMaskWidth * numberOfQuestion), progressionMaskHeight);
                for (int i = 0; i < progressionStatus.Count; i++) {
                    progressionStatus[i].transform.localPosition = _progressionStatusInitialPositionCase2 + new Vector3 (progressionStatusOffsetX * i, 0f, 0f);
                }
                break;
            case 3:
                var _progressionStatusInitialPositionCase3 = new Vector3 (-130f, -1.25f, 0f);
                pointToMoveForward = -130f;
                progressionHolder.width = (progressionHolderWidth * numberOfQuestion);
                progressionMask.baseClipRegion = new Vector4 (0f, 0f, (progressionMaskWidth * numberOfQuestion), progressionMaskHeight);
                for (int i = 0; i < progressionStatus.Count; i++) {
                    progressionStatus[i].transform.localPosition = _progressionStatusInitialPositionCase3 + new Vector3 (progressionStatusOffsetX * i, 0f, 0f);
                }
                break;
            case 4:
                var _progressionStatusInitialPositionCase4 = new Vector3 (-195f, -1.25f, 0f);
                pointToMoveForward = -195f;
                progressionHolder.width = (progressionHolderWidth * numberOfQuestion);
                progressionMask.baseClipRegion = new Vector4 (0f, 0f, (progressionMaskWidth * numberOfQuestion), progressionMaskHeight);
                for (int i = 0; i < progressionStatus.Count; i++) {
                    progressionStatus[i].transform.localPosition = _progressionStatusInitialPositionCase4 + new Vector3 (progressionStatusOffsetX * i, 0f, 0f);
                }
                break;
            case 5:
                var _progressionStatusInitialPositionCase5 = new Vector3 (-260f, -1.25f, 0f);
                pointToMoveForward = -260f;
                progressionHolder.width = (progressionHolderWidth * numberOfQuestion);
                progressionMask.baseClipRegion = new Vector4 (0f, 0f, (progressionMaskWidth * numberOfQuestion), progressionMaskHeight);
                for (int i = 0; i < progressionStatus.Count; i++) {
                    progressionStatus[i].transform.localPosition = _progressionStatusInitialPositionCase5 + new Vector3 (progressionStatusOffsetX * i, 0f, 0f);
                }
                break;
        }
    }

    /// <summary>
    /// Once scrolling has started, every status slides 130 left over one second, unless
    /// isReachCounter is true. The status at index is then marked, so index must be a valid list
    /// position.
    /// </summary>
    public void UpdateBar (bool condition, int index, bool isReachCounter) {
        if (index >= indexToMoveForward) {
            startMoving = true;
        }
        if (startMoving && !isReachCounter) {
            for (int i = 0; i < progressionStatus.Count; i++) {
                var _tweenPosition = TweenPosition.Begin (progressionStatus[i].gameObject, 1f, new Vector3 (progressionStatus[i].transform.localPosition.x - 130f, -1.25f, 0f));
                _tweenPosition.PlayForward ();
            }
        }
        progressionStatus[index].isCorrectOrWrong (condition);
    }

    /// <summary>
    /// Runs after the slide. Any status now left of pointToMoveForward is flagged and its look
    /// cleared. With three questions the edge is -130, so a status slid from -130 to -260
    /// qualifies.
    /// </summary>
    public void checkIsInFront () {
        for (int i = 0; i < progressionStatus.Count; i++) {
            if (progressionStatus[i].transform.localPosition.x < pointToMoveForward) {
                progressionStatus[i].isHideInside = true;
                progressionStatus[i].reset ();
            }
        }
    }

    /// <summary>
    /// Moves flagged statuses to the right end, 130 past the list neighbour before them; item 0
    /// wraps to follow the last item, which turns the list into a ring. The loop runs in list
    /// order, so a neighbour moved earlier in the same pass is already in its new place.
    /// </summary>
    public void moveToBack () {
        foreach (var _status in progressionStatus) {
            if (_status.isHideInside) {
                if (_status.currentIndex == 0) {
                    _status.transform.localPosition = new Vector3 (progressionStatus[progressionStatus.Count - 1].transform.localPosition.x + 130f, progressionStatus[progressionStatus.Count - 1].transform.localPosition.y, progressionStatus[progressionStatus.Count - 1].transform.localPosition.z);
                } else {
                    _status.transform.localPosition = new Vector3 (progressionStatus[_status.currentIndex - 1].transform.localPosition.x + 130f, progressionStatus[_status.currentIndex - 1].transform.localPosition.y, progressionStatus[_status.currentIndex - 1].transform.localPosition.z);
                }
                // currentIndex equals the list position, so this clears the flag on _status
                // itself.
                progressionStatus[_status.currentIndex].isHideInside = false;
            }
        }
    }

    public void UpdateProgressionBar (bool condition, int index, bool isEndGame) {
        StartCoroutine (IEUpdateProgressionBar (condition, index, isEndGame));
    }

    /// <summary>
    /// The one-second wait matches the slide tween's length, so positions are final before
    /// checkIsInFront reads them.
    /// </summary>
    private IEnumerator IEUpdateProgressionBar (bool condition, int index, bool isEndGame) {
        UpdateBar (condition, index, isEndGame);
        yield return new WaitForSeconds (1f);
        checkIsInFront ();
        yield return new WaitForSeconds (0.1f);
        moveToBack ();
    }
}
