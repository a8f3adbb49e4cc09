/*
 * Toggles touched cells in two containers and keeps each container's label showing how many
 * visible cells it holds. A normal cell flips between appearing and disappearing with a sound,
 * then recounts its siblings into the label. A grey cell only spins through a rotation tween and
 * changes no count. Start picks the label from the parent container's name, so that must happen
 * before any normal cell is touched.
 */
using UnityEngine;
using System.Collections;

public class CellSplicer_Cell_Proto : MonoBehaviour
{
    public GameManager_P280_Proto gameManagerScript;
    bool isAnimating;

    private UILabel parentUiLabel;

    void Start()
    {
        // A normal cell must sit directly under ContainerL or ContainerR. Otherwise parentUiLabel
        // is never set.
        if (this.transform.parent.name == "ContainerL")
        {
            parentUiLabel = gameManagerScript.containerLUiLabel;
        }
        else if (this.transform.parent.name == "ContainerR")
        {
            parentUiLabel = gameManagerScript.containerRUiLabel;
        }
    }

    public void Cell_AnimPlay()
    {
        if (this.name.Contains("CellNorm"))
        {
            CellNorm_AnimPlay();
        }
        else if (this.name.Contains("CellGrey"))
        {
            StartCoroutine(CellGrey_AnimPlay());
        }
    }

    // this animation's meant only for CellNorm
    void CellNorm_AnimPlay()
    {
        if (!isAnimating)
        {
            isAnimating = true;
            if (this.transform.GetChild(0).gameObject.activeSelf == true)
            {
                gameObject.GetComponent<Animator>().Play("Cell_Disappear");
                gameObject.GetComponent<AudioSource>().PlayOneShot(gameManagerScript.audio_CellDisappear);
                // The label text is parsed as an integer, and these steps keep it between 1 and
                // 10. For example, 10 stays 10 on appear and 1 stays 1 on disappear.
                if (int.Parse(parentUiLabel.text) > 1)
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
            // Counts siblings whose first child is active and whose third child is inactive, and
            // that count becomes the label text.
            int blabel = 0;
            foreach (Transform item in transform.parent)
            {
                if (item.GetChild(0).gameObject.activeSelf == true && !item.transform.GetChild(2).gameObject.activeSelf)
                {
                    blabel++;
                }
            }
            parentUiLabel.text = blabel.ToString();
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
            // Waits six tween durations, for example 6 × 0.5 s = 3 s. It then stops and rewinds
            // the tween and zeroes the rotation, so the next spin starts level.
            for (int i = 0; i < 6; i++)
            {
                yield return new WaitForSeconds(tweenRot.duration);
            }
            tweenRot.enabled = false;
            tweenRot.ResetToBeginning();
            transform.localEulerAngles = Vector3.zero;
            isAnimating = false;
        }
    }
}
