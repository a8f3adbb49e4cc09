using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ReplaceSymbol
{
    public bool isLocalizeKey = false;
    public string symbolToReplace;
    public string text;
    private string localizeText;

    /// <summary>
    /// Stores the last localized value for this symbol so it can be read back after Localize.
    /// </summary>
    public void SetLocalizeText(string text)
    {
        localizeText = text;
    }

    public string GetLocalizeText()
    {
        return localizeText;
    }
}

/// <summary>
/// this is to replace the confused symbol with new text.
/// 
/// Example: the localized text "{0} half + {1} quarter = {2} inside the bag." has the symbols {0}, {1} and {2}.
/// For each symbol, when isLocalizeKey is false, the symbol is replaced with the text as it is;
/// when isLocalizeKey is true, the text is used as a localization key and the symbol is replaced
/// with its localized string.
/// </summary>
public class HowToPlayTextLocalize : MonoBehaviour 
{
    public UILabel localizeLabel;

    public string textToLocalize;

    public List<ReplaceSymbol> replaceCharacter;

    public bool isLocalizeOnStart = true;

	// Use this for initialization
	void Start () 
    {
        if (isLocalizeOnStart)
        {
            Localize();
        }
	}
	
	/// <summary>
	/// Replacements apply in list order, so text inserted by one entry can be matched by a later
	/// symbol.
	/// </summary>
	public void Localize()
    {
        string newString = GameSetting.GetLocalizedString(textToLocalize);
        if (replaceCharacter.Count > 0)
        {
            for (int i = 0; i < replaceCharacter.Count; i++)
            {
                if (replaceCharacter[i].isLocalizeKey)
                {
                    var localized = GameSetting.GetLocalizedString(replaceCharacter[i].text);
                    replaceCharacter[i].SetLocalizeText(localized);
                    // Every occurrence of the symbol is replaced, not just the first.
                    newString = newString.Replace(replaceCharacter[i].symbolToReplace,
                        localized);
                }
                else
                {
                    newString = newString.Replace(replaceCharacter[i].symbolToReplace,
                       replaceCharacter[i].text);
                }

            }
        }
        localizeLabel.text = newString;
    }
}
