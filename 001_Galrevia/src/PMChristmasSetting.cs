/*
 * Turns the Christmas theme on or off once at start from the PlayerPrefs int
 * dataIsSharedForChristmas. A value of 0, also the default when unsaved, hides the snow feedback
 * sprite and theme panel and calls SetSantanClauseOnOff(false). Any other value shows them, starts
 * the snow generator and calls SetSantanClauseOnOff(true).
 */
using UnityEngine;

public class PMChristmasSetting : MonoBehaviour 
{
    public GameObject feedbackSnowSpriteObject;
    public GameObject christmasThemePanel;

    public GameObject snowParent;

    public SantanClauseMovement santanClauseScriptObject;

    int dataIsSharedForChristmas;

    // Use this for initialization
    void Start () 
    {
        dataIsSharedForChristmas = PlayerPrefs.GetInt("dataIsSharedForChristmas", 0);
        Debug.Log("dataIsSharedForChristmas: " + dataIsSharedForChristmas);

        CheckAndSetupChristmasTheme();
    }

    // Update is called once per frame
    void Update () 
    {
	
    }

    void CheckAndSetupChristmasTheme()
    {
        if(dataIsSharedForChristmas == 0)
        {
            feedbackSnowSpriteObject.SetActive(false);
            santanClauseScriptObject.SetSantanClauseOnOff(false);
            christmasThemePanel.SetActive(false);
        }
        else
        {
            feedbackSnowSpriteObject.SetActive(true);
            christmasThemePanel.SetActive(true);
            // Only this branch reads SnowGenerator, so snowParent needs that component only when
            // the theme is on.
            snowParent.GetComponent<SnowGenerator>().SetupSnowGenerator(true);
            santanClauseScriptObject.SetSantanClauseOnOff(true);
        }
    }
}
