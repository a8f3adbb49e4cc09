/*
 * Keeps one button of a group in the selected look. SelectButton re-enables and recolours the
 * previous choice, disables and recolours the new one, and sets sprite press states where that
 * component exists. SetUp selects the default button once, one frame later.
 */
using System.Collections;
using UnityEngine;

public class UIButtonToggleList : MonoBehaviour
{
	[SerializeField]
	private UIButton defaultSelectedButton;

	private bool isSetUp;

	private UIButton lastSelectedButton;

	[SerializeField]
	private Color selectedButtonColor = Color.white;

	[SerializeField]
	private Color deselectedButtonColor = Color.white;

	public void SetUp()
	{
		if (!isSetUp)
		{
			StartCoroutine(RunSettingUp());
			// Marked done at once, so a second call before the frame passes starts no second
			// selection.
			isSetUp = true;
		}
	}

	private IEnumerator RunSettingUp()
	{
		yield return null;
		SelectButton(defaultSelectedButton);
	}

	public void SelectButton(UIButton targetButton)
	{
		if (lastSelectedButton != null)
		{
			lastSelectedButton.isEnabled = true;
			lastSelectedButton.defaultColor = deselectedButtonColor;
			lastSelectedButton.UpdateColor(true);
			ButtonBehaviourForUnitySprite deselectedButtonBehaviour = lastSelectedButton.GetComponent<ButtonBehaviourForUnitySprite>();
			if (deselectedButtonBehaviour != null)
			{
				deselectedButtonBehaviour.SetToReleasedState();
			}
		}
		lastSelectedButton = targetButton;
		// The selected button is disabled so it cannot be clicked again, which is why its colour
		// is set through disabledColor.
		lastSelectedButton.isEnabled = false;
		lastSelectedButton.disabledColor = selectedButtonColor;
		lastSelectedButton.UpdateColor(true);
		ButtonBehaviourForUnitySprite selectedButtonBehaviour = lastSelectedButton.GetComponent<ButtonBehaviourForUnitySprite>();
		if (selectedButtonBehaviour != null)
		{
			selectedButtonBehaviour.SetToPressedState();
		}
	}
}
