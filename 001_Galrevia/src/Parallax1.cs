using UnityEngine;

public class Parallax1 : MonoBehaviour
{
    public ComparisonManager manager;
    public float minimumXpos;
    public float maximimXpos;
    public float speed;
    public float boostspeed;
    /// <summary>
    /// Overwritten every frame from manager, so values set in the Inspector do not persist.
    /// </summary>
    public bool boost;
    public bool move;
    void Start()
    {
    }
    void Update()
    {
        if (manager.boost == true)
        {
            boost = true;
        }
        else
            boost = false;

        if(manager.parallaxmove == true)
        {
            move = true;
        }
        else
        {
            move = false;
        }

        // While move is false the object keeps its position.
        if(move == true)
        {
            if(boost == true)
            {
                // Moves left by boostspeed units per frame, not scaled by frame time, and forces z
                // to 0.
                transform.localPosition = new Vector3(transform.localPosition.x - boostspeed, transform.localPosition.y, 0);
                // Wraps to maximimXpos. For example, with min -20, max 20, x -19.5 and step 1, x
                // reaches -20.5 and jumps to 20; the overshoot is dropped.
                if (transform.localPosition.x <= minimumXpos)
                {
                    transform.localPosition = new Vector3(maximimXpos, transform.localPosition.y, 0);
                }
            }

            else
            {
                // Same stepping and wrap as the boost branch, using speed.
                transform.localPosition = new Vector3(transform.localPosition.x - speed, transform.localPosition.y, 0);
                if (transform.localPosition.x <= minimumXpos)
                {
                    transform.localPosition = new Vector3(maximimXpos, transform.localPosition.y, 0);
                }
            }
      
        }
    }
}
