/*
 * Plays tutorial voice clips on one shared AudioSource. Each numbered method plays the clip at the
 * matching index of the English list, and the method that takes a clip does the same for any clip
 * it is given.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialAudioAnimEvents : MonoBehaviour
{
    public AudioSource audioSource;

    /// <summary>
    /// The numbered methods index this list directly, so Tutorial_Audio3 plays element 3. The list
    /// needs at least ten entries for all of them to work, and a shorter list makes the
    /// higher-numbered methods throw an out-of-range exception.
    /// </summary>
    public List<AudioClip> list_AudioClip_Eng = new List<AudioClip>();
    public List<AudioClip> list_AudioClip_Bmy = new List<AudioClip>();
    public List<AudioClip> list_AudioClip_Spa = new List<AudioClip>();
    
    void Start()
    {
        
    }

    public void Tutorial_Audio0(){
        // Stopping first cuts off the previous clip so two narrations never overlap.
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[0]);
    }
    public void Tutorial_Audio1(){
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[1]);
    }
    public void Tutorial_Audio2(){
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[2]);
    }
    public void Tutorial_Audio3(){
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[3]);
    }
    public void Tutorial_Audio4(){
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[4]);
    }

    
    public void Tutorial_Audio5(){
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[5]);
    }
    public void Tutorial_Audio6(){
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[6]);
    }
    public void Tutorial_Audio7(){
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[7]);
    }
    public void Tutorial_Audio8(){
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[8]);
    }
    public void Tutorial_Audio9(){
        audioSource.Stop();
        audioSource.PlayOneShot(list_AudioClip_Eng[9]);   
    }

    public void Tutorial_Audio(AudioClip audio){
        audioSource.Stop();
        audioSource.PlayOneShot(audio);
    }
}
