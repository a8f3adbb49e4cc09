/*
 * Shows one student's sign-in details on a scrollable card and fetches that student's profile from
 * the server. A sign-in request fills the card's profile fields and avatar sprite. Each reply,
 * success or not, bumps a completion counter on the shared manager found in Start. When that
 * counter reaches the manager's expected count, the loading panel hides and the grid's cards
 * return to full opacity. The three set methods pick which elements show, and a release on a card
 * in username/password mode hands the profile back to the manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudentCard: MonoBehaviour{
    public string username;
    public string password;
    public string avatarId;
    public string id;
    public string userid;
    public string grade;
    public string avatarName;
    public string origin;
    public UIScrollView scrollViewTarget;
    public string gameCode;
    public string claimedBy;


    #region uneditableFields
      [SerializeField]
    private UILabel lblUserName;
    [SerializeField]
    private UILabel lblPassword;
    [SerializeField]
    private UILabel lblGameCode;

    [SerializeField]
    private UI2DSprite sprAvatar;
    [SerializeField]
    private UILabel lblClaimedBy;
    #endregion

    #region uneditableGameObjects
    public GameObject objUserName;
    public GameObject objPassword;
    public GameObject objGameCode;
    public GameObject objBtnClaim;
    public GameObject objBtnClaimedBy;
    #endregion

    private NewParentPortalManager parentManager;

    /// <summary>
    /// Every later call here goes through parentManager, so Start must run before any reply, claim
    /// or press arrives.
    /// </summary>
    void Start(){
        parentManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<NewParentPortalManager>();
    }

    public void http_ProfileLogin() {
        string targetUrl = GameSetting.DOMAIN_NAME + "auth/students/sign-in";

        Dictionary<string, string> parameters = new Dictionary<string, string>();

            // A null username falls back to gameCode as the sign-in name; an empty username is not
            // null and is sent as it is.
            if (username != null)
            {
                parameters.Add("username", username);
            }
            else
            {
                parameters.Add("username", gameCode);
            }

            parameters.Add("password", password);
               parameters.Add("app_version", "v4.1.14");

            Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

        WWWProcessorManager.CallAPI(targetUrl, parameters, headers, OnCompleteCallback_ProfileLogin);
    }


    /// <summary>
    /// Only the first game_profile entry is read. An avatar name other than avatar1 to avatar5
    /// leaves the current sprite unchanged. A failed reply changes no fields but still counts
    /// toward finisher below.
    /// </summary>
    private void OnCompleteCallback_ProfileLogin(WWWProcessor.ResponseStatusType statusType, string jsonString) {
        if(statusType == WWWProcessor.ResponseStatusType.SUCCESS) {
            JsonResponse_StudentLogin jsonResponse = new JsonResponse_StudentLogin();
            jsonResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_StudentLogin>(jsonString);

            if (jsonResponse.data.game_profile[0].avatar.name == "avatar5")
            {
                sprAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar5@sprite");
            }
            else if (jsonResponse.data.game_profile[0].avatar.name == "avatar4")
            {
                sprAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar4@sprite");

            }
            else if (jsonResponse.data.game_profile[0].avatar.name == "avatar3")
            {
                sprAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar3@sprite");

            }
            else if (jsonResponse.data.game_profile[0].avatar.name == "avatar2")
            {
                sprAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar2@sprite");

            }
            else if (jsonResponse.data.game_profile[0].avatar.name == "avatar1")
            {
                sprAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar1@sprite");

            }

            this.id = jsonResponse.data.game_profile[0].id;
            this.userid = jsonResponse.data.game_profile[0].user_id;
            this.grade = jsonResponse.data.game_profile[0].grade;
            this.avatarName = jsonResponse.data.game_profile[0].avatar.name;
            this.origin = jsonResponse.data.game_profile[0].user_role;

        }

        // finisher and caller are shared by every card's request. For example, with caller 3 the
        // replies raise finisher to 1, 2, then 3. At 3 the counters reset to 1 and 0 and loading
        // ends.
        parentManager.finisher++;
        if (parentManager.finisher == parentManager.caller)
        {
            parentManager.caller = 1;
            parentManager.finisher = 0;
            parentManager.panelHTTPLoading.SetActive(false);

            // Resets the opacity of every card in the grid to 1 once all pending requests have
            // answered.
            for (int i = 0; i < parentManager.gridListOfStudent.transform.childCount; i++)
            {
                parentManager.gridListOfStudent.transform.GetChild(i).GetComponent<UI2DSprite>().alpha = 1;
            }
        }
    }

    public void updateUI() {
        // A missing avatar or the value "999" becomes "6". That value is also what clickedClaim
        // sends.
        if (avatarId == "999" || avatarId == null || avatarId == string.Empty) {
            avatarId = "6";
        }
        lblUserName.text = username;
        lblPassword.text = password;
        lblGameCode.text = gameCode;

        lblClaimedBy.text = claimedBy;

        // Points drag scrolling on this card at the shared scroll view that OnPress checks.
        GetComponent<UIDragScrollView>().scrollView = scrollViewTarget;
    }

    /// <summary>
    /// Game-code mode shows the code and the claim button and hides the username, password and
    /// claimed-by elements.
    /// </summary>
    public void setIsOldGameCode()
    {
        objUserName.SetActive(false);
        objPassword.SetActive(false);
        objBtnClaim.SetActive(true);
        objGameCode.SetActive(true);
        objBtnClaimedBy.SetActive(false);
    }

    /// <summary>
    /// Same as game-code mode, but the claimed-by element replaces the claim button.
    /// </summary>
    public void setTypeIsClaimedBy()
    {
        objUserName.SetActive(false);
        objPassword.SetActive(false);
        objBtnClaim.SetActive(false);
        objGameCode.SetActive(true);
        objBtnClaimedBy.SetActive(true);

    }

    /// <summary>
    /// Shows only username and password. This is the one mode in which OnPress selects the profile.
    /// </summary>
    public void setTypeIsUpdatedUserNamePassword()
    {
        objUserName.SetActive(true);
        objPassword.SetActive(true);
        objBtnClaim.SetActive(false);
        objGameCode.SetActive(false);
        objBtnClaimedBy.SetActive(false);
    }

    public void clickedClaim()
    {
        print("Sending Old gameCode : " + gameCode);
        parentManager.ClaimSelectedProfile(gameCode, avatarId);
    }

    /// <summary>
    /// Acts only on release, not while the list is being dragged, and only when the username
    /// element is active. It passes the label texts that updateUI filled.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed==false)
        {            
            Debug.Log("Released " + gameObject.name);

            print("scrollViewTarget.isDragging : "+ scrollViewTarget.isDragging);
            if(!scrollViewTarget.isDragging && objUserName.gameObject.activeSelf)
            {
                parentManager.selectingProfile(id, userid, lblUserName.text, lblPassword.text,grade,avatarName,origin,sprAvatar.sprite2D);
            }
        }
    }
}
