/*
 * Each time the object is enabled, every tweener assigned in the inspector restarts from its
 * beginning and plays forward.
 */
using UnityEngine;

[AddComponentMenu("Zap Zap Math/Behaviours/Replay Tween Upon Enabled")]
public class ReplayTweenUponEnabled : MonoBehaviour {
  [SerializeField]
  private UITweener[] tweeners;

  void OnEnable(){
    for(int i=0; i<tweeners.Length; i++){
      UITweener tweener = tweeners[i];
      tweener.ResetToBeginning();
      tweener.PlayForward();
    }
  }
}
