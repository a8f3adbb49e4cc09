/*
 * Slides a column of language buttons between x = 50 and the x of the flag icon's parent, keeping
 * each button's own y. Start logs the current I2 Localization language and sends every button to x
 * = 50. Each menu click alternates between the two positions and flips isMenuOn.
 */
using UnityEngine;
using System.Collections;

public class LocalizationFlagIconScript : MonoBehaviour 
{
    public GameObject flagIconObject;
    public GameObject[] languangeButtonObjectArray;

    public AudioClip audio_Tween;

    public bool isMenuOn;

    // Use this for initialization
    void Start () 
    {
        //get current language
        DisplayCurrentLanguage();

        foreach(GameObject buttonObject in languangeButtonObjectArray)
        {
            float currentYPos = buttonObject.transform.localPosition.y;
            TweenPosition.Begin(buttonObject, 0.1f, new Vector3(50f, currentYPos, 0f));
        }
    }

    // Update is called once per frame
    void Update () 
    {
	
    }

    public void OnClickLanguageMenuButton()
    {
        // A true isMenuOn runs the staggered move to the flag's x and then turns false, so the
        // first click from a false start runs the move to x = 50.
        if(isMenuOn)
        {
            StartCoroutine(StartButtonsOnAnimation());
            isMenuOn = false;
        }
        else
        {
            StartCoroutine(StartButtonsOffAnimation());
            isMenuOn = true;
        }
    }

    void DisplayCurrentLanguage()
    {
        Debug.Log("current languange: " + I2.Loc.LocalizationManager.CurrentLanguage);
    }

    IEnumerator StartButtonsOnAnimation ()
    {
        foreach(GameObject buttonsObject in languangeButtonObjectArray)
        {
            float currentYPos = buttonsObject.transform.localPosition.y;

            TweenPosition.Begin(buttonsObject, 0.1f, new Vector3(flagIconObject.transform.parent.localPosition.x, currentYPos, 0f));

            GetComponent<AudioSource>().PlayOneShot(audio_Tween);

            // Buttons move one at a time, 0.1 s apart, with one sound each; four buttons take 0.4
            // s. An AudioSource must sit on this object.
            yield return new WaitForSeconds(0.1f);  
        }
    }

    IEnumerator StartButtonsOffAnimation ()
    {
        foreach(GameObject buttonsObject in languangeButtonObjectArray)
        {
            float currentYPos = buttonsObject.transform.localPosition.y;
            TweenPosition.Begin(buttonsObject, 0.1f, new Vector3(50f, currentYPos, 0f));
        }

        GetComponent<AudioSource>().PlayOneShot(audio_Tween);

        yield return new WaitForSeconds(0.1f);
    }
}
