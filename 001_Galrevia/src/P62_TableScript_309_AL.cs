/*
 * Runs one restaurant table, which holds seated characters and the food items served to them.
 * RegisterInitialFoodPosition starts a coroutine that fills parallel food and character lists and
 * stores each food's resting spot. This takes about 0.2 seconds, and the other methods index those
 * lists, so they need it to finish first. A SetUpTableDetail overload then shows the first
 * totalFoodActivated characters and food sprites. PlayFoodInAnimation tweens the food onto the
 * table, and PlayResultAnimation plays the characters' reactions. OffAllCharactersAndFoods hides
 * everything and puts the food back at its starting point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P62_TableScript_309_AL : MonoBehaviour {

    public GameObject tableMainParent;
    public bool isNormalTable;
    public bool isRatioTable;
    public GameObject tableAndChairParent;
    public GameObject foodsParent;
    public GameObject foodIconSpriteObject;
    public GameObject ratioScreenSpriteObject;
    public UI2DSprite ratioFoodIconSpriteClass;
    public UILabel ratioValueLabelClass;
    /// <summary>
    /// How many seats and food items are in use. It must not exceed the number of registered
    /// characters or foods.
    /// </summary>
    public int totalFoodActivated;

    public Sprite cupcakeSprite;
    public Sprite saladSprite;
    public Sprite hamSprite;
    public Sprite sandwishSprite;

    public List<GameObject> foodObjectList = new List<GameObject> ();
    public List<GameObject> characterObjectList = new List<GameObject> ();
    public GameObject initialFoodPoint;

    Vector3 initialFoodPosition;
    /// <summary>
    /// Holds the resting position of each registered food, so at most ten foods fit.
    /// </summary>
    Vector3[]  servedFoodPosition = new Vector3[10];

    /// <summary>
    /// Kept at the same indices as characterObjectList, so entry i is the script of character i.
    /// </summary>
    List<P62_CharacterScript_309_AL> characterScriptList = new List<P62_CharacterScript_309_AL>();

    // Use this for initialization
    void Start () {
        
	}

    public void RegisterInitialFoodPosition(){
        StartCoroutine (RunRegisterReferencesCoroutine());
    }

    /// <summary>
    /// The lists are appended to and never cleared here.
    /// </summary>
    IEnumerator RunRegisterReferencesCoroutine() {
        
        // REGISTER FOOD INITIAL, SERVED POSITION
        initialFoodPosition = initialFoodPoint.transform.localPosition;
        // GetComponentsInChildren also returns the parent's own transform, so the tag filter
        // decides which objects count as food.
        Transform[] foodFoundArray = foodsParent.GetComponentsInChildren<Transform>();

        foreach (Transform foodObject in foodFoundArray) {
            if (foodObject.tag == "Eight" ) {
                foodObjectList.Add (foodObject.gameObject);
            }
        }

        yield return new WaitForSeconds (0.1f);

        Transform[] characterFoundArray = tableAndChairParent.GetComponentsInChildren<Transform>();

        foreach (Transform characterObject in characterFoundArray) {
            if (characterObject.tag == "Player") {
                characterObjectList.Add (characterObject.gameObject);
                characterScriptList.Add (characterObject.GetComponent<P62_CharacterScript_309_AL> ());

                characterObject.GetComponent<P62_CharacterScript_309_AL> ().RegisterAnimator();
            } 
        }

        // Both counts are the lengths of the raw transform arrays, which include untagged objects,
        // so they can exceed the list sizes.
        Debug.Log ("register data for table: " + gameObject.name + ", total food: " + foodFoundArray.Length + ", total character: " + characterFoundArray.Length);

        yield return new WaitForSeconds (0.1f);
        // Reads each food's position as placed in the scene. The serve animation later tweens the
        // food back to it.
        for (int _indexFood=0; _indexFood < foodObjectList.Count; _indexFood++) {
            servedFoodPosition[_indexFood] = foodObjectList [_indexFood].transform.localPosition;
        }
    }

    public void SetUpTableDetail(int in_totalFoodActivated, int in_charID, int in_foodID){
        Debug.Log ("set up normal table detail");
        totalFoodActivated = in_totalFoodActivated;

        SetUpCharacterAndFoodSprite (in_charID, in_foodID);
    }

    /// <summary>
    /// Same as the normal overload, but also writes the ratio value into its label.
    /// </summary>
    public void SetUpTableDetail(int in_totalFoodActivated, int in_ratio, int in_charID, int in_foodID){
        Debug.Log ("set up ratio table detail");
        totalFoodActivated = in_totalFoodActivated;
        ratioValueLabelClass.text = (in_ratio).ToString();

        SetUpCharacterAndFoodSprite (in_charID, in_foodID);
    }

    void SetUpCharacterAndFoodSprite(int in_charID, int in_foodID){
        
        // SET CHARACTER FOR TABLE
        for (int _index = 0; _index < totalFoodActivated; _index++) {
            // A random 4–10 second value is passed to each character's idle state.
            float rndTime = Random.Range (4f, 10f);
            characterObjectList[_index].SetActive (true);
            characterScriptList [_index].SetIdleState (rndTime);
        }

        for (int _index = 0; _index < totalFoodActivated; _index++) {
            SetUpFoodIconSprite (in_foodID, foodObjectList [_index].GetComponent<UI2DSprite> ());
        }

        SetUpFoodIconSprite (in_foodID, foodIconSpriteObject.GetComponent<UI2DSprite> ());
        // The main food icon is enlarged to 1.2 after MakePixelPerfect has sized it.
        foodIconSpriteObject.transform.localScale = new Vector3 (1.2f, 1.2f, 1);

        if (isRatioTable) {
            SetUpFoodIconSprite (in_foodID, ratioFoodIconSpriteClass.GetComponent<UI2DSprite> ());
        }
    }

    /// <summary>
    /// IDs 0 to 3 choose cupcake, salad, ham or sandwich. Any other ID leaves the current sprite in
    /// place but still resizes the icon.
    /// </summary>
    void SetUpFoodIconSprite(int in_foodID, UI2DSprite in_foodIconObject){

        switch (in_foodID) {
        case 0:
            in_foodIconObject.sprite2D = cupcakeSprite;
            break;
        case 1:
            in_foodIconObject.sprite2D = saladSprite;
            break;
        case 2:
            in_foodIconObject.sprite2D = hamSprite;
            break;
        case 3:
            in_foodIconObject.sprite2D = sandwishSprite;
            break;
        }
        in_foodIconObject.MakePixelPerfect ();
    }

    public void OffAllCharactersAndFoods(){
        
        // The loop runs over the food count but also indexes the character lists, so there must be
        // at least as many characters as foods.
        for (int _index = 0; _index < foodObjectList.Count; _index++) {
            // Moving the food to the initial point gives the next serve animation its start
            // position.
            foodObjectList[_index].transform.localPosition = initialFoodPosition;
            foodObjectList[_index].SetActive (false);
            characterScriptList [_index].ResetAllState ();
            characterObjectList [_index].SetActive (false);
        }

    }

    public void PlayResultAnimation(bool in_isCorrect){
        StartCoroutine (StartResultAnimation (in_isCorrect));
    }

    public void PlayFoodInAnimation(){
        StartCoroutine (StartServeFoodAnimation());
    }

    IEnumerator StartServeFoodAnimation(){
        // Serves from the last active food back to the first, one every 0.2 seconds. With 3 foods,
        // indexes 2, 1 and 0 animate over about 0.6 seconds.
        for(int _index = totalFoodActivated-1; _index >= 0; _index--){
            foodObjectList [_index].SetActive (true);
            (TweenPosition.Begin(foodObjectList [_index], 0.2f, servedFoodPosition[ _index ])).method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds (0.2f);
        }
        yield return new WaitForSeconds (0.1f);
    }

    IEnumerator StartResultAnimation(bool in_isCorrect){
        
        //ANIMATE CHARACTERS
        if (in_isCorrect) {
            
            for (int _index = 0; _index < totalFoodActivated; _index++) {
                characterScriptList [_index].SetResultState (in_isCorrect);

                yield return new WaitForSeconds (0.1f);
            }

        } else {
            for (int _index = 0; _index < totalFoodActivated; _index++) {
                characterScriptList [_index].SetResultState (in_isCorrect);
            }

        }

        yield return new WaitForSeconds (0.1f);
    }


}
