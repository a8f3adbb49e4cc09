/*
 * Sets up one clickable option tile in a shape-choice round. Each SetUp method picks an outline
 * sprite, an inner object sprite, a random tint and a random size, records the shape category, and
 * stores the position where the tile should appear. A correct tile takes the requested shape; a
 * wrong tile takes one of the other three shapes or a broken, rounded or spiral variant.
 * PutOptionInScreen and ChangeToOption then scale the tile in at that position, while
 * ResetOptionOutOfScreen and TurnOptionInvisible hide it and turn off its collider. A SetUp call
 * must come before the Return methods, because it caches the sprite components they read.
 */
using UnityEngine;

public class P26_OptionScript_194_AL : MonoBehaviour {

	/// <summary>
	/// Every SetUp method sets this. BROKEN_LINE, ROUNDED_EDGES and SWIRL come only from their
	/// matching distractor setups.
	/// </summary>
	public P26_OptionScript_194_AL.ShapeType currentShapeType;
	/// <summary>
	/// Each answerObject array holds two alternatives, and the setups pick index 0 or 1 at random
	/// for the inner object.
	/// </summary>
	public Sprite[] answerObjectCircleSpriteArray = new Sprite[2];
	public Sprite[] answerObjectRectangleSpriteArray = new Sprite[2];
	public Sprite[] answerObjectSquareSpriteArray = new Sprite[2];
	public Sprite[] answerObjectTriangleSpriteArray = new Sprite[2];
	public Sprite[] answerObjectSpiralSpriteArray = new Sprite[2];
	/// <summary>
	/// In SetUpBrokenLinesOption one random index picks both the broken outline and the broken
	/// object, so entries at the same index are shown together.
	/// </summary>
	public Sprite[] brokenObjectCircleSpriteArray = new Sprite[2];
	public Sprite[] brokenObjectRectangleSpriteArray = new Sprite[2];
	public Sprite[] brokenObjectSquareSpriteArray = new Sprite[2];
	public Sprite[] brokenObjectTriangleSpriteArray = new Sprite[2];
	/// <summary>
	/// Outline sprites indexed by shape: 0 circle, 1 rectangle, 2 square, 3 triangle.
	/// remainedNotAnswerID uses the same numbering.
	/// </summary>
	public Sprite[] answerShapeSpriteArray = new Sprite[4];
	/// <summary>
	/// SetUpRoundedEdgesOption pairs index 0 with a rectangle object and index 1 with a square
	/// object.
	/// </summary>
	public Sprite[] roundedEdgesSpriteArray = new Sprite[2];
	public Sprite[] brokenCircleSpriteArray = new Sprite[2];
	public Sprite[] brokenRectangleSpriteArray = new Sprite[2];
	public Sprite[] brokenSquareSpriteArray = new Sprite[2];
	public Sprite[] brokenTriangleSpriteArray = new Sprite[2];
	/// <summary>
	/// Holds the three shape indices other than the requested one. SetUpRemaindedShapeID fills it,
	/// and SetUpNotAnswerOption reads one slot.
	/// </summary>
	public int[] remainedNotAnswerID = new int[3];

	/// <summary>
	/// Only SetUpAnswerOption sets this to true, and TurnOnRedCross reads it to keep correct tiles
	/// free of the cross.
	/// </summary>
	public bool isAnswer;
	/// <summary>
	/// The SetUp methods only store this position. PutOptionInScreen is what applies it as the
	/// local position.
	/// </summary>
	public Vector3 generatedPosition;
	public GameObject optionSpriteObject;
	/// <summary>
	/// Cached on each SetUp call and null before the first one, so ReturnOptionSprite and
	/// ReturnOptionSpriteColor need a prior setup.
	/// </summary>
	private UI2DSprite optionSpriteClass;
	public GameObject optionLabelParent;
	public GameObject objectSpriteObject;
	private UI2DSprite objectSpriteClass;
	public GameObject redCrossSpriteObject;
	public Sprite answerSpiralSprite;
	public Sprite currentOptionSprite;
	public P26_GameManager_194_AL gameManager194AL;


	void Start () {
		
	}
	
	void Update () {
		
	}

