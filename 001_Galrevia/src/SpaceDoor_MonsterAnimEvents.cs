/*
 * Failed-scene animation event that plays a thump and switches the main character's first child
 * animator to Character_Failed.
 */
using UnityEngine;

public class SpaceDoor_MonsterAnimEvents : MonoBehaviour
{
    public GameManager_P226_AL gameManager;


    //// For the failed scene ////
    public void Char_Failed()
    {
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Thump);
        gameManager.mainChar.transform.GetChild(0).GetComponent<Animator>().Play("Character_Failed");
    }

}
