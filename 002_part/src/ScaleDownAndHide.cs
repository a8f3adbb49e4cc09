/*
 * Run shrinks x and y to zero over scaleDuration, then deactivates the object once that same
 * duration has passed.
 */
using UnityEngine;

public class ScaleDownAndHide : MonoBehaviour {
  [SerializeField]
  private float scaleDuration = 0.2f;

  public void Run(){
    TweenScale.Begin(gameObject, scaleDuration, new Vector3(0, 0, 1));
    Invoke("HideThisGameObject", scaleDuration);
  }

  private void HideThisGameObject(){
    gameObject.SetActive(false);
  }
}
