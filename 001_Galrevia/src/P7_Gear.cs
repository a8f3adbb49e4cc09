/*
 * Lets a gear be dragged and, once it is released inside the answer slot, hands it to the game
 * manager and spins it. On release a delayed check asks the manager whether the gear landed in the
 * slot. If it did, the countdown stops, all gears are disabled, and a coroutine waits 0.4 s,
 * registers the gear as the selection, triggers the signal and the character move, and then spins
 * the gear two full turns. Reset puts the gear back under the parent captured in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIDragDropItem))]
public class P7_Gear : MonoBehaviour {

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

    private GameManager_P7_New gameManagerRef;
    private Transform thisTransform;
    private UIDragDropItem thisUiDragDropItem;
    private Transform originalParent;

    private void Awake()
    {
        thisTransform = transform;
        thisUiDragDropItem = GetComponent<UIDragDropItem>();
        originalParent = thisTransform.parent;
    }

    public void SetUp(GameManager_P7_New gameManagerRef)
    {
        this.gameManagerRef = gameManagerRef;
    }

    private void OnPress(bool isPressed)
    {
        if (isPressed == false)
        {
            // Invoked by name, so renaming OnBeingPutIntoAnswerSlot breaks this without any error.
            // The 0.1 s delay lets the slot check see where the release left the gear.
            Invoke("OnBeingPutIntoAnswerSlot", 0.1f);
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

        // Two full turns. At the default 360 degrees per second that takes about 2 s, and the last
        // frame can overshoot slightly. rotatingSpeed must be positive or the loop never ends.
        float _remainingRotation = 720f;

        do
        {
            yield return null;

            float _rotation = rotatingSpeed * Time.deltaTime;

            thisTransform.Rotate(-Vector3.forward, _rotation);

            _remainingRotation -= _rotation;
        } while (_remainingRotation > 0f);
    }

    public void Reset()
    {
        thisTransform.SetParent(originalParent, false);
        thisTransform.rotation = Quaternion.identity;
    }

    public void EnableDragging()
    {
        thisUiDragDropItem.interactable = true;
    }

    public void DisableDragging()
    {
        thisUiDragDropItem.interactable = false;
    }

    public GearType GetSelectedGearType()
    {
        return (selectedGearType);
    }

}
