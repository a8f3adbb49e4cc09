/*
 * Plays monster roar and hit sounds, and on a hit makes the main character fail.
 */
using UnityEngine;

public class UnderwaterDoor_MonsterAnimEvents : MonoBehaviour
{

    public GameManager_P223_AL gameManager;

    public void Monster_Roar()
    {
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Nay);
    }
    public void Monster_Hit() {
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Thump);
        // This needs an Animator on mainChar's first child.
        gameManager.mainChar.transform.GetChild(0).GetComponent<Animator>().Play("Character_Failed");
    }

}
