/*
 * Holds the selected profile in a static field and builds header dictionaries for API requests.
 * The access token is saved in PlayerPrefs and sent as a Bearer Authorization header. The X-token
 * header carries the selected profile's id, or the logged-in game code when no profile is
 * selected. Selecting a profile also passes its id to UserProfileManager as the logged-in game
 * code.
 */
using System.Collections.Generic;
using UnityEngine;

public class B2C_SeparatedAppsManager {

	/// <summary>
	/// Being static, this value is shared by all callers for the life of the process and is not
	/// saved.
	/// </summary>
	private static ParentProfileResponse_Data_Profile currentSelectedProfile = null;

	private const string LOGIN_ACCESS_TOKEN_KEY_NAME	=  "LoginAccessToken";

    public static void SaveLoginAccessToken (string accessToken) {
        PlayerPrefs.SetString(LOGIN_ACCESS_TOKEN_KEY_NAME, accessToken);
    }

	private static string GetCurrentAuthorization () {
        if(PlayerPrefs.HasKey(LOGIN_ACCESS_TOKEN_KEY_NAME)) {
            return "Bearer " + PlayerPrefs.GetString(LOGIN_ACCESS_TOKEN_KEY_NAME);            
        }
        // With no saved token, callers still add an Authorization header, but its value is empty.
        return string.Empty;
	}

	public static void SetCurrentSelectedProfile (ParentProfileResponse_Data_Profile profile) {
		currentSelectedProfile	= profile;
		UserProfileManager.SetCurrentLoggedInGameCode(GetCurrentSelectedProfileID());
	}

	public static ParentProfileResponse_Data_Profile GetCurrentSelectedProfile () {
		return currentSelectedProfile;
	}

	private static string GetCurrentSelectedProfileID () {
		if(currentSelectedProfile != null) {
			return currentSelectedProfile.id;
		}
		else {
			return UserProfileManager.GetCurrentLoggedInGameCode();
		}
	}

	public static Dictionary<string, string> GetApiRequestHeadersWithCurrentAuthorization (WWWProcessor.RequestMethodType requestMethod) {
		Dictionary<string, string> _headers 	= WWWProcessor.GetHeaders(requestMethod);
		// Dictionary.Add throws if the dictionary from WWWProcessor already contains this key.
		_headers.Add("Authorization", GetCurrentAuthorization());
		return _headers;
	}

	public static Dictionary<string, string> GetApiRequestHeadersWithCurrentAuthorizationAndToken (WWWProcessor.RequestMethodType requestMethod) {
		// Builds on the Authorization variant, so the result carries both headers.
		Dictionary<string, string> _headers		= GetApiRequestHeadersWithCurrentAuthorization(requestMethod);
		_headers.Add("X-token", GetCurrentSelectedProfileID());
		return _headers;
	}

	public static Dictionary<string, string> GetApiRequestHeadersWithCurrentToken(WWWProcessor.RequestMethodType requestMethod) {
		Dictionary<string, string> _headers = WWWProcessor.GetHeaders(requestMethod);
		_headers.Add("X-token", GetCurrentSelectedProfileID());
		return _headers;
	}

}
