using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P320_UnlockButton : MonoBehaviour
{
    public GameObject hand;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Rewinds both tweens first so a repeated press replays the animation from its start.
    /// </summary>
    public void PressButton()
    {
        hand.GetComponent<TweenPosition>().ResetToBeginning();
        GetComponent<TweenScale>().ResetToBeginning();
        StartCoroutine(PressOnButtonAnim());
    }

    IEnumerator PressOnButtonAnim()
    {
        hand.GetComponent<TweenPosition>().PlayForward();
        // The hand moves first and the button scales 0.1 s later, so the press looks caused by the
        // hand.
        yield return new WaitForSeconds(0.1f);
        GetComponent<TweenScale>().PlayForward();
    }

}
