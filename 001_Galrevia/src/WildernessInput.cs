/*
 * Snaps a marker to slots 87 units apart from x 55 and sets the manager's answer from the chosen
 * slot, with a scale pulse on press.
 */
using UnityEngine;

public class WildernessInput : MonoBehaviour
{
    public GameManager_P299_Proto manager;
    public TweenScale twscale;
    
    void Start()
    {
        
    }

    void OnPress (bool isPressed) 
    {
      twscale.ResetToBeginning();
      twscale.from = new Vector3(1f,1f,1f);
      twscale.to = new Vector3(1.2f,1.2f,1f);
      twscale.PlayForward();

        if(!isPressed){
          // Nearest slot from x: e.g. x 150 gives 95 / 87 ≈ 1.09, rounding to 1, so answer is 2
          // and the marker tweens to 142 over 0.3 seconds.
          float basex = (this.transform.localPosition.x - 55f) / 87f;
          int baseroundx = Mathf.RoundToInt(basex);
          manager.answer = baseroundx + 1;

          basex = (baseroundx * 87) + 55;
          TweenPosition.Begin(this.gameObject, .3f, new Vector3(basex, 1f, 0f));  

          twscale.ResetToBeginning();
          twscale.from = new Vector3(1.2f,1.2f,1f);
          twscale.to = new Vector3(1f,1f,1f);
          twscale.PlayForward();
        }
    }

    void Update()
    {
      // Keeps x within 55 to 843, pushing back to 838 from the right.
      if(this.transform.localPosition.x < 55f){
        this.transform.localPosition = new Vector3(55f, 1f, 1f);
      }
      if(this.transform.localPosition.x > 843f){
        this.transform.localPosition = new Vector3(838f, 1f, 1f);
      }
    }
}
