/*
 * Switches a demo scene between display modes. In each mode one group of objects is active, with
 * its manager for the GameObject and Sprite variants, and a label shows the mode's name. Start
 * briefly activates every group, then settles on the optimize group with manual camera control.
 * The camera-mode methods enable one of MoveCamera and TweenPosition and disable the other.
 * SetCamSpeed reads a speed from the input field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUBOptimizeDemo : MonoBehaviour
{
    public UILabel label;
    public UIInput field;

    public GameObject originalGroup;
    public GameObject originalGOManager;
    public GameObject originalGOGroup;

    public GameObject originalSpriteManager;
    public GameObject originalSpriteGroup;

    public GameObject optimizeGroup;
    public GameObject optimizeGOManager;
    public GameObject optimizeGOGroup;

    public GameObject optimizeSpriteManager;
    public GameObject optimizeSpriteGroup;

    public MoveCamera movecam;
    public TweenPosition tweenPos;

    /// <summary>
    /// The groups and sub-groups (not the managers) are all active for one second, several frames,
    /// so components on them run their Awake and Start while active before most are switched off.
    /// The managers keep their scene state until the first switch.
    /// </summary>
    IEnumerator Start()
    {
        optimizeGroup.SetActive(true);

        originalGroup.SetActive(true);
        optimizeGOGroup.SetActive(true);
        optimizeSpriteGroup.SetActive(true);
        originalGOGroup.SetActive(true);
        originalSpriteGroup.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        TurnOnOptimizeGroup();
        ChangeCameraToManual();
        
    }

    /// <summary>
    /// Only originalGroup is left active. Every manager and sub-group, and optimizeGroup, is
    /// switched off.
    /// </summary>
    public void TurnOnOriginalGroup()
    {
        label.text = "Original";

        originalGroup.SetActive(true);
        optimizeGOManager.SetActive(false);
        optimizeGOGroup.SetActive(false);
        optimizeSpriteManager.SetActive(false);
        optimizeSpriteGroup.SetActive(false);

        originalGOManager.SetActive(false);
        originalGOGroup.SetActive(false);
        originalSpriteManager.SetActive(false);
        originalSpriteGroup.SetActive(false);

        optimizeGroup.SetActive(false);
    }

    /// <summary>
    /// Activates the original GameObject manager and its group together. The other seven objects
    /// are switched off.
    /// </summary>
    public void TurnOnOriginalGOGroup()
    {
        label.text = "Original-GameObject";

        originalGroup.SetActive(false);
        optimizeGOManager.SetActive(false);
        optimizeGOGroup.SetActive(false);
        optimizeSpriteManager.SetActive(false);
        optimizeSpriteGroup.SetActive(false);

        originalGOManager.SetActive(true);
        originalGOGroup.SetActive(true);
        originalSpriteManager.SetActive(false);
        originalSpriteGroup.SetActive(false);

        optimizeGroup.SetActive(false);
    }

    /// <summary>
    /// Same pattern as the GameObject variant, using the original sprite manager and group.
    /// </summary>
    public void TurnOnOriginalSpriteGroup()
    {
        label.text = "Original-Sprite";

        originalGroup.SetActive(false);
        optimizeGOManager.SetActive(false);
        optimizeGOGroup.SetActive(false);
        optimizeSpriteManager.SetActive(false);
        optimizeSpriteGroup.SetActive(false);

        originalGOManager.SetActive(false);
        originalGOGroup.SetActive(false);
        originalSpriteManager.SetActive(true);
        originalSpriteGroup.SetActive(true);

        optimizeGroup.SetActive(false);
    }

    /// <summary>
    /// Also called by Start after its one-second wait, so this is the mode the demo opens in.
    /// </summary>
    public void TurnOnOptimizeGroup()
    {
        label.text = "Optimize";

        originalGroup.SetActive(false);
        optimizeGOManager.SetActive(false);
        optimizeGOGroup.SetActive(false);
        optimizeSpriteManager.SetActive(false);
        optimizeSpriteGroup.SetActive(false);

        originalGOManager.SetActive(false);
        originalGOGroup.SetActive(false);
        originalSpriteManager.SetActive(false);
        originalSpriteGroup.SetActive(false);

        optimizeGroup.SetActive(true);


    }

    /// <summary>
    /// Activates the optimize GameObject manager and group as a pair and switches off the rest.
    /// </summary>
    public void TurnOnOptimizeGOGroup()
    {
        label.text = "Optimize-GameObject";

        originalGroup.SetActive(false);
        optimizeGOManager.SetActive(true);
        optimizeGOGroup.SetActive(true);
        optimizeSpriteManager.SetActive(false);
        optimizeSpriteGroup.SetActive(false);

        originalGOManager.SetActive(false);
        originalGOGroup.SetActive(false);
        originalSpriteManager.SetActive(false);
        originalSpriteGroup.SetActive(false);

        optimizeGroup.SetActive(false);
    }

    /// <summary>
    /// Activates the optimize sprite manager and group as a pair and switches off the rest.
    /// </summary>
    public void TurnOnOptimizeSpriteGroup()
    {
        label.text = "Optimize-Sprite";

        originalGroup.SetActive(false);
        optimizeGOManager.SetActive(false);
        optimizeGOGroup.SetActive(false);
        optimizeSpriteManager.SetActive(true);
        optimizeSpriteGroup.SetActive(true);

        originalGOManager.SetActive(false);
        originalGOGroup.SetActive(false);
        originalSpriteManager.SetActive(false);
        originalSpriteGroup.SetActive(false);

        optimizeGroup.SetActive(false);
    }


    /// <summary>
    /// Disabling MoveCamera stops its Update from moving the object, so only TweenPosition is
    /// running.
    /// </summary>
    public void ChangeCameraToAuto()
    {
        movecam.enabled = false;
        tweenPos.enabled = true;
    }

    /// <summary>
    /// The reverse of ChangeCameraToAuto; Start calls this one.
    /// </summary>
    public void ChangeCameraToManual()
    {
        movecam.enabled = true;
        tweenPos.enabled = false;
    }

    /// <summary>
    /// Speed is first reset to 1 and replaced only if the text parses. For example, "2.5" sets 2.5.
    /// With "abc", TryParse fails and writes 0 into inputValue, but the assignment is skipped, so
    /// speed stays 1. The text comes from the field's displayed label.
    /// </summary>
    public void SetCamSpeed()
    {
        float inputValue = 1.0f;

        movecam.speed = inputValue;

        if (float.TryParse(field.label.text, out inputValue))
        {
            movecam.speed = inputValue;
        }
    }
}
