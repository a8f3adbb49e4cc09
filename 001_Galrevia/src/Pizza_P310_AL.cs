using System.Collections;
using UnityEngine;

public class Pizza_P310_AL : MonoBehaviour
{
    //Other Variables
    [Header("Other Variables")]
    public GameManager_P310_AL gameManager;                //To refer to some elements in the GameManager object.

    //Core Variables
    [Header("Core Variables")]
    Animator animator = null;                //The Pizza Marker Animator.
    BoxCollider2D boxCollider2D = null;      //The Pizza's BoxCollider 2D.
    public int divisor = 1;                  //The divisor of the current pizza. (1-6)

    #region <!---- SELF-DEFINED METHODS ---->

    // Start is called before the first frame update
    void Start()
    {
        //1. Set variables.
        this.animator = this.transform.GetChild(0).GetComponent<Animator>();
        this.boxCollider2D = this.GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Runs only while no other submit is in progress; a press during one is ignored.
    /// </summary>
    public void Pizza_Pressed()
    {
        StartCoroutine(this.Pizza_Anim());
    }

    /// <summary>
    /// The shared bool_Submitting flag blocks overlapping presses until the 0.6 second wait ends.
    /// </summary>
    IEnumerator Pizza_Anim()
    {
        //==============BUG CASE=================
        if(this.gameManager.bool_Submitting) {
            yield break;
        } else {
            this.gameManager.bool_Submitting = true;
        //=======================================

        this.boxCollider2D.enabled = false;
        // Cycles the divisor 1 to 6 and back, so from 6 the next press gives 1.
        this.divisor++;

        if(this.divisor >= 7)
            this.divisor = 1;

        // Needs animator states named Pizza_Slice1 to Pizza_Slice6 to match the divisor.
        this.animator.Play("Pizza_Slice" + divisor.ToString());

        yield return new WaitForSeconds(0.6f);
        
        //Enable Colliders.
        this.boxCollider2D.enabled = this.gameManager.button_Submit.GetComponent<Animator>().enabled = true;
        // This clear must come last, after the collider and submit button are enabled again.
        this.gameManager.bool_Submitting = false;
        }


    }
    #endregion
}
