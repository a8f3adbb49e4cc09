using UnityEngine;

/// <summary>
/// Shape Sage: the Magic Mix ball game whose balls show shapes, picked from ShapeSprites by each
/// ball's shape code.
/// </summary>
public class P17_GameManager_ShapeSage : P17_GameManager_MagicMix
{
    public Sprite[] ShapeSprites;
}
