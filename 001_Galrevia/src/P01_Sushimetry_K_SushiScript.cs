/*
 * Handles a sushi piece that spins on screen and, when its trigger touches an object tagged
 * "Player", hands its shape to one of four managers before hiding itself. The flags are checked in
 * the order is502, is503, is112, isNew112, and only the first true one is acted on; if none is
 * set, the contact does nothing. ActivateSushi enables the collider and spin only on an object
 * that is already active. DeactivateSushi returns the piece to ownInitialPosition and then
 * deactivates it. GenerateToGameScreen spawns it in a box around generatedPoint.
 */
using UnityEngine;

public class P01_Sushimetry_K_SushiScript : MonoBehaviour
{
    public bool is502;
    public bool is503;
    public bool is112;
    public bool isNew112;

    public ShapeType currentShapeType;
    public int spriteID;

    private bool isRotating;
    
    public GameObject ownInitialPosition;
    public GameObject generatedPoint;

    public P01_Sushimetry_K_502_ScriptManager sushimetry502ScriptManager;
    public P01_Sushimetry_K_503_ScriptManager sushimetry503ScriptManager;
    public P01_SushimetryNoTimer_GameScript sushimetry112ScriptManager;
    public P01_GameManager_112 gameManager112;

    // Start is called before the first frame update
    void Start()
    {
            
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        // Runs in FixedUpdate, so the 0.1 degree turn happens once per physics step and its speed
        // is tied to the fixed timestep.
        if (gameObject.activeSelf && isRotating)
        {
            gameObject.transform.Rotate(0, 0, 0.1f);
            
        }
    }

    void OnTriggerEnter2D(Collider2D in_collider)
    {
        if (in_collider.gameObject.tag == "Player")
        {
            if (is502)
            {
                Debug.Log("hit the bowl game id 502");
                // The 502 and 503 managers receive the sprite ID as well as the shape, while both
                // 112 variants get only the shape.
                sushimetry502ScriptManager.GenerateSushiInBowl(currentShapeType, spriteID);
                // Moves the piece back to its start point and disables it, so it cannot trigger
                // again until something reactivates it.
                DeactivateSushi();
            }
            else if (is503)
            {
                Debug.Log("hit the bowl game id 503");
                sushimetry503ScriptManager.GenerateSushiInBowl(currentShapeType, spriteID);
                DeactivateSushi();
            }
            else if(is112)
            {
                Debug.Log("hit the bowl game id 503");
                sushimetry112ScriptManager.GenerateSushiInBowl(currentShapeType);
                DeactivateSushi();
            }
            else if(isNew112)
            {
                Debug.Log("hit the bowl game id 503");
                gameManager112.GenerateSushiInBowl(currentShapeType);
                DeactivateSushi();
            }
        }
    }
   

    public void ActivateSushi()
    {
        if (gameObject.activeSelf)
        {
            OnOffCollider(true);
            isRotating = true;
        }
    }

    public void DeactivateSushi()
    {
        ResetToInitialPosition();
        gameObject.SetActive(false);
    }

    public void ResetToInitialPosition()
    {
        gameObject.transform.position = ownInitialPosition.transform.position;
    }

    public void GenerateToGameScreen()
    {
        // The spawn box is uneven: with generatedPoint at (0, 0), x spans [-350, 350] but y spans
        // only [-30, 100].
        float minValueX = generatedPoint.transform.localPosition.x - 350;
        float maxValueX = generatedPoint.transform.localPosition.x + 350;

        float minValueY = generatedPoint.transform.localPosition.y - 30;
        float maxValueY = generatedPoint.transform.localPosition.y + 100;

        float xPos = Random.Range(minValueX, maxValueX);
        float yPos = Random.Range(minValueY, maxValueY);

        gameObject.transform.localPosition = new Vector3(xPos, yPos, 0);
    }

    public void OnOffCollider(bool in_isActivating)
    {
        if (in_isActivating)
        {
            // Each call looks up the BoxCollider2D again, so one must be attached to this same
            // object.
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// The managers receive one of these shapes through GenerateSushiInBowl.
    /// </summary>
    public enum ShapeType
    {
        SQUARE,
        TRIANGLE,
        RECTANGLE,
        CIRCLE,
        QUADRILATERAL,
        PENTAGON,
        HEXAGON
    }
}
