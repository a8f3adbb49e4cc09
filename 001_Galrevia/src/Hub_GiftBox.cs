/*
 * Plays the gift box's appear animation and its open sequence. Opening is guarded by the shared
 * Hub_SceneManager.isAnimating flag and, during the guided tutorial, is allowed only at step 9.
 * Once open, it plays the sound and animation, then reveals objToEnable after 0.45 s. Outside the
 * tutorial it then releases the flag; in the tutorial it hands control to step 10 and waits until
 * the tutorial clears the flag before hiding the box.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Hub_GiftBox : MonoBehaviour
{
    private AudioSource audioSource;
    private Animator giftBox_Animator;
    public AudioClip audio_OpenBox;
    [HideInInspector]
    public GameObject objToEnable;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        giftBox_Animator = GetComponent<Animator>();
    }

    #region Gift Box Animations

    public void GiftBox_Appear()
    {
        giftBox_Animator.Play("Appearing_Scale_Anim");
    }

    public void GiftBox_Open()
    {
        StartCoroutine(GiftBox_Open_IEnum());
    }

    #endregion

    #region Gift Box Animation IEnumerators

    private IEnumerator GiftBox_Open_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            if (!Hub_SceneManager.isGuidedTutorial || (Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.currStep == 9))
            {
                Hub_SceneManager.isAnimating = true;
                if (Hub_SceneManager.isGuidedTutorial) { Hub_GuidedTutorial.GetHand.SetActive(false); }
                audioSource.PlayOneShot(audio_OpenBox);
                giftBox_Animator.Play("GiftBox_OpenBox");
                yield return new WaitForSeconds(0.45f);
                objToEnable.SetActive(true);
                objToEnable = null;
                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    Hub_SceneManager.isAnimating = false;
                }
                else
                {
                    Hub_GuidedTutorial.GoToStep(10);
                    StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
                    // The tutorial coroutine runs on this component, so the box stays active until
                    // that coroutine has released isAnimating; deactivating it earlier would stop
                    // the coroutine.
                    yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);
                }
                gameObject.SetActive(false);
            }
        }
    }

    #endregion
}
