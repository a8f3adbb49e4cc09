using UnityEngine;

/// <summary>
/// Animation events of the Counting Stars prototype's mathling: it puts the jar down and picks it
/// up again.
/// </summary>
public class CountingStars_MainCharAnim_Proto : MonoBehaviour
{
    public GameManager_P275_Proto gameManager;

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
