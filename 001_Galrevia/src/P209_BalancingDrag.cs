/*
 * Handles release of a draggable answer piece. If the piece is dropped inside a fixed box in local
 * coordinates, it is reparented onto destinationparent, its circles are resized, dragging is
 * disabled and its answer is submitted to the game manager. Otherwise a tween carries it back to
 * the position recorded in Start. enableDrag and disableDrag switch the BoxCollider2D that
 * receives the press events.
 */
using UnityEngine;

public class P209_BalancingDrag : MonoBehaviour
{
    public GameManager_P209_QuestionSolver manager;

    public GameObject defaultparent;
    public GameObject destinationparent;

    public Vector3 defaultpos;

    public TweenPosition tw;

    public int answer;

    public UI2DSprite outerCircle;
    public UI2DSprite innerCircle;

    void Start()
    {
        defaultpos = transform.localPosition;
    }

    /// <summary>
    /// NGUI sends OnPress with false when the press ends, so only a release is judged here.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed == false)
        {
            // The drop box is exclusive on all sides: x between -119 and 58 and y between 201 and
            // 366, measured in the current parent's space. A release at (0, 300) is accepted,
            // while one at (60, 300) falls into an else branch and returns.
            if (transform.localPosition.y < 366)
            {
                if (transform.localPosition.y > 201)
                {
                    if (transform.localPosition.x < 58)
                    {
                        if (transform.localPosition.x > -119)
                        {
                            transform.SetParent(destinationparent.transform);
                            // After reparenting, the piece is placed at a fixed offset of 215 on x
                            // inside destinationparent, with its scale reset.
                            transform.localPosition = new Vector3(215, 0, 0);
                            transform.localScale = Vector3.one;

                            outerCircle.width = 160;
                            innerCircle.width = 120;

                            disableDrag();

                            // postanswer is set before SubmitAnswer so the manager reads this
                            // piece's value.
                            manager.postanswer = answer.ToString();
                            manager.SubmitAnswer();
                        }
                        else
                        {
                            // The return tween starts from the release point. ResetToBeginning is
                            // needed so a tween that has already played runs again from the new
                            // from value.
                            tw.from = transform.localPosition;
                            tw.to = defaultpos;
                            tw.ResetToBeginning();
                            tw.PlayForward();
                        }
                    }
                    else
                    {
                        tw.from = transform.localPosition;
                        tw.to = defaultpos;
                        tw.ResetToBeginning();
                        tw.PlayForward();
                    }
                }
                else
                {
                    tw.from = transform.localPosition;
                    tw.to = defaultpos;
                    tw.ResetToBeginning();
                    tw.PlayForward();
                }
            }
            else
            {
                tw.from = transform.localPosition;
                tw.to = defaultpos;
                tw.ResetToBeginning();
                tw.PlayForward();
            }
        }
    }

    public void disableDrag()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void enableDrag()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    void Update()
    {
        
    }
}
