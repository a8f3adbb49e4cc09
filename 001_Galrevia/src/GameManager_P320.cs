/*
 * Runs a coordinate-plotting minigame: the player drags points onto a grid to match a shape's
 * vertices, and the result plays either a door-opening or a fire animation. Question_SetUp resets
 * the scene and takes the difficulty, vertex string and shape name from the deserialized question,
 * or from the built-in square for the tutorial and when no data is loaded. It then parses the
 * vertices, shows the matching shape, coordinate box and width/height labels, marks the answer
 * grid points and places the draggables before the intro animation. checkAnswer reads the
 * draggables, judges the answer from grid point flags and chains the line-drawing coroutines into
 * Anim_Submit, which routes to scoring or the tutorial flow. The isDrawingLine flag lets one
 * coroutine wait for another, and SetUpGame must run first because it builds every list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using System.Linq;

public class GameManager_P320 : GameManager_ZapZapMath
{
    // Definition of a shape
    public static class Shape
    {
        /// <summary>
        /// Indices follow the same order as the shape-name switch in
        /// setQuestionBasedOnShapeAndDifficulty, from Square 0 through PentagonRight 7, and Total
        /// is the count, 8.
        /// </summary>
        public const int Square = 0;
        public const int Rectangle = 1;
        public const int Triangle = 2;
        public const int RightAngle = 3;
        public const int PentagonUp = 4;
        public const int PentagonDown = 5;
        public const int PentagonLeft = 6;
        public const int PentagonRight = 7;
        public const int Total = 8;
    }
    #region Json Class Property
    /// <summary>
    /// Deserialization target whose questions also carry question_modifier, which Question_SetUp
    /// reads as the shape name, such as Square or PentagonLeft.
    /// </summary>
    public class JsonResponse_P320 : JsonResponse
    {
        public ResponseData_P320 data { get; set; }
    }

    public class ResponseData_P320 : ResponseData
    {
        public List<ResponseQuestion_P320> questions { get; set; }
    }

    public class ResponseQuestion_P320 : ResponseQuestion
    {
        public string question_modifier { get; set; }
    }
    #endregion
    // Response Variables
    JsonResponse_P320 questionData;
    /// <summary>
    /// The player's points in the same "(x,y);(x,y)" form as the question string, built in
    /// checkAnswer and stored in the answer record.
    /// </summary>
    string userAnswer = string.Empty;
    /// <summary>
    /// Vertex list as semicolon-separated bracketed pairs, e.g. "(-1,1);(1,1);(-1,-1);(1,-1)",
    /// parsed into currentQuestionVector.
    /// </summary>
    string question;
    string shape;
    /// <summary>
    /// Difficulty as a string "1" to "5"; it decides which labels appear and how many box
    /// coordinates are filled in.
    /// </summary>
    string difficulty;
    string id;
    Vector2[] userAnswerVector;

    // Temp Check Variables
    [HideInInspector] public bool isCorrect;
    [HideInInspector] public bool isTutorial;
    /// <summary>
    /// True while a line-drawing or point-moving coroutine runs; DrawWinLine and DrawLoseLine poll
    /// it with WaitUntil to order their steps.
    /// </summary>
    [HideInInspector] public bool isDrawingLine;

    // Variables
    public int tutorialIndex;
    public int currentQuestionSet;

    // GameObject
    public GameObject unlockButton;
    public GameObject cameraUI;
    [Header("Scene Transistion")]
    public GameObject partOne;
    public GameObject partOneCharacter;
    public GameObject partOneCharacterWithAlpha;
    public Animator partOneCharacterAnimator;
    public GameObject partTwo;
    public GameObject partTwoMonitor;
    public GameObject partTwoHand;
    public GameObject Door;
    public GameObject Fire;

    // Coordinate Point
    [Header("Coordinate Point")]
    public Transform coordinateParent;
    public List<P320_CoordinatePoint> coordinatePointList;

    // Draggable Point
    [Header("Draggable Point")]
    public Transform draggableParent;
    public List<P320_DraggablePoint> draggablePointList;
    public UILabel currentPointDisplay;
    /// <summary>
    /// Target vertices in question order; the length (3, 4 or 5 in practice) sets how many
    /// draggables, labels and line segments take part.
    /// </summary>
    public Vector2[] currentQuestionVector;
    /// <summary>
    /// Arrays rebuilt in checkAnswer: tempAnswerVector holds the draggables' positions,
    /// currentAnswerVector the question vertices the player hit, notFoundVector the player points
    /// that hit none, and currentRearrangeAnswerVector the hits in question order with misses
    /// placed into the gaps.
    /// </summary>
    public Vector2[] tempAnswerVector;
    public Vector2[] currentAnswerVector;
    public Vector2[] notFoundVector;
    public Vector2[] currentRearrangeAnswerVector;

    // Question
    [Header("Question Setup")]
    public Transform AllShapeParent;
    public Transform AllBoxParent;
    public Transform AllWidthParent;
    public Transform AllHeightParent;
    public List<GameObject> shapeList;
    public List<GameObject> boxList;
    public List<UILabel> currentQuestionBoxText;
    public List<GameObject> widthList;
    public List<GameObject> heightList;

    /// <summary>
    /// Width and height of the shape in grid units, taken from chosen vertex pairs per shape and
    /// shown as label text.
    /// </summary>
    public float currentWidth;
    public float currentHeight;
    public UILabel currentWidthText;
    public UILabel currentHeightText;

    public Color winTextColor;
    public Color loseTextColor;
    public Color defaultTextColor;

    // Draw Line
    [Header("Draw Line")]
    public Transform lineParent;
    public List<GameObject> lineList;
    /// <summary>
    /// Seconds for the whole outline; each side gets an equal share in SetupAndDrawLine.
    /// </summary>
    public float totalTimeToDraw;
    public Color drawingColor;
    public Color winColor;
    public Color loseColor;

    // Tutorial
    [Header("Tutorial")]
    public Transform tutorialObject;
    public List<GameObject> tutorialStep;
   
    // Sound
    [Header("Sound")]
    public AudioClip s_Alarm;
    public AudioClip s_ArmConsole;
    public AudioClip s_Fire;
    public AudioClip s_UnlockButton;
    public AudioClip s_DoorOpen;
    public AudioClip s_Win;
    public AudioClip s_Lose;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Keeps the parsed response; Question_SetUp treats a null questionData as no data and
        // falls back to the dummy square.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P320>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    protected ResponseQuestion_P320 GetCurrentQuestion()
    {
        // Throws if the current index is past the end of the question list.
        return questionData.data.questions[GetCurrentQuestionIndex()];
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void SetUpGame()
    {
        // Every list is rebuilt from the children of its parent transform, so list order is
        // hierarchy order; the shape, box, width and height lists must line up because they are
        // all indexed by the same shape index.
        coordinatePointList = new List<P320_CoordinatePoint>();
        draggablePointList = new List<P320_DraggablePoint>();
        shapeList = new List<GameObject>();
        boxList = new List<GameObject>();
        widthList = new List<GameObject>();
        heightList = new List<GameObject>();
        currentQuestionBoxText = new List<UILabel>();
        lineList = new List<GameObject>();
        tutorialStep = new List<GameObject>();

        int indexPoint = 0;
        foreach (Transform child in coordinateParent)
        {
            coordinatePointList.Add(child.GetComponent<P320_CoordinatePoint>());
            // Coordinate points are numbered by hierarchy order, starting from 0.
            coordinatePointList[coordinatePointList.Count - 1].currentIndex = indexPoint;
            indexPoint++;
        }

        foreach (Transform child in draggableParent)
        {
            draggablePointList.Add(child.GetComponent<P320_DraggablePoint>());
            draggablePointList[draggablePointList.Count - 1].CheckNearByPoint();
            draggablePointList[draggablePointList.Count - 1].SetNearByPoint();
        }

        foreach (Transform child in AllShapeParent)
        {
            shapeList.Add(child.gameObject);
        }

        foreach (Transform child in AllBoxParent)
        {
            boxList.Add(child.gameObject);
        }

        foreach (Transform child in AllWidthParent)
        {
            widthList.Add(child.gameObject);
        }

        foreach (Transform child in AllHeightParent)
        {
            heightList.Add(child.gameObject);
        }

        foreach (Transform child in lineParent)
        {
            lineList.Add(child.gameObject);
        }

        foreach (Transform child in tutorialObject)
        {
            tutorialStep.Add(child.gameObject);
        }

        // Transition objects start hidden and their tweens disabled, so nothing plays until
        // Anim_Start calls PlayForward.
        partOneCharacter.SetActive(false);
        partTwo.SetActive(false);
        partTwoMonitor.SetActive(false);
        partTwoHand.SetActive(false);
        partOne.GetComponent<TweenPosition>().enabled = false;
        partOne.GetComponent<TweenScale>().enabled = false;
        partOneCharacterWithAlpha.GetComponent<TweenAlpha>().enabled = false;
        Door.GetComponent<TweenPosition>().enabled = false;
        Fire.SetActive(false);

        // Switching the camera UI off and on again makes Unity run the disable and enable
        // callbacks of its components.
        cameraUI.SetActive(false);
        cameraUI.SetActive(true);
    }

    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameStarted()
    {
        
    }

    protected override void OnGameEnded()
    {
        
    }

    protected override void InitializeQuestion()
    {
        Question_SetUp();
    }

    // For here and tutorial question is same, but for non-tutorial you can do the front-end next question here and set the question
    // For here we do the sequence animation for submit instead
    protected override void ProceedToGameTutorial()
    {
        // Set before InitializeQuestion so Question_SetUp uses the dummy square and the fixed
        // tutorial positions.
        isTutorial = true;
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        // StartGame runs before the first real question is built.
        StartGame();
        InitializeQuestion();
    }

    protected override void OnAnswerSubmitted()
    {
        
    }

    protected override void RunSubmittingAnswer()
    {
        // Normal and tutorial submission share this animation; Anim_Submit itself checks
        // isTutorial to choose the follow-up.
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation()
    {
        // Each next question is a full rebuild through Question_SetUp, including the intro
        // animation.
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        // The tutorial and the no-data case use this four-vertex square at difficulty 1, so every
        // coordinate is shown.
        difficulty = "1";
        question = "(-1,1);(1,1);(-1,-1);(1,-1)";
        shape = "Square";
    }

    void Update ()
    {
    }

    /// <summary>
    /// Returns the scene to a blank state before each question: draggables hidden with dragging on,
    /// every shape, box, label and line hidden, answer flags cleared, and the door transition
    /// rewound.
    /// </summary>
    void Reset()
    {
        // Draggable Point
        draggablePointList.ForEach(x => 
        {
            x.EnableDrag();
            x.DisableTweenPos();
            x.gameObject.SetActive(false);
        });

        // Shape
        foreach (GameObject shape in shapeList)
        {
            shape.SetActive(false);
        }

        // Box
        foreach (GameObject box in boxList)
        {
            box.SetActive(false);
        }

        // Width
        foreach (GameObject width in widthList)
        {
            width.SetActive(false);
        }

        // Height
        foreach (GameObject height in heightList)
        {
            height.SetActive(false);
        }

        // Coordinate Point
        foreach (P320_CoordinatePoint point in coordinatePointList)
        {
            // Both flags must be cleared because checkAnswer counts points where both are true,
            // and flags left from the previous question would raise that count.
            point.isAnswer = false;
            point.isPointOnTop = false;
        }

        // Draw Line
        foreach (GameObject l in lineList)
        {
            l.SetActive(false);
        }

        // Reset Door Transition
        partOne.transform.localScale = Vector3.one;
        partOne.transform.localPosition = Vector3.zero;
        partOneCharacter.SetActive(false);
        partTwo.SetActive(false);
        partTwoMonitor.SetActive(false);
        partTwoHand.SetActive(false);
        // Tweens are rewound and then disabled, so the objects rest at the first frame until
        // Anim_Start or Anim_Submit plays them forward.
        partOne.GetComponent<TweenPosition>().ResetToBeginning();
        partOne.GetComponent<TweenScale>().ResetToBeginning();
        partOneCharacterWithAlpha.GetComponent<TweenAlpha>().ResetToBeginning();
        partOne.GetComponent<TweenPosition>().enabled = false;
        partOne.GetComponent<TweenScale>().enabled = false;
        partOneCharacterWithAlpha.GetComponent<TweenAlpha>().enabled = false;
        Door.GetComponent<TweenPosition>().ResetToBeginning();
        Door.GetComponent<TweenPosition>().enabled = false;
        Fire.SetActive(false);
    }

    /// <summary>
    /// Parses the vertex string: "(-1,1);(1,1)" splits on ';' into "(-1,1)" and "(1,1)", the
    /// brackets are stripped, and each "x,y" becomes a Vector2, giving (-1,1) and (1,1).
    /// </summary>
    Vector2[] SplitStringIntoVectorArray(string question)
    {
        string[] splitQuestion = question.Split(';');
        Vector2[] vector = new Vector2[splitQuestion.Length];
        int index = 0;

        foreach (var split in splitQuestion)
        {
            // A segment without both brackets stays a single space with no comma, so reading its
            // second part throws.
            string converted = " ";

            if (split.StartsWith("(") && split.EndsWith(")"))
            {
                converted = split.Substring(1, split.Length - 2);
            }

            string[] temp = converted.Split(',');
            vector[index] = new Vector2(float.Parse(temp[0]), float.Parse(temp[1]));
            index++;
        }

        return vector;
    }

    /// <summary>
    /// Each index shows the same shape slot in its list, so the shape, box, width and height
    /// children must be ordered alike.
    /// </summary>
    void setShapeToDisplay(int shapeIndex)
    {
        shapeList[shapeIndex].SetActive(true);
    }

    void setBoxToDisplay(int boxIndex)
    {
        boxList[boxIndex].SetActive(true);
    }

    void setWidthToDisplay(int widthIndex)
    {
        widthList[widthIndex].SetActive(true);
    }

    void setHeightToDisplay(int heightIndex)
    {
        heightList[heightIndex].SetActive(true);
    }

    void addTextLabelFromBox(int boxIndex)
    {
        // Rebuilt on every call and filled in child order with colors reset to default; it must be
        // filled before setCoordinateToCurrentBox writes into it.
        currentQuestionBoxText = new List<UILabel>();
        UILabel[] tempArray = boxList[boxIndex].GetComponentsInChildren<UILabel>();

        foreach (UILabel label in tempArray)
        {
            label.color = defaultTextColor;
            currentQuestionBoxText.Add(label);
        }
    }

    void setCoordinateToCurrentBox(int length)
    {
        for (int i = 0; i < length; i++)
        {
            // Writes "x,y" text, e.g. "-1,1", into the first length labels; a length larger than
            // the box's label count throws.
            currentQuestionBoxText[i].text = currentQuestionVector[i].x + "," + currentQuestionVector[i].y;
        }
    }

    void showDraggablePoint(int pointLength)
    {
        for (int i = 0; i < pointLength; i++)
        {
            draggablePointList[i].gameObject.SetActive(true);
        }
    }

    void hideDraggablePoint(int pointLength)
    {
        for (int i = 0; i < pointLength; i++)
        {
            draggablePointList[i].gameObject.SetActive(false);
        }
    }

    void setDraggablePointToAnswer()
    {
        for (int i = 0; i < currentQuestionVector.Length; i++)
        {
            draggablePointList[i].currentPointPosition = currentQuestionVector[i];
            draggablePointList[i].ClearCurrentPointPosition();
            draggablePointList[i].SetNearByPoint();
        }
    }

    void setDraggablePointToTutorialPosition()
    {
        // The tutorial puts the first four draggables at the corners (-5,5), (5,5), (-5,-5) and
        // (5,-5), away from the dummy square's corners at plus or minus 1, so each point has to be
        // dragged.
        Vector2[] temp = 
        {
            new Vector2(-5,5),
            new Vector2(5,5),
            new Vector2(-5,-5),
            new Vector2(5,-5)
        };
        for (int i = 0; i < temp.Length; i++)
        {
            draggablePointList[i].currentPointPosition = temp[i];
            draggablePointList[i].ClearCurrentPointPosition();
            draggablePointList[i].SetNearByPoint();
        }
    }

    void setDraggablePointToRandomPosition()
    {
        for (int i = 0; i < currentQuestionVector.Length; i++)
        {
            // Random.Range with float bounds returns a value from -6 to 7 and the cast truncates
            // toward zero, e.g. -5.7 becomes -5 and 0.8 becomes 0, so positions fall from -6 to 6
            // with 0 reached from both sides; 7 only comes from an exact 7.
            int randomX = (int)UnityEngine.Random.Range(-6f, 7f);
            int randomy = (int)UnityEngine.Random.Range(-6f, 7f);
            draggablePointList[i].currentPointPosition = new Vector2(randomX, randomy);
            draggablePointList[i].ClearCurrentPointPosition();
            draggablePointList[i].SetNearByPoint();
            draggablePointList[i].CheckNearByPoint();
            draggablePointList[i].SetNearByPoint();
            draggablePointList[i].idleAnimatePoint.SetActive(true);
        }
    }

    void calculateCurrentWidthAndHeight(string shape)
    {
        // Picks two vertex pairs per shape; the indices assume a fixed vertex order for each
        // shape. For the square "(-1,1);(1,1);(-1,-1);(1,-1)", width is |1 - (-1)| = 2 from
        // vertices 3 and 2, and height is |1 - (-1)| = 2 from vertices 0 and 2. A name outside
        // these six branches leaves the previous values.
        if (shape == "Triangle" || shape == "RightAngle")
        {
            currentWidth = Mathf.Abs(currentQuestionVector[2].x - currentQuestionVector[1].x);
            currentHeight = Mathf.Abs(currentQuestionVector[0].y - currentQuestionVector[2].y);
        }
        else if (shape == "Rectangle" || shape == "Square")
        {
            currentWidth = Mathf.Abs(currentQuestionVector[3].x - currentQuestionVector[2].x);
            currentHeight = Mathf.Abs(currentQuestionVector[0].y - currentQuestionVector[2].y);
        }
        else if (shape == "PentagonUp")
        {
            currentWidth = Mathf.Abs(currentQuestionVector[2].x - currentQuestionVector[1].x);
            currentHeight = Mathf.Abs(currentQuestionVector[0].y - currentQuestionVector[3].y);
        }
        else if (shape == "PentagonDown")
        {
            currentWidth = Mathf.Abs(currentQuestionVector[2].x - currentQuestionVector[1].x);
            currentHeight = Mathf.Abs(currentQuestionVector[0].y - currentQuestionVector[1].y);
        }
        else if (shape == "PentagonLeft")
        {
            currentWidth = Mathf.Abs(currentQuestionVector[0].x - currentQuestionVector[4].x);
            currentHeight = Mathf.Abs(currentQuestionVector[1].y - currentQuestionVector[3].y);
        }
        else if (shape == "PentagonRight")
        {
            currentWidth = Mathf.Abs(currentQuestionVector[0].x - currentQuestionVector[3].x);
            currentHeight = Mathf.Abs(currentQuestionVector[1].y - currentQuestionVector[3].y);
        }
    }

    void addAndDisplayCurrentWidthLabel(int index)
    {
        currentWidthText = widthList[index].GetComponentInChildren<UILabel>();
        // The float prints as plain text, e.g. 2 shows as "2".
        currentWidthText.text = currentWidth.ToString();
    }

    void addAndDisplayCurrentHeightLabel(int index)
    {
        currentHeightText = heightList[index].GetComponentInChildren<UILabel>();
        currentHeightText.text = currentHeight.ToString();
    }

    void setAnswerOnGrid()
    {
        // For each vertex, marks the first grid point with an equal coordinate (Unity's Vector2
        // equality allows tiny float error); a vertex that matches no grid point marks nothing, so
        // the correct count can never be reached.
        for (int i = 0; i < currentQuestionVector.Length; i++)
        {
            foreach (P320_CoordinatePoint point in coordinatePointList)
            {
                if (currentQuestionVector[i] == point.coordinate)
                {
                    point.isAnswer = true;
                    break;
                }
            }
        }
    }

    void setQuestionBasedOnShapeAndDifficulty(string shape, string difficulty)
    {
        // An unrecognised shape keeps index 0, the square slot, and an unrecognised difficulty
        // shows no shape, box or coordinate labels.
        int indexShape = 0;

        switch (shape)
        {
            case "Square":
                indexShape = 0;
                break;
            case "Rectangle":
                indexShape = 1;
                break;
            case "Triangle":
                indexShape = 2;
                break;
            case "RightAngle":
                indexShape = 3;
                break;
            case "PentagonUp":
                indexShape = 4;
                break;
            case "PentagonDown":
                indexShape = 5;
                break;
            case "PentagonLeft":
                indexShape = 6;
                break;
            case "PentagonRight":
                indexShape = 7;
                break;
        }

        // Higher difficulty reveals less: level 1 labels every vertex, level 2 shows the width and
        // two vertices, and levels 3 to 5 show width and height with one vertex.
        switch (difficulty)
        {
            case "1":
                setShapeToDisplay(indexShape);
                setBoxToDisplay(indexShape);
                addTextLabelFromBox(indexShape);
                setCoordinateToCurrentBox(currentQuestionVector.Length);
                break;
            case "2":
                setShapeToDisplay(indexShape);
                setBoxToDisplay(indexShape);
                setWidthToDisplay(indexShape);
                addTextLabelFromBox(indexShape);
                setCoordinateToCurrentBox(2);
                break;
            case "3":
                setShapeToDisplay(indexShape);
                setBoxToDisplay(indexShape);
                setWidthToDisplay(indexShape);
                setHeightToDisplay(indexShape);
                addTextLabelFromBox(indexShape);
                setCoordinateToCurrentBox(1);
                break;
            case "4":
                setShapeToDisplay(indexShape);
                setBoxToDisplay(indexShape);
                setWidthToDisplay(indexShape);
                setHeightToDisplay(indexShape);
                addTextLabelFromBox(indexShape);
                setCoordinateToCurrentBox(1);
                break;
            case "5":
                setShapeToDisplay(indexShape);
                setBoxToDisplay(indexShape);
                setWidthToDisplay(indexShape);
                setHeightToDisplay(indexShape);
                addTextLabelFromBox(indexShape);
                setCoordinateToCurrentBox(1);
                break;
        }

        // Width and height are computed and written for every difficulty, after that difficulty's
        // labels are set up.
        calculateCurrentWidthAndHeight(shape);
        addAndDisplayCurrentWidthLabel(indexShape);
        addAndDisplayCurrentHeightLabel(indexShape);
        // Draggable count follows the shape name: 3 for triangles, 4 for squares and rectangles,
        // and 5 for any other name, including unrecognised ones.
        if (shape == "Triangle" || shape == "RightAngle")
        {
            showDraggablePoint(3);
        }
        else if (shape == "Rectangle" || shape == "Square")
        {
            showDraggablePoint(4);
        }
        else
        {
            showDraggablePoint(5);
        }

        // Re-enables the unlock button's collider, which checkAnswer turns off when it runs.
        unlockButton.GetComponent<BoxCollider2D>().enabled = true;
    }

    public void DrawLine()
    {
        // Draws the outline in the success coloring without starting the win or lose sequence.
        StartCoroutine(SetupAndDrawLine(true));
    }

    /// <summary>
    /// Joins the active draggables into a closed outline one side at a time, then plays the result
    /// sound and recolors every line.
    /// </summary>
    public IEnumerator SetupAndDrawLine(bool isCorrectLine)
    {
        // Set before the first yield, so StartCoroutine returns with the flag already true and a
        // caller's following WaitUntil cannot pass early.
        isDrawingLine = true;
        Vector3[] pointLocation = new Vector3[currentQuestionVector.Length];
        List<P320_DraggablePoint> getActivePointList = new List<P320_DraggablePoint>();

        foreach (GameObject line in lineList)
        {
            // Every line, including those beyond the vertex count, is switched on at zero size;
            // the unused ones stay invisible.
            line.SetActive(true);
            line.GetComponent<UI2DSprite>().height = 0;
            line.GetComponent<UI2DSprite>().width = 0;
            line.GetComponent<UI2DSprite>().color = drawingColor;
        }
        foreach (P320_DraggablePoint point in draggablePointList)
        {
            if (point.gameObject.activeSelf)
            {
                getActivePointList.Add(point);
            }
        }

        float totalX = 0;
        float totalY = 0;
        Vector2 origin = Vector2.zero;
        foreach (P320_DraggablePoint point in getActivePointList)
        {
            totalX += point.transform.localPosition.x;
            totalY += point.transform.localPosition.y;
        }
        // The mean divides by the question's vertex count rather than the number of active points,
        // so the two must agree for the centre to be right.
        float countX = totalX / pointLocation.Length;
        float countY = totalY / pointLocation.Length;

        origin = new Vector2(countX, countY);

        for (int i = 0; i < currentQuestionVector.Length; i++)
        {
            Vector2 dir = (Vector2)getActivePointList[i].transform.localPosition - origin;

            // Atan2(x, y) measures clockwise from straight up: (-1,-1) gives -135, (-1,1) gives
            // -45, (1,1) gives 45 and (1,-1) gives 135. Sorting ascending visits bottom-left,
            // top-left, top-right, bottom-right, a clockwise loop that does not cross itself when
            // the corners surround the centre.
            float angle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
            getActivePointList[i].angle = angle;
        }

        getActivePointList = getActivePointList.OrderBy(x => x.angle).ToList();

        for (int i = 0; i < currentQuestionVector.Length; i++)
        {
            pointLocation[i] = getActivePointList[i].transform.localPosition;
        }

        for (int i = 0 ; i < pointLocation.Length ; i++)
        {
            Vector2 dir = new Vector2();
            float angle = 0;
            float time = 0.0f;
            // Each side gets an equal slice of totalTimeToDraw, e.g. 2 seconds over 4 sides is 0.5
            // seconds per side.
            float totalTime = totalTimeToDraw / pointLocation.Length;
            
            lineList[i].transform.localPosition = pointLocation[i];
            lineList[i].GetComponent<UI2DSprite>().width = 20;
            // The last side closes the loop back to the first point.
            if (i == pointLocation.Length - 1)
            {
                dir = pointLocation[0] - pointLocation[i];
            }
            else
            {
                dir = pointLocation[i + 1] - pointLocation[i];
            }
            angle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
            // Rotating by the angle about the negative z axis turns the sprite's up direction onto
            // the side, so its height lies along that side.
            lineList[i].transform.localRotation = Quaternion.AngleAxis(angle, Vector3.back);

            while (time < totalTime)
            {
                time += Time.deltaTime;
                // Height lerps from 0 to the side length; Lerp clamps at 1, so the final frame
                // reaches the full length. A zero-length side falls to the other branches, whose
                // target is 0, so it stays empty.
                if (dir.x != 0 || dir.y != 0)
                {
                    float powX = Mathf.Pow(dir.x, 2);
                    float powY = Mathf.Pow(dir.y, 2);
                    float sqrt = Mathf.Sqrt(powX + powY);
                    lineList[i].GetComponent<UI2DSprite>().height = Mathf.RoundToInt(Mathf.Lerp(0, sqrt, time / totalTime));
                }
                else if (dir.x == 0)
                {
                    lineList[i].GetComponent<UI2DSprite>().height = Mathf.RoundToInt(Mathf.Lerp(0, dir.y, time / totalTime));
                }
                else if (dir.y == 0)
                {
                    lineList[i].GetComponent<UI2DSprite>().height = Mathf.RoundToInt(Mathf.Lerp(0, dir.x, time / totalTime));
                }
                yield return null;
            }
        }

        if (isCorrectLine)
        {
            GetComponent<AudioSource>().PlayOneShot(s_Win);
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(s_Lose);
        }


        // After a short pause every line takes the final color, and clearing the flag releases any
        // waiting coroutine.
        yield return new WaitForSeconds(0.1f);
        foreach (GameObject line in lineList)
        {
            line.GetComponent<UI2DSprite>().color = isCorrectLine ? winColor : loseColor;
        }

        isDrawingLine = false;
    }

    /// <summary>
    /// Win sequence: outline in the win color, colored coordinate labels, then the door animation.
    /// </summary>
    public IEnumerator DrawWinLine()
    {
        // Draw Line
        StartCoroutine(SetupAndDrawLine(true));
        yield return new WaitUntil(() => isDrawingLine == false);

        ShowCurrentBoxTextColor();
        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// Lose sequence: outline in the lose color and labels colored by hit or miss. After a pause
    /// the points slide to the correct vertices and the outline is redrawn, then the fire animation
    /// plays.
    /// </summary>
    public IEnumerator DrawLoseLine()
    {
        // Draw Line
        StartCoroutine(SetupAndDrawLine(false));
        yield return new WaitUntil(() => isDrawingLine == false);

        ShowCurrentBoxTextColor();
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(MoveDraggablePointToCorrectAnswer());
        // MoveDraggablePointToCorrectAnswer keeps the flag true until its own redraw finishes, so
        // this also waits for the corrected outline.
        yield return new WaitUntil(() => isDrawingLine == false);
        
        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// Rewrites every box label with its full coordinate, so after submission all vertices show
    /// whatever the difficulty. Example: question (-1,1),(1,1),(-1,-1),(1,-1) with rearranged
    /// answer (-1,1),(1,1),(0,0),(1,-1) colors the third label with loseTextColor and the rest with
    /// winTextColor.
    /// </summary>
    public void ShowCurrentBoxTextColor()
    {
        setCoordinateToCurrentBox(currentQuestionVector.Length);

        for (int i = 0; i < currentQuestionVector.Length; i++)
        {
            if (currentQuestionVector[i] == currentRearrangeAnswerVector[i])
            {
                currentQuestionBoxText[i].color = winTextColor;
            }
            else
            {
                currentQuestionBoxText[i].color = loseTextColor;
            }
        }
    }

    /// <summary>
    /// Hides the outline and moves each draggable to its vertex at 0.2-second intervals, then
    /// starts a fresh outline; the flag set here stays true until that outline clears it.
    /// </summary>
    public IEnumerator MoveDraggablePointToCorrectAnswer()
    {
        isDrawingLine = true;
        foreach (GameObject line in lineList)
        {
            line.SetActive(false);
        }

        for (int i = 0; i < currentQuestionVector.Length; i++)
        {
            draggablePointList[i].currentPointPosition = currentQuestionVector[i];
            draggablePointList[i].ClearCurrentPointPosition();
            draggablePointList[i].EnableTweenPos();
            draggablePointList[i].MoveToNearByPoint();
            yield return new WaitForSeconds(0.2f);
        }
            
        StartCoroutine(SetupAndDrawLine(true));
    }

    void Question_SetUp()
    {
        // During the tutorial the tutorial object stays visible only at step 7; any other step
        // hides it until Anim_Start shows it again.
        if (isTutorial && tutorialIndex != 7)
        {
            tutorialObject.gameObject.SetActive(false);
        }

        // Reset
        Reset();

        if (questionData != null)
        {
            difficulty = GetCurrentQuestion().difficulty;
            question = GetCurrentQuestion().question;
            shape = GetCurrentQuestion().question_modifier;
            id = GetCurrentQuestion().id;
        }
        else
        {
            GenerateDummyQuestions();
        }
        // The tutorial overrides loaded data, so the tutorial question is always the dummy square.
        if (isTutorial)
        {
            GenerateDummyQuestions();
        }

        currentQuestionVector = SplitStringIntoVectorArray(question);
        setQuestionBasedOnShapeAndDifficulty(shape, difficulty);
        setAnswerOnGrid();
        if (isTutorial)
        {
            setDraggablePointToTutorialPosition();
        }
        else
        {
            setDraggablePointToRandomPosition();
        }
        
        Debug.Log(string.Format("{0},{1},{2},{3}", difficulty, question, shape, id));

        // Draggables stay hidden until the intro in Anim_Start finishes.
        draggableParent.gameObject.SetActive(false);
        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Intro timeline of about 4.7 seconds: alarm and character, zoom tweens, then monitor and
    /// hand, two console sounds, and finally the draggables.
    /// </summary>
    IEnumerator Anim_Start()
    {
        GetComponent<AudioSource>().PlayOneShot(s_Alarm);
        partOneCharacter.SetActive(true);
        yield return new WaitForSeconds(2f);
        partOne.GetComponent<TweenPosition>().PlayForward();
        partOne.GetComponent<TweenScale>().PlayForward();
        partOneCharacterWithAlpha.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(1f);
        partTwo.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        partTwoMonitor.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        partTwoHand.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        GetComponent<AudioSource>().PlayOneShot(s_UnlockButton);
        yield return new WaitForSeconds(0.7f);
        GetComponent<AudioSource>().PlayOneShot(s_ArmConsole);
        yield return new WaitForSeconds(0.2f);
        draggableParent.gameObject.SetActive(true);

        if (isTutorial)
        {
            tutorialObject.gameObject.SetActive(true);
        }

        // At tutorial step 6 every draggable is locked and its highlight hidden.
        if (isTutorial && tutorialIndex == 6)
        {
            foreach (P320_DraggablePoint point in draggablePointList)
            {
                point.DisableDrag();
                point.animatedPoint.SetActive(false);
            }
        }

        // At step 0 this shows the first tutorial step, which also unlocks only the first
        // draggable.
        if (isTutorial && tutorialIndex == 0)
        {
            GoToNextTutorialStep();
        }
    }

    public void checkAnswer()
    {
        // Locks the button and every draggable before anything is read, then records the player's
        // points, arranges them against the question for label coloring, and judges the answer
        // from grid flags.
        GetComponent<AudioSource>().PlayOneShot(s_UnlockButton);
        unlockButton.GetComponent<BoxCollider2D>().enabled = false;
        foreach (P320_DraggablePoint point in draggablePointList)
        {
            point.DisableDrag();
            point.animatedPoint.SetActive(false);
        }

        currentAnswerVector = new Vector2[currentQuestionVector.Length];
        tempAnswerVector = new Vector2[currentQuestionVector.Length];
        notFoundVector = new Vector2[currentQuestionVector.Length];
        currentRearrangeAnswerVector = new Vector2[currentQuestionVector.Length];

        // Put draggable point position into temp
        for (int i = 0; i < currentAnswerVector.Length; i++)
        {
            // Reads only as many draggables as the question has vertices, in list order.
            tempAnswerVector[i] = draggablePointList[i].currentPointPosition;
        }
        // userAnswerVector refers to the same array as tempAnswerVector, not a copy.
        userAnswerVector = tempAnswerVector;
        // Example: points (-1,1),(1,1),(0,0),(1,-1) give "(-1,1);(1,1);(0,0);(1,-1)".
        userAnswer = string.Join(";", userAnswerVector.Select(v => "(" + v.x + "," + v.y + ")").ToArray());

        // Move to Current Answer
        for (int i = 0; i < currentQuestionVector.Length; i++)
        {
            // For vertex i the sentinel (-1000,-1000) is written after each non-matching player
            // point and replaced only when a later point matches. The slot ends as the vertex if
            // any player point hit it and as the sentinel otherwise; in the example, vertex
            // (-1,-1) gets the sentinel.
            for (int j = 0; j < tempAnswerVector.Length; j++)
            {
                if (tempAnswerVector[j] == currentQuestionVector[i])
                {
                    currentAnswerVector[i] = currentQuestionVector[i];
                    currentRearrangeAnswerVector[i] = currentQuestionVector[i];
                    break;
                }
                currentAnswerVector[i] = new Vector2(-1000, -1000);
                currentRearrangeAnswerVector[i] = new Vector2(-1000, -1000);
            }
        }

        // Find No Match
        for (int i = 0; i < tempAnswerVector.Length; i++)
        {
            // A player point that differs from every slot reaches counter equal to the length and
            // is kept as not found, while a hit leaves the sentinel; in the example only (0,0) is
            // kept.
            int counter = 0;
            for (int j = 0; j < currentAnswerVector.Length; j++)
            {
                if (tempAnswerVector[i] == currentAnswerVector[j])
                {
                    notFoundVector[i] = new Vector2(-1000, -1000);
                    break;
                }
                else
                {
                    counter++;
                    if (counter == currentAnswerVector.Length)
                    {
                        notFoundVector[i] = tempAnswerVector[i];
                    }
                }
            }
        }

        // Add Not Found to Rearrange Vector
        for (int i = 0; i < notFoundVector.Length; i++)
        {
            // Each miss fills the first sentinel slot, so (0,0) takes the place of (-1,-1) at
            // index 2. This assumes no real point is (-1000,-1000).
            if (notFoundVector[i] == new Vector2(-1000, -1000))
            {
                continue;
            }
            else
            {
                for (int j = 0; j < currentRearrangeAnswerVector.Length; j++)
                {
                    if (currentRearrangeAnswerVector[j] == new Vector2(-1000, -1000))
                    {
                        currentRearrangeAnswerVector[j] = notFoundVector[i];
                        break;
                    }
                }
            }
        }

        // Correctness does not use the arrays above: it counts grid points flagged both isAnswer
        // and isPointOnTop, and the answer is correct only when that count equals the vertex
        // count.
        int checkAnswerPoint = 0;
        foreach (P320_CoordinatePoint point in coordinatePointList)
        {
            if (point.isAnswer && point.isPointOnTop)
            {
                checkAnswerPoint++;
            }
        }
        isCorrect = checkAnswerPoint == currentQuestionVector.Length ? true : false;
        if (isCorrect)
        {
            StartCoroutine(DrawWinLine());
        }
        else
        {
            StartCoroutine(DrawLoseLine());
        }

        if (isTutorial)
        {
            foreach (GameObject step in tutorialStep)
            {
                step.SetActive(false);
            }
        }
    }

    IEnumerator Anim_Submit()
    {
        yield return new WaitForSeconds(1f);
        // After a one-second pause the zoomed transition is undone before the result animation
        // plays.
        partOne.transform.localScale = Vector3.one;
        partOne.transform.localPosition = Vector3.zero;
        partTwo.SetActive(false);
        if (isCorrect)
        {
            // The succeed clip is held at speed 0 for 0.2 seconds while the door starts to open,
            // then resumes with the fire.
            partOneCharacterAnimator.Play("Char_Succeed");
            partOneCharacterAnimator.speed = 0f;
            Door.GetComponent<TweenPosition>().PlayForward();
            GetComponent<AudioSource>().PlayOneShot(s_DoorOpen);
            yield return new WaitForSeconds(0.2f);
            partOneCharacterAnimator.speed = 1f;
            Fire.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(s_Fire);
            yield return new WaitForSeconds(3f);
            // Stop cuts every one-shot still playing on this AudioSource, including the fire
            // sound.
            GetComponent<AudioSource>().Stop();
        }
        else
        {
            Fire.SetActive(true);
            partOneCharacterAnimator.Play("Char_Failed");
            GetComponent<AudioSource>().PlayOneShot(s_Fire);
            yield return new WaitForSeconds(3f);
            GetComponent<AudioSource>().Stop();
        }

        yield return new WaitForSeconds(1f);
        // isTutorial picks the follow-up; Submit_Tutorial_Answer clears it after a correct
        // tutorial answer.
        if (isTutorial)
        {
            StartCoroutine(Submit_Tutorial_Answer());
        }
        else
        {
            StartCoroutine(Submit_Answer());
        }
    }

    IEnumerator Submit_Answer()
    {
        // Scores and records one real answer, then moves to the next question or ends the game.
        JsonAnswer userJsonAnswer = new JsonAnswer();

        if (isCorrect)
        {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            IncreaseUserCorrectCount();
            userJsonAnswer.correct = "1";
        }
        else
        {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            userJsonAnswer.correct = "0";
        }
       
        yield return new WaitForSeconds(1f);
        UpdateCurrentQuestionInProgressBar(isCorrect, string.Empty, string.Empty);
        yield return new WaitForSeconds(0.5f);

        int _userCorrectCount = GetUserCorrectCount();

        // Score text is the correct count with three zeros appended, e.g. 3 becomes "3000"; at
        // zero the score is left as it is.
        if (_userCorrectCount > 0)
        {
            SetUserScore(_userCorrectCount.ToString() + "000");
        }

        GameObject _userScoreObject = GetUserScoreObject();
        // Pulses the score up to 1.3 times its size over 0.4 seconds and then back.
        TweenScale.Begin(_userScoreObject, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);
        TweenScale.Begin(_userScoreObject, 0.4f, Vector3.one);

        yield return new WaitForSeconds(0.5f);
        // An answer is recorded only when question data was loaded, so dummy questions add
        // nothing.
        if (questionData != null)
        {
            userJsonAnswer.question_id = GetCurrentQuestion().id;
            userJsonAnswer.answer = userAnswer;
            AddUserAnswerIntoList(userJsonAnswer);
        }

        // In accuracy mode the first wrong answer resets the correct count and ends the game.
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
           NextQuestion();
        }
    }

    IEnumerator Submit_Tutorial_Answer()
    {
        // Correct answers move forward and leave tutorial mode. Wrong answers jump to step 5 and
        // stay in the tutorial; in tutorial status GoToNextTutorialStep then leaves the index at
        // 6, so the next Anim_Start locks every draggable.
        if (isCorrect)
        {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            yield return new WaitForSeconds(2f);
            tutorialIndex++;
            GoToNextTutorialStep();
            // Cleared after the step change, so the next Question_SetUp loads real data and random
            // positions.
            isTutorial = false;
        }
        else
        {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            yield return new WaitForSeconds(2f);
            tutorialIndex = 5;
            GoToNextTutorialStep();
        }

        // Both paths rebuild a question through InitializeQuestion.
        RunNextQuestionAnimation();
    }

    public void ResetTutorial()
    {
        // Restarts at step 0; GoToNextTutorialStep shows step 0 and, in tutorial status, moves the
        // index on to 1.
        tutorialIndex = 0;
        GoToNextTutorialStep();
    }

    public void GoToNextTutorialStep()
    {
        // Shows the step at tutorialIndex and then advances the index, so during tutorial status
        // the index points one past the step on screen.
        foreach (GameObject step in tutorialStep)
        {
            step.SetActive(false);
        }
        
        // Steps 0 to 3 each unlock and highlight only the draggable with the same index, so the
        // player moves one corner per step.
        if (tutorialIndex < 4)
        {
            foreach (P320_DraggablePoint point in draggablePointList)
            {
                point.DisableDrag();
            }
            draggablePointList[tutorialIndex].animatedPoint.SetActive(true);
            draggablePointList[tutorialIndex].EnableDrag();
        }

        // When tutorialIndex has passed the last step, the real game starts.
        if (tutorialIndex < tutorialStep.Count)
        {
            tutorialStep[tutorialIndex].gameObject.SetActive(true);
        }
        else
        {
            StartGame();
        }

        // Outside tutorial status the index goes back to 0.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex++;
        }
        else
        {
            tutorialIndex = 0;
        }
    }
}
