/*
 * Lets the player drag a fraction piece, which carries numerator and denominator labels, onto an
 * answer slot. Releasing it inside a fixed rectangle reparents it under gameManager.answerSlot,
 * tweens it into place and submits its two values. A release anywhere else snaps it back under
 * panelgame. While the piece is held its draw depth is raised by 10, and release lowers it again.
 */
using UnityEngine;

public class ChargeUpDrag : MonoBehaviour
{
    Vector3 startPos;
    public GameManager_P135_AL gameManager;
    public UILabel numerlabel;
    public UILabel denomlabel;
    public TweenPosition twpos;

    // Use this for initialization
    void Start()
    {
        // Keeps the piece's scene x and z but fixes y at -625, so every return lands on a row at
        // that height.
        startPos = new Vector3(transform.localPosition.x, -625, transform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void RestartPos()
    {

        // The parent is set before localPosition because startPos is in panelgame's local space.
        transform.SetParent(gameManager.panelgame.transform);
        transform.localPosition = startPos;
    }

    void AddDepth()
    {
        // Expects child index 2 to be a sprite with at least two sprite children, and every other
        // child to have a UILabel. AddDepth and ResetDepth change the same widgets by 10, so each
        // press and release pair nets zero.
        transform.GetComponent<UI2DSprite>().depth += 10;
        for(int i = 0; i < transform.childCount; i ++)
        {
            if(i == 2)
            {
                transform.GetChild(i).GetComponent<UI2DSprite>().depth += 10;
                transform.GetChild(i).GetChild(0).GetComponent<UI2DSprite>().depth += 10;
                transform.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().depth += 10;
            }
            else
            {
                transform.GetChild(i).GetComponent<UILabel>().depth += 10;
            }
        }
    }

    void ResetDepth()
    {
        transform.GetComponent<UI2DSprite>().depth -= 10;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == 2)
            {
                transform.GetChild(i).GetComponent<UI2DSprite>().depth -= 10;
                transform.GetChild(i).GetChild(0).GetComponent<UI2DSprite>().depth -= 10;
                transform.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().depth -= 10;
            }
            else
            {
                transform.GetChild(i).GetComponent<UILabel>().depth -= 10;
            }
        }
    }
    public void OnPress(bool isPressed)
    {
            // Any touch hides the hint hand and resets its idle timer.
            gameManager.hand.SetActive(false);
            gameManager.handtimer = 0;

            if (isPressed)
            {
                AddDepth();
            GetComponent<Animator>().enabled = false;
            gameManager.GetSoundManager().PlaySoundEffect(gameManager.clicksound, 1);
            }
            if (!isPressed)
            {
                ResetDepth();
                // The drop zone, in local coordinates at release, is x 255–475 and y 25–500,
                // bounds included. For example, (300, 100) is accepted, while (300, 10) fails this
                // first test and snaps back.
                if (transform.localPosition.y >= 25)
                {

                    if (transform.localPosition.y <= 500)
                    {
                        if (transform.localPosition.x >= 255)
                        {
                            if (transform.localPosition.x <= 475)
                            {
                                transform.SetParent(gameManager.answerSlot.transform);
                                // from is set after reparenting, so the tween starts at the drop
                                // point in answerSlot's space and ends at twpos.to.
                                twpos.from = transform.localPosition;
                                twpos.ResetToBeginning();
                                twpos.PlayForward();

                                // int.Parse throws if a label's text is not a whole number, so
                                // both labels must hold plain integers before SubmitAnswer reads
                                // the values.
                                gameManager.answerdenom = int.Parse(denomlabel.text);
                                gameManager.answernumer = int.Parse(numerlabel.text);
                                print("checking answer");
                                gameManager.SubmitAnswer();
                        }
                            else
                                RestartPos();

                        }
                        else
                            RestartPos();

                    }
                    else
                        RestartPos();
                }
                else
                    RestartPos();

            }

    }
}
