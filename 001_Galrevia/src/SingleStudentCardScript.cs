/*
 * A card showing one student's username, password, game code, claimant and avatar. Its layout is
 * switched by toggling child objects from one of three set methods. Callers fill the public string
 * fields, then call updateUI and one of those set methods. The claim button sends the card's game
 * code and avatar to the NewParentPortalManager found on the object tagged "GameController".
 */
using UnityEngine;

public class SingleStudentCardScript : MonoBehaviour
{
    //string data storage
    public string username;
    public string password;
    public string avatarId;
    public UIScrollView scrollViewTarget;
    public string gameCode;
    public string claimedBy;

    //Objects
    public GameObject objUserName;
    public GameObject objPassword;
    public GameObject objGameCode;
    public GameObject objBtnClaim;
    public GameObject objBtnClaimedBy;

    //Labels
    [SerializeField]
    private UILabel lblUserName;

    [SerializeField]
    private UILabel lblPassword;

    [SerializeField]
    private UILabel lblGameCode;

    [SerializeField]
    private UISprite sprAvatar;

    [SerializeField]
    private UILabel lblClaimedBy;

    private NewParentPortalManager parentManager;

    // Use this for initialization
    void Start()
    {
        parentManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<NewParentPortalManager>();
    }

    public void updateUI()
    {
        //assign default avatar if none is set
        if(avatarId == "999" || avatarId == null || avatarId == string.Empty)
        {
            avatarId = "6";
        }

        //update content
        lblUserName.text = username;
        lblPassword.text = password;
        lblGameCode.text = gameCode;
        lblClaimedBy.text = claimedBy;
        // For example, avatarId "3" yields the sprite name "imgAvatar3@sprite".
        sprAvatar.spriteName = "imgAvatar" + avatarId + "@sprite";

        //setup UIdragScrollView so that scrollView target is set to UITable's scroll view
        this.GetComponent<UIDragScrollView>().scrollView = scrollViewTarget;
    }

    /// <summary>
    /// Old-code layout: hides the credentials and shows the game code with the claim button.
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
    /// Same as the old-code layout, but the claimed-by button replaces the claim button.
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
    /// Shows only the username and password, hiding the game code and both buttons.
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
        // The manager is looked up again here rather than relying on the reference cached in
        // Start.
        parentManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<NewParentPortalManager>();

        print("Sending Old gameCode : " + gameCode);
        parentManager.ClaimSelectedProfile(gameCode, avatarId);
    }

    void OnPress(bool isPressed)
    {
        
    }
}
