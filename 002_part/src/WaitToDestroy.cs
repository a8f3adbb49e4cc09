/*
 * Destroys its own whole game object delayInSeconds after Start runs.
 */
using UnityEngine;

[AddComponentMenu("Zap Zap Math/Behaviours/Wait To Destroy")]
public class WaitToDestroy : MonoBehaviour {
  [SerializeField]
  private float delayInSeconds;

  void Start(){
    Invoke("DestroyThis", delayInSeconds);
  }

  void DestroyThis(){
    Destroy(this.gameObject);
  }
}
