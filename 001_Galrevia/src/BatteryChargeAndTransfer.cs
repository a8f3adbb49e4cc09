/*
 * Lets the player charge battery bars one unit per tap and then pick two batteries to move units
 * between them. Each battery shows its fill as the vertical scale of its percentage sprite.
 * OnPress handles both modes by reading the manager's chargebattery and batterytransfer flags. In
 * transfer mode the first tap stores the battery in manager.transfertarget1 and the second in
 * transfertarget2, and the second battery then starts the transfer coroutine on itself. transfer
 * picks a case from the two batteries' minus flags and fill levels, moves units one step at a
 * time, hides any battery it empties, turns both colliders back on and clears both targets.
 * checkcharge runs after each charge tap, and checktransfer runs after every transfer, whichever
 * case ran.
 */
using UnityEngine;
using System.Collections;

public class BatteryChargeAndTransfer : MonoBehaviour {

	/// <summary>
	/// Holds denom, the two transfer targets, the mode flags and the other battery sprites, so
	/// every battery that takes part in one selection has to point to the same manager.
	/// </summary>
	public GameManager_P298 manager;

	/// <summary>
	/// Shown while this battery is one of the two selected transfer targets; transfer hides it on
	/// both targets.
	/// </summary>
	public GameObject selecthighlight;
	/// <summary>
	/// Hidden on every release, in either mode.
	/// </summary>
	public GameObject highlight2;

	/// <summary>
	/// darkbg, darklastinputpanel and blackcover fade in to alphas 0.576, 0.435 and 1 over one
	/// second before an animated positive transfer, and fade back to zero afterwards. Only the
	/// second-picked battery runs transfer, so only its own references are used.
	/// </summary>
	public GameObject darkbg;
	public GameObject blackcover;
	public UI2DSprite darklastinputpanel;
	
	/// <summary>
	/// Played once for each unit moved in the animated positive cases, after the overlays have
	/// faded in.
	/// </summary>
	public ParticleSystem particle;

	/// <summary>
	/// Its local y scale is set to selfnum/denom, so with denom 4 and selfnum 3 the bar stands at
	/// 0.75. Every change to selfnum in this class rewrites that scale.
	/// </summary>
	public UI2DSprite batterypercentage;
	/// <summary>
	/// Turned off while the battery is selected so it can't be picked twice, and turned back on for
	/// both targets when transfer ends.
	/// </summary>
	public BoxCollider2D selfcollider;

	/// <summary>
	/// Charge-mode flags. Each flag that is set adds its own increment on a tap, and only whole
	/// also changes manager.batterywholenum.
	/// </summary>
	public bool fraction1;
	public bool fraction2;
	public bool whole;
	/// <summary>
	/// Read by transfer. When both are false, units move from the first pick to the second. When
	/// both are true, the same move runs without staging, or in reverse when only the second
	/// battery is full. Mixed signs remove one unit from each battery per step.
	/// </summary>
	public bool minus;

	/// <summary>
	/// Units of charge, kept in the range 0..denom by the wrap in OnPress. It is a float, so
	/// selfnum/denom gives a fraction rather than a truncated whole number.
	/// </summary>
	public float selfnum = 0;

