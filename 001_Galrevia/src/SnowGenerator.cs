/*
 * Runs a pool of snowflakes split into four groups, driven by the isActivated flag. Update acts
 * only when that flag changes and calls SetupSnowGenerator once per change. Turning on starts a
 * coroutine that enables each group and starts each flake's SnowMovement, with a two-second gap
 * between groups, so the flakes arrive in waves. Turning off deactivates every flake in all four
 * arrays at once. Each SnowMovement reads the public range fields from the generator on its parent
 * when it picks its position, width and lifetime.
 */
using UnityEngine;
using System.Collections;

public class SnowGenerator : MonoBehaviour {

	public bool isActivated;
	/// <summary>
	/// Remembers the last state acted on, so Update calls SetupSnowGenerator only when isActivated
	/// changes and not on every frame.
	/// </summary>
	private bool isAlreadyActivated;

	public float minGenerateSnowPosX;
	public float maxGenerateSnowPosX;
	public float minGenerateSnowPosY;
	public float maxGenerateSnowPosY;

	/// <summary>
	/// These are passed to the int overload of Random.Range, whose upper bound is exclusive. For
	/// example, min 10 and max 20 gives widths from 10 to 19.
	/// </summary>
	public int minSnowWidth;
	public int maxSnowWidth;

	/// <summary>
	/// Lifetime in seconds; SnowMovement also derives each flake's drop speed from it.
	/// </summary>
	public float minSnowTimelife;
	public float maxSnowTimelife;

	// snowflakes array
	public GameObject[] snowflakeObjectArray1;
	public GameObject[] snowflakeObjectArray2;
	public GameObject[] snowflakeObjectArray3;
	public GameObject[] snowflakeObjectArray4;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if(isActivated){
			if(!isAlreadyActivated){
				isAlreadyActivated = true;
				SetupSnowGenerator(true);
			}
		} else {
			if(isAlreadyActivated){
				isAlreadyActivated = false;
				SetupSnowGenerator(false);
			}
		}
	}

	////////////////////////////////////
	// Snowflake generator movements //

	public void SetupSnowGenerator(bool in_isActivated){

		Debug.Log("setup snow generator");

	    // turn on snowflake generator
	    if(in_isActivated){
	    	isActivated = in_isActivated;
	    	// activate all snow
	    	StartCoroutine(StartSnowGenerator(in_isActivated));
	    } else {
	    	// destroy all snow
	    	foreach(GameObject snowflakeObject in snowflakeObjectArray1){
	    		// Flakes are only deactivated here and their SnowMovement is not told to stop; the
	    		// next activation resets each one through ActivateSnowOnOff(true).
	    		snowflakeObject.SetActive(false);
	    	}

	    	foreach(GameObject snowflakeObject in snowflakeObjectArray2){
	    		snowflakeObject.SetActive(false);
	    	}

	    	foreach(GameObject snowflakeObject in snowflakeObjectArray3){
	    		snowflakeObject.SetActive(false);
	    	}

	    	foreach(GameObject snowflakeObject in snowflakeObjectArray4){
	    		snowflakeObject.SetActive(false);
	    	}
	    }
	}

	/// <summary>
	/// SetupSnowGenerator starts this only with true, so every flake is told to become active.
	/// </summary>
	private IEnumerator StartSnowGenerator(bool in_isActivated){

	    // play all snowflakes
    	foreach(GameObject snowflakeObject in snowflakeObjectArray1){
	    	snowflakeObject.SetActive(true);
	    	snowflakeObject.GetComponent<SnowMovement>().ActivateSnowOnOff(in_isActivated);
	    }
    	// Each wait delays the next group by two seconds, so group 4 starts about six seconds
    	// after group 1.
    	yield return new WaitForSeconds(2.0f);
    	foreach(GameObject snowflakeObject in snowflakeObjectArray2){
	    	snowflakeObject.SetActive(true);
	    	snowflakeObject.GetComponent<SnowMovement>().ActivateSnowOnOff(in_isActivated);
	    }

    	yield return new WaitForSeconds(2.0f);
    	foreach(GameObject snowflakeObject in snowflakeObjectArray3){
	    	snowflakeObject.SetActive(true);
	    	snowflakeObject.GetComponent<SnowMovement>().ActivateSnowOnOff(in_isActivated);
	    }

    	yield return new WaitForSeconds(2.0f);
    	foreach(GameObject snowflakeObject in snowflakeObjectArray4){
	    	snowflakeObject.SetActive(true);
	    	snowflakeObject.GetComponent<SnowMovement>().ActivateSnowOnOff(in_isActivated);
	    }
	}
}
