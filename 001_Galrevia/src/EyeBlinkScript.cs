/*
 * Blinks an eyelid by driving the fillAmount of the UI2DSprite on this same object through three
 * phases. First a countdown runs while isActivated is set, then a closing phase raises fill at
 * blinkSpeed per second, then an opening phase lowers it back to zero and restarts the countdown.
 * Only the first countdown can be random; every later one uses secPerBlink.
 */
using UnityEngine;

public class EyeBlinkScript : MonoBehaviour 
{
    GameObject eyeLidSpriteObject;
    public float secPerBlink;
    public float blinkSpeed;
    public bool isActivated;

    public bool randomGeneratedBlinkElapsedTime;
    public float minTime;
    public float maxTime;

    bool isLidDown;
    bool isLidUp;

    float currentTime;

    float fillAmount;

    void Start() 
    {
        eyeLidSpriteObject = gameObject;
        eyeLidSpriteObject.GetComponent<UI2DSprite>().fillAmount = 0f;

        isLidDown = false;
        isLidUp = false;

        if(randomGeneratedBlinkElapsedTime)
        {
            currentTime = UnityEngine.Random.Range(minTime, maxTime);
        }
        else
        {
            currentTime = secPerBlink;
        }
    }

    void Update() 
    {
        if(isActivated)
        {
            currentTime -= Time.deltaTime;

            if(currentTime <= 0)
            {
                isLidDown = true;
                isActivated = false;
            }
        }

        if(isLidDown)
        {
            eyeLidSpriteObject.GetComponent<UI2DSprite>().fillAmount += Time.deltaTime * blinkSpeed;
            // Snaps to fully closed once fill reaches 0.9. With blinkSpeed 5 at 60 fps, each frame
            // adds about 0.083.
            if(eyeLidSpriteObject.GetComponent<UI2DSprite>().fillAmount >= 0.9f)
            {
                eyeLidSpriteObject.GetComponent<UI2DSprite>().fillAmount = 1f;
                isLidUp = true;
                isLidDown = false;
            }
        }

        if(isLidUp)
        {
            eyeLidSpriteObject.GetComponent<UI2DSprite>().fillAmount -= Time.deltaTime * blinkSpeed;
            if(eyeLidSpriteObject.GetComponent<UI2DSprite>().fillAmount <= 0f)
            {
                eyeLidSpriteObject.GetComponent<UI2DSprite>().fillAmount = 0f;
                isLidUp = false;

                currentTime = secPerBlink;
                isActivated = true;
            }
        }
    }

    public void OnOffIsActivateEyeBlink(bool in_isOn)
    {
        // Only pauses or resumes the countdown. A blink already in progress still finishes and
        // then sets isActivated back to true.
        isActivated = in_isOn;
    }
}
