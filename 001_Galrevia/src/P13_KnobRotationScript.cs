/*
 * Turns two draggable dials into a two-digit answer: the first dial gives tens and the second
 * gives units. Update raycasts the mouse onto a dial, rotates it under the pointer, converts its
 * angle to a digit 0–9, and plays tick and flip sounds. It sums the two digits into TotalValue
 * every frame. SubmitAnswer compares TotalValue with the shape generator's Answer and shows the
 * feedback card. The NextQuestion coroutine then records the answer, clears the shapes, and either
 * loads the next question or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P13_KnobRotationScript : MonoBehaviour
{
    Camera myCam;

    Vector3 screenPos;
    /// <summary>
    /// The angle in degrees between the dial's right axis and the pointer at the moment of
    /// grabbing. Adding it during the drag keeps the dial from snapping to the pointer direction.
    /// </summary>
    float angleOffset = 0;
    bool EnableDrag = false;
    bool EnableButton = true;
    GameObject SelectedKnob = null;

    public GameObject[] Knobs;
    public GameObject SubmitButton;

    GameObject SelectedLabel;
    public GameObject[] Labels;

    GameObject TensKnob = null;
    GameObject SingleKnob = null;

    /// <summary>
    /// One digit shared by both dials, holding the value of whichever dial was dragged last. Update
    /// splits it into Tensvalue or SingleValue.
    /// </summary>
    int CurrentKnobValueVISUAL = 0;
    [HideInInspector]
    public int TotalValue = 0;
    int OldKnobVal = 0; //to play sfx when number changed

    /// <summary>
    /// Holds the tens digit already multiplied by ten, so a tens dial reading 4 is stored as 40.
    /// </summary>
    private int Tensvalue = 0;
    private int SingleValue = 0;

    Vector3 oldAngle;
    Vector3 NewAngle;

    public P13_ShapeGenerator shapeGenerator;

    //All SFX here
    public AudioSource Tens_SFX;
    public AudioSource Singles_SFX;
    public AudioSource Scan_SFX;
    public AudioSource NumberFlip_SFX;

    //Feedback
    public AudioSource FeedBack_Correct;
    public AudioSource FeedBack_Wrong;

    // Start is called before the first frame update
    void Start()
    {
        myCam = UICamera.mainCamera;

        //Rotation to absolute zero
        for (int i = 0; i < Knobs.Length; i++)
        {
            Vector3 TuningEuler = Knobs[i].transform.eulerAngles;
            // A z of -2 reads back as 358 degrees, which the conversion in Update maps to digit 0:
            // 358/360*10 = 9.94, truncated to 9, and |9-9| = 0.
            TuningEuler.z = -2f;
            Knobs[i].transform.eulerAngles = TuningEuler;

            Labels[i].GetComponent<UILabel>().text = CurrentKnobValueVISUAL.ToString();
        }
        // The tens label shows a blank instead of 0, so single-digit totals have no leading zero.
        Labels[0].GetComponent<UILabel>().text = " ";

        oldAngle = new Vector3(0, 0, 0);
        NewAngle = new Vector3(0, 0, 0);

    }

    public void SubmitAnswer()
    {
        // Disabling the collider and clearing EnableButton stop a second submit and any dial input
        // until NextQuestion re-enables both.
        SubmitButton.GetComponent<BoxCollider>().enabled = false;


        // Answer is set by ShowQuestion from the slot marked "?".
        if ( TotalValue == shapeGenerator.Answer )
        {
            shapeGenerator.FeedBackAnimation.SetActive(true);
            FeedBack_Correct.PlayOneShot(FeedBack_Correct.clip);
            shapeGenerator.FeedBackAnimation.GetComponent<UI2DSprite>().sprite2D = shapeGenerator.CorrectSprite;
            shapeGenerator.FeedBackAnimation.GetComponentInChildren<UILabel>().text = GameSetting.GetLocalizedString("Amazing");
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

    /// <summary>
    /// The order matters. submitAnswerData reads TotalValue and currentQID before either is changed
    /// below. Shapes are destroyed only after the second wait, while the feedback card is still
    /// shown.
    /// </summary>
    IEnumerator NextQuestion()
    {
        Debug.Log("INFUNC");
        yield return new WaitForSeconds(1.5f);
        shapeGenerator.submitAnswerData();
        yield return new WaitForSeconds(1.0f);
        shapeGenerator.DestroyAllShapes();
        shapeGenerator.FeedBackAnimation.SetActive(false);
        // In accuracy mode a wrong answer ends the game at once and the correct count is reset to
        // zero.
        if (shapeGenerator.correct == false && shapeGenerator.gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            shapeGenerator.userCorrectCount = 0;
            shapeGenerator.CallEndGame();
        }
        else
        {
            // Question index 4 is treated as the last one; reaching it ends the game instead of
            // loading another question.
            if ( shapeGenerator.currentQID != 4 )
            {
                // During the tutorial the index stays put, so the same question data is loaded
                // again.
                if(shapeGenerator.bool_TutorialBool == false)
                {
                    shapeGenerator.currentQID++;
                }
                shapeGenerator.DataAssignning();
                shapeGenerator.StartGenerateShape();
                shapeGenerator.ShowQuestion();

                // Only the stored digits are reset here; TotalValue picks up the zeros on the next
                // Update.
                SingleValue = 0;
                Tensvalue = 0;

                Labels[0].GetComponent<UILabel>().text = " ";
                Labels[1].GetComponent<UILabel>().text = "0";

                Knobs[0].transform.eulerAngles = new Vector3(0, 0, -2);
                Knobs[1].transform.eulerAngles = new Vector3(0, 0, -2);

                SubmitButton.GetComponent<BoxCollider>().enabled = true;
                EnableButton = true;

                Debug.Log("DONE!");
            }
            else if ( shapeGenerator.currentQID == 4 )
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

    void Update()
    {
        // Runs every frame, so the tens label goes blank again whenever the tens dial is held at
        // zero.
        if ( SelectedKnob == Knobs[0] && CurrentKnobValueVISUAL == 0 )
        {
            SelectedLabel.GetComponent<UILabel>().text = " ";
        }

         if ( EnableButton )
        {
            if (Input.GetMouseButtonDown(0))
            {
                //Toggle the drag of the knob.
                var ray = myCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    for (int i = 0; i < Knobs.Length; i++)
                    {
                        if (hit.collider.gameObject == Knobs[i])
                        {
                            // The dial's centre in screen pixels, reused for every drag frame
                            // until the next grab.
                            screenPos = myCam.WorldToScreenPoint(Knobs[i].transform.position);
                            var offset = Input.mousePosition - screenPos;
                            // Example: the dial's right axis points at 0 degrees and the pointer
                            // sits at 90 degrees from its centre, so the offset is -90. At that
                            // pointer position the drag then sets 90 + (-90) = 0, and the dial
                            // does not jump.
                            angleOffset = (Mathf.Atan2(Knobs[i].transform.right.y, Knobs[i].transform.right.x) - Mathf.Atan2(offset.y, offset.x)) * Mathf.Rad2Deg;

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
                var ray = myCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // The dial turns only while the ray still hits it. Sliding off pauses rotation
                    // but keeps the dial selected until the button is released.
                    if (hit.collider.gameObject == SelectedKnob)
                    {
                        //calculation of the rotation angle
                        Vector3 v = Input.mousePosition - screenPos;
                        float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
                        SelectedKnob.transform.eulerAngles = new Vector3(0, 0, angle + angleOffset);
                        NewAngle = SelectedKnob.transform.eulerAngles;

                        //Converting Degree to Numbers Visually
                        CurrentKnobValueVISUAL = ((Mathf.Abs(((int)((SelectedKnob.transform.eulerAngles.z / 360) * 10)) - 9))); //Clockwise Tens
                        SelectedLabel.GetComponent<UILabel>().text = CurrentKnobValueVISUAL.ToString();

                        if ( SelectedKnob == Knobs[0] )
                        {
                            if ( CurrentKnobValueVISUAL == 0)
                            {
                                SelectedLabel.GetComponent<UILabel>().text = " ";
                            }
                        }
                    }
                }

                // This sits outside the hit test, so it stores whatever the shared digit holds
                // even on frames when the ray missed.
                if ( SelectedKnob == Knobs[0] )
                {
                    Tensvalue = CurrentKnobValueVISUAL * 10;

                }
                else if (SelectedKnob == Knobs[1] )
                {
                    SingleValue = CurrentKnobValueVISUAL;
                }
            }
        }



        //disable the drag if the mouse buttons are up
        if (Input.GetMouseButtonUp(0))
        {
            EnableDrag = false;
            SelectedKnob = null;
        }

        // Plays the flip sound once for each change of the shared digit, whichever dial caused it.
        if (CurrentKnobValueVISUAL != OldKnobVal)
        {
            NumberFlip_SFX.PlayOneShot(NumberFlip_SFX.clip);
            OldKnobVal = CurrentKnobValueVISUAL;
        }

        // The tick sounds start only when not already playing, so continuous dragging does not
        // restart them every frame.
        if ( NewAngle != oldAngle)
        {
            if ( SelectedKnob == Knobs[0])
            {              
                if ( Tens_SFX.isPlaying == false)
                {
                    Tens_SFX.Play();
                }
            }
            else if( SelectedKnob == Knobs[1] )
            {
                if (Singles_SFX.isPlaying == false)
                {
                    Singles_SFX.Play();
                }
            }

            // Only reached after NewAngle changed; NewAngle holds the dial's angle even when
            // release has already cleared SelectedKnob.
            oldAngle = NewAngle;
        }
            // Recomputed every frame; SubmitAnswer and the shape generator's submitAnswerData read
            // this sum.
            TotalValue = Tensvalue + SingleValue;
        }



}
