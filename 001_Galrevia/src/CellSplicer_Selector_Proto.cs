/*
 * Moves a selector under the pointer while the screen or left mouse button is held, and hands
 * every cell it touches to CellSplicer_Cell_Proto. While nothing is held, each frame it recounts
 * visible cells in both containers into their labels and snaps back to its local origin.
 */
using UnityEngine;

public class CellSplicer_Selector_Proto : MonoBehaviour
{
    private Vector3 currentPos;
    private Vector3 startPos;
    private Vector3 distance;
    public GameManager_P280_Proto gameManagerScript;

    void Start()
    {

    }

    void Update()
    {
        FollowFinger();
    }

    void FollowFinger()
    {
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            // The position comes from Input.mousePosition even for touches, projected through
            // NGUI's main UI camera.
            currentPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            this.transform.position = currentPos;
        }
        else
        {
            if (gameManagerScript != null)
            {
                int labelL = 0;
                int labelR = 0;
                // Child 1 of each container holds the cells. A cell counts when its first child is
                // active and its third child is inactive, the same rule the cells use.
                foreach (Transform item in gameManagerScript.cellContainers.transform.GetChild(0).GetChild(1))
                {
                    if (item.GetChild(0).gameObject.activeSelf == true && !item.transform.GetChild(2).gameObject.activeSelf)
                    {
                        labelL++;
                    }
                }
                foreach (Transform item in gameManagerScript.cellContainers.transform.GetChild(1).GetChild(1))
                {
                    if (item.GetChild(0).gameObject.activeSelf == true && !item.transform.GetChild(2).gameObject.activeSelf)
                    {
                        labelR++;
                    }
                }

                gameManagerScript.containerLUiLabel.text = labelL.ToString();
                gameManagerScript.containerRUiLabel.text = labelR.ToString();
            }

            this.transform.localPosition = Vector3.zero;
        }
    }

    //when Cell gets splitted
    void OnTriggerEnter2D(Collider2D other)
    {
        // Any collider whose name contains Cell must carry CellSplicer_Cell_Proto. Normal cells
        // also hide the hint hand and restart its timer.
        if (other.name.Contains("Cell"))
        {
            if (other.name.Contains("CellNorm"))
            {
                gameManagerScript.hand.SetActive(false);
                gameManagerScript.handbool = true;
                gameManagerScript.handtimer = 0f;
                if (GameSetting.IsNormalGameMode())
                {
                    gameManagerScript.button_Submit.GetComponent<TweenScale>().PlayForward();
                }
            }
            other.GetComponent<CellSplicer_Cell_Proto>().Cell_AnimPlay();
        }
    }
}
