/*
 * Removes ball objects, either in pairs on collision or singly when a press is released, and
 * decrements counters on the shared manager. A collision removes both objects when the other
 * object's tag matches this object's OneTag choice, neither object has Ones set, and this object
 * is not a bar. On release, the ball1, ball2 and answerball flags each pick a manager counter,
 * each is blocked by its own stop flag, and Ones picks which counter changes.
 */
using UnityEngine;

public class Collide : MonoBehaviour
{
    public BreakingTensManager manager;
    public CircleCollider2D selfcollider;
    public int x1;
    public int x2;
    public int y;
    public bool answerball;
    public bool ball1;
    public bool ball2;
    public bool bar;

    public bool OneTag;
    public bool Ones;

    private void Start()
    {
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        Debug.Log(gameObject.name);
        // Expects the other object to carry a Collide as well, because its Ones flag is read.
        if (!Ones && !coll.gameObject.GetComponent<Collide>().Ones)
        {
            if (!OneTag)
            {
                if (coll.gameObject.tag == "One" && !bar)
                {
                    coll.gameObject.SetActive(false);
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (coll.gameObject.tag == "Two" && !bar)
                {
                    coll.gameObject.SetActive(false);
                    gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnPress(bool isPressed)
    {
        // Only the release of a press acts. The flags are checked independently, so a ball with
        // several flags set decrements each matching counter whose stop flag is clear.
        if (!isPressed)
        {
            if (ball1 && !manager.StopLinput)
            {
                if (Ones)
                {
                    manager.ball1Onesint--;
                    gameObject.SetActive(false);
                    // The hidden ball gets a new x from x1 up to but not including x2, at height
                    // y, so it can be reused.
                    transform.localPosition = new Vector3(Random.Range(x1, x2), y, 0);
                }
                else
                {
                    manager.ball1int--;
                    gameObject.SetActive(false);
                    transform.localPosition = new Vector3(Random.Range(x1, x2), y, 0);
                }
            }

            if (ball2 && !manager.StopRInput)
            {
                if (Ones)
                {
                    manager.ball2Onesint--;
                    gameObject.SetActive(false);
                    transform.localPosition = new Vector3(Random.Range(x1, x2), y, 0);
                }
                else
                {
                    manager.ball2int--;
                    gameObject.SetActive(false);
                    transform.localPosition = new Vector3(Random.Range(x1, x2), y, 0);
                }
            }

            if (answerball && !manager.Stopstage2input)
            {
                if (Ones)
                {
                    // This Ones case hands off to the manager and does not deactivate or move the
                    // ball here.
                    manager.FinalAnswerMinus1();
                }
                else
                {
                    manager.Answerballint--;
                    gameObject.SetActive(false);
                    transform.localPosition = new Vector3(Random.Range(x1, x2), y, 0);
                }
            }
        }
    }

    private void Update()
    {
    }
}
