/*
 * Drives a vertical number wheel whose local y encodes a digit, one per 100 units, with downward
 * movement raising the digit. On release OnPress snaps y to the nearest hundred minus 3 and
 * advances the manager's tutorial at index 4. Update wraps the wheel at its ends and reads the
 * digit from bands around each hundred into currnumber.
 */
using UnityEngine;

public class recomposerscroll : MonoBehaviour 
{
	public GameManager_P201_AL manager;
	public int currnumber =0;
	public float prevposy;
	public float currenty;
	private int  num1;
	private int num2;
	private string[] split;
	private bool goingup;
	private bool goingdown;

	void Start () 
	{
		transform.gameObject.SetActive (true);


	}

	void OnPress(bool isPressed)
    {
		if (!isPressed) 
		{
			// The rounded y is made positive so the snap works on its magnitude; an int string has
			// no '.', so split[0] is just its digits.
			num1 = Mathf.RoundToInt(transform.localPosition.y);
			num1 = Mathf.Abs (num1);              
            Debug.Log(num1);
   			split = num1.ToString().Split('.');

			if(split[0].Length == 4)
			{
				num2 = int.Parse(split[0][2].ToString()+split[0][3].ToString());
                					
				// A remainder of 50 or more pushes away from zero to the next hundred, a smaller
				// one pulls toward zero: y = -237 gives 37, so y becomes -200; y = 263 gives 63,
				// so y rises by 37 to 300.
				if(num2 >=50)
				{
	                    num2 = 100 - num2;
					
                        if (transform.localPosition.y > 0)
                        {
							transform.localPosition = new Vector3(0,transform.localPosition.y + num2,0);
						}
						else
						{
							transform.localPosition = new Vector3(0,transform.localPosition.y - num2,0);
						}
				}
				else
				{
						if (transform.localPosition.y > 0)
						{
							transform.localPosition = new Vector3(0,transform.localPosition.y - num2,0);
						}
						else
						{
							transform.localPosition = new Vector3(0,transform.localPosition.y + num2,0);
						}		
			
				}
			}
			if(split[0].Length == 3)
			{
					num2 = int.Parse(split[0][1].ToString()+split[0][2].ToString());
                					
					if(num2 >=50)
					{
	                    num2 = 100 - num2;
						
                        if (transform.localPosition.y > 0)
                        {
							transform.localPosition = new Vector3(0,transform.localPosition.y + num2,0);
						}
						else
						{
							transform.localPosition = new Vector3(0,transform.localPosition.y - num2,0);
						}
					}
					else
					{
						if (transform.localPosition.y > 0)
						{
							transform.localPosition = new Vector3(0,transform.localPosition.y - num2,0);
						}
						else
						{
							transform.localPosition = new Vector3(0,transform.localPosition.y + num2,0);
						}		

					}		
			}
			if(split[0].Length == 2)
			{
					num2 = int.Parse(split[0][0].ToString()+split[0][1].ToString());
                					
					if(num2 >=50)
					{
	                    num2 = 100 - num2;
						
                        if (transform.localPosition.y > 0)
                        {
							transform.localPosition = new Vector3(0,transform.localPosition.y + num2,0);
						}
						else
						{
							transform.localPosition = new Vector3(0,transform.localPosition.y - num2,0);
						}
					}
					else
					{
						if (transform.localPosition.y > 0)
						{
							transform.localPosition = new Vector3(0,transform.localPosition.y - num2,0);
						}
						else
						{
							transform.localPosition = new Vector3(0,transform.localPosition.y + num2,0);
						}		

					}			
			}
			// One digit means within 9 of zero, which snaps to 0.
			if(split[0].Length == 1)
			{
			 transform.localPosition = new Vector3(0,0,0);
			}
            // Every snap ends 3 below a hundred, e.g. -200 becomes -203; this stays inside
            // Update's bands and matches its wrap points 497 and -503.
            transform.localPosition = new Vector3(0, Mathf.CeilToInt(transform.localPosition.y - 3), 0);

            if (manager.tutorialIndex == 4)
            {
                manager.GoToNextTutorialStep();
                manager.highlight4.SetActive(true);
            }
		}
	}

	void Update()
    {
		// Direction comes from comparing this frame's y with the last; a frame without movement
		// keeps both flags.
		prevposy = currenty;
		currenty = transform.localPosition.y;

		if(currenty > prevposy)
		{
			goingup = true;
			goingdown = false;
		}
		else if(currenty < prevposy)
		{
			goingdown = true;
			goingup = false;
		}

		if(goingup)
		{
			// Passing 497 upward jumps to -503 and passing -503 downward jumps to 497; both read
			// as 5 below, so the digit holds across the jump.
			if(transform.localPosition.y > 497)
			{
				goingup = false;
				transform.localPosition = new Vector3(0,-503,0);

			}
		}

		if(goingdown)
		{
			if(transform.localPosition.y < -503)
			{
				goingup = false;
				transform.localPosition = new Vector3(0,497,0);
			}
		}


		// Bands span 10 units each side of a hundred: -100k gives k for k from 0 to 6, and 100 to
		// 600 give 9 down to 4. Between bands currnumber keeps its last value.
		if(transform.localPosition.y > -10)
		{
			if(transform.localPosition.y < 10)
			{
				currnumber = 0;
			}
		}
		if(transform.localPosition.y > -110)
		{
			if(transform.localPosition.y < -90)
			{
				currnumber = 1;
			}
		}
		if(transform.localPosition.y > -210)
		{
			if(transform.localPosition.y < -190)
			{
				currnumber = 2;
			}
		}
		if(transform.localPosition.y > -310)
		{
			if(transform.localPosition.y < -290)
			{
				currnumber = 3;
			}
		}
		if(transform.localPosition.y > -410)
		{
			if(transform.localPosition.y < -390)
			{
				currnumber = 4;
			}
		}
		if(transform.localPosition.y > -510)
		{
			if(transform.localPosition.y < -490)
			{
				currnumber = 5;
			}
		}
		if(transform.localPosition.y > -610)
		{
			if(transform.localPosition.y < -590)
			{
				currnumber = 6;
			}
		}
		if(transform.localPosition.y > 90)
		{
			if(transform.localPosition.y < 110)
			{
				currnumber = 9;
			}
		}
		if(transform.localPosition.y > 190)
		{
			if(transform.localPosition.y < 210)
			{
				currnumber = 8;
			}
		}
		if(transform.localPosition.y > 290)
		{
			if(transform.localPosition.y < 310)
			{
				currnumber = 7;
			}
		}
		if(transform.localPosition.y > 390)
		{
			if(transform.localPosition.y < 410)
			{
				currnumber = 6;
			}
		}
		if(transform.localPosition.y > 490)
		{
			if(transform.localPosition.y < 510)
			{
				currnumber = 5;
			}
		}		
		if(transform.localPosition.y > 590)
		{
			if(transform.localPosition.y < 610)
			{
				currnumber = 4;
			}
		}
	}
}
