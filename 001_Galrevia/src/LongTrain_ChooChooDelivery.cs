/*
 * Extends the train with a tail wagon and an operator label, so a question shows head, operator,
 * body and tail. Initialize and ResetObject run the base versions and then repeat the step for
 * both tail boxes. SetupLongTrainQuestion resets all four boxes, activates either the wooden or
 * the metal box for both body and tail, hides empty exponents and wires the highlight callbacks.
 * According to submit_type, it then marks which labels take the answer: the head number, or any
 * "?" number or exponent on the body or the tail. The answer labels go into submitArea and the
 * cargo to highlight into highLightCargo. The flags record which slots were asked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LongTrain_ChooChooDelivery : Train_ChooChooDelivery
{
    public CargoBox_ChooChooDelivery woodenTailBox;
    public CargoBox_ChooChooDelivery metalTailBox;
    public UILabel operatorLabel;

    protected bool isTailAnswer;
    /// <summary>
    /// Set only when the tail exponent is "?". It does not change how highlight callbacks are
    /// handled.
    /// </summary>
    protected bool isTailExponentAnswer;

    public override void Initialize()
    {
        base.Initialize();
        woodenTailBox.Initialize();
        metalTailBox.Initialize();
    }

    public override void ResetObject()
    {
        base.ResetObject();
        woodenTailBox.ResetObject();
        metalTailBox.ResetObject();
    }

    public void SetupLongTrainQuestion(string headNumber, string operatorText, string bodyNumber, string bodyExponent, bool isBodyWoodenBox, string tailNumber, string tailExponent, bool isTailWoodenBox, CargoType submit_type)
    {
        // These lists and flags carry over from the previous question, so they are cleared first.
        submitArea.Clear();
        highLightCargo.Clear();
        isHeadAnswer = false;
        isBodyAnswer = false;
        isBodyExponentAnswer = false;
        isTailAnswer = false;
        isTailExponentAnswer = false;

        operatorLabel.text = operatorText;

        // All four boxes are reset before the choice below, so the unused box of each pair starts
        // clean even though it is hidden.
        woodenBox.ResetObject();
        metalBox.ResetObject();
        woodenTailBox.ResetObject();
        metalTailBox.ResetObject();

        CargoBox_ChooChooDelivery chosenBody;
        if (isBodyWoodenBox)
        {
            woodenBox.gameObject.SetActive(true);
            metalBox.gameObject.SetActive(false);
            chosenBody = woodenBox;
            // Only a wooden box gets enableSpawnCargos set here. A metal box keeps whatever its
            // reset left.
            chosenBody.enableSpawnCargos = true;
        }
        else
        {
            woodenBox.gameObject.SetActive(false);
            metalBox.gameObject.SetActive(true);
            chosenBody = metalBox;
        }

        CargoBox_ChooChooDelivery chosenTail;
        if (isTailWoodenBox)
        {
            woodenTailBox.gameObject.SetActive(true);
            metalTailBox.gameObject.SetActive(false);
            chosenTail = woodenTailBox;
            chosenTail.enableSpawnCargos = true;
        }
        else
        {
            woodenTailBox.gameObject.SetActive(false);
            metalTailBox.gameObject.SetActive(true);
            chosenTail = metalTailBox;
        }

        // An exponent is hidden here only when its text is empty. Nothing in this method turns it
        // back on.
        if (string.IsNullOrEmpty(bodyExponent))
        {
            chosenBody.SetExponentActive(false);
        }

        if (string.IsNullOrEmpty(tailExponent))
        {
            chosenTail.SetExponentActive(false);
        }

        chosenBody.SetHighlightCallback = SetHighlightCargo;
        chosenTail.SetHighlightCallback = SetHighlightCargo;

        switch (submit_type)
        {
            case CargoType.Head:
                // true marks the head number as the answer slot. Every other label is set up with
                // false.
                head.SetupWholeNumber(headNumber, true);

                chosenBody.SetupWholeNumber(bodyNumber, false);
                chosenBody.SetupExponent(bodyExponent, false);

                chosenTail.SetupWholeNumber(tailNumber, false);
                chosenTail.SetupExponent(tailExponent, false);

                highLightCargo.Add(head);
                submitArea.Add(head.wholeNumber.transform);
                isHeadAnswer = true;
                break;

            case CargoType.Body:
                head.SetupWholeNumber(headNumber, false);

                chosenTail.SetupWholeNumber(tailNumber, false);
                chosenTail.SetupExponent(tailExponent, false);
                
                // The body is first filled with false and then redone with true for each "?" part.
                // This lets the number and the exponent both be answer slots at once. For example,
                // "?" for both adds two transforms to submitArea.
                chosenBody.SetupWholeNumber(bodyNumber, false);
                chosenBody.SetupExponent(bodyExponent, false);
                if (bodyNumber == "?")
                {
                    chosenBody.SetupWholeNumber(bodyNumber, true);
                    submitArea.Add(chosenBody.wholeNumber.transform);
                    isBodyAnswer = true;
                }
                    
                if (bodyExponent == "?")
                {
                    chosenBody.SetupExponent(bodyExponent, true);
                    submitArea.Add(chosenBody.exponent.transform);
                    isBodyExponentAnswer = true;
                }
                    
                // The body is highlighted even if neither of its parts is "?", in which case
                // submitArea stays empty.
                highLightCargo.Add(chosenBody);
                break;

            case CargoType.Tail:
                head.SetupWholeNumber(headNumber, false);

                chosenTail.SetupWholeNumber(tailNumber, false);
                chosenTail.SetupExponent(tailExponent, false);

                chosenBody.SetupWholeNumber(bodyNumber, false);
                chosenBody.SetupExponent(bodyExponent, false);
                // The tail is handled like the body: each "?" part independently becomes an answer
                // slot.
                if (tailNumber == "?")
                {
                    chosenTail.SetupWholeNumber(tailNumber, true);
                    submitArea.Add(chosenTail.wholeNumber.transform);
                    isTailAnswer = true;
                }
                    
                if (tailExponent == "?")
                {
                    chosenTail.SetupExponent(tailExponent, true);
                    submitArea.Add(chosenTail.exponent.transform);
                    isTailExponentAnswer = true;
                }
                    
                highLightCargo.Add(chosenTail);
                break;
        }

        // Body and tail are both made clickable whichever slot is asked.
        chosenBody.SetClickable(true);
        chosenTail.SetClickable(true);
    }

    /// <summary>
    /// The base method replaces the lists when the body number is asked; this override does the
    /// same when the tail number is asked. Only whole-number labels are used. For example, two
    /// cargos passed in give submitArea their two wholeNumber transforms.
    /// </summary>
    protected override void SetHighlightCargo(List<CargoBase_ChooChooDelivery> cargoList)
    {
        base.SetHighlightCargo(cargoList);
        if (isTailAnswer)
        {
            highLightCargo.Clear();
            highLightCargo.AddRange(cargoList);
            submitArea.Clear();
            submitArea.AddRange(cargoList.Select(x => x.wholeNumber.transform).ToList());
        }
    }
}
