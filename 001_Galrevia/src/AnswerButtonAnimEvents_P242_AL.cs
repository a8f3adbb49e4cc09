/*
 * Animation event hooks that play the P242 manager's rattle and panel-removal clips as one-shots
 * on this object's AudioSource.
 */
using UnityEngine;

public class AnswerButtonAnimEvents_P242_AL : MonoBehaviour {

    public GameManager_P242_AL gameManager;

    AudioSource audioSource;

    void Start()
    {
			audioSource = GetComponent<AudioSource>();
    }

		public void Audio_Rattle()
		{
			audioSource.PlayOneShot(gameManager.audio_Rattle);
		}


    public void Audio_RemovePanel()
    {
        audioSource.PlayOneShot(gameManager.audio_RemovePanel);
    }
}
