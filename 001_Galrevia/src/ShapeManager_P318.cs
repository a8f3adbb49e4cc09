/*
 * Handles one answer shape that the player either drags onto a question box or swipes to turn by
 * 90 degrees. Trigger callbacks move the shape between the manager's answer and question parents
 * while it is dragged. On release, a coroutine locks input through manager.bool_Submitting and
 * turns off every collider. It then snaps the shape into the box it sits in, or sends it back to
 * oldPos. When every question box holds an answer it starts the manager's submit animation, and
 * otherwise it unlocks and turns the colliders back on.
 */
using UnityEngine;
using System.Collections;

public class ShapeManager_P318 : MonoBehaviour
{
    /// <summary>
    /// Panel depth read in Start; the shape is drawn one above it while held and one below it once
    /// placed.
    /// </summary>
    private int oldDepth;
    public GameManager_P318 manager;
    public Vector3 oldPos;
    /// <summary>
    /// Pointer position at the start of a swipe; StopDrag compares it with endDragPos to choose the
    /// turn direction.
    /// </summary>
    public Vector3 startDragPos;
    public Vector3 endDragPos;

    TweenScale      tweenSca;
    TweenRotation   tweenRot;

    void Start()
    {
        oldDepth = GetComponent<UIPanel>().depth;
        tweenSca = GetComponent<TweenScale>();
        tweenRot = GetComponent<TweenRotation>();
    }

