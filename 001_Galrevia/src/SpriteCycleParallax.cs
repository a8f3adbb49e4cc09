/*
 * Drives a SpriteCycle's scroll position from a target's x and sets this object's local y from the
 * target's y, each scaled by factor. The target defaults to the main camera when left empty.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour {
    public Transform target = null;

    public Vector2 factor;

    SpriteCycle spriteCicle;

    void Awake()
    {
        spriteCicle = GetComponent<SpriteCycle>();
    }

	void Start () {
        if ( ! target && Camera.main)
        {
            target = Camera.main.transform;
        }
    }
	
	void Update () {
        if (target && spriteCicle)
        {
            // For example, factor.x 0.5 with the target at x 10 scrolls the strip by 5.
            spriteCicle.position = target.position.x * factor.x;

            Vector3 p = transform.localPosition;

            p.y = target.position.y * factor.y;

            transform.localPosition = p;
        }
	}
}
