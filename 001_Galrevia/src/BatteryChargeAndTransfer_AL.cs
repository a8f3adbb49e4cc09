/*
 * Models a clickable battery in a fraction puzzle whose charge is held as selfnum units out of the
 * manager's denom and drawn as the vertical scale of a fill sprite. Releasing a press either
 * charges this battery by one unit, when the manager is in charge mode, or, in transfer mode,
 * records it as the first or second pick in the manager's shared transfertarget1 and
 * transfertarget2 slots. The second pick starts the transfer coroutine on its own instance. That
 * coroutine moves units between the two picks according to their minus flags, hides any battery
 * left at zero, clears both slots and calls the manager's checktransfer. Charging reports each
 * step through checkcharge, and whole batteries also raise and lower the manager's batterywholenum
 * as they fill and wrap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BatteryChargeAndTransfer_AL : MonoBehaviour
{
    /// <summary>
    /// Holds the shared game state: mode flags, denominator, the two transfer slots, the battery
    /// sprites and the check callbacks. Every battery instance reads and writes the same selection
    /// through it.
    /// </summary>
    public GameManager_P298_AL manager;
    /// <summary>
    /// Shown while this battery is one of the two transfer picks, and cleared when the transfer
    /// coroutine finishes or releases the pair.
    /// </summary>
    public GameObject selecthighlight;
    public GameObject highlight2;
    /// <summary>
    /// darkbg, darklastinputpanel and blackcover fade in while an animated transfer plays. Only the
    /// instance that runs the coroutine, which is the second pick, fades its own three.
    /// </summary>
    public GameObject darkbg;
    public GameObject blackcover;
    public UI2DSprite darklastinputpanel;
    public ParticleSystem particle;
    /// <summary>
    /// Fill sprite whose local Y scale is set to selfnum / denom, so denom 4 and selfnum 3 give a
    /// scale of 0.75.
    /// </summary>
    public UI2DSprite batterypercentage;
    /// <summary>
    /// Disabled while this battery is picked so a later press cannot register it again. It is
    /// re-enabled when the pair is released.
    /// </summary>
    public BoxCollider2D selfcollider;
    /// <summary>
    /// fraction1, fraction2 and whole choose how a charge press behaves; only whole also updates
    /// the manager's batterywholenum.
    /// </summary>
    public bool fraction1;
    public bool fraction2;
    public bool whole;
    /// <summary>
    /// Marks a negative battery; the transfer coroutine picks its behaviour from the minus flags of
    /// the two picks.
    /// </summary>
    public bool minus;
    /// <summary>
    /// Charge in units of 1/denom. Being a float, it makes selfnum / manager.denom a fractional
    /// division rather than a truncating one.
    /// </summary>
    public float selfnum;

    /// <summary>
    /// Local positions of the two picks, saved before they are tweened to the transfer stage so
    /// that batteries that still hold charge can be tweened back afterwards.
    /// </summary>
    Vector3 target1oripos;
    Vector3 target2oripos;

    void Start()
    {
    }

    /// <summary>
    /// NGUI-style press callback. The hand hint is hidden and its timer reset on both press and
    /// release, but all game logic runs only on release, when isPressed is false.
    /// </summary>
    void OnPress(bool isPressed)
    {
        manager.handpanel.enabled = false;
        manager.handtimer = 0;
        if (!isPressed)
        {
            highlight2.SetActive(false);

            // The first free slot is filled: target1 if it is empty, otherwise target2. If both
            // slots are already filled, neither branch runs and the release only hides highlight2.
            if (manager.batterytransfer && manager.transfertarget1 == null)
            {
                manager.transfertarget1 = GetComponent<BatteryChargeAndTransfer_AL>();
                selecthighlight.SetActive(true);
                selfcollider.enabled = false;
            }
            else if (manager.batterytransfer && manager.transfertarget2 == null)
            {
                manager.transfertarget2 = GetComponent<BatteryChargeAndTransfer_AL>();
                selecthighlight.SetActive(true);
                selfcollider.enabled = false;
            }
            // Only the release that filled target2 starts the coroutine. It therefore runs on the
            // second pick's instance and uses that instance's overlays, particle and
            // saved-position fields.
            if (manager.transfertarget1 != null && manager.transfertarget2 != null && manager.batterytransfer && manager.transfertarget2 == GetComponent<BatteryChargeAndTransfer_AL>())
            {
                StartCoroutine(transfer());
            }

            // Whole batteries cycle from 0 to denom and report full batteries. With denom 4, the
            // fourth press gives selfnum 4 and adds one to batterywholenum. The fifth press gives
            // 5 > 4, wraps to 0 and takes that one back.
            if (manager.chargebattery && whole)
            {
                selfnum++;
                if (selfnum > manager.denom)
                {
                    selfnum = 0;
                    manager.batterywholenum--;
                }
                if (selfnum == manager.denom)
                {
                    manager.batterywholenum++;
                }
                // The scale is set after the wrap, so an emptied battery shows a fill of 0 before
                // checkcharge reads the new state.
                batterypercentage.transform.localScale = new Vector3(1, selfnum / manager.denom, 1);
                manager.checkcharge();
            }

            // fraction1 and fraction2 wrap the same way as whole but leave batterywholenum alone.
            if (manager.chargebattery && fraction1)
            {
                selfnum++;
                if (selfnum > manager.denom)
                {
                    selfnum = 0;
                }
                batterypercentage.transform.localScale = new Vector3(1, selfnum / manager.denom, 1);
                manager.checkcharge();
            }

            if (manager.chargebattery && fraction2)
            {
                selfnum++;
                if (selfnum > manager.denom)
                {
                    selfnum = 0;
                }
                batterypercentage.transform.localScale = new Vector3(1, selfnum / manager.denom, 1);
                manager.checkcharge();
            }
        }
    }

    /// <summary>
    /// Runs once per completed pair. Every branch ends by re-enabling both colliders and nulling
    /// both slots, which frees the manager for the next selection, and checktransfer is called
    /// after every branch.
    /// </summary>
    IEnumerator transfer()
    {
        // Two positive batteries: units move only from target1 into target2. When target2 is
        // already full nothing can move, so the pair is simply released.
        if (manager.transfertarget1.minus == false && manager.transfertarget2.minus == false)
        {
            // Both full: there is no room to move anything, so the picks are deselected and
            // released.
            if (manager.transfertarget1.selfnum == manager.denom && manager.transfertarget2.selfnum == manager.denom)
            {
                manager.transfertarget1.selecthighlight.SetActive(false);
                manager.transfertarget2.selecthighlight.SetActive(false);
                manager.transfertarget1.selfcollider.enabled = true;
                manager.transfertarget2.selfcollider.enabled = true;
                manager.transfertarget1 = null;
                manager.transfertarget2 = null;
            }
            else if (manager.transfertarget1.selfnum == manager.denom && manager.transfertarget2.selfnum != manager.denom)
            {
                // target1 full and target2 not: the animated transfer runs.
                manager.transfertarget1.selecthighlight.SetActive(false);
                manager.transfertarget2.selecthighlight.SetActive(false);

                // Positions are captured before the tweens start, so the return tweens later aim
                // at where the batteries sat on the board.
                target1oripos = manager.transfertarget1.transform.localPosition;
                target2oripos = manager.transfertarget2.transform.localPosition;
                // The two picks slide over half a second to fixed stage positions, target1 on the
                // left and target2 on the right.
                UITweener tw1 = TweenPosition.Begin(manager.transfertarget1.gameObject, 0.5f, new Vector3(-330.0f, 81.0f, 0.0f)); tw1.method = UITweener.Method.EaseOut;
                UITweener tw2 = TweenPosition.Begin(manager.transfertarget2.gameObject, 0.5f, new Vector3(319, 81.0f, 0.0f)); tw2.method = UITweener.Method.EaseOut;
                // All six battery sprites drop to depth 39 and the two picks rise to 40, so the
                // picks draw above the rest while the dimming overlays fade in.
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
                TweenAlpha.Begin(darkbg.gameObject, 1.0f, 0.576f, 0);
                TweenAlpha.Begin(darklastinputpanel.gameObject, 1.0f, 0.435f, 0);
                TweenAlpha.Begin(blackcover.gameObject, 1.0f, 1.0f, 0);

                // Waits for the one-second fades to finish before the particle and the unit steps
                // begin.
                yield return new WaitForSeconds(1);

                particle.gameObject.SetActive(true);

                // One unit moves every 0.7 s until target1 empties or target2 fills. With denom 4,
                // target1 at 4 and target2 at 1, the steps give (3,2), (2,3), (1,4) and stop with
                // target1 keeping 1.
                do
                {
                    particle.Play();
                    manager.GetSoundManager().PlaySoundEffect(manager.transfersound, 1f);
                    yield return new WaitForSeconds(0.7f);
                    manager.transfertarget1.selfnum -= 1;
                    manager.transfertarget2.selfnum += 1;
                    manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget1.selfnum / manager.denom, 1);
                    manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget2.selfnum / manager.denom, 1);
                } while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom);

                // A battery at zero is hidden instead of tweened back; a battery that still holds
                // charge returns to its saved position.
                if (manager.transfertarget1.selfnum == 0)
                {
                    manager.transfertarget1.gameObject.SetActive(false);
                }
                else
                {
                    UITweener tw3 = TweenPosition.Begin(manager.transfertarget1.gameObject, 0.5f, target1oripos); tw3.method = UITweener.Method.EaseOut;
                }
                if (manager.transfertarget2.selfnum == 0)
                {
                    manager.transfertarget2.gameObject.SetActive(false);
                }
                else
                {
                    UITweener tw4 = TweenPosition.Begin(manager.transfertarget2.gameObject, 0.5f, target2oripos); tw4.method = UITweener.Method.EaseOut;
                }

                // The overlays fade back out over half a second while the batteries tween home.
                TweenAlpha.Begin(darkbg.gameObject, 0.5f, 0, 0);
                TweenAlpha.Begin(darklastinputpanel.gameObject, 0.5f, 0, 0);
                TweenAlpha.Begin(blackcover.gameObject, 0.5f, 0, 0);

                // Colliders come back on and the slots are cleared so either battery can be picked
                // again.
                manager.transfertarget1.selfcollider.enabled = true;
                manager.transfertarget2.selfcollider.enabled = true;
                manager.transfertarget1 = null;
                manager.transfertarget2 = null;
            }
            else if (manager.transfertarget1.selfnum != manager.denom && manager.transfertarget2.selfnum == manager.denom)
            {
                // target2 already full: it cannot receive, so the pair is released without change.
                manager.transfertarget1.selecthighlight.SetActive(false);
                manager.transfertarget2.selecthighlight.SetActive(false);
                manager.transfertarget1.selfcollider.enabled = true;
                manager.transfertarget2.selfcollider.enabled = true;
                manager.transfertarget1 = null;
                manager.transfertarget2 = null;
            }
            else if (manager.transfertarget1.selfnum != manager.denom && manager.transfertarget2.selfnum != manager.denom)
            {
                // Neither full: the same animated transfer as above, except that the loop is
                // guarded because target1 may hold nothing.
                manager.transfertarget1.selecthighlight.SetActive(false);
                manager.transfertarget2.selecthighlight.SetActive(false);

                target1oripos = manager.transfertarget1.transform.localPosition;
                target2oripos = manager.transfertarget2.transform.localPosition;
                UITweener tw1 = TweenPosition.Begin(manager.transfertarget1.gameObject, 0.5f, new Vector3(-330.0f, 81.0f, 0.0f)); tw1.method = UITweener.Method.EaseOut;
                UITweener tw2 = TweenPosition.Begin(manager.transfertarget2.gameObject, 0.5f, new Vector3(319, 81.0f, 0.0f)); tw2.method = UITweener.Method.EaseOut;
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
                TweenAlpha.Begin(darkbg.gameObject, 1.0f, 0.576f, 0);
                TweenAlpha.Begin(darklastinputpanel.gameObject, 1.0f, 0.435f, 0);
                TweenAlpha.Begin(blackcover.gameObject, 1.0f, 1.0f, 0);

                yield return new WaitForSeconds(1);

                particle.gameObject.SetActive(true);

                // The guard skips the loop when target1 is 0. The zero check below then hides
                // target1 without any unit moving.
                if (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom)
                do
                {
                    particle.Play();
                    manager.GetSoundManager().PlaySoundEffect(manager.transfersound, 1f);
                    yield return new WaitForSeconds(0.7f);
                    manager.transfertarget1.selfnum -= 1;
                    manager.transfertarget2.selfnum += 1;
                    manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget1.selfnum / manager.denom, 1);
                    manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget2.selfnum / manager.denom, 1);
                } while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom);

                if (manager.transfertarget1.selfnum == 0)
                {
                    manager.transfertarget1.gameObject.SetActive(false);
                }
                else
                {
                    UITweener tw3 = TweenPosition.Begin(manager.transfertarget1.gameObject, 0.5f, target1oripos); tw3.method = UITweener.Method.EaseOut;
                }
                if (manager.transfertarget2.selfnum == 0)
                {
                    manager.transfertarget2.gameObject.SetActive(false);
                }
                else
                {
                    UITweener tw4 = TweenPosition.Begin(manager.transfertarget2.gameObject, 0.5f, target2oripos); tw4.method = UITweener.Method.EaseOut;
                }

                TweenAlpha.Begin(darkbg.gameObject, 0.5f, 0, 0);
                TweenAlpha.Begin(darklastinputpanel.gameObject, 0.5f, 0, 0);
                TweenAlpha.Begin(blackcover.gameObject, 0.5f, 0, 0);

                manager.transfertarget1.selfcollider.enabled = true;
                manager.transfertarget2.selfcollider.enabled = true;
                manager.transfertarget1 = null;
                manager.transfertarget2 = null;
            }
        }
        else if (manager.transfertarget1.minus == true && manager.transfertarget2.minus == true)
        {
            // Two negative batteries: the same moves run without tweens, overlays or particles,
            // stepping every 0.5 s. If both are full, the pair is only released.
            if (manager.transfertarget1.selfnum == manager.denom && manager.transfertarget2.selfnum == manager.denom)
            {
                manager.transfertarget1.selecthighlight.SetActive(false);
                manager.transfertarget2.selecthighlight.SetActive(false);
                manager.transfertarget1.selfcollider.enabled = true;
                manager.transfertarget2.selfcollider.enabled = true;
                manager.transfertarget1 = null;
                manager.transfertarget2 = null;
            }
            else if (manager.transfertarget1.selfnum == manager.denom && manager.transfertarget2.selfnum != manager.denom)
            {
                // target1 full: units move from target1 to target2 until target1 empties or
                // target2 fills.
                do
                {
                    yield return new WaitForSeconds(0.5f);
                    manager.transfertarget1.selfnum -= 1;
                    manager.transfertarget2.selfnum += 1;
                    manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget1.selfnum / manager.denom, 1);
                    manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget2.selfnum / manager.denom, 1);
                } while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom);

                if (manager.transfertarget1.selfnum == 0)
                {
                    manager.transfertarget1.gameObject.SetActive(false);
                }
                if (manager.transfertarget2.selfnum == 0)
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
            else if (manager.transfertarget1.selfnum != manager.denom && manager.transfertarget2.selfnum == manager.denom)
            {
                // target2 full: the direction reverses and target2 gives to target1. For example,
                // denom 3, target1 at 1 and target2 at 3 give (2,2), (3,1) and stop with target1
                // full.
                do
                {
                    yield return new WaitForSeconds(0.5f);
                    manager.transfertarget1.selfnum++;
                    manager.transfertarget2.selfnum -= 1;
                    manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget1.selfnum / manager.denom, 1);
                    manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget2.selfnum / manager.denom, 1);
                } while (manager.transfertarget1.selfnum < manager.denom && manager.transfertarget2.selfnum != 0);

                // Any battery left at zero is hidden; the others stay in place, since this branch
                // never moved them.
                if (manager.transfertarget1.selfnum == 0)
                {
                    manager.transfertarget1.gameObject.SetActive(false);
                }
                if (manager.transfertarget2.selfnum == 0)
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
            else if (manager.transfertarget1.selfnum != manager.denom && manager.transfertarget2.selfnum != manager.denom)
            {
                // Neither full: target1 gives to target2, as in the case where target1 is full.
                do
                {
                    yield return new WaitForSeconds(0.5f);
                    manager.transfertarget1.selfnum -= 1;
                    manager.transfertarget2.selfnum += 1;
                    manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget1.selfnum / manager.denom, 1);
                    manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget2.selfnum / manager.denom, 1);
                } while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum < manager.denom);

                if (manager.transfertarget1.selfnum == 0)
                {
                    manager.transfertarget1.gameObject.SetActive(false);
                }
                if (manager.transfertarget2.selfnum == 0)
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
        else if (manager.transfertarget1.minus == true || manager.transfertarget2.minus == true)
        {
            // One positive and one negative battery: both lose a unit every 0.5 s, cancelling each
            // other, until either reaches zero. With target1 at 3 and target2 at 1, one step
            // leaves (2,0), so target2 is hidden and target1 keeps 2. The guard skips the loop if
            // either already holds 0.
            if (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum != 0)
            do
            {
                yield return new WaitForSeconds(0.5f);
                manager.transfertarget1.selfnum--;
                manager.transfertarget2.selfnum -= 1;
                manager.transfertarget1.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget1.selfnum / manager.denom, 1);
                manager.transfertarget2.batterypercentage.transform.localScale = new Vector3(1, manager.transfertarget2.selfnum / manager.denom, 1);
            } while (manager.transfertarget1.selfnum != 0 && manager.transfertarget2.selfnum != 0);

            // Whichever side cancelled down to zero is hidden; both are hidden if they reach zero
            // together.
            if (manager.transfertarget1.selfnum == 0)
            {
                manager.transfertarget1.gameObject.SetActive(false);
            }
            if (manager.transfertarget2.selfnum == 0)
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
        // Called after every branch, once both slots are null and the final charges are set.
        manager.checktransfer();
    }

    void Update()
    {
    }
}
