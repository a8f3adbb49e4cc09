/*
 * Turns a click on a star into one answer increment on the game manager, plays a sound and fade
 * and scale tweens on its two children, then resets them so the star can be collected again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountingStars_StarOnClick : MonoBehaviour
{
    public GameManager_P275_Proto gameManager;
    bool isAnimating = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnClick()
    {
        Debug.Log("Star Clicked");
        StartCoroutine(OnClickIEnum());
    }

    IEnumerator OnClickIEnum()
    {
        // A click during the animation starts a coroutine that exits at once, so each animation
        // cycle adds one to the answer.
        if (!isAnimating)
        {
            isAnimating = true;
            gameManager.Button_IncreaseAnswer();
            GetComponent<AudioSource>().PlayOneShot(gameManager.audio_StarsCollect);
            transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
            transform.GetChild(0).GetComponent<TweenScale>().PlayForward();
            transform.GetChild(1).GetComponent<TweenAlpha>().PlayForward();
            // Only child 0's alpha duration is waited on, and all three tweens are reset at that
            // moment.
            yield return new WaitForSeconds(transform.GetChild(0).GetComponent<TweenAlpha>().duration);
            transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
            transform.GetChild(0).GetComponent<TweenScale>().ResetToBeginning();
            transform.GetChild(1).GetComponent<TweenAlpha>().ResetToBeginning();
            isAnimating = false;
        }        
    }
}
