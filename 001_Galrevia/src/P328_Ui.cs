/*
 * Drives the P328 science-table screen. For each row it shows an input value and the result of
 * applying the question's constant and operator. It then deals eight shuffled choice strings onto
 * the data discs and raises an answer string once every drop slot holds a disc. `Awake` creates
 * one disc per spawn point and hooks up sounds and slot events. The table's animation events show
 * the discs at a checkpoint and enable interaction when the intro ends, so discs stay locked
 * between `SetToDefaultState` and the end of each intro. `PrepareUI` assumes `Awake` has already
 * created the discs it fills.
 */
using System.Collections;
using System.Collections.Generic;
using NM.Extensions;
using UnityEngine;
using UnityEngine.Events;

public class P328_Ui : MonoBehaviour
{
    [SerializeField] private Animator anim;

    [SerializeField] private P328_DataDiscDragDrop dataDiscPrefab;

    [SerializeField] private UILabel[] redVars;
    [SerializeField] private UILabel[] blueVars;

    [SerializeField] private Transform[] dataDiscSpawns;
    /// <summary>
    /// `Awake` appends one instantiated disc per spawn point to this list, after any entries set in
    /// the inspector.
    /// </summary>
    [SerializeField] private List<P328_DataDiscDragDrop> dataDiscs;

    [SerializeField] private P328_DataDiscDropContainer[] dropSlots;

    [Header("SFX")] [SerializeField] private AudioClip pickUpAudio;
    [SerializeField] private AudioClip dropAudio;

    private P328_ScienceTable table;

    [System.Serializable]
    public class P328_SelectAnswerEvent : UnityEvent<string>
    {
    }

    [SerializeField] private P328_SelectAnswerEvent _onSelectedAnswer = new P328_SelectAnswerEvent();

    public P328_SelectAnswerEvent onSelectedAnswer
    {
        get { return _onSelectedAnswer; }
        set { _onSelectedAnswer = value; }
    }


    private void Awake()
    {
        table = anim.GetComponent<P328_ScienceTable>();

        // At the table's checkpoint every disc shows itself, so the discs appear partway through
        // the intro.
        table.onReachDataDiscShowCheckpoint.AddListener(() =>
        {
            for (int i = 0; i < dataDiscs.Count; i++)
            {
                dataDiscs[i].ShowItemOnIntro();
            }
        });

        // Discs become draggable only when the intro finishes. `SetToDefaultState` and
        // `ShowResult` switch them off again.
        table.onIntroEnd.AddListener(() => { EnableInteraction(true); });

        // IntantiateAndSetDataDiscs
        for (int i = 0; i < dataDiscSpawns.Length; i++)
        {
            var dataDisc = Instantiate(dataDiscPrefab);
            dataDisc.SetUp(dataDiscSpawns[i]);

            dataDisc.onPickedUp.AddListener(OnItemPickedUp);
            dataDisc.onDropped.AddListener(OnItemDropped);

            dataDiscs.Add(dataDisc);
        }

        for (int i = 0; i < dropSlots.Length; i++)
        {
            dropSlots[i].onDiscSlotted.AddListener(OnDiscSlotted);
            dropSlots[i].onDiscSlotted.AddListener(OnDiscRemoved);
        }
    }

    public void SetToDefaultState()
    {
        anim.SetTrigger("Reset");

        for (int i = 0; i < dataDiscs.Count; i++)
        {
            dataDiscs[i].ResetItem(true);
        }

        EnableInteraction(false);
    }

