/*
 * A pressable answer button for a battery puzzle. Pressing it raises its draw depth, stops its
 * Animator and plays the manager's click sound. Releasing it restores the depth. Then, if the
 * manager's answer slot holds any child, the manager checks the answer; otherwise the button goes
 * back to its start position under the game panel.
 */
using UnityEngine;

public class P14_BatteryButton : MonoBehaviour {

    private Vector3 startPos;
    public P14_BatteryGameManager gameManager;
	// Use this for initialization
	void Start () 
    {
        // Only x and z come from the scene; y is always -625, so RestartPos lands on that row even
        // if the button began elsewhere.
        startPos = new Vector3(this.transform.localPosition.x, -625, this.transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void RestartPos()
    {
        // Reparenting comes first so startPos is read in the game panel's local space, whatever
        // parent the button had.
        transform.SetParent(gameManager.panelGame.transform);
        transform.localPosition = startPos;
    }

    /// <summary>
    /// Assumes child 2 is a sprite with at least two sprite children and every other child has a
    /// UILabel; a missing component makes GetComponent return null and the depth access throw.
    /// </summary>
    private void AddDepth()
    {
        this.GetComponent<UI2DSprite>().depth = this.GetComponent<UI2DSprite>().depth + 10;
        for(int i=0; i<transform.childCount;i++)
        {
            if(i==2)
            {
                this.transform.GetChild(i).GetComponent<UI2DSprite>().depth = this.transform.GetChild(i).GetComponent<UI2DSprite>().depth + 10;
                this.transform.GetChild(i).GetChild(0).GetComponent<UI2DSprite>().depth = this.transform.GetChild(i).GetChild(0).GetComponent<UI2DSprite>().depth + 10;
                this.transform.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().depth = this.transform.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().depth + 10;
            }
            else
            {
                this.transform.GetChild(i).GetComponent<UILabel>().depth = this.transform.GetChild(i).GetComponent<UILabel>().depth + 10;
            }
        }
    }

    /// <summary>
    /// Subtracts exactly what AddDepth added, so one press followed by one release leaves every
    /// depth as it was, e.g. 5 becomes 15, then 5.
    /// </summary>
    private void ResetDepth()
    {
        this.GetComponent<UI2DSprite>().depth = this.GetComponent<UI2DSprite>().depth - 10;
        for(int i=0; i<transform.childCount;i++)
        {
            if(i==2)
            {
                this.transform.GetChild(i).GetComponent<UI2DSprite>().depth = this.transform.GetChild(i).GetComponent<UI2DSprite>().depth - 10;
                this.transform.GetChild(i).GetChild(0).GetComponent<UI2DSprite>().depth = this.transform.GetChild(i).GetChild(0).GetComponent<UI2DSprite>().depth - 10;
                this.transform.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().depth = this.transform.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().depth - 10;
            }
            else
            {
                this.transform.GetChild(i).GetComponent<UILabel>().depth = this.transform.GetChild(i).GetComponent<UILabel>().depth - 10;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if(isPressed)
        {
            AddDepth();
            this.GetComponent<Animator>().enabled = false;
            gameManager.sfxSource.PlayOneShot(gameManager.s_Click);
        }

        if(!isPressed)
        {
            ResetDepth();
            // Any child in the answer slot counts as an attempt; with none, the button returns
            // home.
            if (gameManager.answerSlot.transform.childCount > 0)
            {
                print("checking answer");
                gameManager.CheckAnswer();
            }
            else
            {
                RestartPos();
            }
        }
    }
}
