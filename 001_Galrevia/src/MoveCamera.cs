/*
 * Each frame, moves this object along move, scaled by speed and the frame time. The public methods
 * set move to a unit direction or to zero. For example, moveRight with speed 0.1 moves 0.1 units
 * per second.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{


    public Vector3 move;
    public float speed = 0.1f;

    void Start()
    {

    }

    void Update()
    {
        transform.position += move * speed * Time.deltaTime;
    }

    public void moveLeft()
    {
        move = Vector3.left;
    }

    public void moveRight()
    {
        move = Vector3.right;
    }

    public void moveUp()
    {
        move = Vector3.up;
    }

    public void moveDown()
    {
        move = Vector3.down;
    }

    public void stop()
    {
        move = Vector3.zero;
    }

}
