/*
 * Switches a scene between its normal look and a festive look once, at start, from an integer flag
 * stored in PlayerPrefs under dataIsSharedForChristmas. A value of zero, which is also the result
 * when the key is absent, hides the festive sprites, panel and audio source and enables the
 * regular background music object. Any other value does the reverse and also starts the snow
 * generator on snowParent.
 */
using UnityEngine;

public class CDChristmasSetting : MonoBehaviour
{
    public GameObject feedbackSnowSpriteObject;
    public GameObject christmasThemePanel;
    public GameObject snowParent;
    public GameObject christmasHatSpriteObject;

    public AudioClip christmasAudio;
    public GameObject bgmAudioSource, christmasAudioSource;

    /// <summary>
    /// Copy of the stored flag, read once in Start. Later writes to PlayerPrefs are not seen by
    /// this component until the scene starts again.
    /// </summary>
    private int dataIsSharedForChristmas;

    // Start is called before the first frame update
    void Start()
    {
        dataIsSharedForChristmas = PlayerPrefs.GetInt("dataIsSharedForChristmas", 0);
        Debug.Log("dataIsSharedForChristmas: " + dataIsSharedForChristmas);

        CheckAndSetupChristmasTheme();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void CheckAndSetupChristmasTheme()
    {
        if(dataIsSharedForChristmas == 0)
        {
            feedbackSnowSpriteObject.SetActive(false);
            christmasThemePanel.SetActive(false);
            christmasHatSpriteObject.SetActive(false);
            christmasAudioSource.SetActive(false);
            bgmAudioSource.SetActive(true);
        }
        else
        {
            feedbackSnowSpriteObject.SetActive(true);
            christmasThemePanel.SetActive(true);
            // Only the festive branch calls the snow generator; the zero branch leaves snowParent
            // untouched.
            snowParent.GetComponent<SnowGenerator>().SetupSnowGenerator(true);
            christmasHatSpriteObject.SetActive(true);
            christmasAudioSource.SetActive(true);
            bgmAudioSource.SetActive(false);
        }
    }
}
