/*
 * Plays the assigned manager's cannon-fire clip on this GameObject's AudioSource.
 */
using UnityEngine;

public class CannonAnimEvents_P319 : MonoBehaviour
{

    public GameManager_P319_AL manager;
    public void Audio_CannonFire()
    {
        GetComponent<AudioSource>().PlayOneShot(manager.audio_CannonFire);
    }
}
