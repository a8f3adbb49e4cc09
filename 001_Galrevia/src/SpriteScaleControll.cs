/*
 * Eases trgt's x and y local scale each frame toward (scaleXRatio, scaleYRatio) while dos is true,
 * and back to the scale read in Start while it is false; z is kept as it is.
 */
using UnityEngine;

public class SpriteScaleControll : MonoBehaviour {
    public bool dos = false;
    public float speed;
    public Transform trgt;

    public float scaleXRatio;
    public float scaleYRatio;
    private float scaleX;
    private float scaleY;

    private float OrgX;
    private float OrgY;

    /// <summary>
    /// The getter is internal, so code outside this assembly can only set the switch.
    /// </summary>
    public bool SpriteScaleSwithc {
        internal get {
            return this.dos;
        }
        set {
            dos = value;
        } 
    }


    void Start () {

        OrgX = trgt.transform.localScale.x;
        OrgY = trgt.transform.localScale.y;
        scaleX = OrgX;
        scaleY = OrgY;
	}
	

	void Update () {
		if(dos)
        {
            // scaleX and scaleY start at the scale read in Start. At speed 5 and
            // a 0.02 s frame, each frame closes 10% of the gap.
            scaleX = Mathf.Lerp(scaleX, scaleXRatio, speed * Time.deltaTime);
            scaleY = Mathf.Lerp(scaleY, scaleYRatio, speed * Time.deltaTime);
        }
        else
        {
            // If speed * Time.deltaTime reaches 1, Lerp clamps t and the scale jumps straight to
            // its target in either branch.
            scaleX = Mathf.Lerp(scaleX, OrgX, speed * Time.deltaTime);
            scaleY = Mathf.Lerp(scaleY, OrgY, speed * Time.deltaTime);
        }

        trgt.transform.localScale = new Vector3(scaleX, scaleY, trgt.transform.localScale.z);
    }
}
