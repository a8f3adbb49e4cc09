/*
 * Fills this label with the localized name of the sub-system chosen on the parent's
 * ScrollButtonUI2, in upper case for headers and title case otherwise.
 */
using UnityEngine;

public class TextProcessorT2 : MonoBehaviour
{
    public bool itIsHeader;
    public GameObject uImanager;
    UserMapAPI_SM2 um;

    ScrollButtonUI2 sb;
    // Start is called before the first frame update
    void Start()
    {
        uImanager = GameObject.FindGameObjectWithTag(Tagger.uImanager);
        um = uImanager.GetComponent<UserMapAPI_SM2>();

        // Needs a ScrollButtonUI2 on the direct parent; its systemID and subSystemID choose which
        // name is fetched.
        sb = transform.parent.gameObject.GetComponent<ScrollButtonUI2>();
        string txt = string.Empty;
       
        if (itIsHeader) {
            txt = GameSetting.GetLocalizedString(um.SubSystemName(sb.systemID, sb.subSystemID));
            gameObject.GetComponent<UILabel>().text = txt.ToUpper();
        }
        else {
            txt = GameSetting.GetLocalizedString(um.SubSystemName(sb.systemID, sb.subSystemID));
            // Lowercasing before ToTitleCase turns "sOLAR RING" into "Solar Ring".
            gameObject.GetComponent<UILabel>().text = ToTitleCase(txt);
        }


    }
    public string ToTitleCase(string str) {
        return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(str.ToLower());
    }

}
