/*
 * Moves a snake made of a head and a fixed list of body segments across a board of grid cells. It
 * draws them with NGUI sprites and tweens, and asks the P30_GameManager_300 on the same GameObject
 * for grid IDs, obstacle and egg checks, hit handling and audio. Start caches components, and
 * SetUpGridDetail must supply the cells and board size before SetUpSnake or
 * SetUpLinearTutorialSnake places the snake and clears the movement flags. Input comes through
 * SetMovementDirection, whose heading Update applies every secPerMove seconds when isAutoMove is
 * set, or through MoveWithoutCountdown and MoveLinearTutorial, which step at once. Each step runs
 * NextStepCalculation to advance the head coordinates, then CheckIsAvailableMove, which either
 * shifts the position and grid-ID lists one cell or reports a hit to the game manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P30_SnakeScript_300 : MonoBehaviour
{
    /// <summary>
    /// The eye objects are alternatives: setup shows only normalEyeObject, and the death, wrong-egg
    /// and happy paths hide it and show their own eye.
    /// </summary>
    public GameObject snakeHeadObject, normalEyeObject, spinningEyeObject, diedEyeObject, happyEyeObject, eyeLidObject, tongueObject;
    public GameObject frontArrowSpriteObject, leftArrowSpriteObject, rightArrowSpriteObject;

    /// <summary>
    /// Taken from this same GameObject in Start; every grid ID, obstacle check, egg check, hit
    /// report and sound goes through it.
    /// </summary>
    P30_GameManager_300 gameManagerCS;
    public Sprite diedHeadSprite, aliveHeadSprite, diedFatBodySprite, aliveFatBodySprite;
    /// <summary>
    /// Body segments in order from the one behind the head to the tail; index i matches
    /// body2DSpriteClassList[i], bodyLabelClassList[i] and snakePositionObjectList[i + 1].
    /// </summary>
    public List<GameObject> snakeBodyObjectList = new List<GameObject>();
    public List<GameObject> snakeBodyLabelObjectList = new List<GameObject>();
    /// <summary>
    /// Target local positions with the head at index 0 and body segment i at index i + 1, so it
    /// always holds one more entry than snakeBodyObjectList.
    /// </summary>
    public List<Vector3> snakePositionObjectList = new List<Vector3>();
    /// <summary>
    /// Grid IDs in the same order as snakePositionObjectList; the last entry is the tail cell,
    /// which CheckIsHittingBody treats specially.
    /// </summary>
    public List<int> bodyGridIDList = new List<int>();
    List<GameObject> gridObjectList = new List<GameObject>();
    /// <summary>
    /// Filled once in Start by appending, so it lines up with snakeBodyObjectList only if the body
    /// list is set before Start runs.
    /// </summary>
    List<UI2DSprite> body2DSpriteClassList = new List<UI2DSprite>();
    List<UILabel> bodyLabelClassList = new List<UILabel>();

    public float secPerMove;
    public bool isAutoMove;
    public bool isMoving, isMoveUp, isMoveDown, isMoveLeft, isMoveRight;
    public bool isAlive, isDead, isFirstMove;
    /// <summary>
    /// Heading actually taken on the most recent step, as opposed to isMoveUp and the others, which
    /// hold the heading queued for the next step.
    /// </summary>
    bool isLastMoveUp, isLastMoveDown, isLastMoveLeft, isLastMoveRight;

    /// <summary>
    /// Board coordinates are 1-based: CheckIsHittingOutline accepts X from 1 to totalGridX and Y
    /// from 1 to totalGridY, with Y growing upward.
    /// </summary>
    public int currentHeadX, currentHeadY, currentHeadGridID;

    /// <summary>
    /// Cell size in pixels, used for the head sprite size, for body widths (minus 5) and for the
    /// snap threshold in CheckIsTeleportMove.
    /// </summary>
    int spriteSize;

    int totalGridX, totalGridY;
    /// <summary>
    /// Seconds left before Update takes the next automatic step; NextStepCalculation resets it to
    /// secPerMove.
    /// </summary>
    float currentCountdown;

    UI2DSprite head2DSpriteClass, frontArrow2DSpriteClass, leftArrow2DSpriteClass, rightArrow2DSpriteClass;
    TweenPosition tongueTPositionClass;

    /// <summary>
    /// Rotations about Z for each heading; the head sprite faces down at identity, so up is 180
    /// degrees and left and right are -90 and 90.
    /// </summary>
    Quaternion headDownAngle, headUpAngle, headLeftAngle, headRightAngle;

    /// <summary>
    /// Read only by StartSnakeMoveInAnimation, which uses entries 1 to 7, so it needs at least
    /// eight entries.
    /// </summary>
    public List<Vector3> startingPositionList = new List<Vector3>();
    /// <summary>
    /// Columns and rows of the starting cells, head first, filled by RandomizeInitialSnakePosition
    /// or SetUpLinearTutorialSnake and reused by ResetSnakeInTutorial.
    /// </summary>
    List<int> randomGridXList = new List<int>();
    List<int> randomGridYList = new List<int>();
    /// <summary>
    /// Grid IDs of the random starting cells, registered with the game manager and later handed
    /// back to it by RemoveSnakePrefix.
    /// </summary>
    List<int> randomizeSnakeGridID = new List<int>();

    public GameObject hitEffectParent;
    /// <summary>
    /// Starting heading as "up", "down", "left" or "right"; the first-move branches reject input
    /// that points the opposite way.
    /// </summary>
    public string initialHeadAngleString;

    // Start is called before the first frame update
    void Start()
    {
        // Every cached component here is used by the setup methods, so Start has to run before
        // SetUpSnake or SetUpLinearTutorialSnake.
        gameManagerCS = this.gameObject.GetComponent<P30_GameManager_300>();

        head2DSpriteClass = snakeHeadObject.GetComponent<UI2DSprite>();

        foreach (GameObject sprites in snakeBodyObjectList)
        {
            body2DSpriteClassList.Add(sprites.GetComponent<UI2DSprite>());            
        }

        frontArrow2DSpriteClass = frontArrowSpriteObject.GetComponent<UI2DSprite>();
        leftArrow2DSpriteClass = leftArrowSpriteObject.GetComponent<UI2DSprite>();
        rightArrow2DSpriteClass = rightArrowSpriteObject.GetComponent<UI2DSprite>();

        foreach (GameObject labelObject in snakeBodyLabelObjectList)
        {
            bodyLabelClassList.Add(labelObject.GetComponent<UILabel>());
        }

        tongueTPositionClass = tongueObject.GetComponent<TweenPosition>();

        // Quaternions are built once here because Euler angles would otherwise be recomputed on
        // every step.
        headDownAngle = Quaternion.Euler(0f, 0f, 0f);
        headUpAngle = Quaternion.Euler(0f, 0f, 180f);
        headLeftAngle = Quaternion.Euler(0f, 0f, -90f);
        headRightAngle = Quaternion.Euler(0f, 0f, 90f);

        // Hidden at zero scale so the death animation can grow it from nothing with TweenScale.
        hitEffectParent.SetActive(false);
        hitEffectParent.transform.localScale = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        // Steps happen only while a heading is active and automatic mode is on;
        // MoveWithoutCountdown and MoveLinearTutorial drive the steps themselves.
        if(isMoving && isAutoMove)
        {
            currentCountdown -= Time.deltaTime;

            // At most one step per frame: if a frame lasts longer than secPerMove, the extra time
            // is dropped, because NextStepCalculation resets the countdown rather than subtracting
            // from it.
            if (currentCountdown <= 0)
            {
                NextStepCalculation();
            }
        }       
    }

    public void SetIsAutoMove(bool in_isAutoMove)
    {
        isAutoMove = in_isAutoMove;
    }

    /// <summary>
    /// Toggles the sprite components rather than the GameObjects, so the arrows hide and show
    /// without losing their transforms.
    /// </summary>
    public void SetArrowEnable(bool in_isFrontOn, bool in_isLeftOn, bool in_isRightOn)
    {
        Debug.Log("set arrow enable: " + in_isFrontOn + ", " + in_isLeftOn + ", " + in_isRightOn);

        frontArrow2DSpriteClass.enabled = in_isFrontOn;
        leftArrow2DSpriteClass.enabled = in_isLeftOn;
        rightArrow2DSpriteClass.enabled = in_isRightOn;
    }

    /// <summary>
    /// Queues a heading for the timed mode without stepping; Update applies it when the countdown
    /// runs out. Input while stopped is ignored unless the first move is still pending.
    /// </summary>
    public void SetMovementDirection(bool in_isMoving, bool in_isMoveUp, bool in_isMoveDown, bool in_isMoveLeft, bool in_isMoveRight)
    {
        if(isMoving)
        {
            // The move is refused only when the new heading is the exact opposite of the heading
            // taken on the last step. Any other input, including the same heading, is accepted.
            if((isLastMoveUp && !in_isMoveDown) || // up
                (isLastMoveDown && !in_isMoveUp) || // down
                (isLastMoveLeft && !in_isMoveRight) || // left
                (isLastMoveRight && !in_isMoveLeft) // right
                )
            {
                // Lights the arrow for the turn as the snake sees it. For example, when heading
                // down, pressing left lights the right arrow, because the snake's own right points
                // to screen-left. Any other accepted input leaves the arrows unchanged.
                if(isMoveUp && in_isMoveLeft)
                {
                    SetArrowEnable(false, true, false);
                }
                else if (isMoveUp && in_isMoveRight)
                {
                    SetArrowEnable(false, false, true);
                }
                else if (isMoveDown && in_isMoveLeft)
                {
                    SetArrowEnable(false, false, true);
                }
                else if (isMoveDown && in_isMoveRight)
                {
                    SetArrowEnable(false, true, false);
                }
                else if (isMoveLeft && in_isMoveUp)
                {
                    SetArrowEnable(false, false, true);
                }
                else if (isMoveLeft && in_isMoveDown)
                {
                    SetArrowEnable(false, true, false);
                }
                else if (isMoveRight && in_isMoveUp)
                {
                    SetArrowEnable(false, true, false);
                }
                else if (isMoveRight && in_isMoveDown)
                {
                    SetArrowEnable(false, false, true);
                }

                // Only the last accepted input counts. Because the reversal test uses the last
                // step taken, two quick perpendicular inputs between steps are both accepted and
                // the second wins.
                isMoving = in_isMoving;
                isMoveUp = in_isMoveUp;
                isMoveDown = in_isMoveDown;
                isMoveLeft = in_isMoveLeft;
                isMoveRight = in_isMoveRight;
            }
        }
        // first move, not allow to move backward
        else if (isFirstMove)
        {
            // For example, when the snake faces "left", pressing right is ignored and pressing up
            // starts the movement.
            Debug.Log("is first move with initialHeadAngleString: " + initialHeadAngleString);

            if ((initialHeadAngleString == "up" && !in_isMoveDown) || // up
                (initialHeadAngleString == "down" && !in_isMoveUp) || // down
                (initialHeadAngleString == "left" && !in_isMoveRight) || // left
                (initialHeadAngleString == "right" && !in_isMoveLeft) // right
                )
            {
                isFirstMove = false;

                isMoving = in_isMoving;
                isMoveUp = in_isMoveUp;
                isMoveDown = in_isMoveDown;
                isMoveLeft = in_isMoveLeft;
                isMoveRight = in_isMoveRight;

                // Seeds the last heading from the starting facing, so a reversing input before the
                // first timed step is still refused by the branch above.
                isLastMoveUp = initialHeadAngleString == "up";
                isLastMoveDown = initialHeadAngleString == "down";
                isLastMoveLeft = initialHeadAngleString == "left";
                isLastMoveRight = initialHeadAngleString == "right";

                // The first step itself comes from Update once the countdown, which is not reset
                // here, reaches zero.
                SetArrowEnable(true, false, false);
            }
        }
    }

    /// <summary>
    /// Turn-by-turn mode: each accepted input takes exactly one step right away, with no countdown.
    /// </summary>
    public void MoveWithoutCountdown(bool in_isMoving, bool in_isMoveUp, bool in_isMoveDown, bool in_isMoveLeft, bool in_isMoveRight)
    {
        Debug.Log("no auto move: " + in_isMoveUp + ", " + in_isMoveDown + ", " + in_isMoveLeft + ", " + in_isMoveRight);

        if (isMoving)
        {
            // This tests the queued heading instead of the last step, which gives the same result
            // here because every accepted input steps immediately and NextStepCalculation records
            // it.
            if ((isMoveUp && !in_isMoveDown) || // up
                (isMoveDown && !in_isMoveUp) || // down
                (isMoveLeft && !in_isMoveRight) || // left
                (isMoveRight && !in_isMoveLeft) // right
                )
            {
                isMoving = in_isMoving;
                isMoveUp = in_isMoveUp;
                isMoveDown = in_isMoveDown;
                isMoveLeft = in_isMoveLeft;
                isMoveRight = in_isMoveRight;

                NextStepCalculation();
            }
        }
        // first move, not allow to move backward
        else if (isFirstMove)
        {
            Debug.Log("is first move with initialHeadAngleString: " + initialHeadAngleString);

            if ((initialHeadAngleString == "up" && !in_isMoveDown) || // up
                (initialHeadAngleString == "down" && !in_isMoveUp) || // down
                (initialHeadAngleString == "left" && !in_isMoveRight) || // left
                (initialHeadAngleString == "right" && !in_isMoveLeft) // right
                )
            {
                // Unlike SetMovementDirection, the last heading is not seeded here; the immediate
                // step records it.
                isFirstMove = false;

                isMoving = in_isMoving;
                isMoveUp = in_isMoveUp;
                isMoveDown = in_isMoveDown;
                isMoveLeft = in_isMoveLeft;
                isMoveRight = in_isMoveRight;

                NextStepCalculation();
            }
        }
    }

    /// <summary>
    /// Scripted tutorial: the only heading accepted is the one set for the current egg, and each
    /// accepted input steps at once.
    /// </summary>
    public void MoveLinearTutorial(bool in_isMoving, bool in_isMoveUp, bool in_isMoveDown, bool in_isMoveLeft, bool in_isMoveRight, int in_currentEggIndex)
    {
        Debug.Log("linear tutorial move: " + in_isMoveUp + ", " + in_isMoveDown + ", " + in_isMoveLeft + ", " + in_isMoveRight);

        // Egg 0 needs up, 1 right, 2 down and 3 left; any other index or heading, for example up
        // while on egg 1, plays the wrong-input feedback instead.
        if((
            (in_isMoving && in_isMoveUp && in_currentEggIndex == 0) || (in_isMoving && in_isMoveRight && in_currentEggIndex == 1) ||
            (in_isMoving && in_isMoveDown && in_currentEggIndex == 2) || (in_isMoving && in_isMoveLeft && in_currentEggIndex == 3)
            )
            )
        {
            if(isFirstMove)
            {
                isFirstMove = false;
            }

            isMoving = in_isMoving;
            isMoveUp = in_isMoveUp;
            isMoveDown = in_isMoveDown;
            isMoveLeft = in_isMoveLeft;
            isMoveRight = in_isMoveRight;

            SetArrowEnable(true, false, false);

            NextStepCalculation();
        }
        else
        {
            gameManagerCS.PlayLinearTutorialWrongInput();
        }
    }

    /// <summary>
    /// One full step: move the head coordinates, record the heading, reset the arrows to the front
    /// one, test the new cell (which moves the snake or reports a hit) and restart the countdown.
    /// </summary>
    public void NextStepCalculation()
    {
        // Only the first set flag in the order up, down, left, right takes effect if more than one
        // is set.
        if (isMoveUp)
        {
            MoveUpward();
        }
        else if (isMoveDown)
        {
            MoveDownward();
        }
        else if (isMoveLeft)
        {
            MoveLeftward();
        }
        else if (isMoveRight)
        {
            MoveRightward();
        }

        Debug.Log("currentHeadX: " + currentHeadX + ", currentHeadY: " + currentHeadY);

        // This must come after the move so that SetMovementDirection checks reversal against the
        // heading actually taken.
        isLastMoveUp = isMoveUp;
        isLastMoveDown = isMoveDown;
        isLastMoveLeft = isMoveLeft;
        isLastMoveRight = isMoveRight;

        SetArrowEnable(true, false, false);
        // The head coordinates already point at the new cell here, so on a hit currentHeadX and
        // currentHeadY stay on the blocked cell while the sprites remain one cell behind.
        CheckIsAvailableMove();

        currentCountdown = secPerMove;
    }

    void MoveUpward()
    {
        // Y grows upward on this board, so moving up adds 1 and moving down subtracts 1.
        currentHeadY++;

        Debug.Log("move upward, currentHeadX: " + currentHeadX + ", currentHeadY: " + currentHeadY);

        snakeHeadObject.transform.localRotation = headUpAngle;
    }

    void MoveDownward()
    {
        currentHeadY--;

        Debug.Log("move downward, currentHeadX: " + currentHeadX + ", currentHeadY: " + currentHeadY);

        snakeHeadObject.transform.localRotation = headDownAngle;
    }

    void MoveLeftward()
    {
        currentHeadX--;

        Debug.Log("move leftward, currentHeadX: " + currentHeadX + ", currentHeadY: " + currentHeadY);

        snakeHeadObject.transform.localRotation = headLeftAngle;
    }

    void MoveRightward()
    {
        currentHeadX++;

        Debug.Log("move rightward, currentHeadX: " + currentHeadX + ", currentHeadY: " + currentHeadY);

        snakeHeadObject.transform.localRotation = headRightAngle;
    }

    /// <summary>
    /// Shifts the whole snake one cell: the new head cell is pushed to the front of both lists and
    /// the tail entry is dropped, so the length never changes.
    /// </summary>
    void MoveSnake()
    {
        Vector3 currentHeadPosition = ReturnGridObjectPosition(currentHeadX, currentHeadY);

        // For example, positions [H, B0, B1] with the head entering N become [N, H, B0]: each
        // segment takes the spot of the one ahead of it.
        snakePositionObjectList.Insert(0, currentHeadPosition);
        snakePositionObjectList.RemoveAt((snakePositionObjectList.Count - 1));

        bodyGridIDList.Insert(0, gameManagerCS.ReturnGridIDAccordingXY(currentHeadX, currentHeadY));
        bodyGridIDList.RemoveAt((bodyGridIDList.Count - 1));

        // Slides the head over 0.2 s for a normal one-cell move, but places it at once when the
        // target is far away.
        if (CheckIsTeleportMove(snakeHeadObject.transform.localPosition, snakePositionObjectList[0]))
        {
            snakeHeadObject.transform.localPosition = snakePositionObjectList[0];
        }
        else
        {
            TweenPosition.Begin(snakeHeadObject, 0.2f, snakePositionObjectList[0]);
        }

        // Body segment i follows list entry i + 1 because entry 0 belongs to the head.
        for (int i = 0; i < snakeBodyObjectList.Count; i++)
        {
            if(CheckIsTeleportMove(snakeBodyObjectList[i].transform.localPosition, snakePositionObjectList[i + 1]))
            {
                snakeBodyObjectList[i].transform.localPosition = snakePositionObjectList[i + 1];
            }
            else
            {
                TweenPosition.Begin(snakeBodyObjectList[i], 0.2f, snakePositionObjectList[i + 1]);
            }

        }

        gameManagerCS.PlaySnakeMovingAudio();
    }

    /// <summary>
    /// Reports whether the two positions are more than two cell sizes apart, so a jump of that size
    /// is placed directly instead of being tweened across the board.
    /// </summary>
    bool CheckIsTeleportMove(Vector3 in_currentPosition, Vector3 in_nextPosition)
    {
        bool isTeleportMove = false;

        float moveDistance = Vector3.Distance(in_nextPosition, in_currentPosition);

        // compensate animation
        if(moveDistance > 2 * spriteSize)
        {
            isTeleportMove = true;
        }

        return isTeleportMove;
    }

    /// <summary>
    /// Judges the cell that NextStepCalculation just moved the head into; all four checks run
    /// before the outcome is decided.
    /// </summary>
    void CheckIsAvailableMove()
    {
        // check current head's grid
        currentHeadGridID = gameManagerCS.ReturnGridIDAccordingXY(currentHeadX, currentHeadY);

        // check if obstacle is hitted
        bool isHittingObstacle = gameManagerCS.CheckIsHittingObstacles(currentHeadGridID);

        // check if egg is eaten
        bool isEatingEgg = gameManagerCS.CheckIsEatingEgg(currentHeadGridID);

        // check if body is hitted
        bool isHittingBody = CheckIsHittingBody();

        // check if outline is hitted
        bool isHittingOutline = CheckIsHittingOutline();

        // The move goes ahead only when nothing was hit; eating an egg does not block it.
        if (!isHittingObstacle && !isHittingBody && !isHittingOutline)
        {
            if (isEatingEgg)
            {
                // The egg is reported before MoveSnake, and the snake keeps the same length
                // because MoveSnake always drops the tail.
                StartCoroutine(StartSnakeEatingEggAnimation());
                gameManagerCS.EatingEgg(currentHeadGridID);
            }

            MoveSnake();
        }
        else
        {
            // When several hits coincide, obstacle (code 1) wins over body (2), which wins over
            // outline (3); the snake does not move on any hit.
            if (isHittingObstacle)
            {
                gameManagerCS.SnakeHitSomething(1);
            }
            else if (isHittingBody)
            {
                gameManagerCS.SnakeHitSomething(2);
            }
            else if (isHittingOutline)
            {
                gameManagerCS.SnakeHitSomething(3);
            }
        }
    }

    /// <summary>
    /// bodyGridIDList still holds the cells from before this step, with the head's previous cell at
    /// index 0 and the tail last.
    /// </summary>
    bool CheckIsHittingBody()
    {
        bool isHittingBody = false;

        if(bodyGridIDList.Contains(currentHeadGridID))
        {
            // Entering the tail's cell is allowed because MoveSnake removes that entry in the same
            // step. For example, with IDs [12, 13, 23, 22], moving into 22 passes but moving into
            // 23 is a hit.
            if(bodyGridIDList[bodyGridIDList.Count - 1] == currentHeadGridID)
            {
                Debug.Log("snake nearly hit own body");
                return false;
            }

            Debug.Log("snake hit own body");
            isHittingBody = true;
        }

        return isHittingBody;
    }

    /// <summary>
    /// Valid cells are 1 to totalGridX and 1 to totalGridY, both inclusive.
    /// </summary>
    bool CheckIsHittingOutline()
    {
        bool isHittingOutline = false;

        // For example, with totalGridX 10, X 10 is still inside while X 0 or 11 hits the outline.
        if(currentHeadY > totalGridY || currentHeadY <= 0 || currentHeadX > totalGridX || currentHeadX <= 0)
        {
            isHittingOutline = true;
        }

        return isHittingOutline;
    }

    /// <summary>
    /// Stopping movement first halts Update's timed steps before the death animation plays; the hit
    /// code is passed on for the matching sound.
    /// </summary>
    public void SnakeDiedByHittingSomething(int in_hittingID)
    {
        isMoving = false;
        StartCoroutine(StartSnakeDiedByHittingAnimation(in_hittingID));
    }

    /// <summary>
    /// in_index picks the body label whose colour tween starts flashing alongside the spinning-eye
    /// animation.
    /// </summary>
    public void SnakeDiedByEatWrongEgg(int in_index)
    {
        isMoving = false;

        OnOffBodyLabelTweenColor(in_index, true);
        StartCoroutine(StartSnakeEatWrongEggAnimation());
    }

    /// <summary>
    /// Only swaps the eyes; the movement flags are left as they are.
    /// </summary>
    public void SnakeHappySmile()
    {
        normalEyeObject.SetActive(false);
        happyEyeObject.SetActive(true);
    }

    /// <summary>
    /// Stretches the head to 1.5 times its width over 0.3 s, then tweens it back to normal size
    /// over 0.2 s.
    /// </summary>
    IEnumerator StartSnakeEatingEggAnimation()
    {
        TweenScale.Begin(snakeHeadObject, 0.3f, new Vector3(1.5f, 1f, 1f));

        yield return new WaitForSeconds(0.3f);

        TweenScale.Begin(snakeHeadObject, 0.2f, Vector3.one);
    }

    /// <summary>
    /// Timeline: at 0 s the hit effect grows, the eyes turn dead and the tongue stops; at 0.1 s the
    /// effect shrinks and the sprites change; at 0.3 s the effect is hidden.
    /// </summary>
    IEnumerator StartSnakeDiedByHittingAnimation(int in_hittingID)
    {
        Debug.Log("snake died");

        hitEffectParent.SetActive(true);

        TweenScale.Begin(hitEffectParent, 0.1f, Vector3.one);

        normalEyeObject.SetActive(false);
        diedEyeObject.SetActive(true);

        gameManagerCS.PlaySnakeHitObstacleAudio(in_hittingID);

        tongueTPositionClass.enabled = false;

        yield return new WaitForSeconds(0.1f);

        // Head and body sprites switch to their dead versions while the effect shrinks.
        TweenScale.Begin(hitEffectParent, 0.1f, Vector3.zero);

        head2DSpriteClass.sprite2D = diedHeadSprite;

        for (int i = 0; i < snakeBodyObjectList.Count; i++)
        {
            body2DSpriteClassList[i].sprite2D = diedFatBodySprite;
        }

        // The wait lets the 0.1 s shrink tween finish before the effect is deactivated.
        yield return new WaitForSeconds(0.2f);

        hitEffectParent.SetActive(false);
    }

    /// <summary>
    /// Shows the spinning eyes for one second before switching head and body to their dead sprites.
    /// </summary>
    IEnumerator StartSnakeEatWrongEggAnimation()
    {
        Debug.Log("snake eat wrong egg");

        normalEyeObject.SetActive(false);
        spinningEyeObject.SetActive(true);

        gameManagerCS.PlaySnakeSpinningEyeAudio();

        tongueTPositionClass.enabled = false;

        yield return new WaitForSeconds(1f);

        head2DSpriteClass.sprite2D = diedHeadSprite;

        for (int i = 0; i < snakeBodyObjectList.Count; i++)
        {
            body2DSpriteClassList[i].sprite2D = diedFatBodySprite;
        }
    }

    /// <summary>
    /// Keeps a reference to the caller's cell list and the board size; both must be set before any
    /// setup or movement, because placement and the outline check read them.
    /// </summary>
    public void SetUpGridDetail(int in_totalGridX, int in_totalGridY, List<GameObject> in_gridObjectList)
    {
        gridObjectList = in_gridObjectList;

        totalGridX = in_totalGridX;
        totalGridY = in_totalGridY;
    }

    /// <summary>
    /// Builds six starting cells: the head, a neck cell behind the facing direction, then a random
    /// walk of four more cells. It registers their grid IDs and places the head.
    /// </summary>
    void RandomizeInitialSnakePosition()
    {
        // Random.Range on ints excludes its maximum, so with totalGridX 12 the head column is 4 to
        // 7, leaving room for the body on every side.
        int randomHeadX = Random.Range(4, (totalGridX - 4));
        int randomHeadY = Random.Range(4, (totalGridY - 4));
        int headAngle = Random.Range(0, 4);

        Debug.Log("randomHeadX: " + randomHeadX + ", randomHeadY: " + randomHeadY + ", headAngle: " + headAngle);

        // first check randomx list and randomy list is appropriate, not cross and not touching borders
        randomGridXList = new List<int>();
        randomGridYList = new List<int>();

        randomGridXList.Add(randomHeadX);
        randomGridYList.Add(randomHeadY);

        // The second cell is placed opposite the facing direction; for example, facing up puts it
        // at Y - 1, directly below the head.
        switch (headAngle)
        {
            // head is facing up
            case 0:
                randomGridXList.Add(randomHeadX);
                randomGridYList.Add(randomHeadY - 1);
                snakeHeadObject.transform.localRotation = headUpAngle;
                initialHeadAngleString = "up";
                break;
            // head is facing down
            case 1:
                randomGridXList.Add(randomHeadX);
                randomGridYList.Add(randomHeadY + 1);
                snakeHeadObject.transform.localRotation = headDownAngle;
                initialHeadAngleString = "down";
                break;
            // head is facing left
            case 2:
                randomGridXList.Add(randomHeadX + 1);
                randomGridYList.Add(randomHeadY);
                snakeHeadObject.transform.localRotation = headLeftAngle;
                initialHeadAngleString = "left";
                break;
            // head is facing right
            case 3:
                randomGridXList.Add(randomHeadX - 1);
                randomGridYList.Add(randomHeadY);
                snakeHeadObject.transform.localRotation = headRightAngle;
                initialHeadAngleString = "right";
                break;
        }

        // Counts the cells accepted so far; index currentIndex + 1 is always the newest cell,
        // because the list already holds the head and neck.
        int currentIndex = 0;

        do
        {
            bool isCrossLine = false;
            bool isHaveSameLine = false;

            int newX = -1, newY = -1;

            // Picks a random step from the newest cell. A rejected candidate just loops again,
            // with no limit on attempts, until four cells are accepted.
            int moveIndex = Random.Range(0, 4);

            switch (moveIndex)
            {
                // move up
                case 0:
                    newX = randomGridXList[currentIndex + 1];
                    newY = randomGridYList[currentIndex + 1] + 1;
                    break;
                // move down
                case 1:
                    newX = randomGridXList[currentIndex + 1];
                    newY = randomGridYList[currentIndex + 1] - 1;
                    break;
                // move left
                case 2:
                    newX = randomGridXList[currentIndex + 1] - 1;
                    newY = randomGridYList[currentIndex + 1];
                    break;
                // move right
                case 3:
                    newX = randomGridXList[currentIndex + 1] + 1;
                    newY = randomGridYList[currentIndex + 1];
                    break;
            }

            // Candidates must lie strictly inside the board, 1 to totalGridX - 1 and 1 to
            // totalGridY - 1.
            if ((newX > 0 && newX < totalGridX) && (newY > 0 && newY < totalGridY))
            {
                // randomx and randomy list and the new random coordinate shouldn't cross the line
                if (randomGridXList.Contains(newX))
                {
                    isCrossLine = true;
                }

                if (randomGridYList.Contains(newY))
                {
                    isHaveSameLine = true;
                }

                // A candidate is refused only when its column and its row each appear somewhere in
                // the lists, even as parts of different cells. For example, with X [5, 5, 4] and Y
                // [5, 4, 4], the cell (4, 5) is refused although it is empty.
                if (!isCrossLine || !isHaveSameLine)
                {
                    randomGridXList.Add(newX);
                    randomGridYList.Add(newY);

                    currentIndex++;
                }
            }

        } while (currentIndex < 4);

        // set snake grid id
        randomizeSnakeGridID = new List<int>();

        // Converts all six cells, head included, to grid IDs for the game manager.
        for (int i = 0; i < randomGridXList.Count; i++)
        {
            randomizeSnakeGridID.Add(gameManagerCS.ReturnGridIDAccordingXY(randomGridXList[i], randomGridYList[i]));

            Debug.Log("randomGrid[" + i + "]: " + randomizeSnakeGridID[i]);
        }

        gameManagerCS.SetSnakePrefixGridID(randomizeSnakeGridID);

        // assign current head x and current head y
        currentHeadX = randomHeadX;
        // The head coordinates are assigned only now, after the walk, so NextStepCalculation
        // starts from the random head cell.
        currentHeadY = randomHeadY;
    }

    /// <summary>
    /// Prepares a random snake for a new round: resets the face, places head and body on fresh
    /// random cells, empties the labels, and leaves the snake stopped and waiting for its first
    /// move.
    /// </summary>
    public void SetUpSnake(int in_spriteSize, float in_secPerMove, int in_firstValue)
    {


        spriteSize = in_spriteSize;
        secPerMove = in_secPerMove;

        // normal eye, tongue 
        normalEyeObject.SetActive(true);
        spinningEyeObject.SetActive(false);
        diedEyeObject.SetActive(false);
        happyEyeObject.SetActive(false);

        eyeLidObject.SetActive(true);
        eyeLidObject.transform.localScale = Vector3.one;
        // Rewinds the eyelid tween so SnakeEyeOpenAnimation or the move-in animation can play it
        // forward again.
        eyeLidObject.GetComponent<TweenScale>().ResetToBeginning();

        tongueTPositionClass.ResetToBeginning();
        tongueTPositionClass.enabled = false;

        // Puts the tongue back at its start offset with its tween disabled; SnakeEyeOpenAnimation
        // turns it back on.
        tongueObject.transform.localPosition = new Vector3(0f, 15f, 0f);

        // Must run before the position lists are built, because they read currentHeadX,
        // currentHeadY and the random cell lists it fills.
        RandomizeInitialSnakePosition();

        // head and body sprite initial values
        head2DSpriteClass.sprite2D = aliveHeadSprite;
        SetUpSpriteSize(head2DSpriteClass, spriteSize, spriteSize);

        // initialize snake position
        snakePositionObjectList = new List<Vector3>();
        snakePositionObjectList.Add(ReturnGridObjectPosition(currentHeadX, currentHeadY));

        snakeHeadObject.transform.localPosition = snakePositionObjectList[0];

        bodyGridIDList = new List<int>();

        bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(currentHeadX, currentHeadY));

        // Body segment i takes cell i + 1 of the six random cells, so this works only with five or
        // fewer body segments.
        for (int i = 0; i < snakeBodyObjectList.Count; i++)
        {
            Vector3 bodyPosition = ReturnGridObjectPosition(randomGridXList[i+1], randomGridYList[i+1]);
            snakePositionObjectList.Add(bodyPosition);

            bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(randomGridXList[i + 1], randomGridYList[i +1]));

            snakeBodyObjectList[i].transform.localPosition = bodyPosition;

            body2DSpriteClassList[i].sprite2D = aliveFatBodySprite;
            // Body width is a little under the cell size; for example, spriteSize 60 gives 55,
            // with the height following the sprite's aspect.
            SetUpSpriteSizeBasedWidth(body2DSpriteClassList[i], (spriteSize - 5));

            // Each label loses its colour flash and text, and then only label 0 receives the
            // starting value.
            OnOffBodyLabelTweenColor(i, false);
            bodyLabelClassList[i].text = string.Empty;
        }

        SetBodyLabel(0, in_firstValue.ToString());

        isMoving = false;
        isMoveUp = false;
        isMoveDown = false;
        isMoveLeft = false;
        isMoveRight = false;
        // Routes the next input through the first-move branch, which refuses the direction
        // opposite to initialHeadAngleString.
        isFirstMove = true;

        // Arrows stay hidden until a move is accepted and SetArrowEnable shows the front arrow.
        OnOffSnakeArrowIndicators(false);
    }

    /// <summary>
    /// Same reset as SetUpSnake, but with a fixed layout and no prefix grid IDs sent to the game
    /// manager.
    /// </summary>
    public void SetUpLinearTutorialSnake(int in_spriteSize, float in_secPerMove, int in_firstValue)
    {
        spriteSize = in_spriteSize;
        secPerMove = in_secPerMove;

        // normal eye, tongue 
        normalEyeObject.SetActive(true);
        spinningEyeObject.SetActive(false);
        diedEyeObject.SetActive(false);
        happyEyeObject.SetActive(false);

        eyeLidObject.SetActive(true);
        eyeLidObject.transform.localScale = Vector3.one;
        eyeLidObject.GetComponent<TweenScale>().ResetToBeginning();

        tongueTPositionClass.ResetToBeginning();
        tongueTPositionClass.enabled = false;

        tongueObject.transform.localPosition = new Vector3(0f, 15f, 0f);

        // The head starts at column 1, row 6, facing up.
        currentHeadX = 1;
        currentHeadY = 6;
        snakeHeadObject.transform.localRotation = headUpAngle;

        initialHeadAngleString = "up";

        randomGridXList = new List<int>();
        randomGridYList = new List<int>();

        // set snake initial position in a straight line below the head
        randomGridXList.Add(currentHeadX);
        randomGridYList.Add(currentHeadY);

        // The body runs straight down from the head; with five segments it fills (1, 5) down to
        // (1, 1), the lowest valid row.
        for (int i = 0; i < snakeBodyObjectList.Count; i++)
        {
            randomGridXList.Add(currentHeadX);
            randomGridYList.Add(currentHeadY - (i + 1));
        }

        // head and body sprite initial values
        head2DSpriteClass.sprite2D = aliveHeadSprite;
        SetUpSpriteSize(head2DSpriteClass, spriteSize, spriteSize);

        // initialize snake position
        snakePositionObjectList = new List<Vector3>();
        snakePositionObjectList.Add(ReturnGridObjectPosition(currentHeadX, currentHeadY));

        snakeHeadObject.transform.localPosition = snakePositionObjectList[0];

        bodyGridIDList = new List<int>();

        bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(currentHeadX, currentHeadY));

        for (int i = 0; i < snakeBodyObjectList.Count; i++)
        {
            Vector3 bodyPosition = ReturnGridObjectPosition(randomGridXList[i + 1], randomGridYList[i + 1]);
            snakePositionObjectList.Add(bodyPosition);

            bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(randomGridXList[i + 1], randomGridYList[i + 1]));

            snakeBodyObjectList[i].transform.localPosition = bodyPosition;

            body2DSpriteClassList[i].sprite2D = aliveFatBodySprite;
            SetUpSpriteSizeBasedWidth(body2DSpriteClassList[i], (spriteSize - 5));

            OnOffBodyLabelTweenColor(i, false);
            bodyLabelClassList[i].text = string.Empty;
        }

        SetBodyLabel(0, in_firstValue.ToString());

        isMoving = false;
        isMoveUp = false;
        isMoveDown = false;
        isMoveLeft = false;
        isMoveRight = false;
        isFirstMove = true;

        OnOffSnakeArrowIndicators(false);
    }

    /// <summary>
    /// Puts the snake back on the cells stored by the last setup and clears its state, without
    /// choosing new cells, resetting the eyelid or changing the arrows.
    /// </summary>
    public void ResetSnakeInTutorial(string in_firstValue)
    {
        // retain position already assigned
        currentHeadX = randomGridXList[0];
        currentHeadY = randomGridYList[0];

        head2DSpriteClass.sprite2D = aliveHeadSprite;
        SetUpSpriteSize(head2DSpriteClass, spriteSize, spriteSize);

        snakeHeadObject.transform.localPosition = ReturnGridObjectPosition(currentHeadX, currentHeadY);
        // Unlike the setup methods, this always turns the head to face down, whatever
        // initialHeadAngleString holds.
        snakeHeadObject.transform.localRotation = headDownAngle;

        // normal eye, tongue 
        normalEyeObject.SetActive(true);
        spinningEyeObject.SetActive(false);
        diedEyeObject.SetActive(false);
        happyEyeObject.SetActive(false);

        // The tongue restarts at once here, while the setup methods leave it off until
        // SnakeEyeOpenAnimation.
        tongueTPositionClass.enabled = true;

        snakePositionObjectList = new List<Vector3>();
        snakePositionObjectList.Add(ReturnGridObjectPosition(currentHeadX, currentHeadY));

        bodyGridIDList = new List<int>();
        bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(currentHeadX, currentHeadY));

        for (int i = 0; i < snakeBodyObjectList.Count; i++)
        {
            Vector3 bodyPosition = ReturnGridObjectPosition(randomGridXList[i + 1], randomGridYList[i + 1]);
            snakePositionObjectList.Add(bodyPosition);

            bodyGridIDList.Add(gameManagerCS.ReturnGridIDAccordingXY(randomGridXList[i + 1], randomGridYList[i + 1]));

            snakeBodyObjectList[i].transform.localPosition = bodyPosition;

            body2DSpriteClassList[i].sprite2D = aliveFatBodySprite;
            SetUpSpriteSizeBasedWidth(body2DSpriteClassList[i], (spriteSize - 5));

            OnOffBodyLabelTweenColor(i, false);
            bodyLabelClassList[i].text = string.Empty;
        }

        // The label text is used as given, without the int conversion that the setup methods
        // perform.
        SetBodyLabel(0, in_firstValue);

        isMoving = false;
        isMoveUp = false;
        isMoveDown = false;
        isMoveLeft = false;
        isMoveRight = false;
        isFirstMove = true;
    }

    /// <summary>
    /// Shows or hides all three arrows together.
    /// </summary>
    public void OnOffSnakeArrowIndicators(bool in_isOn)
    {
        SetArrowEnable(in_isOn, in_isOn, in_isOn);
    }

    /// <summary>
    /// Hands back the same grid IDs that RandomizeInitialSnakePosition registered.
    /// </summary>
    public void RemoveSnakePrefix()
    {
        gameManagerCS.RemoveSnakePrefixGridID(randomizeSnakeGridID);
    }

    void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;
    }

    /// <summary>
    /// Resets to the sprite's native pixel size first, then switches to width-based aspect, so
    /// setting the width also scales the height to match.
    /// </summary>
    void SetUpSpriteSizeBasedWidth(UI2DSprite in_spriteClass, int in_width)
    {
        in_spriteClass.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        in_spriteClass.MakePixelPerfect();
        in_spriteClass.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        in_spriteClass.width = in_width;
    }

    /// <summary>
    /// The label pops in from zero scale over 0.3 s whenever its text is set.
    /// </summary>
    public void SetBodyLabel(int in_index, string in_string)
    {
        bodyLabelClassList[in_index].text = in_string;

        snakeBodyLabelObjectList[in_index].transform.localScale = Vector3.zero;
        TweenScale.Begin(snakeBodyLabelObjectList[in_index], 0.3f, Vector3.one);
    }

    /// <summary>
    /// Turning the flash on resumes the colour tween from its current state. Turning it off rewinds
    /// and stops the tween and forces the label back to white, so it never stays mid-colour.
    /// </summary>
    public void OnOffBodyLabelTweenColor(int in_index, bool in_isOn)
    {
        if(in_isOn)
        {
            snakeBodyLabelObjectList[in_index].GetComponent<TweenColor>().enabled = in_isOn;
        }
        else
        {
            snakeBodyLabelObjectList[in_index].GetComponent<TweenColor>().ResetToBeginning();
            snakeBodyLabelObjectList[in_index].GetComponent<TweenColor>().enabled = in_isOn;
            bodyLabelClassList[in_index].color = Color.white;
        }
    }

    /// <summary>
    /// Finds the cell object with matching X and then Y; if no cell matches, it returns
    /// Vector3.zero, the local origin.
    /// </summary>
    Vector3 ReturnGridObjectPosition(int in_x, int in_y)
    {
        Vector3 returnedPosition = Vector3.zero;

        // Scans every cell and calls GetComponent on each, so every lookup costs time in
        // proportion to the number of cells.
        List<GameObject> findTargetObject = gridObjectList.FindAll(x => x.GetComponent<CoordinateGetSetScript>().currentX == in_x);

        foreach(GameObject returnedObject in findTargetObject)
        {
            if(returnedObject.GetComponent<CoordinateGetSetScript>().currentY == in_y)
            {
                returnedPosition = returnedObject.transform.localPosition;
                break;
            }
        }

        return returnedPosition;
    }

    /// <summary>
    /// The ID must exist in the grid: List.Find returns null otherwise, and the next line would
    /// throw.
    /// </summary>
    Vector3 ReturnGridObjectPosition(int in_gridID)
    {
        Vector3 returnedPosition = Vector3.zero;

        GameObject findTargetObject = gridObjectList.Find(x => x.GetComponent<CoordinateGetSetScript>().gridID == in_gridID);

        returnedPosition = findTargetObject.transform.localPosition;

        return returnedPosition;
    }

    /// <summary>
    /// Opens the eyes by playing the eyelid tween forward and starts the tongue movement.
    /// </summary>
    public void SnakeEyeOpenAnimation()
    {
        eyeLidObject.GetComponent<TweenScale>().enabled = true;
        eyeLidObject.GetComponent<TweenScale>().PlayForward();

        tongueTPositionClass.enabled = true;
    }

    public void SnakeMoveInAnimation()
    {
        StartCoroutine(StartSnakeMoveInAnimation());
    }

    /// <summary>
    /// Intro: the head fades in, the eyes open and the body appears, then the snake slides along
    /// startingPositionList in 0.3 s steps.
    /// </summary>
    IEnumerator StartSnakeMoveInAnimation()
    {
        // Fades the head to full alpha over one second with a bounce easing, starting at once.
        TweenAlpha.Begin(snakeHeadObject, 1f, 1, 0).method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(1f);

        // move head and body
        eyeLidObject.GetComponent<TweenScale>().enabled = true;
        eyeLidObject.GetComponent<TweenScale>().PlayForward();

        // The body is shown only after the head has faded in.
        foreach (GameObject bodyObject in snakeBodyObjectList)
        {
            bodyObject.SetActive(true);
        }

        yield return new WaitForSeconds(1.5f);

        // At each step the head takes the next entry in the list and each body segment takes the
        // entry the part ahead of it held, so the five segments trail in one at a time.
        snakeHeadObject.transform.localPosition = startingPositionList[1];
        yield return new WaitForSeconds(0.3f);

        snakeHeadObject.transform.localPosition = startingPositionList[2];
        snakeBodyObjectList[0].transform.localPosition = startingPositionList[1];
        yield return new WaitForSeconds(0.3f);

        snakeHeadObject.transform.localPosition = startingPositionList[3];
        snakeBodyObjectList[0].transform.localPosition = startingPositionList[2];
        snakeBodyObjectList[1].transform.localPosition = startingPositionList[1];
        yield return new WaitForSeconds(0.3f);

        snakeHeadObject.transform.localPosition = startingPositionList[4];
        snakeBodyObjectList[0].transform.localPosition = startingPositionList[3];
        snakeBodyObjectList[1].transform.localPosition = startingPositionList[2];
        snakeBodyObjectList[2].transform.localPosition = startingPositionList[1];
        yield return new WaitForSeconds(0.3f);

        snakeHeadObject.transform.localPosition = startingPositionList[5];
        snakeBodyObjectList[0].transform.localPosition = startingPositionList[4];
        snakeBodyObjectList[1].transform.localPosition = startingPositionList[3];
        snakeBodyObjectList[2].transform.localPosition = startingPositionList[2];
        snakeBodyObjectList[3].transform.localPosition = startingPositionList[1];
        yield return new WaitForSeconds(0.3f);

        snakeHeadObject.transform.localPosition = startingPositionList[6];
        snakeBodyObjectList[0].transform.localPosition = startingPositionList[5];
        snakeBodyObjectList[1].transform.localPosition = startingPositionList[4];
        snakeBodyObjectList[2].transform.localPosition = startingPositionList[3];
        snakeBodyObjectList[3].transform.localPosition = startingPositionList[2];
        snakeBodyObjectList[4].transform.localPosition = startingPositionList[1];
        yield return new WaitForSeconds(0.3f);

        // In the final frame the head sits on entry 7 and body segments 0 to 4 on entries 6 down
        // to 2; this needs at least five body segments.
        snakeHeadObject.transform.localPosition = startingPositionList[7];
        snakeBodyObjectList[0].transform.localPosition = startingPositionList[6];
        snakeBodyObjectList[1].transform.localPosition = startingPositionList[5];
        snakeBodyObjectList[2].transform.localPosition = startingPositionList[4];
        snakeBodyObjectList[3].transform.localPosition = startingPositionList[3];
        snakeBodyObjectList[4].transform.localPosition = startingPositionList[2];
    }
}
