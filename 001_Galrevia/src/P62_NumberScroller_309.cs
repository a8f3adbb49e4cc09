/*
 * Reads an integer from a scrollable list of number labels: the label whose local position lies
 * within 2 units of the panel's clip offset is taken as the selected value. RegisterNumberLabel
 * must run before ReturnCurrentValue, since only registered labels are checked. OnOffScrollObject
 * shows and hides the picker with scale tweens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P62_NumberScroller_309 : MonoBehaviour
{
	public GameObject numberScrollerMainParent;
	public GameObject scrollViewObject;
	public GameObject numberLabelsParent;
	public bool isActivated;
	public string currentValue;
	public List<GameObject> numberLabelObjectList = new List<GameObject>();

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void RegisterNumberLabel()
	{
		UILabel[] numberLabelClassArray = numberLabelsParent.GetComponentsInChildren<UILabel>();
		foreach(UILabel numberLabelClass in numberLabelClassArray)
		{
			// Only labels tagged "One" are registered, and the Contains check keeps repeated calls
			// from adding the same label twice.
			if(numberLabelClass.gameObject.tag == "One")
			{
				if(!numberLabelObjectList.Contains(numberLabelClass.gameObject))
				{
					numberLabelObjectList.Add(numberLabelClass.gameObject);
				}
			}
		}
	}

	public void ResetNumberScroll()
	{
		scrollViewObject.transform.localPosition = Vector3.zero;
		scrollViewObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;
	}

	public void OnOffScrollObject(bool in_isActivated)
	{
		isActivated = in_isActivated;
		// Opening animates only when the main parent is already active; the scale starts at zero
		// and bounces up to one over 0.2 seconds.
		if(isActivated == true && numberScrollerMainParent.activeSelf == true)
		{
			numberScrollerMainParent.transform.localScale = Vector3.zero;
			TweenScale.Begin(numberScrollerMainParent, 0.2f, Vector3.one).method = UITweener.Method.BounceIn;

			numberLabelsParent.GetComponent<UIGrid>().enabled = true;
		}
		else if(isActivated == false)
		{
			numberScrollerMainParent.transform.localScale = Vector3.one;
			TweenScale.Begin(numberScrollerMainParent, 0.1f, Vector3.zero);
		}
	}

	public int ReturnCurrentValue()
	{
		Vector2 scrollOffset = scrollViewObject.GetComponent<UIPanel>().clipOffset;
		currentValue = "0";

		foreach(GameObject objs in numberLabelObjectList)
		{
			Vector2 objPos = new Vector2(objs.transform.localPosition.x, objs.transform.localPosition.y);
			// For example, a clip offset of (0, -120) selects a label at (0, -121), which is at
			// distance 1; if no label is within 2, the result stays "0". The chosen label's text
			// must parse as an integer.
			if(Vector2.Distance(objPos, scrollOffset) <= 2)
			{
				currentValue = objs.GetComponent<UILabel>().text;
				break;
			}
		}	

		return int.Parse (currentValue);
	}

	IEnumerator StartGridArrangementAnimation()
	{
		yield return new WaitForSeconds(0.2f);

		numberLabelsParent.GetComponent<UIGrid>().enabled = true;
	}


}
