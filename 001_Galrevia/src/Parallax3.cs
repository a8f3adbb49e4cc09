/*
 * Scrolls an object left along its local x axis while the manager's parallaxmove flag is set. It
 * moves faster while the manager's boost flag is set, and wraps back to maximimXpos when it passes
 * minimumXpos.
 */
using UnityEngine;

public class Parallax3 : MonoBehaviour {

	public ComparisonManager3 manager;

	public float minimumXpos;
	public float maximimXpos;
	public float speed;
	public float boostspeed;

	public bool boost;

	public bool move;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The manager's flags are copied every frame, so the public boost and move fields cannot
		// be set from outside.
		if (manager.boost) {
			boost = true;
		} else {
			boost = false;
		}

		if (manager.parallaxmove) {
			move = true;
		} else {
			move = false;
		}

		if (move) {
			if (boost) {
				// The step is applied per frame without time scaling, and z is forced to 0.
				this.transform.localPosition = new Vector3 (this.transform.localPosition.x - boostspeed, this.transform.localPosition.y, 
					0);
				if (this.transform.localPosition.x <= minimumXpos) {
					// The overshoot is discarded. For example, with x = -9.95, speed 0.1 and
					// minimumXpos -10, x becomes -10.05, which then jumps straight to maximimXpos.
					this.transform.localPosition = new Vector3 (maximimXpos, this.transform.localPosition.y, 0);
				}
			} else {
				this.transform.localPosition = new Vector3 (this.transform.localPosition.x - speed, this.transform.localPosition.y, 
					0);
				if (this.transform.localPosition.x <= minimumXpos) {
					this.transform.localPosition = new Vector3 (maximimXpos, this.transform.localPosition.y, 0);
				}
			}
		}
	}
}
