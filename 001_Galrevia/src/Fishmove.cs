/*
 * Moves the object back and forth along x, alternating two legs. Each leg waits for its delay,
 * jumps to one edge at a random height in miny..maxy, tweens to the opposite edge at that height,
 * and turns to face the way it moves.
 */
using UnityEngine;

public class Fishmove : MonoBehaviour
{
    public float maxy;
    public float miny;
    public float x;
    public float time1;
    public float time2;

    public float tweentime1;
    public float tweentime2;
    public float timer;

    /// <summary>
    /// Exactly one flag is true at a time, and Start picks the -x to x leg to run first.
    /// </summary>
    bool move1;
    bool move2;

    void Start()
    {
        move1 = true;
        move2 = false;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if(timer >= time1 && move1 == true)
        {
            transform.localPosition = new Vector3(-x,Random.Range(miny,maxy),0);
            TweenPosition.Begin(transform.gameObject, tweentime1, new Vector3(x, transform.localPosition.y,0));
            // Zeroing the timer starts the wait for the other leg from this jump, so that wait
            // runs alongside the tween.
            timer = 0;
            move1 = false;
            move2 = true;
            transform.localRotation = Quaternion.Euler(0, 180, 0);

        }

        // With time2 at zero or below, this leg also runs in the same frame, right after the first
        // leg.
        if (timer >= time2 && move2 == true)
        {
            transform.localPosition = new Vector3(x, Random.Range(miny, maxy), 0);
            TweenPosition.Begin(transform.gameObject, tweentime2, new Vector3(-x, transform.localPosition.y, 0));
            timer = 0;
            move1 = true;
            move2 = false;
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }

    }
}
