/*
 * Builds one choice tile for a shape puzzle: a SetUp method gives the tile a random frame colour
 * and size, a frame sprite (option) and a matching inner object sprite, marks it as answer or not,
 * and records its shape type and target position. SetUpNotAnswerOption fills remainedNotAnswerID
 * with the three shape IDs other than the answer, so a wrong choice never shows the answer's
 * shape. After setup, PutOptionInScreen or ChangeToOption moves the tile to the stored position
 * and scales it in. The hide methods set alpha to zero and switch off the BoxCollider2D, and
 * clicks are passed on to gameManager194.
 */
using UnityEngine;

/*
【注意】
・数字判断が int
・回答選択肢と回答以外の選択肢で処理分ける。選択肢にスクリプと適応させて判断の役割を与える
・回答選択肢に正解は変数で持たせておくだけ
・回答以外の選択肢で処理を分けることで、回答選択肢と同じ見た目を表現できる
・回答以外の選択肢は SetUpNotAnswerOption で処理を分けておいて、後は RemainedNotAnswerID で調整して同じ見た目を表現
*/

public class P26_OptionScript_194 : MonoBehaviour {
	// オブジェクトのSpriteを決める用のenum。それ以外のshapeが課題で出てくる場合は適当に追加していく 
    public enum ShapeType {CIRCLE,RECTANGLE,SQUARE,TRIANGLE,BROKEN_LINE,ROUNDED_EDGES,SWIRL};
    /// <summary>
    /// Written by each SetUp method; SetUpAnswerOption and SetUpNotAnswerOption leave it unchanged
    /// when their shape ID is unmatched.
    /// </summary>
    public ShapeType currentShapeType;
	// 回答選択肢か判別する用の bool
	public bool isAnswer;
	// 選択肢の位置を決めるための Vector3
	public Vector3 generatedPosition;
	// 四角形から飛び出してる棒の Sprite (棒以外の見えない部分) の GameObject。Spriteの変更で見えなくしたりを表現する
	public GameObject optionSpriteObject;
	// Option の Sprite クラスを持たせておく
	private UI2DSprite optionSpriteClass;
	// 選択肢のラベルをいじるための GameObject
	public GameObject optionLabelParent;
	// 四角形から飛び出してる棒 (見える部分) の Sprite の GameObject。Spriteの変更で見えなくしたりを表現する
	public GameObject objectSpriteObject;
	// Object の Sprite クラスを持たせておく
	private UI2DSprite objectSpriteClass;
	// 不正解の時に表示する赤バツの GameObject
	public GameObject redCrossSpriteObject;
	// スパイラルだけはシェイプがないので、直接代入する用
	public Sprite answerSpiralSprite;
	// 現在設定されている optionSprite
	public Sprite currentOptionSprite;
	// ゲームマネージャー
	public P26_GameManager_194 gameManager194;

	// あとはナンバールール問題用に、オブジェクトのスプライト配列を用意する
	public Sprite[] answerObjectCircleSpriteArray = new Sprite[2];
	/// <summary>
	/// Each two-element object array is indexed with randomObject (0 or 1), so both entries must be
	/// assigned in the inspector.
	/// </summary>
	public Sprite[] answerObjectRectangleSpriteArray = new Sprite[2];
	public Sprite[] answerObjectSquareSpriteArray = new Sprite[2];
	public Sprite[] answerObjectTriangleSpriteArray = new Sprite[2];
	public Sprite[] answerObjectSpiralSpriteArray = new Sprite[2];
	/// <summary>
	/// Used only by SetUpBrokenLinesOption, at the same randomObject index as the broken frame
	/// arrays below, so each frame stays paired with its object.
	/// </summary>
	public Sprite[] brokenObjectCircleSpriteArray = new Sprite[2];
	public Sprite[] brokenObjectRectangleSpriteArray = new Sprite[2];
	public Sprite[] brokenObjectSquareSpriteArray = new Sprite[2];
	public Sprite[] brokenObjectTriangleSpriteArray = new Sprite[2];

