using UnityEngine;

/// <summary>
/// Language pop-up opened from the settings: it sits on the UI root until the player picks a
/// language or closes it (back closes it too).
/// </summary>
public class EvraRa_LanguagePopUp : MonoBehaviour
{
    private const string PREFAB_PATH = "Prefabs/LanguagePopUp";

    // Whether the player may close the pop-up without picking a language.
    public bool isClosable;

    /// <summary>
    /// Puts the pop-up (the prefab, or a bare one when the prefab is missing) under the UI root.
    /// </summary>
    public static EvraRa_LanguagePopUp InstantiateLanguagePopUp(UIRoot in_uiRoot, bool in_isClosable)
    {
        GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH);
        GameObject popUpObject = prefab != null ? NGUITools.AddChild(in_uiRoot.gameObject, prefab) : NGUITools.AddChild(in_uiRoot.gameObject);

        EvraRa_LanguagePopUp popUp = popUpObject.GetComponent<EvraRa_LanguagePopUp>();
        if (popUp == null)
        {
            popUp = popUpObject.AddComponent<EvraRa_LanguagePopUp>();
        }

        popUp.isClosable = in_isClosable;
        return popUp;
    }

    /// <summary>
    /// Switches the game to the language with the given code (e.g. "en-US") and closes.
    /// </summary>
    public void SelectLanguage(string in_languageCode)
    {
        I2.Loc.LocalizationManager.CurrentLanguageCode = in_languageCode;
        Destroy(gameObject);
    }

    public void ClosePopUp()
    {
        if (isClosable)
        {
            Destroy(gameObject);
        }
    }
}
