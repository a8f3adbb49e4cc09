/*
 * Allows dragging only while any assigned factory manager is at step 0, pinning the object to the
 * height it had in Awake and clamping its local x to ±restrictPosX; Update re-checks the managers
 * every frame.
 */
using UnityEngine;

public class DraggableCollectionBin : MonoBehaviour
{
    public GameManager_DatalienFactory gameManager;
    public GameManager_DatabarFactory gameManager2;
    public GameManager_DatalienFactoryV2 gameManager3;
    public GameManager_DatabarFactoryV2 gameManager4;
    private UIDragObject dBox;
    [HideInInspector]
    public bool lockMovementY;
    private bool isLocked;
    [HideInInspector]
    public float currentPosY;
    public float restrictPosX = 550;

    private void Awake()
    {
        dBox = GetComponent<UIDragObject>();
        // Captured once, so the pinned height is the Awake height unless currentPosY is set from
        // outside.
        currentPosY = transform.localPosition.y;
    }

    void Update()
    {
        if ((gameManager != null && gameManager.currentStep == 0) || (gameManager2 != null && gameManager2.currentStep == 0) || (gameManager3 != null && gameManager3.currentStep == 0) || (gameManager4 != null && gameManager4.currentStep == 0))
        {
            dBox.enabled = lockMovementY = true;
        }
        else
        {
            dBox.enabled = lockMovementY = false;
        }

        if (lockMovementY)
        {
            // The first locked frame only sets isLocked, so clamping begins on the second
            // consecutive step-0 frame.
            if (isLocked)
            {
                Vector3 tempPos = transform.localPosition;
                // With the default 550, an x of 700 becomes 550 and -900 becomes -550.
                tempPos.x = Mathf.Clamp(tempPos.x, -restrictPosX, restrictPosX);
                tempPos.y = currentPosY;
                transform.localPosition = tempPos;
            }
            else
            {
                isLocked = true;
            }
        }
        else
        {
            isLocked = false;
        }
    }
}
