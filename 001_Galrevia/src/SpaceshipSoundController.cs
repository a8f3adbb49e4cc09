using UnityEngine;

/// <summary>
/// Sound manager of the spaceship scene: the scene's SoundManager_ZapZapMath with the spaceship's
/// own clips. The gate wheel ticks play on their own source so they can be cut off when the gate
/// opens.
/// </summary>
public class SpaceshipSoundController : SoundManager_ZapZapMath
{
    [SerializeField] private AudioClip buttonClickSound;
    [SerializeField] private AudioClip backButtonSound;
    [SerializeField] private AudioClip zoomingInSound;
    [SerializeField] private AudioClip gateWheelTurningSound;
    [SerializeField] private AudioClip gateWheelOpeningSound;
    [SerializeField] private AudioClip rotatingCompleteSound;
    [SerializeField] private AudioClip giftBoxOpeningSound;
    [SerializeField] private AudioClip gachaponShowingSound;

    [SerializeField] private AudioSource gateWheelTurningSource;

    /// <summary>
    /// The scene's sound manager as the spaceship's; null when the scene's manager is another kind.
    /// </summary>
    public static SpaceshipSoundController InheritedInstance
    {
        get { return Instance as SpaceshipSoundController; }
    }

    public void PlayButtonClickSound()
    {
        PlaySoundEffect(buttonClickSound);
    }

    public void PlayBackButtonSound()
    {
        PlaySoundEffect(backButtonSound);
    }

    public void PlayZoomingInSound()
    {
        PlaySoundEffect(zoomingInSound);
    }

    public void PlayGateWheelTurningSound()
    {
        gateWheelTurningSource.PlayOneShot(gateWheelTurningSound);
    }

    public void StopGateWheelTurningSound()
    {
        gateWheelTurningSource.Stop();
    }

    public void PlayGateWheelOpeningSound()
    {
        PlaySoundEffect(gateWheelOpeningSound);
    }

    public void PlayRotatingCompleteSound()
    {
        PlaySoundEffect(rotatingCompleteSound);
    }

    public void PlayGiftBoxOpeningSound()
    {
        PlaySoundEffect(giftBoxOpeningSound);
    }

    public void PlayGachaponShowingSound()
    {
        PlaySoundEffect(gachaponShowingSound);
    }
}
