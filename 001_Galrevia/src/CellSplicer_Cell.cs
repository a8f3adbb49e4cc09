/*
 * Handles taps on a cell in one of two containers: a normal cell toggles between shown and hidden
 * with an animation and sound, then rewrites its container's label with a count, while a grey cell
 * only jiggles for a fixed time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CellSplicer_Cell : MonoBehaviour
{
    public GameManager_P280 gameManagerScript;
    bool isAnimating = false;
    /// <summary>
    /// Chosen once in Start from the parent's exact name; stays null if the parent is neither
    /// container.
    /// </summary>
    UILabel parentUiLabel;
    
    // Start is called before the first frame update
    void Start()
    {
        if(transform.parent.name == "ContainerL")
        {
            parentUiLabel = gameManagerScript.containerLUiLabel;
        }
        else if(transform.parent.name == "ContainerR")
        {
            parentUiLabel = gameManagerScript.containerRUiLabel;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Cell_AnimPlay()
    {
        // The behaviour is picked by a substring of the object's own name; a name with neither
        // part does nothing.
        if (name.Contains("CellNorm"))
        {
            CellNorm_AnimPlay();
        }
        else if (name.Contains("CellGrey"))
        {
            StartCoroutine(CellGrey_AnimPlay());
        }
    }

    void CellNorm_AnimPlay()
    {
        if (!isAnimating)
        {
            isAnimating = true;
            // An active child 0 means the cell is currently shown, so the tap hides it; otherwise
            // the tap shows it.
            if (transform.GetChild(0).gameObject.activeSelf)
            {
                gameObject.GetComponent<Animator>().Play("Cell_Disappear");
                gameObject.GetComponent<AudioSource>().PlayOneShot(gameManagerScript.audio_CellDisappear);
                if(int.Parse(parentUiLabel.text) > 1)
                {
                    parentUiLabel.text = (int.Parse(parentUiLabel.text) - 1).ToString();
                }
            }
            else
            {
                gameObject.GetComponent<Animator>().Play("Cell_Appear");
                gameObject.GetComponent<AudioSource>().PlayOneShot(gameManagerScript.audio_CellAppear);
                if (int.Parse(parentUiLabel.text) < 10)
                {
                    parentUiLabel.text = (int.Parse(parentUiLabel.text) + 1).ToString();
                }
            }

            // The label is then recounted: a sibling counts when its child 0 is active and its
            // child 2 is inactive, so three shown cells, one with child 2 active, give 2,
            // replacing the value adjusted above.
            int perfected = 0;

            foreach (Transform child in transform.parent)
            {
                if (child.GetChild(0).gameObject.activeSelf && !child.transform.GetChild(2).gameObject.activeSelf)
                {
                    perfected += 1;
                }
            }

            parentUiLabel.text = perfected.ToString();

            isAnimating = false;
        }
    }

    IEnumerator CellGrey_AnimPlay()
    {
        if (!isAnimating)
        {
            isAnimating = true;
            TweenRotation tweenRot = GetComponent<TweenRotation>();
            tweenRot.enabled = true;
            gameObject.GetComponent<AudioSource>().PlayOneShot(gameManagerScript.audio_CellJiggle);
            // Six waits of one tween duration each, so a duration of 0.2 s gives 1.2 s of
            // jiggling, during which further taps are ignored.
            for (int i = 0; i < 6; i ++)
            {
                yield return new WaitForSeconds(tweenRot.duration);
            }
            // The tween is stopped and reset and the rotation zeroed, so the next jiggle starts
            // from rest.
            tweenRot.enabled = false;
            tweenRot.ResetToBeginning();
            transform.localEulerAngles = Vector3.zero;
            isAnimating = false;
        }
    }
}
