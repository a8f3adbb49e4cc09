/*
 * Builds and drives a carousel of lesson previews. InstantiateVideoPreviews creates one card per
 * VideoInfo, and Initialize then connects the arrow buttons and swipes and lays the cards out.
 * next and previous move the focus by one card, restyle the neighbouring cards, update the name,
 * scene and arrows, and fire callbacks. Swipes repeat these steps according to the swipe distance.
 * Show and Hide tween the panel's scale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Galrevia.SystemActionExtensions;

public class AnimatedLesson_VideoSelection : MonoBehaviour {

    [Header("Video selection component")]
    [SerializeField]
    UIPanel previewScrollViewPanel;
    [SerializeField]
    UIGrid previewUIGrid;
    [SerializeField]
    UIButton previousButton;
    [SerializeField]
    UIButton nextButton;
    AudioSource previousButtonAudioSource;
    AudioSource nextButtonAudioSource;

    // Animation Component
    [Header("Animation Component")]
    [SerializeField]
    TweenScale tweenScale;

    // Video Label
    [Header("Video Label")]
    [SerializeField]
    UILabel videoNameLabel;

    // Swip
    [Header("Swipe control")]
    [SerializeField]
    SwipeDetection swipeDetection;

	// Prefab
    [Header("Prefab")]
    [SerializeField]
    GameObject videoPreviewPrefab;

    // Video Preview Field
    AnimatedLesson_VideoPreview currentPreview;
    /// <summary>
    /// This field records the position of currentPreview, but next and previous recompute the index
    /// with IndexOf rather than reading it.
    /// </summary>
    int currentPreviewIndex = 0;

    // Video Label Property Field
    string _currentVideoName;
    string _currentScene;

    // A list
    List<AnimatedLesson_VideoPreview> previewList;
    /// <summary>
    /// The layout and the arrows need more cards than this. With one card or none, both arrows stay
    /// hidden and no current card is set, so next and previous return at once.
    /// </summary>
    int minVideoCount = 1;

    // Callback
    public Action OnPressNext;
    public Action OnPressPrevious;
    public Action OnVideoClipChanged;

    static Action<AnimatedLesson_VideoPreview> dps;

    // Video Label Property
    public string CurrentVideoName
    {
        get { return _currentVideoName; }
        set
        {
            _currentVideoName = value;
            if (videoNameLabel != null)
            {
                videoNameLabel.text = value;
            }
        }
    }

    public string CurrentScene
    {
        get { return _currentScene; }
        set { _currentScene = value; }
    }

    // For Animation Audio
    public AudioSource PreviousButtonAudioSource { get { return previousButtonAudioSource; } }
    public AudioSource NextButtonAudioSource { get { return nextButtonAudioSource; } }

    /// <summary>
    /// Cards are created in array order, which becomes the carousel order; call this before
    /// Initialize, which lays the list out.
    /// </summary>
    public void InstantiateVideoPreviews(VideoInfo[] infos)
    {
        previewList = new List<AnimatedLesson_VideoPreview>();

        foreach (var info in infos)
        {
            Sprite sprite = info.sprite;
            GameObject videoPreview = NGUITools.AddChild(previewUIGrid.gameObject, videoPreviewPrefab);
            AnimatedLesson_VideoPreview preview = videoPreview.GetComponent<AnimatedLesson_VideoPreview>();

            // Setup Video Preview
            preview.VideoName = info.videoName;
            preview.AnimationScene = info.sceneName;
            preview.SetPreviewSprite(sprite);
            preview.SetScrollViewPanel(previewScrollViewPanel);

            previewList.Add(preview);
        }

        previewUIGrid.enabled = true;
    }

    /// <summary>
    /// Connects the buttons, lays out the cards and then deactivates this object, so Show must be
    /// called to display the selection.
    /// </summary>
    public void Initialize()
    {
        previousButton.onClick.Add(new EventDelegate(previous));
        nextButton.onClick.Add(new EventDelegate(next));

        previousButtonAudioSource = previousButton.GetComponent<AudioSource>();
        nextButtonAudioSource = nextButton.GetComponent<AudioSource>();
     
        initializeVideoPreview();
        gameObject.SetActive(false);

        // Subscription
        swipeDetection.OnSwipeLeft = swipeLeft;
        swipeDetection.OnSwipeRight = swipeRight;
    }

    public void RepositionVideoPreview()
    {
        previewUIGrid.Reposition();
    }

    /// <summary>
    /// Clearing onFinished removes the delegate a previous Hide added; otherwise it would also run
    /// when this forward tween finishes and deactivate the object.
    /// </summary>
    public void Show()
    {
        // Animated Component
        gameObject.SetActive(true);
        tweenScale.onFinished.Clear();
        tweenScale.PlayForward();
    }

    /// <summary>
    /// Each call adds one deactivating delegate that runs when the reverse tween finishes; the next
    /// Show clears it.
    /// </summary>
    public void Hide()
    {
        // Animated Component
        tweenScale.PlayReverse();
        EventDelegate deactive = new EventDelegate(() =>
        {
            gameObject.SetActive(false);
        });
        tweenScale.onFinished.Add(deactive);
    }

    public float GetTweenDuration()
    {
        return tweenScale.duration;
    }

    public void ShowCurrentPreviewOnly()
    {
        previewList.ForEach((x) =>
        {
            x.SetupFullyHide();
        });

        currentPreview.SetupFullyShow();

        setPreviousButtonStatus(false);
        setNextButtonStatus(false);
        videoNameLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Example with 5 cards and current 1: card 0 hides, card 3 and card 1 go half-shown, and card
    /// 2 becomes current and fully shown. The next arrow stays visible because 2 is below 4. Moving
    /// from 3 to 4 hides it.
    /// </summary>
    void next()
    {
        int nextNextIndex = 0;

        int currentIndex = previewList.IndexOf(currentPreview);
        int nextIndex = currentIndex + 1;
        int nextNextNextIndex = nextIndex + 1;
        nextNextIndex = currentIndex - 1;
 
        // currentIndex is -1 when there is no current card, and the last card has no successor; in
        // either case nothing changes.
        if (currentIndex < 0 || nextIndex >= previewList.Count)
        {
            return;
        }

        setPreviousButtonStatus(true);

        if (nextNextIndex >= 0)
        {
            previewList[nextNextIndex].FullyHide();
        }

        if (nextNextNextIndex < previewList.Count )
        {
            previewList[nextNextNextIndex].PartiallyShow();
        }

        previewList[currentIndex].PartiallyShow();
        previewList[nextIndex].FullyShow();

        currentPreview = previewList[nextIndex];
        currentPreviewIndex = nextIndex;

        CurrentVideoName = currentPreview.VideoName;
        CurrentScene = currentPreview.AnimationScene;

        if (currentPreviewIndex >= previewList.Count - 1)
        {   
            setNextButtonStatus(false);
        }
        else
        {
            setNextButtonStatus(true);
        }

        OnPressNext.Execute();
        OnVideoClipChanged.Execute();
    }

    /// <summary>
    /// Mirrors next. Example with 5 cards and current 2: card 0 goes half-shown, card 3 hides, card
    /// 2 goes half-shown, and card 1 becomes current; reaching card 0 hides the previous arrow.
    /// </summary>
    void previous()
    {
        int prevPrevIndex = 0;

        int currentIndex = previewList.IndexOf(currentPreview);
        int nextIndex = currentIndex + 1;
        int prevIndex = currentIndex - 1;
        prevPrevIndex = prevIndex - 1;

        if (prevIndex < 0)
            return;

        setNextButtonStatus(true);

        if (prevPrevIndex >= 0)
        {
            previewList[prevPrevIndex].PartiallyShow();
        }
        if (nextIndex < previewList.Count)
        {
            previewList[nextIndex].FullyHide();
        }

        previewList[currentIndex].PartiallyShow();
        previewList[prevIndex].FullyShow();

        currentPreview = previewList[prevIndex];
        currentPreviewIndex = prevIndex;

        CurrentVideoName = currentPreview.VideoName;
        CurrentScene = currentPreview.AnimationScene;

        if (currentPreviewIndex <= 0)
        {   
            setPreviousButtonStatus(false);
        }
        else
        {
            setPreviousButtonStatus(true);
        }

        OnPressPrevious.Execute();
        OnVideoClipChanged.Execute();
    }

    /// <summary>
    /// Example with 4 cards: card 0 is fully shown and current, card 1 is half-shown, and cards 2
    /// and 3 are hidden; only the next arrow is shown.
    /// </summary>
    void initializeVideoPreview()
    {
        setPreviousButtonStatus(false);
        setNextButtonStatus(false);

        if (previewList != null && previewList.Count > minVideoCount)
        {
            setNextButtonStatus(true);

            for (int i = minVideoCount; i < previewList.Count; i++)
            {
                if (i == minVideoCount)
                    previewList[i].SetupPartiallyShow();
                else
                    previewList[i].SetupFullyHide();
            }

            currentPreview = previewList[0];
            currentPreviewIndex = 0;
            currentPreview.SetupFullyShow();

            CurrentVideoName = currentPreview.VideoName;
            CurrentScene = currentPreview.AnimationScene;
        }
 
    }

    void setPreviousButtonStatus(bool active)
    {
        previousButton.gameObject.SetActive(active);
    }

    void setNextButtonStatus(bool active)
    {
        nextButton.gameObject.SetActive(active);
    }

    /// <summary>
    /// The step count is the swipe distance over the minimum, halved and rounded: 3 times the
    /// minimum gives 1.5, which rounds to 2 steps. A left swipe goes back and a right swipe goes
    /// forward, and each step fires the callbacks.
    /// </summary>
    void swipeLeft()
    {
        float swipeDistance = swipeDetection.GetSwipeDistance();
        float swipeDistancePercentage = swipeDistance / swipeDetection.minimumSwipeDistance;
        for (int i = Mathf.RoundToInt(swipeDistancePercentage / 2f); i > 0; i--)
        {
            previous();
        }
    }

    void swipeRight()
    {
        float swipeDistance = swipeDetection.GetSwipeDistance();
        float swipeDistancePercentage = swipeDistance / swipeDetection.minimumSwipeDistance;
        for (int i = Mathf.RoundToInt(swipeDistancePercentage / 2f); i > 0; i--)
        {
            next();
        }
    }
}
