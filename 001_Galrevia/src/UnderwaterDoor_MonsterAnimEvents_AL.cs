/*
 * Plays the monster's roar on this object's AudioSource. On hit it plays a thump and switches the
 * main character's first child Animator to its failed state.
 */
using UnityEngine;
public class UnderwaterDoor_MonsterAnimEvents_AL : MonoBehaviour
{
    public GameManager_P223_AL gameManager;
    public void Monster_Roar()
    {
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Nay);
    }

    public void Monster_Hit()
    {
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Thump);
        gameManager.mainChar.transform.GetChild(0).GetComponent<Animator>().Play("Character_Failed");
    }
}
