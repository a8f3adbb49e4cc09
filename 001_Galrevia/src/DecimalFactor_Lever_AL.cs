/*
 * Maps a five-step slider onto a direction enum and plays a click sound.
 */
using UnityEngine;

public class DecimalFactor_Lever_AL : MonoBehaviour {
    public GameManager_P301_AL gameManager;
    UISlider uiSlider;
    public enum thisEnum {
        back2 = 0,
        back1 = 25,
        none = 50,
        front1 = 75,
        front2 = 100,
        
    }
    public thisEnum vehicleDir;

    AudioSource audioSource;
    
    // Use this for initialization
    void Start () 
    {
        audioSource = GetComponent<AudioSource>();
        
        uiSlider = GetComponent<UISlider>();
        // Five steps allow only 0, 0.25, 0.5, 0.75 and 1, starting at the middle value "none".
        uiSlider.numberOfSteps = 5;
        uiSlider.value = 0.5f;
    }
    
    // Update is called once per frame
    void Update () 
    {
        // Scaling by 100 matches the enum values, e.g. 0.75 becomes front1.
        vehicleDir = (thisEnum)(int)(uiSlider.value*100);
    }
    public void Audio_LeverClick()
    {
        audioSource.PlayOneShot(gameManager.audio_Click);
    }
}
