using UnityEngine;

/// <summary>
/// Dial that the player drags along five key points; snapping to a key point hides the leading zero
/// figures in front of it.
/// </summary>
public class P33_DraggedDialScript_316 : MonoBehaviour 
{
	public GameObject mainParent;
	public GameObject collidedObject;
	public bool isActivated;
	public bool isDraggingDial;
	public GameObject realAnswerDial;
	public GameObject[] keyPointObjectArray = new GameObject[5];
	public GameObject[] figureLabelObjectArray = new GameObject[4];
	
	Vector3[] keyPointPositionArray = new Vector3[5];
	UILabel[] figureLabelClassArray = new UILabel[4];
	
	void Start()
	{
		//init the position array
		for(int i = 0; i < keyPointObjectArray.Length; i++)
		{
			keyPointPositionArray[i] = keyPointObjectArray[i].transform.localPosition;
		}

		//init the label array
		for(int i = 0; i < figureLabelObjectArray.Length; i++)
		{
			figureLabelClassArray[i] = figureLabelObjectArray[i].GetComponent<UILabel>();
		}
	}
	
	void Update()
	{
		//if dragging limits the dial
		if(isActivated && isDraggingDial)
		{
			//get local position of the dial to limit it
			Vector3 temp_pos = mainParent.transform.localPosition;

			// Keeps the dial between the first and last key point, so the inspector must order the
			// five key points by rising x.
			temp_pos.x = Mathf.Clamp(temp_pos.x, keyPointPositionArray[0].x, keyPointPositionArray[4].x);

			mainParent.transform.localPosition = temp_pos;
		}
	}

	//detecting which key point the dial is near
	void OnTriggerEnter2D(Collider2D in_collider)
	{
		if(isActivated)
		{
			// Only objects tagged "One" count as key points; if several overlap, the last one
			// entered wins.
			if(in_collider.gameObject.tag == "One")
			{
				collidedObject = in_collider.gameObject;
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D in_collider)
	{
		//when out from target point
		if(isActivated && collidedObject != null && in_collider.gameObject == collidedObject)
		{
			collidedObject = null;
		}
	}

	public void OnPressDial()
	{
		isDraggingDial = true;
	}

	public void OnReleaseDial()
	{
		if(collidedObject != null)
		{
			//tweenPosition to closest key
			TweenPosition temp_tween = TweenPosition.Begin(mainParent, 0.2f, collidedObject.transform.localPosition);
			temp_tween.method = UITweener.Method.EaseOut;

			// With no collided key point, ReturnKeyPoint gives 0, so this branch only handles a
			// dial that snaps to a collided key point.
			RemoveFrontZero(ReturnKeyPoint());
		}
		else
		{
			//tweenPosition to closest key
			TweenPosition temp_tween = TweenPosition.Begin(mainParent, 0.2f, keyPointPositionArray[0]);
			temp_tween.method = UITweener.Method.EaseOut;

			//back at the first key point, so show all the figures again
			ResetAllFiguresAlpha();
		}

		isDraggingDial = false;
	}

	public void ResetDial()
	{
		ResetAllFiguresAlpha();
		mainParent.transform.localPosition = keyPointPositionArray[0];
		realAnswerDial.SetActive(false);
		isActivated = true;
	}

	public int ReturnKeyPoint()
	{
		int currentKeyPoint = 0;

		//if collidedObject is not null
		if(collidedObject != null)
		{
			//compare to all key position array
			for(int i = 0; i < keyPointObjectArray.Length; i++)
			{
				if(keyPointObjectArray[i] == collidedObject)
				{
					currentKeyPoint = i; 
					break;
				}
			}
		}

		return currentKeyPoint;
	}

	void RemoveFrontZero(int in_currentKeyPoint)
	{
		// Stays -1 when all four figures read "0".
		int firstValueIndex = -1;

		//to find first front zeroIndex
		for(int i = 0; i < figureLabelClassArray.Length; i++)
		{
			if(figureLabelClassArray[i].text != "0")
			{
				firstValueIndex = i;
				break;
			}
		}
		
		//current key index == 2 '0'000000
		if(in_currentKeyPoint >= 2)
		{
			//the last visible figure
			int thisNumberIndex = in_currentKeyPoint - 2;
			int plusOneIndex = in_currentKeyPoint - 1;

			//when this number is in valid running number
			if(thisNumberIndex <= firstValueIndex)
			{
				//can hide this number
				if(thisNumberIndex > 0)
				{
					//hide all in front of it
					for(int i = 0; i < thisNumberIndex; i++)
					{
						OnOffFigureAlpha(false, i);
					}
				}

				//hide this number when it has zero value
				if(figureLabelObjectArray[thisNumberIndex].GetComponent<UILabel>().text == "0")
				{
					OnOffFigureAlpha(false, thisNumberIndex);
				}
			}

			//show plusOneNumber when it has zero value
			if(figureLabelObjectArray[plusOneIndex].GetComponent<UILabel>().text == "0")
			{
				OnOffFigureAlpha(true, plusOneIndex);
			}

			//when this number is not in valid running number
			if(thisNumberIndex > firstValueIndex)
			{
				//hide all before first none zero figure
				for(int i = 0; i < firstValueIndex; i++)
				{
					OnOffFigureAlpha(false, i);
				}
			}
		}
		//current first 2 number is '0'0'00000'0 or '0'0'00000'0, turn on all figures
		else
		{
			ResetAllFiguresAlpha();
		}
	}

	void OnOffFigureAlpha(bool in_isOn, int in_index)
	{
		// Showing starts from alpha 0, so a figure that is already shown still blinks in again.
		if(in_isOn)
			TweenAlpha.Begin(figureLabelObjectArray[in_index], 0.1f, 1.0f, 0.0f);
		else
			TweenAlpha.Begin(figureLabelObjectArray[in_index], 0.1f, 0.0f);
	}
	
	public void ResetAllFiguresAlpha()
	{
		//show all the figures
		for(int i = 0; i < figureLabelObjectArray.Length; i++)
		{
			TweenAlpha.Begin(figureLabelObjectArray[i], 0.1f, 1.0f, 0.0f);
		}
	}

	public void ShowRealAnswer(int in_index)
	{
		mainParent.transform.localPosition = keyPointPositionArray[in_index];

		RemoveFrontZero(in_index);

		realAnswerDial.SetActive(true);
	}
	
	/// <summary>
	/// Rebuilds the cached arrays first, so it can run before Start has run; the index must be 0 to
	/// 4.
	/// </summary>
	public void ShowAnswerDisplay(int in_index)
	{
		//init the position array
		for(int i = 0; i < keyPointObjectArray.Length; i++)
		{
			keyPointPositionArray[i] = keyPointObjectArray[i].transform.localPosition;
		}
		
		//init the label array
		for(int i = 0; i < figureLabelObjectArray.Length; i++)
		{
			figureLabelClassArray[i] = figureLabelObjectArray[i].GetComponent<UILabel>();
		}

		mainParent.transform.localPosition = keyPointPositionArray[in_index];

		RemoveFrontZero(in_index);

		realAnswerDial.SetActive(true);
	}
}
