/*
 * Looks up a typed game ID across every PlanetListing's listPlanetData by planetID, then shows the
 * match's scene name and sprite, or an error message. A search runs when Enter is pressed, when
 * AutoCheckGame sees three or more characters, or when CheckGame is called directly.
 * QuickValueChange steps the ID up or down.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlanetListItemCheck : MonoBehaviour {

    public List<PlanetListing> listPlanetListing = new List<PlanetListing>();

    public InputField inputFieldGameID;
    public Text textGameResult;
    public GameObject objectSceneExistence;

    public Image imageSpriteExistence;
    public Sprite spriteUndefinedGameSprite;

    private void Update() {
        if(Input.GetKeyDown(KeyCode.Return)) {
            CheckGame();
        }
    }

    public void AutoCheckGame() {
        // Length counts characters rather than digits, so any three-character entry triggers a
        // search.
        if (inputFieldGameID.text.Length >= 3) {
            CheckGame();
        }
    }

    public void QuickValueChange(int modifier) {
        int temp = -1;
        // TryParse writes 0 when the text is empty or not a number, which replaces the -1. Empty
        // text with modifier 1 becomes "1". A result below zero, such as "0" with -1, leaves the
        // field unchanged.
        int.TryParse(inputFieldGameID.text, out temp);
        if (temp >= 0) {
            temp += modifier;
            if (temp >= 0) {
                inputFieldGameID.text = temp.ToString();
            }
        }
    }

    public void CheckGame() {
        int temp = -1;

        // Empty or non-numeric text parses as 0 and searches for ID 0, so only a negative number
        // reaches the invalid branch.
        int.TryParse(inputFieldGameID.text, out temp);

        if (temp >= 0) {

            // The return inside the loop means the first matching ID wins and any later duplicates
            // are never shown.
            foreach (PlanetListing planetList in listPlanetListing) {
                foreach (PlanetData planet in planetList.listPlanetData) {
                    if (planet.planetID == temp) {

                        Debug.Log("ID: " + temp.ToString() + " | Scene Name: " + planet.planetSceneName + " | Sprite Name:" + planet.planetSpriteFileName);

                        Scene currentScene = SceneManager.GetSceneByName(planet.planetSceneName);

                        objectSceneExistence.SetActive(true);

                        // Resources.Load returns null when no sprite exists at that path under a
                        // Resources folder. That case selects the fallback sprite and shows the
                        // name in red.
                        Sprite spriteTemp = Resources.Load<Sprite>("Sprites_Planet/" + planet.planetSpriteFileName);


                        // The colour is reset to white because Start and a failed search set it to
                        // clear.
                        imageSpriteExistence.color = Color.white;
                        if (spriteTemp != null) {
                            imageSpriteExistence.sprite = spriteTemp;
                        }
                        else {
                            imageSpriteExistence.sprite = spriteUndefinedGameSprite;
                        }


                        textGameResult.text = "Game ID: <color=white>" + temp.ToString() + "</color>" + "\nScene Name: ";
                        textGameResult.text += "<color=lime>" + planet.planetSceneName + "</color>";
                        textGameResult.text += "\nSprite Name: ";
                        if (spriteTemp != null) {
                            textGameResult.text += "<color=lime>" + planet.planetSpriteFileName + "</color>";
                        }
                        else {
                            textGameResult.text += "<color=red>" + planet.planetSpriteFileName + "</color>";
                        }
                        return;

                    }
                }
            }

            // Reached only after every list has been scanned without a match.
            textGameResult.text = "Oh no! <color=red>The game ID you have input does not link to a game in the lists.</color>";

            objectSceneExistence.SetActive(false);

            imageSpriteExistence.sprite = null;
            imageSpriteExistence.color = Color.clear;

            Debug.Log("Game ID " + temp.ToString() + " does not exist.");

        }
        else {
            textGameResult.text = "Oh no! <color=red>The game ID you have input is not valid.</color>";
            Debug.LogWarning("WARNING: Invalid ID number in input field. It must be a non-negative whole number.");
        }

    }

    // Use this for initialization
    void Start() {
        // Start shows the instructions and hides the result panel and image until the first
        // search.
        textGameResult.text = "Input a three-digit number below to search the game of that ID. The search will begin if one of the following is met:" +
                                "\n" + 
                                "<color=white> - The third digit is typed in the value." +
                                "\n - Return/Enter key was pressed." +
                                "\n - The button below the input field was clicked/tapped.</color>";
        objectSceneExistence.SetActive(false);

        imageSpriteExistence.sprite = null;
        imageSpriteExistence.color = Color.clear;
    }
}