	public void SetUpAnswerOption(Vector3 in_generatedPosition, string in_shapeID)
	{

		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite> ();
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite> ();

		isAnswer = true;
		generatedPosition = in_generatedPosition;
		// The integer Random.Range excludes its upper bound, so this gives 100 to 120, the same
		// range as the other setups.
		int temp_size = Random.Range (200 / 2, 242 / 2);

		int temp_objectRandomizer = Random.Range (0, 2);
		redCrossSpriteObject.SetActive (false);
		// The red channel stays in 0 to 0.5 while green and blue span 0 to 1. Alpha keeps the
		// Color default of 1.
		optionSpriteObject.GetComponent<UI2DSprite> ().color 
			= new Color (Random.Range (0f,0.5f), Random.Range (0f, 1f), Random.Range (0f, 1f));

		// An unknown id only logs. The earlier sprites, size and currentShapeType stay, but
		// SetUpObjectSpriteSize still resizes whatever object sprite is already there.
		switch (in_shapeID) {

		case "C":
			optionSpriteClass.sprite2D = answerShapeSpriteArray [0];
			objectSpriteClass.sprite2D = answerObjectCircleSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			currentShapeType = ShapeType.CIRCLE;
			break;

		case "R":
			optionSpriteClass.sprite2D = answerShapeSpriteArray [1];
			objectSpriteClass.sprite2D = answerObjectRectangleSpriteArray [temp_objectRandomizer];
			// Rectangles are 50 shorter than they are wide. A size roll of 110 gives 110x60, and
			// the minimum of 100 gives 100x50.
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size - 50);
			currentShapeType = ShapeType.RECTANGLE;
			break;

		case "S":
			optionSpriteClass.sprite2D = answerShapeSpriteArray [2];
			objectSpriteClass.sprite2D = answerObjectSquareSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			currentShapeType = ShapeType.SQUARE;
			break;

		case "T":
			optionSpriteClass.sprite2D = answerShapeSpriteArray [3];
			objectSpriteClass.sprite2D = answerObjectTriangleSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			currentShapeType = ShapeType.TRIANGLE;
			break;

		default:
			Debug.Log ("error in SetUp AnswerOption sprite: " + in_shapeID);
			break;

		}

