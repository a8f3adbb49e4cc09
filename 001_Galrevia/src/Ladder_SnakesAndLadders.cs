/*
 * Sizes a ladder by stretching its rails to ladderHeight per rung and showing only the first rungs
 * requested; Initialize must run first to collect the rungs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Ladder_SnakesAndLadders : MonoBehaviour
{
    public UI2DSprite[] verticleSprites;
    public Transform horizontalGroup;
    public List<Transform> horizontalObject;
    public int ladderHeight = 97;

    public void Initialize()
    {
        horizontalObject = new List<Transform>();

        // Keeps only direct children of the group, excluding the group itself and nested objects;
        // inactive ones are included.
        horizontalObject.AddRange(horizontalGroup.GetComponentsInChildren<Transform>(true).Where(x => x.parent == horizontalGroup).ToList());
       
    }

    public void SetupLadder(int height)
    {
        horizontalObject.ForEach(x => x.gameObject.SetActive(false));

        verticleSprites.ToList().ForEach(x =>
        {
            x.height = CalculateLadderHeight(height);
        });

        for (int i = 0; i < height; i++)
        {
            horizontalObject[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Example: with the default of 97, a height of 3 gives rails 291 tall.
    /// </summary>
    public int CalculateLadderHeight(int height) {

        return ladderHeight * height;
    }

    
}
