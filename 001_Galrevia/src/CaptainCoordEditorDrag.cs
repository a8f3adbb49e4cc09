/*
 * Turns press and release events into callbacks for a draggable coordinate marker. A press fires
 * DragCallback and starts CheckNearByCallback on every Update. A release stops that and schedules
 * SetNearByCallback for the next Update only. Coordinate exposes a serialized Vector2 that the
 * callbacks can read or set.
 */
using System;
using UnityEngine;

public class CaptainCoordEditorDrag : MonoBehaviour
{
    public Action<CaptainCoordEditorDrag> DragCallback;
    public Action<CaptainCoordEditorDrag> CheckNearByCallback;
    public Action<CaptainCoordEditorDrag> SetNearByCallback;

    private bool isCheckingNearBy = false;
    private bool isSetToNearBy = false;

    [SerializeField]
    private Vector2 mCoordinate;

    public Vector2 Coordinate { get => mCoordinate; set => mCoordinate = value; }

    void OnPress(bool isPressed)
    {
        if (isPressed == true)
        {
            isCheckingNearBy = true;
            if(DragCallback != null)
                DragCallback(this);
        }
        else
        {
            isCheckingNearBy = false;
            isSetToNearBy = true;
        }
    }

    void Update()
    {
        if(isCheckingNearBy == true && CheckNearByCallback != null)
            CheckNearByCallback(this);
        if(isSetToNearBy == true)
        {
            if(SetNearByCallback != null)
                SetNearByCallback(this);
            // Clearing the flag here makes the snap callback run once per release.
            isSetToNearBy = false;
        }
    }
}
