/*
 * Runs one question round of the turret game. Awake builds two asteroid pools, one asteroid per
 * entry in each position array, and wires up the stage, button and bullet events. PrepareUI picks
 * the three-asteroid pool for three choices and the four-asteroid pool otherwise, then shuffles
 * the choices, labels the pool and starts the intro, whose events first show the asteroids and
 * then unlock input. The player turns the gun in Update and shoots; the bullet either reports a
 * miss, which unlocks input again, or hands its asteroid to OnHitAsteroid, which forwards the
 * answer id. ShowResult then needs that asteroid for the explosion and feedback. interactable and
 * the three button colliders together act as the shared input lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NM.Extensions;
using UnityEngine;

public class P326_Ui : MonoBehaviour
{
    [Serializable]
    public class P326_SelectAnswerEvent : UnityEngine.Events.UnityEvent<string> { }

    /// <summary>
    /// The turn rate is in degrees per second. Both limits are in degrees either side of the
    /// identity rotation that PrepareUI sets.
    /// </summary>
    private const float RotateSpeed = 24f;
    private const float LimitAngleTurretPlaysSound = 50f;
    private const float LimitAngleOfTurret = 50f;

    private float rootUIScale = 1f;
    /// <summary>
    /// The explosion radius is in UI pixels. Awake multiplies it by the root's y scale for physics,
    /// e.g. 500 at scale 0.0025 gives 1.25 world units.
    /// </summary>
    private float explosionRadiusPixel = 500;
    private float explosionRadiusWorldSpace;

    [SerializeField] private P326_StageAnimator stage;
    [SerializeField] private P326_ExplosionAnimator explosion;
    [SerializeField] private UILabel questionLabel;
    [SerializeField] private UILabel expressionLabel;
    [SerializeField] private UIEventTrigger shootButton;
    [SerializeField] private Collider shootButtonCollider, rotateLeftButtonCollider, rotateRightButtonCollider;

    [SerializeField] private P326_Asteroid asteroidPrefab;

    [SerializeField] private P326_Bullet bullet;

    [SerializeField] private P326_SelectAnswerEvent _onSelectedAnswer = new P326_SelectAnswerEvent();
    public P326_SelectAnswerEvent onSelectedAnswer { get => _onSelectedAnswer; set => _onSelectedAnswer = value; }

    #region Particles
    [Header("ParticleSystems")]
    [SerializeField] private ParticleSystem correctParticle;
    [SerializeField] private ParticleSystem wrongParticle;
    #endregion

    #region Turret Shooting
    [Header("Turret")]
    [SerializeField] private Transform gun;
    [SerializeField] private Transform muzzlePoint;
    [SerializeField] private ParticleSystem chargeParticle;
    #endregion

    #region Sound Effects
    [Header("SFX")]
    [SerializeField] private AudioClip asteroidTargetedAudio;
    [SerializeField] private AudioClip firePressAudio;
    [SerializeField] private AudioClip turretTurnAudio;
    [SerializeField] private AudioClip laserChargingAudio;
    [SerializeField] private AudioClip laserShotAudio;
    [SerializeField] private AudioClip explosionAudio;
    [SerializeField] private AudioClip correctAudio;
    #endregion

    [Space]
    private List<P326_Asteroid> asteroids3;
    private List<P326_Asteroid> asteroids4;
    [SerializeField] private Transform[] asteroidPositions3;
    [SerializeField] private Transform[] asteroidPositions4;
    /// <summary>
    /// Points at asteroids3 or asteroids4, as chosen in PrepareUI. Labels, transitions and the HUD
    /// all go through it, so it must be set before the intro events arrive.
    /// </summary>
    private List<P326_Asteroid> currentAsteroidsPtr;
    private bool startRotate, rotateRight;

    [SerializeField] bool interactable;

    GameManager_P326_AL.ResponseQuestion_P326 cachedQuestion;
    P326_Asteroid lastAsteroidHit;

    /// <summary>
    /// One enumerator is reused: StartCoroutine on a press resumes it where the last StopCoroutine
    /// left it, and the startRotate guard keeps it from running twice.
    /// </summary>
    private IEnumerator rotateAudioLoop; 
    
    private void Awake()
    {
        #region Initializations
        asteroids3 = new List<P326_Asteroid>();
        for (int i = 0; i < asteroidPositions3.Length; i++)
        {
            P326_Asteroid asteroid = Instantiate(asteroidPrefab, asteroidPositions3[i]);
            asteroid.name = $"asteroid3 {i + 1}";
            // Each rock's position tween is staggered by 0.835 s per index, e.g. the third rock
            // starts after 1.67 s.
            asteroid.SetTweenDelay(i * 0.835f);
            asteroids3.Add(asteroid);
        }

        asteroids4 = new List<P326_Asteroid>();
        for (int i = 0; i < asteroidPositions4.Length; i++)
        {
            P326_Asteroid asteroid = Instantiate(asteroidPrefab, asteroidPositions4[i]);
            asteroid.name = $"asteroid4 {i + 1}";
            asteroid.SetTweenDelay(i * 0.835f);
            asteroids4.Add(asteroid);
        }

        // The shoot button's click is routed to OnClickShoot through an EventDelegate, which names
        // the private method by string.
        EventDelegate del = new EventDelegate(this, nameof(OnClickShoot));
        EventDelegate.Set(shootButton.onClick, del);

        // The intro animation's events decide when the asteroids appear and when input unlocks.
        stage.onIntroShowAsteroid.AddListener(ShowAsteroids);
        stage.onIntroSequenceEnd.AddListener(ShowAsteroidHUD);

        bullet.onHitAsteroid.AddListener(OnHitAsteroid);
        // A miss rearms the turret. A hit leaves input locked, and the result is handled through
        // onSelectedAnswer and ShowResult.
        bullet.onMiss.AddListener
        (
            () =>
            {
                interactable = true;
                shootButtonCollider.enabled = true;
                rotateLeftButtonCollider.enabled = true;
                rotateRightButtonCollider.enabled = true;
            }
        );

        Debug.Log(transform.root.gameObject);
        rootUIScale = transform.root.localScale.y;
        explosionRadiusWorldSpace = explosionRadiusPixel * rootUIScale;

        rotateAudioLoop = RotateTurretAudio();
        #endregion
    }

    public void SetToDefaultState()
    {
    }

    #region Input
    public void OnPressRotateLeft()
    {
        // Presses are ignored while input is locked or while a turn is already running, so only
        // one direction is ever active.
        if (!interactable) return;
        if (startRotate == true) return;

        startRotate = true;
        rotateRight = false;

        StartCoroutine(rotateAudioLoop);
    }

    public void OnReleaseRotateLeft()
    {
        startRotate = false;

        StopCoroutine(rotateAudioLoop);
        // Setting this back to true lets the first tick of the next press play the turn sound;
        // Update then recomputes it from the angle on each frame.
        playRotateAudio = true;
    }

    public void OnPressRotateRight()
    {
        if (!interactable) return;
        if (startRotate == true) return;

        startRotate = true;
        rotateRight = true;

        StartCoroutine(rotateAudioLoop);
    }

    public void OnReleaseRotateRight()
    {
        startRotate = false;

        StopCoroutine(rotateAudioLoop);
        playRotateAudio = true;

    }
    #endregion

    #region Animations
    /// <summary>
    /// The buttons stay disabled from here until ShowAsteroidHUD, which is raised at the end of the
    /// intro.
    /// </summary>
    public IEnumerator PrepareUI(GameManager_P326_AL.ResponseQuestion_P326 question)
    {
        lastAsteroidHit = null;
        cachedQuestion = question;
        shootButtonCollider.enabled = false;
        rotateLeftButtonCollider.enabled = false;
        rotateRightButtonCollider.enabled = false;

        Debug.Log(question);

        // Exactly three choices use the three-slot layout, and any other count uses the four-slot
        // one. Only the position parents are toggled, so the unused pool keeps its state.
        if (question.answerChoices.Count == 3)
        {
            //set 3 asteroid, set 4 to non-active!
            foreach (var pos in asteroidPositions3) pos.gameObject.SetActive(true);
            foreach (var pos in asteroidPositions4) pos.gameObject.SetActive(false);

            currentAsteroidsPtr = asteroids3;
        }
        else
        {
            //set 4 asteroid, set 3 to non-active!
            foreach (var pos in asteroidPositions3) pos.gameObject.SetActive(false);
            foreach (var pos in asteroidPositions4) pos.gameObject.SetActive(true);

            currentAsteroidsPtr = asteroids4;
        }

        questionLabel.text = GameSetting.GetLocalizedString(question.question);
        expressionLabel.text = question.qVar;

        // cachedQuestion holds the same answer list that is passed on next, so the labels follow
        // the shuffled order.
        cachedQuestion.answerChoices.Shuffle();

        PrepareAsteroidLabels(question.answerChoices);

        stage.PlayIntro();
        // The turret goes back to its start pose at the start of each round.
        gun.rotation = Quaternion.identity;
        yield return 0;
    }

    private bool playRotateAudio = true;

    /// <summary>
    /// Needs lastAsteroidHit to have been set by OnHitAsteroid, and runs for about 2.75 s in total.
    /// </summary>
    public IEnumerator ShowResult(bool isCorrect)
    {
        lastAsteroidHit.PlayHit(isCorrect);
        Vector3 explosionPos = lastAsteroidHit.transform.position;
        explosion.PlayExplosionAt(explosionPos);
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(explosionAudio, 1);

        // Finds the colliders within the scaled radius so that nearby rocks can be pushed away.
        var colliders = Physics.OverlapSphere(explosionPos, explosionRadiusWorldSpace);

        foreach (var c in colliders)
        {
            // Colliders whose direct parent is the hit asteroid are skipped, so only the
            // neighbours get the force.
            if(c.transform.parent.gameObject == lastAsteroidHit.gameObject)
            {
                continue;
            }
            var rb = c.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // Uses strength 2 with no upward lift; each asteroid's FixedUpdate then damps the
                // push.
                rb.AddExplosionForce(2, explosionPos, explosionRadiusWorldSpace, 0);
            }
        }

        yield return new WaitForSeconds(0.75f);

        // The particle choice comes from comparing the stored answer with the asteroid's id, not
        // from isCorrect.
        if(cachedQuestion.answer == lastAsteroidHit.answerId)
        {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(correctAudio, 1);
            correctParticle.transform.position = lastAsteroidHit.transform.position;
            correctParticle.Play();
        }
        else
        {
            wrongParticle.transform.position = lastAsteroidHit.transform.position;
            wrongParticle.Play();
        }

        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Unlocks input and starts the staggered HUD reveal once the intro ends.
    /// </summary>
    private void ShowAsteroidHUD()
    {
        interactable = true;
        shootButtonCollider.enabled = true;
        rotateLeftButtonCollider.enabled = true;
        rotateRightButtonCollider.enabled = true;
        StartCoroutine(AsteroidHUDRoutine());
    }
    #endregion

    /// <summary>
    /// Turns the gun at 24° per second while a rotate button is held. eulerAngles.z runs from 0 to
    /// 360, so values above 300 are shifted down, e.g. 350 becomes -10, before clamping to ±50.
    /// Holding right for 0.5 s from the start pose gives -12°.
    /// </summary>
    private void Update()
    {
        if (!interactable) return;
        if (!startRotate) return;

        gun.Rotate(Vector3.forward * ((rotateRight ? RotateSpeed * -1 : RotateSpeed) * Time.deltaTime));
        var angle = gun.eulerAngles;
        if (angle.z > 300)
            angle.z -= 360f;

        // This is checked before the clamp, so at a limit the angle overshoots 50 and the turn
        // sound stops.
        playRotateAudio = (Mathf.Abs(angle.z) < LimitAngleTurretPlaysSound);

        angle.z = Mathf.Clamp(angle.z, -LimitAngleOfTurret, LimitAngleOfTurret);
        gun.rotation = Quaternion.Euler(angle);
    }

    #region Animation Event

    /// <summary>
    /// The raycast only starts the WillHit animation on the aimed asteroid; the bullet's own
    /// trigger decides whether anything is hit.
    /// </summary>
    private void OnClickShoot()
    {
        if (!interactable) return;
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(firePressAudio, 1);

        var origin = muzzlePoint.position;
        var dir = muzzlePoint.up;
        Ray ray = new Ray(origin, dir);

        if (Physics.Raycast(ray, out RaycastHit hit, 2000f))
        {
            var hitObject = hit.collider.GetComponentInParent<P326_Asteroid>();
            if (hitObject != null)
                hitObject.PlayWillHit();
        }

        StartCoroutine(Shoot());
    }

    /// <summary>
    /// Locks input at once and charges for 0.75 s, then resets the bullet and activates it, which
    /// makes its OnEnable start the flight.
    /// </summary>
    private IEnumerator Shoot()
    {
        interactable = false;
        shootButtonCollider.enabled = false;
        rotateLeftButtonCollider.enabled = false;
        rotateRightButtonCollider.enabled = false;

        chargeParticle.Play();
        stage.PlayChargeShot();
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(laserChargingAudio, 1);

        yield return new WaitForSeconds(0.75f);

        stage.PlayShoot();
        bullet.transform.localPosition = Vector3.zero;
        bullet.SpawnBullet();
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(laserShotAudio, 1);
    }

    /// <summary>
    /// Plays the turn sound every 0.3 s while playRotateAudio allows it; the loop is only ever
    /// stopped, never finished.
    /// </summary>
    private IEnumerator RotateTurretAudio()
    {
        while(true)
        {
            if(playRotateAudio)
            {
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(turretTurnAudio, 1);
            }

            yield return new WaitForSeconds(0.3f);
        }
    }
    #endregion

    /// <summary>
    /// Keeps the asteroid for ShowResult and passes its answer id on to listeners.
    /// </summary>
    private void OnHitAsteroid(P326_Asteroid asteroid)
    {
        lastAsteroidHit = asteroid;
        onSelectedAnswer.Invoke(asteroid.answerId);
    }

    /// <summary>
    /// choices needs at least as many entries as the active pool has asteroids; any extra entries
    /// go unused.
    /// </summary>
    private void PrepareAsteroidLabels(List<string> choices)
    {
        for (int i = 0; i < currentAsteroidsPtr.Count; i++)
        {
            currentAsteroidsPtr[i].SetData(choices[i]);
        }
    }

    private void ShowAsteroids()
    {
        for (int i = 0; i < currentAsteroidsPtr.Count; i++)
        {
            currentAsteroidsPtr[i].PlayTransitionIn();
        }
    }

    /// <summary>
    /// Reveals each HUD 0.0835 s apart, waits 0.5 s, then sets every asteroid to idle; with four
    /// asteroids, idle starts about 0.83 s after the first reveal.
    /// </summary>
    private IEnumerator AsteroidHUDRoutine()
    {
        for (int i = 0; i < currentAsteroidsPtr.Count; i++)
        {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(asteroidTargetedAudio, 1);
            currentAsteroidsPtr[i].PlayShowHUD();
            yield return new WaitForSeconds(0.0835f);
        }

        yield return new WaitForSeconds(0.5f);

        //idle
        for (int i = 0; i < currentAsteroidsPtr.Count; i++)
        {
            currentAsteroidsPtr[i].PlayIdle();
        }
        yield return null;
    }
}
