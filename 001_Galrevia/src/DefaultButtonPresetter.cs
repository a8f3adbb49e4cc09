/*
 * Configures the sprite button's pressed offsets and sliced image borders when the object wakes,
 * through the OnAwake hook that GeneralButtonPresetter runs after it has wired sounds and press
 * callbacks.
 */
using UnityEngine;

[RequireComponent(typeof(ButtonBehaviourForUnitySprite))]
public class DefaultButtonPresetter : GeneralButtonPresetter
{
	private ButtonBehaviourForUnitySprite thisButtonBehaviourForUnitySprite;

	/// <summary>
	/// Inspector offset given to the label while the button is pressed; the default moves it -5 on
	/// x.
	/// </summary>
	[SerializeField]
	private Vector3 overrideForButtonLabelLocalPositionUponPressed = new Vector3(-5f, 0f, 0f);

	[SerializeField]
	private Vector3 overrideForButtonIconLocalPositionUponPressed = new Vector3(0f, 1f, 0f);

	protected override void OnAwake()
	{
		thisButtonBehaviourForUnitySprite = GetComponent<ButtonBehaviourForUnitySprite>();
		thisButtonBehaviourForUnitySprite.SetButtonLabelLocalPositionUponPressed(overrideForButtonLabelLocalPositionUponPressed);
		thisButtonBehaviourForUnitySprite.SetButtonIconLocalPositionUponPressed(overrideForButtonIconLocalPositionUponPressed);
		// Default, hovered and disabled states share one border, and the pressed state uses 55 and
		// 50 in place of 60 and 55 for the last two values.
		thisButtonBehaviourForUnitySprite.SetDefaultImageBorder(new ButtonBehaviourForUnitySprite.SlicedImageBorder(35f, 35f, 60f, 55f));
		thisButtonBehaviourForUnitySprite.SetHoveredImageBorder(new ButtonBehaviourForUnitySprite.SlicedImageBorder(35f, 35f, 60f, 55f));
		thisButtonBehaviourForUnitySprite.SetPressedImageBorder(new ButtonBehaviourForUnitySprite.SlicedImageBorder(35f, 35f, 55f, 50f));
		thisButtonBehaviourForUnitySprite.SetDisabledImageBorder(new ButtonBehaviourForUnitySprite.SlicedImageBorder(35f, 35f, 60f, 55f));
		// Applies the default border at once, so the sprite shows its resting border before any
		// input arrives.
		thisButtonBehaviourForUnitySprite.SetToDefaultBorder();
	}
}
