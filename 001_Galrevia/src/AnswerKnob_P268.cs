/*
 * Turns vertical drags on a collider into a rotary selector that steps through a list of answer
 * strings. Each frame, Update adds the drag box's offset as a fraction of a turn and snaps the box
 * back to center. Passing half a turn either way moves the wrapped index, plays a tick, swaps the
 * bar sprite and refreshes three labels showing the next, current and previous answers. Awake must
 * run first to find those labels under the fourth child.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnswerKnob_P268 : MonoBehaviour {

	public float dragRequirementToSwitch;
	public float currentAdjustment;
	public float spriteKnobRotationMultiplier = -1f;

	public UILabel node_Label;
	public UI2DSprite spriteKnob;
	public UI2DSprite spriteBar;

	public BoxCollider2D draggableBox;
	public List<string> list_AnswerStrings = new List<string>();

	public AudioClip audio_Tick;
	private AudioSource audioSource;
	private int listInt;

	public Sprite[] spriteBarSpritesheet;
	private UILabel lab1;
	private UILabel lab2;
	private UILabel lab3;

	void Awake () {
		audioSource = GetComponent<AudioSource>();
		lab1 = transform.GetChild (3).GetChild (0).GetComponent<UILabel>();
		lab2 = transform.GetChild (3).GetChild (1).GetComponent<UILabel>();
		lab3 = transform.GetChild (3).GetChild (2).GetComponent<UILabel>();
	}
	
	void Update () {
		// With dragRequirementToSwitch at 100, a 60-unit drag adds 0.6 and triggers a step;
		// zeroing the position next keeps each frame's reading a fresh delta.
		currentAdjustment += (draggableBox.transform.localPosition.y / dragRequirementToSwitch);
		draggableBox.transform.localPosition = Vector3.zero;
		if(spriteKnob != null){
			spriteKnob.transform.rotation = Quaternion.Euler (0, 0, (currentAdjustment * 360 * spriteKnobRotationMultiplier));
		}
		if(spriteBar != null){
			if(currentAdjustment > 0.5f || currentAdjustment < -0.5f){
				// Positive turns step backward and negative turns forward, both wrapping, so index
				// 0 stepping back becomes Count - 1.
				if(currentAdjustment > 0.5f){
					if(listInt - 1 < 0){
						listInt = list_AnswerStrings.Count - 1;
					} else {listInt--;}
					audioSource.PlayOneShot (audio_Tick);
				} else if (currentAdjustment < -0.5f){
					if(listInt + 1 > list_AnswerStrings.Count - 1){
						listInt = 0;
					} else {listInt++;}
					audioSource.PlayOneShot (audio_Tick);
				}
				// Alternates between the two bar frames on every step.
				if(spriteBarSpritesheet[0] != null && spriteBar.sprite2D == spriteBarSpritesheet[1]){
					spriteBar.sprite2D = spriteBarSpritesheet[0];
				} else if(spriteBarSpritesheet[1] != null && spriteBar.sprite2D == spriteBarSpritesheet[0]){
					spriteBar.sprite2D = spriteBarSpritesheet[1];
				}
				SetStrings (listInt);
				currentAdjustment = 0;
			}
		}
	}

	/// <summary>
	/// Wraps only by one position, which is enough because SetStrings passes i plus or minus one
	/// with i already in range.
	/// </summary>
	string GetStringFromList(int i){
		if(i > list_AnswerStrings.Count - 1){
			return list_AnswerStrings[0];
		}
		else if(i < 0){
			return list_AnswerStrings[list_AnswerStrings.Count - 1];
		}
		else{
			return list_AnswerStrings[i];
		}
	}

	public void SetStrings(int i){
		lab1.text = GetStringFromList(i + 1);
		lab2.text = GetStringFromList (i);
		lab3.text = GetStringFromList(i - 1);
		node_Label.text = lab2.text;
		node_Label.color = new Color (0.011764706f,0.1764706f,0f);
	}

	public void Reset(){
		currentAdjustment = 0;
		draggableBox.transform.localPosition = Vector3.zero;
	}
}
