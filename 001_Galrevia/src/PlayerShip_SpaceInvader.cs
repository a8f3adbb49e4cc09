/*
 * Drives a player ship's tweens, hit reaction and bullet volley. One TweenPosition is reconfigured
 * in place for three motions: a one-shot move from start to end position, a ping-pong idle float
 * and a looping left-right shake. While the component is enabled, LaunchBullets calls Fly on every
 * bullet in the list, and each bullet's hit event recomputes isAllBulletsHit. ResetPosition and
 * ResetTurnOffParticle put the ship and bullets back to a starting state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlayerShip_SpaceInvader : MonoBehaviour
{
    public TweenPosition playerObj;
    public TweenRotation playerRotate;
    public ParticleSystem fireParticle;
    public Vector3 playerStartPos;
    public Vector3 playerEndPos;
    public float playerDuration;
    public AnimationCurve moveCurve;

    public Vector3 playerShakeLeft;
    public Vector3 playerShakeRight;
    public float shakeDuration;
    public AnimationCurve shakeCurve;

    public Vector3 playerIdleMotionStart;
    public Vector3 playerIdleMotionEnd;
    public float motionDuration;
    public AnimationCurve idleCurve;

    public List<Bullet_SpaceInvader> bullets;

    public System.Action launchBulletEvent;
    public System.Action isBulletHitEvent;
    public bool isAllBulletsHit;

    /// <summary>
    /// Subscriptions are paired with OnDisable, so toggling the object does not stack duplicate Fly
    /// or hit handlers; bullets added to the list while enabled are not subscribed.
    /// </summary>
    private void OnEnable()
    {
        if (bullets.Count > 0)
        {
            foreach (Bullet_SpaceInvader bullet in bullets)
            {
                launchBulletEvent += bullet.Fly;
                bullet.bulletHitEvent += CheckBulletHit;
            }
        }        
    }

    private void OnDisable()
    {
        if (bullets.Count > 0)
        {
            foreach (Bullet_SpaceInvader bullet in bullets)
            {
                launchBulletEvent -= bullet.Fly;
                bullet.bulletHitEvent -= CheckBulletHit;
            }
        }
    }

    public void PlayIdle()
    {
        // Disabling and resetting before changing from and to stops the previous motion, so the
        // new settings take effect from their start.
        playerObj.enabled = false;
        playerObj.ResetToBeginning();
        playerObj.transform.localPosition = playerIdleMotionStart;
        playerObj.from = playerIdleMotionStart;
        playerObj.to = playerIdleMotionEnd;
        playerObj.duration = motionDuration;
        playerObj.style = UITweener.Style.PingPong;
        playerObj.animationCurve = idleCurve;
        playerObj.PlayForward();
    }
    public void ResetPosition()
    {
        // ResetGetHit leaves the shake tween playing in Loop style; the lines below switch it to
        // Once, disable it and load the start-to-end move, so PlayTweenAnim is needed to start
        // that move.
        ResetGetHit();
        isAllBulletsHit = false;
        playerObj.style = UITweener.Style.Once;
        playerObj.ResetToBeginning();
        playerObj.enabled = false;
        playerObj.transform.localPosition = playerStartPos;
        playerObj.from = playerStartPos;
        playerObj.to = playerEndPos;
        playerObj.duration = playerDuration;
        playerObj.animationCurve = moveCurve;
        ResetBullets();
    }
    public void ResetBullets()
    {
        if (bullets.Count > 0)
        {
            foreach (Bullet_SpaceInvader bullet in bullets)
            {
                bullet.ResetBullet();
            }
        }
    }

    public void PlayTweenAnim()
    {
        playerObj.PlayForward();
    }

    public void LaunchBullets()
    {
        if (launchBulletEvent != null)
            launchBulletEvent();
    }

    public void CheckBulletHit ()
    {
        // isAllBulletsHit becomes true only when no bullet reports isHit as false; with an empty
        // list it is also true.
        List<bool> hitList = new List<bool>();

        foreach (Bullet_SpaceInvader bullet in bullets)
        {
            hitList.Add(bullet.isHit);
        }

        isAllBulletsHit = !hitList.Contains(false);
    }

    public void ResetTurnOffParticle ()
    {
        fireParticle.gameObject.SetActive(false);

        ResetBullets();
        playerObj.enabled = false;
        playerRotate.enabled = false;

        playerObj.transform.localPosition = playerStartPos;
        // Zeroes the rotation that GetHit's playerRotate tween applied.
        playerRotate.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void GetHit ()
    {
        playerObj.enabled = false;
        playerObj.ResetToBeginning();
        playerObj.transform.localPosition = playerShakeLeft;
        playerObj.from = playerShakeLeft;
        playerObj.to = playerShakeRight;
        playerObj.duration = shakeDuration;
        playerObj.style = UITweener.Style.Loop;
        playerObj.animationCurve = shakeCurve;
        playerObj.PlayForward();

        // Unlike ResetGetHit, this also shows the fire particle and starts the rotation tween.
        fireParticle.gameObject.SetActive(true);
        playerRotate.PlayForward();
    }

    public void ResetGetHit()
    {
        playerObj.enabled = false;
        playerObj.ResetToBeginning();
        playerObj.transform.localPosition = playerShakeLeft;
        playerObj.from = playerShakeLeft;
        playerObj.to = playerShakeRight;
        playerObj.duration = shakeDuration;
        playerObj.style = UITweener.Style.Loop;
        playerObj.animationCurve = shakeCurve;
        playerObj.PlayForward();
    }
}
