/*
 * Does the same drag, slot check and two-turn spin for GameManager_P7_New_AL, with extra feedback.
 * Any press or release resets the manager's handtimer and hides its hand object. The gear scales
 * up on press and back down on release. A spark object restarts on a successful drop, and the
 * symbol label counter-rotates so it stays upright. Dragging is switched off by disabling both the
 * drag item and the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(UIDragDropItem))]
public class P7_Gear_AL : MonoBehaviour {

    public enum GearType
    {
        NONE,
        MORE_THAN,
        EQUAL_TO,
        LESS_THAN
    }

    [SerializeField]
    private GearType selectedGearType;
    [SerializeField]
    private float rotatingSpeed = 360f;

    private GameManager_P7_New_AL gameManagerRef;
    private Transform thisTransform;
    private UIDragDropItem thisUiDragDropItem;
    private Collider2D thisCollider2D;
    private Transform originalParent;
    public GameObject sparkparticle;
    public UILabel symbollbl;
    public TweenScale selftweenscale;

    private void Awake()
    {
        thisTransform = transform;
        thisUiDragDropItem = GetComponent<UIDragDropItem>();
        thisCollider2D = GetComponent<Collider2D>();
        originalParent = thisTransform.parent;
    }

    public void SetUp(GameManager_P7_New_AL gameManagerRef)
    {
        this.gameManagerRef = gameManagerRef;
    }

    private void OnPress(bool isPressed)
    {
        gameManagerRef.handtimer = 0;
        gameManagerRef.hand.SetActive(false);
       
        // On release this call and PlayReverse below both run in turn, so the reverse play wins
        // and the gear scales back down.
        selftweenscale.PlayForward() ;

        if (isPressed == false)
        {
            Invoke("OnBeingPutIntoAnswerSlot", 0.1f);
            selftweenscale.PlayReverse();
        }
    }

    private void OnBeingPutIntoAnswerSlot()
    {
        if (thisUiDragDropItem.interactable == false)
        {
            return;
        }

        if (gameManagerRef.IsGearInsideAnswerSlot(this) == true)
        {
            // Turning the spark object off and on again reactivates it even if it is still active
            // from an earlier drop.
            sparkparticle.SetActive(false);
            sparkparticle.SetActive(true);
            gameManagerRef.StopCountdownTimer();
            gameManagerRef.PlayPickUpGearAudio();
            gameManagerRef.DisableAllGears();

            StartCoroutine(RunRotating());
        }
    }

    private IEnumerator RunRotating()
    {
        yield return new WaitForSeconds(0.4f);

        gameManagerRef.SetSelectedGear(this);
        gameManagerRef.ShowSignal();
        gameManagerRef.MoveCharacterToMovingPlatform();

        gameManagerRef.PlaySpinningGearAudio();

        thisTransform.rotation = Quaternion.identity;

        float _remainingRotation = 720f;

        do
        {
            yield return null;

            float _rotation = rotatingSpeed * Time.deltaTime;

            thisTransform.Rotate(-Vector3.forward, _rotation);
            // Rotating the label by the same amount in the opposite direction cancels the gear's
            // spin, so the symbol stays upright.
            symbollbl.transform.Rotate(Vector3.forward, _rotation);

            _remainingRotation -= _rotation;
        } while (_remainingRotation > 0f);
    }

    public void Reset()
    {
        thisTransform.SetParent(originalParent, false);
        thisTransform.rotation = Quaternion.identity;
        // The label needs its own reset because it was counter-rotated while the gear spun.
        symbollbl.transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    public void EnableDragging()
    {
        thisUiDragDropItem.interactable = true;
        thisCollider2D.enabled = true;
    }

    public void DisableDragging()
    {
        thisUiDragDropItem.interactable = false;
        // Disabling the collider as well keeps touches from reaching the gear at all.
        thisCollider2D.enabled = false;
    }

    public GearType GetSelectedGearType()
    {
        return (selectedGearType);
    }

}
