/*
 * Stores one grid cell's ID, X/Y position and occupancy flag, and shows or hides that cell's
 * indicator object.
 */
using UnityEngine;
 
public class P59_GridScript_283 : MonoBehaviour {

    public int gridID;

    public int gridPosX;

    public int gridPosY;

    public bool isOccupied;

    public GameObject indicatorSpriteObject;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



    public void SetUpGrid (int in_gridID, int in_gridPosX, int in_gridPosY) {

        gridID = in_gridID;

        gridPosX = in_gridPosX;

        gridPosY = in_gridPosY;

        // Setup always leaves the cell unoccupied with its indicator hidden, even when it is
        // called again on a cell already in use.
        isOccupied = false;

        OnOffIndicator(false);

	}

	public void SetIsOccupied (bool in_isOccupied) {

        isOccupied = in_isOccupied;

	}



	public void OnOffIndicator (bool in_isOnOff) {

        // indicatorSpriteObject must be assigned before setup or any toggle.
        indicatorSpriteObject.SetActive(in_isOnOff);
	}
}
