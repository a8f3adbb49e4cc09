/*
 * Lets a tile be dragged into one of five numbered slots held by a shared BridgeGameManager1, and
 * keeps that manager's per-slot empty flags matched to where the tile sits. On release, OnPress
 * measures the tile's distance to the slot markers in order from one to five and takes the first
 * one within reach. An accepted drop frees whichever slot the tile held before, claims the new one
 * and records it in step. A refused drop, or a drop away from every slot, sends the tile to
 * defaultpos and leaves it holding no slot. Update refreshes defaultpos while the tile sits at its
 * home height.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using GameData = UnityEngine.PlayerPrefs;

public class BridgeDrag2 : MonoBehaviour
{

    /// <summary>
    /// Shared with the other tiles. Its stepNEmpty flags are what a tile checks before claiming a
    /// slot, so each change to step here is mirrored in those flags.
    /// </summary>
    public BridgeGameManager1 manager;
    /// <summary>
    /// World-space position the tile returns to on any refused or missed drop. In this class it is
    /// written only by Update.
    /// </summary>
    public Vector3 defaultpos;
    public UILabel childlabel;
    public UI2DSprite sprite;
    /// <summary>
    /// A value of 0 means the tile holds no slot, and 1 to 5 name the slot it holds. For the flags
    /// to stay correct, slot N must be marked not empty while this tile has step N.
    /// </summary>
    public int step;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The comparison is exact, so defaultpos is captured only on frames where the local y is
        // precisely 300. After the tile is dragged away, the value from the last such frame is
        // kept.
        if (transform.localPosition.y == 300)
        {
            defaultpos = transform.position;
        }
    }

    void OnPress(bool isPressed)
    {
        // Only the release is acted on, and pressing down changes nothing, so the slot bookkeeping
        // runs once per drag.
        if (!isPressed)
        {
            // The snap radius is 0.08 world units. Slots are tested in order, so if two markers
            // were both within reach, the lower-numbered one wins.
            if (Vector3.Distance(this.transform.position, manager.step1num.transform.position) <= 0.08)
            {

                // Checking step == 1 lets a tile be dropped back onto the slot it already holds,
                // even though that slot's flag says it is taken.
                if (manager.step1Empty || step == 1)
                {
                    // At difficulty 3 and above the tile snaps to fixed world coordinates instead
                    // of the marker's own position. The same split repeats for every slot.
                    if (manager.difficulty <= 2)
                    {
                        this.transform.position = manager.step1num.transform.position;
                    }
                    else
                    {
                        this.transform.position = new Vector3(-0.2801f, 4.8323f, 0f);
                    }

                    // The previous slot is freed before the new one is claimed. For example, a
                    // tile with step 2 dropped on an empty slot 1 sets step2Empty to true, then
                    // sets step to 1 and step1Empty to false. When step is already 1, none of
                    // these branches fires and the slot simply stays claimed.
                    if (step == 2)
                    {
                        manager.step2Empty = true;
                    }
                    if (step == 3)
                    {
                        manager.step3Empty = true;
                    }
                    if (step == 4)
                    {
                        manager.step4Empty = true;
                    }
                    if (step == 5)
                    {
                        manager.step5Empty = true;
                    }
                    step = 1;
                    manager.step1Empty = false;

                }
                else
                {
                    // The drop is refused here. The tile goes home and frees any slot it held.
                    ReleaseStep();
                    this.transform.position = defaultpos;
                }
            }
            else if (Vector3.Distance(this.transform.position, manager.step2num.transform.position) <= 0.08)
            {
                // Slot 2 follows the same pattern as slot 1: accept the drop if the slot is free
                // or already held by this tile, free the old slot, then claim slot 2.
                if (manager.step2Empty || step == 2)
                {
                    if (manager.difficulty <= 2)
                    {
                        this.transform.position = manager.step2num.transform.position;
                    }
                    else
                    {
                        this.transform.position = new Vector3(-0.1455f, 4.8319f, 0f);
                    }

                    if (step == 1)
                    {
                        manager.step1Empty = true;
                    }
                    if (step == 3)
                    {
                        manager.step3Empty = true;
                    }
                    if (step == 4)
                    {
                        manager.step4Empty = true;
                    }
                    if (step == 5)
                    {
                        manager.step5Empty = true;
                    }
                    step = 2;
                    manager.step2Empty = false;
                }
                else
                {
                    ReleaseStep();
                    this.transform.position = defaultpos;
                }
            }
            else if (Vector3.Distance(this.transform.position, manager.step3num.transform.position) <= 0.08)
            {
                if (manager.step3Empty || step == 3)
                {
                    if (manager.difficulty <= 2)
                    {
                        this.transform.position = manager.step3num.transform.position;
                    }
                    else
                    {
                        this.transform.position = new Vector3(-0.0108f, 4.8323f, 0f);
                    }


                    if (step == 1)
                    {
                        manager.step1Empty = true;
                    }
                    if (step == 2)
                    {
                        manager.step2Empty = true;
                    }
                    if (step == 4)
                    {
                        manager.step4Empty = true;
                    }
                    if (step == 5)
                    {
                        manager.step5Empty = true;
                    }
                    step = 3;
                    manager.step3Empty = false;
                }
                else
                {
                    ReleaseStep();
                    this.transform.position = defaultpos;
                }
            }
            else if (Vector3.Distance(this.transform.position, manager.step4num.transform.position) <= 0.08)
            {
                if (manager.step4Empty || step == 4)
                {
                    if (manager.difficulty <= 2)
                    {
                        this.transform.position = manager.step4num.transform.position;
                    }
                    else
                    {
                        this.transform.position = new Vector3(0.1265f, 4.8323f, 0f);
                    }

                    if (step == 1)
                    {
                        manager.step1Empty = true;
                    }
                    if (step == 2)
                    {
                        manager.step2Empty = true;
                    }
                    if (step == 3)
                    {
                        manager.step3Empty = true;
                    }
                    if (step == 5)
                    {
                        manager.step5Empty = true;
                    }
                    step = 4;
                    manager.step4Empty = false;
                }
                else
                {
                    ReleaseStep();
                    this.transform.position = defaultpos;
                }
            }
            else if (Vector3.Distance(this.transform.position, manager.step5num.transform.position) <= 0.08)
            {
                // Slot 5 is tested last, so a release farther than 0.08 from all five markers
                // falls through to the final branch.
                if (manager.step5Empty || step == 5)
                {
                    if (manager.difficulty <= 2)
                    {
                        this.transform.position = manager.step5num.transform.position;
                    }
                    else
                    {
                        this.transform.position = new Vector3(0.2606f, 4.8323f, 0f);
                    }

                    if (step == 1)
                    {
                        manager.step1Empty = true;
                    }
                    if (step == 2)
                    {
                        manager.step2Empty = true;
                    }
                    if (step == 3)
                    {
                        manager.step3Empty = true;
                    }
                    if (step == 4)
                    {
                        manager.step4Empty = true;
                    }
                    step = 5;
                    manager.step5Empty = false;
                }
                else
                {
                    ReleaseStep();
                    this.transform.position = defaultpos;
                }
            }
            else
            {
                // The tile was dropped away from every marker, so whatever slot it held is freed
                // and it goes home with step 0, the same outcome as ReleaseStep.
                if (step == 1)
                {
                    manager.step1Empty = true;
                }
                if (step == 2)
                {
                    manager.step2Empty = true;
                }
                if (step == 4)
                {
                    manager.step4Empty = true;
                }
                if (step == 3)
                {
                    manager.step3Empty = true;
                }
                if (step == 5)
                {
                    manager.step5Empty = true;
                }
                step = 0;
                this.transform.position = defaultpos;
            }
        }
    }

    /// <summary>
    /// Frees the flag for the slot the tile holds, if any, then clears step; when step is already 0
    /// it only rewrites step. It runs before the tile is moved home, so a slot is never left marked
    /// taken with no tile in it.
    /// </summary>
    private void ReleaseStep()
    {
        if (step == 1) manager.step1Empty = true;
        if (step == 2) manager.step2Empty = true;
        if (step == 3) manager.step3Empty = true;
        if (step == 4) manager.step4Empty = true;
        if (step == 5) manager.step5Empty = true;
        step = 0;
    }
}