		SetUpObjectSpriteSize ();
	}

	public void SetUpNotAnswerOption(Vector3 in_generatedPosition, string in_shapeID)
	{

		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite> ();
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite> ();

		isAnswer = false;
		generatedPosition = in_generatedPosition;
		int temp_size = Random.Range (100, 121);

		// Picks one of the three slots filled below, so a wrong tile never repeats the requested
		// shape.
		int temp_answerRandomizer = Random.Range (0, 3);
		int temp_objectRandomizer = Random.Range (0, 2);
		redCrossSpriteObject.SetActive (false);
		optionSpriteObject.GetComponent<UI2DSprite> ().color 
			= new Color (Random.Range (0f,0.5f), Random.Range (0f, 1f), Random.Range (0f, 1f));


		// An unknown id leaves remainedNotAnswerID as it was (all zeros before any fill), so the
		// second switch still builds a shape.
		switch (in_shapeID) {
			
		case "C":
			SetUpRemaindedShapeID (1, 2, 3);
			break;
			
		case "R":
			SetUpRemaindedShapeID (0, 2, 3);
			break;
			
		case "S":
			SetUpRemaindedShapeID (0, 1, 3);
			break;
			
		case "T":
			SetUpRemaindedShapeID (0, 1, 2);
			break;
			
		default:
			Debug.Log ("error in SetUp not answer option sprite: " + in_shapeID);
			break;
			
		}


		// For example, requested "S" stores {0,1,3}, and a slot roll of 2 reads 3 and builds a
		// triangle.
		switch (remainedNotAnswerID [temp_answerRandomizer]) {

		case 0:
			optionSpriteClass.sprite2D = answerShapeSpriteArray [0];
			objectSpriteClass.sprite2D = answerObjectCircleSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			currentShapeType = ShapeType.CIRCLE;
			break;

		case 1:
			optionSpriteClass.sprite2D = answerShapeSpriteArray [1];
			objectSpriteClass.sprite2D = answerObjectRectangleSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size - 50);
			currentShapeType = ShapeType.RECTANGLE;
			break;

		case 2:
			optionSpriteClass.sprite2D = answerShapeSpriteArray [2];
			objectSpriteClass.sprite2D = answerObjectSquareSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			currentShapeType = ShapeType.SQUARE;
			break;

		case 3:
			optionSpriteClass.sprite2D = answerShapeSpriteArray [3];
			objectSpriteClass.sprite2D = answerObjectTriangleSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			currentShapeType = ShapeType.TRIANGLE;
			break;

		default:
			Debug.Log ("error in SetUp AnswerOption sprite: " + temp_answerRandomizer);
			break;

		}

		SetUpObjectSpriteSize ();
	}

	public void SetUpBrokenLinesOption(Vector3 in_generatedPosition)
	{

		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite> ();
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite> ();

		isAnswer = false;
		int temp_size = Random.Range (100, 121);
		// 0 to 3 chooses the broken circle, rectangle, square or triangle.
		int temp_option = Random.Range (0, 4);
		int temp_objectRandomizer = Random.Range (0, 2);
		generatedPosition = in_generatedPosition;
		currentShapeType = ShapeType.BROKEN_LINE;
	
		optionSpriteObject.GetComponent<UI2DSprite> ().color 
		= new Color (Random.Range (0f,0.5f), Random.Range (0f, 1f), Random.Range (0f, 1f));
		redCrossSpriteObject.SetActive (false);

		switch (temp_option) {
	
		case 0:
			optionSpriteClass.sprite2D = brokenCircleSpriteArray [temp_objectRandomizer];
			objectSpriteClass.sprite2D = brokenObjectCircleSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			break;

		case 1:
			optionSpriteClass.sprite2D = brokenRectangleSpriteArray [temp_objectRandomizer];
			objectSpriteClass.sprite2D = brokenObjectRectangleSpriteArray [temp_objectRandomizer];
			// Uses the same minus-50 height as solid rectangles.
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size - 50);
			break;

		case 2:
			optionSpriteClass.sprite2D = brokenSquareSpriteArray [temp_objectRandomizer];
			objectSpriteClass.sprite2D = brokenObjectSquareSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			break;

		case 3:
			optionSpriteClass.sprite2D = brokenTriangleSpriteArray [temp_objectRandomizer];
			objectSpriteClass.sprite2D = brokenObjectTriangleSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			break;

		default:
			Debug.Log ("error in SetUp broken line sprite: " + temp_option);
			break;

		}

		SetUpObjectSpriteSize ();
	}

	public void SetUpRoundedEdgesOption(Vector3 in_generatedPosition)
	{

		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite> ();
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite> ();

		isAnswer = false;
		int temp_size = Random.Range (100, 121);
		// Only two rounded variants exist, so the range is 0 to 1.
		int temp_option = Random.Range (0, 2);
		int temp_objectRandomizer = Random.Range (0, 2);
		generatedPosition = in_generatedPosition;
		currentShapeType = ShapeType.ROUNDED_EDGES;
		redCrossSpriteObject.SetActive (false);
		optionSpriteObject.GetComponent<UI2DSprite> ().color 
			= new Color (Random.Range (0f,0.5f), Random.Range (0f, 1f), Random.Range (0f, 1f));

		switch (temp_option) {

		case 0:
			optionSpriteClass.sprite2D = roundedEdgesSpriteArray [0];
			objectSpriteClass.sprite2D = answerObjectRectangleSpriteArray [temp_objectRandomizer];
			// The rounded rectangle is half as tall as it is wide (110 becomes 110x55), not 50
			// shorter like the other rectangles.
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size/2);
			break;

		case 1:
			optionSpriteClass.sprite2D = roundedEdgesSpriteArray [1];
			objectSpriteClass.sprite2D = answerObjectSquareSpriteArray [temp_objectRandomizer];
			SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
			break;

		default:
			Debug.Log ("error in SetUp rounded edges sprite: " + temp_option);
			break;

		}

		SetUpObjectSpriteSize ();
	}

	public void SetUpSwirlOption(Vector3 in_generatedPosition)
	{
		// The spiral has one outline sprite, so only the inner object is randomized.
		Debug.Log ("set up option swirl");
		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite> ();
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite> ();
		isAnswer = false;
		int temp_objectRandomizer = Random.Range (0, 2);
		int temp_size = Random.Range (100, 121);
		generatedPosition = in_generatedPosition;
		currentShapeType = ShapeType.SWIRL;
		optionSpriteObject.GetComponent<UI2DSprite> ().color 
		= new Color (Random.Range (0f,0.5f), Random.Range (0f, 1f), Random.Range (0f, 1f));
		optionSpriteClass.sprite2D = answerSpiralSprite;
		objectSpriteClass.sprite2D = answerObjectSpiralSpriteArray [temp_objectRandomizer];
		redCrossSpriteObject.SetActive (false);

		SetUpOptionSpriteSize (optionSpriteObject, temp_size, temp_size);
		SetUpObjectSpriteSize ();
	}

	/// <summary>
	/// Writes the three wrong-shape indices in the order given. Each call replaces the previous
	/// contents.
	/// </summary>
	private void SetUpRemaindedShapeID(int in_id1, int in_id2, int in_id3)
	{
		remainedNotAnswerID [0] = in_id1;
		remainedNotAnswerID [1] = in_id2;
		remainedNotAnswerID [2] = in_id3;
	}

	/// <summary>
	/// MakePixelPerfect first resets the widget to the sprite's native size, so repeated calls
	/// don't compound. The size is then scaled by 1.8 and truncated, so 64x40 becomes 115x72.
	/// </summary>
	private void SetUpObjectSpriteSize()
	{
		
		objectSpriteClass.MakePixelPerfect ();
		float temp_width = (float)objectSpriteClass.width * 1.8f;
		float temp_height = (float)objectSpriteClass.height * 1.8f;
		objectSpriteClass.width = (int)temp_width;
		objectSpriteClass.height = (int)temp_height;
	}

	/// <summary>
	/// Sets the outline widget's pixel size directly. The inner object sprite is sized separately
	/// by SetUpObjectSpriteSize.
	/// </summary>
	private void SetUpOptionSpriteSize(GameObject in_gameObject, int in_width, int in_height)
	{
		in_gameObject.GetComponent<UI2DSprite> ().width = in_width;
		in_gameObject.GetComponent<UI2DSprite> ().height = in_height;
	}

	/// <summary>
	/// Hides by alpha only, without moving the tile. It has the same body as TurnOptionInvisible.
	/// </summary>
	public void ResetOptionOutOfScreen()
	{
		GetComponent<UI2DSprite> ().alpha = 0f;
		OnOffCollider (false);
	}

	public void PutOptionInScreen()
	{
		
		// Scale is set to zero before the 0.3 second tween to one, so the tile grows from nothing
		// on every call.
		gameObject.transform.localPosition = generatedPosition;
		gameObject.transform.localScale = Vector3.zero;
		GetComponent<UI2DSprite> ().alpha = 1f;
		TweenScale.Begin (gameObject, 0.3f, Vector3.one);
		// This does not enable the collider. ChangeToOption adds that step, so tiles shown only
		// through this method can't be clicked.
		OnOffLabelParent (true);
	}

	public void TurnOptionInvisible()
	{
		GetComponent<UI2DSprite> ().alpha = 0f;
		OnOffCollider (false);
	}

	/// <summary>
	/// Restores alpha without enabling the collider. Interaction stays off until
	/// OnOffCollider(true) is called.
	/// </summary>
	public void TurnOptionVisible()
	{
		GetComponent<UI2DSprite> ().alpha = 1f;
	}

	/// <summary>
	/// Shows the cross only on wrong tiles. Every SetUp method hides it again.
	/// </summary>
	public void TurnOnRedCross()
	{

		if (!isAnswer) {
			redCrossSpriteObject.SetActive (true);
		}
	}

	/// <summary>
	/// Used when the tile should be both visible and clickable.
	/// </summary>
	public void ChangeToOption()
	{
		
		PutOptionInScreen ();
		OnOffCollider (true);
	}

	public void OnClickedOption()
	{
		// Passes the tile and the inner object sprite read straight from the component, not the
		// cached field.
		gameManager194AL.OnClickOption (this.gameObject, objectSpriteObject.GetComponent<UI2DSprite> ().sprite2D);
	}

	public void OnOffCollider(bool in_isOnOff)
	{
		// Requires a BoxCollider2D on the same GameObject as this script.
		GetComponent<BoxCollider2D> ().enabled = in_isOnOff;
	}

	/// <summary>
	/// Toggles the label child. PutOptionInScreen always turns it on.
	/// </summary>
	public void OnOffLabelParent(bool in_isOnOff)
	{
		optionLabelParent.SetActive (in_isOnOff);
	}

	/// <summary>
	/// Returns the inner object sprite chosen by the last setup.
	/// </summary>
	public Sprite ReturnObjectSprite()
	{
		return objectSpriteClass.sprite2D;
	}

	public Sprite ReturnOptionSprite()
	{
		return optionSpriteClass.sprite2D;
	}

	public Color ReturnOptionSpriteColor()
	{
		return optionSpriteClass.color;
	}

	/// <summary>
	/// The first four values follow the same order as answerShapeSpriteArray and the indices in
	/// remainedNotAnswerID.
	/// </summary>
	public enum ShapeType
	{
		CIRCLE,
		RECTANGLE,
		SQUARE,
		TRIANGLE,
		BROKEN_LINE,
		ROUNDED_EDGES,
		SWIRL
	}
}
