/*
 * Animates one grade button according to whether the static UserInformationWindow.displayGrade
 * equals, is below or is above thisGrade. Each frame the matching button grows, shows its arrow,
 * raises its label and shows the pressed sprite, while other buttons shrink and shift sideways.
 * Every motion moves at a fixed rate per second and clamps to its target, so buttons glide after
 * the selection changes.
 */
using UnityEngine;

public class GradeButtonExpand : MonoBehaviour 
{
	public uint thisGrade;
	private float initialPositionX;
	public UILabel labelThisGrade, labelGradeText;
	private float labelThisGradeInitialPositionY;
	private Color labelGradeTextColor;
	public float expandScale = 1.4f, expandRate = 1.0f;
	public float positionMoveOffsetX = 20f, positionMoveRate = 100f;
	public float labelThisGradeMoveOffsetY = 8f, labelThisGradeMoveRate = 20f;
	public float labelGradeTextColorLerpRate = 4f;
	
	public GameObject objectButtonNormal, objectButtonPressed, objectArrow;
	public float arrowScale = 1f;

	private float currentScale = 1.0f;
	
	void Awake()
	{
		initialPositionX = transform.localPosition.x;
		labelThisGradeInitialPositionY = labelThisGrade.transform.localPosition.y;
		if(labelGradeText != null)
		{
			// Starts transparent and fades in to its assigned colour at labelGradeTextColorLerpRate
			// in Update.
			labelGradeTextColor = labelGradeText.color;
			labelGradeText.color = Color.clear;
		}
		if (objectButtonNormal != null)
		{
			objectButtonNormal.SetActive(true);
			objectButtonPressed.SetActive(false);
		}
	}
	
	void Update()
	{
		// At an expandRate of 1, going from 1.0 to the 1.4 limit takes 0.4 s, and shrinking back
		// takes the same.
		if (UserInformationWindow.displayGrade == thisGrade)
		{
			currentScale += expandRate * Time.deltaTime;
		}
		else
		{
			currentScale -= expandRate * Time.deltaTime;
		}
		currentScale = Mathf.Clamp(currentScale, 1.0f, expandScale);
		transform.localScale = Vector2.one * currentScale;

		if(labelGradeText != null)
		{
			labelGradeText.color = Color.Lerp(labelGradeText.color, labelGradeTextColor, labelGradeTextColorLerpRate * Time.deltaTime);
		}

		if(objectArrow != null)
		{
			// The arrow grows toward 1 while selected; otherwise it shrinks and is deactivated
			// once its scale drops below 0.001.
			if (UserInformationWindow.displayGrade == thisGrade)
			{
				objectArrow.SetActive(true);
				arrowScale += expandRate * Time.deltaTime;
			}
			else if(arrowScale < 0.001f)
			{
				objectArrow.SetActive(false);
			}
			else
			{
				arrowScale -= expandRate * Time.deltaTime;
			}
			arrowScale = Mathf.Clamp(arrowScale, 0.0f, 1.0f);
			objectArrow.transform.localScale = Vector2.one * arrowScale;
		}

		// Each branch steps x toward its target at positionMoveRate and stops exactly on it
		// instead of overshooting.
		Vector3 newPostionSelectedSystem = transform.localPosition;
		if (UserInformationWindow.displayGrade == thisGrade)
		{			
			if (newPostionSelectedSystem.x > initialPositionX)
			{
				newPostionSelectedSystem.x -= positionMoveRate * Time.deltaTime;
				if (newPostionSelectedSystem.x < initialPositionX)
				{
					newPostionSelectedSystem.x = initialPositionX;
				}
            }
			else if (newPostionSelectedSystem.x < initialPositionX)
			{
				newPostionSelectedSystem.x += positionMoveRate * Time.deltaTime;
				if (newPostionSelectedSystem.x > initialPositionX)
				{
                    newPostionSelectedSystem.x = initialPositionX;
				}
            }
		}
		else if (UserInformationWindow.displayGrade < thisGrade)
        {
			if (newPostionSelectedSystem.x > initialPositionX - positionMoveOffsetX)
			{
				newPostionSelectedSystem.x -= positionMoveRate * Time.deltaTime;
				if (newPostionSelectedSystem.x < initialPositionX - positionMoveOffsetX)
				{
                    newPostionSelectedSystem.x = initialPositionX - positionMoveOffsetX;
				}
			}
			else if (newPostionSelectedSystem.x < initialPositionX - positionMoveOffsetX)
			{
				newPostionSelectedSystem.x += positionMoveRate * Time.deltaTime;
				if (newPostionSelectedSystem.x > initialPositionX - positionMoveOffsetX)
				{
                    newPostionSelectedSystem.x = initialPositionX - positionMoveOffsetX;
				}
            }
		}
		else if (UserInformationWindow.displayGrade > thisGrade)
        {
			if (newPostionSelectedSystem.x > initialPositionX + positionMoveOffsetX)
			{
				newPostionSelectedSystem.x -= positionMoveRate * Time.deltaTime;
				if (newPostionSelectedSystem.x < initialPositionX + positionMoveOffsetX)
				{
                    newPostionSelectedSystem.x = initialPositionX + positionMoveOffsetX;
				}
			}
			else if (newPostionSelectedSystem.x < initialPositionX + positionMoveOffsetX)
			{
				newPostionSelectedSystem.x += positionMoveRate * Time.deltaTime;
				if (newPostionSelectedSystem.x > initialPositionX + positionMoveOffsetX)
				{
                    newPostionSelectedSystem.x = initialPositionX + positionMoveOffsetX;
				}
            }
		}
		transform.localPosition = newPostionSelectedSystem;

		{
			// The label jumps to its raised or resting height at once rather than animating.
			Vector3 newPostionLabelSelectedSystem = labelThisGrade.transform.localPosition;
			if (UserInformationWindow.displayGrade == thisGrade)
			{
				newPostionLabelSelectedSystem.y = labelThisGradeInitialPositionY + labelThisGradeMoveOffsetY;
			}
			else
			{
				newPostionLabelSelectedSystem.y = labelThisGradeInitialPositionY;
			}
			labelThisGrade.transform.localPosition = newPostionLabelSelectedSystem;
		}

		// The activeSelf checks swap sprites only when the state changes; objectButtonPressed must
		// be set whenever objectButtonNormal is.
		if(UserInformationWindow.displayGrade == thisGrade && objectButtonNormal != null && objectButtonNormal.activeSelf)
		{
			objectButtonNormal.SetActive(false);
			objectButtonPressed.SetActive(true);
		}
		else if(UserInformationWindow.displayGrade != thisGrade && objectButtonNormal != null && !objectButtonNormal.activeSelf)
		{
			objectButtonNormal.SetActive(true);
			objectButtonPressed.SetActive(false);
		}
	}
}
