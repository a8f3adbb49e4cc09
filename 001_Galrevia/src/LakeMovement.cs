using UnityEngine;

public class LakeMovement : MonoBehaviour
{
    public float speed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Moves by speed world units per frame, so scroll rate depends on frame rate; z is forced
        // to 0.
        this.transform.position = new Vector3(this.transform.position.x + speed, this.transform.position.y, 0);
        // Once x reaches 1 it jumps back to -1, giving a loop two units wide.
        if (this.transform.position.x >= 1f)
        {
            this.transform.position = new Vector3(-1f, this.transform.position.y, 0);
        }
    }
}