    //----------------------------------------
    // COLLIDE
    //----------------------------------------
    void OnTriggerEnter2D(Collider2D other)
    {
        // A question box with fewer than two children counts as empty, so a shape only joins a box
        // that has no answer yet.
        if (other.transform.parent == manager.questions_Parent && other.transform.childCount < 2)
        {
            transform.parent = other.transform;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Colliders are off while a release is being handled, so this exit does not pull a shape
        // out of its box during the snap tween.
        if (other.transform.parent == manager.questions_Parent && other.GetComponent<BoxCollider2D>().enabled)
        {
            transform.parent = manager.answers_Parent;
        }
    }

    //----------------------------------------
    // BEGIN DRAG
    //----------------------------------------
    public void StartDrag()
    {
        // With dragging turned off, the press starts a swipe to turn the shape; otherwise the
        // shape is lifted above the others and scaled up.
        if (!GetComponent<UIDragObject>().enabled)
        {
            startDragPos = Input.mousePosition;
        }
        else
        {
            GetComponent<UIPanel>().depth = oldDepth + 1;
            tweenSca.PlayForward();
        }
    }

    //----------------------------------------
    // RELEASE CURSOR
    //----------------------------------------
    public void StopDrag()
    {
        StartCoroutine(StopDrag_IEnum());
    }

    IEnumerator StopDrag_IEnum()
    {
        // bool_Submitting works as a lock: a second release while one is still being handled does
        // nothing.
        if (!manager.bool_Submitting)
        {   // NOT YET SUBMITTED: PROCEED...
            manager.bool_Submitting = true;

            //-------------- DISABLE COLLIDERS ON ALL
            foreach (Transform questions in manager.questions_Parent)
            {
                questions.GetComponent<BoxCollider2D>().enabled = false;
                if (questions.childCount > 1)
                {
                    questions.GetChild(questions.childCount - 1).GetComponent<BoxCollider2D>().enabled = false;
                }
            }
            foreach (Transform answers in manager.answers_Parent)
            {
                answers.GetComponent<BoxCollider2D>().enabled = false;
            }
            //-------------- CHECK TYPE OF ACTION: DRAG OR ROTATE
            if (GetComponent<UIDragObject>().enabled)
            {   // THIS IS A DRAG

                //-------------- SNAP TO POSITION OR STACK CHECK
                TweenPosition   releasedObj_TweenPos = GetComponent<TweenPosition>();
                // The start point is taken at release time, before the wait, so the tween begins
                // where the finger let go.
                releasedObj_TweenPos.from = transform.localPosition;
                // Waits out the lift scale tween before the snap or return starts.
                yield return new WaitForSeconds(tweenSca.duration);

                // The trigger callbacks have already placed this shape under a question box if it
                // was dropped on one, so the parent's parent tells where it landed.
                if (transform.parent.parent == manager.questions_Parent)
                {   // IF YOU LIFTED YOUR FINGER OVER A QUESTION BOX, SNAP THIS ANSWER TO THAT SPOT
                    //-------------- ALIGN OTHER ANSWERS
                    foreach (Transform child in manager.questions_Parent)
                    {
                        // The last child of a box is taken as its answer; turned answers and boxes
                        // are set back to zero rotation one at a time, each waiting for its own
                        // tween.
                        if (child.childCount > 1 && child.GetChild(child.childCount - 1).localEulerAngles != Vector3.zero)
                        {
                            TweenRotation currChildChildTweenRot = child.GetChild(child.childCount - 1).GetComponent<TweenRotation>();
                            currChildChildTweenRot.from            = child.GetChild(child.childCount - 1).localEulerAngles;
                            currChildChildTweenRot.to              = Vector3.zero;
                            currChildChildTweenRot.ResetToBeginning();
                            currChildChildTweenRot.PlayForward();
                            yield return new WaitForSeconds(currChildChildTweenRot.duration);
                        }
                        if (child.localEulerAngles != Vector3.zero)
                        {
                            TweenRotation currChildTweenRot = child.GetComponent<TweenRotation>();
                            currChildTweenRot.from           = child.localEulerAngles;
                            currChildTweenRot.to             = Vector3.zero;
                            currChildTweenRot.ResetToBeginning();
                            currChildTweenRot.PlayForward();
                            yield return new WaitForSeconds(currChildTweenRot.duration);
                        }
                    }
                    //-------------- TARGET POSITION IS CENTER OF QUESTION PARENT
                    releasedObj_TweenPos.to = Vector3.zero;
                }
                else
                {   // IF YOU LIFTED YOUR FINGER OUTSIDE A QUESTION BOX, RETURN TO START POSITION
                    releasedObj_TweenPos.to = GetComponent<ShapeManager_P318>().oldPos;
                }

                releasedObj_TweenPos.ResetToBeginning();
                releasedObj_TweenPos.PlayForward();

                if (transform.parent.parent != manager.questions_Parent)
                {   // IF YOU LIFTED YOUR FINGER OUTSIDE A QUESTION BOX, SCALE BACK DOWN
                    tweenSca.PlayReverse();
                }

                // Depth is only changed after the move finishes, so the shape stays on top while
                // it travels.
                yield return new WaitForSeconds(releasedObj_TweenPos.duration);
                if (transform.parent.parent == manager.questions_Parent) { 
                    GetComponent<UIPanel>().depth = oldDepth - 1;
                }else {
                    GetComponent<UIPanel>().depth = oldDepth;
                }
                //-------------- SUBMIT IF ALL FILLED, ELSE ENABLE COLLIDERS ON ALL
                bool canSubmit = true;
                foreach (Transform questions in manager.questions_Parent)
                {
                    if (questions.childCount < 2)
                    {
                        canSubmit = false;
                        break;
                    }
                }
                // The lock and the colliders are left as they are, because Anim_Submit runs on the
                // manager and takes over from here.
                if (canSubmit)
                {
                    manager.StartCoroutine(manager.Anim_Submit());
                }
                else
                {
                    foreach (Transform questions in manager.questions_Parent)
                    {
                        questions.GetComponent<BoxCollider2D>().enabled = true;
                        if (questions.childCount > 1)
                        {
                            questions.GetChild(questions.childCount - 1).GetComponent<BoxCollider2D>().enabled = true;
                        }
                    }
                    foreach (Transform answers in manager.answers_Parent)
                    {
                        answers.GetComponent<BoxCollider2D>().enabled = true;
                    }
                    manager.bool_Submitting = false;
                }
            }
            else
            {   // THIS IS A ROTATE: LEFT OR RIGHT
                Debug.Log("Rotating");
                endDragPos = Input.mousePosition;
                // Only a horizontal move of more than 15 pixels counts as a swipe. For example, a
                // start x of 300 and an end x of 270 give a difference of 30, so the shape turns
                // minus 90 degrees on z. A difference of 10 turns nothing and only unlocks.
                if ((startDragPos.x - endDragPos.x > 15f) || (startDragPos.x - endDragPos.x < -15f))
                {
                    tweenRot.from = transform.localEulerAngles;
                    if (startDragPos.x - endDragPos.x > 15f)
                    { // SWIPE RIGHT TO LEFT
                        tweenRot.to = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - 90f);
                    }
                    else
                    { // SWIPE LEFT TO RIGHT
                        tweenRot.to = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + 90f);
                    }
                    tweenRot.ResetToBeginning();
                    tweenRot.PlayForward();

                    yield return new WaitForSeconds(tweenRot.duration);
                }
                //-------------- BACK TO FULL INTERACTION
                foreach (Transform questions in manager.questions_Parent)
                {
                    questions.GetComponent<BoxCollider2D>().enabled = true;
                    if (questions.childCount > 1)
                    {
                        questions.GetChild(questions.childCount - 1).GetComponent<BoxCollider2D>().enabled = true;
                    }
                }
                foreach (Transform answers in manager.answers_Parent)
                {
                    answers.GetComponent<BoxCollider2D>().enabled = true;
                }
                manager.bool_Submitting = false;
            }
        }
    }
}
