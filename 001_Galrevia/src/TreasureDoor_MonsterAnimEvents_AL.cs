/*
 * Plays the thump sound and switches the main character's first child Animator to
 * Character_Failed.
 */
using UnityEngine;

public class TreasureDoor_MonsterAnimEvents_AL : MonoBehaviour
{
	public GameManager_P211_AL gameManager;

	public void Char_Failed()
	{
		GetComponent<AudioSource>().PlayOneShot (gameManager.audio_Thump);
		gameManager.mainChar.transform.GetChild (0).GetComponent<Animator> ().Play ("Character_Failed");
	}
}
