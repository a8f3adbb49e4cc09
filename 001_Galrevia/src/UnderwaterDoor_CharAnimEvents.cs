/*
 * Shows the submit button as pressed by hiding one grandchild and lowering another, then restores
 * both on release, playing the tap clip each time.
 */
using UnityEngine;

public class UnderwaterDoor_CharAnimEvents : MonoBehaviour
{

    public GameManager_P223_AL gameManager;

    public void Char_Yay()
    {
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Yay);
    }
    public void Anim_SubmitPressed() {
        // These child indices assume a fixed hierarchy under button_Submit, so reordering its
        // children breaks these lookups.
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition = new Vector2(0f,-17f);
        gameManager.GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Tap);
    }
    public void Anim_SubmitReleased()
    {
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
        // Zero undoes the -17 drop only if the resting spot is the parent's origin.
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition = Vector2.zero;
        gameManager.GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Tap);
    }

}
