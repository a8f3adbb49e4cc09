/*
 * Drives one draggable piece of up to four parts, each with a value, a label and an optional
 * airship sprite. Pressing the piece lifts it and turns its collider into a trigger. While it is
 * dragged, each frame counts the overlapped board cells and tests their IDs against the piece's
 * shape. On release it either writes its values into those cells in ascending ID order and hides
 * itself, or returns to a random spot near generatedPoint. SetUpPuzzleValue supplies the values
 * that placement writes, and ResetPuzzleInScreen makes the piece draggable again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TetraPuzzlePiecesScript : MonoBehaviour
{
    /// <summary>
    /// isOld reads the colour from the first part, while isNew paints puzzleColor onto every part.
    /// isNew or isAL loads the airship sprites.
    /// </summary>
    public bool isOld;
    public bool isNew;
    public bool isAL;

    public enum PuzzleStatus
    {
        IS_ANSWER,
        NOT_ANSWER
    }
    public PuzzleStatus currentPuzzleStatus;

    /// <summary>
    /// Each shape code maps, in CheckIsSuitableLocation, to the required differences between
    /// consecutive sorted cell IDs.
    /// </summary>
    public enum PuzzleType
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        M,
        N,
        R,
        T,
        U,
        V,
        W,
        X,
        Y
    }
    public PuzzleType currentPuzzleType;

    public GameObject puzzlePanel;
    public GameObject dragContainer;
    public GameObject generatedPoint;
    public GameObject initialPoint;
    /// <summary>
    /// These arrays have four slots. pieceActiveNumber says how many are in use, and most loops
    /// stop there, but label text in SetUpPuzzleValue fills all four.
    /// </summary>
    public GameObject[] puzzleObjectList = new GameObject[4];
    public string pieceID;
    /// <summary>
    /// This is the exact number of cells the piece must overlap to be placeable. It must not exceed
    /// four, the length of the value and sprite arrays.
    /// </summary>
    public int pieceActiveNumber;
    public Color puzzleColor;
    public GameObject[] puzzleLabelList = new GameObject[4];
    public int[] puzzleValueList = new int[4];

    /// <summary>
    /// Holds the board cells tagged Five that the piece currently overlaps, one entry per cell. The
    /// list is emptied on every reset.
    /// </summary>
    private List<GameObject> collidedObjectList = new List<GameObject>();

    public bool isDragging;
    public bool isPlaceable;
    public int collidedObjectListCount;

    /// <summary>
    /// A snapshot of the sorted overlaps taken on release; values are written in this fixed order.
    /// </summary>
    private List<GameObject> registeredObjectList = new List<GameObject>();

    private Vector3 piece1Position;
    private Vector3 piece2Position;
    private Vector3 piece3Position;
    private Vector3 piece4Position;

    public GameObject[] airshipSpriteObjectArray = new GameObject[4];
    public P22_GameManager_195 gameManager195;
    public P22_GameManager_195_AL gameManager195AL;
    UI2DSprite[] airshipSpriteClassArray = new UI2DSprite[4];


    // Start is called before the first frame update
    void Start()
    {
        if (isOld)
        {
            puzzleColor = puzzleObjectList[0].GetComponent<UI2DSprite>().color;
        }
        else if (isNew)
        {
            for (int i = 0; i < puzzleObjectList.Length; i++)
            {
                puzzleObjectList[i].GetComponent<UI2DSprite>().color = puzzleColor;
            }
        }

        for (int i = 0; i < airshipSpriteObjectArray.Length; i++)
        {
            // Every slot is read whatever the variant, so each entry of airshipSpriteObjectArray
            // must be assigned.
            airshipSpriteClassArray[i] = airshipSpriteObjectArray[i].GetComponent<UI2DSprite>();
        }

        Debug.Log("set up pieces start");
    }

    // Update is called once per frame
    void Update()
    {
        if (isDragging)
        {
            // Placeability is recomputed every frame of a drag, so the release decision uses the
            // overlaps from the last frame.
            CheckIsPlaceable();
        }
    }


    private void OnTriggerEnter2D(Collider2D in_collider)
    {
        // The Contains check keeps one entry per cell even if enter fires again for it.
        if (in_collider.gameObject.tag == "Five" && !collidedObjectList.Contains(in_collider.gameObject))
        {
            collidedObjectList.Add(in_collider.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D in_collider)
    {
        if (in_collider.gameObject.tag == "Five" && collidedObjectList.Contains(in_collider.gameObject))
        {
            collidedObjectList.RemoveAt(collidedObjectList.IndexOf(in_collider.gameObject));
        }
    }

    public void OnPressPuzzlePiece()
    {
        // Depth 15 draws the panel above its resting depth of 10, which ResetPuzzleInScreen sets.
        puzzlePanel.GetComponent<UIPanel>().depth = 15;
        // Trigger mode lets the piece pass over cells while still receiving the enter and exit
        // callbacks.
        OnOffColliderIsTrigger(true);
        TweenScale.Begin(this.gameObject, 0.1f, new Vector3(0.9f, 0.9f, 0.9f));
        isDragging = true;
    }

    public void OnReleasePuzzlePiece()
    {
        // A release does nothing unless a press started a drag.
        if (isDragging && !isPlaceable)
        {
            Debug.Log("releasing puzzle");

            ResetPuzzleInScreen();
        }
        else if (isDragging && isPlaceable)
        {
            // Sorting by gridID pairs value 0 with the lowest cell ID. For example, cells 6, 2 and
            // 3 with values 4, 1 and 9 become 2→4, 3→1 and 6→9.
            collidedObjectList.Sort(delegate (GameObject x, GameObject y)
            {
                return x.GetComponent<TetraPuzzleGridScript>().gridID.CompareTo(y.GetComponent<TetraPuzzleGridScript>().gridID);
            });

            registeredObjectList.Clear();
            foreach (GameObject item in collidedObjectList)
            {
                registeredObjectList.Add(item);
            }

            int iterator = 0;
            foreach (GameObject item in registeredObjectList)
            {
                item.GetComponent<TetraPuzzleGridScript>().SetPlacedPuzzleData(puzzleValueList[iterator], puzzleColor);
                iterator++;
            }

            // The placed piece hides itself; the cells now show its values.
            this.gameObject.SetActive(false);
        }
    }

    public void PutPiecesInScreen()
    {
        ResetPuzzleInScreen();
    }

    public void ResetOutOfScreenPositionAndTurnOff()
    {
        OnOffCollider(false);
        // The piece is parked at initialPoint with its collider off, so nothing can hit it while
        // it is hidden.
        this.gameObject.transform.localPosition = initialPoint.transform.localPosition;
        this.gameObject.SetActive(false);
    }

    public void ResetPuzzleInScreen()
    {
        // Picks a random spot within ±200 in x and ±100 in y of generatedPoint. For example,
        // around (0, -500), x lands in -200..200 and y in -600..-400.
        float randX = Random.Range(generatedPoint.transform.localPosition.x - 200, generatedPoint.transform.localPosition.x + 200);
        float randY = Random.Range(generatedPoint.transform.localPosition.y - 100, generatedPoint.transform.localPosition.y + 100);
        this.gameObject.transform.localPosition = new Vector3(randX, randY, 0);
        puzzlePanel.GetComponent<UIPanel>().depth = 10;
        TweenScale.Begin(this.gameObject, 0.1f, new Vector3(0.7f, 0.7f, 1f));
        // Old overlaps are dropped so cells from the last drag do not count toward the next
        // placement.
        collidedObjectList.Clear();
        collidedObjectList = new List<GameObject>();
        this.gameObject.SetActive(true);
        // The collider goes back to solid while the piece rests; OnPressPuzzlePiece switches it to
        // a trigger again.
        OnOffColliderIsTrigger(false);
        OnOffCollider(true);
        isDragging = false;
        isPlaceable = false;
    }

    public void OnOffCollider(bool in_isOn)
    {
        // If the piece has both a box and a polygon collider, only the box is toggled. The same
        // holds in OnOffColliderIsTrigger.
        if (this.gameObject.GetComponent<BoxCollider2D>() != null)
        {
            this.gameObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        }
        else if (this.gameObject.GetComponent<PolygonCollider2D>() != null)
        {
            this.gameObject.GetComponent<PolygonCollider2D>().enabled = in_isOn;
        }
        else
        {
            Debug.Log("error in puzzle OnOffCollider()");
        }

    }

    public void OnOffColliderIsTrigger(bool in_isTrigger)
    {
        if (this.gameObject.GetComponent<BoxCollider2D>() != null)
        {
            this.gameObject.GetComponent<BoxCollider2D>().isTrigger = in_isTrigger;
        }
        else if (this.gameObject.GetComponent<PolygonCollider2D>() != null)
        {
            this.gameObject.GetComponent<PolygonCollider2D>().isTrigger = in_isTrigger;
        }
        else
        {
            Debug.Log("error in puzzle OnOffCollider()");
        }
    }

    private void CheckIsPlaceable()
    {
        isPlaceable = true;
        collidedObjectListCount = collidedObjectList.Count;

        // The shape is tested only when exactly pieceActiveNumber cells overlap. This also keeps
        // the ID array in CheckIsSuitableLocation from overflowing.
        if (collidedObjectList.Count != pieceActiveNumber)
        {
            isPlaceable = false;
        }
        else
        {
            //check if it is in suitable position
            isPlaceable = CheckIsSuitableLocation();
        }
    }

    private void ResetAirshipSprite()
    {
        for (int i = 0; i < pieceActiveNumber; i++)
        {
            // Only the active parts' airships are hidden.
            airshipSpriteClassArray[i].alpha = 0;
        }
    }

    private void SetUpAirshipSprite()
    {
        for (int i = 0; i < pieceActiveNumber; i++)
        {
            // A piece set up before it was first shown has not run Start, so its sprite is looked up here.
            airshipSpriteClassArray[i] = airshipSpriteObjectArray[i].GetComponent<UI2DSprite>();
            if (isNew)
            {
                // The sprite is chosen from the part's value, so the values must be set first, as
                // SetUpPuzzleValue does.
                airshipSpriteClassArray[i].sprite2D = gameManager195.ReturnAirshipSprite(puzzleValueList[i]);
            }
            else if (isAL)
            {
                airshipSpriteClassArray[i].sprite2D = gameManager195AL.ReturnAirshipSprite(puzzleValueList[i]);
            }
            
            airshipSpriteClassArray[i].MakePixelPerfect();
            // The sprite is shown at full alpha at once, whereas grid cells start at half.
            airshipSpriteClassArray[i].alpha = 1;
        }
    }

    public void DisplayAirship()
    {
        for (int i = 0; i < pieceActiveNumber; i++)
        {
            // The active labels fade to 0 over 0.5 s, leaving the airship sprites visible.
            TweenAlpha.Begin(puzzleLabelList[i], 0.5f, 0, 0).method = UITweener.Method.BounceIn;
        }
    }

    public void SetUpPuzzleValue(int in_value1, int in_value2, int in_value3, int in_value4)
    {
        Debug.Log("set up " + this.gameObject.name + ", with value1: " + in_value1 + ", " + in_value2 + ", " + in_value3 + ", " + in_value4);

        // A fresh array is used so these values are not shared with any array assigned earlier.
        puzzleValueList = new int[4];

        puzzleValueList[0] = in_value1;
        puzzleValueList[1] = in_value2;
        puzzleValueList[2] = in_value3;
        puzzleValueList[3] = in_value4;

        for (int i = 0; i < puzzleLabelList.Length; i++)
        {
            // Text is written for all four labels, including unused parts.
            puzzleLabelList[i].GetComponent<UILabel>().text = puzzleValueList[i].ToString();
        }

        if (isNew || isAL)
        {
            // Sprites are set after the values because they are chosen from them.
            SetUpAirshipSprite();
        }
    }

    private bool CheckIsSuitableLocation()
    {
        // The array has one slot per active part and is filled in ascending ID order.
        int[] suitableGridIDOrderArray = new int[pieceActiveNumber];
        int gridIDCounter = 0;
        bool isReturn = false;

        //sorting the collidedObjectList by from smallest to largest
        collidedObjectList.Sort(delegate (GameObject x, GameObject y)
        {
            return x.GetComponent<TetraPuzzleGridScript>().gridID.CompareTo(y.GetComponent<TetraPuzzleGridScript>().gridID);
        });

        //assign gridID into int array from smallest to largest
        foreach (GameObject item in collidedObjectList)
        {
            suitableGridIDOrderArray[gridIDCounter] = item.GetComponent<TetraPuzzleGridScript>().gridID;
            gridIDCounter++;
        }

        //switching checking
        switch (currentPuzzleType)
        {
            // Type A only needs its lowest ID to be between 1 and 12 inclusive; no gap is checked.
            case PuzzleType.A:
                if (suitableGridIDOrderArray[0] > 0 && suitableGridIDOrderArray[0] < 13)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.B:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.C:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 1 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.D:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 1 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.E:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 4)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.F:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 4 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 4)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.G:
                // For example, sorted IDs 5, 6, 9 and 10 give gaps of 1, 3 and 1, so they pass
                // type G.
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 1 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 3 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.H:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 3 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.I:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 4 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.J:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 4 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.M:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 1 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 4)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.N:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 1 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 4 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 4)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.R:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 1 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 4 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.T:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 1 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 2 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.U:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 3 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 3)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.V:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 3 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 1)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.W:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 4 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 3)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.X:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 1 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 3)
                {
                    isReturn = true;
                }
                break;
            case PuzzleType.Y:
                if (suitableGridIDOrderArray[1] == suitableGridIDOrderArray[0] + 3 &&
                    suitableGridIDOrderArray[2] == suitableGridIDOrderArray[1] + 1 &&
                    suitableGridIDOrderArray[3] == suitableGridIDOrderArray[2] + 4)
                {
                    isReturn = true;
                }
                break;
            default:
                // Any other value logs a message and leaves isReturn false, so the piece is not
                // placeable.
                Debug.Log("error in analysing is suitable");
                break;
        }

        return isReturn;
    }
}
