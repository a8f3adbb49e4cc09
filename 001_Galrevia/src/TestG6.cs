/*
 * Cuts a textured NGUI piece in two along a straight stroke. Start fills a hidden pool with clones
 * of obj and moves one into obj_Parent as the starting piece. TestSelectorScript then calls Slice
 * with each stroke's entry and exit points. Slice classifies the stroke, takes a pool clone,
 * splits the piece's UV rectangle between the two, and resizes and moves both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class TestG6 : MonoBehaviour
{

    /// <summary>
    /// Allowed drift off a straight stroke, in the units of the slice points; Start turns 0 or
    /// negative values into 15.
    /// </summary>
    public float leeway = 0;
    public Transform obj;
    public Transform obj_Parent;
    /// <summary>
    /// Spare clones of obj, kept inactive so they stay hidden.
    /// </summary>
    public Transform obj_Pool;
    public Transform selector;
    /// <summary>
    /// Set on every Slice call; None leaves everything unchanged.
    /// </summary>
    SliceDir currSliceDir;

    enum SliceDir
    {
        Horizontal,
        Vertical,
        None

    }

    void Start()
    {


        if (leeway <= 0)
        {
            leeway = 15;
        }

        selector.GetComponent<TestSelectorScript>().manager = this;

        while (obj_Pool.childCount < 100)
        {
            NGUITools.AddChild(obj_Pool.gameObject, obj.gameObject);
        }
        obj_Pool.gameObject.SetActive(false);
        // Taking the first clone out of the inactive pool gives the starting piece and leaves 99
        // spares.
        obj_Pool.GetChild(0).parent = obj_Parent;
    }


    void Update()
    {

    }

    public void Slice(Transform currChild, Vector3 currChildStartSlice, Vector3 currChildEndSlice)
    {
        UIWidget currChildWidget = currChild.GetComponent<UIWidget>();

        // Horizontal needs an x span of at least the piece's width, with end y within leeway of
        // start y. For example, with width 200, leeway 15, start (-110, 5) and end (105, 12), the
        // span is 215 >= 200 and 5 lies between -3 and 27. This test runs first, so it wins if
        // both match.
        if (Mathf.Abs(currChildStartSlice.x - currChildEndSlice.x) >= currChildWidget.width
            && currChildStartSlice.y < currChildEndSlice.y + leeway && currChildStartSlice.y > currChildEndSlice.y - leeway)
        {
            Debug.Log("Horizontal slice: " + currChildWidget.height);
            currSliceDir = SliceDir.Horizontal;
        }
        else if (Mathf.Abs(currChildStartSlice.y - currChildEndSlice.y) >= currChildWidget.height
                   && currChildStartSlice.x < currChildEndSlice.x + leeway && currChildStartSlice.x > currChildEndSlice.x - leeway)
        {
            Debug.Log("Vertical slice: " + currChildWidget.width);
            currSliceDir = SliceDir.Vertical;
        }
        else
        {
            Debug.Log("Not Horizontal or Vertical: " + currChildStartSlice.x + ", " + currChildEndSlice.x + ", " + currChildWidget.width);
            currSliceDir = SliceDir.None;
        }

        if (currSliceDir != SliceDir.None)
        {
            // With an empty pool a new clone is added to the pool, so the next line can read the
            // pool's first child.
            if (obj_Pool.childCount <= 0)
            {
                NGUITools.AddChild(obj_Pool.gameObject, obj.gameObject);
            }

            UIWidget bottomChild = obj_Pool.GetChild(0).GetComponent<UIWidget>();
            UITexture bottomChildUITexture = obj_Pool.GetChild(0).GetComponent<UITexture>();
            UITexture currChildUITexture = currChild.GetComponent<UITexture>();

            // Stroke midpoint relative to the piece's centre; its y drives horizontal cuts and its
            // x drives vertical ones.
            Vector3 relative = (currChildStartSlice + currChildEndSlice) / 2 - currChild.localPosition;

            Debug.Log("Relative: " + relative);

            bottomChild.transform.parent = obj_Parent;

            if (currSliceDir == SliceDir.Horizontal)
            {

                // UV share below the cut: the piece's UV height times the fraction of its height
                // under the midpoint. UV height 1, height 200 and relative.y -50 give (-50 + 100)
                // / 200 = 0.25, leaving 0.75; height / 2 is integer division.
                float slicePercentage = currChildUITexture.uvRect.height * (relative.y + currChildWidget.height / 2) / currChildWidget.height;
                float remainingHeight = currChildUITexture.uvRect.height - slicePercentage;

                Debug.Log("New Height: " + slicePercentage);

                //if at the bottom
                if (currChildUITexture.uvRect.y == 0)
                {
                    // The new piece takes the lower band and the current piece takes the band
                    // above it.
                    bottomChildUITexture.uvRect = new Rect(0, 0, currChildUITexture.uvRect.width, slicePercentage);
                    currChildUITexture.uvRect = new Rect(0, slicePercentage, currChildUITexture.uvRect.width, remainingHeight);
                }
                else//at the top
                {
                    // Otherwise the current piece is pinned to the UV top and the new piece sits
                    // just beneath it.
                    currChildUITexture.uvRect = new Rect(0, 1 - remainingHeight, currChildUITexture.uvRect.width, remainingHeight);
                    bottomChildUITexture.uvRect = new Rect(0, 1 - currChildUITexture.uvRect.height - slicePercentage, currChildUITexture.uvRect.width, slicePercentage);

                }

                // Pixel size is texture height times UV share, truncated; a 200-pixel texture
                // split 0.25/0.75 gives 50 and 150.
                currChildWidget.height = (int)(currChildUITexture.mainTexture.height * currChildUITexture.uvRect.height);
                bottomChild.height = (int)(bottomChildUITexture.mainTexture.height * bottomChildUITexture.uvRect.height);
                // Continuing the example with the piece at y 0, the cut is at -50, so the new
                // piece is centred at -75 below it and the current piece at 25 above it.
                bottomChild.transform.localPosition = new Vector2(currChild.localPosition.x, currChild.localPosition.y + relative.y - bottomChild.height / 2);
                currChild.localPosition = new Vector2(currChild.localPosition.x, currChild.localPosition.y + relative.y + currChildWidget.height / 2);
            }
            else//Vertical
            {
                float slicePercentage = currChildUITexture.uvRect.width * (relative.x + currChildWidget.width / 2) / currChildWidget.width;
                float remainingWidth = currChildUITexture.uvRect.width - slicePercentage;

                Debug.Log("New Width: " + slicePercentage);

                if (currChildUITexture.uvRect.x == 0)
                {
                    bottomChildUITexture.uvRect = new Rect(0, 0, slicePercentage, currChildUITexture.uvRect.height);
                    currChildUITexture.uvRect = new Rect(slicePercentage, 0, remainingWidth, currChildUITexture.uvRect.height);
                }
                else
                {
                    currChildUITexture.uvRect = new Rect(1 - remainingWidth, 0, remainingWidth, currChildUITexture.uvRect.height);
                    bottomChildUITexture.uvRect = new Rect(1 - currChildUITexture.uvRect.width - slicePercentage, 0, slicePercentage, currChildUITexture.uvRect.height);

                }

                currChildWidget.width = (int)(currChildUITexture.mainTexture.width * currChildUITexture.uvRect.width);
                bottomChild.width = (int)(bottomChildUITexture.mainTexture.width * bottomChildUITexture.uvRect.width);
                // The new piece is centred half its width right of the cut, and the current piece
                // half its width left of it.
                bottomChild.transform.localPosition = new Vector2(currChild.localPosition.x + relative.x + bottomChild.width / 2, currChild.localPosition.y);
                currChild.localPosition = new Vector2(currChild.localPosition.x + relative.x - currChildWidget.width / 2, currChild.localPosition.y);
            }


            // The current piece's collider takes its new widget size, so later strokes test
            // against its new bounds.
            currChildWidget.GetComponent<BoxCollider2D>().size = new Vector2(currChildWidget.width, currChildWidget.height);

            Vector3 currChildStartLocalPosition = currChild.localPosition;

            // The new piece copies the current piece's flip setting.
            bottomChildUITexture.flip = currChildUITexture.flip;
            if (currChild.localPosition.y > currChildStartLocalPosition.y)
            {
                if (currChildUITexture.flip == UIBasicSprite.Flip.Horizontally)
                    currChildUITexture.flip = UIBasicSprite.Flip.Both;
                else
                    currChildUITexture.flip = UIBasicSprite.Flip.Vertically;
            }
            if (currChild.localPosition.x > currChildStartLocalPosition.x)
            {
                if (currChildUITexture.flip == UIBasicSprite.Flip.Vertically)
                    currChildUITexture.flip = UIBasicSprite.Flip.Both;
                else
                    currChildUITexture.flip = UIBasicSprite.Flip.Horizontally;
            }

        }
    }






}
