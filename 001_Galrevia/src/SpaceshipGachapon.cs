/*
 * Slides a twist-to-buy panel in and out. Show stores the purchase callback and sets the price. It
 * enables the twister only when the player's coins cover the price; otherwise it shows a shortage
 * message and greys the twister out. Show then resets the rotator and tweens the panel to
 * moveToPoint. Turning the twister to targetValue marks the purchase once and hides the panel.
 * OnPurchaseCompleteCallback runs only after the hide tween finishes, at the same moment the dark
 * layer is removed. Closing by hand hides the panel with the spaceship's hidden callback instead.
 */
using System;
using UnityEngine;

public class SpaceshipGachapon : MonoBehaviour
{
    [SerializeField]
    private Spaceship spaceshipRef;

    [SerializeField]
    private float moveDuration = 0.2f;
    [SerializeField]
    private Transform moveToPoint;

    [SerializeField]
    private UILabel priceLabel;

    /// <summary>
    /// Rotation value at which the purchase completes.
    /// </summary>
    [SerializeField]
    private float targetValue = 270f;
    [SerializeField]
    private float tickingValue = 5f;

    [SerializeField]
    private Collider2D twisterCollider;
    [SerializeField]
    private UI2DSprite twisterSprite;
    [SerializeField]
    private RotatingGesture rotator;
    [SerializeField]
    private TurningIndicator turningIndicatorRef;
    [SerializeField]
    private GameObject darkLayer;

    [SerializeField]
    private UI2DSprite twisterSpriteGraphicOne;
    [SerializeField]
    private Color twisterSpriteGraphicOneColor; // LightRed

    [SerializeField]
    private UI2DSprite twisterSpriteGraphicTwo;
    [SerializeField]
    private Color twisterSpriteGraphicTwoColor; // DarkRed

    private Action onHiddenCompleteCallback;

    private int currentPurchasePrice;
    private bool isPurchased;

    public Action OnPurchaseCompleteCallback; 

    private float lastRotationValue;

    private Vector3 originalPosition;

    private Color twisterSpriteGraphicOneOriginalColor;
    private Color twisterSpriteGraphicTwoOriginalColor;

    /// <summary>
    /// Captures the rest position and the twister graphics' own colours, which Hide and
    /// EnableTwister return to.
    /// </summary>
    private void Start()
    {
        originalPosition = transform.position;

        rotator.OnRotatingBegin = OnRotatingBegin;
        rotator.OnRotatingEnded = OnRotatingEnded;
        rotator.OnRotatingUpdate = OnRotatingValueUpdated;

        twisterSpriteGraphicOneOriginalColor = twisterSpriteGraphicOne.color;
        twisterSpriteGraphicTwoOriginalColor = twisterSpriteGraphicTwo.color;
    }

    #region Turning Indicator Methods
    public void CallToShowTurningIndicator()
    {
        turningIndicatorRef.CallToShowTurningIndicator();
    }

    public void HideTurningIndicator()
    {
        turningIndicatorRef.HideTurningIndicator();
    }
    #endregion

    #region Rotator Events!
    /// <summary>
    /// isPurchased makes completion happen once, even though updates may keep arriving during the
    /// hide tween. With targetValue 270, any value of 270 or more completes. Below that, a wheel
    /// click plays each time the value moves tickingValue from the last click. The completing
    /// update plays no click.
    /// </summary>
    private void OnRotatingValueUpdated(float _value)
    {
        if (isPurchased == false)
        {
            if (_value >= targetValue)
            {
                SpaceshipSoundController.InheritedInstance.PlayRotatingCompleteSound();

                isPurchased = true;

                Hide(CallOnPurchaseCompleteCallback);
            }
            else if(Mathf.Abs(_value - lastRotationValue) >= tickingValue)
            {
                lastRotationValue = _value;
                SpaceshipSoundController.InheritedInstance.PlayGateWheelTurningSound();
            }
        }
    }

    private void OnRotatingBegin()
    {
        SpaceshipSoundController.InheritedInstance.PlayButtonClickSound();

        HideTurningIndicator();
    }

    private void OnRotatingEnded()
    {
        SpaceshipSoundController.InheritedInstance.PlayBackButtonSound();

        CallToShowTurningIndicator();
    }

    private void CallOnPurchaseCompleteCallback()
    {
        if(OnPurchaseCompleteCallback != null)
        {
            OnPurchaseCompleteCallback();
        }
    }
    #endregion

    /// <summary>
    /// The callback is stored before the coin check, so it is replaced even when the twister ends
    /// up disabled. Resetting the rotator and clearing isPurchased let the panel be used again
    /// after a previous purchase.
    /// </summary>
    public void Show(int playerCoin, int purchasePrice, Action OnPurchaseCompleteCallback)
    {
        this.OnPurchaseCompleteCallback = OnPurchaseCompleteCallback;

        darkLayer.SetActive(true);

        currentPurchasePrice = purchasePrice;
        priceLabel.text = purchasePrice.ToString();

        if (playerCoin >= purchasePrice)
        {
            EnableTwister();
            CallToShowTurningIndicator();
        }
        else
        {
            spaceshipRef.GetCoinRewardSystem().ShowMessage("Whoops!", "Not enough coins! Play games to get more coins!");
            DisableTwister();
        }

        rotator.Reset();
        isPurchased = false;

        // With worldSpace true the panel moves to moveToPoint's world position, using an ease-in
        // curve.
        TweenPosition _tweenPosition = TweenPosition.Begin(gameObject, moveDuration, moveToPoint.position, true);

        _tweenPosition.method = UITweener.Method.EaseIn;
        _tweenPosition.SetOnFinished(() =>
        {
            //Nothing to do yet
        });

        SpaceshipSoundController.InheritedInstance.PlayGachaponShowingSound(); 
    }

    /// <summary>
    /// Replaces any pending hidden callback. The dark layer stays until the tween ends and
    /// CallOnHiddenCompleteCallback runs.
    /// </summary>
    public void Hide(Action onCompleteCallback = null)
    {
        HideTurningIndicator();

        onHiddenCompleteCallback = onCompleteCallback;

        TweenPosition _tweenPosition = TweenPosition.Begin(gameObject, moveDuration, originalPosition, true);

        _tweenPosition.method = UITweener.Method.Linear;
        _tweenPosition.SetOnFinished(CallOnHiddenCompleteCallback);
    }

    private void CallOnHiddenCompleteCallback()
    {
        darkLayer.SetActive(false);

        if(onHiddenCompleteCallback != null)
        {
            onHiddenCompleteCallback();
        }
    }

    /// <summary>
    /// Re-enables dragging and restores the colours saved in Start.
    /// </summary>
    public void EnableTwister()
    {
        twisterCollider.enabled = true;

        twisterSprite.color = Color.white;
        twisterSpriteGraphicOne.color = twisterSpriteGraphicOneOriginalColor;
        twisterSpriteGraphicTwo.color = twisterSpriteGraphicTwoOriginalColor;
    }

    /// <summary>
    /// Turning the collider off keeps the twister from being dragged. The grey sprite and the
    /// serialized colours mark it as unavailable.
    /// </summary>
    public void DisableTwister()
    {
        twisterCollider.enabled = false;

        twisterSprite.color = Color.gray;
        twisterSpriteGraphicOne.color = twisterSpriteGraphicOneColor;
        twisterSpriteGraphicTwo.color = twisterSpriteGraphicTwoColor;
    }

    public void ClickToClose()
    {
        Hide(spaceshipRef.OnGachaponHiddenComplete);
    }
}
