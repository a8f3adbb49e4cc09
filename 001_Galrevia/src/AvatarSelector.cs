/*
 * Sets this object's UISprite to the avatar ID saved under AvatarID, or to a fixed default sprite
 * when none is stored.
 */
using UnityEngine;

public class AvatarSelector : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		string playerAvatarString = PlayerPrefs.GetString ("AvatarID");
		
		if (playerAvatarString != string.Empty) {
			
			// A stored ID of 5 yields imgAvatar5@sprite.
			gameObject.GetComponent<UISprite>().spriteName = "imgAvatar" + playerAvatarString + "@sprite";  
		} else {
			gameObject.GetComponent<UISprite> ().spriteName = "imgAvatar3@sprite";
			gameObject.GetComponent<UISprite> ().MarkAsChanged ();
		}		
	}
}
