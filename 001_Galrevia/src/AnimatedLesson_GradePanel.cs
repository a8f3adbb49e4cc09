/*
 * Runs one grade card in the scrolling grade list: it opens into an expanded view with video
 * previews and a play button, closes back into the list, and plays the ticket sequence before a
 * lesson loads. Opening raises the depth, blocks clicks behind the card, scrolls the list so the
 * card sits at the top offset, and then tweens it open. Closing reverses the tweens and scrolls
 * back to the centre offset, then restores depth and input. isPanelOpen turns true only when the
 * open animation ends and false only when the close ends, so clicks and Close calls in between are
 * ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galrevia.SystemActionExtensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnimatedLesson_GradePanel : MonoBehaviour
{
    [Header("Panel Information")]
    [SerializeField] private GameSetup.GameGrade _gameGrade;
    [SerializeField] private Color panelColor;
    [SerializeField] private Color panelInnerColor;
    [SerializeField] private Color panelThicknessColor;

    [Header("Panel Information Component")]
    [SerializeField] private UILabel label;
    [SerializeField] private List<UI2DSprite> panelColorSprites;
    [SerializeField] private List<UI2DSprite> panelInnerColorSprites;
    [SerializeField] private List<UI2DSprite> panelThicknessColorSprites;

    /// <summary>
    /// Offsets added to the scroll position that puts this card at the scroll panel's origin; top
    /// is used when opening and center when closing.
    /// </summary>
    [Header("Offset Position")]
    [SerializeField] private Vector3 center;
    [SerializeField] private Vector3 top;

    [Header("Current Panel")]
    [SerializeField] private UIPanel panel;
    /// <summary>
    /// Depth used while the card sits in the list; expandDepth is applied while it is open.
    /// </summary>
    [SerializeField] private int originalDepth;
    [SerializeField] private int expandDepth;
    
    [Header("Close Panel Component")]
    [SerializeField] private UIEventTrigger closeClicker;
    
    [Header("Drag and Click Component")]
    [SerializeField] private BoxCollider2D boxCollider2D;
    [SerializeField] private UIDragScrollView dragScrollView;
    
    [Header("Blocker-Prevent Click Through")]
    [SerializeField] private BoxCollider2D blocker2D;
    
    [Header("Close and Open Animation Component")]
    [SerializeField] private TweenPosition tweenPos;
    [SerializeField] private TweenScale tweenScale;

    [Header("Video Selection")]
    [SerializeField] private AnimatedLesson_VideoSelection videoSelection;

    [Header("Ticket")]
    [SerializeField] private AnimatedLesson_TicketSlot ticketSlot;

    [Header("Play Button")]
    [SerializeField] private AnimatedLesson_PlayButton playButton;
    
    private bool isPanelOpen;
    private bool isReadyToLoadAnimatedLesson;
    /// <summary>
    /// The clipped scroll panel that moveTo springs, set through SetUIGridPanel; without it moveTo
    /// does nothing.
    /// </summary>
    private UIPanel uiGridPanel;
    private List<GameObject> panelThicknessObjects;

    public Action OnPanelOpen;
    public Action OnPanelClose;
    public Action OnPanelBeginClose;
    public Action<AnimatedLesson_GradePanel> OnSetCurrentPanel;
    public Action<string> OnLoadSceneEvent;

    /// <summary>
    /// Raised from the IsReadyToLoadAnimatedLesson setter on every assignment, including the false
    /// set in setup.
    /// </summary>
    public Action<bool> OnReadyToLoadAnimatedLessonValueChanged;
    public bool IsReadyToLoadAnimatedLesson 
    { 
        get
        {
            return isReadyToLoadAnimatedLesson;
        }
        private set
        {
            isReadyToLoadAnimatedLesson = value;
            OnReadyToLoadAnimatedLessonValueChanged.Execute(value);
        }
    }

    public GameSetup.GameGrade GameGrade
    {
        get
        {
            return _gameGrade;
        }
        set
        {
            _gameGrade = value;
        }
    }

    public AnimatedLesson_PlayButton PlayButton
    {
        get
        {
            return playButton;
        }
    }

    public AnimatedLesson_TicketSlot TicketSlot
    {
        get
        {
            return ticketSlot;
        }
    }

    public void SetUIGridPanel(UIPanel panel)
    {
        uiGridPanel = panel;
    }

    /// <summary>
    /// Only stores the colors; setColorToPanelObjects applies them during Initialize, so a call
    /// after Initialize does not recolor the sprites.
    /// </summary>
    public void SetColors(Color baseColor, Color innerColor, Color thicknessColor)
    {
        panelColor = baseColor;
        panelInnerColor = innerColor;
        panelThicknessColor = thicknessColor;
    }

    public void SetPanelLabelText(string text)
    {
        label.text = text;
    }

    /// <summary>
    /// Adds to the play button's OnClickEvent, so several callbacks can be attached and all of them
    /// run on a click.
    /// </summary>
    public void SetPlayButtonOnClick(Action callback)
    {
        playButton.OnClickEvent += callback;
    }

    public void RemovePlayButtonOnClick(Action callback)
    {
        playButton.OnClickEvent -= callback;
    }

    /// <summary>
    /// Overwrites the serialized collider, panel and drag references with the components on this
    /// GameObject. It then resets state, initializes the children (the play button and ticket slot
    /// start hidden) and applies the colors.
    /// </summary>
    public void Initialize()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
        panel = GetComponent<UIPanel>();
        dragScrollView = GetComponent<UIDragScrollView>();
        
        setup();
        videoSelection.Initialize();
        playButton.Initialize();
        ticketSlot.Initialize();
        setColorToPanelObjects();
    }

    public AnimatedLesson_VideoSelection GetVideoSelection()
    {
        return videoSelection;
    }

    public void ReadyToLoadAnimatedLesson()
    {
        StartCoroutine(RunReadyToLoadAnimatedLesson());
    }

    /// <summary>
    /// The order matters: openReset raises the depth and OnPanelOpen, OnSetCurrentPanel tells the
    /// owner which card is current, and the spring to the top offset calls openPanel when it
    /// finishes.
    /// </summary>
    public void Open()
    {
        openReset();
        EnableCloseClicker();
        videoSelection.RepositionVideoPreview();
        OnSetCurrentPanel.Execute(this);
        moveTo(top, openPanel);
    }

    /// <summary>
    /// Ignored until the open animation has set isPanelOpen, so a Close during opening does
    /// nothing.
    /// </summary>
    public void Close()
    {
        if (!isPanelOpen)
        {
            Debug.Log("Panel is not open! cannot close");
            return;
        }

        DisableCloseClicker();
        OnPanelBeginClose.Execute();
        closePanel();
    }

    public void DisableCloseClicker()
    {
        closeClicker.gameObject.SetActive(false);
    }

    public void EnableCloseClicker()
    {
        closeClicker.gameObject.SetActive(true);

    }

    public void DisableClick()
    {
        boxCollider2D.enabled = false;
    }

    public void EnableClick()
    {
        boxCollider2D.enabled = true;
    }

    /// <summary>
    /// Setting the flag fires OnReadyToLoadAnimatedLessonValueChanged first. After the play button
    /// hides and only the current preview stays, a half-second pause comes before the ticket pops
    /// up, and the ticket's completion triggers the scene load.
    /// </summary>
    private IEnumerator RunReadyToLoadAnimatedLesson()
    {
        IsReadyToLoadAnimatedLesson = true;
        playButton.Hide();
        videoSelection.ShowCurrentPreviewOnly();
        DisableCloseClicker();
        yield return new WaitForSeconds(0.5f);
        ticketSlot.Show();
        ticketSlot.PopUpTicket(LoadIntoAnimatedLesson);
    }

    private IEnumerator RunOpenPanel()
    {
        // Thickness sprites are shown only while the card is open; RunClosePanel hides them again.
        panelThicknessObjects.ForEach(x => { x.SetActive(true); });
        tweenPos.PlayForward();
        tweenScale.PlayForward();
        // The previews and play button appear once the position tween's duration has passed, and
        // the card counts as open only after the video tween's duration as well.
        yield return new WaitForSeconds(tweenPos.duration);
        videoSelection.Show();
        playButton.Show();
        yield return new WaitForSeconds(videoSelection.GetTweenDuration());
        isPanelOpen = true;
    }

    private IEnumerator RunClosePanel()
    {
        playButton.Hide();
        videoSelection.Hide();
        // Waits for the previews to tween out before the card shrinks back.
        yield return new WaitForSeconds(videoSelection.GetTweenDuration());
        tweenPos.PlayReverse();
        tweenScale.PlayReverse();
        yield return new WaitForSeconds(tweenPos.duration);
        panelThicknessObjects.ForEach(x => { x.SetActive(false); });
        // Scrolls back to the centre offset, then restores depth and input in closeReset.
        moveTo(center, closeReset);
    }

    /// <summary>
    /// NGUI's event system calls this when this object's collider is clicked; the owner's
    /// gradePanelOpen turns off every card's collider once one opens.
    /// </summary>
    private void OnClick()
    {
        Debug.Log("Panel onclick");
        if (!isPanelOpen)
        {
            Open();
        }
    }

    /// <summary>
    /// Passes the video selection's current scene to OnLoadSceneEvent, which the owner wires to a
    /// scene load.
    /// </summary>
    private void LoadIntoAnimatedLesson()
    {
        OnLoadSceneEvent.Execute(videoSelection.CurrentScene);
    }

    private void setColorToPanelObjects()
    {
        panelColorSprites.ForEach(x =>
        {
            x.color = panelColor;
        });

        panelInnerColorSprites.ForEach(x =>
        {
            x.color = panelInnerColor;
        });

        panelThicknessColorSprites.ForEach(x =>
        {
            x.color = panelThicknessColor;
        });

        // The thickness GameObjects are collected only here, so RunOpenPanel and RunClosePanel
        // need Initialize to have run.
        panelThicknessObjects = new List<GameObject>();
        panelThicknessColorSprites.ForEach(x => 
        {
            panelThicknessObjects.Add(x.cachedGameObject);
        });
    }
    
    private void setup()
    {
        EnableClick();
        dragScrollView.enabled = true;
        blocker2D.gameObject.SetActive(false);
        panel.depth = originalDepth;
        // EventDelegate finds Close by its method name, so renaming Close breaks the close
        // clicker.
        EventDelegate ev = new EventDelegate(this, "Close");
        closeClicker.onPress.Clear();
        closeClicker.onPress.Add(ev);
        DisableCloseClicker();
        // Fires OnReadyToLoadAnimatedLessonValueChanged with false, so a handler assigned before
        // Initialize sees the reset.
        IsReadyToLoadAnimatedLesson = false;
    }
    
    private void openReset()
    {
        // While open, the card cannot be dragged and the blocker catches clicks meant for what
        // lies behind it.
        dragScrollView.enabled = false;
        blocker2D.gameObject.SetActive(true);
        panel.depth = expandDepth;
        OnPanelOpen.Execute();
    }

    private void openPanel()
    {
        StartCoroutine(RunOpenPanel());
    }

    private void closePanel()
    {
        StartCoroutine(RunClosePanel());
    }
    
    private void closeReset()
    {
        panel.depth = originalDepth;
        isPanelOpen = false;
        dragScrollView.enabled = true;
        blocker2D.gameObject.SetActive(false);
        OnPanelClose.Execute();
    }

    /// <summary>
    /// The spring, and so onFinished, starts only when uiGridPanel is set and clips; otherwise
    /// neither the open nor the close sequence goes on past this call.
    /// </summary>
    private void moveTo(Vector3 position, SpringPanel.OnFinished onFinished = null, float force = 6f)
    {
        if (uiGridPanel != null && uiGridPanel.clipping != UIDrawCall.Clipping.None)
        {
            var script = uiGridPanel.GetComponent<UIScrollView>();
            // Negating the card's position in the panel's local space gives the panel offset that
            // brings the card to the origin. For example, a card at (0, -300) in a vertical-only
            // view gives (0, 300), x is kept at the current value, and a top offset of (0, 100)
            // makes the target y 400.
            Vector3 targetPos = -uiGridPanel.cachedTransform.InverseTransformPoint(transform.position);

            if (!script.canMoveHorizontally) targetPos.x = uiGridPanel.cachedTransform.localPosition.x;
            if (!script.canMoveVertically) targetPos.y = uiGridPanel.cachedTransform.localPosition.y;

            SpringPanel.Begin(uiGridPanel.cachedGameObject, targetPos + position, force).onFinished = onFinished;
        }
    }

    /// <summary>
    /// Springs the scroll panel straight to an absolute target, under the same clipping condition
    /// as moveTo.
    /// </summary>
    private void moveToTarget(Vector3 targetPos, SpringPanel.OnFinished onFinished = null, float force = 6f)
    {
        if (uiGridPanel != null && uiGridPanel.clipping != UIDrawCall.Clipping.None)
        {
            SpringPanel.Begin(uiGridPanel.cachedGameObject, targetPos, force).onFinished = onFinished;
        }
    }
}
