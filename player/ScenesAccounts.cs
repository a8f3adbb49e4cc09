using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// Parts the account screens' scene rules (ScenesApp1) share: the sign-up's country picker.
	/// </summary>
	public static partial class SceneBuilder
	{
		/// <summary>The sign-up's country drop-down (dropDownCountry) holds its label (lblDropDownCountry), which shows the prompt
		/// its code checks, the localized "Country", until a country is picked, then the one picked (NGUI's SetCurrentSelection
		/// on the list's change).</summary>
		static void CountryPicker(Component screen)
		{
			UILabel label = Get<UILabel>(screen, "lblDropDownCountry");
			UIPopupList list = Get<UIPopupList>(screen, "dropDownCountry");
			label.transform.SetParent(list.transform, false);
			label.text = GameSetting.GetLocalizedString("Country");
			list.onChange.Add(new EventDelegate(label, nameof(UILabel.SetCurrentSelection)));
		}
	}
}
