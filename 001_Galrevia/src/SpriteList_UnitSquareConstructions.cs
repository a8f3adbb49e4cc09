using UnityEngine;

/// <summary>
/// Store the list of UI2DSprite to display Unit Square or Constructions
/// </summary>
public class SpriteList_UnitSquareConstructions : MonoBehaviour {

    /// <summary>
    /// Each entry is one sprite to show as a unit square or construction; the array is filled in
    /// the editor.
    /// </summary>
    public UI2DSprite[] listSpriteSquare;	// store list of UI2DSprite to show as unit square or constructions
}
