/*
 * Plays the charge, fly and explode clips held by the game manager through this object's
 * AudioSource, one clip per method. The source is fetched in Start, so these methods need Start to
 * have run first.
 */
using UnityEngine;

public class RocketLaunch_AnimEvents : MonoBehaviour
{
    public GameManager_P200 gameManager;

    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Audio_Charge()
    {
        audioSource.PlayOneShot(gameManager.audio_Charge);
    }

    public void Audio_Fly()
    {
        audioSource.PlayOneShot(gameManager.audio_Fly);
    }

    public void Audio_Explode()
    {
        audioSource.PlayOneShot(gameManager.audio_Explode);
    }
}
