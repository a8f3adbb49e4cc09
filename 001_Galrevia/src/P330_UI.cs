/*
 * Drives one P330 round. Awake maps each shape type to its shape objects and hooks stage, button
 * and valve events, and PrepareUI picks a shape from the difficulty and question text, labels it,
 * and sets the valve range around the answer. The valve's fill enables the submit button, and
 * submitting raises onSelectedAnswer with the valve's integer value. ShowResult stores correctness
 * before the stage plays, so the stage's shape-fill event fills the selected shape to match.
 * PrepareUI must run before ShowResult, since that event reads the shape it set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P330_Ui : MonoBehaviour
{
    #region P330 Events
    /// <summary>
    /// Carries the integer value the player chose on the valve.
    /// </summary>
    [System.Serializable]
    public class P330_SelectAnswerEvent : UnityEngine.Events.UnityEvent<int>
    {

    }
    #endregion

    #region P330 Easier References
    public enum P330_ShapeEnum
    {
        UNKNOWN,
        RIGHTTRI,
        ISOSCELESTRI,
        IRREGULARTRI,
        PARALLELOGRAM,
        TRAPEZIUM,
        KITES,
        PENTAGON,
        HEXAGON,
        TRIANGLEMINUS,
        RECTANGLEMINUSTRI,
        RECTANGLEMINUSRECT
    }
    #endregion
        
    #region P330 Serialize Fields  
    [SerializeField] private P330_StageAnimator stage = null;
    [SerializeField] private P330_Shape[] shapes = null;

    /// <summary>
    /// Built in Awake from the shapes array; UNKNOWN has no entry.
    /// </summary>
    private Dictionary<P330_ShapeEnum, List<P330_Shape>> shapeDict;

    [SerializeField] private P330_SubmitButton submitButton = null;
    [SerializeField] private P330_Valve valveController = null;

    [Header("SFX")]
    [SerializeField] private AudioClip submitAudio;
    #endregion

    #region P330 Normal Fields
    /// <summary>
    /// Set by PrepareUI and read by the onReachShapeFill listener.
    /// </summary>
    private P330_Shape currentlySelectedShape;

    /// <summary>
    /// Written by ShowResult and read by the onReachShapeFill listener.
    /// </summary>
    private bool wasCorrect;

    [SerializeField] private P330_SelectAnswerEvent _onSelectedAnswer = new P330_SelectAnswerEvent();

    /// <summary>
    /// Keys are the adaptive difficulty level, an underscore and the question text, exactly as
    /// PrepareUI builds them; a key missing here makes the lookup throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<string, P330_ShapeEnum> stringToEnum = new Dictionary<string, P330_ShapeEnum>()
    {
        { "1_Right-angled Triangle",   P330_ShapeEnum.RIGHTTRI },
        { "1_Isosceles Triangle",      P330_ShapeEnum.ISOSCELESTRI },
        { "1_Irregular Triangle",      P330_ShapeEnum.IRREGULARTRI},
        { "2_Parallelogram",           P330_ShapeEnum.PARALLELOGRAM },
        { "2_Trapezium",               P330_ShapeEnum.TRAPEZIUM },
        { "2_Kites",                   P330_ShapeEnum.KITES },
        { "3_Pentagons",               P330_ShapeEnum.PENTAGON },
        { "3_Hexagons",                P330_ShapeEnum.HEXAGON },
        { "4_Triangles",               P330_ShapeEnum.TRIANGLEMINUS },
        { "5_Rectangles",              P330_ShapeEnum.RECTANGLEMINUSRECT },
        { "5_Triangles",               P330_ShapeEnum.RECTANGLEMINUSTRI },

    };
    #endregion

    #region P330 Properties
    public P330_SelectAnswerEvent onSelectedAnswer
    {
        get
        {
            return _onSelectedAnswer;
        }
        set
        {
            _onSelectedAnswer = value;
        }
    }
    #endregion

    /// <summary>
    /// Stage events chain the round: the intro end enables the valve, submit drains the valve fill,
    /// and reaching the shape fill plays it with the stored result.
    /// </summary>
    void Awake()
    {
        stage.onIntroEnd.AddListener(() =>
        {
            valveController.SetInteractable(true);
        });
        stage.onStartPlaySubmit.AddListener(() =>
        {
            valveController.PlayFillToZero();
        });
        stage.onReachShapeFill.AddListener(() =>
        {
            currentlySelectedShape.PlayFill( wasCorrect );
        });

        submitButton.onClick.AddListener(OnPressSubmit);
        valveController.onFillChanged.AddListener(OnFillChanged);

        // Relies on the inspector order of shapes: at least 14 entries, one per type except
        // TRIANGLEMINUS with three and RECTANGLEMINUSRECT with two, which PrepareUI picks between
        // at random.
        shapeDict = new Dictionary<P330_ShapeEnum, List<P330_Shape>>();
        List<P330_Shape> shapeTemp = new List<P330_Shape>();

        shapeTemp.Add(shapes[0]);
        shapeDict.Add(P330_ShapeEnum.RIGHTTRI, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[1]);
        shapeDict.Add(P330_ShapeEnum.ISOSCELESTRI, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[2]);
        shapeDict.Add(P330_ShapeEnum.IRREGULARTRI, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[3]);
        shapeDict.Add(P330_ShapeEnum.PARALLELOGRAM, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[4]);
        shapeDict.Add(P330_ShapeEnum.TRAPEZIUM, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[5]);
        shapeDict.Add(P330_ShapeEnum.KITES, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[6]);
        shapeDict.Add(P330_ShapeEnum.PENTAGON, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[7]);
        shapeDict.Add(P330_ShapeEnum.HEXAGON, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[8]);
        shapeTemp.Add(shapes[9]);
        shapeTemp.Add(shapes[10]);
        shapeDict.Add(P330_ShapeEnum.TRIANGLEMINUS, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[11]);
        shapeDict.Add(P330_ShapeEnum.RECTANGLEMINUSTRI, shapeTemp);

        shapeTemp = new List<P330_Shape>();
        shapeTemp.Add(shapes[12]);
        shapeTemp.Add(shapes[13]);
        shapeDict.Add(P330_ShapeEnum.RECTANGLEMINUSRECT, shapeTemp);
    }

    /// <summary>
    /// Locks the valve and submit button; called at startup and at the start of each PrepareUI.
    /// </summary>
    public void SetToDefaultState()
    {
        valveController.SetInteractable(false);
        submitButton.interactable = false;
    }

    public IEnumerator PrepareUI(GameManager_P330_AL.ResponseQuestion_P330 question)
    {
        SetToDefaultState();
        stage.PlayIntro();


        // Hides every shape so only the chosen one shows.
        foreach (P330_Shape shape in shapes)
        {
            shape.gameObject.SetActive(false);
        }

        Debug.Log(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() + "_" + question.question);
        List<P330_Shape> shapeList = shapeDict[stringToEnum[AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() + "_" + question.question]];
        // Integer Random.Range excludes the upper bound, so every variant in the list can be
        // picked.
        P330_Shape selectedShape = shapeList[UnityEngine.Random.Range(0, shapeList.Count)];

        selectedShape.ResetFill();
        selectedShape.SetData(question.hVar1, question.wVar1, question.hVar2, question.wVar2);
        selectedShape.gameObject.SetActive(true);
        currentlySelectedShape = selectedShape;

        // The answer must be an integer string or int.Parse throws.
        int ans = int.Parse(question.answer);
        // The int overload of Random.Range with bounds 0 and 1 returns 0, so lRange starts at 0
        // and rRange is 100 + ans. For ans 36 that gives rRange 136 and, as 36 > 0, lRange 36.
        int lRange = (int)System.Math.Round((double)UnityEngine.Random.Range(0, 1), 2) * 100;
        int rRange = 100 - lRange + ans;

        // When ans is 0 or less, the lower bound becomes 0 and the upper grows by |ans - 1 -
        // lRange|: ans 0 gives 0 and 101.
        if (ans-lRange <= 0)
        {
            rRange += Mathf.Abs(ans - 1 - lRange);
            lRange = 0;
        }
        else
        {
            lRange = ans - lRange;
        }
        
        // Fill starts at 0 and the wheel rotation is cleared before the player turns it.
        valveController.SetRange(lRange, rRange);
        valveController.SetFill(0);
        valveController.ResetValve();
        yield return null;

    }

    /// <summary>
    /// wasCorrect is set before PlayResult so the onReachShapeFill listener reads this round's
    /// result; the caller yields on the fixed 4.5 s wait.
    /// </summary>
    public IEnumerator ShowResult(bool isCorrect)
    {
        wasCorrect = isCorrect;
        stage.PlayResult(isCorrect);

        yield return new WaitForSeconds(4.5f);
    }

    /// <summary>
    /// Locks the valve and button before raising the event, so the value cannot change after it is
    /// sent.
    /// </summary>
    void OnPressSubmit()
    {
        valveController.SetInteractable(false);
        submitButton.interactable = false;
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(submitAudio, 1.0f);

        onSelectedAnswer.Invoke(valveController.curFillValue);
    }
    /// <summary>
    /// Submit is enabled only while the normalized fill is above 0.
    /// </summary>
    private void OnFillChanged(float fillNormalized)
    {
        submitButton.interactable = fillNormalized > 0.0f;
    }

}
