/*
 * Pressing this UI tile raises its depth, shows the pointer and has the manager play audio for its
 * keyword; releasing it inside a fixed rectangle, if nothing was submitted yet, parks it in the
 * slot and submits the keyword, otherwise it snaps back to its remembered position.
 */
using UnityEngine;

public class MatterManipulatorDrag_Proto : MonoBehaviour {
	public GameManager_P290_Proto manager;
	public GameObject pointer;
	UI2DSprite self;
	public UI2DSprite slotin;
	UILabel label;
	public Shader drawinmask;
	string submitstring;
	Vector3 oripos;
	void Start()
	{
		oripos = transform.localPosition;
		self = GetComponent<UI2DSprite>();
		label = transform.GetChild(0).GetComponent<UILabel>();
		// The first matching substring wins; a name containing none of them leaves submitstring
		// null.
		if(name.Contains("Length"))
		{
			submitstring = "length";
		}
		else if(name.Contains("Volume"))
		{
			submitstring = "volume";
		}
		else if(name.Contains("Height"))
		{
			submitstring = "height";
		}
		else if(name.Contains("Size"))
		{
			submitstring = "size";
		}
		else if(name.Contains("Weight"))
		{
			submitstring = "weight";
		}
	}
	public void setoripos()
	{
		oripos = transform.localPosition;
	}
	void OnPress(bool isPressed)
	{
		pointer.SetActive(true);
		self.depth = 51;
		label.depth = 52;
		if(isPressed)
		{
			manager.playanswervo(submitstring);
		}
		if(!isPressed)
		{
			pointer.SetActive(false);
			self.depth = 17;
			label.depth = 18;
			// The drop zone in local units is x from -192 to 232 and y from 0 to 433, so a release
			// at (100, 300) submits.
			if(transform.localPosition.y >= 0)
			{
				if(transform.localPosition.y <= 433)
				{
					if(transform.localPosition.x >= -192)
					{
						if(transform.localPosition.x <= 232)
						{
							// Once manager.submit is set, any later tile dropped in the zone skips
							// this block and snaps back to oripos.
							if(!manager.submit)
							{
								manager.submit = true;
								transform.localPosition = new Vector3(0,230,0);
								transform.parent = slotin.transform;
								self.width = 300;
								self.shader = drawinmask;
								manager.submitstring = submitstring;
								manager.SubmitAnswer();
								return;
							}
						}
					}
					transform.localPosition = oripos;
					return;
				}
			}
			transform.localPosition = oripos;
		}
	}
}
