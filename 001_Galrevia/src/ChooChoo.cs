/*
 * Builds a long-train question from editor values and wires the answer tiles to it. Pressing a
 * tile calls TriggerHighlight, which turns the train's highlight on or off. Releasing a tile calls
 * CheckAnswer. If the tile lies within 0.1 units of a submit area, CheckAnswer hides it and copies
 * its text into every highlighted cargo label. Each frame moves the tiles and feeds number, held
 * between 0 and 1, to the smoke and wheel effects. The arrow keys ramp number up or down, and the
 * middle mouse button rebuilds the question.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChooChoo : MonoBehaviour {

    #region Editor data
    [Header("BasedNumber")]
    [Header("TailNumber")]
    public string tailWholeNumber;
    public string tailExponent;
    public bool isTailWoodenBox;

    [Header("BodyNumber")]
    public string bodyWholeNumber;
    public string bodyExponent;
    public bool isBodyWoodenBox;

    [Header("Label")]
    public string head;
    public string operatorLabel;

    public CargoType submitType;

    public Train_ChooChooDelivery train;

    public LongTrain_ChooChooDelivery longTrain;
    
    public float number;
    #endregion
    public List<AnswerBox_ChooChooDelivery> boxList;

    void Start () {
        longTrain.Initialize();
        longTrain.ResetObject();
        longTrain.SetWheelAnimation();
        longTrain.SetupLongTrainQuestion(head, operatorLabel, bodyWholeNumber, bodyExponent, isBodyWoodenBox, tailWholeNumber, tailExponent, isTailWoodenBox, submitType);

        number = 0;

        foreach (var box in boxList){
            box.TriggerHighlightCallback = TriggerHighlight;
            box.SetSelfToCurrentAnswerBoxCallback = CheckAnswer;
        }
	}

    void TriggerHighlight(bool enable){
        longTrain.SetHighlight(enable);
    }

    void CheckAnswer(AnswerBox_ChooChooDelivery box){
        if (CheckSubmitArea(box.transform, longTrain.submitArea)){
            box.gameObject.SetActive(false);

            foreach (var highlightPoint in longTrain.highLightCargo){
                highlightPoint.currentLabel.text = box.label.text;
            }
        }
    }

    public bool CheckSubmitArea(Transform answerBox, List<Transform> submitAreaList){
        var correctSubmit = false;
        foreach(var submitArea in submitAreaList){
            var distance = Vector3.Distance(answerBox.transform.position, submitArea.transform.position);

            // A drop counts only when the tile's world position is within 0.1 units of a submit
            // area, and the first match ends the search.
            if(distance < 0.1){
                correctSubmit = true;
                break;
            }
        }
        return correctSubmit;
    }

    void Update(){
        foreach(var box in boxList){
            box.UpdateMovement();
        }

        if (Input.GetMouseButtonDown(2)){
            number = 0;
            longTrain.SetWheelAnimation();
            longTrain.SetupLongTrainQuestion(head, operatorLabel, bodyWholeNumber, bodyExponent, isBodyWoodenBox, tailWholeNumber, tailExponent, isTailWoodenBox, submitType);

            foreach (var box in boxList)
            {
                box.TriggerHighlightCallback = TriggerHighlight;
                box.SetSelfToCurrentAnswerBoxCallback = CheckAnswer;
            }
        }

        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            // The opposite ramp is stopped first so the two coroutines never change number in the
            // same frames. Both are started by name so StopCoroutine with the same string can end
            // them.
            StopCoroutine("DecreaseNumber");
            StartCoroutine("IncreaseNumber");
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            StopCoroutine("IncreaseNumber");
            StartCoroutine("DecreaseNumber");
        }

        longTrain.PlaySmokeParticle(number);
        longTrain.PlayWheelAnimation(number);
    }

    IEnumerator IncreaseNumber() {
        // Adds 0.1 per frame, so a ramp from 0 takes about ten frames. The assignment afterwards
        // removes float drift so number ends at exactly 1.
        while (number < 1) {
            number+=0.1f;
            yield return null;
        }
        number = 1;
    }

    IEnumerator DecreaseNumber() {
        while (number > 0 ) {
            number-=0.1f;
            yield return null;
        }
        number = 0;
    }
}
