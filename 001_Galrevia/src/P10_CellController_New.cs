/*
 * Drives one pooled physics cell of type One, Ten, Hundred, Hundred_Unbreakable or Thousand, which
 * is tapped to collect points or held to break it. OnPress switches the cell between idle and
 * pressing. Each physics step, FixedUpdate raycasts to confirm the pointer is still on the cell
 * and builds up hold time. After timeBreak, the hold collects a One, spins an unbreakable cell or
 * splits a breakable one into ten cells of the next lower type. Spawn takes an instance from
 * PoolingSystem and calls SetUp to reset it, and split children inherit the parent's callbacks, so
 * points keep reaching the same listeners.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(UI2DSprite))]
[RequireComponent(typeof(Rigidbody))]
public class P10_CellController_New : MonoBehaviour
{
    [SerializeField]
    public CellType cellType;

    [SerializeField]
    public int pointWorth;

    [SerializeField]
    public GameObject eyesOpen;

    [SerializeField]
    public GameObject eyesClose;

    [SerializeField]
    public AudioClip[] s_splitArr;

    [SerializeField]
    public AudioClip[] s_chargeArr;

    [SerializeField]
    public AudioClip[] s_popArr;

    [SerializeField]
    public GameObject splitParticle;

    [SerializeField]
    public AudioClip breakingAudioClip;

    /// <summary>
    /// Picks the prefab name in Spawn and the split result: Thousand gives Hundred, Hundred gives
    /// Ten, and Ten gives One.
    /// </summary>
    public enum CellType
    {
        One,
        Ten,
        Hundred,
        Hundred_Unbreakable,
        Thousand
    }

    /// <summary>
    /// Idle waits for input, and OnPress sets Pressing for FixedUpdate to track. Collected makes
    /// OnPress ignore every later press.
    /// </summary>
    private enum CellState
    {
        Idle,
        Pressing,
        Collected
    }

    /// <summary>
    /// Seconds the pointer has stayed on the cell during a hold. Past 0.2 the charge sound and
    /// closed eyes start, and past timeBreak the hold acts.
    /// </summary>
    private float pressTime;     // hold button to start spliting
    private CellState currentState;
    /// <summary>
    /// Keeps the looping charge sound to one start per hold.
    /// </summary>
    private bool isPlayingSound;

    private GameObject thisGameObject;
    private Transform thisTransform;
    private Collider thisCollider;
    private Rigidbody thisRigidbody;
    /// <summary>
    /// Shared key, so every stop call ends the same looping charge sound.
    /// </summary>
    private const string CHARGING_SOUND_ID = "ChargingSound";

    /// <summary>
    /// Receives pointWorth and an isOnePoint flag. The flag is false when a Hundred or
    /// Hundred_Unbreakable is tapped, true for any other tapped type, and true when a held One is
    /// collected.
    /// </summary>
    public System.Action<int, bool> onPointCollected;
    /// <summary>
    /// Raised on a tap-collect, with true for Hundred and false for Hundred_Unbreakable.
    /// </summary>
    public System.Action<bool> onHundredCellBreakingStatusAdded;
    /// <summary>
    /// Passed to Spawn for every split child, so a listener learns of each new cell.
    /// </summary>
    public System.Action<P10_CellController_New> onCellControllerAdded;

    void Awake()
    {
        thisGameObject = gameObject;
        thisTransform = transform;
        thisCollider = GetComponent<Collider>();
        thisRigidbody = GetComponent<Rigidbody>();
    }

    private Camera inputCamera;
    private Transform bottomLine;
    private float bottomLinePosY;
    /// <summary>
    /// Set once a split starts, so a later release no longer tap-collects this cell.
    /// </summary>
    private bool isSplited;

    /// <summary>
    /// When false, a completed hold spins any type but One instead of splitting it.
    /// </summary>
    public bool isBreakable = true;
    /// <summary>
    /// Hold length in seconds, compared against pressTime.
    /// </summary>
    public float timeBreak = 0.5f; 		// time require to break
    public float maximumVelocityMagnitude = 100.0f;

    /// <summary>
    /// Spawn calls this on every pooled instance, so it clears the hold time, sound flag, split
    /// flag and particle a previous use may have left set.
    /// </summary>
    public void SetUp(Camera inputCamera, Transform bottomLine)
    {
        this.inputCamera = inputCamera;
        this.bottomLine = bottomLine;

        this.bottomLinePosY = bottomLine.position.y;

        pressTime = 0;
        isPlayingSound = false;
        isSplited = false;

        splitParticle.SetActive(false);

        currentState = CellState.Idle;
    }


    void FixedUpdate()
    {
        // check status for detecting press down status
        if (currentState == CellState.Pressing)
        {
            // A hold counts only while a 100-unit ray from the input camera through the mouse hits
            // this cell's own collider. Sliding off cancels it like a release. Inside FixedUpdate,
            // Time.deltaTime is the fixed step, so with 0.02 s steps and timeBreak 0.5 the hold
            // acts after about 25 steps.
            bool isPressing = false;
            Ray ray = inputCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit rayHit;
            if (Physics.Raycast(ray, out rayHit, 100f))      // rayHit only detect Collider
            {
                if (rayHit.collider.gameObject == thisGameObject)
                {
                    isPressing = true;
                }
            }

            if (isPressing)
            {
                pressTime += Time.deltaTime;
            }
            else
            {
                SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop(CHARGING_SOUND_ID);
                isPlayingSound = false;

                currentState = CellState.Idle;
                pressTime = 0;
                eyesOpen.SetActive(true);
                eyesClose.SetActive(false);
            }

            if (pressTime > 0.2f && !isPlayingSound)
            {
                isPlayingSound = true;
                SoundManager_ZapZapMath.Instance.PlaySoundEffectInLoop(CHARGING_SOUND_ID, s_chargeArr[Random.Range(0, s_chargeArr.Length - 1)], 1f);
                eyesOpen.SetActive(false);
                eyesClose.SetActive(true);
            }

            if (pressTime > timeBreak)
            {
                // Clearing pressTime makes the action fire once per timeBreak of holding. A
                // breakable cell also drops out of Pressing, while an unbreakable one stays
                // pressing and can spin again.
                pressTime = 0;

                if (isBreakable)
                {
                    SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop(CHARGING_SOUND_ID);
                    isPlayingSound = false;

                    currentState = CellState.Idle;
                }

                // Point cell
                if (cellType == CellType.One)
                {
                    // A held One is collected directly, not split, and always reports isOnePoint
                    // as true.
                    currentState = CellState.Collected;
                    StopCoroutine("RunRotating");
                    StartCoroutine(popAnim());

                    if (onPointCollected != null)
                    {
                        onPointCollected(pointWorth, true);
                    }
                }
                else if (!isBreakable)
                {
                    StopCoroutine("RunRotating");
                    // Restarting by name gives each completed hold one fresh full turn rather than
                    // stacked spins.
                    StartCoroutine("RunRotating");
                }
                else
                {
                    StartCoroutine(animSplit());
                }
            }
        }

        // Forces the body awake on every physics step.
        if (thisRigidbody.IsSleeping())
            thisRigidbody.WakeUp();

        // Caps speed at maximumVelocityMagnitude while keeping the direction.
        if (thisRigidbody.velocity.magnitude > maximumVelocityMagnitude)
        {
            thisRigidbody.velocity = Vector3.ClampMagnitude(thisRigidbody.velocity, maximumVelocityMagnitude);
        }

        if (thisTransform.position.y < bottomLinePosY)
        {
            // Cells that fall below the bottom line go back to the pool without reporting any
            // points.
            PoolingSystem.Instance.Destroy(thisGameObject);
        }
    }

    void OnTriggerEnter(Collider _collider)
    {
        // Touching a trigger named Out_Left or Out_Right moves the cell to local z 200, leaving x
        // and y unchanged.
        if (_collider.name == "Out_Left" || _collider.name == "Out_Right")
        {
            var newPos = thisTransform.localPosition;
            newPos.z = 200;
            thisTransform.localPosition = newPos;
        }
    }

    /// <summary>
    /// The UI input sends true on press and false on release. A release collects only when the cell
    /// was still Pressing, has not split, and the last UI hit was this collider. A hold already
    /// ended in FixedUpdate, or a release off the cell, collects nothing.
    /// </summary>
    void OnPress(bool isPressed)
    {
        // avoid when collected
        if (currentState == CellState.Collected)
        {
            return;
        }

        Debug.Log("isPressed = " + isPressed);

        if (isPressed)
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
                pressTime = 0;

                if (!isSplited)
                {
                    eyesOpen.SetActive(true);
                    eyesClose.SetActive(false);

                    if (UICamera.lastHit.collider == thisCollider)
                    {
                        currentState = CellState.Collected;
                        StopCoroutine("RunRotating");

                        Debug.Log("Released On " + gameObject.name);
                        StartCoroutine(popAnim());

                        bool isOnePoint = false;
                        if (cellType == CellType.Hundred)
                        {
                            if (onHundredCellBreakingStatusAdded != null)
                            {
                                onHundredCellBreakingStatusAdded(true);
                            }
                        }
                        else if (cellType == CellType.Hundred_Unbreakable)
                        {
                            if (onHundredCellBreakingStatusAdded != null)
                            {
                                onHundredCellBreakingStatusAdded(false);
                            }
                        }
                        else
                        {
                            isOnePoint = true;
                        }

                        if (onPointCollected != null)
                        {
                            onPointCollected(pointWorth, isOnePoint);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the type to a prefab name and takes an instance from the pool. It re-enables physics
    /// and the sphere collider, grows the cell from zero with a 0.3 s bounce tween, and runs SetUp.
    /// The callback then gets the configured controller before it is returned.
    /// </summary>
    public static P10_CellController_New Spawn(CellType cellType, Vector3 location, Camera inputCamera, Transform bottomLine, System.Action<P10_CellController_New> onCellControllerAddedCallback)
    {
        string prefabPath = string.Empty;

        if (cellType == CellType.One)
        {
            prefabPath = "Cell_One";
        }
        else if (cellType == CellType.Ten)
        {
            prefabPath = "Cell_Ten";
        }
        else if (cellType == CellType.Hundred)
        {
            prefabPath = "Cell_Hundred";
        }
        else if (cellType == CellType.Hundred_Unbreakable)
        {
            prefabPath = "Cell_Hundred_Unbreakable";
        }
        else if (cellType == CellType.Thousand)
        {
            prefabPath = "Cell_Thousand";
        }

        GameObject res = PoolingSystem.Instance.Spawn(prefabPath);
        res.SetActive(true);
        res.GetComponent<Rigidbody>().isKinematic = false;
        res.transform.localPosition = location;
        // Zero scale is the start point for the bounce-in tween below.
        res.transform.localScale = new Vector3(0, 0, 0);

        var tween = TweenScale.Begin(res, 0.3f, new Vector3(1, 1, 1));
        res.GetComponent<Rigidbody>().useGravity = true;
        res.GetComponent<SphereCollider>().enabled = true;
        tween.method = UITweener.Method.BounceIn;

        P10_CellController_New controller = res.GetComponent<P10_CellController_New>();
        controller.SetUp(inputCamera, bottomLine);

        if (onCellControllerAddedCallback != null)
        {
            onCellControllerAddedCallback(controller);
        }

        return controller;
    }

    /// <summary>
    /// Shrinks the cell over 0.1 s, waits 0.2 s, then deactivates it and returns it to the pool.
    /// The Collected state set by the caller blocks presses meanwhile.
    /// </summary>
    IEnumerator popAnim()
    {
        SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop(CHARGING_SOUND_ID);
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_popArr[Random.Range(0, s_popArr.Length - 1)], 1f);

        var tw1 = TweenScale.Begin(thisGameObject, 0.1f, Vector3.zero);

        tw1.method = UITweener.Method.EaseInOut;
        eyesOpen.SetActive(true);
        eyesClose.SetActive(false);

        yield return new WaitForSeconds(0.2f);
        thisGameObject.SetActive(false);
        PoolingSystem.Instance.Destroy(thisGameObject);
    }

    /// <summary>
    /// Turns off gravity and the collider so the shrinking parent neither falls nor takes input. It
    /// then spawns ten cells of the next lower type within radius 10 of its position; a Ten, for
    /// example, yields ten Ones. It waits 2 s so the split particle can play before the parent
    /// returns to the pool.
    /// </summary>
    IEnumerator animSplit()
    {
        isSplited = true;
        SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop(CHARGING_SOUND_ID);
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(breakingAudioClip, 1f);

        var tw1 = TweenScale.Begin(thisGameObject, 0.1f, Vector3.zero);
        tw1.method = UITweener.Method.EaseInOut;

        thisRigidbody.useGravity = false;
        thisCollider.enabled = false;
        eyesOpen.SetActive(true);
        eyesClose.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        // Particle
        splitParticle.SetActive(true);

        // Spawn more point cell
        CellType typeToSpawn = cellType;

        switch (cellType)
        {
            case CellType.Thousand:
                typeToSpawn = CellType.Hundred;
                break;

            case CellType.Hundred:
                typeToSpawn = CellType.Ten;
                break;

            case CellType.Ten:
                typeToSpawn = CellType.One;
                break;
        }

        Debug.Log("typeToSpawn = " + typeToSpawn);

        Vector3 center = thisTransform.localPosition;

        for (int i = 0; i < 10; i++)
        {
            // Each child copies the parent's callbacks, so later splits and collects down the
            // chain reach the same listeners.
            P10_CellController_New go = P10_CellController_New.Spawn(typeToSpawn, MathHelper.GetPointAtRandomAngleInCircle(center, 10.0f), inputCamera, bottomLine, onCellControllerAdded);
            go.onPointCollected = onPointCollected;
            go.onHundredCellBreakingStatusAdded = onHundredCellBreakingStatusAdded;
            go.onCellControllerAdded = onCellControllerAdded;
        }

        yield return new WaitForSeconds(2f);

        //Destroy all about spliting
        splitParticle.SetActive(false);

        // destroy for real
        thisGameObject.SetActive(false);
        PoolingSystem.Instance.Destroy(thisGameObject);
    }

    /// <summary>
    /// Spins the cell one full turn at 900 degrees per second (-6 × 150), which takes about 0.4 s.
    /// The last frame can carry the turn slightly past 360 degrees.
    /// </summary>
    IEnumerator RunRotating()
    {
        float _remainingAngle = 360.0f;

        while (_remainingAngle > 0.0f)
        {
            yield return null;

            float _rotatingAngle = -6.0f * 150.0f * Time.deltaTime;
            thisTransform.Rotate(new Vector3(0, 0, _rotatingAngle));
            _remainingAngle -= Mathf.Abs(_rotatingAngle);
        }
    }
}
