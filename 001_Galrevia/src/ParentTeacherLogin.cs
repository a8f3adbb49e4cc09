/*
 * Runs a login flow for parents and teachers against fixed credentials: a paged welcome, an email
 * step that picks the role, a class list for teachers, a profile list and a four-digit keypad
 * code. The role is stored in PlayerPrefs under "_testTorP", so on later runs Start can skip
 * straight to the class or profile panel. The teacher field decides where specialback returns. The
 * password field collects keypad digits until loginprofile checks it against the chosen profile
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ParentTeacherLogin : MonoBehaviour
{
    public TweenScale twscale;
    public TweenPosition twpos;
    public List<GameObject> welcomepage = new List<GameObject>();
    public GameObject previousclasspanel;
    public GameObject successpanel;
    public GameObject previoususerpanel;
    public GameObject classloginpanel;
    public GameObject emailloginpanel;
    public GameObject choosenprofilepanel;
    public GameObject welcomepanel;
    public UISprite loginsprite;
    public UILabel loginname;
    public UILabel logingrade;
    public UILabel emaillabel;
    public UILabel emailpasswordlabel;
    public UILabel choosenprofilepasswordlabel;
    /// <summary>
    /// Set by Start and emaillogin. It stays false when the stored role is parent or unset, which
    /// sends specialback to the parent target.
    /// </summary>
    bool teacher;
    /// <summary>
    /// Index of the visible entry in welcomepage, starting at 0 and kept within the list's bounds
    /// by nextpage and previouspage.
    /// </summary>
    int page;

    void Start()
    {
        // With no stored role, Start changes nothing and the panels stay as set up in the scene.
        if (PlayerPrefs.GetString("_testTorP") == "T")
        {
            emailloginpanel.SetActive(false);
            previousclasspanel.SetActive(true);
            welcomepanel.SetActive(false);
            teacher = true;
        }
        else if (PlayerPrefs.GetString("_testTorP") == "P")
        {
            emailloginpanel.SetActive(false);
            previoususerpanel.SetActive(true);
            welcomepanel.SetActive(false);
        }
    }

    public void selectedclass()
    {
        previousclasspanel.SetActive(false);
        previoususerpanel.SetActive(true);
    }

    /// <summary>
    /// Copies the tapped profile's sprite, name and grade into the confirmation panel. loginprofile
    /// later compares the copied name, so this must run first.
    /// </summary>
    public void selectprofile(UISprite selfsprite, UILabel profilename, UILabel selfgrade)
    {
        choosenprofilepanel.SetActive(true);
        loginsprite.spriteName = selfsprite.spriteName;
        loginname.text = profilename.text;
        logingrade.text = selfgrade.text;
        twpos.PlayForward();
    }

    /// <summary>
    /// Succeeds only when the copied profile name and the collected keypad code form one of four
    /// fixed pairs. On failure both the shown asterisks and the collected code are cleared, so
    /// entry restarts from empty; on success they are kept.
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
            choosenprofilepasswordlabel.text = string.Empty;
            password = string.Empty;
        }
    }

    /// <summary>
    /// Two fixed addresses are accepted, one per role, and each stores its role for later Start
    /// calls. Any other text clears both input labels.
    /// </summary>
    public void emaillogin(UILabel email)
    {
        if(email.text == "parent@mail.example")
        {
            previoususerpanel.SetActive(true);
            emailloginpanel.SetActive(false);
            teacher = false;
            PlayerPrefs.SetString("_testTorP", "P");
        }
        else if(email.text == "teacher@mail.example")
        {
            previousclasspanel.SetActive(true);
            emailloginpanel.SetActive(false);
            teacher = true;
            PlayerPrefs.SetString("_testTorP", "T");
        }
        else
        {
            emaillabel.text = string.Empty;
            emailpasswordlabel.text = string.Empty;
        }
    }

    string password;
    /// <summary>
    /// Appends one digit per key press while the label shows fewer than four characters, which caps
    /// the code at four digits. The digit comes from the button's name, tested in order: "(1)"
    /// gives 2, a name containing 2 through 8 gives the next digit up, and anything else gives 1.
    /// Example: a button named "Key (3)" fails the first two tests and appends 4.
    /// </summary>
    public void enterpassword(UILabel label, GameObject self)
    {
        if(label.text.Length < 4)
        {
            if (self.name.Contains("(1)"))
            {
                password += "2";
            }
            else if (self.name.Contains("2"))
            {
                password += "3";
            }
            else if (self.name.Contains("3"))
            {
                password += "4";
            }
            else if (self.name.Contains("4"))
            {
                password += "5";
            }
            else if (self.name.Contains("5"))
            {
                password += "6";
            }
            else if (self.name.Contains("6"))
            {
                password += "7";
            }
            else if (self.name.Contains("7"))
            {
                password += "8";
            }
            else if (self.name.Contains("8"))
            {
                password += "9";
            }
            else
            {
                password += "1";
            }

            label.text += "*";
        }
    }

    public void restart()
    {
        // Reloading the active scene resets these fields, but the stored role survives, so Start
        // skips the welcome and email panels afterward.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void backtoemaillogin(GameObject thisscene)
    {
        thisscene.SetActive(false);
        emailloginpanel.SetActive(true);
    }

    public void backbutton(GameObject thisscene, GameObject nextscene)
    {
        thisscene.SetActive(false);
        nextscene.SetActive(true);
    }

    public void specialback(GameObject thisscene, GameObject parenttarget, GameObject classtarget)
    {
        thisscene.SetActive(false);
        if(teacher)
        {
            classtarget.SetActive(true);
        }
        else
        {
            parenttarget.SetActive(true);
        }
    }

    public void chooseotherprofile()
    {
        choosenprofilepanel.SetActive(false);
        twpos.PlayReverse();
    }

    /// <summary>
    /// The scale tween plays even on the last page; the index only advances while a next page
    /// exists. Example: with three pages and page 2, 3 &lt; 3 fails and nothing else changes.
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
        // Mirror of nextpage: on page 0 only the tween plays.
        twscale.PlayForward();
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
        emailloginpanel.SetActive(true);
    }

    private void Update()
    {
        
    }
}
