using UnityEngine;

public class P17_IndividualBallController_MagicMix : MonoBehaviour
{
    //Reference
    public P17_GameManager_MagicMix gameManager;
    public bool isFakeBall;
    Vector3 DefaultSize;

    //Value Every Ball Have
    //Base Color:-R-B-Y-G-P-O-Colorless
    public enum BallColorCode{R,B,Y,G,P,O,Colorless}
    public BallColorCode currentColor;

    //Others Stuff
    bool isPressing;

    /// <summary>
    /// A null code means Colorless; any other text must match an enum name exactly or Enum.Parse
    /// throws.
    /// </summary>
    public void GetColorCode(string Code)
    {
        if (Code != null)
            currentColor = (BallColorCode)System.Enum.Parse(typeof(BallColorCode), Code);
        else
            currentColor = BallColorCode.Colorless;
    }
    public void AssignVisualValue(int Value)
    {
        gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Value.ToString();
    }
    //OnPress UI Event For Individual Card
    void OnPress(bool pressed)
    {
        // The collider is off while held so the raycast on release hits the surface underneath,
        // not the ball itself.
        gameObject.GetComponent<BoxCollider2D>().enabled = !pressed;
        gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);//Play One shot
        gameObject.transform.GetChild(1).gameObject.SetActive(pressed);//Toggle the activeness of glowing shadow
        gameObject.transform.GetChild(2).gameObject.SetActive(false);//Turning off the glowing of tweening movement
        // Scale grows by 0.3 on press and release alike; Update resets it to DefaultSize once the
        // press ends.
        gameObject.transform.localScale += new Vector3(.3f, .3f, .0f);//Activate visual expansion
        isPressing = pressed;
        if (!pressed)
        {
            // Releasing outside any drop surface sends the ball back to its parent and lets the
            // grid lay it out again.
            Collider col = UICamera.lastHit.collider;

            if (col == null || col.GetComponent<P17_CustomDropSurface_MagicMix>() == null)
            {
                gameObject.transform.localPosition = gameObject.transform.parent.transform.position + new Vector3(0, 0, -1);
                UIGrid grid = NGUITools.FindInParents<UIGrid>(gameObject);

                if (grid != null)
                {
                    grid.Reposition();
                }
            }
       
        }
    }
    void ResetColorAndValuesFakeBalls()
    {
        var ColorChanger = Random.Range(0, gameManager.ColorList.Length);
       
        gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[ColorChanger];//Assign Color To It
        gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Random.Range(1, 100).ToString();//Assigning Random Value To It

        // The color index picked above doubles as the enum value, so ColorList order must match
        // R,B,Y,G,P,O; Update repaints from this code every frame.
        currentColor = (BallColorCode)ColorChanger;
    }
    bool reshuffledThisFrame;
    void LateUpdate()
    {
        // Cleared after every fake ball has had its Update with the flag set.
        if (reshuffledThisFrame)
        {
            reshuffledThisFrame = false;
            gameManager.ReshuffleFakeBallsColor = false;//make it false when you done reset all
        }
    }
    public void RedHerringValue( int Value ,string MyColorCode)//Value
    {
        // A colorless code gets a random colour, kept in currentColor so Update repaints it.
        if (MyColorCode == "Colorless")
        {
            var ColorChanger = Random.Range(0, gameManager.ColorList.Length);
            gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[ColorChanger];
            currentColor = (BallColorCode)ColorChanger;
        }
        else
        {
            currentColor = (BallColorCode)System.Enum.Parse(typeof(BallColorCode), MyColorCode);
        }

        // A zero value means pick a random number from 1 to 99; Random.Range excludes the int
        // upper bound.
        if (Value != 0)
            gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Value.ToString();
        else
            gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Random.Range(1, 100).ToString();
    }
    void Start()
    {
        // Taken before any press, so this is the size Update restores.
        DefaultSize = gameObject.transform.localScale;
        if (isFakeBall)
        {
            ResetColorAndValuesFakeBalls();
        }
    }
    void Update()
    {
        if (gameManager.ReshuffleFakeBallsColor && isFakeBall)
        {
            ResetColorAndValuesFakeBalls();
            reshuffledThisFrame = true;
        }

        // Balls still sitting in AnswerPool get the scaling glow turned back on when not held.
        if (gameObject.transform.parent == gameManager.AnswerPool.transform && !isPressing)//if the card is at the buttom and not being pressing
        {
            gameObject.transform.GetChild(2).gameObject.SetActive(true);//Turning on the glowing of scaling movement
        }

        if (!isPressing)//Make it back to notmal
        {
            gameObject.transform.localScale = DefaultSize;
        }

        // Sprite color is rewritten each frame from currentColor, so colors set directly elsewhere
        // only last until the next Update unless currentColor matches.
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
