/*
 * Moves this object along an arched path toward the game manager's target and then hands it to the
 * game manager's eat animation. StartCurveTween starts the coroutine, which runs only while the
 * game manager's shared bool_Submitting flag is false and sets it to true, so a second tap during
 * a submission does nothing. It relies on Start having set maxFrame and the audio source first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlienFeeder_CurveTween : MonoBehaviour {

    public GameManager_P204 gameManager;
    float maxHeight;
    float currFrame;
    float maxFrame;
    float pi;

    Vector2 startFrom;
    Vector2 startTo;

    AudioSource audioSource;

    // Use this for initialization
    void Start () {
        pi = Mathf.PI;
        maxHeight = 300.0f;
        maxFrame = 15.0f;
        audioSource = GetComponent<AudioSource>();
    }

    public void StartCurveTween()
    {
        StartCoroutine(CurveTween());
    }

    IEnumerator CurveTween()
    {
        if(!gameManager.bool_Submitting)
        {
            gameManager.bool_Submitting = true;
            GetComponent<TweenPosition>().enabled = false;
            audioSource.PlayOneShot(gameManager.audio_Tap);

            startFrom = transform.localPosition;
            // Horizontal and vertical distances to travel, measured in the parent's local space
            // from the start position and the parent's offset.
            startTo = new Vector2(transform.parent.localPosition.x + startFrom.x, gameManager.target.transform.localPosition.y - transform.parent.localPosition.y);

            currFrame = 0;

            while (currFrame <= maxFrame)
            {
                float curveSmooth = currFrame / maxFrame;

                // curveSmooth runs 0, 1/15, … 1 over 16 frames, about 0.01 s apart; the sine term
                // adds 0 at both ends and peaks near 300 mid-flight (frames 7 and 8 give about
                // 299), making the arc.
                transform.localPosition = new Vector2(startFrom.x - startTo.x * curveSmooth,
                                                         startFrom.y + startTo.y * curveSmooth + (maxHeight * Mathf.Sin(pi*curveSmooth))
                                                        );
                currFrame++;
                yield return new WaitForSeconds(0.01f);
            }

            gameManager.StartCoroutine(gameManager.Anim_AlienEat(this.gameObject));
        }
    }
}