	// ナンバールール問題用の Option Sprite の配列
	public Sprite[] answerShapeSpriteArray = new Sprite[4];
	// 角丸四角形問題用の Option Sprite の配列
	public Sprite[] roundedEdgesSpriteArray = new Sprite[2];
	// ブロークンライン問題用の Option Sprite の配列
	public Sprite[] brokenCircleSpriteArray = new Sprite[2];
	/// <summary>
	/// Indexed by randomObject, not by randomShape; randomShape only picks which of these four
	/// arrays is used.
	/// </summary>
	public Sprite[] brokenRectangleSpriteArray = new Sprite[2];
	public Sprite[] brokenSquareSpriteArray = new Sprite[2];
	public Sprite[] brokenTriangleSpriteArray = new Sprite[2];

	// ナンバールールでの回答以外ので残ってるシェイプをここにセットする
	public int[] remainedNotAnswerID = new int[3];

	/// <summary>
	/// Start and Update do nothing; every SetUp method fetches its own UI2DSprite components, so
	/// any of them can be the first call.
	/// </summary>
	void Start () {
	}
	
	void Update () {
	}


	/// <summary>
	/// 回答選択肢をセットアップする。
	/// </summary>
	/// <param name="in_generatedPosition">生成する位置.</param>
	/// <param name="in_shapeID">シェイプのID.</param>
	public void SetUpAnswerOption(Vector3 in_generatedPosition, string in_shapeID){

		// Class Initialize
		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite>();
		// Both cached components are needed before the switch and SetUpObjectSpriteSize use them,
		// so this must stay at the top.
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

		// 回答かどうかの判別用
		isAnswer = true;

		// Only stored here; the tile is moved to this position later, by PutOptionInScreen.
		generatedPosition = in_generatedPosition;

		// ランダムな幅で四角を決める (大きさのランダムの最大と最小を決める）
		int randomWidth = Random.Range(100,121);
		// ランダムなオブジェクトを決める
		int randomObject = Random.Range(0,2);

		// 赤バツは表示されてたら隠しておく
		redCrossSpriteObject.SetActive(false);

		// 四角の色をランダムで決める
		optionSpriteObject.GetComponent<UI2DSprite>().color = new Color(
			Random.Range(0f,0.5f),
			Random.Range(0f,1f),
			Random.Range(0f,1f));
		
		// Answer IDs C, R, S and T map to frame indices 0 to 3. Any other string only logs, leaves
		// the previous sprites and shape type in place, and still rescales the object.
		switch(in_shapeID){
		case "C":
			
			// 四角形を表示。下の3つも同様。
			optionSpriteClass.sprite2D = answerShapeSpriteArray[0];
			// ランダムオブジェクトを表示
			objectSpriteClass.sprite2D = answerObjectCircleSpriteArray[randomObject];
			// ランダムサイズに
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);

			currentShapeType = ShapeType.CIRCLE;
			break;
		case "R":

			optionSpriteClass.sprite2D = answerShapeSpriteArray[1];
			objectSpriteClass.sprite2D = answerObjectRectangleSpriteArray[randomObject];
			// Rectangles are 50 units shorter than wide, e.g. randomWidth 110 gives 110 x 60; the
			// other shapes stay square.
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth - 50);

			currentShapeType = ShapeType.RECTANGLE;
			break;
		case "S":

