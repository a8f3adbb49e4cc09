/*
 * Gathers the UIWidgets on this object and its children once in Start, then shifts their depth
 * values by a fixed step across a threshold.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteLayerToggle_EngineSlotter : MonoBehaviour {
    public int spriteLayerToggleLine = 50;
    public int spriteLayerAdjust = 50;

    private List<UIWidget> sRend = new List<UIWidget>();

    private void Start() {
        var sr = GetComponentsInChildren<UIWidget>();
        var own = GetComponent<UIWidget>();
        if (own != null)
            sRend.Add(own);
        foreach (UIWidget s in sr) {
            // GetComponentsInChildren also returns this object's own widget, so skipping it avoids
            // adding it twice.
            if (s != own)
                sRend.Add(s);
        }
    }

    public void GoOnTop() {
        foreach (UIWidget s in sRend) {
            // With the defaults, depth 10 becomes 60, while depth 60 stays as it is.
            if (s.depth < spriteLayerToggleLine)
                s.depth += spriteLayerAdjust;
        }
    }

    public void GoOnBottom() {
        foreach (UIWidget s in sRend) {
            if (s.depth >= spriteLayerToggleLine)
                s.depth -= spriteLayerAdjust;
        }
    }

    public void ToggleDepth() {
        // Each widget flips on its own, so a mixed group swaps sides rather than lining up.
        foreach (UIWidget s in sRend) {
            if (s.depth < spriteLayerToggleLine)
                s.depth += spriteLayerAdjust;
            else
                s.depth -= spriteLayerAdjust;
        }
    }
}
