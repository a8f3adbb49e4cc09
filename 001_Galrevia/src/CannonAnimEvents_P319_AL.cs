/*
 * Plays the manager's cannon-fire clip once through this object's AudioSource whenever
 * Audio_CannonFire runs.
 */
using UnityEngine;

public class CannonAnimEvents_P319_AL : MonoBehaviour
{
    //Component
    public GameManager_P319_AL manager;

    public CannonAnimEvents_P319_AL()
    {
    }

    public void Audio_CannonFire()
    {
        GetComponent<AudioSource>().PlayOneShot(manager.audio_CannonFire);
    }
}
