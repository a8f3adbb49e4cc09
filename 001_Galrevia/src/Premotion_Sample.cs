/*
 * Demo that drives a PremotionFeedbackController through five hint styles chosen with keys 1 to 5.
 * Setting Type hands the controller the trigger duration and picks a swipe or tap routine. It then
 * restarts the timer and shows the mode on the label. Each routine sets up its hint once from
 * currentType and then loops tap, move and release steps with half-second pauses. A mouse press
 * away from any 2D collider stops the timer, and the matching release starts it again. Presses on
 * a collider leave the timer alone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Premotion_Sample : MonoBehaviour {
    public PremotionFeedbackController Controller;
    public enum PremotionType{
        Static = 0,
        ToTarget,
        FromStartToTarget,
        Tap,
        TapOnTarget
    }

    public float duration;
    public float tweenduration;
    public PremotionType currentType;
    public Camera cam;
    public UILabel label;
    public GameObject start, target;

    bool isHit = false;

    public PremotionType Type {
        get {
            return currentType;
        }
        set {
            Controller.SetDurationToTriggerFeedback(duration);

            if (value == PremotionType.Static
                || value == PremotionType.ToTarget
                || value == PremotionType.FromStartToTarget){
                Controller.SetAnimationFeedback(RunSwipeFeedback);
            }else if (value == PremotionType.Tap
                || value == PremotionType.TapOnTarget){
                Controller.SetAnimationFeedback(TapFeedback);
            }

            // Every mode change, including the one made on enable, stops and starts the timer
            // again.
            Controller.StopTimer();
            Controller.StartTimer();

            label.text = "Mode: "+value;
            currentType = value;
        }
    }

    void OnEnable(){
        label.gameObject.SetActive(true);
        Controller.Initialize();
        // Going through the property rather than the field installs the swipe routine before
        // ActivateTimer runs.
        Type = PremotionType.Static;
        Controller.ActivateTimer();
    }

    void OnDisable(){
        label.gameObject.SetActive(false);
        Controller.TerminateTimer();
    }
        
    public IEnumerator RunSwipeFeedback(){
        //Feedback that swipes from right to left
        if (currentType == PremotionType.Static){
            Controller.SetTweenPosition(new Vector3(0, -300, 0), new Vector3(400, -300, 0), tweenduration);
        }else if (currentType == PremotionType.ToTarget){
            Controller.SetTweenToTargetObject(new Vector3(0, -300, 0), target, tweenduration);
        }else if (currentType == PremotionType.FromStartToTarget){
            Controller.SetTweenFromStartToTarget(start, target, tweenduration);
        }

        // The loop never ends by itself, so it runs until the coroutine is stopped from outside.
        // The tween setup above runs once each time the routine starts.
        while(true){
            yield return Controller.PlayTap();
            yield return Controller.PlayTweenPos();
            yield return Controller.PlayRelease();
            yield return new WaitForSeconds(0.5f);
        }
    }

    public IEnumerator TapFeedback(){
        //Feedback that taps the screen
        if (currentType == PremotionType.Tap){
            Controller.SetTapObjectPosition(new Vector3(0, -300, 0));
        }else if (currentType == PremotionType.TapOnTarget){
            Controller.SetTapObjectFromGameObject(target);
        }

        while(true){
            yield return Controller.PlayTap();
            yield return Controller.PlayRelease();
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update(){
        if (Input.GetKeyDown(KeyCode.Alpha1)){
            Type = PremotionType.Static;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2)){
            Type = PremotionType.ToTarget;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3)){
            Type = PremotionType.FromStartToTarget;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4)){
            Type = PremotionType.Tap;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5)){
            Type = PremotionType.TapOnTarget;
        }

        //Disable feedback if the touch is in game object
        if (Input.GetMouseButtonDown(0)){
            var mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            // A raycast with zero direction from the touch point returns whatever 2D collider lies
            // under it.
            var hit = Physics2D.Raycast(mousePos, Vector2.zero);
            if (hit.collider != null){
                // isHit remembers that the press landed on an object, so the matching release
                // skips StartTimer as well.
                isHit = true;
                return;
            }
            Controller.StopTimer();
        }
        else if (Input.GetMouseButtonUp(0)){
            if (isHit){
                isHit = false;
                return;
            }
            Controller.StartTimer();
        }
    }
}
