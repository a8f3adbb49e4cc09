/*
 * Registers logging handlers for Firebase Messaging token and message events at startup, then sets
 * default values for four paywall Remote Config keys. refresh reads those four keys and writes
 * each key name and its value as text into a matching pair of UILabels. fetchAsync and
 * activateFetch expose the fetch and activate steps as separate calls. Until fetched values are
 * activated, refresh shows the defaults registered here.
 */
using Firebase.Messaging;
using System.Collections.Generic;
using UnityEngine;
using Firebase.RemoteConfig;

public class FireBaseTest_Notifiaction_RemoteConfig_Manager : MonoBehaviour {

	public UILabel lblKey;
	public UILabel lblKey2;
	public UILabel lblKey3;
	public UILabel lblKey4;

	public UILabel lblValue;
	public UILabel lblValue2;
	public UILabel lblValue3;
	public UILabel lblValue4;

	/// <summary>
	/// Handlers are subscribed before the defaults are set, but neither step reads the other's
	/// result.
	/// </summary>
	void Start () {
		
		initPushNotification();
		setupFirebaseRemoteConfig();
	}
	public void refresh(){

		string key1 = "Paywall_Energy_Refresh_In_Minutes_int";
		string key2 = "Paywall_Default_Energy_int";
		string key3 = "Paywall_Subscribe_Button_Label_string";
		string key4 = "Paywall_Title_Label_string";
			

		// StringValue gives the value as text whatever its stored type, so the integer default 20
		// is shown as "20".
		string value1 = FirebaseRemoteConfig.GetValue("Paywall_Energy_Refresh_In_Minutes_int").StringValue;
		string value2 = FirebaseRemoteConfig.GetValue("Paywall_Default_Energy_int").StringValue;
		string value3 = FirebaseRemoteConfig.GetValue("Paywall_Subscribe_Button_Label_string").StringValue;
		string value4 = FirebaseRemoteConfig.GetValue("Paywall_Title_Label_string").StringValue;

		lblKey.text = key1;
		lblValue.text = value1;

		lblKey2.text = key2;
		lblValue2.text = value2;

		lblKey3.text = key3;
		lblValue3.text = value3;

		lblKey4.text = key4;
		lblValue4.text = value4;
	}
	#region push notification
	/// <summary>
	/// The events are static, so each call adds another subscription and calling this twice logs
	/// every token or message twice.
	/// </summary>
	public void initPushNotification () {
		// Setup message handler
		FirebaseMessaging.TokenReceived += OnTokenReceived;
		FirebaseMessaging.MessageReceived += OnMessageReceived;
	}

	public void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
		UnityEngine.Debug.Log("Received Registration Token: " + token.Token);
	}

	public void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
		UnityEngine.Debug.Log("Received a new message from: " + e.Message.From);
	}
	#endregion 

	#region remote config
	/// <summary>
	/// Registers a separate set of defaults under different keys, with one value of each type:
	/// string, int, float and bool.
	/// </summary>
	void initRemoteConfig(){
		

		System.Collections.Generic.IDictionary<string,object> listOfDefaultKeyValues =  new System.Collections.Generic.Dictionary<string,object>(){
			{"zzm_remote_string","Dummy Test Str"},
			{"zzm_remote_int",1},
			{"zzm_remote_float",1.0},
			{"zzm_remote_bool",false}
		};
		FirebaseRemoteConfig.SetDefaults(listOfDefaultKeyValues);
	}
	public void fetchAsync()
	{
		FirebaseRemoteConfig.FetchAsync();
	}
	public void activateFetch()
	{
		FirebaseRemoteConfig.ActivateFetched();
	}
	private void setupFirebaseRemoteConfig()
	{
		// Each key's suffix matches the type of its default, so refresh can show them all through
		// StringValue.
		System.Collections.Generic.IDictionary<string,object> listOfDefaultKeyValues =  new System.Collections.Generic.Dictionary<string,object>(){
				{"Paywall_Energy_Refresh_In_Minutes_int",20},
				{"Paywall_Default_Energy_int",5},
				{"Paywall_Subscribe_Button_Label_string","Subcribe"},
				{"Paywall_Title_Label_string","Upgrade to enjoy."}
			};
		FirebaseRemoteConfig.SetDefaults(listOfDefaultKeyValues);
	}

    #endregion
}
