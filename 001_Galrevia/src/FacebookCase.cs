/*
 * Logs in through the Facebook Unity SDK and shows the account's email on a label.
 * loginWithFacebook starts FB.Init, whose completion callback asks for the "email" read
 * permission. The login callback queries the Graph API for name and email fields, and the graph
 * callback logs them and writes the email into lblEmail. While the SDK hides the game, OnHideUnity
 * sets the time scale to 0, and it sets it back to 1 when the game is shown again.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookCase : MonoBehaviour
{
    public UILabel lblEmail;


    // Start is called before the first frame update
    void Start()
    {

    }



    public void loginWithFacebook()
    {
        ConnectToFacebook();
        FB.Init(OnInitComplete, OnHideUnity);
    }

    void ConnectToFacebook()
    {
    }

    void OnInitComplete()
    {
        //Do facebook Auth
        List<string> permission = new List<string>();
        permission.Add("email");
        FB.LogInWithReadPermissions(permission, loginComplete);
    }

    void loginComplete(ILoginResult result)
    {
        // The empty dictionary means no extra form parameters; the wanted fields travel in the
        // query string.
        FB.API("/me?fields=first_name,last_name,email", HttpMethod.GET, graphCallback, new Dictionary<string, string>());
    }

    /* Get user profile data - Email */
    void graphCallback(IGraphResult result)
    {
        Debug.Log(result.RawResult);

        Dictionary<string, object> response;
        // Each indexer below throws KeyNotFoundException when that field is absent, which also
        // stops the label update at the end.
        response = (Dictionary<string, object>)result.ResultDictionary;
        Debug.Log("Profile: first name: " + response["first_name"]);
        Debug.Log("Profile: last name: " + response["last_name"]);
        Debug.Log("Profile: id: " + response["id"]);
        Debug.Log("Profile: email: " + response["email"]);

        //Save the credentials
        lblEmail.text = response["email"].ToString();
    }

    void OnHideUnity(bool isGameShown)
    {
        // A time scale of 0 freezes time-scaled movement and timers while the game is hidden
        // behind an SDK dialog.
        if (!isGameShown)
        {
            //pause game
            Time.timeScale = 0;
        }
        else
        {
            //resume game
            Time.timeScale = 1;
        }
    }






    //Login with google
    public void loginWithGoogle()
    {
    }




    void OnPlayerConnected()
    {
    }

    void OnPlayerDisconnected()
    {
        // Shows fixed status text in place of the email.
        lblEmail.text = "Player Disconnected";
    }





}
