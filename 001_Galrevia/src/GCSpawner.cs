/*
 * Builds a grid of spawnObj copies under this object at Start and records each copy's UI2DSprite
 * in spriteList. Row counts the columns along X and col counts the rows along Y, and the grid is
 * centred on the local origin. Private helpers set the panel's alpha, or every recorded sprite's
 * alpha, to 0 or 1.
 */
using System.Collections.Generic;
using UnityEngine;
using Galrevia;

public class GCSpawner : MonoBehaviour
{
    public int row;
    public int col;

    public int rowOffset;
    public int colOffset;

    public List<UI2DSprite> spriteList;
    public UIPanel panel;
    public GameObject spawnObj;

    void Start()
    {
        for (int j = 0; j < col; j++)
        {
            // Each index is shifted by half the count minus one so the grid is centred on zero.
            // With row = 3, XPos runs -1, 0, 1. With row = 4 it runs -1.5, -0.5, 0.5, 1.5. The
            // result is then scaled by rowOffset or colOffset.
            for(int i=0; i<row;i++)
            {
                //Yes you have to do all the -1*0.5f + number, the same way I did for the panel pos
                float XPos =-(row-1) * 0.5f + i;
                float YPos = -(col - 1) * 0.5f + j;

                var inst = NGUITools.AddChild(this.gameObject,spawnObj);
                inst.transform.localPosition = new Vector3(XPos * rowOffset, YPos * colOffset, 0);
                // spriteList must already exist, as set in the inspector. If spawnObj has no
                // UI2DSprite, GetComponent returns null and null is added.
                spriteList.Add(inst.GetComponent<UI2DSprite>());

            }

        }

    }

    private void HidePanel()
    {
        panel.alpha = 0;
    }

    private void ShowPanel()
    {
        panel.alpha = 1;
    }

    private void HideSprites()
    {
            for(int i=0;i<spriteList.Count;i++)
            {
                // Color is a struct, so the alpha is changed on a copy and the copy is assigned
                // back.
                var spriteColor = spriteList[i].color;
                spriteColor.a = 0;
                spriteList[i].color = spriteColor;
            }
    }

    private void ShowSprites()
    {

            for(int i=0;i<spriteList.Count;i++)
            {
                var spriteColor = spriteList[i].color;
                spriteColor.a = 1;
                spriteList[i].color = spriteColor;
            }
    }
}
