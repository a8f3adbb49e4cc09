/*
 * Moves this object to the anchor's local position offset by x and y, with z set to 0, at Start or
 * on Execute.
 */
using UnityEngine;

public class AnchorFollower : MonoBehaviour {
    public Transform anchor;
    public float x, y;
    public float webx, weby;

    // Use this for initialization
    void Start () {
        Execute();
    }
	
	public void Execute ()
    {
        this.transform.localPosition = anchor.localPosition;
        this.transform.localPosition = new Vector3(this.transform.localPosition.x + x, this.transform.localPosition.y + y, 0);
    }
}
