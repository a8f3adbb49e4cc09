/*
 * Moves a train in, stops it and sends it off using one position tween, and animates its wheels
 * and smoke. It also sets up a two-part question on a head and a body box. ResetObject points the
 * tween from startPosition to the local origin with StartCurve, and SetToEndPos points it from the
 * origin to endPosition with EndCurve. The coroutines play the tween and wait trainDuration.
 * SetupTrainQuestion picks the wooden or the metal body and marks the answer slot. When the body
 * number is asked, the body box's highlight callback can replace the highlight and submit lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Train_ChooChooDelivery : MonoBehaviour
{
    public TweenPosition tweenPos;
    public Vector3 startPosition;
    public Vector3 endPosition;
    public float trainDuration;
    public float endDuration;
    public AnimationCurve StartCurve;
    public AnimationCurve EndCurve;
    /// <summary>
    /// Cargo whose highlight SetHighlight toggles for the current question.
    /// </summary>
    public List<CargoBase_ChooChooDelivery> highLightCargo;
    /// <summary>
    /// Transforms of the labels that take the answer for the current question.
    /// </summary>
    public List<Transform> submitArea;

    public List<Animator> trainWheels;
    public List<ParticleSystem> trainSmokes;

    public CargoBase_ChooChooDelivery head;
    public CargoBox_ChooChooDelivery woodenBox;
    public CargoBox_ChooChooDelivery metalBox;

    /// <summary>
    /// Flags telling which slot the current question asks for. SetHighlightCargo reads
    /// isBodyAnswer.
    /// </summary>
    protected bool isHeadAnswer;
    protected bool isBodyAnswer;
    protected bool isBodyExponentAnswer;

    /// <summary>
    /// Creates the two lists, so it must run before SetupTrainQuestion or SetHighlight.
    /// </summary>
    public virtual void Initialize()
    {
        submitArea = new List<Transform>();
        highLightCargo = new List<CargoBase_ChooChooDelivery>();
        woodenBox.Initialize();
        metalBox.Initialize();
    }

    public virtual void ResetObject()
    {
        tweenPos.ResetToBeginning();
        transform.localPosition = startPosition;

        tweenPos.from = startPosition;
        // The train comes to rest at its local origin. SetToEndPos starts from that same point.
        tweenPos.to = Vector3.zero;
        tweenPos.duration = trainDuration;
        tweenPos.animationCurve = StartCurve;

        woodenBox.ResetObject();
        metalBox.ResetObject();
    }

    public virtual void SetToEndPos()
    {
        tweenPos.ResetToBeginning();
        transform.localPosition = Vector3.zero;

        tweenPos.from = Vector3.zero;
        tweenPos.to = endPosition;
        tweenPos.duration = endDuration;
        tweenPos.animationCurve = EndCurve;
    }

    public IEnumerator RunTrainMoveIn()
    {
        SetWheelAnimation();
        PlayWheelAnimation(0.5f);
        tweenPos.PlayForward();
        // The coroutine waits trainDuration, so a caller yielding on it resumes only after that
        // time.
        yield return new WaitForSeconds(trainDuration);
    }

    public IEnumerator RunTrainStop()
    {
        tweenPos.PlayForward();
        yield return new WaitForSeconds(trainDuration);
    }

    public void PlaySmokeParticle(float rate)
    {
        foreach (ParticleSystem particle in trainSmokes)
        {
            var emission = particle.emission;
            // The rate is scaled by 100. For example, 0.5 gives 50 particles per second for each
            // smoke system.
            emission.rateOverTime = rate * 100;
        }
    }

    public void SetWheelAnimation()
    {
        // Two start phases. Each phase is removed once a wheel takes it, so trainWheels must hold
        // no more than two animators, and two wheels start half a turn apart in random order.
        List<float> normalizedTimeList = new List<float>
        {
            0,
            0.5f
        };
        foreach (Animator anim in trainWheels)
        {
            int randomIndex = Random.Range(0, normalizedTimeList.Count);
            // Speed is set to zero, so the wheels hold their phase until PlayWheelAnimation sets a
            // speed.
            anim.SetFloat("RotateSpeed", 0);
            anim.Play("Rotate", 0, normalizedTimeList[randomIndex]);
            normalizedTimeList.RemoveAt(randomIndex);
        }
    }

    public void PlayWheelAnimation(float speed)
    {
        foreach (Animator anim in trainWheels)
        {
            anim.SetFloat("RotateSpeed", speed);
        }
    }

    public void SetupTrainQuestion(string headNumber, string bodyNumber, string bodyExponent, bool isWoodenBox, CargoType submit_type)
    {
        submitArea.Clear();
        highLightCargo.Clear();
        isHeadAnswer = false;
        isBodyAnswer = false;
        isBodyExponentAnswer = false;

        woodenBox.ResetObject();
        metalBox.ResetObject();

        CargoBox_ChooChooDelivery chosenBody;
        if (isWoodenBox)
        {
            woodenBox.gameObject.SetActive(true);
            metalBox.gameObject.SetActive(false);
            chosenBody = woodenBox;
            chosenBody.enableSpawnCargos = true;
        }
        else
        {
            woodenBox.gameObject.SetActive(false);
            metalBox.gameObject.SetActive(true);
            chosenBody = metalBox;
        }

        chosenBody.SetHighlightCallback = SetHighlightCargo;

        // Only Head and Body are set up here.
        switch (submit_type)
        {
            case CargoType.Head:
                head.SetupWholeNumber(headNumber, true);
                chosenBody.SetupWholeNumber(bodyNumber, false);
                chosenBody.SetupExponent(bodyExponent, false);
                highLightCargo.Add(head);
                submitArea.Add(head.wholeNumber.transform);
                isHeadAnswer = true;
                break;

            case CargoType.Body:
                head.SetupWholeNumber(headNumber, false);
                // Only one body part becomes the answer slot. If the number is "?", the exponent
                // is not an answer slot even if it is "?" as well. For example, number "3" and
                // exponent "?" make the exponent the answer slot.
                if (bodyNumber == "?")
                {
                    chosenBody.SetupWholeNumber(bodyNumber, true);
                    chosenBody.SetupExponent(bodyExponent, false);
                    submitArea.Add(chosenBody.wholeNumber.transform);
                    isBodyAnswer = true;
                }
                else if (bodyExponent == "?")
                {
                    chosenBody.SetupWholeNumber(bodyNumber, false);
                    chosenBody.SetupExponent(bodyExponent, true);
                    submitArea.Add(chosenBody.exponent.transform);
                    isBodyExponentAnswer = true;
                }

                highLightCargo.Add(chosenBody);
                break;
        }

        // The body is clickable whichever slot is asked.
        chosenBody.SetClickable(true);
    }

    public virtual void SetHighlight(bool enable)
    {
        foreach (CargoBase_ChooChooDelivery cargo in highLightCargo)
        {
            cargo.SetHighLightActive(enable);
        }
    }

    /// <summary>
    /// Callback from the body box. When the body number is the answer, the highlight and submit
    /// lists are replaced by the given cargo and their whole-number labels. For example, three
    /// cargos give three submit transforms.
    /// </summary>
    protected virtual void SetHighlightCargo(List<CargoBase_ChooChooDelivery> cargoList)
    {
        if (isBodyAnswer)
        {
            highLightCargo.Clear();
            highLightCargo.AddRange(cargoList);
            submitArea.Clear();
            submitArea.AddRange(cargoList.Select(x => x.wholeNumber.transform).ToList());
        }
        
    }
}
