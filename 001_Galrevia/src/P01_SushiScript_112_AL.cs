using UnityEngine;

/// <summary>
/// A catchable sushi piece. Its shape type decides which bowl receives the served copy.
/// </summary>
public class P01_SushiScript_112_AL : MonoBehaviour
{
    public enum ShapeType { SQUARE, TRIANGLE, RECTANGLE, CIRCLE, QUADRILATERAL, PENTAGON, HEXAGON }     //A variabel enum for making this game has many sushi objects but using only one script.

    public bool is112AL;                       //check if the script is used in game 112 AL or not.
    public ShapeType currentShapeType;   //For defining the sushi shape type, so it can be compared with all shape type exist.
    public int spriteID;                 //for identifying the sprite ID.

    private bool isRotating;                    //This bool check if the object is rotating or not should be activated.
    public GameObject ownInitialPosition;   //This is the initial position of the object.
    public GameObject generatedPoint;       //This will be use to randomize the generated position of the food.

    public P01_GameManager_112_AL gameManager112AL; //for accessing the gameManager112AL.

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    void FixedUpdate()
    {
        // Runs in FixedUpdate, so the turn is 0.10 degrees per physics step, not per frame.
        if (this.gameObject.activeSelf == true && isRotating == true)
        {
            this.gameObject.transform.Rotate(0f, 0f, 0.10f);
        }
    }

    void OnTriggerEnter2D(Collider2D in_collider)       //if this object hit the bowl/basket.
    {

        // Reacts only to objects tagged "Player", and only when is112AL is set. gameManager112AL
        // must be assigned for this branch.
        if (in_collider.gameObject.tag == "Player" && is112AL == true)
        {
            Debug.Log("hit the bowl game id 112 AL");

            gameManager112AL.GenerateSushiInBowl(currentShapeType);    //Generate the Sushi to the specific sushi bowl.
            // Runs after the bowl copy is generated. It sends this piece back to its start and
            // hides it, so it can't trigger again until it is shown.
            DeactivateSushi();                                         //Deactivate this sushi.
        }

    }

    public void ActivateSushi()
    {
        // Does nothing on an inactive object, so activate the object before calling this.
        if (this.gameObject.activeSelf == true)
        {
            OnOffCollider(true);

            isRotating = true;
        }
    }

    public void DeactivateSushi()       //Reset the position to the initial position, then deactivate the sushi.
    {
        ResetToInitialPosition();

        this.gameObject.SetActive(false);
    }

    //--------------------------------------------------------------------------------

    #region ToInitialPosition
    public void ResetToInitialPosition()        //Reset the shoot object to it's beginning point.
    {
        this.gameObject.transform.position = ownInitialPosition.transform.position;     //Assign the shoot object's own initialposition into it's own current position.
    }
    #endregion

    #region GenerateToGameScreen

    //for making the sushi appear on specified position.

    public void GenerateToGameScreen()        //This is for generate the sushi to specified place "somewhere around the generated point".
    {
        // Spreads 350 to each side on x, and from 30 below to 100 above on y. For example, a point
        // at (0, 0) gives x from -350 to 350 and y from -30 to 100, in local coordinates.
        float minX = generatedPoint.transform.localPosition.x - 350f;        //Minimal value of x.
        float maxX = generatedPoint.transform.localPosition.x + 350f;        //Maximum value of x.

        float minY = generatedPoint.transform.localPosition.y - 30f;        //Minimal value of y.
        float maxY = generatedPoint.transform.localPosition.y + 100f;        //Maximum value of y.

        float xPosition = Random.Range(minX, maxX);     //Randomize for x value.
        float yPosition = Random.Range(minY, maxY);     //Randomize for y value.

        this.gameObject.transform.localPosition = new Vector3(xPosition, yPosition, 0f);     //Assign the randomized position.
    }
    #endregion

    #region ActionMenu
    public void OnOffCollider(bool in_isActivating)     //This action is for making the collider decided to activate or not.
    {
        if (in_isActivating == true)     //If isActivating true, then the collider will be "turned on".
        {
            // Needs a BoxCollider2D on this object.
            this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
        else                            //If isActivating false, then the collider will be "turned off".
        {
            this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    #endregion
}
