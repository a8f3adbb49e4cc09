/*
 * Drives a pop-up number picker built on NGUI, in which a clipped scroll panel slides over a grid
 * of number labels. RegisterNumberLabel must run first to fill the label list that
 * ReturnCurrentValue searches. OnOffScrollObject scales the picker in or out. ReturnCurrentValue
 * reads the number shown at the panel's clip offset. ResetNumberScroll returns the panel to its
 * start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P62_NumberScroller_309_AL : MonoBehaviour {

    public GameObject numberScrollerMainParent;
    public GameObject scrollViewObject;
    public GameObject numberLabelsParent;

    public bool isActivated;
    public string currentValue;
    public List<GameObject> numberLabelObjectList = new List<GameObject> ();

    // Use this for initialization
    void Start () {
        
	}
    
    /// <summary>
    /// Collects every UILabel under the labels parent tagged "One", skipping any already listed, so
    /// calling it again adds only new labels.
    /// </summary>
    public void RegisterNumberLabel(){
        UILabel[] foundArray = numberLabelsParent.GetComponentsInChildren<UILabel>();

        foreach (UILabel labelObject in foundArray) {
            if (labelObject.gameObject.tag == "One" ) {
                if(!numberLabelObjectList.Contains(labelObject.gameObject)) numberLabelObjectList.Add (labelObject.gameObject);
            }
        }
    }

    /// <summary>
    /// Both the transform and the panel clip offset are zeroed, because the shown region depends on
    /// the two together.
    /// </summary>
    public void ResetNumberScroll(){
        scrollViewObject.transform.localPosition = Vector3.zero;
        scrollViewObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }
    public void OnOffScrollObject(bool in_isActivated){
        isActivated = in_isActivated;

        // If activation is requested while the main parent is inactive, only the flag changes and
        // no tween runs.
        if (isActivated && numberScrollerMainParent.activeSelf) {
            numberScrollerMainParent.transform.localScale = Vector3.zero;

            (TweenScale.Begin (numberScrollerMainParent, 0.2f, Vector3.one)).method = UITweener.Method.BounceIn;
            numberLabelsParent.GetComponent<UIGrid> ().enabled = true;
        } else if(!isActivated) {
            numberScrollerMainParent.transform.localScale = Vector3.one;

            TweenScale.Begin (numberScrollerMainParent, 0.1f, Vector3.zero);
        }
    }
    
    /// <summary>
    /// Picks the first registered label whose local x,y lies within 2 units of the panel clip
    /// offset. For example, an offset of (0,-120) matches a label at (0,-119), which is 1 unit
    /// away. If no label matches, the result is 0. int.Parse throws if the matched label's text is
    /// not an integer.
    /// </summary>
    public int ReturnCurrentValue(){
        Vector2 scrollCenter = scrollViewObject.GetComponent<UIPanel> ().clipOffset;
        currentValue = "0";

        foreach (GameObject labelObject in numberLabelObjectList) {
            Vector2 labelPosition = new Vector2( labelObject.transform.localPosition.x, labelObject.transform.localPosition.y );
            if(Vector2.Distance(labelPosition, scrollCenter) <= 2){
                currentValue = labelObject.GetComponent<UILabel> ().text;
                break;
            }
        }
        
        return int.Parse (currentValue);
    }
    
   /// <summary>
   /// Waits 0.2 seconds, matching the length of the show tween, before turning the grid on.
   /// </summary>
   IEnumerator StartGridArrangementAnimation(){
        yield return new WaitForSeconds (0.2f);
        numberLabelsParent.GetComponent<UIGrid> ().enabled = true;
    }
}
