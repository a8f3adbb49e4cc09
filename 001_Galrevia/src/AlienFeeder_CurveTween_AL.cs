/*
 * Flies this object along an arc toward the game manager's target, then starts the manager's eat
 * animation on it. CurveTween runs only if the manager's bool_Submitting flag is clear, and it
 * sets that flag, so repeat calls do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlienFeeder_CurveTween_AL : MonoBehaviour
{
    public GameManager_P204_AL gameManager;
    float maxHeight;

    float currFrame, maxFrame;
    float pi;

    Vector2 startFrom, startTo;

    // Start is called before the first frame update
    void Start()
    {
        pi = 3.1415927f;
        maxHeight = 300;
        maxFrame    = 15;
    }

    public void StartCurveTween ()
	{
        StartCoroutine(CurveTween ());
    }

    IEnumerator CurveTween ()
	{
        if(!gameManager.bool_Submitting)
		{
            gameManager.bool_Submitting = true;
            // Disabled so the existing position tween does not overwrite the positions written in
            // the loop.
            GetComponent<TweenPosition>().enabled = false;
            startFrom   = new Vector2(transform.localPosition.x, transform.localPosition.y);
            startTo     = new Vector2(transform.parent.localPosition.x+startFrom.x, gameManager.target.transform.localPosition.y - transform.parent.localPosition.y);
            currFrame = 0;
            while (currFrame <= maxFrame) 
		    {   
                float curveSmooth = (currFrame/maxFrame);
                // Frames 0 to 15 give curveSmooth from 0 to 1 in 16 steps. The sine term lifts the
                // path by up to maxHeight: at frame 8 it adds about 300·sin(0.533π)≈298, and by
                // frame 15 it adds about 0.
                transform.localPosition = new Vector2(startFrom.x - (startTo.x * curveSmooth), startFrom.y + (startTo.y* curveSmooth) + (maxHeight * Mathf.Sin(pi * (curveSmooth))));

			    currFrame ++;
			    yield return new WaitForSeconds (0.01f);
		    }
            gameManager.StartCoroutine(gameManager.Anim_AlienEat(this.gameObject));
        }
	}
}
