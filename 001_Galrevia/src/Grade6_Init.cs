/*
 * On start, forces the language code to "us" and stores a fixed X-game-code player preference.
 */
using UnityEngine;
using Galrevia;

public class Grade6_Init : MonoBehaviour
{
    void Start()
    {
        GameUtilZap.SetSelectedLanguageCode("us");
        Debug.Log("Force to us language");
        PlayerPrefs.SetString("X-game-code", "YOUR_X_GAME_CODE");
        Debug.Log("Force X-game-code");
    }
}
