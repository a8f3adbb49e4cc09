using UnityEngine;

/// <summary>
/// Sign-up button; its parent is hidden for non-students and for free-tier students already at
/// gradeLevel.
/// </summary>
public class ShowSignUp : MonoBehaviour
{
    public bool isFree;
    public bool signedUpUser;
    public string gradeLevel;
    public GameObject signUpPanel;
    public GameObject mainUIRoot;

    public GameObject planets;

    public GameObject uImanager;
    public UserMapAPI_SM2 sm;

    //This will be comit when signup button is clicked
    public GameObject comit;

    public GameObject spaceShip;

    TweenScale ts1;
    TweenPosition tp;

    string _grade;

    ObjectRecorder objr;

    UI2SFX sfx;

    //SignUp Pop up or not
    public bool isWIP = true;

    // 1 = teacher , 2 = student , 0 = parents
    int userType = 2;

    // Start is called before the first frame update
    void Start()
    {
        uImanager = GameObject.FindGameObjectWithTag(Tagger.uImanager);
        objr = uImanager.GetComponent<ObjectRecorder>();
        //SignUp SFX
        sfx = uImanager.GetComponent<UI2SFX>();
        sm = uImanager.GetComponent<UserMapAPI_SM2>();


        //Hide this button if user is in this grade
        if(GameSetting.isOnline()) {
            _grade = sm.Grade;
        }
        else {
            _grade = PlayerPrefs.GetString("Grade");
        }

        //Only search for k,1,2,3,4,5,6,+
        if(_grade == "6+") {
            _grade = "6";
        }

        // An empty, blank or null grade is treated as K.
        if(_grade == string.Empty || _grade == " " || _grade == null) {
            _grade = "K";
        }

        //if #MainUI = Free tier
        //IF we are at K then its K
        //if signup = true remove this button
        //Get the user type, if teacher so deactive this button anyway
        if (GameSetting.isOnline()) {
            // Offline, the user type saved during the last online session is used instead.
            PlayerPrefs.SetString("UserTypeX", sm.UserType.ToString());
        }

        // If UserTypeX was never saved, the default user type is kept.
        userType = int.TryParse(PlayerPrefs.GetString("UserTypeX"), out int savedType) ? savedType : userType;
        if (userType == 2) {
            if (_grade == gradeLevel && isFree) {
                transform.parent.gameObject.SetActive(false);
            }
        }
        else {
            transform.parent.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Resets the comit and spaceship tweens and opens the sign-up panel, hiding the main UI.
    /// </summary>
    void OnClick() {

        ts1 = comit.GetComponent<TweenScale>();
        ts1.ResetToBeginning();

        tp = comit.GetComponent<TweenPosition>();
        tp.ResetToBeginning();

        sfx.PlaySelectClip();

        tp = spaceShip.GetComponent<TweenPosition>();
        tp.ResetToBeginning();

        sfx.PlaySelectClip();


        if (signUpPanel == null) {
            signUpPanel = objr.SignUpPanel.gameObject;
        }

        if (!signUpPanel.activeSelf) {

                signUpPanel.SetActive(true);
                mainUIRoot.SetActive(false);

            // ActivePlanets records whether the ring was visible, so closing sign-up can restore
            // it.
            planets = objr.PlanetsRing.gameObject;
                if (planets.activeSelf) {
                    print("Planets Ring should be inactive!!!");
                    PlayerPrefs.SetString("ActivePlanets", "t");
                print("Planets Ring is active, so sign up close button need to reactivate it after pressing it.");
                    planets.SetActive(false);
                }
                else {
                    PlayerPrefs.SetString("ActivePlanets", "f");
                    print("Planets Ring is not active, sign up close button need to ignore it!");
                }
        }

        PlayerPrefs.Save();
    }




}
