/*
 * A static flag shared by every instance: Start clears it and ReachTriggerPoint sets it.
 */
using UnityEngine;

public class AnimationTriggerPoint : MonoBehaviour {

    public static bool isTrigger = false;
	void Start () {
		isTrigger = false;
	}
	
	public void ReachTriggerPoint(){
		isTrigger = true;
	}
}
