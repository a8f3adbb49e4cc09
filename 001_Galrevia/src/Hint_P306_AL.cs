/*
 * Holds one slot's hint label, light sprite and slide-in position tween.
 */
using UnityEngine;

public class Hint_P306_AL : MonoBehaviour
{
    public UILabel label;
    public UI2DSprite light;
    public TweenPosition tweenPos;
}