    /// <summary>
    /// Resets the table and starts the intro, then fills the rows and the discs. A non-null `range`
    /// is shuffled in place on the question object itself, and it needs at least as many entries as
    /// there are red labels.
    /// </summary>
    public IEnumerator PrepareUI(GameManager_P328_AL.ResponseQuestion_P328 question)
    {
        SetToDefaultState();
        anim.SetTrigger("Intro");

        bool useRange = question.range != null;

        if (useRange)
        {
            question.range.Shuffle();
        }

        for (int i = 0; i < redVars.Length; i++)
        {
            int redVar;

            if (useRange)
            {
                redVars[i].text = question.range[i].ToString();
                redVar = CalculateBlueVar(question.range[i], question.constant, question.operatorType);
            }
            else
            {
                int setupRange;
                if (question.operatorType == GameManager_P328_AL.ResponseQuestion_P328.P328Operator.SUBTRACTL)
                {
                    // Integer `Random.Range` excludes its upper bound, so constant 7 gives 8..57
                    // and the left-subtracted result is 1..50.
                    setupRange = Random.Range(question.constant + 1, 50 + question.constant + 1);
                }
                else if (question.operatorType == GameManager_P328_AL.ResponseQuestion_P328.P328Operator.MULTIPLY)
                {
                    // Gives 2..8, since the upper bound is excluded.
                    setupRange = Random.Range(2, 9);
                }
                else
                {
                    // Division starts at 1 so `CalculateBlueVar` never divides by zero. Every
                    // other operator draws 0..49.
                    setupRange = Random.Range(question.operatorType == GameManager_P328_AL.ResponseQuestion_P328.P328Operator.DIVISION ? 1 : 0, 50);
                }

                redVars[i].text = setupRange.ToString();
                redVar = CalculateBlueVar(setupRange, question.constant, question.operatorType);
            }

            // Despite its name, `redVar` holds the value computed by `CalculateBlueVar`, and it
            // goes into the blue label.
            blueVars[i].text = redVar.ToString();
        }

        List<string> choices = new List<string>();

        // Uses `staticVars` entries 1 to 3, so the array needs at least four entries. Entry 2 must
        // be one of the four operator signs for the switch below.
        choices.Add(question.staticVars[1]); //a
        choices.Add(question.staticVars[2]); //sign'
        choices.Add(question.staticVars[3]); //c

        List<int> rangeFromConstant = new List<int>();
        // Collects numbers within 10 of the constant, keeping only those above 0 and below 99.
        // With constant 3, the minus side gives 2 and 1 and the plus side gives 4..13.
        for (int i = 1; i <= 10; i++)
        {
            int MinusConstant = question.constant - i;

            if (MinusConstant > 0)
            {
                rangeFromConstant.Add(MinusConstant);
            }

            int PlusConstant = question.constant + i;
            if (PlusConstant < 99)
            {
                rangeFromConstant.Add(PlusConstant);
            }
        }

        rangeFromConstant.Shuffle();

        // Four wrong numbers drawn from the shuffled neighbours, so at least four must survive the
        // filter.
        choices.Add(rangeFromConstant[0].ToString()); //Add First Char
        choices.Add(rangeFromConstant[1].ToString()); //Add second Char
        choices.Add(rangeFromConstant[2].ToString()); //Add Third Char
        choices.Add(rangeFromConstant[3].ToString());

        List<string> randomOp = new List<string>();

        // Lists the three operators other than the correct sign. Any other sign leaves the list
        // empty, and indexing it then throws.
        switch (question.staticVars[2])
        {
            case "+":
                randomOp.Add("-");
                randomOp.Add("*");
                randomOp.Add("/");
                break;
            case "-":
                randomOp.Add("+");
                randomOp.Add("*");
                randomOp.Add("/");
                break;
            case "*":
                randomOp.Add("+");
                randomOp.Add("-");
                randomOp.Add("/");
                break;
            case "/":
                randomOp.Add("+");
                randomOp.Add("-");
                randomOp.Add("*");
                break;
        }

        // Picks index 0, 1 or 2, which adds one wrong operator and brings the choices to eight.
        int randomOperator = Random.Range(0, 3);
        choices.Add(randomOp[randomOperator]);

        //Suffle List
        choices.Shuffle();

        //Setup data disc.
        for (int i = 0; i < dataDiscs.Count; i++)
        {
            // Choice `i` goes to disc `i`, so this works only while there are at most eight discs.
            dataDiscs[i].SetData(choices[i]);
        }

        // Returning a value from the coroutine makes a caller's `yield return` wait one frame.
        yield return 0;
    }

    public IEnumerator ShowResult(bool isCorrect)
    {
        EnableInteraction(false);

        // The bool is set before the trigger so the pour animation can branch on the result. The
        // wait is a fixed 4.5 seconds, not tied to the clip's length.
        anim.SetBool("IsCorrect", isCorrect);
        anim.SetTrigger("Pour");
        yield return new WaitForSeconds(4.5f);
    }

    private void OnItemPickedUp()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(pickUpAudio);
    }

    private void OnItemDropped()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(dropAudio);
    }

    /// <summary>
    /// Joins the slot variables in slot order, so discs "2", "*" and "x" give "y=2*x". The answer
    /// is raised only once no slot is empty.
    /// </summary>
    private void OnDiscSlotted()
    {
        var answer = "y=";
        for (int i = 0; i < dropSlots.Length; i++)
        {
            if (!dropSlots[i].isSlotted)
            {
                return;
            }

            answer += dropSlots[i].variable;
        }

        _onSelectedAnswer.Invoke(answer);
    }

    private void OnDiscRemoved()
    {
    }

    private void EnableInteraction(bool enable)
    {
        for (int i = 0; i < dataDiscs.Count; i++)
        {
            dataDiscs[i].SetInteractable(enable);
        }
    }

    /// <summary>
    /// Integer arithmetic throughout: DIVISION truncates, so 7 / 2 gives 3, and SUBTRACTR can go
    /// negative. An operator not listed here logs an error and yields 0.
    /// </summary>
    private int CalculateBlueVar(int redVar, int constant, GameManager_P328_AL.ResponseQuestion_P328.P328Operator operatorType)
    {
        switch (operatorType)
        {
            case GameManager_P328_AL.ResponseQuestion_P328.P328Operator.ADDITION: return redVar + constant;
            case GameManager_P328_AL.ResponseQuestion_P328.P328Operator.SUBTRACTL: return redVar - constant;
            case GameManager_P328_AL.ResponseQuestion_P328.P328Operator.SUBTRACTR: return constant - redVar;
            case GameManager_P328_AL.ResponseQuestion_P328.P328Operator.MULTIPLY: return constant * redVar;
            case GameManager_P328_AL.ResponseQuestion_P328.P328Operator.DIVISION: return constant / redVar;
        }

        Debug.LogError("Operator unknown, this should not happen! Check PrepDataForUsage() for ResponseQuestion_P328 or JSON data!");
        return 0;
    }
}
