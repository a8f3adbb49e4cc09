using UnityEngine;

public class P34_OptionScript : MonoBehaviour {
	//*********USE CHANGABLE COMPONENTS
	public bool isOld;
	public bool isNew;

	public GameObject optionPanel;
	public GameObject optionSpriteObject;      // option객체
	public GameObject valueLabelObject;        // option 글자객체

	public GameObject outScreenPositionObject; // Super_SpeakShow유틸리티에서 쓰임

	// questionPosition
	public GameObject questionPositionObject; // 퀴즈판에서의 위치를 담아둔 객체
	private Vector3 questionPosition;         // 퀴즈판에서의 localPosition을 담은 벡터

	// put in slot
	public GameObject collidedObject;         // 충돌을 카리키는 객체
	public bool isPlaceable;                  // 놓을수있음?

	public string optionValue;

	// option sprite 타입 2개 0 or x
	public string optionSpriteType;

	//할때마다 바뀔수 있는 스크립트
	public P34_GameManager_239 scriptManager;
	public P34_GameManager_239_New gameManager239;

	private void Start() {
		
	}

	private void Update() {
		
	}

	// 충돌해서 놓을수 있을 때
	private void OnTriggerEnter2D(Collider2D in_object) {
		// The flag and partner are set on the card that owns the slot collider, not on this card,
		// so that card's release path sees isPlaceable and reads collidedObject as the card
		// dropped onto it.
		if (in_object.gameObject.tag == "One") {
			Debug.Log("slot detect an option");
			collidedObject = in_object.gameObject;
			// collided slot's option isPlaceable - true
			in_object.gameObject.transform.parent.gameObject
				.GetComponent<P34_OptionScript>().isPlaceable = true;

			// also saved option itself
			in_object.gameObject.transform.parent.gameObject
				.GetComponent<P34_OptionScript>().collidedObject = this.gameObject;
		}
	}

	// 충돌하면서 놓을 수 없을 때
	private void OnTriggerExit2D(Collider2D in_object) {
		// Only isPlaceable is cleared on the slot's card; its collidedObject keeps the last card
		// that entered.
		if (in_object.gameObject.tag == "One") {
			Debug.Log("slot exit an option");
			collidedObject = null;
			in_object.gameObject.transform.parent.gameObject
				.GetComponent<P34_OptionScript>().isPlaceable = false;
		}
	}

	// when option pressed
	public void OnPressingOption() {
		// 선택한 옵션이 최상단에 오게끔 
		optionPanel.GetComponent<UIPanel>().depth = 19;

		// option 크기 키우기 
		TweenScale.Begin(optionSpriteObject, 0.1f, new Vector3(1f, 1f, 1f));
	}

	// when option released
	public void OnReleasingOption() {
		// 놓을수 있을 때 ---------------------------------
		if (isPlaceable) {
			Debug.Log("put option in slot");

			// set collider to position
			optionSpriteObject.transform.localPosition =
			 collidedObject.transform.localPosition;

			// If neither isOld nor isNew is set, the card snaps but no manager checks the answer.
			if (isOld)
			{
				scriptManager.PutOptionInSlotAndCheckIsCorrect(this.gameObject);
			}else if (isNew)
			{
				
				gameManager239.PutOptionInSlotAndCheckIsCorrect(this.gameObject);
			}

			// Reset so the next release does not snap again unless a new trigger enter sets it.
			isPlaceable = false;

		} else{															/////////// 놓을수 없을 때
			Debug.Log("put option back initial position");
			// One below the pressed depth of 19, so a returning card drops back under a newly
			// pressed one.
			optionPanel.GetComponent<UIPanel> ().depth = 18;
			UITweener myTween = TweenPosition.Begin
				(optionSpriteObject,0.3f, questionPosition); // 원래위치로 돌아감
			myTween.method = UITweener.Method.EaseInOut;

			// 크기 원래대로 되돌리기
			TweenScale.Begin(optionSpriteObject, 0.1f, new Vector3(0.8f, 0.8f, 0.8f));
		}
	}

	//============ only option
	// set up option object // display true
	public void SetUpOptionObject(
	 string in_optionString,
	 GameObject in_questionPositionObject) {

		isPlaceable = false;

		// save in
		questionPositionObject = in_questionPositionObject;
		// Cached once here; the release tween returns to this value even if the position object
		// moves later, while PutOptionInScreen reads the object afresh.
		questionPosition = in_questionPositionObject.transform.localPosition;

		optionValue = in_optionString;

		// set up label
		valueLabelObject.GetComponent<UILabel>().text = optionValue.ToString();
		//set up scale
		optionSpriteObject.transform.localScale = Vector3.zero;
	}

	// option collider on off
	public void OnOffCollider(bool in_isOnOff) {
		optionSpriteObject.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
	}

	// put the option on question place
	public void PutOptionInScreen() {
		//localscale 초기화 
		optionSpriteObject.transform.localScale = Vector3.zero;

		//position 초기화
		optionSpriteObject.transform.localPosition = questionPositionObject.transform.localPosition;
		OnOffCollider(true);
		// 0.8 is the resting scale and 1 the pressed scale; release without a slot tweens back to
		// 0.8.
		TweenScale.Begin(optionSpriteObject, 0.2f, new Vector3(0.8f, 0.8f, 0.8f));
	}

	// put the option out of screen
	public void PutOptionOutScreen() {
		// Only the scale goes to zero; the collider stays enabled unless OnOffCollider(false) is
		// called.
		TweenScale.Begin(optionSpriteObject, 0.2f, Vector3.zero);
	}

	// change option sprite size
	private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height) {
		in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
		in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
	}

	// make is pixelperfect
	public void MakeSpritePixelPerfect() {
		optionSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
	}

	// option color tween animation on off
	public void OnOffTweenColorAnimation(bool in_isOn) {
		if (in_isOn) {
			// on
			valueLabelObject.GetComponent<TweenColor>().enabled = true;

		} else {
			// off
			valueLabelObject.GetComponent<TweenColor>().enabled = false;

			// turn back to black
			valueLabelObject.GetComponent<UILabel>().color = Color.black;
		}
	}

}
