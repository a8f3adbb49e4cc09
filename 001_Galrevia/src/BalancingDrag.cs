/*
 * Drag piece that, on release inside a drop box, sends its answer to GameManager_P209 and submits
 * it at the destination; anywhere else it tweens back to defaultpos.
 */
using UnityEngine;

public class BalancingDrag : MonoBehaviour
{
    public GameManager_P209 manager;
    public GameObject defaultparent;
    
    public GameObject destinationparent;
    public Vector3 defaultpos;
    public TweenPosition tw;
    public int answer;

    void OnPress(bool isPressed)
    {
        if(!isPressed)
        {
            Vector3 pos = transform.localPosition;
            // The box is tested in the current parent's local space, e.g. a release at (0, 300)
            // drops and (0, 400) returns.
            if(pos.y<366 && pos.y>201 && pos.x<58 && pos.x>-119)
            {
                transform.SetParent(destinationparent.transform);
                transform.localPosition=new Vector3(215,0,0);
                manager.postanswer = answer.ToString();
                manager.SubmitAnswer();
            }
            else
            {
                tw.from = pos;
                tw.to = defaultpos;
                tw.ResetToBeginning();
                tw.PlayForward();
            }
        }
    }
}
