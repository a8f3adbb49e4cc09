/*
 * Modal board previewing an item. Show darkens the background, fills in the image and localized
 * name, and scales the board up from zero with the TweenScale curve saved in Awake. Hide shrinks
 * the board in a coroutine, then removes the dark layer and runs the one-time hiding callback.
 * GetIsShowing stays true until the shrinking ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpaceshipItemPreviewBoard : MonoBehaviour
{
    [SerializeField]
    private GameObject darkLayerObject;
    [SerializeField]
    private GameObject boardObject;

    [SerializeField]
    private UI2DSprite imageUiSprite;
    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private TweenScale boardTweenScale;

    [SerializeField]
    private float boardShowingDuration = 0.3f;
    [SerializeField]
    private float boardHidingDuration = 0.3f;

    private AnimationCurve boardTweenAnimationCurve;

    private Action onHidingComplete;

    private bool isShowing;

    private void Awake()
    {
        boardObject.transform.localScale = Vector3.zero;

        boardTweenAnimationCurve = boardTweenScale.animationCurve;

        HideDarkLayer();
    }

    public void Show(string itemName, Sprite itemImage, Action onHidingComplete = null)
    {
        this.onHidingComplete = onHidingComplete;

        isShowing = true;

        ShowDarkLayer();

        imageUiSprite.sprite2D = itemImage;
        imageUiSprite.MakePixelPerfect();
        nameLabel.text = GameSetting.GetLocalizedString(itemName);

        boardTweenScale.from = Vector3.zero;
        boardTweenScale.to = Vector3.one;
        // Restores the curve saved in Awake, undoing any later change to the shared tween's curve.
        boardTweenScale.animationCurve = boardTweenAnimationCurve;
        boardTweenScale.duration = boardShowingDuration;
        boardTweenScale.ResetToBeginning();
        boardTweenScale.PlayForward();
    }

    public void Hide()
    {
        StartCoroutine(RunHiding());
    }

    private IEnumerator RunHiding()
    {
        Transform _boardTransform = boardObject.transform;

        _boardTransform.localScale = Vector3.one;
        float _boardScale = 1f;
        // Linear shrink rate: with 0.3 seconds, the scale falls by about 3.33 per second and
        // reaches zero in about 0.3 seconds. Depth scale stays 1 during the shrink, and the board
        // is forced to exactly zero afterwards.
        float _hidingSpeed = 1f / boardHidingDuration;

        while (_boardScale > 0f)
        {
            yield return null;

            _boardTransform.localScale = new Vector3(_boardScale, _boardScale, 1f);
            _boardScale -= _hidingSpeed * Time.deltaTime;
        }

        _boardTransform.localScale = Vector3.zero;

        HideDarkLayer();

        // Cleared after running, so a later Hide without a new Show does not repeat it.
        if (onHidingComplete != null)
        {
            onHidingComplete();
            onHidingComplete = null;
        }

        isShowing = false;
    }

    public void ShowDarkLayer()
    {
        darkLayerObject.SetActive(true);
    }

    public void HideDarkLayer()
    {
        darkLayerObject.SetActive(false);
    }

    public void ClickToClose()
    {
        SpaceshipSoundController.InheritedInstance.PlayBackButtonSound();

        Hide();
    }

    public bool GetIsShowing()
    {
        return isShowing;
    }
}
