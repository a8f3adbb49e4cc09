/*
 * At Start, falls back to its own object when firstChild is unset, logs the main camera's frustum
 * planes, and starts a polling loop through Coroutiner. Each pass builds a box sized by the sprite
 * around firstChild's origin, converts it to world space, and tests it against the main camera's
 * frustum. The sprite turns red when the box is inside the frustum and white when it is not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Galrevia;
using Galrevia.TransformExtensions;

public class RenderTestVisible : MonoBehaviour
{

    public Bounds bounds;
    public Bounds worldBounds;
    public UI2DSprite sprite;
    public GameObject firstChild;

    public Plane[] planes;
    // Start is called before the first frame update
    void Start()
    {
        if(firstChild == null)
        {
             firstChild = this.gameObject;
        }

        planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);

        foreach (Plane item in planes)
        {
            print("Plane: " + item.ToString());
        }

        Coroutiner.StartCoroutine(Check());
    }

    private IEnumerator Check()
    {
        
        Debug.Log("Start check");
        while (true)
        {
            // Unity's overloaded equality makes this true once the component is destroyed, which
            // ends the loop. The coroutine is started through Coroutiner rather than this
            // component.
            if(this == null)
            {
                yield break;
            }

           // Inverse-transforming the object's own position always gives the local origin, so the
           // box is centred at (0,0,0) in local space.
           bounds.center = firstChild.transform.InverseTransformPoint(firstChild.transform.position);
           bounds.size = new Vector3(sprite.width,sprite.height,0);

           worldBounds = firstChild.transform.TransformBounds(bounds);

            // The planes are recalculated from Camera.main on every pass, so the planes field
            // filled in Start does not affect this test.
            if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Camera.main), worldBounds)) {

                sprite.color = Color.red;

            }else{
                sprite.color = Color.white;
            }

            yield return 5;

        }
    }
}
