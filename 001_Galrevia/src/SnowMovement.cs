/*
 * Moves one snowflake. On each physics step while active it drifts 0.3 units sideways, drops by
 * dropSpeed, turns one degree, counts down its life and flips drift direction every 2 to 4
 * seconds. On activation it reads ranges from the SnowGenerator on its parent, places and sizes
 * itself at random and fades in. When its life runs out it fades out over one second and, if still
 * active, resets and starts over, so a flake keeps cycling while active. Deactivation fades it out
 * with no restart.
 */
using UnityEngine;
using System;
using System.Collections;

public class SnowMovement : MonoBehaviour {

	private bool isActive;
	/// <summary>
	/// True from the start of the fade-in until the fade-out begins, so an expired life starts
	/// StartSelfDestroy only once.
	/// </summary>
	private bool isAlive;
	private float lifeTime;
	/// <summary>
	/// Units moved down on each FixedUpdate call, not per second.
	/// </summary>
	private float dropSpeed;
	private bool isFloatingLeft;
	private float floatDirectionDuration;

	private SnowGenerator snowParent;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate(){

		if(isActive){
			DropDownAndRotate();

			if(isAlive){
				// Inside FixedUpdate, Time.deltaTime is the fixed timestep, so lifeTime counts
				// down in seconds.
				lifeTime -= Time.deltaTime;
				if(lifeTime < 0){
					StartCoroutine(StartSelfDestroy());
				}
			}

			floatDirectionDuration -= Time.deltaTime;
			if(floatDirectionDuration < 0){
				ChangeDirection();
			}
		}
	}

	//////////////////////
	// Snow Movements ///

	public void ActivateSnowOnOff(bool in_isActive){
		if(in_isActive){
			isActive = in_isActive;
			// The flake's parent object must carry a SnowGenerator; its ranges are read again on
			// every reset.
			snowParent = gameObject.transform.parent.gameObject.GetComponent<SnowGenerator>();
			ResetSnowData();
		} else {
			isActive = in_isActive;
			StartCoroutine(StartSelfDestroy());
		}
	}

	private void ResetSnowData(){
		
		// reset attribute size
		int newSize = UnityEngine.Random.Range(snowParent.minSnowWidth,snowParent.maxSnowWidth);

		// reset position
		float newRandomPosX = UnityEngine.Random.Range(snowParent.minGenerateSnowPosX,snowParent.maxGenerateSnowPosX);
		float newRandomPosY = UnityEngine.Random.Range(snowParent.minGenerateSnowPosY,snowParent.maxGenerateSnowPosY);

		// reset time life
		lifeTime = UnityEngine.Random.Range(snowParent.minSnowTimelife,snowParent.maxSnowTimelife);

		// reset drop speed
		dropSpeed = UnityEngine.Random.Range((lifeTime/4),(lifeTime/2));

		// reset float left duration
		floatDirectionDuration = UnityEngine.Random.Range(2f,4f);

		
		// apply data
		// apply new position
		gameObject.transform.localPosition = new Vector3(newRandomPosX,newRandomPosY);

		// apply new size
		// set uisprite keepaspectration to width
		gameObject.GetComponent<UI2DSprite>().keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		gameObject.GetComponent<UI2DSprite>().width = newSize;
		// Depth sets the draw order among the sprites.
		gameObject.GetComponent<UI2DSprite>().depth = 30;
		
		// apply new opacity
		gameObject.GetComponent<UI2DSprite>().alpha = 0;

		// start showing
		StartCoroutine(StartShowSnow());
	}

	
	private void ChangeDirection(){
		// Each drift direction lasts a fresh random 2 to 4 seconds.
		floatDirectionDuration = UnityEngine.Random.Range(2f,4f);

		if(isFloatingLeft){
			isFloatingLeft = false;
		} else {
	    	isFloatingLeft = true;
	    }
	}

	private void DropDownAndRotate(){
		// relative drop down
		float newPosX = gameObject.transform.localPosition.x;
		float newPosY = gameObject.transform.localPosition.y;
		if(isFloatingLeft){
			gameObject.transform.localPosition = new Vector3(newPosX-0.3f,newPosY-dropSpeed,0);
		} else {
			gameObject.transform.localPosition = new Vector3(newPosX+0.3f,newPosY-dropSpeed,0);
		}
		

		gameObject.transform.Rotate(0,0,1);
	}

	IEnumerator StartSelfDestroy(){
		isAlive = false;
		// The 1.1 second wait outlasts the one-second fade, so the reset happens only once the
		// flake is invisible.
		TweenAlpha.Begin(this.gameObject,1f,0);
        yield return new WaitForSeconds(1.1f);
		// Checked after the wait, so a flake switched off during the fade stays hidden and does
		// not restart.
		if(isActive){
			ResetSnowData();
		}
	}

	IEnumerator StartShowSnow(){
		isAlive = true;
		TweenAlpha.Begin(this.gameObject,0.1f,1);
        yield return new WaitForSeconds(0.1f);
	}
}
