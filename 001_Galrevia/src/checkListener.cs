using UnityEngine;

public class checkListener : MonoBehaviour
{
    public AudioListener audioListener;
    // Start is called before the first frame update
    void Start()
    {
        // With additive scenes, two AudioListeners can be present at once, which Unity warns
        // about.
        AudioListener[] list = FindObjectsOfType<AudioListener>();

        foreach (AudioListener audio in list)
        {
            // Check to see if this is the one we want to listen to
            if (audio == audioListener)
            {
                // Only the referenced listener gives way when another exists; other listeners are
                // left as they are.
                if (list.Length > 1)
                {
                    //Meaning another listener is in the scene.
                    audio.enabled = false;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
