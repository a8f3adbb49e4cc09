/*
 * Runs a falling-number puzzle on a 10-row, 4-column grid with row 0 at the top, where a cell
 * above 0 is occupied. SetGameData must run first: it clears the board, stacks each column's
 * starting blocks and maps difficulty to a step speed. StartGame launches GameRoutine, which deals
 * each value at row 0, column 2 and steps it down until it lands. Swipes shift the token sideways
 * or hard-drop it through TryLand. Landing in row 0 or 1 ends the round as ReachTop, and running
 * out of blocks ends it as NoBlocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class P334_GameBoard : MonoBehaviour
{
    [SerializeField]
    private P334_GameBlock blockPrefab;
    [SerializeField]
    public Transform[] columns;
    [SerializeField]
    private Transform gameArea;
    [SerializeField]
    private TweenScale blockDialogueBubble;
    [SerializeField]
    private UILabel blockRemainingLabel;

    [Header("SFX")]
    [SerializeField]
    private AudioClip landedAudio;
    [SerializeField]
    private AudioClip shiftAudio;
    [SerializeField]
    private AudioClip endgameAudio;

    [System.Serializable]
    public class GameBoardEndEvent : UnityEvent<GameEndReason> { }
    public GameBoardEndEvent onGameEnded = new GameBoardEndEvent();

    // 10x4 grid + 3 pixel borders between each
    private P334_ActiveBlock token;
    /// <summary>
    /// Parented to gameArea, not a column, and never added to blocks, so ResetBoard leaves it out
    /// of the pool.
    /// </summary>
    private P334_GameBlock tokenVisual;
    private const int gridHeight = 112;
    private const int gridWidth = 200;

    /// <summary>
    /// Indexed [row, column]; 0 means empty, and any value above 0 blocks sideways moves and falls.
    /// </summary>
    private int[,] board = new int[10, 4];
    /// <summary>
    /// Equals 10 * 112 - 3 = 1117, so a block at row r sits at local y 1117 - 112r: row 0 at 1117,
    /// row 9 at 109.
    /// </summary>
    private int totalHeight;
    private List<P334_GameBlock> blocks;
    private bool gameRunning;
    /// <summary>
    /// Taken from question.blocks; blockValues must hold at least this many entries, since only
    /// this count is checked before indexing.
    /// </summary>
    private int blocksRemaining;
    private int currentDifficulty;

    private IEnumerator gameRoutine;
    private WaitForSeconds pauseResumedWaitForSeconds = new WaitForSeconds(0.125f);
    private WaitForSeconds hardDropWaitForSeconds = new WaitForSeconds(0.25f);
    private WaitForSeconds spawnWaitForSeconds = new WaitForSeconds(0.5f);

    private bool gameIsPaused = false;
    private bool gameWasJustResumed = false;
    private IEnumerator bubble;

    private int currentBlockIndex = -1;

    private WaitForSeconds currentMoveWaitForSeconds;
    /// <summary>
    /// Seconds per one-row step, by speed index: 0 is 1 s, 1 is 0.5 s, 2 is 0.333 s.
    /// </summary>
    private WaitForSeconds[] cachedMoveWaitForSecond = new WaitForSeconds[]
    {
        new WaitForSeconds(1f),
        new WaitForSeconds(0.5f),
        new WaitForSeconds(0.333f)
    };

    private bool gameJustStarted = false;
    private List<int> blockValues;
    private bool gameCorrect;

    private void Awake()
    {
        totalHeight = (board.GetLength(0) * gridHeight) - 3;

        // Initialize game classes
        token = new P334_ActiveBlock();
        tokenVisual = blockPrefab.GetPoolableInstance<P334_GameBlock>(gameArea, false);
        tokenVisual.gameObject.SetActive(false);

        // Instantiate Currently Available Blocks
        blocks = new List<P334_GameBlock>();

        // Instantiate Initial Blocks Behind The Container
        for (int i = 0; i < board.GetLength(0); i++)
        {
            for (int j = 0; j < board.GetLength(1); j++)
            {
                // Fills and empties the pool once: one value-0 block per cell, each handed
                // straight back below; the board cells stay 0.
                SpawnBlockAtPosition(board[i, j], i, j, false);
            }
        }

        foreach (P334_GameBlock block in blocks)
        {
            block.ReturnToPool();
        }

        // Clear reference
        blocks.Clear();

        // Hide Dialogue On Awake
        blockDialogueBubble.transform.localScale = Vector3.zero;
        bubble = ShowBlockBubble();

        // Register Adaptive Learning Manager Anim Events
        AdaptiveLearningManager.Instance.onInstructionAnimationStarted = PauseGame;
        AdaptiveLearningManager.Instance.onInstructionAnimationEnded = ResumeGame;
    }

    /// <summary>
    /// Only flags GameRoutine, which waits at the top of its loop; swipe input through
    /// TryMoveHorizontal and TryLand still acts while paused.
    /// </summary>
    private void PauseGame()
    {
        Debug.Log("Game paused!");
        gameIsPaused = true;
    }

    private void ResumeGame()
    {
        Debug.Log("Game resumed!");

        gameIsPaused = false;
        gameWasJustResumed = true;
    }

    /// <summary>
    /// Shifts the token one column only if it stays within columns 0 to 3 and the cell beside it in
    /// its row is 0 or less; direction 0 does nothing. Example: column 2, direction -1 and an empty
    /// board[row, 1] give column 1.
    /// </summary>
    public void TryMoveHorizontal(int direction)
    {
        if (!gameRunning) return;

        if (direction < 0 && token.position.x > 0)
        {
            if (board[token.position.y, token.position.x - 1] <= 0)
            {
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(shiftAudio, 1f);

                token.position.x--;
                UpdateCurrentBlockPosition();
            }
        }
        else if (direction > 0 && token.position.x < (board.GetLength(1) - 1))
        {
            if(board[token.position.y, token.position.x + 1] <= 0)
            {
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(shiftAudio, 1f);

                token.position.x++;
                UpdateCurrentBlockPosition();
            }         
        }
    }

    // Try to move the current block down.
    // return true if landed, return false if moved
    private bool TryMoveDown(out bool reachedTop)
    {
        if (!gameRunning)
        {
            reachedTop = false;
            return false;
        }

        // Row 9 has no row below, so the block lands on the floor, which never counts as reaching
        // the top.
        if (token.position.y + 1 >= board.GetLength(0))
        {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(landedAudio, 1f);

            SpawnBlockAtPosition(token.value, board.GetLength(0) - 1, token.position.x, true);
            reachedTop = false;
            return true;
        }
        else
        {
            // An occupied cell below lands the block in its current row, copying the token's
            // color. Example: a token in row 1 over a block in row 2 lands at row 1 and reports
            // reachedTop.
            if (board[token.position.y + 1, token.position.x] > 0)
            {
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(landedAudio, 1f);

                SpawnBlockAtPosition(token.value, token.position.y, token.position.x, true);
                reachedTop = CheckIfReachedTop(token.position.y);
                return true;
            }
        }

        token.position.y++;
        UpdateCurrentBlockPosition();
        reachedTop = false;
        return false;
    }

    /// <summary>
    /// Hard drop: stops the step routine, lands the token on its column's stack, then either ends
    /// the game or starts GameRoutine for the next block.
    /// </summary>
    public void TryLand()
    {
        if (!gameRunning)
        {
            return;
        }

        StopCoroutine(gameRoutine);

        int col = token.position.x;
        bool reachedTop = false;
        int row = board.GetLength(0) - 1;

        // Finds the first occupied cell from the top; row stays 9 for an empty column. Example:
        // blocks in rows 7 to 9 stop the loop at i = 6, so the block lands in row 6.
        for (int i = 0; i < board.GetLength(0) - 1; i++)
        {
            if (board[i + 1, col] > 0)
            {
                row = i;
                reachedTop = CheckIfReachedTop(row);
                break;
            }
        }

        SoundManager_ZapZapMath.Instance.PlaySoundEffect(landedAudio, 1f);
        SpawnLandingBlock(token.value, row, col, token.position.y);
        
        if (reachedTop)
        {
            EndGame(GameEndReason.ReachTop);
            Debug.Log("Game Is Over");
        }
        else if (HasRemainingBlocks())
        {
            // Deals the next block at once and waits 0.5 s before its first step; difficulty -1
            // draws a new speed.
            gameRoutine = GameRoutine(currentDifficulty);
            StartCoroutine(gameRoutine);
        }
        else
        {
            EndGame(GameEndReason.NoBlocks);
            Debug.Log("Game Is Over");
        }
    }

    private void UpdateCurrentBlockPosition()
    {
        tokenVisual.transform.localPosition = new Vector3(token.position.x * gridWidth, totalHeight - token.position.y * gridHeight);
    }

    /// <summary>
    /// Deals the next value to the token at row 0, column 2. Example: with blocksRemaining 5, the
    /// first deal sets index 0 and the label shows "x 4".
    /// </summary>
    private void ResetActiveBlockWithNewData()
    {
        currentBlockIndex++;
        token.SetData(blockValues[currentBlockIndex], 2, 0);
        tokenVisual.SetData(token.value);
        tokenVisual.Show();

        blockRemainingLabel.text = "x " + (blocksRemaining - (currentBlockIndex + 1));

        //kinda lazy solution for show bubble animation
        StopCoroutine(bubble);
        blockDialogueBubble.enabled = false;
        bubble = ShowBlockBubble();
        StartCoroutine(bubble);

        UpdateCurrentBlockPosition();
    }

    /// <summary>
    /// The first run after StartGame grows the bubble from zero and clears gameJustStarted; later
    /// runs pulse from 1.05 back to 1. It only starts the tween and yields once.
    /// </summary>
    private IEnumerator ShowBlockBubble()
    {
        if(gameJustStarted)
        {
            blockDialogueBubble.transform.localScale = Vector3.zero;

            blockDialogueBubble.from = Vector3.zero;
            blockDialogueBubble.to = Vector3.one;

            blockDialogueBubble.ResetToBeginning();

            gameJustStarted = false;
        }
        else
        {
            blockDialogueBubble.transform.localScale = Vector3.one * 1.05f;

            blockDialogueBubble.from = Vector3.one * 1.05f;
            blockDialogueBubble.to = Vector3.one;

            blockDialogueBubble.ResetToBeginning();
        }

        blockDialogueBubble.PlayForward();

        yield return null;
    }

    /// <summary>
    /// Starts the block at the token's current row and slides it to the landing row over 0.125 s;
    /// the board cell is written at once, so the next step already sees it occupied.
    /// </summary>
    private P334_GameBlock SpawnLandingBlock(int value, int row, int col, int currentTokenRow)
    {
        P334_GameBlock block = blockPrefab.GetPoolableInstance<P334_GameBlock>();
        block.SetData(value, tokenVisual.blockColor);

        block.transform.SetParent(columns[col], false);

        block.transform.localPosition = new Vector3(0f, totalHeight - (gridHeight * currentTokenRow));

        blocks.Add(block);

        TweenPosition.Begin(block.gameObject, 0.125f, new Vector3 (0f, totalHeight - (gridHeight * row)) );

        // Modify board position with value
        board[row, col] = value;

        return block;
    }

    /// <summary>
    /// Places a block at its cell without animation; copyColor false draws a random color instead
    /// of the token's.
    /// </summary>
    private P334_GameBlock SpawnBlockAtPosition(int value, int row, int col, bool copyColor = false)
    {
        P334_GameBlock block = blockPrefab.GetPoolableInstance<P334_GameBlock>();
        if(copyColor)
        {
            block.SetData(value, tokenVisual.blockColor);
        }
        else
        {
            block.SetData(value);
        }

        block.transform.SetParent(columns[col], false);

        block.transform.localPosition = new Vector3(0f, totalHeight - (gridHeight * row));

        blocks.Add(block);

        // Modify board position with value
        board[row, col] = value;

        return block;
    }

    /// <summary>
    /// speedIndex 0 to 2 fixes the step interval, and -1 draws one per block. Each run deals a
    /// block, waits 0.5 s, then steps until EndGame clears gameRunning.
    /// </summary>
    private IEnumerator GameRoutine(int speedIndex = -1)
    {
        gameRunning = true;
        bool randomizeSpeedPerBlock = (speedIndex < 0) ? true : false;

        currentMoveWaitForSeconds = cachedMoveWaitForSecond[(randomizeSpeedPerBlock) ? Random.Range(0, cachedMoveWaitForSecond.Length) : speedIndex];

        ResetActiveBlockWithNewData();

        yield return spawnWaitForSeconds;
        while (gameRunning)
        {
            // Holds frame by frame while paused, then waits 0.125 s once after a resume before the
            // next step.
            while(gameIsPaused)
            {
                yield return null;
            }

            if(gameWasJustResumed)
            {
                yield return pauseResumedWaitForSeconds;
                gameWasJustResumed = false;
            }


            bool reachedTop;
            if (TryMoveDown(out reachedTop))
            {
                yield return new WaitForEndOfFrame();
                if (reachedTop)
                {
                    EndGame(GameEndReason.ReachTop);
                }
                else if (!HasRemainingBlocks())
                {
                    EndGame(GameEndReason.NoBlocks);
                }
                else
                {
                    ResetActiveBlockWithNewData();

                    if(randomizeSpeedPerBlock)
                    {
                        currentMoveWaitForSeconds = cachedMoveWaitForSecond[Random.Range(0, cachedMoveWaitForSecond.Length)];
                    }

                    yield return hardDropWaitForSeconds;
                }
            }
            else
            {
                yield return currentMoveWaitForSeconds;
            }
        }

        Debug.Log("Game Is Over");
    }

    /// <summary>
    /// Stops each block's animation before pooling it, so blocks come back out at full scale
    /// without the red highlight.
    /// </summary>
    private void ResetBoard()
    {
        if (gameRoutine != null)
        {
            StopCoroutine(gameRoutine);
        }

        Debug.Log("Resetting board...");

        for (int i = 0; i < board.GetLength(0); i++)
        {
            for (int j = 0; j < board.GetLength(1); j++)
            {
                board[i, j] = 0;
            }
        }
        foreach (P334_GameBlock block in blocks)
        {
            block.StopAnyAnimation();
            block.ReturnToPool();
        }

        // Clear reference
        blocks.Clear();
    }

    /// <summary>
    /// The token spawns in row 0, so landing in row 0 or 1 ends the round; row 2 and lower is
    /// allowed.
    /// </summary>
    internal bool CheckIfReachedTop(int row)
    {
        return row <= 1;
    }

    internal bool HasRemainingBlocks()
    {
        return (currentBlockIndex + 1) < blocksRemaining;
    }

    internal void ShowInitialBlocks()
    {
        for(int i = 0; i < columns.Length; ++i)
        {
            for(int j = 0; j < columns[i].childCount; ++j)
            {
                P334_GameBlock block = columns[i].GetChild(j).GetComponent<P334_GameBlock>();

                if(block != null)
                {
                    block.ShowInitial();
                }
            }
        }
    }

    internal void SetGameData(GameManager_P334_AL.ResponseQuestion_P334 question)
    {
        ResetBoard();

        blockValues = new List<int>(question.blockValues);
        blocksRemaining = question.blocks;
        currentBlockIndex = -1;

        // Stacks columnInitials[i] blocks from row 9 upward in column i, each with a value in that
        // column's accepted range. Example: column 1 draws Random.Range(4, 7), giving 4, 5 or 6.
        for (int i = 0; i < question.columnInitials.Length; i++)
        {
            int yPos = board.GetLength(0) - 1;

            for (int j = 0; j < question.columnInitials[i]; j++)
            {
                P334_GameBlock block = SpawnBlockAtPosition(Random.Range(1 + (i * 3), 4 + (i * 3)), yPos, i);
                block.PrepareForInitialShow();

                yPos -= 1;
            }
        }

        // "1" gives 1 s steps, "2" and "3" give 0.5 s, "4" gives 0.333 s, and "5" gives -1 for a
        // random speed per block; any other string keeps the previous value.
        switch (question.difficulty)
        {
            case "1":
                currentDifficulty = 0;
                break;
            case "2":
                currentDifficulty = 1;
                break;
            case "3":
                currentDifficulty = 1;
                break;
            case "4":
                currentDifficulty = 2;
                break;
            case "5":
                currentDifficulty = -1;
                break;
        }
    }
    public void StartGame()
    {
        Debug.Log("Game started, difficulty: " + currentDifficulty);

        tokenVisual.gameObject.SetActive(true);
        gameRoutine = GameRoutine(currentDifficulty);
        gameJustStarted = true;
        StartCoroutine(gameRoutine);
    }
    /// <summary>
    /// Clearing gameRunning exits the step loop at its next check and turns TryMoveHorizontal,
    /// TryLand and TryMoveDown into no-ops.
    /// </summary>
    private void EndGame(GameEndReason reason)
    {
        Debug.Log("Game ended, Reason: " + reason);
        gameRunning = false;
        tokenVisual.gameObject.SetActive(false);
        StopCoroutine(bubble);

        blockDialogueBubble.PlayForward();
        blockDialogueBubble.ResetToBeginning();
        blockDialogueBubble.enabled = false;
        blockDialogueBubble.transform.localScale = Vector3.zero;

        onGameEnded.Invoke(reason);

        SoundManager_ZapZapMath.Instance.PlaySoundEffect(endgameAudio, 1f);
    }

    /// <summary>
    /// Column i accepts values 1 + 3i to 3 + 3i; for example, column 2 accepts 7 to 9. Every wrong
    /// block gets ShowWrong rather than the check stopping at the first.
    /// </summary>
    public bool CheckAnswers()
    {
        gameCorrect = true;

        for(int i = 0; i < columns.Length; ++i)
        {
            for(int j = 0; j < columns[i].childCount; ++j)
            {
                P334_GameBlock block = columns[i].GetChild(j).GetComponent <P334_GameBlock>();

                if(block != null)
                {
                    if(block.storedValue >= 1 + (3 * i) && block.storedValue <= 3 + (3 * i))
                    {
                        continue;
                    }

                    block.ShowWrong();
                    gameCorrect = false;
                }
            }
        }

        return gameCorrect;
    }

    public enum GameEndReason
    {
        ReachTop,
        NoBlocks
    }
}
