/*
 * Fills the profile panel. When online it reads the UserMapAPI_SM2 on this object, shows the data
 * and saves it locally through GameUtilZap and PlayerPrefs. When offline it shows the profile
 * saved for the current game code. Both paths then pick the avatar sprite by index and apply it to
 * the panel and to ObjectRecorder's PlayerAvatarUI2.
 */
using UnityEngine;

public class UserProfileUI : MonoBehaviour {

    public GameObject avatarObj, firstName, nickName1, nickName2, grade, totalStars;

    public string userType;
    public Transform uIManager;
    ObjectRecorder objr;
    UserMapAPI_SM2 um;

    UILabel uiLabelFirstName;

    public Sprite[] sprites;
    int spriteID;

    private void Awake()
    {   
        uiLabelFirstName = firstName.GetComponent<UILabel>();
        // The user map comes from this GameObject, not from the UI manager.
        um = gameObject.GetComponent<UserMapAPI_SM2>();
        uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager).transform;
        objr = uIManager.GetComponent<ObjectRecorder>();
    }
    // Use this for initialization
    void Start () {


        if(GameSetting.isOnline())
        {
            objr = uIManager.GetComponent<ObjectRecorder>();

            uiLabelFirstName.text = um.FirstName;
            // A non-numeric AvatarID throws here and stops Start before the remaining labels are
            // set.
            spriteID = int.Parse(um.AvatarID);

            nickName1.GetComponent<UILabel>().text = um.NickName1 + " " + um.NickName2;

            string g = string.Empty;

            // "preschool", "k", empty, a single space or null all display as "K"; any other grade,
            // such as "3", shows as is.
            if (um.Grade == "preschool" || um.Grade == string.Empty || um.Grade == " " || um.Grade == null || um.Grade == "k")
            {
                g = "K";
                grade.GetComponent<UILabel>().text = "K";
            }
            else
            {
                grade.GetComponent<UILabel>().text = um.Grade;
                g = um.Grade;
            }

            totalStars.GetComponent<UILabel>().text = um.TotalStars;
            userType = um.UserType.ToString();

            // This call passes the raw um.Grade, so the local profile may hold "preschool" while
            // PlayerPrefs "Grade" holds "K".
            GameUtilZap.updatePlayerProfile(PlayerPrefs.GetString("X-game-code"), um.FirstName, null, um.Grade, um.TotalStars, um.NickName1, um.NickName2, um.AvatarID);

            PlayerPrefs.SetString("AvatarID", um.AvatarID.ToString());
            PlayerPrefs.SetString("FullName", um.FirstName);
            PlayerPrefs.SetString("NickNameFull", um.NickName1 + " " + um.NickName2);
            PlayerPrefs.SetString("Grade", g);
            PlayerPrefs.SetString("Star", um.TotalStars);

            GameSetting.SetUserType(PlayerPrefs.GetString("X-game-code"), um.UserType.ToString());
            PlayerPrefs.SetString("UserTypeX", um.UserType.ToString());
            // Save writes the PlayerPrefs values above to disk immediately.
            PlayerPrefs.Save();

        }
        else
        {
            print("Getting Stuff from local!!!!!!!!!");
           

            JsonPlayerData data = new JsonPlayerData();
            data = GameUtilZap.getPlayerProfile(PlayerPrefs.GetString("X-game-code"));
            
            uiLabelFirstName.text = data.first_name;
            spriteID = int.Parse(data.avatar_id);

            nickName1.GetComponent<UILabel>().text = data.nick_name1 + " " + data.nick_name2;
            // The offline grade is shown without the "K" normalization.
            grade.GetComponent<UILabel>().text = data.grade;
            totalStars.GetComponent<UILabel>().text = data.total_star;

            userType = GameSetting.GetUserType(PlayerPrefs.GetString("X-game-code"));

        }

        // Only the upper bound is checked: with 6 sprites, ID 9 becomes 0, but a negative ID still
        // throws at the array access.
        if(spriteID >= sprites.Length)
        {
            spriteID = 0;
        }

        avatarObj.GetComponent<UI2DSprite>().sprite2D = sprites[spriteID];
        objr.PlayerAvatarUI2.GetComponent<UI2DSprite>().sprite2D = sprites[spriteID];
        // nickName2 is hidden because both nicknames are already joined in nickName1's label.
        nickName2.SetActive(false);
    }
}
