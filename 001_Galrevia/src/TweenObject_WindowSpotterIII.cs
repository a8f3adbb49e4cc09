/*
 * Walks a sprite through a chain of position tweens: to the front of a building, into and out of
 * it, into a police car, or away. Each step resets the shared tween, snaps the transform to the
 * point where the previous step ends, and plays to the next point, so calling a step out of
 * sequence makes the sprite jump. FaceLeft and FaceRight flip facing through scale, GoOutFromScene
 * hides the sprite, and ResetPosition shows it again.
 */
using UnityEngine;

public class TweenObject_WindowSpotterIII : MonoBehaviour 
{
	public TweenPosition tweenPos;
    public GameObject spriteObj;

    public Vector3 startPos, endPos;
	public float duration;

    public Vector3 enterBuildingPos;
    public float enterDuration;

    public Vector3 exitBuildingPos;
    public float exitDuration;

    public Vector3 enterPoliceCarPos;
    public float goInPoliceCarDuration;

    public Vector3 goOutPos;
    public float goOutDuration;

    public void FaceLeft()
    {
        // A negative x scale mirrors the tweened object and its children horizontally.
        tweenPos.transform.localScale = new Vector3(-1, 1, 1);
    }

    public void FaceRight()
    {
        tweenPos.transform.localScale = new Vector3(1, 1, 1);
    }

    public void ResetPosition()
    {
        // Resetting before changing from and to restarts the tween at zero progress instead of
        // from where it last stopped.
        tweenPos.ResetToBeginning();

        tweenPos.transform.localPosition = startPos;
        tweenPos.from = startPos;
        tweenPos.to = endPos;

        tweenPos.duration = duration;

        if (spriteObj != null)
        {
            spriteObj.SetActive(true);
        }
    }
    public void GoInFrontBuilding()
    {
        ResetPosition();
        tweenPos.PlayForward();
    }

    public void GoOut()
    {
        // GoOut starts from endPos, so it follows GoInFrontBuilding, not ExitBuilding.
        tweenPos.ResetToBeginning();

        tweenPos.transform.localPosition = endPos;
        tweenPos.from = endPos;
        tweenPos.to = goOutPos;

        tweenPos.duration = goOutDuration;

        tweenPos.PlayForward();
    }

    public void EnterBuilding()
    {
        tweenPos.ResetToBeginning();

        tweenPos.transform.localPosition = endPos;
        tweenPos.from = endPos;
        tweenPos.to = enterBuildingPos;

        tweenPos.duration = enterDuration;

        tweenPos.PlayForward();
    }

    public void ExitBuilding()
    {
        tweenPos.ResetToBeginning();

        tweenPos.transform.localPosition = enterBuildingPos;
        tweenPos.from = enterBuildingPos;
        tweenPos.to = exitBuildingPos;

        tweenPos.duration = exitDuration;

        tweenPos.PlayForward();
    }

    public void GoIntoPoliceCar()
    {
        tweenPos.ResetToBeginning();

        // Starts at exitBuildingPos, where ExitBuilding ends.
        tweenPos.transform.localPosition = exitBuildingPos;
        tweenPos.from = exitBuildingPos;
        tweenPos.to = enterPoliceCarPos;

        tweenPos.duration = goInPoliceCarDuration;

        tweenPos.PlayForward();
    }

    public void GoOutFromScene()
    {
        if (spriteObj != null)
        {
            spriteObj.SetActive(false);
        }
    }
}
