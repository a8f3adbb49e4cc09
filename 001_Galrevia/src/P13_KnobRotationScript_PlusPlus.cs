/*
 * Lets the player dial a two-digit answer with two draggable knobs and hands it to the shape
 * generator. Update turns a mouse press on a knob's collider into a drag. While dragging, it
 * rotates the knob to follow the pointer, maps the knob's angle to a digit, and recomputes
 * TotalValue as tens plus singles each frame. SubmitAnswer compares TotalValue with the
 * generator's Answer, shows feedback and starts NextQuestion. NextQuestion records the result,
 * clears and rebuilds the shapes, and then resets both knobs or ends the game. EnableButton blocks
 * knob input from submission until the next question is ready.
 */
using UnityEngine;
using System.Collections;

public class P13_KnobRotationScript_PlusPlus : MonoBehaviour {

    private Camera myCam;
    private Vector3 screenPos;
    private float angleOffset;
    private bool EnableDrag;
    private GameObject SelectedKnob;
    /// <summary>
    /// Knobs and Labels pair by index: index 0 is the tens knob and index 1 the singles knob, as
    /// the value calculation in Update shows. Labels needs at least as many entries as Knobs, since
    /// Start indexes both in one loop.
    /// </summary>
    public GameObject[] Knobs;
    public GameObject SubmitButton;
    private GameObject SelectedLabel;
    public GameObject[] Labels;
    private GameObject TensKnob;
    private GameObject SingleKnob;
    /// <summary>
    /// Digit shown by the knob being dragged, from 0 to 9. Both knobs share it, so it keeps the
    /// last dragged knob's digit until another drag changes it.
    /// </summary>
    private int CurrentKnobValueVISUAL = 0;
    /// <summary>
    /// Last digit that played the flip sound; it is compared each frame so the sound plays once per
    /// change.
    /// </summary>
    private int OldKnobVal;

    private int Tensvalue;
    private int SingleValue;
    [HideInInspector] public int TotalValue;
    private bool EnableButton = true;
    /// <summary>
    /// oldAngle and NewAngle track the dragged knob's rotation between frames to decide when to
    /// play the turning sounds.
    /// </summary>
    private Vector3 oldAngle;
    private Vector3 NewAngle;

    public P13_ShapeGenerator_PlusPlus shapeGenerator;

    public AudioSource Tens_SFX;
    public AudioSource Singles_SFX;
    public AudioSource Scan_SFX;
    public AudioSource NumberFlip_SFX;

    public AudioSource FeedBack_Correct;
    public AudioSource FeedBack_Wrong;

    void Start () {
        
        myCam = UICamera.mainCamera;
        for (int i = 0; i < Knobs.Length; i++)
        {
            Vector3 temp = Knobs[i].transform.eulerAngles;
            // A z of -2 reads back as 358 degrees, which the formula in Update maps to digit 0:
            // (int)(358 / 360 * 10) = 9, and |9 - 9| = 0.
            temp.z = -2f;
            Knobs[i].transform.eulerAngles = temp;
            Labels[i].GetComponent<UILabel>().text = CurrentKnobValueVISUAL.ToString();
        }

        // The tens label shows a blank instead of 0, so a single-digit answer has no leading zero.
        Labels[0].GetComponent<UILabel>().text = " ";

        oldAngle = new Vector3(0, 0, 0);
        NewAngle = new Vector3(0, 0, 0);
        
	}

    public void SubmitAnswer()
    {
        // Disabling the collider, together with clearing EnableButton, stops a second submit and
        // any knob drag until NextQuestion turns both back on.
        SubmitButton.GetComponent<BoxCollider>().enabled = false;
        if (TotalValue == shapeGenerator.Answer)
        {
            shapeGenerator.FeedBackAnimation.SetActive(true);
            FeedBack_Correct.PlayOneShot(FeedBack_Correct.clip);
            shapeGenerator.FeedBackAnimation.GetComponent<UI2DSprite>().sprite2D = shapeGenerator.CorrectSprite;
            shapeGenerator.FeedBackAnimation.GetComponentInChildren<UILabel>().text = GameSetting.GetLocalizedString("Excellent");

            shapeGenerator.correct = true;

            EnableButton = false;

            StartCoroutine(NextQuestion());
        }
        else
        {
            shapeGenerator.FeedBackAnimation.SetActive(true);
            FeedBack_Wrong.PlayOneShot(FeedBack_Wrong.clip);
            shapeGenerator.FeedBackAnimation.GetComponent<UI2DSprite>().sprite2D = shapeGenerator.WrongSprite;
            shapeGenerator.FeedBackAnimation.GetComponentInChildren<UILabel>().text = GameSetting.GetLocalizedString("Oh no");

            shapeGenerator.correct = false;

            EnableButton = false;

            StartCoroutine(NextQuestion());
        }
    }

