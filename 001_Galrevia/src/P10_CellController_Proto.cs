/*
 * Drives one pooled physics cell in a tap-and-hold game. Spawn takes a cell from the pool, resets
 * it through SetUp and registers it with the game manager. While the cell is held, FixedUpdate
 * adds up hold time. A tap collects its points on release. A hold past timeBreak collects a One
 * cell, spins an unbreakable one, or splits any other cell into ten of the next lower type. Cells
 * that are collected, split or fall below the bottom line return to the pool, so Spawn and SetUp
 * must restore whatever a previous life changed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(UI2DSprite))]
[RequireComponent(typeof(Rigidbody))]
public class P10_CellController_Proto : MonoBehaviour
{
    /// <summary>
    /// animSplit spawns the next type down: Thousand to Hundred, Hundred to Ten, Ten to One. Any
    /// other type spawns its own type.
    /// </summary>
    public enum CellType
    {
        One = 0,
        Ten = 1,
        Hundred = 2,
        Hundred_Unbreakable = 3,
        Thousand = 4
    }
    public CellType cellType;
    /// <summary>
    /// Passed to the game manager's CollectPoint when this cell is collected by tap, or by a long
    /// hold on a One cell.
    /// </summary>
    public int pointWorth;

    public GameObject eyesOpen;
    public GameObject eyesClose;
    /// <summary>
    /// When false, a long hold spins the cell instead of splitting it. The press stays active, so
    /// the spin repeats after each further timeBreak.
    /// </summary>
    public bool isBreakable = true;
    /// <summary>
    /// Seconds the pointer must stay on the cell before the break outcome fires.
    /// </summary>
    public float timeBreak = 0.5f;
    public float maximumVelocityMagnitude = 100;

    public AudioClip[] s_splitArr;
    public AudioClip[] s_chargeArr;
    public AudioClip[] s_popArr;

    public GameObject splitParticle;
    public GameObject tapParticle;

    /// <summary>
    /// Collected ends this life: OnPress ignores it, and only SetUp returns the cell to Idle.
    /// </summary>
    enum CellState
    {
        Idle = 0,
        Pressing = 1,
        Collected = 2
    }

    private Animator thisAnimator;
    private float pressTime;
    private CellState currentState;
    private bool isPlayingSound;
    /// <summary>
    /// Set as soon as splitting starts, so the release that follows cannot also collect the cell.
    /// </summary>
    private bool isSplited;
    private bool isReadyToPulse;
    private bool isPlayingPulseAnimation;

    private GameManager_P10_Proto gameController;
    private GameObject thisGameObject;
    private Transform thisTransform;
    private Collider thisCollider;
    private Rigidbody thisRigidbody;
    private const string CHARGING_SOUND_ID = "ChargingSound";

    private Camera inputCamera;
    private Transform bottomLine;
    private float bottomLinePosY;

    /// <summary>
    /// RequireComponent guarantees the Collider and Rigidbody but not the Animator, so the prefab
    /// must carry one.
    /// </summary>
    void Awake()
    {
        thisGameObject = gameObject;
        thisTransform = transform;
        thisCollider = GetComponent<Collider>();
        thisRigidbody = GetComponent<Rigidbody>();
        thisAnimator = GetComponent<Animator>();
        thisAnimator.enabled = true;
        isReadyToPulse = false;
        isPlayingPulseAnimation = false;
    }

    /// <summary>
    /// Spawn calls this on every reuse from the pool. It clears hold time, sound and split flags,
    /// hides both particles and returns to Idle. Half a second later it allows pulsing.
    /// </summary>
    public void SetUp(GameManager_P10_Proto gameController, Camera inputCamera, Transform bottomLine)
    {
        this.gameController = gameController;
        this.inputCamera = inputCamera;
        this.bottomLine = bottomLine;
        this.bottomLinePosY = bottomLine.position.y;
        pressTime = 0.0f;
        isPlayingSound = false;
        isSplited = false;
        thisAnimator.enabled = true;

        if (splitParticle != null)
        {
            splitParticle.SetActive(false);
        }

        if (tapParticle != null)
        {
            tapParticle.SetActive(false);
        }

        currentState = CellState.Idle;

        Invoke("MakePulseReady", 1.0f/2.0f);
    }

    private void MakePulseReady()
    {
        isReadyToPulse = true;
    }

    void FixedUpdate()
    {
        // Hold logic runs in physics steps. Each step casts a ray from the input camera through
        // the pointer, up to 100 units, and the press is cancelled unless the ray hits this
        // object.
        if (currentState == CellState.Pressing)
        {
            bool isShouldContinue = false;

            RaycastHit raycastHit;
            Ray ray = this.inputCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out raycastHit, 100.0f) == true)
            {
                if (raycastHit.collider.gameObject == this.thisGameObject)
                {
                    isShouldContinue = true;
                }
            }

            if (isShouldContinue == true)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so pressTime is the real
                // hold time.
                pressTime = pressTime + Time.deltaTime;
            }
            else
            {
                SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop(CHARGING_SOUND_ID);
                isPlayingSound = false;
                currentState = CellState.Idle;
                pressTime = 0.0f;

                eyesOpen.SetActive(true);
                eyesClose.SetActive(false);
            }

            // With timeBreak 0.5, the charge sound and closed eyes start once the hold passes 0.2
            // s, and the break fires once it passes 0.5 s. pressTime then restarts from zero.
            if (pressTime > 0.2f && isPlayingSound == false)
            {
                isPlayingSound = true;
                SoundManager_ZapZapMath.Instance.PlaySoundEffectInLoop(CHARGING_SOUND_ID, s_chargeArr[Random.Range(0, s_chargeArr.Length)], 0.2f);

                eyesOpen.SetActive(false);
                eyesClose.SetActive(true);
            }
            if (pressTime > timeBreak)
            {
                pressTime = 0.0f;

                // Only breakable cells leave Pressing here. An unbreakable cell keeps charging and
                // spins again after each further timeBreak.
                if (isBreakable == true)
                {
                    SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop(CHARGING_SOUND_ID);
                    isPlayingSound = false;
                    currentState = CellState.Idle;
                }

                if (this.cellType == CellType.One)
                {
                    currentState = CellState.Collected;
                    // StopCoroutine by name only stops coroutines that were started by name, which
                    // is how RunRotating is started. Stopping before restarting keeps just one
                    // spin running.
                    StopCoroutine("RunRotating");
                    StartCoroutine(popAnim());
                    gameController.CollectPoint(pointWorth);
                }
                else if (isBreakable == false)
                {
                    StopCoroutine("RunRotating");
                    StartCoroutine("RunRotating");
                }
                else
                {
                    // Ten, Hundred and Thousand cells split here. animSplit then disables the
                    // collider, so the cell cannot be pressed again.
                    StartCoroutine(animSplit());
                }
            }
        }

        // Keeps the body awake every step. A speed above the cap is scaled down with its direction
        // kept, for example 150 becomes 100.
        if (thisRigidbody.IsSleeping())
        {
            thisRigidbody.WakeUp();
        }
        if (thisRigidbody.velocity.magnitude > this.maximumVelocityMagnitude)
        {
            thisRigidbody.velocity = Vector3.ClampMagnitude(thisRigidbody.velocity, this.maximumVelocityMagnitude);
        }

        // Compares world y with the bottom line's world y cached in SetUp.
        if (thisTransform.position.y < bottomLinePosY)
        {
            PoolingSystem.Instance.Destroy(thisGameObject);
        }
    }

    void OnTriggerEnter(Collider _collider)
    {
        // Leaving through either side exit sets local z to 200 and keeps x and y.
        if (_collider.name == "Out_Left" || _collider.name == "Out_Right")
        {
            Vector3 newPosition = thisTransform.localPosition;
            newPosition.z = 200.0f;
            thisTransform.localPosition = newPosition;
        }
    }

    /// <summary>
    /// Press callback: true on press, false on release. Any press event while the submit button is
    /// enabled stops the Animator. A release counts as a tap and collects the cell only if the cell
    /// is still Pressing, has not split, and its collider was the last UI hit.
    /// </summary>
    public void OnPress(bool isPressed)
    {
        if (currentState == CellState.Collected)
        {
            return;
        }

        if (gameController.submitButton.isEnabled == true)
        {
            thisAnimator.enabled = false;

            if (isPressed == true)
            {
                currentState = CellState.Pressing;
            }
            else
            {
                if (currentState == CellState.Pressing)
                {
                    SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop(CHARGING_SOUND_ID);
                    isPlayingSound = false;
                    currentState = CellState.Idle;

                    if (tapParticle != null)
                    {
                        tapParticle.SetActive(false);
                    }

                    pressTime = 0.0f;

                    if (isSplited == false)
                    {
                        eyesOpen.SetActive(true);
                        eyesClose.SetActive(false);

                        if (UICamera.lastHit.collider == thisCollider)
                        {
                            this.currentState = CellState.Collected;
                            StopCoroutine("RunRotating");
                            StartCoroutine(popAnim());
                            gameController.CollectPoint(pointWorth);

                            // Reports hundreds broken by tap. A Hundred adds one true, an
                            // unbreakable Hundred adds one false, and a Thousand adds ten trues.
                            // One and Ten add nothing.
                            if (this.cellType == CellType.Hundred)
                            {
                                gameController.AddHundredCellBreakingStatus(true);
                            }
                            else if (this.cellType == CellType.Hundred_Unbreakable)
                            {
                                gameController.AddHundredCellBreakingStatus(false);
                            }
                            else if (this.cellType == CellType.Thousand)
                            {
                                for (int index = 0; index < 10; ++index)
                                {
                                    gameController.AddHundredCellBreakingStatus(true);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shrinks the cell to zero in 0.1 s and shows the tap particle. It then waits one second so
    /// the particle can play, before hiding the object and returning it to the pool.
    /// </summary>
    IEnumerator popAnim()
    {
        SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop(CHARGING_SOUND_ID);
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_popArr[Random.Range(0, s_popArr.Length)], 1.0f);

        UITweener tw1 = TweenScale.Begin(thisGameObject, 0.1f, Vector3.zero);
        tw1.method = UITweener.Method.EaseInOut;

        eyesOpen.SetActive(true);
        eyesClose.SetActive(false);
        if (tapParticle != null)
        {
            tapParticle.SetActive(true);

            ParticleSystem particleSystem = tapParticle.GetComponent<ParticleSystem>();
            if (particleSystem != null)
            {
                particleSystem.Play();
            }
        }

        yield return new WaitForSeconds(1.0f);

        this.thisGameObject.SetActive(false);
        PoolingSystem.Instance.Destroy(thisGameObject);
    }

    /// <summary>
    /// Gravity and the collider are turned off so the shrinking cell neither falls nor takes
    /// presses. Spawn turns both back on when the object is reused. The children appear after 0.2
    /// s.
    /// </summary>
    IEnumerator animSplit()
    {
        isSplited = true;
        SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop(CHARGING_SOUND_ID);
        gameController.PlayBreakingAudioClip();

        UITweener tw1 = TweenScale.Begin(thisGameObject, 0.1f, Vector3.zero);
        tw1.method = UITweener.Method.EaseInOut;

        thisRigidbody.useGravity = false;
        thisCollider.enabled = false;
        eyesOpen.SetActive(true);
        eyesClose.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        if (splitParticle != null)
        {
            splitParticle.SetActive(true);

            ParticleSystem particleSystem = splitParticle.GetComponent<ParticleSystem>();
            if (particleSystem != null)
            {
                particleSystem.Play();
            }
        }

        CellType typeToSpawn = this.cellType;
        if (this.cellType == CellType.Thousand)
        {
            typeToSpawn = CellType.Hundred;
        }
        else if (this.cellType == CellType.Hundred)
        {
            typeToSpawn = CellType.Ten;
        }
        else if (this.cellType == CellType.Ten)
        {
            typeToSpawn = CellType.One;
        }
        Debug.Log("typeToSpawn = " + typeToSpawn);
        // Ten children spawn at points MathHelper picks around this local position, with 100 as
        // the radius; Spawn applies them as local positions. For example, a Hundred leaves ten Ten
        // cells.
        Vector3 center = thisTransform.localPosition;
        for(int index = 0; index < 10; ++index)
        {
            P10_CellController_Proto.Spawn(this.gameController, typeToSpawn, MathHelper.GetPointAtRandomAngleInCircle(center, 100.0f), this.inputCamera, this.bottomLine);
        }

        // The split particle stays on for three seconds before the cell is hidden and pooled.
        yield return new WaitForSeconds(3.0f);

        if (splitParticle != null)
        {
            splitParticle.SetActive(false);
        }

        thisGameObject.SetActive(false);
        PoolingSystem.Instance.Destroy(thisGameObject);
    }

    /// <summary>
    /// Turns 900 degrees per second about z until 360 degrees are used up, about 0.4 s. At 60 fps
    /// that is 15 degrees over 24 frames, and a long last frame can overshoot.
    /// </summary>
    IEnumerator RunRotating()
    {
        float _remainingAngle = 360.0f;
        while (_remainingAngle > 0)
        {
            yield return null;

            float _rotatingAngle = -900.0f * Time.deltaTime;
            thisTransform.Rotate(new Vector3(0.0f, 0.0f, _rotatingAngle));
            _remainingAngle = _remainingAngle - Mathf.Abs(_rotatingAngle);
        }
    }

    /// <summary>
    /// Each CellType maps to a pool prefab named Cell_ plus the type name. The prefab must carry a
    /// SphereCollider and this component.
    /// </summary>
    public static P10_CellController_Proto Spawn(GameManager_P10_Proto gameController, CellType cellType, Vector3 location, Camera inputCamera, Transform bottomLine)
    {
        string prefabName = string.Empty;
        if (cellType == CellType.One)
        {
            prefabName = "Cell_One";
        }
        else if (cellType == CellType.Ten)
        {
            prefabName = "Cell_Ten";
        }
        else if (cellType == CellType.Hundred)
        {
            prefabName = "Cell_Hundred";
        }
        else if (cellType == CellType.Hundred_Unbreakable)
        {
            prefabName = "Cell_Hundred_Unbreakable";
        }
        else if (cellType == CellType.Thousand)
        {
            prefabName = "Cell_Thousand";
        }
        
        GameObject _gameObject = PoolingSystem.Instance.Spawn(prefabName);
        Rigidbody _rigidBody = _gameObject.GetComponent<Rigidbody>();

        _gameObject.transform.localScale = new Vector3(1, 1, 1);
        _gameObject.SetActive(true);
        _rigidBody.isKinematic = false;
        // The upward push of 100 uses the default force mode. It acts on the next physics step,
        // after the position below is set.
        _rigidBody.AddForce(Vector3.up * 100);
        _gameObject.transform.localPosition = location;
        // Scale goes to zero and tweens back to one in 0.3 s with BounceIn, so every spawn grows
        // in. Gravity and the sphere collider are switched back on for reused objects.
        _gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
        UITweener tw1 = TweenScale.Begin(_gameObject, 0.3f, new Vector3(1f, 1f, 1f));
        _rigidBody.useGravity = true;
        _gameObject.GetComponent<SphereCollider>().enabled = true;
        tw1.method = UITweener.Method.BounceIn;

        P10_CellController_Proto cellController = _gameObject.GetComponent<P10_CellController_Proto>();
        cellController.SetUp(gameController, inputCamera, bottomLine);

        // The cell is registered only after SetUp has reset it to Idle.
        gameController.AddCellController(cellController);

        return cellController;
    }

    public void PlayPulseAnimation()
    {
        isPlayingPulseAnimation = true;

        // Restarts Cell_Pulse from time zero on layer 0. The flag stays true until the coroutine
        // below ends.
        thisAnimator.Play("Cell_Pulse", 0, 0);
        StartCoroutine(RunPlayingPulseAnimation());
    }

    IEnumerator RunPlayingPulseAnimation()
    {
        // The short wait lets the animator enter Cell_Pulse before its length is read, so the flag
        // lasts 0.1 s plus that length.
        yield return new WaitForSeconds(1f/10f);
        yield return new WaitForSeconds(thisAnimator.GetCurrentAnimatorStateInfo(0).length);

        isPlayingPulseAnimation = false;
    }

    public bool GetIsPlayingPulseAnimation()
    {
        return isPlayingPulseAnimation;
    }

    /// <summary>
    /// Stays false until half a second after the first SetUp: Awake clears it, and SetUp only
    /// schedules it to turn true.
    /// </summary>
    public bool GetIsReadyToPulse()
    {
        return isReadyToPulse;
    }
}
