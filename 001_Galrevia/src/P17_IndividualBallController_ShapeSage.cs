/*
 * Controls one draggable ball that carries a shape index and a color code and repaints itself from
 * the game manager every frame. Update maps currentColor to ColorList entries 0 through 5 in enum
 * order, or to grey for Colorless, and snaps the scale back to DefaultSize whenever the ball is
 * not pressed. Fake balls pick a random color and shape in Start, and again whenever the manager's
 * ReshuffleFakeBallsColor flag is set; a ball that reshuffled clears that flag in LateUpdate.
 * Releasing a ball anywhere but on a P17_CustomDropSurface_ShapeSage sends it back to its parent
 * and repositions the enclosing grid.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class P17_IndividualBallController_ShapeSage : MonoBehaviour
{
    public P17_GameManager_ShapeSage gameManager;

    public bool isFakeBall;

    public int ShapeCode;
    Vector3 DefaultSize;

    public enum BallColorCode { R, B, Y, G, P, O,Colorless}
    public BallColorCode currentColor;


    bool isPressing;

    /// <summary>
    /// Code must exactly match an enum name such as "R" or "O", or Enum.Parse throws; null gives
    /// Colorless.
    /// </summary>
    public void GetColorCode(string Code)
    {
        if (Code != null)
        {
            currentColor = ((BallColorCode)Enum.Parse(typeof(BallColorCode), Code));
        }
        else
        {
            currentColor = BallColorCode.Colorless;
        }
        
       
    }

    public void AssignVisualValue(int Value)
    {
        ShapeCode = Value;
        AssignShapeSprite(ShapeCode);
    }

    //We want to get the correct shape sprite from Scriptable Object List...
    private void AssignShapeSprite(int ShapeCode)
    {
        gameObject.GetComponent<UI2DSprite>().sprite2D = gameManager.ShapeSprites[ShapeCode];
    }

    /// <summary>
    /// The collider is off while held, so UICamera.lastHit on release finds the surface underneath
    /// rather than this ball. Scale grows by 0.3 on both press and release, but Update restores
    /// DefaultSize once isPressing is false.
    /// </summary>
    private void OnPress(bool pressed)
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = !pressed;
        gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
        gameObject.transform.localScale += new Vector3(0.3f, 0.3f, 0);
        isPressing = pressed;

        //According to the drag and drop module....
        if (!pressed)
        {
            Collider col = UICamera.lastHit.collider;
            //...These are the default code block taken from NGUI's drag and drop module....
            if (col == null || col.GetComponent<P17_CustomDropSurface_ShapeSage>() == null)
            {

                gameObject.transform.localPosition = gameObject.transform.parent.transform.position + new Vector3(0f, 0f, -1f);
                UIGrid grid = NGUITools.FindInParents<UIGrid>(gameObject);

                if (grid != null)
                {
                    grid.Reposition();
                }

            }


        }


    }

    //We are only using Fake balls for now.
    void ResetColorAndValuesFakeBalls()
    {
        // The random index doubles as the enum value, so ColorList order must follow R, B, Y, G,
        // P, O for Update to show the same color; for example, index 2 gives Y and ColorList[2].
        // The shape is drawn from 1 to 6, since the int Range upper bound is exclusive, and
        // ShapeCode is left unchanged.
        int RandomColorRange = UnityEngine.Random.Range(0, gameManager.ColorList.Length);


        gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[RandomColorRange];
        AssignShapeSprite(UnityEngine.Random.Range(1, 7));//We have 6 Sprites


        currentColor = (BallColorCode)RandomColorRange;

    }

    // The shared flag is cleared only after every tile's Update has seen it set.
    bool reshuffledThisFrame;
    /// <summary>
    /// Only a fake ball that reshuffled clears the flag, so with no fake balls the flag stays set.
    /// </summary>
    void LateUpdate()
    {
        if (reshuffledThisFrame)
        {
            reshuffledThisFrame = false;
            gameManager.ReshuffleFakeBallsColor = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        DefaultSize = gameObject.transform.localScale;

        if (isFakeBall)
        {
            ResetColorAndValuesFakeBalls();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //This resets any scoops....
        if (gameManager.ReshuffleFakeBallsColor)
        {
            if (isFakeBall)
            {
                ResetColorAndValuesFakeBalls();
                reshuffledThisFrame = true;
            }

        }

        if (!isPressing)
        {
            gameObject.transform.localScale = DefaultSize;
        }

        switch (currentColor)
        {
            case BallColorCode.Colorless:
                this.gameObject.GetComponent<UI2DSprite>().color = Color.grey;
                break;
            case BallColorCode.R:
                this.gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[0];
                break;
            case BallColorCode.B:
                this.gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[1];
                break;
            case BallColorCode.Y:
                this.gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[2];
                break;
            case BallColorCode.G:
                this.gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[3];
                break;
            case BallColorCode.P:
                this.gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[4];
                break;
            case BallColorCode.O:
                this.gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[5];
                break;
        }
        
    }
}
