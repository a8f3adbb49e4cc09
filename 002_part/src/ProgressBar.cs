/*
 * Five-slot progress bar for answered questions. UpdateProgressBar marks slot Qnumber as answered
 * and highlights the following slot. It shows a correct or incorrect result sprite with the
 * matching sound, then pops the result object up to 1.9 scale and back over 0.8 s. Start caches
 * each result object's UI2DSprite for those updates.
 */
using System.Collections;
using UnityEngine;

public class ProgressBar : MonoBehaviour {
	public Sprite normalCover, highlightedCover, answeredCover;
	public Sprite correctAnsSprite,IncorrectAnsSprite;
	public AudioClip correctAudio,wrongAudio;
	public UI2DSprite[] coverSpriteSlots = new UI2DSprite[5];
	public GameObject[] resultObjSlots=new GameObject[5];

	private UI2DSprite[] resultSpriteSlots=new UI2DSprite[5];
	 
	public void Start(){
		for (int i = 0; i < resultObjSlots.Length; i++) {
			resultSpriteSlots[i] = resultObjSlots[i].GetComponent<UI2DSprite>();
		}
	}
	
	public void UpdateProgressBar(int Qnumber, bool qAnswer)
	{
		Debug.Log("Qnum:" + Qnumber);
		
		// Out-of-range numbers are ignored; for example, with five slots Qnumber 4 is marked as
		// answered but highlights nothing, since it is the last slot.
		if (Qnumber >= 0 && Qnumber < coverSpriteSlots.Length) {
			if (Qnumber < coverSpriteSlots.Length - 1) {
				ShowHighlightedSlot(Qnumber+1);
			}
            
			coverSpriteSlots[Qnumber].sprite2D = answeredCover;
			
			if (qAnswer == true) {
				// Needs an AudioSource on this object, which is fetched on every call.
				this.gameObject.GetComponent<AudioSource>().PlayOneShot(correctAudio);
				resultSpriteSlots[Qnumber].sprite2D=correctAnsSprite;
			}

			else if (qAnswer == false) {
				this.gameObject.GetComponent<AudioSource>().PlayOneShot(wrongAudio);
				resultSpriteSlots[Qnumber].sprite2D=IncorrectAnsSprite;
			}

			StartCoroutine (animLblUserScore(Qnumber));
		}	
	}
	
	public void ShowHighlightedSlot(int Qnumber) {
		coverSpriteSlots[Qnumber].sprite2D = highlightedCover;
	}
	
	IEnumerator animLblUserScore(int gameObjectNum)
	{
		// Scales the slot to 1.9 over 0.4 s, waits that long in scaled time, then returns it to 1
		// over another 0.4 s.
		TweenScale.Begin (resultObjSlots[gameObjectNum], 0.4f, new Vector3 (1.9f, 1.9f, 1.9f));
		yield return new WaitForSeconds(0.4f);
		
		TweenScale.Begin (resultObjSlots[gameObjectNum], 0.4f, new Vector3 (1.0f, 1.0f, 1.0f));
	}
}
