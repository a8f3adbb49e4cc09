/*
 * Holds the sprite slots of one character so that ZapZapMulti_Profile's SetChar methods can fill
 * them; paired limbs, sleeves and shoes have separate left and right slots.
 */
using UnityEngine;

public class ZapZapMulti_MathlingParts : MonoBehaviour 
{
    public UI2DSprite eye;
    public UI2DSprite eyeBrow;

    public UI2DSprite body;

    public UI2DSprite armL;
    public UI2DSprite armR;
    public UI2DSprite legL;
    public UI2DSprite legR;

    public UI2DSprite hat;
    public UI2DSprite shirt;
    public UI2DSprite sleeveL;
    public UI2DSprite sleeveR;
    public UI2DSprite pants;
    public UI2DSprite shoesL;
    public UI2DSprite shoesR;

    public UI2DSprite front;
    public UI2DSprite back;

    public UI2DSprite helmet;
}
