/*
 * Each frame, turns this band object to line up with the ball handler and stretches it with the
 * handler's distance from a fixed point. Pressing Space logs positions.
 */
using UnityEngine;

public class slingshotLine : MonoBehaviour
{
    public GameObject ballhandler;
    public GameObject ball;
    public Camera cam;
    public float num;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log(transform.position.x + "  " + transform.position.y);
            Debug.Log(ballhandler.transform.position.x + " " + ballhandler.transform.position.y);
            Debug.Log(transform.position.x - ballhandler.transform.position.x);
            Debug.Log(transform.position.y - ballhandler.transform.position.y);
        }

        //Line Rotation
        float AngleRad = Mathf.Atan2(ballhandler.transform.position.y - transform.position.y, ballhandler.transform.position.x - transform.position.x);
        float AngleDeg =(180 / Mathf.PI) * AngleRad;
        // Atan2 gives the angle from this object to the handler; subtracting 180 turns the local
        // −x axis toward the handler.
        transform.rotation = Quaternion.Euler(0, 0, AngleDeg - 180);

        //Line scaling by change in distance
        float changex = Mathf.Abs(ballhandler.transform.position.x - 0.00872106f);
        float changey = Mathf.Abs(ballhandler.transform.position.y + 0.6013714f);
        // Distance of the handler from the fixed point (0.00872106, -0.6013714).
        float totalchange = Mathf.Sqrt((changex * changex) + (changey * changey));

        // Length grows linearly with that distance: distance 2 with num 0.5 gives an x scale of
        // 1.1, while y stays 0.1.
        transform.localScale = new Vector3(totalchange * num + 0.1f, 0.1f, 1.0f);
    }
}
