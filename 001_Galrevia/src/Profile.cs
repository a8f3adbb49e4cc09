/*
 * Represents one child profile card in a scrolling list. It borrows shared login-panel widgets
 * from the scene's ProfileLogin, fetches its student record, and fills both itself and the shared
 * panel from it. Start sets manager and the borrowed references, which every later method uses.
 * setid supplies the ids that http_ProfileLogin sends, and each successful response advances the
 * manager's finisher counter, so the loading panel closes once finisher equals caller.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Profile : MonoBehaviour {
	[SerializeField] private ProfileLogin manager;

	[SerializeField]private UIScrollView scrollview;
	[SerializeField]private UIDragScrollView DragScrollView;
	[SerializeField]private UILabel Usernamelbl;
	[SerializeField]private UILabel Gradelbl;
	[SerializeField]public UI2DSprite ProfileAvatar;


	[SerializeField]private UILabel ProfileLoginUsernamelbl;
	[SerializeField]private UILabel ProfileLoginGradelbl;
	[SerializeField]private UIInput ProfileLoginInputPassword;
	[SerializeField]private GameObject ProfileLoginRememberPasswordTick;

	[SerializeField]private string UserId;
	[SerializeField]private string ParentId;







	[SerializeField] private GameObject loadingpanel;



		// Use this for initialization
		void Start () {
		// Takes the first ProfileLogin found in the scene, replacing any inspector value; the
		// fields below are copied from it so every card writes to the same login panel.
		manager = FindObjectOfType<ProfileLogin> ();
		loadingpanel = manager.panelHTTPLoading;
		ProfileLoginUsernamelbl = manager.ProfileLoginUsernamelbl;
		ProfileLoginGradelbl = manager.ProfileLoginGradelbl;
		ProfileLoginInputPassword = manager.ProfileLoginInputPassword;
		ProfileLoginRememberPasswordTick = manager.RememberPasswordTick;
		// The card's parent must carry the UIScrollView; the drag component is pointed at it so
		// dragging a card scrolls the list.
		scrollview = transform.parent.GetComponent<UIScrollView> ();
		DragScrollView.scrollView = scrollview;
		UIButton temp = GetComponent<UIButton> ();
		// Registers the click handler by method name, so renaming tweenprofilelogin breaks the
		// binding.
		EventDelegate temp1 = new EventDelegate (this, "tweenprofilelogin");
		temp.onClick.Add (temp1);
	}
	/// <summary>
	/// Must be called before http_ProfileLogin, which puts UserId in the URL and ParentId in the
	/// X-user-id header.
	/// </summary>
	public void setid (string userid, string parentid){
		UserId = userid;
		ParentId = parentid;
	}

	void tweenprofilelogin (){
		manager.ActiveObjectOnClick (manager.panelProfileLogin);
		manager.panelProfileLogin.GetComponent<TweenAlpha> ().PlayReverse ();

	}

	public void OpenProfile(){
		manager.SelectedProfileAvatar.sprite2D = ProfileAvatar.sprite2D;
		ProfileLoginUsernamelbl.text = Usernamelbl.text;
		ProfileLoginGradelbl.text = Gradelbl.text;

		// Looks up a stored password for this username; an empty result means none is remembered.
		ProfileLoginInputPassword.value = manager.returnProfilePassword (Usernamelbl.text);

		// With no saved password the remember tick is off and the show-password button is enabled
		// at full opacity; with one, the tick is on and the button is disabled and dimmed to alpha
		// 0.3.
		if (ProfileLoginInputPassword.value == string.Empty) {
			ProfileLoginRememberPasswordTick.SetActive (false);
			manager.ProfileLoginShowPassword.GetComponent<BoxCollider2D> ().enabled = true;
			manager.ProfileLoginShowPassword.color = new Vector4 (1, 1, 1, 1);
		} else {
			ProfileLoginRememberPasswordTick.SetActive (true);
			manager.ProfileLoginShowPassword.GetComponent<BoxCollider2D> ().enabled = false;
			manager.ProfileLoginShowPassword.color = new Vector4 (1, 1, 1, 0.3f);
		}
		// Reads the tick set just above, since manager.RememberPasswordTick is the object copied
		// into ProfileLoginRememberPasswordTick in Start.
		if (!manager.RememberPasswordTick.activeSelf) {
			manager.RememberPasswordlbl.text = GameSetting.GetLocalizedString ("Insert Password to switch on Remember Password");
		} else {
			manager.RememberPasswordlbl.text = "Insert Password to switch off Remember Password";
		}
	}

	public void SetUsername (string username) {
		Usernamelbl.text = username;
	}

	public void SetGrade (string grade) {
		// The whole phrase is the lookup key, so grade "3" looks up "Grade 3".
		Gradelbl.text = GameSetting.GetLocalizedString ("Grade " + grade);
	}

	public void http_ProfileLogin () {
		string _url = GameSetting.DOMAIN_NAME + "students/"+UserId;
		Dictionary<string, string> _DictParameters = new Dictionary<string, string>();
		_DictParameters.Add("options", "object");

		Dictionary<string, string> _DictHeaders = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.GET);
		_DictHeaders.Add("X-user-id", ParentId);

		// CALL API AND PROCESS ON CALLBACK
		WWWProcessorManager.CallAPI(_url, _DictParameters, _DictHeaders, OnCompleteCallback_ProfileLogin, timeOutDuration: 60);
	}

	void OnCompleteCallback_ProfileLogin (WWWProcessor.ResponseStatusType statusType, string jsonString) {
		var jsonResponse_ParentListOfStudent = new JsonResponse_ParentListOfStudent();
		// Parsed before the status check; only the first game profile is read.
		jsonResponse_ParentListOfStudent = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_ParentListOfStudent>(jsonString);
		if(statusType == WWWProcessor.ResponseStatusType.SUCCESS) {
			SetUsername (jsonResponse_ParentListOfStudent.data.game_profiles[0].username);
			SetGrade (jsonResponse_ParentListOfStudent.data.game_profiles[0].grade);
			manager.EditProfileList(jsonResponse_ParentListOfStudent.data.game_profiles[0].id, jsonResponse_ParentListOfStudent.data.game_profiles[0].username,jsonResponse_ParentListOfStudent.data.game_profiles[0].password);
			// Names avatar1 to avatar5 map to their sprites; any other name leaves the current
			// avatar in place.
			if (jsonResponse_ParentListOfStudent.data.game_profiles[0].avatar.name == "avatar5") {
				ProfileAvatar.sprite2D = Resources.Load<Sprite> ("Sprites/imgAvatar5@sprite");
			} else if (jsonResponse_ParentListOfStudent.data.game_profiles [0].avatar.name == "avatar4") {
				ProfileAvatar.sprite2D = Resources.Load<Sprite> ("Sprites/imgAvatar4@sprite");
			} else if (jsonResponse_ParentListOfStudent.data.game_profiles [0].avatar.name == "avatar3") {
				ProfileAvatar.sprite2D = Resources.Load<Sprite> ("Sprites/imgAvatar3@sprite");
			} else if (jsonResponse_ParentListOfStudent.data.game_profiles [0].avatar.name == "avatar2") {
				ProfileAvatar.sprite2D = Resources.Load<Sprite> ("Sprites/imgAvatar2@sprite");
			} else if  (jsonResponse_ParentListOfStudent.data.game_profiles [0].avatar.name == "avatar1") {
				ProfileAvatar.sprite2D = Resources.Load<Sprite> ("Sprites/imgAvatar1@sprite");
			}

			// Counts finished profile loads; when it reaches manager.caller, both counters reset,
			// the loading panel hides and the login panel shows. A non-success response does not
			// advance it here.
			manager.finisher++;
			if (manager.caller == manager.finisher) {
				manager.panelHTTPLoading.SetActive (false);
				manager.caller = 0;
				manager.finisher = 0;
				manager.LoginPanelTWPos.gameObject.SetActive (true);
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}
}
