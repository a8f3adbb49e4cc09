/*
 * Loops the sprite of a UI2DSprite through spriteList indefinitely, starting one frame after Start
 * and holding each sprite for framesPerSprite frames.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UI2DSprite))]
public class AnimatingUI2DSprite : MonoBehaviour {

	public Sprite[] spriteList;
	
	private UI2DSprite sRend;
	
	public bool isAnimating = true;
	public uint framesPerSprite = 4;
	
	// Use this for initialization
	void Start () {
		sRend = GetComponent<UI2DSprite>();
		StartCoroutine(DoAnimate());
	}
	
	
	IEnumerator DoAnimate () {
		yield return null;
		while (true)
		{
			for(var i = 0; i < spriteList.Length; ++i)
			{
				sRend.sprite2D = spriteList[i];
				
				// skip joint-frames
				for (uint frames = 0; frames < framesPerSprite; ++frames)
				{
					yield return null;
				}
			}
			
			// This extra frame after each full pass makes the last sprite stay one frame longer;
			// with the default of 4 it holds 5 frames.
			yield return null;
		}
	}
}
