/*
 * Animation-event handlers that imitate a press and release of the game manager's submit button,
 * each playing the tap sound.
 */
using UnityEngine;

public class SpaceDoor_CharAnimEvents : MonoBehaviour
{
    public GameManager_P226_AL gameManager;


    //// FOR IDLE, HAPPY AND FAILED SCENES ////
    public void ButtonSubmit_Pressed2()
    {
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        // Pressed lowers child 2 by 15 and Released raises it by 15, so the calls must alternate
        // or each unpaired call shifts the graphic further.
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition = new Vector2(0, gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition.y - 15);
        gameManager.GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Tap);
    }

    public void ButtonSubmit_Released2()
    {
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition = new Vector2(0, gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition.y + 15);
        gameManager.GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Tap);
    }
}
