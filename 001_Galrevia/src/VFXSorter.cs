/*
 * In Awake, also in the editor, gives one sorting layer and order to the renderers of the particle
 * systems on this object and its children. Later changes to these fields reach the renderers only
 * when Awake runs again.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class VFXSorter : MonoBehaviour {
    private readonly List<Renderer> _allRenderers = new List<Renderer>();
    public int sortingOrder;
    public string sortingLayer = "Default";

    void Awake() {
        GetAllRenderers();
        // This has to follow GetAllRenderers, because the list stays empty until it is filled.
        SetRenderingLayerProperties();
    }

    void SetRenderingLayerProperties() {
        foreach (Renderer renderer in _allRenderers) {
            renderer.sortingLayerName = sortingLayer;
            renderer.sortingOrder = sortingOrder;
        }
    }

    void GetAllRenderers() {
        var detectParentSys = GetComponent<ParticleSystem>();
        var ps = GetComponentsInChildren<ParticleSystem>();
        if (detectParentSys != null) {
            _allRenderers.Add(gameObject.GetComponent<Renderer>());
        }

        // GetComponentsInChildren also returns a particle system on this object itself, so that
        // renderer is assigned the same values once more.
        foreach (var p in ps) {
            _allRenderers.Add(p.GetComponent<Renderer>());
        }
    }
}
