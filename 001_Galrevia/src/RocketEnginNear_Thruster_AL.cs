/*
 * Handles a draggable thruster piece. On release it either tweens back toward its start position,
 * if its parent is the thruster tray or a rocket, or snaps into the port it overlaps, rotating and
 * playing an attach sound. Trigger events move it into a free port or back to the tray. After each
 * release the game manager checks the thrusters and dragging resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketEnginNear_Thruster_AL : MonoBehaviour
{
    private TweenPosition tweenPos;
    private TweenRotation tweenRot;
    public Vector2 startPos;

    public GameManager_P220_AL gameManager;
    public bool cannotReturn;

    void Start()
    {
        tweenPos = GetComponent<TweenPosition>();
        tweenRot = GetComponent<TweenRotation>();
        // Rotation uses the position tween's duration, so one wait in the coroutine covers both
        // tweens.
        tweenRot.duration = tweenPos.duration;
    }

    public void SaveStart()
    {
        tweenPos.to = startPos;
    }

    public void OnRelease()
    {
        StartCoroutine(OnReleaseIEnum());
    }

    IEnumerator OnReleaseIEnum()
    {
        // Zeroing dragMovement freezes dragging during the snap. It also keeps OnTriggerExit2D
        // from reparenting while the tween moves the piece.
        GetComponent<UIDragObject>().dragMovement = Vector3.zero;


        if ((transform.parent.name == "Thrusters_Parent" || transform.parent.name.Contains("Rocket")) && !tweenPos.enabled)
        {
            if (!cannotReturn)
            {
                tweenPos.from = transform.localPosition;
                tweenPos.ResetToBeginning();
                tweenPos.PlayForward();

                yield return new WaitForSeconds(tweenPos.duration);
            }
        }

        else if (transform.parent.name.Contains("Port"))
        {
            tweenPos.from = transform.localPosition;
            // Offsets left by the scaled width plus 35. For example, width 100 at scale 0.5 gives
            // x = -85.
            tweenPos.to = new Vector2((-GetComponent<UIWidget>().width * transform.localScale.x) - 35, 0);
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();

            tweenRot.from = transform.localEulerAngles;
            tweenRot.ResetToBeginning();
            tweenRot.PlayForward();

            GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Attach);

            yield return new WaitForSeconds(tweenPos.duration);
            // Switching the port's second-to-last child off and on makes Unity run its OnDisable
            // and OnEnable again.
            transform.parent.GetChild(transform.parent.childCount - 2).gameObject.SetActive(false);
            transform.parent.GetChild(transform.parent.childCount - 2).gameObject.SetActive(true);
        }

        gameManager.ThrusterCheck();
        GetComponent<UIDragObject>().dragMovement = Vector3.one;
        yield break;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // A port accepts the piece only if its last child is not already a thruster.
        if (other.name.Contains("Port") && !other.transform.GetChild(other.transform.childCount - 1).name.Contains("Thruster") && !tweenPos.enabled)
        {
            this.transform.SetParent(other.transform);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (GetComponent<BoxCollider2D>().enabled && other.enabled && other.name.Contains("Port") && this.transform.parent == other.transform && GetComponent<UIDragObject>().dragMovement != Vector3.zero)
        {
            this.transform.parent = gameManager.thrusters_Parent.transform;

        }
    }
}
