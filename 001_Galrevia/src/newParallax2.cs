/*
 * Each frame, copies the manager's boost and parallaxmove flags into the public fields, then
 * slides the object left in local space and wraps it back to maximimXpos. Because the flags are
 * overwritten every frame, editing boost or move in the Inspector has no lasting effect.
 */
using UnityEngine;

public class newParallax2 : MonoBehaviour {

    public GameManager_P229_AL manager;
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
	void Update () {
		
        if (manager.boost)
        {
            boost = true;
        }
        else
        {
            boost = false;
        }

        if (manager.parallaxmove)
        {
            move = true;
        }
        else
        {
            move = false;
        }

        if (move)
        {
            if (boost)
            {
                // The step is in units per frame, with no time scaling, and z is forced to 0.
                transform.localPosition = new Vector3(transform.localPosition.x - boostspeed, transform.localPosition.y, 0);

                // Overshoot is dropped: with minimumXpos -10, speed 0.1 and x -9.95, x becomes
                // -10.05 and jumps straight to maximimXpos.
                if (transform.localPosition.x <= minimumXpos)
                {
                    transform.localPosition = new Vector3(maximimXpos, transform.localPosition.y, 0);
                }
            }
            else
            {
                transform.localPosition = new Vector3(transform.localPosition.x - speed, transform.localPosition.y, 0);

                if (transform.localPosition.x <= minimumXpos)
                {
                    transform.localPosition = new Vector3(maximimXpos, transform.localPosition.y, 0);
                }
            }
        }
	}

}
