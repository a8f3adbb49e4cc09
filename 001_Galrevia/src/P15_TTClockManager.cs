/*
 * Chooses which list of clock objects a round uses and reorders that list. SetClockArr swaps in
 * the harder set once the difficulty reaches a planet-dependent threshold, and ShuffleClocks hides
 * every clock in a list before permuting it in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ADVance;
using ADVance.MakingGames;
using ADVance.Common.UI;
using TMPro;

public class P15_TTClockManager : MonoBehaviour
{
    public P15_TTGameManager gameManager;
    public List<GameObject> clocksArr;
    public List<GameObject> harderArr;

    void Start()
    {

    }

    public void SetClockArr()
    {
        // Planet "145" switches to the harder set from difficulty 2 and other planets from 4.
        // Below that, clocksArr keeps what it held, and the assignment shares the harderArr list
        // rather than copying it.
        if (gameManager.planetID == "145")
        {
            if (gameManager.difficulty >= 2)
            {
                clocksArr = harderArr;
            }
        }
        else
        {
            if (gameManager.difficulty >= 4)
            {
                clocksArr = harderArr;
            }
        }
    }
    public void ShuffleClocks(List<GameObject> array)
    {
        foreach (GameObject clock in array)
        {
            clock.transform.gameObject.SetActive(false);
        }
        // Because the upper bound is exclusive, randomIndex stays below i, so with two clocks they
        // always swap and no clock keeps its starting slot.
        for (int i = array.Count - 1; i > 0; i--)
        {
            int randomIndex = UnityEngine.Random.Range(0, i);//(0,1) returns 0
            GameObject temp = array[i];
            array[i] = array[randomIndex];
            array[randomIndex] = temp;

        }

    }
}
