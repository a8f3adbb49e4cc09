/*
 * Demo of the controller's advanced mode, which receives an ordered list of four routines: swipe
 * right, tap, swipe left and swipe to a target. Each routine sets up its own hint and shows its
 * name with the controller's reverse status on the label. It then repeats tap and move steps while
 * RunCurrentFeedBack returns true, calling EndOfFeedback after each pass. canReverse is copied
 * from the reverse field when the component is enabled. As in the simple demo, presses away from
 * any 2D collider stop the timer and the matching release restarts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Premotion_Sample_Advanced : MonoBehaviour {
    public PremotionFeedbackController Controller;
    public float duration;
    public float tweenduration;
    public Camera cam;
    public UILabel label;
    public GameObject start, target;
    public bool reverse;

    bool isHit = false;

    void OnEnable(){
        label.gameObject.SetActive(true);
        Controller.Initialize();

        // The list order is the order handed to the controller. GoRight ends at (400,-300), which
        // is where Tap taps and GoLeft starts.
        var src = new List<PremotionFeedbackController.IEnumeratorEvent>(){
            GoRight, Tap, GoLeft, ToTarget,
        };

        Controller.SetAdvancedAnimationFeedback(src);
        Controller.SetToAdvancedAnimation(true);
        Controller.canReverse = reverse;
        Controller.SetDurationToTriggerFeedback(duration);
        Controller.ActivateTimer();
    }

    void OnDisable(){
        label.gameObject.SetActive(false);
        Controller.TerminateTimer();
    }

    public IEnumerator GoRight(){
        label.text = string.Format("GoRight: Reverse({0})",Controller.GetReverveStatus());
        Controller.SetTweenPosition(new Vector3(0,-300,0),new Vector3(400,-300,0),tweenduration);
        // RunCurrentFeedBack is asked again after each EndOfFeedback, so the controller decides
        // whether this step repeats or the routine ends.
        while (Controller.RunCurrentFeedBack()){
            yield return Controller.PlayTap();
            yield return Controller.PlayTweenPos();
            yield return new WaitForSeconds(0.1f);
            Controller.EndOfFeedback();
        }
    }

    public IEnumerator Tap(){
        label.text = string.Format("Tap: Reverse({0})",Controller.GetReverveStatus());
        // The tap lands at (400,-300), the point where GoRight's swipe finishes.
        Controller.SetTapObjectPosition(new Vector3(400,-300,0));
        while (Controller.RunCurrentFeedBack()){
            yield return Controller.PlayTap();
            yield return new WaitForSeconds(0.1f);
            Controller.EndOfFeedback();
        }
    }

    public IEnumerator GoLeft(){
        label.text = string.Format("GoLeft: Reverse({0})",Controller.GetReverveStatus());
        Controller.SetTweenPosition(new Vector3(400,-300,0),new Vector3(0,-300,0),tweenduration);
        while (Controller.RunCurrentFeedBack()){
            yield return Controller.PlayTap();
            yield return Controller.PlayTweenPos();
            yield return new WaitForSeconds(0.1f);
            Controller.EndOfFeedback();
        }
    }

    public IEnumerator ToTarget(){
        label.text = string.Format("ToTarget: Reverse({0})",Controller.GetReverveStatus());
        Controller.SetTweenToTargetObject(new Vector3(0,-300,0), target, tweenduration);
        while (Controller.RunCurrentFeedBack()){
            yield return Controller.PlayTap();
            yield return Controller.PlayTweenPos();
            yield return new WaitForSeconds(0.1f);
            Controller.EndOfFeedback();
        }
    }


    //Run All Advanced Feedback
    public IEnumerator All(){
        // Unlike the four listed routines, All plays the steps back to back forever. It neither
        // asks RunCurrentFeedBack nor calls EndOfFeedback, and it shows only the step name.
        while(true){
        label.text = "GoRight";
        Controller.SetTweenPosition(new Vector3(0,-300,0),new Vector3(400,-300,0),tweenduration);
        yield return Controller.PlayTap();
        yield return Controller.PlayTweenPos();
        yield return new WaitForSeconds(0.1f);

        label.text = "Tap";
        Controller.SetTapObjectPosition(new Vector3(400,-300,0));
        yield return Controller.PlayTap();
        yield return new WaitForSeconds(0.1f);

        label.text = "GoLeft";
        Controller.SetTweenPosition(new Vector3(400,-300,0),new Vector3(0,-300,0),tweenduration);
        yield return Controller.PlayTap();
        yield return Controller.PlayTweenPos();
        yield return new WaitForSeconds(0.1f);

        label.text = "ToTarget";
        Controller.SetTweenToTargetObject(new Vector3(0,-300,0), target, tweenduration);
        yield return Controller.PlayTap();
        yield return Controller.PlayTweenPos();
        yield return new WaitForSeconds(0.1f);
        }
    }

    void Update(){
        if (Input.GetMouseButtonDown(0)){
            var mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            var hit = Physics2D.Raycast(mousePos, Vector2.zero);
            // A press on a collider is left to that object. Through isHit, it also stops the
            // matching release from restarting the timer.
            if (hit.collider != null){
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
