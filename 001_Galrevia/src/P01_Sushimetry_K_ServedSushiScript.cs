/*
 * Controls a served sushi piece that bobs up and down and spins. OnOffFloatingSystem shows or
 * hides the object; when showing it, it picks a random bob period of 1 to 1.5 seconds and a random
 * starting direction, and Update then moves the piece 0.01 local units per frame, flipping
 * direction each time the period runs out. ActivateServedSushi turns on the BoxCollider2D and
 * rotation only if the object is already active, so it must come after OnOffFloatingSystem(true).
 * GenerateToSushiBowl drops the piece at a random spot within 50 units of generatedPoint.
 */
using UnityEngine;

public class P01_Sushimetry_K_ServedSushiScript : MonoBehaviour
{
    public GameObject ownInitialPosition;
    public GameObject generatedPoint;

    private bool isFloating;
    private bool isUp;
    private bool isRotating;

    private float floatingDuration;
    private float currentDuration;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isFloating && gameObject.activeSelf)
        {
            currentDuration += Time.deltaTime;
            // Once the period has elapsed, the direction flips and the timer restarts; with a 1.2
            // second period, the piece rises for 1.2 seconds and then sinks for 1.2 seconds.
            if (currentDuration >= floatingDuration)
            {
                ResetFloatingDirection();
            }
            FloatingAround();
        }

        if (gameObject.activeSelf && isRotating)
        {
            // Turns 0.1 degrees about z each rendered frame, so the spin speed follows the frame
            // rate.
            gameObject.transform.Rotate(0, 0, 0.1f);
        }
    }

    public void ActivateServedSushi()
    {
       
                if (gameObject.activeSelf)
                {
                    OnOffCollider(true);
                    isRotating = true;
                }
            
    }

    public void OnOffFloatingSystem(bool in_isActivating)
    {
        if (in_isActivating)
        {
            gameObject.SetActive(true);
            isFloating = true;
            // Because 1.5f is a float, this uses the float overload, which returns a value from 1
            // to 1.5 inclusive.
            floatingDuration = Random.Range(1, 1.5f);

            // The int overload excludes its upper bound, so this yields 0 or 1 and gives each
            // direction even odds.
            int randomInt = Random.Range(0, 2);
            if (randomInt == 0)
            {
                isUp = true;
            }
            else
            {
                isUp = false;
            }

            currentDuration = 0;
        }
        else
        {
            gameObject.SetActive(false);
            isFloating = false;
        }
    }

    void FloatingAround()
    {
        // Reading into a Vector2 drops z, and the writes below set z to 0.
        Vector2 tempPosition = gameObject.transform.localPosition;
        
        if (isUp)
        {
           gameObject.transform.localPosition = new Vector3(tempPosition.x, tempPosition.y + 0.01f, 0);
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(tempPosition.x, tempPosition.y - 0.01f, 0);
        }
    }

    void ResetFloatingDirection()
    {
        if (isUp)
        {
            isUp = false;
        }
        else
        {
            isUp = true;
        }

        currentDuration = 0;
    }

    public void ResetToInitialPosition()
    {
        // Copies the world position, while the bobbing and spawning work in local coordinates.
        gameObject.transform.position = ownInitialPosition.transform.position;
    }

    public void GenerateToSushiBowl()
    {
        // With generatedPoint at local (10, 20), x falls in [-40, 60] and y in [-30, 70].
        float minValueX = generatedPoint.transform.localPosition.x - 50;
        float maxValueX = generatedPoint.transform.localPosition.x + 50;

        float minValueY = generatedPoint.transform.localPosition.y - 50;
        float maxValueY = generatedPoint.transform.localPosition.y + 50;

        float xPos = Random.Range(minValueX, maxValueX);
        float yPos = Random.Range(minValueY, maxValueY);

        gameObject.transform.localPosition = new Vector3(xPos, yPos, 0);
    }

    public void OnOffCollider(bool in_isActivating)
    {
        if (in_isActivating)
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
