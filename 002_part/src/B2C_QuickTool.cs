/*
 * Reads a profile as JSON from an input field, deserializes it with Json.NET and stores it through
 * B2C_SeparatedAppsManager as the selected profile, logging the outcome. Empty input, a null
 * result and any deserialization exception are only logged and leave the stored profile unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class B2C_QuickTool : MonoBehaviour {

	[SerializeField]
	private InputField inputForSettingCurrentSelectedProfile = null;

	public void ClickToSetCurrentSelectedProfile () {
		string _profileJsonString	= inputForSettingCurrentSelectedProfile.text;
		if(!string.IsNullOrEmpty(_profileJsonString)) {
			try {
				ParentProfileResponse_Data_Profile _profile		= Newtonsoft.Json.JsonConvert.DeserializeObject<ParentProfileResponse_Data_Profile>(_profileJsonString);
				if(_profile != null) {
					// Setting the profile also makes its id the logged-in game code.
					B2C_SeparatedAppsManager.SetCurrentSelectedProfile(_profile);
					Debug.Log("The currently selected profile is set. Profile ID is \"" + B2C_SeparatedAppsManager.GetCurrentSelectedProfile().id + "\".");
				}
				else {
					Debug.Log("The JSON string for the currently selected profile is invalid!");
				}
			}
			catch(Exception) {
				Debug.Log("The JSON string for the currently selected profile is invalid!");
			}
		}
		else {
			Debug.Log("The input field for the currently selected profile is empty!");
		}
	}

}
