/*
 * Controls one draggable numbered ball: its color code, its label value and how it reacts to press
 * and drop, with decoy balls getting random colors and values. The ball reads ColorList,
 * AnswerPool and the shared ReshuffleFakeBallsColor flag from the game manager. When that flag is
 * set, each decoy reshuffles in Update, and the ones that did so clear the flag in LateUpdate.
 * Update also restores the resting scale and repaints the sprite from currentColor every frame.
 */
using UnityEngine;

public class P17_IndividualBallController : MonoBehaviour
{
    public P17_GameManager_MagicMix gameManager;
    public bool isFakeBall;
    private Vector3 DefaultSize;

    public BallColorCode currentColor;

    private bool isPressing;

    /// <summary>
    /// Members R through O follow the same order as ColorList indices 0 to 5, and both the random
    /// casts and the repaint in Update rely on this.
    /// </summary>
    public enum BallColorCode
    {
        R,
        B,
        Y,
        G,
        P,
        O,
        Colorless
    }

    public void GetColorCode(string Code)
    {
        if (Code != null)
        {
            // Enum.Parse takes a member name such as "B"; a name that is not in the enum throws.
            currentColor = (BallColorCode)System.Enum.Parse(typeof(BallColorCode), Code);
        }
        else
        {
            currentColor = BallColorCode.Colorless;
        }
        

    }
    public void AssignVisualValue(int Value)
    {
        gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Value.ToString();
    }

    void OnPress(bool pressed)
    {
        // The collider is off while the ball is held so the drop raycast can reach the surface
        // under it. Scale grows on both press and release, but Update resets it to DefaultSize
        // whenever the ball is not pressed.
        gameObject.GetComponent<BoxCollider2D>().enabled = !pressed;
        gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
        gameObject.transform.GetChild(1).gameObject.SetActive(pressed);
        gameObject.transform.GetChild(2).gameObject.SetActive(false);
        gameObject.transform.localScale += new Vector3(0.3f, 0.3f, 0);
        isPressing = pressed;
        if (!pressed)
        {
            Collider col = UICamera.lastHit.collider;
            // Releasing over anything but a drop surface snaps the ball back to its parent and
            // lets the nearest parent grid lay it out again.
            if (col == null || col.GetComponent<P17_CustomDropSurface>() == null)
            {
                gameObject.transform.localPosition = gameObject.transform.parent.transform.position + new Vector3(0, 0, -1f);
                UIGrid grid = NGUITools.FindInParents<UIGrid>(gameObject);

                if (grid != null)
                    grid.Reposition();
            }
        }
    }

    private void ResetColorAndValuesFakeBalls()
    {
        int randomColorValue = Random.Range(0, gameManager.ColorList.Length);

        gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[randomColorValue];
        // Random.Range with int bounds excludes the upper one, so labels run from 1 to 20.
        gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Random.Range(1, 21).ToString();

        currentColor = (BallColorCode)randomColorValue;
    }

    private bool reshuffledThisFrame;

    private void LateUpdate()
    {
        // The shared flag is cleared only after every decoy's Update has seen it set.
        if (reshuffledThisFrame)
        {
            reshuffledThisFrame = false;
            gameManager.ReshuffleFakeBallsColor = false;
        }
    }

    public void RedHerringValue(int Value, string MyColorCode)
    {
        if (MyColorCode == "Colorless")
        {
            int randomColorValue = Random.Range(0, gameManager.ColorList.Length);

            gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[randomColorValue];
            currentColor = (BallColorCode)randomColorValue;

        }
        else
        {
            currentColor = (BallColorCode)System.Enum.Parse(typeof(BallColorCode), MyColorCode);
        }

        // A Value of 0 means no value was given, so a random label from 1 to 20 is used instead.
        if (Value != 0)
        {
            gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Value.ToString();
        }
        else
        {
            gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Random.Range(1, 21).ToString();
        }
        
    }

    private void Start()
    {
        DefaultSize = gameObject.transform.localScale;


        if (isFakeBall)
        {
            ResetColorAndValuesFakeBalls();
        }
    }

    private void Update()
    {
        if (gameManager.ReshuffleFakeBallsColor && isFakeBall)
        {
            ResetColorAndValuesFakeBalls();
            reshuffledThisFrame = true;
        }

        // Child 2 is shown only while the ball rests in the answer pool; OnPress hides it.
        if(gameObject.transform.parent == gameManager.AnswerPool.transform && isPressing == false)
        {
            gameObject.transform.GetChild(2).gameObject.SetActive(true);
        }
        if (isPressing == false)
        {
            gameObject.transform.localScale = DefaultSize;
        }

        if (currentColor == BallColorCode.Colorless)
        {
            gameObject.GetComponent<UI2DSprite>().color = Color.gray;
        }
        else if (currentColor == BallColorCode.R)
        {
            gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[0];

        }
        else if (currentColor == BallColorCode.B)
        {
            gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[1];

        }
        else if (currentColor == BallColorCode.Y)
        {
            gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[2];

        }
        else if (currentColor == BallColorCode.G)
        {
            gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[3];

        }
        else if (currentColor == BallColorCode.P)
        {
            gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[4];

        }
        else if (currentColor == BallColorCode.O)
        {
            gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[5];

        }
    }
}
