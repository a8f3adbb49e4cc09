/*
 * Scrolls this object left each frame while moveL is set, and jumps it back to maximimXpos once it
 * reaches minimumXpos, so the layer loops.
 */
using UnityEngine;

public class parallax : MonoBehaviour
{
    public float minimumXpos;
    public float maximimXpos;
    public float speed;
    public float boostspeed;
    public bool boost;
    public bool moveL;
    public bool moveR;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (moveL == true)
        {
            if (this.boost==true)
        {
             // While boost is set, boostspeed is used in place of speed. Both are distances per
             // frame, and z is reset to 0.
             this.transform.localPosition = new Vector3(this.transform.localPosition.x - boostspeed, this.transform.localPosition.y, 0);
            // With x 5, speed 2, minimumXpos 0 and maximimXpos 100, x goes 3, 1, -1 and then 100.
            // The overshoot below the minimum is dropped.
            if (this.transform.localPosition.x <= minimumXpos)
            {
                this.transform.localPosition = new Vector3(maximimXpos, this.transform.localPosition.y, 0f);
            }

        }
        else
        {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x - speed, this.transform.localPosition.y, 0);
            if (this.transform.localPosition.x <= minimumXpos)
            {
                this.transform.localPosition = new Vector3(maximimXpos, this.transform.localPosition.y, 0f);
            }
        }
           
  }




    }





}
