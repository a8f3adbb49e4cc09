/*
 * On enable, scale tweens from startingScale to scaleUpVector, then after scaleDuration back to
 * the scale the object had when enabled. Disabling stops the tween and restores that scale.
 */
using UnityEngine;

[AddComponentMenu("Zap Zap Math/Behaviours/Scale Up Down On Enable")]
public class ScaleUpDownOnEnable : MonoBehaviour {
  [SerializeField]
  private Vector3 startingScale = new Vector3(1, 1, 1);
  [SerializeField]
  private Vector3 scaleUpVector = new Vector3(1.1f, 1.1f, 1);
  [SerializeField]
  private float scaleDuration = 0.2f;

  /// <summary>
  /// Captured on each enable and restored on disable, so a disable in the middle of the pulse does
  /// not leave the enlarged scale as the next base.
  /// </summary>
  private Vector3 originalScale;
  private TweenScale tweenScaleComponent;

  void OnEnable(){
    originalScale = transform.localScale;
    tweenScaleComponent = TweenScale.Begin(gameObject, scaleDuration, scaleUpVector);
    tweenScaleComponent.from = startingScale;
    Invoke("ScaleDown", scaleDuration);
  }

  void OnDisable(){
    tweenScaleComponent.enabled = false;
    transform.localScale = originalScale;
  }

  private void ScaleDown(){
    tweenScaleComponent = TweenScale.Begin(gameObject, scaleDuration, originalScale);
  }
}
