using UnityEngine;

public class P17_StarRotationScript : MonoBehaviour
{
    public float Speed = 1f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per second about Z; with 90, one full turn takes 4 seconds.
        gameObject.transform.Rotate(new Vector3(0, 0, 1 * Speed * Time.deltaTime));
    }
}
