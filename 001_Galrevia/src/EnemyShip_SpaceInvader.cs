/*
 * Controls the enemy ship by reconfiguring one position tween for each phase: a one-shot move from
 * start to end, a ping-pong idle bob, and a looping shake with fire particles and a rotation tween
 * when hit. It forwards laser shots and mirrors the laser's hit flag into isLaserHit through the
 * laser's event, which other code waits on. ResetPosition restores everything before a round,
 * after which PlayTweenAnim runs the entry move.
 */
using UnityEngine;

public class EnemyShip_SpaceInvader : MonoBehaviour
{
    public TweenPosition enemyObj;
    public TweenRotation enemyRotate;
    public ParticleSystem fireParticle;
    public Vector3 enemyStartPos;
    public Vector3 enemyEndPos;
    public float enemyDuration;
    public AnimationCurve moveCurve;
    public Vector3 enemyShakeLeft;
    public Vector3 enemyShakeRight;
    public float shakeDuration;
    public AnimationCurve shakeCurve;

    public Vector3 enemyIdleMotionStart;
    public Vector3 enemyIdleMotionEnd;
    public float motionDuration;
    public AnimationCurve idleCurve;

    public UILabel questionLabel;
    public bool isLaserHit;
    public Laser_SpaceInvader laser;
    private void OnEnable()
    {
        if (laser != null)
        {
            // Adding the handler in OnEnable and removing it in OnDisable stops a disabled ship
            // from reacting and keeps the handler from being added twice on re-enable.
            laser.lasertHitEvent += CheckLaserHit; 
        }      
    }

    private void OnDisable()
    {
        if (laser != null)
        {
            laser.lasertHitEvent -= CheckLaserHit;
        }
    }

    public void PlayIdle()
    {
        // The tween is disabled and rewound before its from, to, duration, style and curve are
        // replaced, so PlayForward runs the new settings from their start.
        enemyObj.enabled = false;

        enemyObj.ResetToBeginning();
        enemyObj.transform.localPosition = enemyIdleMotionStart;
        enemyObj.from = enemyIdleMotionStart;
        enemyObj.to = enemyIdleMotionEnd;
        enemyObj.duration = motionDuration;
        enemyObj.style = UITweener.Style.PingPong;
        enemyObj.animationCurve = idleCurve;
        enemyObj.PlayForward();
    }

    public void ResetPosition()
    {
        // ResetGetHit starts the shake loop, but the lines after it overwrite every tween setting
        // and disable the tween, leaving the ship at enemyStartPos until PlayTweenAnim.
        ResetGetHit();

        enemyObj.ResetToBeginning();
        enemyObj.style = UITweener.Style.Once;
        enemyObj.enabled = false;
        enemyObj.transform.localPosition = enemyStartPos;
        enemyObj.from = enemyStartPos;
        enemyObj.to = enemyEndPos;
        enemyObj.duration = enemyDuration;
        enemyObj.animationCurve = moveCurve;

        enemyRotate.enabled = false;
        enemyRotate.transform.localRotation = Quaternion.Euler(Vector3.zero);

        fireParticle.gameObject.SetActive(false);
        // Clearing this flag along with laser.ResetLaser makes the next laser shot wait for a
        // fresh hit.
        isLaserHit = false;
        laser.ResetLaser();
    }

    public void PlayTweenAnim()
    {
        enemyObj.PlayForward();
    }

    public void ShootLaser()
    {
        laser.ShootLaser();
    }

    public void CheckLaserHit()
    {
        // Runs from the laser's hit event, so isLaserHit becomes true only once the beam has
        // struck.
        isLaserHit = laser.isHit;
    }

    public void ResetTurnOffParticle()
    {
        fireParticle.gameObject.SetActive(false);
        enemyObj.enabled = false;
        enemyRotate.enabled = false;
        enemyObj.transform.localPosition = enemyStartPos;
        enemyRotate.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void GetHit()
    {
        enemyObj.enabled = false;

        enemyObj.ResetToBeginning();
        enemyObj.transform.localPosition = enemyShakeLeft;
        enemyObj.from = enemyShakeLeft;
        enemyObj.to = enemyShakeRight;
        enemyObj.duration = shakeDuration;
        enemyObj.style = UITweener.Style.Loop;
        enemyObj.animationCurve = shakeCurve;
        enemyObj.PlayForward();

        fireParticle.gameObject.SetActive(true);
        enemyRotate.PlayForward();
    }


    public void ResetGetHit()
    {
        enemyObj.enabled = false;

        enemyObj.ResetToBeginning();
        enemyObj.transform.localPosition = enemyShakeLeft;
        enemyObj.from = enemyShakeLeft;
        enemyObj.to = enemyShakeRight;
        enemyObj.duration = shakeDuration;
        enemyObj.style = UITweener.Style.Loop;
        enemyObj.animationCurve = shakeCurve;
        enemyObj.PlayForward();
    }
}
