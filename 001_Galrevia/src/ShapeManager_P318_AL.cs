/*
 * Lets a shape be dragged from an answer area into slots under manager.questions_Parent and, once
 * placed, turned by quarter turns with a horizontal swipe. Trigger events move the shape between a
 * slot and manager.answers_Parent as it passes over them, and StopDrag hands the release to the
 * StopDrag_IEnum coroutine. That coroutine locks input through the shared manager.bool_Submitting
 * flag and by disabling colliders, runs its tweens, then either starts manager.Anim_Submit when
 * every slot is filled or unlocks input again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShapeManager_P318_AL : MonoBehaviour
{
    /// <summary>
    /// Resting panel depth; a drag raises it by one and a placed shape ends one below it.
    /// </summary>
    int oldDepth;

    public GameManager_P318_AL manager;
    public Vector3 oldPos;
    public Vector3 startDragPos;
    public Vector3 endDragPos;

    TweenScale tweenSca;
    TweenRotation tweenRot;

    void Start()
    {
        oldDepth = GetComponent<UIPanel>().depth;

        tweenSca = GetComponent<TweenScale>();
        tweenRot = GetComponent<TweenRotation>();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // While the coroutine has slot colliders disabled, leaving a slot does not send the shape
        // back to answers_Parent.
        if (other.transform.parent == manager.questions_Parent && other.GetComponent<BoxCollider2D>().enabled)
        {
            transform.parent = manager.answers_Parent;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A slot takes a shape only while it has fewer than two children; the code treats a second
        // child as the placed shape, so a filled slot ignores others.
        if (other.transform.parent == manager.questions_Parent && other.transform.childCount < 2)
        {
            transform.parent = other.transform;
        }
    }

    public void StartDrag()
    {
        if (!GetComponent<UIDragObject>().enabled) // Not objects in answer area, to be draggable
        {
            // A placed shape cannot be dragged, so the press position is kept to measure a swipe
            // on release.
            startDragPos = Input.mousePosition;
        }
        else
        {
            // Raising depth by one draws the dragged shape above its neighbours.
            GetComponent<UIPanel>().depth = oldDepth + 1;
            tweenSca.PlayForward();
        }
    }

    public void StopDrag()
    {
        StartCoroutine(StopDrag_IEnum());
    }

    IEnumerator StopDrag_IEnum()
    {
        // Because the flag lives on the manager, a release during any shape's running coroutine is
        // ignored entirely.
        if (!manager.bool_Submitting)
        {
            manager.bool_Submitting = true;

            // Every slot, each slot's placed shape and every answer collider is disabled, so
            // nothing can be grabbed or trigger a reparent until the coroutine restores them.
            foreach (Transform t in manager.questions_Parent)
            {
                t.GetComponent<BoxCollider2D>().enabled = false;
                if (t.childCount > 1)
                    t.GetChild(t.childCount - 1).GetComponent<BoxCollider2D>().enabled = false;
            }
            foreach (Transform t in manager.answers_Parent)
            {
                t.GetComponent<BoxCollider2D>().enabled = false;
            }

            // If is draggable, need to be snapped into position
            if (GetComponent<UIDragObject>().enabled)
            {
                TweenPosition releasedObj_TweenPos = GetComponent<TweenPosition>();
                releasedObj_TweenPos.from = transform.localPosition;

                // The shape sits in a slot when its grandparent is questions_Parent.
                if (transform.parent.parent == manager.questions_Parent)
                {
                    // Before snapping, each rotated slot or placed shape is tweened back to zero
                    // rotation one at a time, waiting out each tween's duration.
                    foreach (Transform child in manager.questions_Parent)
                    {
                        if (child.childCount > 1 && child.GetChild(child.childCount - 1).localEulerAngles != Vector3.zero)
                        {
                            TweenRotation currChildChildTweenRot = child.GetChild(child.childCount - 1).GetComponent<TweenRotation>();
                            currChildChildTweenRot.from = child.GetChild(child.childCount - 1).localEulerAngles;
                            currChildChildTweenRot.to = Vector3.zero;
                            currChildChildTweenRot.ResetToBeginning();
                            currChildChildTweenRot.PlayForward();

                            yield return new WaitForSeconds(currChildChildTweenRot.duration);
                        }
                        if (child.localEulerAngles != Vector3.zero)
                        {
                            TweenRotation currChildTweenRot = child.GetComponent<TweenRotation>();
                            currChildTweenRot.from = child.localEulerAngles;
                            currChildTweenRot.to = Vector3.zero;
                            currChildTweenRot.ResetToBeginning();
                            currChildTweenRot.PlayForward();
                            yield return new WaitForSeconds(currChildTweenRot.duration);
                        }
                    }
                    // Local zero centres the shape on its slot parent.
                    releasedObj_TweenPos.to = Vector3.zero;
                }
                else
                {
                    releasedObj_TweenPos.to = GetComponent<ShapeManager_P318_AL>().oldPos;
                }

                releasedObj_TweenPos.ResetToBeginning();
                releasedObj_TweenPos.PlayForward();

                // The scale tween is reversed only for a shape going back; a shape left in a slot
                // keeps the forward scale.
                if (transform.parent.parent != manager.questions_Parent)
                {
                    tweenSca.PlayReverse();
                }

                yield return new WaitForSeconds(releasedObj_TweenPos.duration);

                if (transform.parent.parent == manager.questions_Parent)
                {
                    GetComponent<UIPanel>().depth = oldDepth - 1;
                }
                else
                {
                    GetComponent<UIPanel>().depth = oldDepth;
                }

                // Submitting needs a second child in every slot; the first slot with fewer stops
                // the check. With no slots at all, canSubmit stays true.
                bool canSubmit = true;

                foreach (Transform t in manager.questions_Parent)
                {
                    if (t.childCount < 2)
                    {
                        canSubmit = false;
                        break;
                    }
                }

                if (canSubmit)
                {
                    // On this path the colliders stay disabled and bool_Submitting stays true.
                    manager.StartCoroutine(manager.Anim_Submit());
                }
                else
                {
                    foreach (Transform t in manager.questions_Parent)
                    {
                        t.GetComponent<BoxCollider2D>().enabled = true;
                        if (t.childCount > 1)
                            t.GetChild(t.childCount - 1).GetComponent<BoxCollider2D>().enabled = true;
                    }
                    foreach (Transform t in manager.answers_Parent)
                    {
                        t.GetComponent<BoxCollider2D>().enabled = true;
                    }
                    manager.bool_Submitting = false;
                }
            }
            else // Shape in questions area, for user to decide if wrong or right
            {
				Debug.Log("Rotating");
                // Get how much the shape dragged
                endDragPos = Input.mousePosition;

                // Player want to rotate shape instead
                if (startDragPos.x - endDragPos.x > 15f || startDragPos.x - endDragPos.x < -15f)
                {
                    tweenRot.from = transform.localEulerAngles;

                    if (startDragPos.x - endDragPos.x > 15f)
                    {
                        tweenRot.to =
                                        new Vector3(transform.localEulerAngles.x,
                                                    transform.localEulerAngles.y,
                                                    transform.localEulerAngles.z - 90f);
                    }
                    else
                    {
                        tweenRot.to =
                                        new Vector3(transform.localEulerAngles.x,
                                                    transform.localEulerAngles.y,
                                                    transform.localEulerAngles.z + 90f);
                    }

                    tweenRot.ResetToBeginning();
                    tweenRot.PlayForward();


                    yield return new WaitForSeconds(tweenRot.duration);
                }


                // Whether or not a turn happened, the same colliders are re-enabled and the flag
                // cleared, so the next release is accepted.
                foreach (Transform t in manager.questions_Parent)
                {
                    t.GetComponent<BoxCollider2D>().enabled = true;
                    if (t.childCount > 1)
                        t.GetChild(t.childCount - 1).GetComponent<BoxCollider2D>().enabled = true;
                }
                foreach (Transform t in manager.answers_Parent)
                {
                    t.GetComponent<BoxCollider2D>().enabled = true;
                }

                manager.bool_Submitting = false;
            }
        }
    }
}
