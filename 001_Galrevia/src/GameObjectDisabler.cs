/*
 * Each frame, tests whether a Width × Height rectangle centred on disableObject's local origin can
 * be seen by m_Camera, then activates or deactivates disableObject to match. The rectangle's four
 * corners go from local space to world space through disableObject's transform, then to viewport
 * space. Each corner is checked against the unit square. The per-corner results and the overall
 * result are kept in public fields, where they can be inspected.
 */
using UnityEngine;
using Galrevia;

public class GameObjectDisabler : MonoBehaviour {

    // All we need is the position of the sprite and the size of the sprite. Cool. 
    // Something to note, since the UI sprites are large than the texture. We should multiple it larger.
    public Camera m_Camera;
    public Vector3 Position;
    public float Width;
    public float Height;

    /// <summary>
    /// Last result of IsVisibleToCamera, rewritten in every Update.
    /// </summary>
    public bool IsVisible;

    public GameObject disableObject;


    /// <summary>
    /// One flag per corner, each set by IsVisibleToCamera when that corner's viewport point lies in
    /// the 0..1 square.
    /// </summary>
    public bool isTopLeft;
    public bool isTopRight;
    public bool isBottonLeft;
    public bool isTBottomRight;


    void Start()
    {
        Debug.Log(m_Camera.rect);
    }

    /// <summary>
    /// The test reads disableObject's transform, and TransformPoint works on inactive objects, so
    /// the object can be switched back on once it returns to view.
    /// </summary>
    void Update()
    {
        IsVisible = IsVisibleToCamera();
        disableObject.SetActive(IsVisible);
    }

    public bool IsVisibleToCamera()
    {
        
        // The box is built around the object's local origin and then passed through TransformPoint
        // of the same transform, so its position, rotation and scale are applied once.
        Vector3 pos = Vector3.zero;
        // Half-extents. For example, Width 200 and Height 100 give corners at (±100, ±50, 0)
        // before transforming.
        float offsetWidth = Width/2;
        float offsetHeight = Height/2;

        Vector3 localTL = new Vector3((pos.x-offsetWidth),(pos.y+offsetHeight),(pos.z));
        Vector3 localTR = new Vector3((pos.x+offsetWidth),(pos.y+offsetHeight),(pos.z));
        Vector3 localBL = new Vector3((pos.x-offsetWidth),(pos.y-offsetHeight),(pos.z));
        Vector3 localBR = new Vector3((pos.x+offsetWidth),(pos.y-offsetHeight),(pos.z));
        Vector3 localC = new Vector3((pos.x+offsetWidth),(pos.y-offsetHeight),(pos.z)); // just to see the text

        Debug.Log("LocalTopLeft : " + localTL);
        Debug.Log("LocalTopRight : " + localTR);
        Debug.Log("LocalBottonLeft : " + localBL);
        Debug.Log("LocalBottomRight : " + localBR);


        var convertTopLeftPoint = disableObject.transform.TransformPoint(localTL);
        var convertTopRightPoint = disableObject.transform.TransformPoint(localTR);
        var convertBottonLeftPoint = disableObject.transform.TransformPoint(localBL);
        var convertBottomRightPoint = disableObject.transform.TransformPoint(localBR);

        Debug.Log("ConvertTopLeft : " + convertTopLeftPoint);
        Debug.Log("ConvertTopRight : " + convertTopRightPoint);
        Debug.Log("ConvertBottonLeft : " + convertBottonLeftPoint);
        Debug.Log("ConvertBottomRight : " + convertBottomRightPoint);

        // Viewport space runs from (0,0) at the bottom-left to (1,1) at the top-right, and z is
        // the distance in front of the camera. The z value is not checked here.
        var viewportTopLeftPoint = m_Camera.WorldToViewportPoint(convertTopLeftPoint);
        var viewportTopRightPoint = m_Camera.WorldToViewportPoint(convertTopRightPoint);
        var viewportBottonLeftPoint = m_Camera.WorldToViewportPoint(convertBottonLeftPoint);
        var viewportBottomRightPoint = m_Camera.WorldToViewportPoint(convertBottomRightPoint);

        Debug.Log("TopLeft : " + viewportTopLeftPoint);
        Debug.Log("TopRight : " + viewportTopRightPoint);
        Debug.Log("BottonLeft : " + viewportBottonLeftPoint);
        Debug.Log("BottomRight : " + viewportBottomRightPoint);

        // Check each position
        isTopLeft = checkPosition(viewportTopLeftPoint);
        isTopRight = checkPosition(viewportTopRightPoint);
        isBottonLeft = checkPosition(viewportBottonLeftPoint);
        isTBottomRight = checkPosition(viewportBottomRightPoint);



        Vector3 camPos = m_Camera.transform.position;
        bool isWithinBoundary = camPos.x >= viewportTopLeftPoint.x &&
        camPos.y >= viewportBottomRightPoint.y &&
        camPos.x <= viewportBottomRightPoint.x && 
        camPos.y <= viewportTopLeftPoint.y;


        // True when at least one corner lands in view. A rectangle larger than the view, with all
        // four corners outside it, fails this part of the test.
        bool isWithinConvertedPos = checkPosition(viewportTopLeftPoint) ||
        checkPosition(viewportTopRightPoint) ||
        checkPosition(viewportBottonLeftPoint) ||
        checkPosition(viewportBottomRightPoint);


        return (isWithinConvertedPos || isWithinBoundary);

    }


    /// <summary>
    /// The bounds are inclusive. For example, (1.0, 0.5) counts as inside, while (1.01, 0.5) does
    /// not.
    /// </summary>
    public bool checkPosition(Vector3 pos)
    {
        return ( pos.x >= 0.0 && pos.y >= 0.0 && 
        pos.x <= 1.0 && pos.y <= 1.0 );
    }


    /// <summary>
    /// Editor-only outline, drawn in this object's space at disableObject's local position with
    /// zero depth.
    /// </summary>
    private void OnDrawGizmos(){

        if(disableObject == null)
        {
            return;
        }

        Gizmos.color = Color.green;
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireCube(disableObject.transform.localPosition,new Vector3(Width,Height,0));

    }   
    /// <summary>
    /// Multiplies the current gizmo matrix by the TRS matrix, draws a unit cube, and then restores
    /// the matrix so later gizmo draws are not affected.
    /// </summary>
    public static void DrawCube( Vector3 position,  Quaternion rotation,  Vector3 scale  )
    {
        Matrix4x4 cubeTransform = Matrix4x4.TRS( position, rotation, scale );
        Matrix4x4 oldGizmosMatrix = Gizmos.matrix;
        Gizmos.matrix *= cubeTransform;
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
        Gizmos.matrix = oldGizmosMatrix;
    }
}
