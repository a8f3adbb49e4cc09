using System.Collections;
using UnityEngine;

/// <summary>
/// Star of the Counting Stars prototype. A tap, or the correct-answer display counting the stars
/// out, adds one to the answer and plays the star's collect animation.
/// </summary>
public class CountingStars_StarOnClick_Proto : MonoBehaviour
{
    public GameManager_P275_Proto gameManager;
    bool isAnimating = false;

    public void OnClick()
    {
        StartCoroutine(OnClickIEnum());
    }

    IEnumerator OnClickIEnum()
    {
        // Taps during the animation add nothing.
        if (!isAnimating)
        {
            isAnimating = true;
            gameManager.Button_IncreaseAnswer();
            GetComponent<AudioSource>().PlayOneShot(gameManager.audio_StarsCollect);
            transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
            transform.GetChild(0).GetComponent<TweenScale>().PlayForward();
            transform.GetChild(1).GetComponent<TweenAlpha>().PlayForward();
            yield return new WaitForSeconds(transform.GetChild(0).GetComponent<TweenAlpha>().duration);
            transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
            transform.GetChild(0).GetComponent<TweenScale>().ResetToBeginning();
            transform.GetChild(1).GetComponent<TweenAlpha>().ResetToBeginning();
            isAnimating = false;
        }
    }
}