	/// <summary>
	/// Local positions of the two targets before they are tweened to the fixed transfer positions.
	/// A battery that still holds charge afterwards is sent back to its saved position.
	/// </summary>
	private Vector3 target1oripos;
	private Vector3 target2oripos;


	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// NGUI press callback; everything happens on release, when isPressed is false.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if(!isPressed)
		{
			highlight2.SetActive(false);

			// First pick in transfer mode. Because the two picks are an if/else, one release fills
			// at most one target slot. Once both slots are set, further taps do nothing until
			// transfer clears them.
			if((manager.batterytransfer) && (manager.transfertarget1 == null))
			{
				manager.transfertarget1 = transform.GetComponent<BatteryChargeAndTransfer>();
				selecthighlight.SetActive(true);
				selfcollider.enabled = false;
			}
			else if((manager.batterytransfer) && (manager.transfertarget2 == null))
			{
				manager.transfertarget2 = transform.GetComponent<BatteryChargeAndTransfer>();
				selecthighlight.SetActive(true);
				selfcollider.enabled = false;
			}

			// Only the battery that has just become the second target starts the coroutine. It
			// therefore runs once, on that instance, using that battery's overlay and particle
			// references.
			if((manager.transfertarget1 != null) && (manager.transfertarget2 != null) && manager.batterytransfer && manager.transfertarget2 == this)
			{
				StartCoroutine(transfer());
			}
			
			// A whole battery cycles through 1..denom and then wraps to 0. With denom 4, taps give
			// 1, 2, 3 and 4, and reaching 4 adds one to batterywholenum. The fifth tap gives 5,
			// which wraps to 0 and takes that one back off.
			if(manager.chargebattery && whole)
			{
				selfnum++;
				
				if(selfnum > manager.denom)
				{
					selfnum = 0;
					manager.batterywholenum--;
				}
				
				if(selfnum == manager.denom)
				{
					manager.batterywholenum++;
				}
				batterypercentage.transform.localScale = new Vector3(1,selfnum/manager.denom,1);
				manager.checkcharge();
			}
			
			// Fraction batteries cycle the same way but leave batterywholenum alone.
			if(manager.chargebattery && fraction1)
			{
				selfnum++;
				
				if(selfnum > manager.denom)
				{
					selfnum = 0;
				}
				
				batterypercentage.transform.localScale = new Vector3(1,selfnum/manager.denom,1);
				manager.checkcharge();
			}
			
			if(manager.chargebattery && fraction2)
			{
				selfnum++;
				
				if(selfnum > manager.denom)
				{
					selfnum = 0;
				}
				
				batterypercentage.transform.localScale = new Vector3(1,selfnum/manager.denom,1);
				manager.checkcharge();
			}
			
		}//end of if press
	}//end of onpress


	/// <summary>
	/// Runs as a coroutine on the second-picked battery and works only through
	/// manager.transfertarget1 and transfertarget2. Both stay set until the chosen branch clears
	/// them at its end, so no new selection can begin while the steps are running.
	/// </summary>
	IEnumerator transfer()
	{
		// Both positive. A full first battery, or a pair that is not full, gets the animated
		// transfer. Any case where the second battery is already full only deselects both.
		if(manager.transfertarget1.minus == false && manager.transfertarget2.minus == false)
		{
			//FILL TO FILL (POSITIVE)
			if(manager.transfertarget1.selfnum == manager.denom && manager.transfertarget2.selfnum == manager.denom)
			{
				// Nothing can move into a full battery, so the pair is simply released.
				manager.transfertarget1.selecthighlight.SetActive(false);
				manager.transfertarget2.selecthighlight.SetActive(false);
				manager.transfertarget1.selfcollider.enabled = true;
				manager.transfertarget2.selfcollider.enabled = true;
				manager.transfertarget1 = null;
				manager.transfertarget2 = null;
			}
			//FILL TO HALF (POSITIVE)
			else if(manager.transfertarget1.selfnum == manager.denom && manager.transfertarget2.selfnum != manager.denom)
			{
				manager.transfertarget1.selecthighlight.SetActive(false);
				manager.transfertarget2.selecthighlight.SetActive(false);
				// Staging: the code saves where each battery was and tweens both to fixed
				// positions. It raises the pair to depth 40 above the other batteries at 39, hides
				// the manager's battery highlights and darkens the screen. It then waits the one
				// second the fades take.
				target1oripos = manager.transfertarget1.transform.localPosition;
				target2oripos = manager.transfertarget2.transform.localPosition;
				TweenPosition tw1 = TweenPosition.Begin(manager.transfertarget1.gameObject,.5f,new Vector3(-330,81,0));
				TweenPosition tw2 = TweenPosition.Begin(manager.transfertarget2.gameObject,.5f,new Vector3(319,81,0));
				tw1.method = UITweener.Method.EaseOut;
				tw2.method = UITweener.Method.EaseOut;
				manager.bat1.depth = 39;
				manager.bat2.depth = 39;
				manager.bat3.depth = 39;
				manager.bat4.depth = 39;
				manager.bat5.depth = 39;
				manager.bat6.depth = 39;
				manager.transfertarget1.GetComponent<UI2DSprite>().depth = 40;
				manager.transfertarget2.GetComponent<UI2DSprite>().depth = 40;
				manager.batteryhighlight1.SetActive(false);
				manager.batteryhighlight2.SetActive(false);
				TweenAlpha.Begin(darkbg.gameObject,1,0.576f,0);
				TweenAlpha.Begin(darklastinputpanel.gameObject,1,0.435f,0);
				TweenAlpha.Begin(blackcover.gameObject,1,1,0);
				yield return new WaitForSeconds(1);
				particle.gameObject.SetActive(true);
				
				// Moves one unit every 0.7 seconds, with particle and sound on each step. With
				// denom 4, first at 4 and second at 1, the pair goes (3,2), (2,3), (1,4). The loop
				// then stops because the second is full, leaving the first with 1.
				do
				{
					particle.Play();
					manager.GetSoundManager().PlaySoundEffect(manager.transfersound,1);

					yield return new WaitForSeconds (.7f);
					manager.transfertarget1.selfnum = manager.transfertarget1.selfnum - 1;
					manager.transfertarget2.selfnum = manager.transfertarget2.selfnum + 1;
					manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget1.selfnum/manager.denom,1);
					manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget2.selfnum/manager.denom,1);
				} while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom);
				
				// A battery brought to zero is hidden; one with charge left tweens back to its
				// saved position.
				if(manager.transfertarget1.selfnum == 0)
				{
					manager.transfertarget1.gameObject.SetActive(false);
				}
				else
				{
					TweenPosition tpos = TweenPosition.Begin(manager.transfertarget1.gameObject,.5f,target1oripos);
					tpos.method = UITweener.Method.EaseOut;
				}
				if(manager.transfertarget2.selfnum == 0)
				{
					manager.transfertarget2.gameObject.SetActive(false);
				}
				else
				{
					TweenPosition tpos = TweenPosition.Begin(manager.transfertarget2.gameObject,.5f,target2oripos);
					tpos.method = UITweener.Method.EaseOut;
				}
				// Fades the overlays out over half a second, then releases both batteries.
				TweenAlpha.Begin(darkbg.gameObject,.5f,0,0);	
				TweenAlpha.Begin(darklastinputpanel.gameObject,.5f,0,0);
				TweenAlpha.Begin(blackcover.gameObject,.5f,0,0);
				manager.transfertarget1.selfcollider.enabled = true;
				manager.transfertarget2.selfcollider.enabled = true;
				manager.transfertarget1 = null;
				manager.transfertarget2 = null;
			}
			//FILL TO EMPTY (POSITIVE)
			else if(manager.transfertarget1.selfnum != manager.denom && manager.transfertarget2.selfnum == manager.denom)
			{
				// The second battery is full, so nothing moves.
				manager.transfertarget1.selecthighlight.SetActive(false);
				manager.transfertarget2.selecthighlight.SetActive(false);

				manager.transfertarget1.selfcollider.enabled = true;
				manager.transfertarget2.selfcollider.enabled = true;
				manager.transfertarget1 = null;
				manager.transfertarget2 = null;
			}
			//HALF TO HALF (POSITIVE)
			else if(manager.transfertarget1.selfnum != manager.denom && manager.transfertarget2.selfnum != manager.denom)
			{
				manager.transfertarget1.selecthighlight.SetActive(false);
				manager.transfertarget2.selecthighlight.SetActive(false);
				// Same staging as the fill-to-half case.
				target1oripos = manager.transfertarget1.transform.localPosition;
				target2oripos = manager.transfertarget2.transform.localPosition;
				TweenPosition tw1 = TweenPosition.Begin(manager.transfertarget1.gameObject,.5f,new Vector3(-330,81,0));
				TweenPosition tw2 = TweenPosition.Begin(manager.transfertarget2.gameObject,.5f,new Vector3(319,81,0));
				tw1.method = UITweener.Method.EaseOut;
				tw2.method = UITweener.Method.EaseOut;
				manager.bat1.depth = 39;
				manager.bat2.depth = 39;
				manager.bat3.depth = 39;
				manager.bat4.depth = 39;
				manager.bat5.depth = 39;
				manager.bat6.depth = 39;
				manager.transfertarget1.GetComponent<UI2DSprite>().depth = 40;
				manager.transfertarget2.GetComponent<UI2DSprite>().depth = 40;
				manager.batteryhighlight1.SetActive(false);
				manager.batteryhighlight2.SetActive(false);
				TweenAlpha.Begin(darkbg.gameObject,1,0.576f,0);
				TweenAlpha.Begin(darklastinputpanel.gameObject,1,0.435f,0);
				TweenAlpha.Begin(blackcover.gameObject,1,1,0);
				yield return new WaitForSeconds(1);
				particle.gameObject.SetActive(true);

				// This if guards the whole do/while. Without it, a first battery already at zero
				// would run the body once and go to -1.
				if(manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom)
				do
				{
					particle.Play();
					manager.GetSoundManager().PlaySoundEffect(manager.transfersound,1);
					
					yield return new WaitForSeconds (.7f);
					manager.transfertarget1.selfnum = manager.transfertarget1.selfnum - 1;
					manager.transfertarget2.selfnum = manager.transfertarget2.selfnum + 1;
					manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget1.selfnum/manager.denom,1);
					manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget2.selfnum/manager.denom,1);
				} while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom);
				
				if(manager.transfertarget1.selfnum == 0)
				{
					manager.transfertarget1.gameObject.SetActive(false);
				}
				else
				{
					TweenPosition tpos = TweenPosition.Begin(manager.transfertarget1.gameObject,.5f,target1oripos);
					tpos.method = UITweener.Method.EaseOut;
				}
				if(manager.transfertarget2.selfnum == 0)
				{
					manager.transfertarget2.gameObject.SetActive(false);
				}
				else
				{
					TweenPosition tpos = TweenPosition.Begin(manager.transfertarget2.gameObject,.5f,target2oripos);
					tpos.method = UITweener.Method.EaseOut;
				}
				TweenAlpha.Begin(darkbg.gameObject,.5f,0,0);	
				TweenAlpha.Begin(darklastinputpanel.gameObject,.5f,0,0);
				TweenAlpha.Begin(blackcover.gameObject,.5f,0,0);
				manager.transfertarget1.selfcollider.enabled = true;
				manager.transfertarget2.selfcollider.enabled = true;
				manager.transfertarget1 = null;
				manager.transfertarget2 = null;
			}
			
		}
		//BOTH EQUATIONS ARE NEGATIVE: SUMMING
		else if(manager.transfertarget1.minus == true && manager.transfertarget2.minus == true)
		{
			//FILL TO FILL (NEGATIVE)
			if(manager.transfertarget1.selfnum == manager.denom && manager.transfertarget2.selfnum == manager.denom)
			{
				// Negative pair with both full: released with no change.
				manager.transfertarget1.selecthighlight.SetActive(false);
				manager.transfertarget2.selecthighlight.SetActive(false);
				manager.transfertarget1.selfcollider.enabled = true;
				manager.transfertarget2.selfcollider.enabled = true;
				manager.transfertarget1 = null;
				manager.transfertarget2 = null;
			}
			//FILL TO HALF (NEGATIVE)
			else if(manager.transfertarget1.selfnum == manager.denom && manager.transfertarget2.selfnum != manager.denom)
			{
				// Negative pairs get no staging or particles. One unit moves every 0.5 seconds
				// from the first battery to the second, until the first empties or the second
				// fills.
				do
				{
					yield return new WaitForSeconds(.5f);
					manager.transfertarget1.selfnum = manager.transfertarget1.selfnum - 1;
					manager.transfertarget2.selfnum = manager.transfertarget2.selfnum + 1;
					manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget1.selfnum/manager.denom,1);
					manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget2.selfnum/manager.denom,1);
				} while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom);
				
				// Hides emptied batteries, then deselects and releases both. selecthighlight is
				// hidden only here because these branches skip the staging that hides it early.
				if(manager.transfertarget1.selfnum == 0)
				{
					manager.transfertarget1.gameObject.SetActive(false);
				}
				if(manager.transfertarget2.selfnum == 0)
				{
					manager.transfertarget2.gameObject.SetActive(false);
				}
				manager.transfertarget1.selecthighlight.SetActive(false);
				manager.transfertarget2.selecthighlight.SetActive(false);
				manager.transfertarget1.selfcollider.enabled = true;
				manager.transfertarget2.selfcollider.enabled = true;
				manager.transfertarget1 = null;
				manager.transfertarget2 = null;
			}
			//FILL TO EMPTY (NEGATIVE)
			else if(manager.transfertarget1.selfnum != manager.denom && manager.transfertarget2.selfnum == manager.denom)
			{
				// Reverse direction: the first battery gains and the second loses. With denom 4,
				// first at 1 and second at 4, the pair goes (2,3), (3,2), (4,1), and the loop
				// stops because the first is full.
				do
				{
					yield return new WaitForSeconds(.5f);
					manager.transfertarget1.selfnum++;
					manager.transfertarget2.selfnum = manager.transfertarget2.selfnum - 1;
					manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget1.selfnum/manager.denom,1);
					manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget2.selfnum/manager.denom,1);
				} while (manager.transfertarget1.selfnum < manager.denom && manager.transfertarget2.selfnum != 0);
				
				if(manager.transfertarget1.selfnum == 0)
				{
					manager.transfertarget1.gameObject.SetActive(false);
				}
				if(manager.transfertarget2.selfnum == 0)
				{
					manager.transfertarget2.gameObject.SetActive(false);
				}
				manager.transfertarget1.selecthighlight.SetActive(false);
				manager.transfertarget2.selecthighlight.SetActive(false);
				manager.transfertarget1.selfcollider.enabled = true;
				manager.transfertarget2.selfcollider.enabled = true;
				manager.transfertarget1 = null;
				manager.transfertarget2 = null;
			}
			//HALF TO HALF (NEGATIVE)
			else if(manager.transfertarget1.selfnum != manager.denom && manager.transfertarget2.selfnum != manager.denom)
			{
				// Same unit-by-unit move from the first battery to the second as the negative
				// fill-to-half case.
				do
				{
					yield return new WaitForSeconds(.5f);
					manager.transfertarget1.selfnum = manager.transfertarget1.selfnum - 1;
					manager.transfertarget2.selfnum = manager.transfertarget2.selfnum + 1;
					manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget1.selfnum/manager.denom,1);
					manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget2.selfnum/manager.denom,1);
				} while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom);
				
				if(manager.transfertarget1.selfnum == 0)
				{
					manager.transfertarget1.gameObject.SetActive(false);
				}
				if(manager.transfertarget2.selfnum == 0)
				{
					manager.transfertarget2.gameObject.SetActive(false);
				}
				manager.transfertarget1.selecthighlight.SetActive(false);
				manager.transfertarget2.selecthighlight.SetActive(false);
				manager.transfertarget1.selfcollider.enabled = true;
				manager.transfertarget2.selfcollider.enabled = true;
				manager.transfertarget1 = null;
				manager.transfertarget2 = null;
			}

		}
		//ONE IS POSITIVE AND ONE IS NEGATIVE: SUBTRACTING
		else if(manager.transfertarget1.minus == true || manager.transfertarget2.minus == true)
		{
			// Mixed signs: each step removes one unit from both batteries, so they cancel until
			// either reaches zero. Starting with first at 3 and second at 1, one step gives (2,0)
			// and the second is hidden. The if skips the loop when either battery already holds
			// zero.
			if(manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum != 0)
			do
			{
				yield return new WaitForSeconds(.5f);
				manager.transfertarget1.selfnum--;
				manager.transfertarget2.selfnum = manager.transfertarget2.selfnum - 1;
				manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget1.selfnum/manager.denom,1);
				manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1,manager.transfertarget2.selfnum/manager.denom,1);
			} while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum != 0);
			
			if(manager.transfertarget1.selfnum == 0)
			{
				manager.transfertarget1.gameObject.SetActive(false);
			}
			if(manager.transfertarget2.selfnum == 0)
			{
				manager.transfertarget2.gameObject.SetActive(false);
			}
			manager.transfertarget1.selecthighlight.SetActive(false);
			manager.transfertarget2.selecthighlight.SetActive(false);
			manager.transfertarget1.selfcollider.enabled = true;
			manager.transfertarget2.selfcollider.enabled = true;
			manager.transfertarget1 = null;
			manager.transfertarget2 = null;
		}
		// Runs after every branch, including those that moved nothing.
		manager.checktransfer();
	}
	// Update is called once per frame
	void Update () {
	
	}
}//end of class
