using UnityEngine;

public class HighFive_Target : MonoBehaviour
{
    TweenScale tweenScale;

    public GameObject parent;

    public AudioClip audio_Expand;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //on collide make the hand flag true
    void OnTriggerEnter2D(Collider2D other)
    {
        // Matches by object name, so the hand GameObject must be named exactly "Hand".
        if (other.name == "Hand")
        {
            other.GetComponent<HighFive_Hand>().isSlapping = true;
            other.GetComponent<HighFive_Hand>().currTarget = gameObject;
            GetComponent<AudioSource>().PlayOneShot(audio_Expand);

            // Only Person 1 and Person 2 scale up; other targets just set the flag and play the
            // sound.
            if (parent != null && parent.name == "Person 1" || parent != null && parent.name == "Person 2")
            {
                transform.parent.GetComponent<TweenScale>().PlayForward();
            }
        }
    }

    //if hand flag is still on when leaving to another target, turn it off
    void OnTriggerExit2D(Collider2D other)
    {
        // Skips exits while the hand's collider is disabled during release, keeping the hit flag
        // set.
        if (other.name == "Hand" && other.enabled)
        {
            other.GetComponent<HighFive_Hand>().isSlapping = false;
            other.GetComponent<HighFive_Hand>().currTarget = null;

            if (parent != null && parent.name == "Person 1" || parent != null && parent.name == "Person 2")
            {
                transform.parent.GetComponent<TweenScale>().PlayReverse();
            }
        }
    }
}
