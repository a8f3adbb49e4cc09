/*
 * Drives scrolling background layers. PlayBackground sets one shared speed factor, turning
 * negatives into zero. UpdateBackground advances each layer only while isPlaying is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundController_ChooChooDelivery : MonoBehaviour {
	public List<BackgroundScroller_ChooChooDelivery> backgrounds;
	public bool isPlaying;

	public void PlayBackground(float speed){
		if (speed <= 0)
		{
			speed = 0;
		}
		for(var i = 0; i < backgrounds.Count; i++){
			backgrounds[i].speedModifier = speed;
		}
	}

	public void UpdateBackground(){
		if (!isPlaying)
			return;
		for(var i = 0; i < backgrounds.Count; i++){
			backgrounds[i].UpdateMovement();
		}
	}
}
