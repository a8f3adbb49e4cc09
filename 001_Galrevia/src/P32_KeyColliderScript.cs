using UnityEngine;

public class P32_KeyColliderScript : MonoBehaviour
{
    public AudioClip triggeredAudio;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D in_collider2D)
    {
        // Only reacts when the other collider's object carries the same tag as this object; the
        // branch is empty, so nothing happens yet.
        if (in_collider2D.gameObject.tag == this.gameObject.tag)
        {   }
    }
}
