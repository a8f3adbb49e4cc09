/*
 * Gift box for one item group of a floor. ShowBox plays its appearing animation. Once
 * OnShowingBoxComplete is called, the box becomes openable and the optional callback runs. OpenBox
 * works once per showing and plays the opening effect and animation. OnOpeningBoxComplete then
 * marks the box opened and asks the floor to show the group's current item.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SpaceshipGiftBox : MonoBehaviour
{
    [SerializeField]
    private Transform particlePoint;

    private Animator thisAnimator;

    private bool isAbleToOpen;
    private bool isOpened;

    private SpaceshipFloor spaceshipFloorRef;

    private int groupId;

    public Action OnShowingBoxCompleteCallback;

    private void Awake()
    {
        thisAnimator = GetComponent<Animator>();

        isAbleToOpen = false;
        isOpened = false;
    }

    /// <summary>
    /// groupId is the index the floor uses for this box and its animator group.
    /// </summary>
    public void SetUp(SpaceshipFloor spaceshipFloorRef, int groupId)
    {
        this.spaceshipFloorRef = spaceshipFloorRef;
        this.groupId = groupId;
    }

    /*
     * Show "_Scale_" because All of them are clone in the scene but the first one!
    */
    public void ShowBox()
    {
        // Starts the state at normalized time 0.5, so the first half of the clip is skipped.
        thisAnimator.Play("Appearing_Scale_Anim", -1, 0.5f);
    }

    public void OpenBox()
    {
        if (isAbleToOpen)
        {
            isAbleToOpen = false;

            SpaceshipSoundController.InheritedInstance.PlayGiftBoxOpeningSound();

            spaceshipFloorRef.GetSpaceship().ShowGiftBoxOpeningEffect(particlePoint.position, 1f);
            thisAnimator.Play("GiftBox_OpenBox", -1, 0);
        }
    }

    public void OnShowingBoxComplete()
    {
        isAbleToOpen = true;

        if(OnShowingBoxCompleteCallback != null)
        {
            OnShowingBoxCompleteCallback();
        }
    }

    public void OnOpeningBoxComplete()
    {
        isOpened = true;

        spaceshipFloorRef.ShowCurrentItem(groupId, false);
    }

    public void SetIsOpened(bool isOpened)
    {
        this.isOpened = isOpened;
    }

    public bool GetIsOpened()
    {
        return isOpened;
    }
}
