/*
 * Switches a panel between its original and zoomed-out scales with a tween. SetCurrentZoom records
 * the current scale, and ZoomIn and ZoomOut return early when that record already matches their
 * target. They do not update the record themselves, so SetCurrentZoom has to run for the check to
 * see the latest zoom.
 */
using System.Linq;
using UnityEngine;

public class ZoomPanel_ChooChooDelivery : MonoBehaviour
{
    public Vector3 OriginalScale;
    public Vector3 ZoomOutScale;
    public float zoomDuration;

    [SerializeField]
    private TweenScale tweenScale;

    public Vector3 currentZoom;

    public void SetCurrentZoom()
    {
        currentZoom = transform.localScale;
    }

    public void ZoomIn()
    {
        if(currentZoom == OriginalScale)
        {
            return;
        }
        tweenScale.ResetToBeginning();
        // The scale is snapped to the start first, so the tween always runs its full range even if
        // it is interrupted partway through a zoom.
        transform.localScale = ZoomOutScale;

        tweenScale.from = ZoomOutScale;
        tweenScale.to = OriginalScale;
        tweenScale.duration = zoomDuration;
        tweenScale.PlayForward();
    }

    public void ZoomOut()
    {
        if (currentZoom == ZoomOutScale)
        {
            return;
        }
        tweenScale.ResetToBeginning();
        transform.localScale = OriginalScale;

        tweenScale.from = OriginalScale;
        tweenScale.to = ZoomOutScale;
        tweenScale.duration = zoomDuration;
        tweenScale.PlayForward();
    }
}