    IEnumerator NextQuestion()
    {
        Debug.Log("INFUNC");
        // The waits let the feedback animation play before the answer is recorded, and again
        // before the shapes are removed.
        yield return new WaitForSeconds(1.5f);

        // This must run while correct and TotalValue still hold this answer, since it records
        // them.
        shapeGenerator.submitAnswerData();

        yield return new WaitForSeconds(1.0f);

        shapeGenerator.DestroyAllShapes();

        shapeGenerator.FeedBackAnimation.SetActive(false);
        // In accuracy mode one wrong answer ends the run and zeroes the correct count.
        if (shapeGenerator.correct == false && shapeGenerator.gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            shapeGenerator.userCorrectCount = 0;
            shapeGenerator.CallEndGame();
        }
        else
        {
            // The fixed 4 makes question index 4 the last one; a submission on it ends the game.
            if (shapeGenerator.currentQID != 4)
            {
                if (shapeGenerator.bool_TutorialBool == false)
                {
                    // In the tutorial the index stays put, so the same question is reloaded.
                    shapeGenerator.currentQID++;
                }
                shapeGenerator.DataAssignning();
                shapeGenerator.StartGenerateShape();
                shapeGenerator.ShowQuestion();

                // Resetting both digits and knob angles restores the state Start set up, so the
                // next answer starts at 00, shown as a blank and 0.
                SingleValue = 0;
                Tensvalue = 0;
                Labels[0].GetComponent<UILabel>().text = " ";
                Labels[1].GetComponent<UILabel>().text = "0";
                Knobs[0].transform.eulerAngles = new Vector3(0f, 0f, -2f);
                Knobs[1].transform.eulerAngles = new Vector3(0f, 0f, -2f);

                SubmitButton.GetComponent<BoxCollider>().enabled = true;
                EnableButton = true;
                Debug.Log("DONE!");
            }
            else if (shapeGenerator.currentQID == 4)
            {
                shapeGenerator.CallEndGame();
                Debug.Log("ENDGAME");
            }
        }
    }

    public void PlaySFXScanButton()
    {
        Scan_SFX.PlayOneShot(Scan_SFX.clip);
    }

    void Update () {

        if (SelectedKnob == Knobs[0] && CurrentKnobValueVISUAL == 0) {
            SelectedLabel.GetComponent<UILabel>().text = " ";
        }

        if (EnableButton == true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = myCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    for (int i = 0; i < Knobs.Length; i++)
                    {
                        if (hit.collider.gameObject == Knobs[i])
                        {
                            screenPos = myCam.WorldToScreenPoint(Knobs[i].transform.position);
                            Vector3 vec1 = Input.mousePosition - screenPos;
                            // Stores the angle between the knob's facing and the pointer at grab
                            // time, so the drag keeps that gap instead of snapping the knob to the
                            // pointer. For example, a knob facing 90 degrees with the pointer at
                            // 30 degrees gives an offset of 60.
                            angleOffset = ((Mathf.Atan2(Knobs[i].transform.right.y, Knobs[i].transform.right.x) - Mathf.Atan2(vec1.y, vec1.x)) * Mathf.Rad2Deg);
                            EnableDrag = true;
                            SelectedKnob = Knobs[i];
                            NewAngle = SelectedKnob.transform.eulerAngles;
                            SelectedLabel = Labels[i];
                        }
                    }
                }
            }

            if (Input.GetMouseButton(0) && EnableDrag == true)
            {
                Ray ray = myCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // The knob only follows while the ray still hits it; moving off its collider
                    // freezes it until the pointer returns.
                    if (hit.collider.gameObject == SelectedKnob)
                    {
                        Vector3 vec2 = Input.mousePosition - screenPos;
                        float angle = Mathf.Atan2(vec2.y, vec2.x) * Mathf.Rad2Deg;
                        SelectedKnob.transform.eulerAngles = new Vector3(0, 0, angle + angleOffset);
                        NewAngle = SelectedKnob.transform.eulerAngles;
                        // Maps the z angle to a digit that counts up as the knob turns clockwise.
                        // For example, z = 180 gives (int)5 = 5 and |5 - 9| = 4; z = 0 gives 9; z
                        // just under 360 gives 0.
                        CurrentKnobValueVISUAL = Mathf.Abs((int)(((SelectedKnob.transform.eulerAngles.z / 360) * 10)) - 9);
  
                        SelectedLabel.GetComponent<UILabel>().text = CurrentKnobValueVISUAL.ToString();

                        //Only For First Knob
                        if (SelectedKnob == Knobs[0] && CurrentKnobValueVISUAL == 0)
                        {
                            SelectedLabel.GetComponent<UILabel>().text = " ";
                        }
                    }
                }

                //For Calculating Answer
                if(SelectedKnob == Knobs[0])
                {
                    // This also runs on frames where the ray missed, reusing the digit from the
                    // last frame that hit.
                    Tensvalue = CurrentKnobValueVISUAL * 10;
                }
                else if (SelectedKnob == Knobs[1])
                {
                    SingleValue = CurrentKnobValueVISUAL;
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            EnableDrag = false;
            SelectedKnob = null;
        }

        #region KnobSFX

        if (CurrentKnobValueVISUAL != OldKnobVal)
        {
            NumberFlip_SFX.PlayOneShot(NumberFlip_SFX.clip);
            OldKnobVal = CurrentKnobValueVISUAL;
        }

        if (NewAngle != oldAngle)
        {
            if (SelectedKnob == Knobs[0])
            {
                // Checking isPlaying lets the turning sound run to its end instead of restarting
                // every frame while the knob moves.
                if (Tens_SFX.isPlaying == false)
                {
                    Tens_SFX.Play();
                }
            }
            else if (SelectedKnob == Knobs[1])
            {
                if (Singles_SFX.isPlaying == false)
                {
                    Singles_SFX.Play();
                }
            }
            // NewAngle is used, as SelectedKnob can be null here after release.
            oldAngle = NewAngle;
        }

        #endregion

        //Ensure That Value Is Correct
        TotalValue = Tensvalue + SingleValue;
    }
}
