/*
 * Gives the game manager's submit button a press-and-release look. Pressing hides one nested child
 * and drops another 15 units, while releasing shows and raises them again. Both play the tap sound
 * through the manager's AudioSource, and each press needs a matching release or the offset builds
 * up.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureDoor_CharAnimEvents_AL : MonoBehaviour
{
	public GameManager_P211_AL gameManager;

	public void ButtonSubmit_Pressed()
	{
		this.gameManager.button_Submit.transform.GetChild (0).GetChild (0).GetChild (0).gameObject.SetActive (false);
		// Assigning a Vector2 also sets x and z to 0, so only y is kept, moved relative to where
		// it is now.
		this.gameManager.button_Submit.transform.GetChild (0).GetChild (0).GetChild (2).localPosition = new Vector2 (0f, this.gameManager.button_Submit.transform.GetChild (0).GetChild (0).GetChild (2).localPosition.y - 15f);
		this.gameManager.GetComponent<AudioSource> ().PlayOneShot (this.gameManager.audio_Tap);
	}

	public void ButtonSubmit_Released()
	{
		this.gameManager.button_Submit.transform.GetChild (0).GetChild (0).GetChild (0).gameObject.SetActive (true);
		// Adds back the 15 that the press subtracted.
		this.gameManager.button_Submit.transform.GetChild (0).GetChild (0).GetChild (2).localPosition = new Vector2 (0f, this.gameManager.button_Submit.transform.GetChild (0).GetChild (0).GetChild (2).localPosition.y + 15f);
		this.gameManager.GetComponent<AudioSource> ().PlayOneShot (this.gameManager.audio_Tap);
	}
}
