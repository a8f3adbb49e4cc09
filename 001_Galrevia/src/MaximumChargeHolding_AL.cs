/*
 * Fires the manager's first animation after the left mouse button is held for half a second while
 * play is true, running the tween only during the hold.
 */
using UnityEngine;

public class MaximumChargeHolding_AL : MonoBehaviour
{
    public GameManager_P298_AL manager;
    public TweenPosition tween;
    public GameObject firstboxlight1;
    public GameObject firstboxlight2;
    public bool play;

    private float timer;

	void Start () {
	    
	}
	
	
	void Update () {
	    if (play == true)
	    {
	        if (Input.GetMouseButton(0))
	        {
                manager.handpanel.enabled = false;
                manager.handtimer = 0f;
                tween.enabled = true;
	            timer += Time.deltaTime;
	        }
            else
	        {
	            tween.enabled = false;
	            // Releasing resets the count, so the half second must be one continuous hold.
	            timer = 0f;
            }

	        if (timer >= .5)
	        {
	            tween.enabled = false;
                manager.firstanim();
                play = false;
	            manager.GetSoundManager().PlaySoundEffect(manager.openboxsound, 1);
	        }
	    }
	}
}
