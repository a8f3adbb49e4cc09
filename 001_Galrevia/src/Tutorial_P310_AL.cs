/*
 * Builds the tutorial sentence once in Start from localized phrases joined by single spaces, with
 * the two numbers placed between them.
 */
using UnityEngine;

public class Tutorial_P310_AL : MonoBehaviour
{
    //Core Variables
    public UILabel label;
    public int no1;
    public int no2;
    
    // Start is called before the first frame update
    void Start()
    {
        // Zero or negative values fall back to defaults, so no1 of 0 and no2 of -2 display as 1
        // and 3.
        if (no1 <= 0)
            no1 = 1;
            
        if (no2 <= 0)
            no2 = 3;

        this.label.text = GameSetting.GetLocalizedString("Help us divide this") + " " + no1.ToString() + " " + GameSetting.GetLocalizedString("pizza with") + " " + no2.ToString() + " " + GameSetting.GetLocalizedString("of us?");
        Debug.Log("Pizza Slicer Tutorial Text Generated");
    }
}
