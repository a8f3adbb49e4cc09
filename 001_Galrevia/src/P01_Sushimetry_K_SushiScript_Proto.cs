/*
 * A collectible sushi piece that spins while active and waits for a collider tagged "Player". On
 * contact it passes its shape and sprite ID to the 502 or 503 manager, then returns to its start
 * position and hides. GenerateToGameScreen scatters it around generatedPoint, and ActivateSushi
 * then turns on its collider and rotation, but only if the object is already active.
 */
using UnityEngine;
using UnityEngine.Events;

public class P01_Sushimetry_K_SushiScript_Proto : MonoBehaviour
{
    public enum ShapeType
    {
        SQUARE,
        TRIANGLE,
        RECTANGLE,
        CIRCLE,
        QUADRILATERAL,
        PENTAGON,
        HEXAGON,
        
    }
    
    public bool is502;
    public bool is503;
    public bool is112;
    public bool isNew112;

	public ShapeType currentShapeType;
    public int spriteID;

    private bool isRotating;

    public GameObject ownInitialPosition;
    public GameObject generatedPoint;
    
    public P01_Sushimetry_K_502_ScriptManager_Proto sushimetry502ScriptManager;
    public P01_Sushimetry_K_503_ScriptManager_Proto sushimetry503ScriptManager;
    public P01_SushimetryNoTimer_GameScript sushimetry112ScriptManager;
    public P01_GameManager_112 gameManager112;

    /// <summary>
    /// Turns 0.1 degrees about Z on each physics step, so the spin speed depends on the fixed
    /// timestep.
    /// </summary>
    private void FixedUpdate()
    {
        if(gameObject.activeSelf == true && isRotating)
            gameObject.transform.Rotate(0f,0f,0.1f);
    }

    private void OnTriggerEnter2D(Collider2D in_collider)
    {
        if (in_collider.gameObject.tag == "Player")
        {
            
            // is502 is checked first, so it wins if both flags are set; if neither is set, the
            // touch is ignored and the piece stays where it is.
            if (is502)
            {
                sushimetry502ScriptManager.GenerateSushiInBowl(currentShapeType, spriteID);
                DeactivateSushi();
            }
            else if (is503)
            {
                sushimetry503ScriptManager.GenerateSushiInBowl(currentShapeType, spriteID);
                DeactivateSushi();
            }

        }
    }

    public void ActivateSushi()
    {
        if(gameObject.activeSelf == true)
        {
            OnOffCollider(true);
            isRotating = true;
        }
    }

    public void DeactivateSushi()
    {

        // The position is reset before the object is disabled, so the piece starts from
        // ownInitialPosition the next time it is shown.
        ResetToInitialPosition();
        gameObject.SetActive(false);
    }

    public void ResetToInitialPosition()
    {
        gameObject.transform.position = ownInitialPosition.transform.position;
    }

    public void GenerateToGameScreen()
    {
        float minX = generatedPoint.transform.localPosition.x - 350;
        float maxX = generatedPoint.transform.localPosition.x + 350;

        float minY = generatedPoint.transform.localPosition.y - 30;
        float maxY = generatedPoint.transform.localPosition.y + 100;

        // Float Random.Range includes both ends: with generatedPoint at local (0, 200), x falls in
        // -350..350 and y in 170..300.
        float randomX = UnityEngine.Random.Range(minX, maxX);
        float randomY = UnityEngine.Random.Range(minY, maxY);

        gameObject.transform.localPosition = new Vector3(randomX, randomY, 0);
    }
    
    public void OnOffCollider(bool in_isActivating)
    {
        if (in_isActivating)
            gameObject.GetComponent<BoxCollider2D>().enabled = true;

        else
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
    }
}
