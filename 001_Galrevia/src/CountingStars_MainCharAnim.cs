using UnityEngine;

public class CountingStars_MainCharAnim : MonoBehaviour
{
    public GameManager_P275_Proto gameManager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Both jar handlers play the same put sound; only the jar's visibility differs.
    /// </summary>
    public void Anim_JarDown()
    {
        gameManager.jar.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_PutJar);
    }

    public void Anim_JarUp()
    {
        gameManager.jar.SetActive(false);
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_PutJar);
    }
}
