/*
 * Plays the game manager's hello clip through the AudioSource that Start caches, so Start must run
 * first.
 */
using UnityEngine;

public class ChefAnimEvents_P310 : MonoBehaviour {
    public GameManager_P310_AL gameManager;
    AudioSource audioSource;

	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();

    }
	
    public void Audio_Hello()
    {
        audioSource.PlayOneShot(gameManager.audio_Hello);
    }

}
