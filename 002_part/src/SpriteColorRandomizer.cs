/*
 * On enable, gives each listed sprite a random color within the HSV ranges; when
 * isRandomizedOnceOnly is set, only the first enable does this.
 */
using UnityEngine;

public class SpriteColorRandomizer : MonoBehaviour {
  [SerializeField]
  private UI2DSprite[] sprites;
  [SerializeField]
  private float hueMin;
  [SerializeField]
  private float hueMax = 1;
  [SerializeField]
  private float saturationMin;
  [SerializeField]
  private float saturationMax = 1;
  [SerializeField]
  private float valueMin;
  [SerializeField]
  private float valueMax = 1;
  [SerializeField]
  private bool isRandomizedOnceOnly;

  /// <summary>
  /// Set after every pass, but read only when isRandomizedOnceOnly is on.
  /// </summary>
  private bool isColorRandomized;

  void OnEnable(){
    if(isRandomizedOnceOnly && isColorRandomized){
      return;
    }
    
    int spritesCount = sprites.Length;
    for(int i=0; i<spritesCount; i++){
      UI2DSprite sprite = sprites[i];
      // Each of hue, saturation and value is picked between its min and max; the default 0 to 1
      // ranges cover the full spectrum, and alpha stays 1.
      sprite.color = Random.ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax);
    }
    isColorRandomized = true;
  }
}
