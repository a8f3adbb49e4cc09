/*
 * Maps a language index to a language code and the display name shown in a UI Text label; Awake
 * selects index 0, English (US), so the label is filled before first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoiceOverHandlerDemo : MonoBehaviour {
	[SerializeField]
	Text selectedLanguageLabel;

	/// <summary>
	/// The code for the current selection; it starts as en-us, matching what Awake sets.
	/// </summary>
	string selectedLanguageCode = "en-us";

	void Awake(){
		OnLanguageChanged(0);
	}

	/// <summary>
	/// Indices 0 to 8 each set both the code and the label; any other index leaves the previous
	/// selection and label unchanged.
	/// </summary>
	public void OnLanguageChanged(int languageIndex){
		switch(languageIndex){
			case 0:
				selectedLanguageCode = "en-us";
				selectedLanguageLabel.text = "English (US)";
				break;
			case 1:
				selectedLanguageCode = "fr";
				selectedLanguageLabel.text = "French";
				break;
			case 2:
				selectedLanguageCode = "de";
				selectedLanguageLabel.text = "German";
				break;
			case 3:
				selectedLanguageCode = "zh-CN";
				selectedLanguageLabel.text = "Chinese";
				break;
			case 4:
				selectedLanguageCode = "es";
				selectedLanguageLabel.text = "Spanish";
				break;
			case 5:
				selectedLanguageCode = "pt";
				selectedLanguageLabel.text = "Portugese";
				break;
			case 6:
				selectedLanguageCode = "it";
				selectedLanguageLabel.text = "Italian";
				break;
			case 7:
				selectedLanguageCode = "ko";
				selectedLanguageLabel.text = "Korean";
				break;
			case 8:
				selectedLanguageCode = "ja";
				selectedLanguageLabel.text = "Japanese";
				break;
		}
	}
}
