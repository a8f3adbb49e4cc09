/*
 * An NGUI drag-and-drop answer tile that reports being picked up, released and dropped through
 * three events. Released on its home container, it springs back to the position captured in Awake.
 * Dropped anywhere else, it hides itself and reports its answerId. A controller can then call
 * ReturnToTray to bring it back, or ResetItem to fully restore parent, position, scale, colours
 * and label for a new question. RevealAnswer later shrinks or restores the tile after a delay.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class P325_DragDropAnswer : UIDragDropItem
{
    public class OnDropAnswerEvent : UnityEvent<int>
    { }
    public class OnPickedUpEvent : UnityEvent<Transform>
    { }
    
    /// <summary>
    /// Event delegate triggered when the object ends up on something other than the initial container.
    /// </summary>
    private OnDropAnswerEvent _onDropAnswer = new OnDropAnswerEvent();
    public OnDropAnswerEvent onDropAnswer
    {
        get { return _onDropAnswer; }
        set { _onDropAnswer = value; }
    }

    /// <summary>
    /// Event delegate triggered when the drag drop answer is picked up
    /// </summary>
    private OnPickedUpEvent _onPickedUp = new OnPickedUpEvent();
    public OnPickedUpEvent onPickedUp
    {
        get { return _onPickedUp; }
        set { _onPickedUp = value; }
    }


    /// <summary>
    /// Event delegate triggered when the drag drop answer is released
    /// </summary>
    private UnityEvent _onReleased = new UnityEvent();
    public UnityEvent onReleased
    {
        get { return _onReleased; }
        set { _onReleased = value; }
    }

    /// <summary>
    /// Set by SetAnswerId to the tile's index in the controller's list, and sent with onDropAnswer
    /// when the tile is dropped away from home.
    /// </summary>
    [SerializeField]
    private int answerId;

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private UI2DSprite[] darkerShades;

    [SerializeField]
    private UI2DSprite surface;


    [Header("Orange Colours")]
    [SerializeField]
    private Color lightOrange;
    [SerializeField]
    private Color darkOrange;

    [Header("Purple Colours")]
    [SerializeField]
    private Color lightPurple;
    [SerializeField]
    private Color darkPurple;


    private TweenScale tweenScale;
    /// <summary>
    /// Captured in Awake. ResetItem and ReturnToPosition both send the tile back here.
    /// </summary>
    private Vector3 originalPosition;
    /// <summary>
    /// The nearest container above the tile at Awake. Its reparentTarget counts as home, both for
    /// the drop check and for resets.
    /// </summary>
    private UIDragDropContainer par;

    public void SetAnswerId(int id)
    {
        answerId = id;
    }

    protected override void Awake()
    {
        base.Awake();
        tweenScale = GetComponent<TweenScale>();
        par = GetComponentInParent<UIDragDropContainer>();
        originalPosition = transform.localPosition;
        // The tile must be held 0.25 s before a drag begins.
        pressAndHoldDelay = 0.25f;

        // Keeps the label text from Awake so ResetItem can restore it.
        labelString = label.text;
    }
    
    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        // Lifts the picked-up tile: scale 1.1 and 50 units higher in local space.
        mTrans.localScale = new Vector3(1.1f, 1.1f, 1.1f);

        Vector3 pos = mTrans.localPosition;
        pos.y += 50;
        mTrans.localPosition = pos;

        onPickedUp.Invoke(mTrans);
    }

    protected override void OnDragDropEnd()
    {
        base.OnDragDropEnd();

        mPressed = false;
        onReleased.Invoke();
        mTrans.localScale = Vector3.one;

        // Still parented to home means the drop missed a target, so the tile springs back.
        // Otherwise it hides, zeroes its local position and reports its id.
        if (mParent == par.reparentTarget)
        {
            ReturnToPosition();
        }
        else
        {
            gameObject.SetActive(false);
            mTrans.localPosition = Vector3.zero;
            _onDropAnswer.Invoke(answerId);
        }
    }

    public void ResetItem()
    {
        mTrans.parent = par.reparentTarget;
        // NGUI is notified of the new parent, and mParent is synced so the next drag end treats
        // the tile as home.
        NGUITools.MarkParentAsChanged(gameObject);
        mParent = mTrans.parent;
        mTrans.localPosition = originalPosition;
        mTrans.localScale = Vector3.one;
        gameObject.SetActive(true);

        // Restores the orange scheme; the purple colours are not applied in this class.
        for (int i = 0; i < darkerShades.Length; i++)
        {
            darkerShades[i].color = darkOrange;
        }
        surface.color = lightOrange;
        label.text = labelString;
    }

    public void ReturnToTray()
    {
        mTrans.parent = par.reparentTarget;
        NGUITools.MarkParentAsChanged(gameObject);
        ReturnToPosition();
        gameObject.SetActive(true);
    }


    private void ReturnToPosition()
    {
        // Springs back in local space with strength 13, ignoring time scale.
        SpringPosition sp = SpringPosition.Begin(gameObject, originalPosition, 13f);
        sp.ignoreTimeScale = true;
        sp.worldSpace = false;
    }

    private string answerValue;

    public void SetAnswerValue (string answer)
    {
        answerValue = answer;
    }

    public void RevealAnswer(bool isCorrect, float delay)
    {
        StartCoroutine(DelayReveal(isCorrect, delay));
    }

    /// <summary>
    /// A wrong tile shrinks to zero over 0.333 s. A correct one scales to one over 0.5 s.
    /// </summary>
    private IEnumerator DelayReveal(bool isCorrect, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (!isCorrect)
        {
            tweenScale.to = Vector3.zero;
            tweenScale.duration = .333f;
        }
        else
        {
            tweenScale.to = Vector3.one;
            tweenScale.duration = .5f;
        }
        
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
    }

    private string labelString;
}
