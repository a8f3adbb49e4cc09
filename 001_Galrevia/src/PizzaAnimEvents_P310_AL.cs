using UnityEngine;

public class PizzaAnimEvents_P310_AL : MonoBehaviour
{
    //Other Variables
    public GameManager_P310_AL gameManager;       //To retrieve the SFX Clips from.

    //Core Variables
    AudioSource audioSource = null;               //Our AudioSource.

    // Start is called before the first frame update
    void Start()
    {
        // The AudioSource is taken from the parent object, so this object must sit under a parent
        // that has one.
        this.audioSource = this.transform.parent.GetComponent<AudioSource>();
    }

    #region <!---- ANIMATION EVENTS ---->

    /// <summary>
    /// Called from pizza animation events; both clips are read from the game manager.
    /// </summary>
    public void Pizza_Sliced()
    {
        this.audioSource.PlayOneShot(this.gameManager.audio_Slice);
    }

    public void Pizza_Squished()
    {
        this.audioSource.PlayOneShot(this.gameManager.audio_Squish);
    }

    #endregion
}
