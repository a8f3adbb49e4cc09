/*
 * Every time the object is enabled, this restarts each UITweener on it, or on its children too
 * when isChildrenIncluded is set, from the beginning and plays it forward.
 */
using UnityEngine;

[AddComponentMenu("Zap Zap Math/Behaviours/Replay Tween On Enable")]
public class ReplayTweenOnEnable : MonoBehaviour {
  [SerializeField]
  private bool isChildrenIncluded;
  [SerializeField]
  private bool needToCache = true;

  private UITweener[] tweeners;
  private bool isCached;

  void OnEnable(){
    // With needToCache on, the tweeners are looked up only on the first enable, so tweeners added
    // later are missed; with it off, the lookup runs on every enable.
    if(!isCached){
      if(!isChildrenIncluded){
        tweeners = GetComponents<UITweener>();
      } else {
        tweeners = GetComponentsInChildren<UITweener>();
      }

      if(needToCache){
        isCached = true;
      }
    }

    for(int i=0; i<tweeners.Length; i++){
      UITweener tweener = tweeners[i];

      if(tweener.direction != AnimationOrTween.Direction.Forward){
        tweener.PlayForward();
      }
      
      tweener.ResetToBeginning();
      tweener.PlayForward();
    }
  }
}
