/*
 * Each frame, gives the sprite a flat box of Width × Height centred on its world position. The
 * sprite turns red when that box intersects the box of otherSpriteDisabler, and white otherwise.
 * NGUI's computed widget bounds are also stored for inspection. IsVisibleToCamera is a separate
 * test that maps the sprite's corners and centre into viewport space.
 */
using UnityEngine;
using Galrevia;

public class SpriteDisabler : MonoBehaviour
{
    public Camera m_Camera;

    // All we need is the position of the sprite and the size of the sprite. Cool. 
    // Something to note, since the UI sprites are large than the texture. We should multiple it larger.
    public UI2DSprite sprite;

    public int Width;
    public int Height;

    public bool isTopLeft;
    public bool isTopRight;
    public bool isBottonLeft;
    public bool isTBottomRight;

    /// <summary>
    /// Centre and size of the NGUI absolute bounds of the widgets under sprite's transform,
    /// rewritten every frame.
    /// </summary>
    public Vector3 boundCenter;
    public float boundWidth;
    public float boundHeight;

    public SpriteDisabler otherSpriteDisabler;

    public Bounds bounds;



    void Start()
    {
        Debug.Log(m_Camera.rect);
        bounds = new Bounds();
    }

    void Update()
    {
        boundCenter = NGUIMath.CalculateAbsoluteWidgetBounds(sprite.gameObject.transform).center;
        boundWidth = NGUIMath.CalculateAbsoluteWidgetBounds(sprite.gameObject.transform).size.x;
        boundHeight = NGUIMath.CalculateAbsoluteWidgetBounds(sprite.gameObject.transform).size.y;

        // The centre is the sprite's world position.
        bounds.center = sprite.transform.position;
        // The box has zero depth, so two boxes can only intersect when their centres share the
        // same z. For example, boxes of 100 × 100 at x = 0 and x = 80 overlap, since -50..50 meets
        // 30..130. If the second box sits at z = 1, they do not overlap.
        bounds.size = new Vector3(Width,Height,0);

        if(IsOverlap())
        {
            sprite.color = Color.red;
        }else{
            sprite.color = Color.white;
        }

    }

    /// <summary>
    /// Needs otherSpriteDisabler assigned. Its bounds are as last written by its own Update, which
    /// may be from this frame or the previous one, depending on script order.
    /// </summary>
    public bool IsOverlap()
    {
        return bounds.Intersects(otherSpriteDisabler.bounds);
    }

    /// <summary>
    /// The corners are built around sprite's local position using half its localSize, then mapped
    /// through this object's transform and m_Camera. The method returns true when any of the four
    /// corners or the centre is in view and in front of the camera.
    /// </summary>
    public bool IsVisibleToCamera(UI2DSprite sprite)
    {
        Vector3 pos = sprite.transform.localPosition;
        float offsetWidth = sprite.localSize.x/2;
        float offsetHeight = sprite.localSize.y/2;

        Vector3 localC = new Vector3((pos.x),pos.y,(pos.z));
        Vector3 localTL = new Vector3((pos.x-offsetWidth),(pos.y+offsetHeight),(pos.z));
        Vector3 localTR = new Vector3((pos.x+offsetWidth),(pos.y+offsetHeight),(pos.z));
        Vector3 localBL = new Vector3((pos.x-offsetWidth),(pos.y-offsetHeight),(pos.z));
        Vector3 localBR = new Vector3((pos.x+offsetWidth),(pos.y-offsetHeight),(pos.z));


        var convertTopLeftPoint = this.transform.TransformPoint(localTL);
        var convertTopRightPoint = this.transform.TransformPoint(localTR);
        var convertBottonLeftPoint = this.transform.TransformPoint(localBL);
        var convertBottomRightPoint = this.transform.TransformPoint(localBR);
        var convertC = this.transform.TransformPoint(localC);

        var viewportTopLeftPoint = m_Camera.WorldToViewportPoint(convertTopLeftPoint);
        var viewportTopRightPoint = m_Camera.WorldToViewportPoint(convertTopRightPoint);
        var viewportBottonLeftPoint = m_Camera.WorldToViewportPoint(convertBottonLeftPoint);
        var viewportBottomRightPoint = m_Camera.WorldToViewportPoint(convertBottomRightPoint);
        var viewportCenterPoint = m_Camera.WorldToViewportPoint(convertC);

        // The edges come only from the top-left and bottom-right corners.
        float top = viewportTopLeftPoint.y;
        float bottom = viewportBottomRightPoint.y;
        float left = viewportTopLeftPoint.x;
        float right = viewportBottomRightPoint.x;

        // Check each position
        isTopLeft = checkPosition(viewportTopLeftPoint);
        isTopRight = checkPosition(viewportTopRightPoint);
        isBottonLeft = checkPosition(viewportBottonLeftPoint);
        isTBottomRight = checkPosition(viewportBottomRightPoint);



        Vector3 camPos = m_Camera.transform.position;

        bool isWithinBoundary = checkPositionWithinBorder(camPos, top, bottom, left, right);

        return (checkPosition(viewportTopLeftPoint) ||
        checkPosition(viewportTopRightPoint) ||
        checkPosition(viewportBottonLeftPoint) ||
        checkPosition(viewportBottomRightPoint) ||
        checkPosition(viewportCenterPoint));
    }

    public bool checkPosition(Vector3 pos)
    {

        // Unlike the x and y checks, this also requires z ≥ 0, which rejects points behind the
        // camera. For example, (0.5, 0.5, -3) gives false.
        if (pos.x >= 0.0 && pos.y >= 0.0 && pos.x <= 1.0 && pos.y <= 1.0 && pos.z >= 0.0)
        {
            return true;
        }

        return false;
    }

    public bool checkPositionWithinBorder(Vector3 pos, float top, float bottom, float left, float right)
    {
        // The edges are inclusive. For example, with left 0.2, right 0.8, bottom 0.1 and top 0.9,
        // the point (0.5, 0.5) is inside and (0.9, 0.5) is not.
        return (pos.x >= left && pos.y >= bottom && pos.x <= right && pos.y <= top);
    }

    /// <summary>
    /// Editor outline of Width × Height, drawn in this object's space at sprite's local position.
    /// </summary>
    private void OnDrawGizmos(){

        Gizmos.color = Color.green;
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireCube(sprite.transform.localPosition,new Vector3(Width,Height,0));
    }
}
