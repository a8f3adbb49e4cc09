/*
 * Controls a floor's vault gate. SetUp needs Awake to have cached the Animator. It keeps the
 * Animator off and routes the RotatingGesture's begin, end, update and limit events to sounds, the
 * turning indicator and a coin shortage message. Open stores a callback, switches the Animator on
 * and plays "GateOpen" from its start. OnGateOpeningComplete runs that callback and then
 * deactivates the gate.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SpaceshipFloorGate : MonoBehaviour
{
    /// <summary>
    /// Rotation, in the rotator's units, between two wheel clicking sounds.
    /// </summary>
    [SerializeField]
    private float tickingValue = 5f;

    [SerializeField]
    private Collider2D gateCollider;
    [SerializeField]
    private Collider2D doorVaultCollider;

    [SerializeField]
    private RotatingGesture rotator;
    [SerializeField]
    private TurningIndicator turningIndicatorRef;

    private Spaceship spaceshipRef;

    private Animator thisAnimator;

    private System.Action onGateOpeningCompleteCallback;

    private float lastRotationValue;

    private void Awake()
    {
        thisAnimator = GetComponent<Animator>();
    }

    public void SetUp(Spaceship spaceshipRef)
    {
        this.spaceshipRef = spaceshipRef;

        thisAnimator.enabled = false;

        rotator.OnRotatingBegin = OnRotatingBegin;
        rotator.OnRotatingEnded = OnRotatingEnded;
        rotator.OnRotatingUpdate = OnRotatingUpdate;

        rotator.OnReachingLimitedValue = OnReachingLimitedValue;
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
    /// Plays a click each time the value has moved tickingValue away from the last click, in either
    /// direction. With 5 and a last click at 10, a value of 14 is silent, while 15 clicks and
    /// becomes the new reference.
    /// </summary>
    private void OnRotatingUpdate(float _value)
    {
        if (Mathf.Abs(_value - lastRotationValue) >= tickingValue)
        {
            lastRotationValue = _value;
            SpaceshipSoundController.InheritedInstance.PlayGateWheelTurningSound();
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

    /// <summary>
    /// Raised by the rotator at its limited value. It shows the shortage message through the coin
    /// reward system.
    /// </summary>
    private void OnReachingLimitedValue()
    {
        spaceshipRef.GetCoinRewardSystem().ShowMessage("Whoops!", "Not enough coins! Play games to get more coins!");
    }
    #endregion

    public void Open(System.Action onGateOpeningCompleteCallback)
    {
        this.onGateOpeningCompleteCallback = onGateOpeningCompleteCallback;

        turningIndicatorRef.HideTurningIndicator();
        thisAnimator.enabled = true;
        thisAnimator.Play("GateOpen", -1, 0);

        SpaceshipSoundController.InheritedInstance.PlayGateWheelOpeningSound();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /*
     * Execute by SpaceshipFloorGate at the last animation frame!
     */
    public void OnGateOpeningComplete()
    {
        // The callback runs before Hide deactivates the gate object, so it executes while the gate
        // is still active.
        if(onGateOpeningCompleteCallback != null)
        {
            onGateOpeningCompleteCallback();
        }

        Hide();
    }

    public void EnableGateCollider()
    {
        gateCollider.enabled = true;
    }

    public void DisableGateCollider()
    {
        gateCollider.enabled = false;
    }

    public void EnableDoorVaultCollider()
    {
        doorVaultCollider.enabled = true;
    }

    public void DisableDoorVaultCollider()
    {
        doorVaultCollider.enabled = false;
    }

    public void SetRotatorLimitedValue(float limitedValue)
    {
        rotator.SetLimitedValue(limitedValue);
    }

    public void SetRotatorToUnlimitedValue()
    {
        rotator.SetToUnlimitedValue();
    }

    public void SetCallbackToRotator(System.Action<float, bool, float> callback)
    {
        rotator.OnRotatingUpdateWithAnimation = callback;
    }

    public void EnableRotator()
    {
        rotator.enabled = true;
    }

    /// <summary>
    /// Besides disabling the component, this also calls DisableDetection on the rotator.
    /// EnableRotator only re-enables the component.
    /// </summary>
    public void DisableRotator()
    {
        rotator.enabled = false;

        rotator.DisableDetection();
    }
}
