using UnityEngine;

/// <summary>
/// A sushi piece shown in a bowl. Once activated it spins and bobs up and down. Both motions run
/// only while the object is active.
/// </summary>
public class P01_ServedSushiScript_112_AL : MonoBehaviour
{
    public GameObject ownInitialPosition;   //This is the initial position of the object.
    public GameObject generatedPoint;       //This will be use to randomize the generated position of the food (the center of the food bowl's UI).

    private bool isFloating;                                    //This bool check if the object is currently activating the floating system or not.
    private bool isUp;                                          //This bool check if the object is currently goes upward or downward (true: upward | false: downward).
    private bool isRotating;                                    //This bool check if the object is rotating or not should be activated.
    private float floatingDuration;                             //This private variable is for searching how long floating will be happen.
    private float currentDuration;                              //How long is the object already lasting on floating system.

	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        // Floating starts only after OnOffFloatingSystem(true) sets a duration and a direction.
        // Until then isFloating stays false and nothing moves.
        if(isFloating == true && this.gameObject.activeSelf == true)    //if this object is currently doing and activating the floating system, plus it is active, then the floating system will be executed.
        {
            currentDuration += Time.deltaTime;                          //Add the current duration of floating.

            // The direction flips in the same frame the time runs out. Any time past
            // floatingDuration is dropped, not carried into the next leg.
            if(currentDuration >= floatingDuration)                    //If the duration of floating is bigger than the initialized floating duration, then reset the floating system.
            {
                ResetFloatingDirection();
            }

            FloatingAround();  //Execute the floating system.
        }

        if(this.gameObject.activeSelf == true && isRotating == true)
        {
            // Turns 0.10 degrees around z on every frame.
            this.gameObject.transform.Rotate(0f, 0f, 0.10f);
        }
    }

    /// <summary>
    /// Does nothing on an inactive object. Activate the object first, for example with
    /// OnOffFloatingSystem(true), or the collider and the spin stay off.
    /// </summary>
    public void ActivateServedSushi()
    {
        if(this.gameObject.activeSelf == true)
        {
            OnOffCollider(true);

            isRotating = true;
        }
    }

    #region OnOfFloatingSystem
    public void OnOffFloatingSystem(bool in_isActivating)     //This bool is to check if the object is currently super "hovering" in the air.
    {
        if(in_isActivating == true)
        {
            this.gameObject.SetActive(true);                //Make the object active.
            isFloating = true;                              //Express that the floating is started.

            // The float overload includes the maximum, so each leg lasts 1.0 to 1.5 seconds. The
            // same duration is reused for every leg until the next activation.
            floatingDuration = Random.Range(1.0f, 1.5f);    //Search random duration for the floating.

            // The int overload excludes the maximum, so the result is only 0 or 1, an even chance
            // of starting upward or downward.
            int checkWhichDirection = Random.Range(0, 2);   //Random for 2 number range (0 - 1), to decide which one will be executing floatingUp / floatingDown.

            if(checkWhichDirection == 0)
            {
                isUp = true;
            }
            else
            {
                isUp = false;
            }

            // Restarts the leg timer so time left over from an earlier run can't cut the first leg
            // short.
            currentDuration = 0f;
        }
        else
        {
            // Once inactive, Update no longer runs, so the piece stays where it stopped floating.
            // The timer is not cleared here; the next activation zeroes it.
            this.gameObject.SetActive(false);           //Make the whole game object deactivated.
            isFloating = false;                         //Express that the floating is done.
        }
    }

    //--------------------------------------------------------------------------------

    private void FloatingAround()       //For making the object floating in the air.
    {
        Vector2 currentPosition = this.gameObject.transform.localPosition;     //Taking the current position of the object.

        if(isUp == true)       //if the object is floating in the upward, then up the position.
        {
            // Moves 0.01 local units per frame and forces z to 0.
            this.gameObject.transform.localPosition = new Vector3(currentPosition.x, currentPosition.y + (0.01f), 0f);
        }
        else                    //if the object is floating in the downward, then down the position.
        {
            this.gameObject.transform.localPosition = new Vector3(currentPosition.x, currentPosition.y - (0.01f), 0f);
        }
    }

    /// <summary>
    /// Runs each time a leg's time runs out. Switching direction every leg keeps the piece bobbing
    /// around the spot where it started.
    /// </summary>
    private void ResetFloatingDirection()           //Reset the floating so it can be floating reversely.
    {
        if(isUp == true)            //if the current direction is upward, then change into downward direction.
        {
            isUp = false;
        }
        else                        //And vice versa.
        {
            isUp = true;
        }

        currentDuration = 0f;       //Reset the current duration.
    }
    #endregion

    #region ToInitialPosition
    public void ResetToInitialPosition()        //Reset the shoot object to it's beginning point.
    {
        // Copies the world position, while GenerateToSushiBowl sets the local position.
        this.gameObject.transform.position = ownInitialPosition.transform.position;     //Assign the shoot object's own initialposition into it's own current position.
    }
    #endregion

    #region GenerateToSushiBowl
    public void GenerateToSushiBowl()       //This is for generate the sushi to specified place "somewhere around the center of the bowl".
    {
        // Picks a point in a 100 by 100 box centred on generatedPoint. For example, a point at
        // (200, -80) gives x from 150 to 250 and y from -130 to -30. generatedPoint's local
        // position is used as this object's local position, so it lands on the bowl only if both
        // share a parent.
        float minX = generatedPoint.transform.localPosition.x - 50f;        //Minimal value of x.
        float maxX = generatedPoint.transform.localPosition.x + 50f;        //Maximum value of x.

        float minY = generatedPoint.transform.localPosition.y - 50f;        //Minimal value of y.
        float maxY = generatedPoint.transform.localPosition.y + 50f;        //Maximum value of y.

        float xPosition = Random.Range(minX, maxX);     //Randomize for x value.
        float yPosition = Random.Range(minY, maxY);     //Randomize for y value.

        this.gameObject.transform.localPosition = new Vector3(xPosition, yPosition, 0f);     //Assign the randomized position.
    }
    #endregion

    #region ActionMenu
    public void OnOffCollider(bool in_isActivating)     //This action is for making the collider decided to activate or not.
    {
        if(in_isActivating == true)     //If isActivating true, then the collider will be "turned on".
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
