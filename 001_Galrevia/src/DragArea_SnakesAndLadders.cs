/*
 * Lets the player draw a horizontal line from one of several anchor points and judges it. A press
 * on this collider snaps the line start to the nearest drag point and records its 1-based number
 * in the caller's index, dragging stretches the line to the right, and a release at full length
 * fires the success or failure callback depending on whether that number equals mean. The caller
 * passes its own index variable to DragAndDraw, which keeps the chosen point between calls. Once a
 * full-length line is judged, isEnableDraw is cleared and drawing stays off until it is set again.
 */
using System;
using UnityEngine;

public class DragArea_SnakesAndLadders : MonoBehaviour
{
    public Camera cam;
    public BoxCollider2D boxCollider;
    public UI2DSprite line;
    public Transform[] dragPoints;
    public bool isDrawing;
    public Action<Vector2> FinishDrawLineCallback;
    public Action<Vector2> FinishDrawLineFailedCallback;
    public Action TouchCallback;
    public Action ReleaseCallback;
    public bool isEnableDraw;
    public int lineMaxWidth = 790;
    private void TouchInput(ref int index, int mean)
    {
        // Only Began and Ended are handled; in other phases DragAndDraw still stretches the line
        // while isDrawing is set.
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            if (TouchCallback != null)
            {
                TouchCallback();
            }
            Vector2 touchPosition = cam.ScreenToWorldPoint(Input.GetTouch(0).position);
            var raycast = Physics2D.Raycast(touchPosition, Vector2.zero);

            float minDistance = Mathf.Infinity;
            Vector2 snapPoint = Vector2.zero;

            if (raycast.collider == boxCollider)
            {
                for (int i = 0; i < dragPoints.Length; i++)
                {
                    Vector2 position = dragPoints[i].position;
                    float distance = Vector2.Distance(position, touchPosition);
                    // Ties pick the later point because of <=, and index changes only when the
                    // press lands on this collider.
                    if (distance <= minDistance)
                    {
                        index = i + 1;
                        minDistance = distance;
                        snapPoint = position;
                    }
                }
                line.transform.position = snapPoint;
                isDrawing = true;
            }
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            if (ReleaseCallback != null)
            {
                ReleaseCallback();
            }
            isDrawing = false;
            // Equality is reachable only because DrawLine clamps to lineMaxWidth; a shorter line
            // counts as neither success nor failure and is just reset.
            if (line.width == lineMaxWidth)
            {
                if (mean == index)
                {
                    if (FinishDrawLineCallback != null)
                    {
                        FinishDrawLineCallback(line.transform.position);
                    }
                }
                else
                {
                    if (FinishDrawLineFailedCallback != null)
                    {
                        FinishDrawLineFailedCallback(line.transform.position);
                    }
                }
                isEnableDraw = false;
            }
            ResetLine();
        }
    }
    private void MouseInput(ref int index, int mean)
    {
        // Mirrors TouchInput for mouse button 0.
        if (Input.GetMouseButtonDown(0))
        {
            if (TouchCallback != null)
            {
                TouchCallback();
            }

            Vector2 mousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
            var raycast = Physics2D.Raycast(mousePosition, Vector2.zero);

            float minDistance = Mathf.Infinity;
            Vector2 snapPoint = Vector2.zero;

            if (raycast.collider == boxCollider)
            {
                for (int i = 0; i < dragPoints.Length; i++)
                {
                    Vector2 position = dragPoints[i].position;
                    float distance = Vector2.Distance(position, mousePosition);
                    if (distance <= minDistance)
                    {
                        index = i + 1;
                        minDistance = distance;
                        snapPoint = position;
                    }
                }
                line.transform.position = snapPoint;
                isDrawing = true;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (ReleaseCallback != null)
            {
                ReleaseCallback();
            }
            isDrawing = false;
            if (line.width == lineMaxWidth)
            {
                if (mean == index)
                {
                    if (FinishDrawLineCallback != null)
                    {
                        FinishDrawLineCallback(line.transform.position);
                    }
                }
                else
                {
                    if (FinishDrawLineFailedCallback != null)
                    {
                        FinishDrawLineFailedCallback(line.transform.position);
                    }
                }
                isEnableDraw = false;
            }
            ResetLine();
        }
    }
    public void DragAndDraw(ref int index, int mean)
    {
        if (!isEnableDraw)
        {
            return;
        }
        // Any active touch takes precedence over mouse input.
        if (Input.touchCount > 0)
        {
            TouchInput(ref index, mean);
        }
        else
        {
            MouseInput(ref index, mean);
        }
        if (isDrawing)
        {
            DrawLine();
        }
    }
    private void ResetLine()
    {
        line.enabled = false;
        // Width 2 is the idle size, below the default lineMaxWidth, so a reset line does not pass
        // the full-length check.
        line.width = 2;
        line.height = 2;
    }
    private void DrawLine()
    {
        Vector2 mousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
        // Dragging to the left of the start point hides the line instead of drawing it backwards.
        if (mousePosition.x < line.transform.position.x)
        {
            ResetLine();
            return;
        }
        line.enabled = true;
        line.height = 10;
        var parent = line.transform.parent;
        Vector2 localPosition = parent.InverseTransformPoint(mousePosition);

        // Width is measured in the parent's local units, with each x truncated to int: an origin
        // at 100 and a pointer at 950 gives 850, which is clamped to 790.
        var width = (int)localPosition.x - (int)line.transform.localPosition.x;

        if (width >= lineMaxWidth)
        {
            width = lineMaxWidth;
        }
        line.width = Mathf.Abs(width);
    }
}
