/*
 * Drives one draggable ball: its color code and numeric label, the visuals on press and release,
 * the snap back when it is released off a drop surface, and decoy randomization. Update repaints
 * the sprite every frame from currentColor. Decoys (isFakeBall) get a random color and number at
 * Start, and again whenever the manager's ReshuffleFakeBallsColor flag is set, which LateUpdate
 * then clears.
 */
using UnityEngine;
public class P17_IndividualBallController_MagnificentMagicMix : MonoBehaviour {

    public P17_GameManager_MagicMix gameManager;
    public bool isFakeBall;
    Vector3 DefaultSize;
    /// <summary>
    /// R through O are 0 to 5 and double as indexes into gameManager.ColorList; random picks cast a
    /// ColorList index straight back to this enum.
    /// </summary>
    public enum BallColorCode
    {
        R,B,Y,G,P,O, Colorless
    }
    public BallColorCode currentColor;
    public void GetColorCode (string Code)
    {
        if(Code != null)
        {
            // Enum.Parse throws if Code names no member; only null falls back to Colorless.
            BallColorCode colorToSet = (BallColorCode)System.Enum.Parse(typeof(BallColorCode), Code);
            currentColor = colorToSet;
        }
        else
        {
            currentColor = BallColorCode.Colorless;
        }
    }
    public void AssignVisualValue (int Value)
    {
        this.gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Value.ToString();
    }

    bool isPressing;
    void OnPress (bool pressed)
    {
        this.gameObject.GetComponent<BoxCollider2D>().enabled = !pressed;
        this.gameObject.GetComponent<AudioSource>().PlayOneShot(this.gameObject.GetComponent<AudioSource>().clip);
        this.gameObject.transform.GetChild(1).gameObject.SetActive(pressed);
        this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
        // Scale grows by 0.3 on both press and release, and Update resets it to DefaultSize
        // whenever isPressing is false.
        this.gameObject.transform.localScale += new Vector3(0.3f,0.3f,0f);
        isPressing = pressed;
        if(!pressed)
        {
            // UICamera.lastHit gives the collider under the pointer at release; with none, or one
            // lacking a drop-surface component, the ball returns to its parent and the nearest
            // UIGrid above it re-lays out.
            Collider colliderHit = UICamera.lastHit.collider;
            if(colliderHit == null || colliderHit.GetComponent<P17_CustomDropSurface_MagnificentMagicMix>() == null)
            {
                this.gameObject.transform.localPosition = this.gameObject.transform.parent.transform.position + new Vector3 (0f,0f,-1f);
                UIGrid CurrentGrid = NGUITools.FindInParents<UIGrid>(this.gameObject);
                if (CurrentGrid != null)
                    CurrentGrid.Reposition();
            }
        }
    }
    void ResetColorAndValuesFakeBalls ()
	{
        // Integer Random.Range excludes its max, so every ColorList index can be chosen; the label
        // gets 1 to 99.
        int RandomSelect = Random.Range(0, gameManager.ColorList.Length);
        this.gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[RandomSelect];
        this.gameObject.transform.GetChild (0).GetComponent<UILabel> ().text = Random.Range (1, 100).ToString ();
        currentColor = (BallColorCode)RandomSelect;
	}
    /// <summary>
    /// "Colorless" means pick a random color, and a Value of 0 means a random number from 1 to 99.
    /// </summary>
    public void RedHerringValue (int Value, string MyColorCode)
    {
        if (MyColorCode == "Colorless")
        {
            int RandomSelect = Random.Range(0, gameManager.ColorList.Length);
            this.gameObject.GetComponent<UI2DSprite>().color = gameManager.ColorList[RandomSelect];
            currentColor = (BallColorCode)RandomSelect;
        }
        else
        {
            currentColor = (BallColorCode)System.Enum.Parse(typeof(BallColorCode), MyColorCode);
        }
        if (Value != 0)
        {
            this.gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Value.ToString();
        }
        else
        {
            this.gameObject.transform.GetChild(0).GetComponent<UILabel>().text = Random.Range(1, 100).ToString();
        }
    }
	void Start ()
    {
        DefaultSize = this.gameObject.transform.localScale;
        if(isFakeBall)
            ResetColorAndValuesFakeBalls();
    }
    /// <summary>
    /// Only a decoy that reshuffled sets this, so non-decoy balls never clear the manager's flag.
    /// </summary>
    bool reshuffledThisFrame;
    void LateUpdate ()
    {
        // The shared flag is cleared only after every decoy's Update has had a chance to see it.
        if (reshuffledThisFrame)
        {
            reshuffledThisFrame = false;
            gameManager.ReshuffleFakeBallsColor = false;
        }
    }
    void Update ()
    {
        if (gameManager.ReshuffleFakeBallsColor && isFakeBall)
        {
            ResetColorAndValuesFakeBalls();
            reshuffledThisFrame = true;
        }
        // Child 2 turns on each frame while the ball is a direct child of AnswerPool and not held;
        // OnPress turns it off.
        if ((this.gameObject.transform.parent == gameManager.AnswerPool.transform) && !isPressing)
            this.gameObject.transform.GetChild(2).gameObject.SetActive(true);
        if(!isPressing)
            this.gameObject.transform.localScale = DefaultSize;
        // For example, currentColor G (3) paints ColorList[3].
        if (currentColor == BallColorCode.Colorless) {
            this.gameObject.GetComponent<UI2DSprite> ().color = Color.gray;
		} else if (currentColor == BallColorCode.R) {
            this.gameObject.GetComponent<UI2DSprite> ().color = gameManager.ColorList[(int)BallColorCode.R];
		} else if (currentColor == BallColorCode.B) {
            this.gameObject.GetComponent<UI2DSprite> ().color = gameManager.ColorList[(int)BallColorCode.B];
		} else if (currentColor == BallColorCode.Y) {
            this.gameObject.GetComponent<UI2DSprite> ().color = gameManager.ColorList[(int)BallColorCode.Y];
		} else if (currentColor == BallColorCode.G) {
            this.gameObject.GetComponent<UI2DSprite> ().color = gameManager.ColorList[(int)BallColorCode.G];
		} else if (currentColor == BallColorCode.P) {
            this.gameObject.GetComponent<UI2DSprite> ().color = gameManager.ColorList[(int)BallColorCode.P];
		} else if (currentColor == BallColorCode.O) {
            this.gameObject.GetComponent<UI2DSprite> ().color = gameManager.ColorList[(int)BallColorCode.O];
		} 
	}
}
