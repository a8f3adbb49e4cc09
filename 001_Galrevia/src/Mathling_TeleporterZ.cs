/*
 * Drives one character's appear, success and failure effects, each as a coroutine that a caller
 * starts. RunTeleport hides the character, plays the teleport effect and shows the character again
 * 0.4 s later. PlayFailed plays the failed teleport, an explosion and ash, and leaves the
 * character hidden. PlayHappy plays the feedback clip with rain for 2.3 s in total. All three
 * effect objects come from InstantiatePrefab, are kept in fields and reused, and each of these
 * coroutines calls it first, so ash left by an earlier failure is hidden again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mathling_TeleporterZ : MonoBehaviour
{
    /// <summary>
    /// The character's own Animator; its GameObject is switched off to hide the character during a
    /// teleport and after an explosion.
    /// </summary>
    public Animator animator;
    public GameObject rainParticle;

    public AnimationClip idleClip;
    public AnimationClip goodFeecbackClip;

    public GameObject teleportPrefab;
    public GameObject explosionPrefab, ashPrefab;

    public GameObject explosionParticle;
    public Vector3 explosionOffset;

    public GameObject ashObject;
    public Vector3 ashOffset;
    public Vector3 ashScale;

    public GameObject teleportObject;
    public Vector3 teleportOffset;
    public Vector3 teleportScale;

    public AudioSource audioSource;
    public AudioClip s_Teleport, s_Explosion, s_Happy;

    /// <summary>
    /// Built again on each RunTeleport that has an idle clip and on each PlayHappy, and wraps
    /// whatever controller the animator holds at that moment.
    /// </summary>
    AnimatorOverrideController animatorOverrideController;

    public void Initialize()
    {
        if (animator == null)
        {
            // Needs at least one child, with an Animator on the first.
            animator = transform.GetChild(0).GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Effects are added under this object's parent, as siblings, so each is placed at this
    /// object's localPosition plus an offset. An effect is created only while its field is null,
    /// and all three end up inactive.
    /// </summary>
    public void InstantiatePrefab()
    {
        Transform _parent = transform.parent;
        if (teleportObject == null)
        {
            teleportObject = NGUITools.AddChild(_parent.gameObject, teleportPrefab);
        }

        if (ashObject == null)
        {
            ashObject = NGUITools.AddChild(_parent.gameObject, ashPrefab);
        }

        if (explosionParticle == null)
        {
            explosionParticle = NGUITools.AddChild(_parent.gameObject, explosionPrefab);
        }

        teleportObject.SetActive(false);

        ashObject.SetActive(false);

        explosionParticle.SetActive(false);
    }

    public IEnumerator RunTeleport()
    {
        animator.gameObject.SetActive(false);

        InstantiatePrefab();

        teleportObject.transform.localScale = teleportScale;
        // The offset is added in the parent's space, the same space the effect lives in.
        teleportObject.transform.localPosition = transform.localPosition + (teleportOffset);

        Animator teleportAnimator = teleportObject.transform.GetChild(0).GetComponent<Animator>();

        teleportObject.SetActive(true);
        teleportAnimator.Play("TeleportSuccess");
        audioSource.PlayOneShot(s_Teleport, 0.5f);

        // Matches the 0.4 s that TeleportDuration reports.
        yield return new WaitForSeconds(0.4f);
        animator.gameObject.SetActive(true);
        if (idleClip != null)
        {
            animator.Play("Idle");
            // Clips are swapped by assigning to the override's "Empty" slot, which replaces that
            // clip in any state that uses it.
            animatorOverrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
            animator.runtimeAnimatorController = animatorOverrideController;
            animatorOverrideController["Empty"] = idleClip;
        }
        else
        {
            // The integer overload of Random.Range excludes its maximum, so the value is 1, 2, 3
            // or 4.
            animator.SetInteger("Idle", UnityEngine.Random.Range(1, 5));
            animator.Play("Appear");
        }
    }

    public float TeleportDuration()
    {
        return 0.4f;
    }

    public IEnumerator PlayFailed()
    {
        audioSource.Stop();

        InstantiatePrefab();

        //Setup Teleport Animation
        teleportObject.SetActive(false);
        teleportObject.transform.localScale = teleportScale;
        teleportObject.transform.localPosition = transform.localPosition + (teleportOffset);
        Animator teleportAnimator = teleportObject.transform.GetChild(0).GetComponent<Animator>();

        teleportObject.SetActive(true);
        teleportAnimator.Play("TeleportFail");
        

        // Waits for the length of the state that layer 0 reports, so this delay follows the clip's
        // length rather than a fixed number.
        yield return new WaitForSeconds(teleportAnimator.GetCurrentAnimatorStateInfo(0).length);
        teleportObject.SetActive(false);

        explosionParticle.SetActive(true);
        explosionParticle.transform.localPosition = transform.localPosition + explosionOffset;
        audioSource.PlayOneShot(s_Explosion);
        // The character is hidden 0.1 s after the explosion starts, at the same moment the ash
        // appears.
        yield return new WaitForSeconds(0.1f);
        animator.gameObject.SetActive(false);

        ashObject.SetActive(true);
        ashObject.transform.localPosition = transform.localPosition + ashOffset;
        ashObject.transform.localScale = ashScale;
        // Only the explosion is switched off; the ash stays until the next InstantiatePrefab call.
        yield return new WaitForSeconds(0.5f);

        explosionParticle.SetActive(false);
    }

    public void SetRain(bool enable)
    {
        if (rainParticle != null)
        {
            rainParticle.SetActive(enable);
        }
    }

    public IEnumerator PlayHappy()
    {
        audioSource.Stop();

        InstantiatePrefab();
        SetRain(true);
        if(rainParticle != null)
        {
            rainParticle.SetActive(true);
        }
        animator.Play("Feedback");
        animatorOverrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
        animator.runtimeAnimatorController = animatorOverrideController;
        animatorOverrideController["Empty"] = goodFeecbackClip;
        // The sound starts 0.3 s in, and rain stops after another 2 s, so the coroutine lasts 2.3
        // s.
        yield return new WaitForSeconds(0.3f);
        audioSource.PlayOneShot(s_Happy);
        yield return new WaitForSeconds(2f);
        SetRain(false);
    }
}
