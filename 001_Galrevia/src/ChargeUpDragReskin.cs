/*
 * Lets the player drag a battery piece carrying fraction labels into gameManager.batteryholder. A
 * release inside a fixed rectangle reparents and tweens it into the holder and submits its
 * numerator and denominator. Any other release returns it under batteryparent. preventTouch locks
 * the piece after a successful drop until RestartPos clears it. The shadow object is hidden while
 * the piece is held and shown again when it returns.
 */
using UnityEngine;

public class ChargeUpDragReskin : MonoBehaviour
{

    Vector3 startPos;
    public GameManager_P135_reskin_AL gameManager;
    public UILabel numerlabel;
    public UILabel denomlabel;
    public TweenPosition twpos;
    public GameObject shadow;
    /// <summary>
    /// Set on a successful drop and cleared only by RestartPos, so later releases are ignored until
    /// the piece is sent back.
    /// </summary>
    bool preventTouch;
    public TweenScale twscale;
    public TweenScale childtwscale;
    // Use this for initialization
    void Start()
    {
        // Keeps the scene's x and z but fixes the return height at y -777.
        startPos = new Vector3(transform.localPosition.x, -777, transform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void RestartPos()
    {

        // The parent is set first because startPos is in batteryparent's local space.
        transform.SetParent(gameManager.batteryparent.transform);
        transform.localPosition = startPos;

        preventTouch = false;
        shadow.SetActive(true);
    }

    void AddDepth()
    {
        // Expects child index 2 to be a sprite with at least two sprite children, and all other
        // children to have a UILabel. AddDepth and ResetDepth shift the same widgets by opposite
        // amounts.
        transform.GetComponent<UI2DSprite>().depth += 10;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == 2)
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
        // Every press or release hides the hint hand and resets its idle timer.
        gameManager.hand.SetActive(false);
        gameManager.handtimer = 0;
        if (isPressed)
        {
            gameManager.GetSoundManager().PlaySoundEffect(gameManager.clicksound, 1);
            // The shadow comes back only through RestartPos, so a successful drop leaves it
            // hidden.
            shadow.SetActive(false);
        }
        if (!isPressed)
        {
            if (!preventTouch)
            {
                // The drop zone is x 300–410 and y -180–60, bounds included. For example, (350, 0)
                // is accepted and (420, 0) snaps back.
                if (transform.localPosition.y >= -180)
                {

                    if (transform.localPosition.y <= 60)
                    {
                        if (transform.localPosition.x >= 300)
                        {
                            if (transform.localPosition.x <= 410)
                            {
                                // The lock is set before the tween and submit, so a release that
                                // arrives during the slide does nothing.
                                preventTouch = true;
                                transform.SetParent(gameManager.batteryholder.transform);
                                twpos.from = transform.localPosition;
                                twpos.ResetToBeginning();
                                twpos.PlayForward();

                                // int.Parse throws on text that is not a whole number, so both
                                // labels must hold plain integers.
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
}
