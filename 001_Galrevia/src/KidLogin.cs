/*
 * Drives a login screen with four fixed profile slots. Each slot's visibility is stored in
 * PlayerPrefs as a "true" or "false" string. Start and login read those flags, show the matching
 * entries in sandygeorgetimmylist and restack the visible ones 200 units apart. A keypad built on
 * enterpassword fills a shared password string and two masked labels. login checks a typed
 * username and loginprofile checks a chosen profile, both against fixed pairs; a failed check
 * clears the labels and the password. Only login sets a flag to "true", and new players first page
 * through welcomepage before reaching the login panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class KidLogin : MonoBehaviour
{
    /// <summary>
    /// Indexed 0 to 3 to match the four profile flag keys, so it needs at least four entries.
    /// </summary>
    public List<GameObject> sandygeorgetimmylist = new List<GameObject>();

    public TweenScale twscale;

    public UILabel usernamelabel;
    public UILabel loginname;
    public UILabel logingrade;

    public UILabel playerloginpasswordlabel;
    public UILabel choosenprofilepasswordlabel;

    public GameObject previoisuserpanel;
    public GameObject loginpanel;
    public GameObject choosenprofilepanel;

    public GameObject successpanel;

    public GameObject welcomepanel;
    public List<GameObject> welcomepage = new List<GameObject>();


    public UISprite loginsprite;

    public TweenPosition twpos;

    /// <summary>
    /// Count of visible profiles placed so far, used to put each one 200 units lower.
    /// </summary>
    int i;
    /// <summary>
    /// Index of the visible welcome page; starts at 0, so welcomepage[0] should be the one shown
    /// first.
    /// </summary>
    int page;
    void Start()
    {
        if (PlayerPrefs.GetString("_testpupila72") == "true")
            sandygeorgetimmylist[0].SetActive(true);
        else
            sandygeorgetimmylist[0].SetActive(false);
        if (PlayerPrefs.GetString("_testpupilb98") == "true")
            sandygeorgetimmylist[1].SetActive(true);
        else
            sandygeorgetimmylist[1].SetActive(false);
        if (PlayerPrefs.GetString("_testpupilc41") == "true")
            sandygeorgetimmylist[2].SetActive(true);
        else
            sandygeorgetimmylist[2].SetActive(false);
        if (PlayerPrefs.GetString("_testpupild65") == "true")
            sandygeorgetimmylist[3].SetActive(true);
        else
            sandygeorgetimmylist[3].SetActive(false);

        i = 0;
        foreach (var item in sandygeorgetimmylist)
        {
            if (item.activeInHierarchy == true)
            {
                // The first visible profile sits at y 0, the second at -200 and the third at -400;
                // hidden ones leave no gap. This test uses activeInHierarchy while login uses
                // activeSelf, so an entry under an inactive parent is not placed here.
                item.transform.localPosition = new Vector3(item.transform.localPosition.x, i * -200, 0);
                i++;
            }

        }

        // Any saved profile opens the list of previous users; otherwise the welcome pages come
        // first.
        if (sandygeorgetimmylist[0].activeSelf || sandygeorgetimmylist[1].activeSelf || sandygeorgetimmylist[2].activeSelf || sandygeorgetimmylist[3].activeSelf)
        {
            previoisuserpanel.SetActive(true);
            welcomepanel.SetActive(false);
            loginpanel.SetActive(false);
        }
        else
        {
            welcomepanel.SetActive(true);
            loginpanel.SetActive(false);

        }
    }

    public void login()
    {
        // The username label and the collected keypad digits must both match one of four fixed
        // pairs.
        if (usernamelabel.text == "pupila72" && password == "2518")
        {
            PlayerPrefs.SetString("_testpupila72", "true");
            successpanel.SetActive(true);
        }
        else if (usernamelabel.text == "pupilb98" && password == "2154")
        {
            PlayerPrefs.SetString("_testpupilb98", "true");
            successpanel.SetActive(true);
        }
        else if (usernamelabel.text == "pupilc41" && password == "5194")
        {
            PlayerPrefs.SetString("_testpupilc41", "true");
            successpanel.SetActive(true);
        }
        else if (usernamelabel.text == "pupild65" && password == "9451")
        {
            PlayerPrefs.SetString("_testpupild65", "true");
            successpanel.SetActive(true);
        }
        else
        {
            // Clearing both masked labels together with the password keeps their lengths in step
            // with the digits held, which enterpassword relies on.
            playerloginpasswordlabel.text = string.Empty;
            choosenprofilepasswordlabel.text = string.Empty;
            password = string.Empty;
        }


        
        // Runs after success or failure, so a newly saved profile appears in the list at once.
        if (PlayerPrefs.GetString("_testpupila72") == "true")
            sandygeorgetimmylist[0].SetActive(true);
        else
            sandygeorgetimmylist[0].SetActive(false);
        if (PlayerPrefs.GetString("_testpupilb98") == "true")
            sandygeorgetimmylist[1].SetActive(true);
        else
            sandygeorgetimmylist[1].SetActive(false);
        if (PlayerPrefs.GetString("_testpupilc41") == "true")
            sandygeorgetimmylist[2].SetActive(true);
        else
            sandygeorgetimmylist[2].SetActive(false);
        if (PlayerPrefs.GetString("_testpupild65") == "true")
            sandygeorgetimmylist[3].SetActive(true);
        else
            sandygeorgetimmylist[3].SetActive(false);

        i = 0;
        foreach (var item in sandygeorgetimmylist)
        {
            if (item.activeSelf == true)
            {
                item.transform.localPosition = new Vector3(item.transform.localPosition.x, i * -200, 0);
                i++;
            }

        }


        twpos.PlayReverse();

    }

    public void addprofile()
    {
        previoisuserpanel.gameObject.SetActive(false);
        // The password string itself is not cleared here.
        playerloginpasswordlabel.text = string.Empty;
        choosenprofilepasswordlabel.text = string.Empty;
        loginpanel.SetActive(true);
    }

    /// <summary>
    /// Copies the tapped entry's sprite, name and grade onto the chosen-profile panel, whose name
    /// loginprofile later checks.
    /// </summary>
    public void chooseprofile(UISprite selfsprite, UILabel profilename, UILabel selfgrade)
    {
        choosenprofilepanel.SetActive(true);
        loginsprite.spriteName = selfsprite.spriteName;
        loginname.text = profilename.text;
        logingrade.text = selfgrade.text;
    }

    /// <summary>
    /// Takes a digit while either masked label has fewer than four characters. The key is
    /// identified by its object name: the first of 1 to 8 found appends that digit plus one, so "1"
    /// gives '2' and "8" gives '9', and a name with none of them appends '1'. Checks run in order,
    /// so a name holding both 1 and 5 counts as 1.
    /// </summary>
    public void enterpassword(UILabel label, UILabel label1, GameObject self)
    {
        if (label.text.Length < 4 || label1.text.Length < 4)
        {
            if (self.name.Contains("1"))
            {
                // String concatenation treats the initial null password as empty, so the first key
                // makes a one-character string.
                password += '2';
            }
            else if (self.name.Contains("2"))
            {
                password += '3';
            }
            else if (self.name.Contains("3"))
            {
                password += '4';
            }
            else if (self.name.Contains("4"))
            {
                password += '5';
            }
            else if (self.name.Contains("5"))
            {
                password += '6';
            }
            else if (self.name.Contains("6"))
            {
                password += '7';
            }
            else if (self.name.Contains("7"))
            {
                password += '8';
            }
            else if (self.name.Contains("8"))
            {
                password += '9';
            }
            else
            {
                password += '1';
            }
            label.text += '*';
            label1.text += '*';
        }
    }
    public void inputpassword()
    {
        twpos.PlayForward();
    }

    /// <summary>
    /// Checks the chosen profile's displayed name and the keypad digits against fixed pairs; unlike
    /// login it saves no flag.
    /// </summary>
    public void loginprofile()
    {
        if (loginname.text == "PupilA72" && password == "2518")
        {
            successpanel.SetActive(true);
        }
        else if (loginname.text == "PupilB98" && password == "2154")
        {
            successpanel.SetActive(true);
        }
        else if (loginname.text == "PupilC41" && password == "5194")
        {
            successpanel.SetActive(true);
        }
        else if (loginname.text == "PupilD65" && password == "9451")
        {
            successpanel.SetActive(true);
        }
        else
        {
            playerloginpasswordlabel.text = string.Empty;
            choosenprofilepasswordlabel.text = string.Empty;
            password = string.Empty;
        }
    }

    string password;
    public void chooseotherprofile()
    {
        choosenprofilepanel.SetActive(false);
        twpos.PlayReverse();
    }

    /// <summary>
    /// The first two-digit fragment found in the name decides which flag becomes "false"; the other
    /// entries keep their positions until the next restack.
    /// </summary>
    public void deleteprofile(UILabel name, GameObject obj)
    {
        if (name.text.Contains("72"))
        {
            PlayerPrefs.SetString("_testpupila72", "false");
            obj.SetActive(false);
        }
        else if (name.text.Contains("98"))
        {
            PlayerPrefs.SetString("_testpupilb98", "false");
            obj.SetActive(false);
        }
        else if (name.text.Contains("41"))
        {
            PlayerPrefs.SetString("_testpupilc41", "false");
            obj.SetActive(false);
        }
        else if (name.text.Contains("65"))
        {
            PlayerPrefs.SetString("_testpupild65", "false");
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Reloading reruns Start, which rebuilds the list from the flags.
    /// </summary>
    public void restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The tween plays on every press, even on the last page; page stays within 0 to Count-1.
    /// </summary>
    public void nextpage()
    {
        twscale.PlayForward();
        if (page + 1 < welcomepage.Count)
        {
            page++;
            welcomepage[page].SetActive(true);
            welcomepage[page - 1].SetActive(false);
        }
    }

    public void previouspage()
    {
        twscale.PlayForward();
        // Page 0 stops further moves back.
        if (page - 1 >= 0)
        {
            page--;
            welcomepage[page].SetActive(true);
            welcomepage[page + 1].SetActive(false);
        }
    }

    public void finishwelcome()
    {
        welcomepanel.SetActive(false);
        loginpanel.SetActive(true);
    }

    void Update()
    {

    }
}
