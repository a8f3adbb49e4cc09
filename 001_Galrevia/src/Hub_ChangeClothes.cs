/*
 * Maps part ID strings to sprites and applies them to a mathling's body parts. A static _this, set
 * in Awake, lets the static methods reach the Inspector-assigned partsList, so an instance must
 * have woken before any call. SetCharSprites routes each ID by the text it contains to a
 * per-category setter, which scans its list and copies sprites from entries whose id matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hub_ChangeClothes : MonoBehaviour
{
    static Hub_ChangeClothes _this;

    public Hub_PartsList partsList;

    void Awake()
    {
        _this = this;
    }

    public static void SetCharHat(ZapZapMulti_MathlingParts mathling, string id)
    {
        // Linear scan: when nothing matches, the sprites stay as they were, and when IDs repeat,
        // the last match wins. The other setters behave the same.
        foreach (Hat item in _this.partsList.list_Hats)
        {
            if (item.id == id)
            {
                mathling.hat.sprite2D = item.hat;
                mathling.helmet.sprite2D = item.helmet;
            }
        }
    }

    public static void SetCharEye(ZapZapMulti_MathlingParts mathling, string id)
    {
        foreach (Eye item in _this.partsList.list_Eyes)
        {
            if (item.id == id)
            {
                mathling.eye.sprite2D = item.eye;
                mathling.eyeBrow.sprite2D = item.eyeBrow;
            }
        }
    }

    public static void SetCharSkin(ZapZapMulti_MathlingParts mathling, string id)
    {
        foreach (Skin item in _this.partsList.list_Skins)
        {
            if (item.id == id)
            {
                mathling.body.sprite2D = item.body;
                // One sprite serves both arms and one serves both legs.
                mathling.armL.sprite2D = mathling.armR.sprite2D = item.arm;
                mathling.legL.sprite2D = mathling.legR.sprite2D = item.leg;
            }
        }
    }

    public static void SetCharClothes(ZapZapMulti_MathlingParts mathling, string id, string genderStr)
    {
        List<Clothes> list_Clothes = new List<Clothes>();
        // Only the exact string "M" picks the male list; "m", empty or null fall through to the
        // female list.
        if (genderStr == "M")
            list_Clothes = _this.partsList.list_ClothesM;
        else
            list_Clothes = _this.partsList.list_ClothesF;
        foreach (Clothes item in list_Clothes)
        {
            if (item.id == id)
            {
                mathling.back.sprite2D = item.back;
                mathling.shirt.sprite2D = item.shirt;
                mathling.pants.sprite2D = item.pants;
                mathling.front.sprite2D = item.front;
                mathling.shoesL.sprite2D = mathling.shoesR.sprite2D = item.shoe;
                mathling.sleeveL.sprite2D = mathling.sleeveR.sprite2D = item.sleeve;
            }
        }
    }

    public static void SetCharSprites(ZapZapMulti_MathlingParts mathling, string[] currClothesArr, string genderStr)
    {
        // The log reads entries 0 to 3, so the array must hold at least four IDs.
        Debug.Log("Changing mathling clothes: {" +
                currClothesArr[0] + ", " +
                currClothesArr[1] + ", " +
                currClothesArr[2] + ", " +
                currClothesArr[3] + "}");

        foreach (string item in currClothesArr)
        {
            // This uses Contains rather than a prefix test, and the order matters: an ID such as
            // "C_H_1" goes to the hat setter because "H_" is checked first.
            if (item.Contains("H_"))
                SetCharHat(mathling, item);
            else if (item.Contains("E_"))
                SetCharEye(mathling, item);
            else if (item.Contains("S_"))
                SetCharSkin(mathling, item);
            else if (item.Contains("C_"))
                SetCharClothes(mathling, item, genderStr);
            else
                Debug.Log("Unknown Part ID: " + item);
        }
    }

    /// <summary>
    /// Hands out partsList through the static instance, with the same Awake-first requirement.
    /// </summary>
    public static Hub_PartsList GetPartsList
    {
        get { return _this.partsList; }
    }
}
