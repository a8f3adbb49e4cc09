/*
 * Keeps a dragged object on a horizontal track between startPoint and endPoint, divided into equal
 * units, in either local or world coordinates depending on useLocalPosition. SetTotalUnits sets
 * the unit width, GetCurrentPoint turns the x offset into a rounded unit count, and AdjustPosition
 * clamps the object or snaps it onto that grid. Input is switched on and off by enabling the
 * collider and drag component, and the rescue-light toggles call back into the manager passed to
 * SetUp.
 */
using UnityEngine;

/// <summary>
/// Both components are required because Awake fetches them and EnableInput and DisableInput toggle
/// them.
/// </summary>
[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(UIDragObject))]
public class P18_UFO : MonoBehaviour {

    [SerializeField]
    private Transform startPoint;

    [SerializeField]
    private Transform endPoint;

    [SerializeField]
    private GameObject rescueLightObjectOne;

    [SerializeField]
    private GameObject rescueLightObjectTwo;

    [SerializeField]
    private TweenAlpha pointingLightTweenAlpha;

    [SerializeField]
    private bool useLocalPosition;

    private GameManager_P18_New gameManagerRef;

    private Transform thisTransform;

    private Collider2D thisCollider2D;

    private UIDragObject thisUiDragObject;

    /// <summary>
    /// Width of one unit along x; stays 0 until SetTotalUnits runs, so GetCurrentPoint and
    /// AdjustPosition need that call first.
    /// </summary>
    private float unitBase;

    private bool isShowingRescueLight;

    private void Awake() {
        thisTransform = transform;
        thisCollider2D = GetComponent<Collider2D>();
        thisUiDragObject = GetComponent<UIDragObject>();
    }

    public void SetUp(GameManager_P18_New gameManagerRef) {
        this.gameManagerRef = gameManagerRef;
    }

    /// <summary>
    /// E.g. start x -300 and end x 300 with 10 units give 60 per unit. A totalUnits of zero gives
    /// an infinite or NaN width.
    /// </summary>
    public void SetTotalUnits(int totalUnits) {
        if(useLocalPosition) {
            unitBase = (endPoint.localPosition.x - startPoint.localPosition.x) / totalUnits;
        } else {
            unitBase = (endPoint.position.x - startPoint.position.x) / totalUnits;
        }
    }

    /// <summary>
    /// Left of the start it clamps to the start, right of the end it clamps to the end, and
    /// otherwise it snaps to start + point × unitBase. E.g. x -110 gives point 3 and snaps to -120.
    /// The tween moves over 0.2 s, keeps y and sets z to 0.
    /// </summary>
    public void AdjustPosition() {
        Vector3 ufoPosition = Vector3.zero;
        Vector3 startPointPosition = Vector3.zero;
        Vector3 endPointPosition = Vector3.zero;

        if (useLocalPosition) {
           
            ufoPosition = thisTransform.localPosition;
            startPointPosition = startPoint.localPosition;
            endPointPosition = endPoint.localPosition;
        } else {
            ufoPosition = thisTransform.position;
            startPointPosition = startPoint.position;
            endPointPosition = endPoint.position;
        }

        float xPosition = 0.0f;
        if (ufoPosition.x < startPointPosition.x) {
            xPosition = startPointPosition.x;
        } else if (ufoPosition.x > endPointPosition.x) {

            xPosition = endPointPosition.x;
        } else {
            xPosition = startPointPosition.x + (GetCurrentPoint() * unitBase);

        }

        TweenPosition tweenRef = TweenPosition.Begin(gameObject, 0.2f, new Vector3(xPosition, ufoPosition.y, 0.0f), !useLocalPosition);
        tweenRef.method = UITweener.Method.EaseInOut;
    }

    /// <summary>
    /// Only x changes; the ufo's height is kept and z is set to 0.
    /// </summary>
    public void MoveToStartingPoint(float moveDuration) {
        Vector3 startPointPosition = Vector3.zero;
        Vector3 ufoPosition = Vector3.zero;

        if(useLocalPosition) {
            startPointPosition = startPoint.localPosition;
            ufoPosition = thisTransform.localPosition;
        } else {
            startPointPosition = startPoint.position;
            ufoPosition = thisTransform.position;
        }

        TweenPosition tweenRef = TweenPosition.Begin(gameObject, moveDuration, new Vector3(startPointPosition.x, ufoPosition.y, 0.0f), !useLocalPosition);
        tweenRef.method = UITweener.Method.EaseInOut;
    }

    public void EnableInput() {
        thisCollider2D.enabled = true;
        thisUiDragObject.enabled = true;
    }

    /// <summary>
    /// Also fades the pointing light out by reversing its alpha tween.
    /// </summary>
    public void DisableInput() {
        thisCollider2D.enabled = false;
        thisUiDragObject.enabled = false;

        pointingLightTweenAlpha.PlayReverse();
    }

    /// <summary>
    /// Needs SetUp to have run first, since it calls back into the manager for the wave sound.
    /// </summary>
    public void ShowRescueLight() {
        gameManagerRef.PlayWaveSound();

        isShowingRescueLight = true;
        rescueLightObjectTwo.SetActive(false);
        rescueLightObjectOne.SetActive(true);
    }

    public void HideRescueLight() {
        isShowingRescueLight = false;
        rescueLightObjectOne.SetActive(false);
        rescueLightObjectTwo.SetActive(true);
    }

    /// <summary>
    /// Rounds to the nearest unit, e.g. an offset of 190 with a 60-wide unit gives 3.17, which
    /// rounds to 3. Positions past either end give values below 0 or above the total.
    /// </summary>
    public int GetCurrentPoint() {
        if(useLocalPosition) {
            return (Mathf.RoundToInt((thisTransform.localPosition.x - startPoint.transform.localPosition.x) / unitBase));
        }

        return (Mathf.RoundToInt((thisTransform.position.x - startPoint.transform.position.x) / unitBase));
    }

    public bool GetIsShowingRescueLight() {
        return (isShowingRescueLight);
    }

}
