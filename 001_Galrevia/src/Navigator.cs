/*
 * Moves a character along a chain of path nodes on a draggable map and restores its position and
 * zone unlocks from the static progress values in Quest_Prototype_YN. Start collects the
 * PathNode_YN children in hierarchy order, numbers them, and sets each game node's locks. It then
 * places the character on the saved node and starts the intro coroutine. A move request sets the
 * target and takes the first step at once. Update then calls MovingCharacter every frame until the
 * target is reached, which shows that node's description and writes the index back. Update also
 * clamps the dragged map and shows or hides the back button by the map's height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Navigator : MonoBehaviour
{
    public GameObject cameraObj;
    public GameObject characterObjectParent;
    public GameObject maleCharacterObject;
    public GameObject femaleCharacterObject;
    Animator characterAnimator;
    public GameObject loadingPanel;
    public GameObject draggedMapObject;
    public bool isDraggingMap;
    public AudioSource BGM;
    public AudioClip openningClip;
    public Vector3 cameraOffset;
    public AudioSource audioSource;

    [Header("MOVEMENT")]
    public int targetLocationIndex;
    public int currentLocationIndex;
    public bool isAbleGaming;
    public bool isMoving;
    public bool isOnGameLevel;
    public bool isGoUp;
    public float timeToReach;
    public float speed;
    public float time;

    [Header("PATH and ZONE")]
    public GameObject pathObject;
    public List<PathNode_YN> pathNodeScriptList = new List<PathNode_YN>();
    public List<PathNode_YN> gameNodeScriptList = new List<PathNode_YN>();
    public GameObject zoneCoverPanel;
    public GameObject backRocketButtonObject;

    [Header("DIALOGUE")]
    public GameObject guideCharacter;
    public GameObject guideDialogue;
    public GameObject dialogueObject;

    void Start()
    {
        audioSource.GetComponent<AudioSource>();
        characterAnimator = maleCharacterObject.GetComponent <Animator>();
        draggedMapObject.transform.localPosition = new Vector3(0, 1000, 0);
        backRocketButtonObject.transform.localScale = Vector3.zero;

        // Captured from the scene layout before anything moves; CameraFollow uses only its y
        // component.
        cameraOffset = cameraObj.transform.localPosition - characterObjectParent.transform.localPosition;

        // path and zone
        int count = 0;
        // Child order in the hierarchy decides pathIndex, so reordering nodes in the scene changes
        // every index used for saving and moving.
        foreach (var node in pathObject.GetComponentsInChildren<PathNode_YN>())
        {
            pathNodeScriptList.Add(node);
            pathNodeScriptList[count].pathIndex = count;
            if (node.isGame)
            {
                gameNodeScriptList.Add(node);
                node.SetIsLocked(true); //set lock state
            }
            count++;
        }
        // gameNodeScriptList counts game nodes only, so index 2 here is the third game node, not
        // path index 2. The code below needs at least five game nodes.
        gameNodeScriptList[0].SetIsLocked(false);
        gameNodeScriptList[1].SetIsLocked(false);

        if (!Quest_Prototype_YN.currentIsUnlockNewZone)
        {
            zoneCoverPanel.SetActive(true);
            gameNodeScriptList[2].SetIsLockedZone(2, true);
            gameNodeScriptList[3].SetIsLockedZone(2, true);
            gameNodeScriptList[4].SetIsLockedZone(2, true);

            gameNodeScriptList[2].SetIsLocked(true);
        }
        // When the zone flag is set but currentGamePlayed is 0 or 1, neither block runs. The third
        // game node then stays locked from the loop, and for currentGamePlayed == 1 StartScene
        // later plays its unlock animation.
        if (Quest_Prototype_YN.currentIsUnlockNewZone && Quest_Prototype_YN.currentGamePlayed > 1)
        {
            zoneCoverPanel.SetActive(false);
            gameNodeScriptList[2].SetIsLockedZone(2, false);
            gameNodeScriptList[3].SetIsLockedZone(2, false);
            gameNodeScriptList[4].SetIsLockedZone(2, false);

            gameNodeScriptList[2].SetIsLocked(false); 
        }

        // isMoving is still false, so this target does nothing until a move request arrives.
        targetLocationIndex = 0;
        currentLocationIndex = Quest_Prototype_YN.currentCharLocationIndex;
        // The saved index must lie inside pathNodeScriptList, or this lookup fails.
        characterObjectParent.transform.localPosition = pathNodeScriptList[currentLocationIndex].transform.localPosition;

        isDraggingMap = false;
        loadingPanel.SetActive(false);

        StartCoroutine(StartScene());
    }

    IEnumerator StartScene()
    {
        // Runs only on the very first visit. The first tween targets the position just set, so it
        // acts as a 0.5 s hold before the map slides back up to 1000.
        if(!Quest_Prototype_YN.currentIsUnlockNewZone && Quest_Prototype_YN.currentGamePlayed == 0)
        {
            draggedMapObject.transform.localPosition = new Vector3(0, -200, 0);
            yield return new WaitForSeconds(1f);
            TweenPosition.Begin(draggedMapObject, 0.5f, new Vector3(0, -200, 0));
            yield return new WaitForSeconds(0.8f);
            TweenPosition.Begin(draggedMapObject, 0.5f, new Vector3(0, 1000, 0));
        }

        characterAnimator.enabled = true;
        characterAnimator.Play("CharacterAppear", -1, 0f);
        guideCharacter.GetComponent<TweenPosition>().PlayForward();
        guideDialogue.GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(0.5f);
        audioSource.clip = openningClip;
        audioSource.Play();
        yield return new WaitForSeconds(openningClip.length);
        // Set only after the opening clip has played in full; the dialogue close and the
        // back-button toggle in Update wait for it.
        isAbleGaming = true;

        // On the first return after the zone is unlocked, the cover fades out and the third game
        // node plays its unlock animation.
        if (Quest_Prototype_YN.currentIsUnlockNewZone && Quest_Prototype_YN.currentGamePlayed == 1)
        {
            TweenAlpha.Begin(zoneCoverPanel, 0.5f, 0, 0).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(0.8f);
            zoneCoverPanel.SetActive(false);
            gameNodeScriptList[2].PlayUnlockedAnimation();
        }
    }

    /// <summary>
    /// Takes the first step right away, so MovingCharacter starts by walking to the neighbouring
    /// node. If the target equals the current index, nothing changes and the next frame counts as
    /// an arrival, which reopens that node's description.
    /// </summary>
    public void MoveToSelectedGame(int in_targetIndex)
    {
        targetLocationIndex = in_targetIndex;

        if (targetLocationIndex > currentLocationIndex)
        {
            currentLocationIndex++;
            isGoUp = true;
        }
        else if (targetLocationIndex < currentLocationIndex && currentLocationIndex != 0)
        {
            currentLocationIndex--;
            isGoUp = false;
        }
        OffAllGameDescriptionPanels();
        isMoving = true;

        characterAnimator.Play("CharacterRunRight", -1, 0f);
    }

    /// <summary>
    /// Works from the currentLocationIndex and targetLocationIndex fields, heading one node at a
    /// time toward the target.
    /// </summary>
    void MovingCharacter(int index)
    {
        // MoveTowards advances at most speed × deltaTime per frame and never overshoots the node.
        characterObjectParent.transform.localPosition = Vector3.MoveTowards(characterObjectParent.transform.localPosition, pathNodeScriptList[currentLocationIndex].transform.localPosition, speed * Time.deltaTime);
        // Vector2.Distance drops z, so only x and y count toward arrival, which happens within 1
        // unit.
        float dist = Vector2.Distance(characterObjectParent.transform.localPosition, pathNodeScriptList[currentLocationIndex].transform.localPosition);

        if (dist <= 1) //arrived current game index
        {
            if (currentLocationIndex != targetLocationIndex) //target index not reach yet
            {
                if (isGoUp)
                {
                    currentLocationIndex++;
                    // A game node that is not the target is skipped by one more step. For example,
                    // with node 1 a game node, moving from 0 to 4 goes from 0 to 2 directly.
                    if(pathNodeScriptList[currentLocationIndex].isGame)
                    {
                        if(pathNodeScriptList[currentLocationIndex].pathIndex != targetLocationIndex)
                        {
                            currentLocationIndex++;
                        } 
                    }
                }
                else //go down
                {
                    currentLocationIndex--;
                    if (pathNodeScriptList[currentLocationIndex].isGame)
                    {
                        if (pathNodeScriptList[currentLocationIndex].pathIndex != targetLocationIndex)
                        {
                            currentLocationIndex--;
                        }
                    }
                }

                // Scale x of 1 faces right toward a node further right, and -1 mirrors the
                // character to face left.
                if (characterObjectParent.transform.localPosition.x < pathNodeScriptList[currentLocationIndex].transform.localPosition.x)
                {
                    characterObjectParent.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    characterObjectParent.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            else
            {
                // Arrival: snap exactly onto the node and reset facing. Only game nodes open their
                // description and save the index, so a stop on a plain node is not persisted.
                isMoving = false;
                characterObjectParent.transform.localPosition = pathNodeScriptList[currentLocationIndex].transform.localPosition;
                characterObjectParent.transform.localScale = new Vector3(1, 1, 1);
                characterAnimator.Play("CharacterIdle", -1, 0f);
                isOnGameLevel = true;

                if (pathNodeScriptList[currentLocationIndex].isGame)
                {
                    pathNodeScriptList[currentLocationIndex].OnOffDescriptionPanel(true);
                    Quest_Prototype_YN.SetUpCharPathNodeIndex(currentLocationIndex);
                }
            }
        }
    }

    public void OffAllGameDescriptionPanels()
    {
        foreach (var node in pathNodeScriptList)
        {
            if (node.isGame)
            {
                node.OnOffDescriptionPanel(false);
            }
        }
    }

    void CameraFollow()
    {
        // Only y follows the character; x and z keep the camera's current values.
        cameraObj.transform.localPosition = new Vector3(cameraObj.transform.localPosition.x,characterObjectParent.transform.localPosition.y + cameraOffset.y, cameraObj.transform.localPosition.z);
    }

    void OnOffCharacterRunningAnimation(bool in_isRunning)
    {
        if (in_isRunning)
        {
            characterAnimator.Play("CharacterRunRight", -1, 0f);
        }
    }

    void Update()
    {
        if (isMoving)
        {
            MovingCharacter(targetLocationIndex);
        }

        if (isDraggingMap)
        {
            Vector3 mapPos = draggedMapObject.transform.localPosition;
            // While the press is held the map's y is kept in [-200, 1000]; for example 1200
            // becomes 1000.
            mapPos.y = Mathf.Clamp(mapPos.y, -200, 1000);
            draggedMapObject.transform.localPosition = mapPos;
        }

        if (isAbleGaming)
        {
            // Below 450 the back button scales up, otherwise down. Begin is called every frame
            // with the same target.
            if (draggedMapObject.transform.localPosition.y < 450)
            {
                TweenScale.Begin(backRocketButtonObject, 0.1f, Vector3.one);
            }
            else
            {
                TweenScale.Begin(backRocketButtonObject, 0.1f, Vector3.zero);
            }
        }
    }

    public void OnClickOffDialogue()
    {
        if (isAbleGaming)
        {
            StartCoroutine(ICloseDialogue());
        }
    }

    IEnumerator ICloseDialogue()
    {
        guideCharacter.GetComponent<TweenPosition>().PlayReverse();
        guideDialogue.GetComponent<TweenPosition>().PlayReverse();
        // Waits for the reverse tweens to finish before deactivating the dialogue.
        yield return new WaitForSeconds(1);
        dialogueObject.SetActive(false);
    }


    #region drage_map

    public void OnPressDragMap()
    {
        isDraggingMap = true;
    }

    public void OnReleaseDragMap()
    {
        isDraggingMap = false;
    }

    public void OnClickBackRocketButton()
    {
        // Slides the map back to its top position and walks the character back to path index 0.
        TweenPosition.Begin(draggedMapObject, 0.3f, new Vector3(0, 1000, 0));
        MoveToSelectedGame(0);
    }
    #endregion
}
