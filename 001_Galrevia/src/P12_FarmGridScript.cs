/*
 * Marks one farm grid cell as occupied or free through currentGridStatus.
 */
using UnityEngine;

public class P12_FarmGridScript : MonoBehaviour {

	public enum GridStatus
	{
		IS_OCCUPIED=0,
		NOT_OCCUPIED
	}

	public GridStatus currentGridStatus;
	
	
	
	void Start () {
		
	}
}
