/*
 * Turns a five-step slider lever into a direction value, updated every frame in vehicleDir. The
 * lever starts centred, and its click sound is the game manager's shared clip.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;

public class DecimalFactor_Lever : MonoBehaviour
{
    public GameManager_P301 gameManager;
    private UISlider uiSlider;
    private AudioSource audioSource;
    [HideInInspector]
    public thisEnum vehicleDir;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = this.GetComponent<AudioSource>();
        this.uiSlider = this.GetComponent<UISlider>();
        this.uiSlider.numberOfSteps = 5;
        this.uiSlider.value = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // The steps 0, 0.25, 0.5, 0.75 and 1 scale to the enum values 0 to 100, so 0.75 gives
        // front1.
        this.vehicleDir = (thisEnum)(int)(this.uiSlider.value * 100);
    }
    public void Audio_LeverClick()
    {
        audioSource.PlayOneShot(gameManager.audio_Click);
    }

    public enum thisEnum
    {
        back2 = 0,
        back1 = 25,
        none = 50,
        front1 = 75,
        front2 = 100
    }
}
