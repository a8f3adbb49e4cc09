/*
 * Plays sounds for the character and the submit button. Pressing or releasing hides or shows the
 * first grandchild under the button's first child path, shifts the third one down 17 units or back
 * to zero, and plays a tap sound.
 */
using UnityEngine;
public class UnderwaterDoor_CharAnimEvents_AL : MonoBehaviour
{
    public GameManager_P223_AL gameManager;
    public void Char_Yay()
    {
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Yay);
    }

    public void Anim_SubmitPressed()
    {
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        // Offsets the third child down 17 units while pressed. Anim_SubmitReleased puts it back at
        // zero.
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition = new Vector2(0f, -17f);

        gameManager.GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Tap);
    }

    public void Anim_SubmitReleased()
    {
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition = Vector2.zero;

        gameManager.GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Tap);
    }
}
