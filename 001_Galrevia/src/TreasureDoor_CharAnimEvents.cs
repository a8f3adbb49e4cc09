/*
 * Animation events that give the submit button a pressed look. On press, they hide its first
 * nested grandchild and drop the third by 15 units, and on release they reverse both. A tap sound
 * plays each time. Calls must come in press/release pairs, or the offset drifts.
 */
using UnityEngine;

public class TreasureDoor_CharAnimEvents : MonoBehaviour {

	// Reference
	public GameManager_P211_AL gameManager;

	public void ButtonSubmit_Pressed(){

		gameManager.button_Submit.transform.GetChild (0).GetChild(0).GetChild(0).gameObject.SetActive( false );
		gameManager.button_Submit.transform.GetChild (0).GetChild(0).GetChild(2).localPosition = new Vector2( 0, gameManager.button_Submit.transform.GetChild (0).GetChild(0).GetChild(2).localPosition.y - 15 );

		gameManager.GetComponent<AudioSource> ().PlayOneShot( gameManager.audio_Tap );
	}

	public void ButtonSubmit_Released(){

		gameManager.button_Submit.transform.GetChild (0).GetChild(0).GetChild(0).gameObject.SetActive( true );
		gameManager.button_Submit.transform.GetChild (0).GetChild(0).GetChild(2).localPosition = new Vector2( 0, gameManager.button_Submit.transform.GetChild (0).GetChild(0).GetChild(2).localPosition.y + 15 );

		gameManager.GetComponent<AudioSource> ().PlayOneShot( gameManager.audio_Tap );		
	}
}