			optionSpriteClass.sprite2D = answerShapeSpriteArray[2];
			objectSpriteClass.sprite2D = answerObjectSquareSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);

			currentShapeType = ShapeType.SQUARE;
			break;
		case "T":

			optionSpriteClass.sprite2D = answerShapeSpriteArray[3];
			objectSpriteClass.sprite2D = answerObjectTriangleSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);

			currentShapeType = ShapeType.TRIANGLE;
			break;
		default:
			Debug.Log("error in SetUp AnswerOption sprite: " + in_shapeID);
			break;
		}

		// Runs after the object sprite is chosen, because it sizes from that sprite's native
		// pixels.
		SetUpObjectSpriteSize();
	}


	/// <summary>
	/// 回答以外の選択肢をセットアップする。
	/// </summary>
	/// <param name="in_generatedPosition">In generated position.</param>
	/// <param name="in_shapeID">In shape I.</param>
	public void SetUpNotAnswerOption(Vector3 in_generatedPosition, string in_shapeID){

		// Class Initialize
		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite>();
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

		// A false flag here is what lets TurnOnRedCross show the cross on this tile.
		isAnswer = false;

		generatedPosition = in_generatedPosition;

		// ランダムな幅で四角を決める (大きさのランダムの最大と最小を決める）
		int randomWidth = Random.Range(100,121);
		// ランダムなシェイプを決める (0,1,2)
		int randomShape = Random.Range(0,3);
		// ランダムなオブジェクトを決める (0,1)
		int randomObject = Random.Range(0,2);

		// 赤バツは表示されてたら隠しておく
		redCrossSpriteObject.SetActive(false);

		// 四角の色をランダムで決める
		optionSpriteClass.color = new Color(
			Random.Range(0f,0.5f),
			Random.Range(0f,1f),
			Random.Range(0f,1f));

		// シェイプ (四角を外から飛び出てる棒) をランダムで決めて配置
		// シェイプをランダムで決めるところで、答え以外のシェイプIDを配置しなければならないので、switch分岐で答えのIDを分けておく
		switch(in_shapeID){
		// Each case lists the three IDs other than the answer's. For example, answer "R" stores
		// {0, 2, 3}, and randomShape 1 then picks 2, which is a square.
		case "C":
			SetUpRemaindedShapeID(1, 2, 3);
			break;
		case "R":
			SetUpRemaindedShapeID(0, 2, 3);
			break;
		case "S":
			SetUpRemaindedShapeID(0, 1, 3);
			break;
		case "T":
			SetUpRemaindedShapeID(0, 1, 2);
			break;
		// On an unknown ID the array keeps whatever it held from an earlier call, so the shape
		// below comes from those old values.
		default:
			Debug.Log("error in SetUp not answer option sprite: " + in_shapeID);
			break;
		}

		// 答え以外に割り振られたIDからそのシェイプを割り振っていく
		switch(remainedNotAnswerID[randomShape]){
		// IDs 0 to 3 use the same frame index, object array and sizing as the matching letter in
		// SetUpAnswerOption, so a wrong choice looks like an answer choice.
		case 0:
			optionSpriteClass.sprite2D = answerShapeSpriteArray[0];
			objectSpriteClass.sprite2D = answerObjectCircleSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);

			currentShapeType = ShapeType.CIRCLE;
			break;
		case 1:
			optionSpriteClass.sprite2D = answerShapeSpriteArray[1];
			objectSpriteClass.sprite2D = answerObjectRectangleSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth - 50);

			currentShapeType = ShapeType.RECTANGLE;
			break;
		case 2:
			optionSpriteClass.sprite2D = answerShapeSpriteArray[2];
			objectSpriteClass.sprite2D = answerObjectSquareSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);

			currentShapeType = ShapeType.SQUARE;
			break;
		case 3:
			optionSpriteClass.sprite2D = answerShapeSpriteArray[3];
			objectSpriteClass.sprite2D = answerObjectTriangleSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);

			currentShapeType = ShapeType.TRIANGLE;
			break;
		default:
			// Logs randomShape rather than the ID that failed to match.
			Debug.Log("error in SetUp AnswerOption sprite: " + randomShape);
			break;
		}
		SetUpObjectSpriteSize();
	}


	/// <summary>
	/// 切れ目の選択肢をセットアップする。
	/// </summary>
	/// <param name="in_generatedPosition">In generated position.</param>
	public void SetUpBrokenLinesOption(Vector3 in_generatedPosition){
		
		// Class Initialize
		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite>();
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

		// Broken-line choices are never the answer, so this tile can always get the red cross.
		isAnswer = false;

		// ランダムな幅で四角を決める (大きさのランダムの最大と最小を決める）
		int randomWidth = Random.Range(100,121);
		// ランダムなシェイプを決める (0,1,2,3)
		int randomShape = Random.Range(0,4);
		// ランダムなオブジェクトを決める (0,1)
		int randomObject = Random.Range(0,2);

		generatedPosition = in_generatedPosition;

		currentShapeType = ShapeType.BROKEN_LINE;

		// 四角の色をランダムで決める
		optionSpriteClass.color = new Color(
			Random.Range(0f,0.5f),
			Random.Range(0f,1f),
			Random.Range(0f,1f));
		// 赤バツは表示されてたら隠しておく
		redCrossSpriteObject.SetActive(false);

		// シェイプをランダムで決めて配置
		switch(randomShape){
		// Four shapes are picked here, and the same randomObject picks both the broken frame and
		// its object.
		case 0:
			optionSpriteClass.sprite2D = brokenCircleSpriteArray[randomObject];
			objectSpriteClass.sprite2D = brokenObjectCircleSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);
			break;
		case 1:
			optionSpriteClass.sprite2D = brokenRectangleSpriteArray[randomObject];
			objectSpriteClass.sprite2D = brokenObjectRectangleSpriteArray[randomObject];
			// Same sizing as the rectangle answer: width by width minus 50.
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth - 50);
			break;
		case 2:
			optionSpriteClass.sprite2D = brokenSquareSpriteArray[randomObject];
			objectSpriteClass.sprite2D = brokenObjectSquareSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);
			break;
		case 3:
			optionSpriteClass.sprite2D = brokenTriangleSpriteArray[randomObject];
			objectSpriteClass.sprite2D = brokenObjectTriangleSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);
			break;
		default:
			Debug.Log("error in SetUp broken line sprite: " + randomShape);
			break;
		}
		SetUpObjectSpriteSize();
	}


	/// <summary>
	///  角丸の選択肢をセットアップする。
	/// </summary>
	/// <param name="in_generatedPosition">In generated position.</param>
	public void SetUpRoundedEdgesOption(Vector3 in_generatedPosition){
		
		// Class Initialize
		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite>();
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

		// ランダムな値を割り振る
		isAnswer = false;
		int randomWidth = Random.Range(100,121);
		// Two outcomes: 0 is a rounded rectangle, 1 is a rounded square.
		int randomShape = Random.Range(0,2);
		int randomObject = Random.Range(0,2);

		generatedPosition = in_generatedPosition;

		currentShapeType = ShapeType.ROUNDED_EDGES;

		redCrossSpriteObject.SetActive(false);

		// 四角の色をランダムで決める
		optionSpriteClass.color = new Color(
			Random.Range(0f,0.5f),
			Random.Range(0f,1f),
			Random.Range(0f,1f));
		
		switch(randomShape){
		case 0:
			optionSpriteClass.sprite2D = roundedEdgesSpriteArray[0];
			// Rounded frames reuse the answer-set rectangle and square objects, because there is
			// no rounded object array.
			objectSpriteClass.sprite2D = answerObjectRectangleSpriteArray[randomObject];
			// Integer halving, e.g. 111 / 2 gives 55, so this rectangle is flatter than the
			// width-minus-50 ones.
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth / 2);
			break;
		case 1:
			optionSpriteClass.sprite2D = roundedEdgesSpriteArray[1];
			objectSpriteClass.sprite2D = answerObjectSquareSpriteArray[randomObject];
			SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);
			break;
		default:
			Debug.Log("error in SetUp rounded edges sprite: " + randomShape);
			break;
		}
		SetUpObjectSpriteSize();
	}


	/// <summary>
	///  スパイラルの選択肢をセットアップする。正解はない。
	/// </summary>
	/// <param name="in_generatedPosition">In generated position.</param>
	public void SetUpSwirlOption(Vector3 in_generatedPosition){
		// Debug trace on every swirl setup.
		Debug.Log("set up option swirl");
		// Class Initialize
		objectSpriteClass = objectSpriteObject.GetComponent<UI2DSprite>();
		optionSpriteClass = optionSpriteObject.GetComponent<UI2DSprite>();

		isAnswer = false;

		// 内部で使う変数を定義
		int randomObject = Random.Range(0,2);
		int randomWidth = Random.Range(100,121);
		generatedPosition = in_generatedPosition;

		currentShapeType = ShapeType.SWIRL;

		optionSpriteClass.color = new Color(
			Random.Range(0f,0.5f),
			Random.Range(0f,1f),
			Random.Range(0f,1f));

		// スパイラルはシェイプがないので対応するスプライトを直接入れる
		optionSpriteClass.sprite2D = answerSpiralSprite;
		objectSpriteClass.sprite2D = answerObjectSpiralSpriteArray[randomObject];

		// Hides any red cross left from an earlier round, as the other SetUp methods also do.
		redCrossSpriteObject.SetActive(false);
		SetUpOptionSpriteSize(optionSpriteObject, randomWidth, randomWidth);
		SetUpObjectSpriteSize();
	}
		


	/// <summary>
	/// ナンバールールの回答選択肢以外の番号のシェイプを３つ割り振る
	/// </summary>
	/// <param name="in_id1">In id1.</param>
	/// <param name="in_id2">In id2.</param>
	/// <param name="in_id3">In id3.</param>
	private void SetUpRemaindedShapeID(int in_id1, int in_id2, int in_id3) {
		// Overwrites all three slots, so values from the previous call never mix in.
		remainedNotAnswerID[0] = in_id1;
		remainedNotAnswerID[1] = in_id2;
		remainedNotAnswerID[2] = in_id3;
	}


	/// <summary>
	/// 外に見えてる棒 (object) のスプライトの大きさを設定する
	/// </summary>
	private void SetUpObjectSpriteSize(){
		// Resets the widget to the sprite's native pixel size first, so the 1.8 factor does not
		// build up over repeated setups. A native 50 x 30 becomes 90 x 54; 33 x 1.8 = 59.4 is cut
		// to 59 by the int cast.
		objectSpriteClass.MakePixelPerfect();
		float width = objectSpriteClass.width * 1.8f;
		float height = objectSpriteClass.height * 1.8f;
		objectSpriteClass.width = (int)width;
		objectSpriteClass.height = (int)height;
	}


	/// <summary>
	/// 四角 (option) のスプライトの大きさを設定する
	/// </summary>
	/// <param name="in_gameObject">In game object.</param>
	/// <param name="in_width">In width.</param>
	/// <param name="in_height">In height.</param>
	private void SetUpOptionSpriteSize(GameObject in_gameObject, int in_width, int in_height) {
		// Uses the passed object's own UI2DSprite instead of the cached field, so it fits any
		// widget; every call here passes optionSpriteObject.
		in_gameObject.GetComponent<UI2DSprite>().width = in_width;
		in_gameObject.GetComponent<UI2DSprite>().height = in_height;
	}






	/// <summary>
	/// Acts on the UI2DSprite of this tile's own GameObject, not on optionSpriteObject. The body is
	/// the same as TurnOptionInvisible: it hides the tile and turns off the collider so it cannot
	/// be clicked.
	/// </summary>
	public void ResetOptionOutOfScreen(){
		gameObject.GetComponent<UI2DSprite>().alpha = 0;
		OnOffCollider (false);
	}
	public void PutOptionInScreen(){
		// Starts at scale zero at the stored position so the 0.3-second TweenScale grows it to
		// full size. The collider is not enabled here, so use ChangeToOption to make the tile
		// clickable too.
		gameObject.transform.localPosition = generatedPosition;
		gameObject.transform.localScale = Vector3.zero; 
		gameObject.GetComponent<UI2DSprite> ().alpha = 1;
		TweenScale.Begin(gameObject, 0.3f, Vector3.one);
		OnOffLabelParent (true);
	}
	public void TurnOptionInvisible(){
		gameObject.GetComponent<UI2DSprite>().alpha = 0;
		OnOffCollider (false);
	}
	/// <summary>
	/// Only restores alpha; the collider is left as it was.
	/// </summary>
	public void TurnOptionVisible(){
		gameObject.GetComponent<UI2DSprite>().alpha = 1;
	}
	/// <summary>
	/// 不正解の時に消去する用に赤バツの表示をさせる (赤バツは各シェイプオブジェクトの子にしてあるので、シェイプに合わせて大きさが変わる
	/// </summary>
	public void TurnOnRedCross() {
		// An answer tile never shows the cross, even when asked.
		if (!isAnswer){
			redCrossSpriteObject.SetActive(true);
		}
	}
	/// <summary>
	/// Shows the tile first and then enables the collider, so it becomes clickable as it appears.
	/// </summary>
	public void ChangeToOption(){
		PutOptionInScreen ();
		OnOffCollider (true);
	}

	/// <summary>
	/// クリックされた時の処理 (選択肢ごとに答えや質問を返して判定するための関数を用意している. collider は全て付けてイベント付けない)
	/// </summary>	
	public void OnClickedOption(){
		// Sends this GameObject and the object sprite currently assigned, which is the value the
		// manager receives for judging the click.
		gameManager194.OnClickOption (gameObject, objectSpriteObject.GetComponent<UI2DSprite> ().sprite2D);
	}
	/// <summary>
	/// クリックの判定用にコライダーのOn Off をやるだけの関数
	/// </summary>
	/// <param name="in_isOnOff">In is on off.</param>
	public void OnOffCollider(bool in_isOnOff){
		// Requires a BoxCollider2D on this GameObject.
		gameObject.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
	}
	public void OnOffLabelParent(bool in_isOnOff){
		// Only PutOptionInScreen turns the label on, and nothing in this class turns it off.
		optionLabelParent.SetActive (in_isOnOff);
	}
}
