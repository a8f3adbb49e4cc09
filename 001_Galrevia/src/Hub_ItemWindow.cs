/*
 * Holds inspector references for an item preview window: a root object, a price label and one
 * sprite per avatar part. Arms, legs, sleeves and shoes get left and right sprites, and there is
 * an extra iris sprite. The class has no logic.
 */
using UnityEngine;

public class Hub_ItemWindow : MonoBehaviour
{
    public GameObject obj;
    public UILabel price;
    [Header("Hat Stuff")]
    public UI2DSprite item_Hat;
    public UI2DSprite item_Helmet;
    [Header("Eye Stuff")]
    public UI2DSprite item_Eye;
    public UI2DSprite item_Iris;
    public UI2DSprite item_Eyebrow;
    [Header("Skin Stuff")]
    public UI2DSprite item_Body;
    public UI2DSprite item_ArmL;
    public UI2DSprite item_ArmR;
    public UI2DSprite item_LegL;
    public UI2DSprite item_LegR;
    [Header("Clothes Stuff")]
    public UI2DSprite item_Shirt;
    public UI2DSprite item_Pants;
    public UI2DSprite item_SleeveL;
    public UI2DSprite item_SleeveR;
    public UI2DSprite item_ShoeL;
    public UI2DSprite item_ShoeR;
    public UI2DSprite item_Front;
    public UI2DSprite item_Back;
}
