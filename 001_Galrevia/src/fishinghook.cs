/*
 * Attaches the first of five named fish that touches this hook to the hook and reports the catch
 * to a GameManager_P279. On a 2D collision the hook compares the other object's name with Fish1 to
 * Fish5. A match stops that fish's TweenPosition, parents it to the hook in a fixed local pose,
 * turns the matching manager label the opposite way, clears manager.input and sets hooked. Every
 * branch requires hooked to be false and sets it true, and nothing in this class clears it after
 * Start.
 */
using UnityEngine;

public class fishinghook : MonoBehaviour
{

    public GameManager_P279 manager;
    /// <summary>
    /// Checked by every branch of OnCollisionEnter2D, so once a fish is attached no later collision
    /// attaches another, even within the same call.
    /// </summary>
    public bool hooked;

    // Start is called before the first frame update
    void Start()
    {
        hooked = false;
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Matching is by exact GameObject name, so an object Unity has renamed with a (Clone)
        // suffix is ignored.
        if (coll.gameObject.name == "Fish1" && hooked == false)
        {


            manager.fish1hooked = true;

            //disable tween
            coll.gameObject.GetComponent<TweenPosition>().enabled = false;

            //set new position
            coll.gameObject.transform.parent = this.gameObject.transform;

            // The fish is reparented before this, so the pose is relative to the hook and the fish
            // then moves with it. The tween is disabled so that it no longer drives the fish's
            // position.
            coll.gameObject.transform.localPosition = new Vector3(10, -263f, 0f);
            coll.gameObject.transform.localRotation = Quaternion.Euler(0, 0, -90);

            // The label turns +90 degrees, the opposite of the fish's -90 degree turn.
            manager.label1.transform.localRotation = Quaternion.Euler(0, 0, 90);
            manager.input = false;
            hooked = true;
        }

        if (coll.gameObject.name == "Fish2" && hooked == false)
        {
           
            manager.fish2hooked = true;

            //disable tween
            coll.gameObject.GetComponent<TweenPosition>().enabled = false;

            //set new position
            coll.gameObject.transform.parent = this.gameObject.transform;

            // Fish2 and Fish4 share this pose: local (-18, -239) with a +90 degree turn, and a -90
            // degree turn on their labels.
            coll.gameObject.transform.localPosition = new Vector3(-18f,-239f, 0f);
            coll.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
            manager.label2.transform.localRotation = Quaternion.Euler(0,0,-90);
            manager.input = false;
            hooked = true;
        }

        if (coll.gameObject.name == "Fish3" && hooked == false)
        {
           
            manager.fish3hooked = true;


            //disable tween
            coll.gameObject.GetComponent<TweenPosition>().enabled = false;

            //set new position
            coll.gameObject.transform.parent = this.gameObject.transform;

            // Fish3 and Fish5 reuse Fish1's pose: local (10, -263), a -90 degree turn and a +90
            // degree label turn.
            coll.gameObject.transform.localPosition = new Vector3(10, -263f, 0f);
            coll.gameObject.transform.localRotation = Quaternion.Euler(0, 0, -90);
            manager.label3.transform.localRotation=Quaternion.Euler(0,0,90);
            
            manager.input = false;
            hooked = true;
        }
        if (coll.gameObject.name == "Fish4" && hooked == false)
        {
          
            manager.fish4hooked = true;


            //disable tween
            coll.gameObject.GetComponent<TweenPosition>().enabled = false;

            //set new position
            coll.gameObject.transform.parent = this.gameObject.transform;

            coll.gameObject.transform.localPosition = new Vector3(-18f,-239f, 0f);
            coll.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
            manager.label4.transform.localRotation = Quaternion.Euler(0, 0, -90);

            manager.input = false;
            hooked = true;
        }
          if (coll.gameObject.name == "Fish5" && hooked == false)
        {
           
            manager.fish5hooked = true;


            //disable tween
            coll.gameObject.GetComponent<TweenPosition>().enabled = false;

            //set new position
            coll.gameObject.transform.parent = this.gameObject.transform;

            coll.gameObject.transform.localPosition = new Vector3(10, -263, 0);
            coll.gameObject.transform.localRotation = Quaternion.Euler(0, 0, -90);

            manager.label5.transform.localRotation = Quaternion.Euler(0, 0, 90);
            manager.input = false;
            hooked = true;
        }



    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
