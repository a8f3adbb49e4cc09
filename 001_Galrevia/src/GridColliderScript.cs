using UnityEngine;

/// <summary>
/// The four flags tell which half-grid rectangles can still be placed in this cell.
/// </summary>
public class GridColliderScript : MonoBehaviour {

	// Used to determine available actions for the box
	public enum ColliderType {WHOLE, HALF_GRID_TOP, HALF_GRID_BOTTOM, HALF_GRID_LEFT, HALF_GRID_RIGHT}
	public bool isFreeForHalfGridRectangleTop;
	public bool isFreeForHalfGridRectangleBottom;
	public bool isFreeForHalfGridRectangleLeft;
	public bool isFreeForHalfGridRectangleRight;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
