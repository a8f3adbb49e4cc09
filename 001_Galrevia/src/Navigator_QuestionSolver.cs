/*
 * Runs a level map on which a character walks along path nodes gathered from pathObject in
 * hierarchy order. Start indexes those nodes, locks every game and placeholder node except the
 * first two, and places the character at the node saved in
 * DataStorage_QuestionSolver.currentUserLevel. StartScene then plays an intro and sets
 * isAbleGaming, and it unlocks the third game node if a lesson was finished. A node click calls
 * MoveToSelectedGame to set a target and a first step, after which Update calls MovingCharacter
 * every frame until arrival. Update also clamps the dragged map and shows the back button when the
 * map is scrolled low.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Navigator_QuestionSolver : MonoBehaviour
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
    public int targetLocationIndex; // -> DEFAULT 0
    public int currentLocationIndex;
    public bool isAbleGaming;

    public bool isMoving;
    public bool isOnGameLevel;
    public bool isGoUp;
    public float timeToReach;
    public float speed;
    public float time;

    /// <summary>
    /// pathNodeScriptList holds every node in order. gameNodeScriptList holds only game and
    /// placeholder nodes, so its indices differ from path indices.
    /// </summary>
    public List<PathNode_QuestionSolver> pathNodeScriptList = new List<PathNode_QuestionSolver>();
    public List<PathNode_QuestionSolver> gameNodeScriptList = new List<PathNode_QuestionSolver>();

    [Header("PATH and ZONE")]
    public GameObject pathObject;
    public GameObject zoneCoverPanel;

    public GameObject backRocketButtonObject;

    [Header("DIALOGUE")]
    public GameObject guideCharacter;
    public GameObject guideDialogue;
    public GameObject dialogueObject;

    void Start()
    {
        AudioSource playingAudioSource = audioSource.GetComponent<AudioSource>();

        characterAnimator = maleCharacterObject.GetComponent<Animator>();

        draggedMapObject.transform.localPosition = new Vector3(0f, 1000f, 0f);
        backRocketButtonObject.transform.localScale = Vector3.zero;

        // Records the camera's offset from the character at startup.
        cameraOffset = cameraObj.transform.localPosition - characterObjectParent.transform.localPosition;

        int index = 0;

        foreach (var item in pathObject.GetComponentsInChildren<PathNode_QuestionSolver>())
        {
            pathNodeScriptList.Add(item);
            // Each node's pathIndex equals its position in pathNodeScriptList. MovingCharacter
            // relies on this when it compares pathIndex to the target.
            pathNodeScriptList[index].pathIndex = index;

            if (item.isGame || item.isPlaceHolder)
            {
                gameNodeScriptList.Add(item);
                item.SetIsLocked(true);
            }

            index++;
        }

        // This requires at least two game or placeholder nodes under pathObject, or the list index
        // goes out of range.
        gameNodeScriptList[0].SetIsLocked(false);
        gameNodeScriptList[1].SetIsLocked(false);

        targetLocationIndex = 0;

        // A static int that was never set is 0, so a first visit starts at the first path node.
        currentLocationIndex = DataStorage_QuestionSolver.currentUserLevel;

        characterObjectParent.transform.localPosition = pathNodeScriptList[currentLocationIndex].transform.localPosition;

        isDraggingMap = false;

        loadingPanel.SetActive(false);
        StartCoroutine(StartScene());
    }

    IEnumerator StartScene()
    {
        // The map starts at y -200 and tweens up to 1000 after the pause, which shows the lower
        // part of the map briefly before the intro plays.
        draggedMapObject.transform.localPosition = new Vector3(0f, -200f, 0f);

        yield return new WaitForSeconds(1f);

        TweenPosition.Begin(draggedMapObject, 0.5f, new Vector3(0f, -200f, 0f));

        yield return new WaitForSeconds(0.8f);

        TweenPosition.Begin(draggedMapObject, 0.5f, new Vector3(0f, 1000f, 0f));
        characterAnimator.enabled = true;
        characterAnimator.Play("CharacterAppear", -1, 0f);
        guideCharacter.GetComponent<TweenPosition>().PlayForward();
        guideDialogue.GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(0.5f);

        audioSource.clip = openningClip;
        audioSource.Play();

        // Gaming stays disabled until the whole opening clip has played, so clicks on the dialogue
        // before then do nothing.
        yield return new WaitForSeconds(openningClip.length);

        isAbleGaming = true;

        if (DataStorage_QuestionSolver.currentGamePlayed == 1)
        {
            // Fades the zone cover to alpha 0. Then the third entry in gameNodeScriptList, which
            // must exist, plays its unlock animation.
            TweenAlpha.Begin(zoneCoverPanel, 0.5f, 0f, 0f).method = UITweener.Method.EaseInOut;

            yield return new WaitForSeconds(0.8f);

            gameNodeScriptList[2].PlayUnlockedAnimation();
        }
    }

    /// <summary>
    /// Takes only the first step toward the target. For example, from node 2 toward node 5,
    /// currentLocationIndex becomes 3 with isGoUp true, and MovingCharacter handles the remaining
    /// steps. If the target equals the current node, nothing steps and the character arrives at
    /// once, reopening that node's panel.
    /// </summary>
    public void MoveToSelectedGame(int in_targetIndex)
    {
        targetLocationIndex = in_targetIndex;

        if (targetLocationIndex > currentLocationIndex)
        {
            currentLocationIndex++;
            isGoUp = true;
        }
        else if (targetLocationIndex < currentLocationIndex)
        {
            // This check keeps the index from going below zero when stepping down.
            if (currentLocationIndex != 0)
            {
                currentLocationIndex--;
                isGoUp = false;
            }
        }

        OffAllGameDescriptionPanels();

        isMoving = true;
        characterAnimator.Play("CharacterRunRight", -1, 0f);
    }

    /// <summary>
    /// Moves at speed units per second toward the node at currentLocationIndex. Within 1 unit, it
    /// either advances one node toward targetLocationIndex or, if that node is the target, snaps to
    /// it and stops.
    /// </summary>
    void MovingCharacter(int index)
    {
        characterObjectParent.transform.localPosition = Vector3.MoveTowards(characterObjectParent.transform.localPosition, pathNodeScriptList[currentLocationIndex].transform.localPosition, speed * Time.deltaTime);
        float distance = Vector2.Distance(characterObjectParent.transform.localPosition, pathNodeScriptList[currentLocationIndex].transform.localPosition);

        if (distance <= 1f)
        {
            if (currentLocationIndex != targetLocationIndex)
            {
                if (isGoUp)
                {
                    currentLocationIndex++;

                    // A game node that is not the target is stepped over. For example, going up
                    // from 3 toward 6 when node 4 is a game node, the next waypoint becomes 5
                    // directly.
                    if (pathNodeScriptList[currentLocationIndex].isGame)
                    {
                        if (pathNodeScriptList[currentLocationIndex].pathIndex != targetLocationIndex)
                        {
                            currentLocationIndex++;
                        }
                    }
                }
                else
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

                // Flips the character horizontally so it faces the next waypoint. A negative x
                // scale faces left.
                if (characterObjectParent.transform.localPosition.x < pathNodeScriptList[currentLocationIndex].transform.localPosition.x)
                {
                    characterObjectParent.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    characterObjectParent.transform.localScale = new Vector3(-1f, 1f, 1f);
                }
            }
            else
            {
                // On arrival, the character is snapped onto the node and turned to face right
                // before idling, which also clears any flip left from walking left.
                isMoving = false;
                characterObjectParent.transform.localPosition = pathNodeScriptList[currentLocationIndex].transform.localPosition;
                characterObjectParent.transform.localScale = new Vector3(1f, 1f, 1f);
                characterAnimator.Play("CharacterIdle", -1, 0f);

                isOnGameLevel = true;

                if (pathNodeScriptList[currentLocationIndex].isGame)
                {
                    pathNodeScriptList[currentLocationIndex].OnOffDescriptionPanel(true);

                    // Only game nodes save their index. A saved placeholder index would put the
                    // character on a non-game node in the next scene.
                    DataStorage_QuestionSolver.SetUpCharPathNodeIndex(currentLocationIndex);
                }
            }
        }

    }

    public void OffAllGameDescriptionPanels()
    {
        foreach (PathNode_QuestionSolver item in pathNodeScriptList)
        {
            if (item.isGame)
            {
                item.OnOffDescriptionPanel(false);
            }
        }
    }

    void CameraFollow()
    {
        cameraObj.transform.localPosition = new Vector3(cameraObj.transform.localPosition.x, characterObjectParent.transform.localPosition.y + cameraOffset.y, cameraObj.transform.localPosition.z);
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
            Vector3 setPos = draggedMapObject.transform.localPosition;
            // The clamp range matches the -200 and 1000 positions that the intro and back button
            // tween between.
            setPos.y = Mathf.Clamp(setPos.y, -200, 1000);
            draggedMapObject.transform.localPosition = setPos;
        }

        if (isAbleGaming)
        {
            // Below y 450, the back button scales in, otherwise it scales out. A new 0.1-second
            // tween starts every frame while gaming is enabled.
            if (draggedMapObject.transform.localPosition.y < 450f)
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

    /// <summary>
    /// The reverse tweens are given one second before the dialogue object is hidden.
    /// </summary>
    IEnumerator ICloseDialogue()
    {
        guideCharacter.GetComponent<TweenPosition>().PlayReverse();
        guideDialogue.GetComponent<TweenPosition>().PlayReverse();

        yield return new WaitForSeconds(1f);

        dialogueObject.SetActive(false);
    }

    public void OnPressDragMap()
    {
        isDraggingMap = true;
    }

    public void OnReleaseDragMap()
    {
        isDraggingMap = false;
    }

    /// <summary>
    /// Scrolls the map back to the top and starts the walk toward path node 0.
    /// </summary>
    public void OnClickBackRocketButton()
    {
        TweenPosition.Begin(draggedMapObject, 0.3f, new Vector3(0f, 1000f, 0f));
        MoveToSelectedGame(0);
    }
}
