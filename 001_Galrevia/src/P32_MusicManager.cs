/*
 * Plays short feedback clips through one AudioSource and spins an assigned object while a flag is
 * set. Start caches the AudioSource and clears the flag, public methods play a one-shot clip, stop
 * the source or toggle the flag, and FixedUpdate applies the spin.
 */
using UnityEngine;

public class P32_MusicManager : MonoBehaviour
{
    
    public AudioClip pFeedbackAudio;
    public AudioClip nFeedbackAudio;
    
    public AudioClip clickDragXYAudio;
    public AudioClip touchKeyPointsAudio;

    public AudioSource soundAudioSource;
    
    public GameObject milkyStarObject;
    public bool isRotatingMilkyStar;
    
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any Inspector value with this GameObject's own AudioSource.
        soundAudioSource = this.gameObject.GetComponent<AudioSource>();
        
        isRotatingMilkyStar = false;
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if(isRotatingMilkyStar)
            milkyStarObject.transform.Rotate(0.0f, 0.3f, 0.3f);
    }

    public void PlayPFeedbackAudio()
    {
        soundAudioSource.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
    }
    
    public void PlayNFeedbackAudio()
    {
        soundAudioSource.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
    }

    public void PlayClickDragXYAudio()
    {
        soundAudioSource.GetComponent<AudioSource>().PlayOneShot(clickDragXYAudio);
    }

    public void PlayTouchKeyPointsAudio()
    {
        soundAudioSource.GetComponent<AudioSource>().PlayOneShot(touchKeyPointsAudio);
    }
    
    public void StopFeedbackAudio()
    {
        // This also cuts off clips started by PlayOneShot.
        soundAudioSource.GetComponent<AudioSource>().Stop();
    }

    public void StartRotatingMilkyStar()
    {
        isRotatingMilkyStar = true;
    }

    public void StopRotatingMilkyStar()
    {
        isRotatingMilkyStar = false;
    }
}
