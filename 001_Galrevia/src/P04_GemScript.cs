/*
 * Shows one gem in a puzzle and plays its split into two pieces. A SetUp method picks a gem shape
 * and viewing angle, rotates the gem, and records which pre-cut two-piece version belongs to each
 * of four cut slots. Later, RunGemSeparateAnimation turns a player answer into a slot and plays
 * the split. The SetUp methods, OffAllObjects and StartGemSeparateAnimation share angleID,
 * isOnly1Answer, is2AngleParent and angleArrangementList, so a SetUp call must come before the
 * animation. Piece resting positions are captured by SetUpInitialPositionForPieces and restored
 * through OffAllObjects, which every SetUp calls first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P04_GemScript : MonoBehaviour {

	/// <summary>
	/// When true, StartGemSeparateAnimation ignores the answer's cut slot and always splits the cut
	/// parent in slot 0.
	/// </summary>
	public bool isOnly1Answer;
	/// <summary>
	/// When true, the chosen cut parent is shown under angle1Parent or angle2Parent, picked by
	/// angleID and switched on before the split plays.
	/// </summary>
	public bool is2AngleParent;

	public GameObject mainParent;

	public GameObject angle1Parent;
	public GameObject angle2Parent;

	public GameObject mainSpriteObject;

	public GameObject angle1AECutParent;
	public GameObject angle1BFCutParent;
	public GameObject angle1CGCutParent;
	public GameObject angle1DHCutParent;

	public GameObject angle2AECutParent;
	public GameObject angle2BFCutParent;
	public GameObject angle2CGCutParent;
	public GameObject angle2DHCutParent;

	public GameObject nullDefaultObject;

	/// <summary>
	/// SetUpAngleArrangmentList leaves exactly four entries: index 0 for the A/E cut, 1 for B/F, 2
	/// for C/G and 3 for D/H, matching the indexes RunGemSeparateAnimation passes on. A null entry
	/// marks a cut with no separated version at that angle.
	/// </summary>
	public List<GameObject> angleArrangementList = new List<GameObject>();

	public int angleID;

	public P04_GameManager_250 gameManager_250;

	/// <summary>
	/// Cached in Awake from mainSpriteObject; OnOffMainSpriteVibrationAnimation starts or stops
	/// this tween by toggling its enabled flag.
	/// </summary>
	private TweenPosition mainSpriteTPositionClass;

	void Awake(){

		mainSpriteTPositionClass = mainSpriteObject.GetComponent<TweenPosition> ();
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	#region setups

	/// <summary>
	/// At angle 2 the gem is turned 45 degrees and every slot moves to the next cut. For example,
	/// slot 0 (answer A/E) shows angle1BFCutParent and slot 3 (D/H) shows angle1AECutParent. An
	/// angle other than 1 or 2 keeps the previous rotation and the previous list.
	/// </summary>
	public void SetUpBlueSquareGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = false;

		// Hides everything and resets piece positions before the new shape is arranged, so pieces
		// from a previous gem do not stay visible.
		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

			SetUpAngleArrangmentList (angle1AECutParent, angle1BFCutParent, angle1CGCutParent, angle1DHCutParent);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 45);

			SetUpAngleArrangmentList (angle1BFCutParent, angle1CGCutParent, angle1DHCutParent, angle1AECutParent);

		}

		// OffAllObjects switched mainParent off, so it and the main sprite are switched back on
		// last, once the rotation and the list are final.
		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpBlueRectangleGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = false;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 90);

			// Only the B/F and D/H slots are filled. The rectangle's two angles swap which cut
			// parent answers each pair.
			SetUpAngleArrangmentList (null, angle1BFCutParent, null, angle1DHCutParent);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

			SetUpAngleArrangmentList (null, angle1DHCutParent, null, angle1BFCutParent);

		}

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	/// <summary>
	/// On a single-answer gem, any letter pair splits slot 0 (angle1BFCutParent); the angle changes
	/// only the rotation.
	/// </summary>
	public void SetUpBlueTriangleGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, -90);

		}

		SetUpAngleArrangmentList (angle1BFCutParent, null, null, null);

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	/// <summary>
	/// Unlike most shapes, this rotates mainSpriteObject rather than mainParent. At angle 2 it uses
	/// the angle2 cut parents, which StartGemSeparateAnimation shows under angle2Parent.
	/// </summary>
	public void SetUpGreenCrossGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = false;

		// Set true here and in SetUpRedSunGem only.
		is2AngleParent = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainSpriteObject.transform.localRotation = Quaternion.Euler (0, 0, 0);

			SetUpAngleArrangmentList (angle1AECutParent, angle1BFCutParent, angle1CGCutParent, angle1DHCutParent);

		} else if (in_angleID == 2) {

			mainSpriteObject.transform.localRotation = Quaternion.Euler (0, 0, 45);

			SetUpAngleArrangmentList (angle2AECutParent, angle2BFCutParent, angle2CGCutParent, angle2DHCutParent);

		}

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpGreenDiamondGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = false;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 90);

			SetUpAngleArrangmentList (null, angle1DHCutParent, null, angle1BFCutParent);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

			SetUpAngleArrangmentList (null, angle1BFCutParent, null, angle1DHCutParent);

		}

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpGreenRoundedRectangleGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = false;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

			SetUpAngleArrangmentList (null, angle1BFCutParent, null, angle1DHCutParent);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 90);

			SetUpAngleArrangmentList (null, angle1DHCutParent, null, angle1BFCutParent);

		}

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpPurplePieGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

		} else if (in_angleID == 2) {

			// A 180-degree turn about Y mirrors the gem sideways instead of turning it in the
			// screen plane.
			mainParent.transform.localRotation = Quaternion.Euler (0, 180, 0);

		}

		SetUpAngleArrangmentList (angle1CGCutParent, null, null, null);

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpPurpleHexagonGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = false;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

			SetUpAngleArrangmentList (null, angle1BFCutParent, null, angle1DHCutParent);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 45);

			// Angle 2 moves the two valid cuts into the A/E and C/G slots, so the answers that
			// split this gem change with the angle.
			SetUpAngleArrangmentList (angle1BFCutParent, null, angle1DHCutParent, null);

		}

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpPurpleRhombusGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = false;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

			SetUpAngleArrangmentList (angle1AECutParent, null, angle1CGCutParent, null);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 180, 0);

			// The mirrored view swaps the A/E and C/G slots.
			SetUpAngleArrangmentList (angle1CGCutParent, null, angle1AECutParent, null);

		}

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	/// <summary>
	/// Four angles are accepted here. The cut is the same for all of them, so the angle only sets
	/// the rotation.
	/// </summary>
	public void SetUpYellowHouseGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 180);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

		} else if (in_angleID == 3) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, -90);

		} else if (in_angleID == 4) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 90);

		}

		SetUpAngleArrangmentList (angle1BFCutParent, null, null, null);

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpYellowStripeGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 45);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, -135);

		} else if (in_angleID == 3) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, -45);

		} else if (in_angleID == 4) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 135);

		}

		SetUpAngleArrangmentList (angle1AECutParent, null, null, null);

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpYellowLShapeGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 180);

		} else if (in_angleID == 3) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, -90);

		} else if (in_angleID == 4) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 90);

		}

		SetUpAngleArrangmentList (angle1CGCutParent, null, null, null);

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpRedHeartGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 180);

		} else if (in_angleID == 3) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 90);

		} else if (in_angleID == 4) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, -90);

		}

		SetUpAngleArrangmentList (angle1BFCutParent, null, null, null);

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpRedMoonGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 180);

		} else if (in_angleID == 3) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, -90);

		} else if (in_angleID == 4) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 90);

		}

		SetUpAngleArrangmentList (angle1DHCutParent, null, null, null);

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpRedTearDropGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 0);

		} else if (in_angleID == 2) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 180);

		} else if (in_angleID == 3) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, 90);

		} else if (in_angleID == 4) {

			mainParent.transform.localRotation = Quaternion.Euler (0, 0, -90);

		}

		SetUpAngleArrangmentList (angle1CGCutParent, null, null, null);

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	public void SetUpRedSunGem(int in_angleID){

		angleID = in_angleID;

		isOnly1Answer = false;

		is2AngleParent = true;

		OffAllObjects ();

		if (in_angleID == 1) {

			mainSpriteObject.transform.localRotation = Quaternion.Euler (0, 0, 0);

			SetUpAngleArrangmentList (angle1AECutParent, angle1BFCutParent, angle1CGCutParent, angle1DHCutParent);

		} else if (in_angleID == 2) {

			// Turned 23 degrees at angle 2, with cut parents taken from the angle2 set as in
			// SetUpGreenCrossGem.
			mainSpriteObject.transform.localRotation = Quaternion.Euler (0, 0, 23);

			SetUpAngleArrangmentList (angle2AECutParent, angle2BFCutParent, angle2CGCutParent, angle2DHCutParent);

		}

		mainParent.SetActive (true);
		OnOffMainSpriteObject (true);
	}

	#endregion

	public void OffAllObjects(){

		mainParent.SetActive (false);
		// Alpha is restored to 1 while hidden, so the next gem starts fully visible.
		mainParent.GetComponent<UIWidget> ().alpha = 1.0f;

		OffObjectIfNotNull (angle1Parent);
		OffObjectIfNotNull (angle2Parent);

		OffObjectIfNotNull (angle1AECutParent);
		OffObjectIfNotNull (angle1BFCutParent);
		OffObjectIfNotNull (angle1CGCutParent);
		OffObjectIfNotNull (angle1DHCutParent);
		OffObjectIfNotNull (angle2AECutParent);
		OffObjectIfNotNull (angle2BFCutParent);
		OffObjectIfNotNull (angle2CGCutParent);
		OffObjectIfNotNull (angle2DHCutParent);
	}

	/// <summary>
	/// Null cut slots are skipped, and a cut parent without P04_SeparatedGemScript is only
	/// deactivated. ResetPiecesPosition puts the pieces back at their stored positions and makes
	/// them transparent, ready for RunTweenAlpha.
	/// </summary>
	private void OffObjectIfNotNull(GameObject in_gameObject){

		if (in_gameObject != null) {
			
			in_gameObject.SetActive (false);

			if (in_gameObject.GetComponent<P04_SeparatedGemScript> () != null) {
				
				in_gameObject.GetComponent<P04_SeparatedGemScript> ().ResetPiecesPosition ();
			}
		}
	}

	/// <summary>
	/// Holds the same values as P04_SeparatedGemScript.SeparatedType but is a separate nested type;
	/// the piece fields there use their own enum, not this one.
	/// </summary>
	public enum SeparatedType{

		TOP,
		BOTTOM,
		LEFT,
		RIGHT,
		LEFT_TOP,
		RIGHT_TOP,
		LEFT_BOTTOM,
		RIGHT_BOTTOM
	}

	/// <summary>
	/// Records each existing cut parent's current piece positions as the ones ResetPiecesPosition
	/// restores. Calling it while pieces are spread apart would make the spread positions the new
	/// resting ones.
	/// </summary>
	public void SetUpInitialPositionForPieces(){

		CheckAndSetUpPiecesInitialPosition (angle1AECutParent);
		CheckAndSetUpPiecesInitialPosition (angle1BFCutParent);
		CheckAndSetUpPiecesInitialPosition (angle1CGCutParent);
		CheckAndSetUpPiecesInitialPosition (angle1DHCutParent);
		CheckAndSetUpPiecesInitialPosition (angle2AECutParent);
		CheckAndSetUpPiecesInitialPosition (angle2BFCutParent);
		CheckAndSetUpPiecesInitialPosition (angle2CGCutParent);
		CheckAndSetUpPiecesInitialPosition (angle2DHCutParent);
	}

	private void CheckAndSetUpPiecesInitialPosition(GameObject in_gameObject){

		if (in_gameObject != null) {
			
			if (in_gameObject.GetComponent<P04_SeparatedGemScript> () != null) {

				in_gameObject.GetComponent<P04_SeparatedGemScript> ().SetUpInitialPiecesPosition ();
			}
		}
	}

	/// <summary>
	/// Turning on resets the sprite's alpha to 1, because StartGemSeparateAnimation fades it to 0
	/// before hiding it.
	/// </summary>
	public void OnOffMainSpriteObject(bool in_isOn){

		mainSpriteObject.SetActive (in_isOn);

		if (in_isOn) {

			mainSpriteObject.GetComponent<UI2DSprite> ().alpha = 1.0f;
		}
	}

	/// <summary>
	/// Argument order fixes the index: AE, BF, CG and DH become entries 0 to 3.
	/// </summary>
	private void SetUpAngleArrangmentList(GameObject in_AEParent, GameObject in_BFParent, GameObject in_CGParent, GameObject in_DHParent){

		angleArrangementList.Clear ();

		angleArrangementList.Add (in_AEParent);
		angleArrangementList.Add (in_BFParent);
		angleArrangementList.Add (in_CGParent);
		angleArrangementList.Add (in_DHParent);
	}

	public void OnOffMainSpriteVibrationAnimation(bool in_isOn){

		mainSpriteTPositionClass.enabled = in_isOn;
	}

	/// <summary>
	/// Angle IDs other than 1 and 2 are ignored.
	/// </summary>
	public void OnOffAngleParent(int in_angleID, bool in_isOn){

		if (in_angleID == 1) {
			
			angle1Parent.SetActive (in_isOn);
		} else if (in_angleID == 2) {
			
			angle2Parent.SetActive (in_isOn);
		}
	}

	//gem separate animation in here

	public void RunGemSeparateAnimation(string in_userAnswer){
		
		Debug.Log ("run gem separate animation : " + in_userAnswer);

		// Pairs are tested in the order A/E, B/F, C/G, D/H and the first complete pair wins, so
		// "BFAE" gives cut 0. The check is case-sensitive, and letter order inside the string does
		// not matter. An answer with no full pair only logs and starts nothing.
		if (in_userAnswer.Contains ("A") && in_userAnswer.Contains ("E")) {

			StartCoroutine (StartGemSeparateAnimation (0));

		} else if (in_userAnswer.Contains ("B") && in_userAnswer.Contains ("F")) {

			StartCoroutine (StartGemSeparateAnimation (1));

		} else if (in_userAnswer.Contains ("C") && in_userAnswer.Contains ("G")) {

			StartCoroutine (StartGemSeparateAnimation (2));
		
		} else if (in_userAnswer.Contains ("D") && in_userAnswer.Contains ("H")) {

			StartCoroutine (StartGemSeparateAnimation (3));

		} else {

			Debug.Log ("error in on gem separate animation");
		}
	}

	/// <summary>
	/// The main sprite fades out over 0.3 seconds while the chosen cut parent's pieces fade in.
	/// After 0.5 seconds the main sprite is hidden and the pieces tween apart.
	/// </summary>
	private IEnumerator StartGemSeparateAnimation(int in_cutID){

		Debug.Log ("start gem separate animation with cutID: " + in_cutID + ", isOnlyAnswer: " + isOnly1Answer);

		TweenAlpha.Begin (mainSpriteObject, 0.3f, 0.0f);

		if (isOnly1Answer) {

			// Single-answer gems ignore in_cutID and always use slot 0.
			angleArrangementList [0].SetActive (true);

			angleArrangementList [0].GetComponent<P04_SeparatedGemScript> ().RunTweenAlpha ();

		} else {

			if (is2AngleParent) {

				// The cut parent sits under this angle parent, which must be active for it to
				// show.
				OnOffAngleParent (angleID, true);
			}

			// in_cutID (0 to 3) comes from RunGemSeparateAnimation and selects the cut parent
			// stored for that answer by the last SetUp call.
			angleArrangementList [in_cutID].SetActive (true);

			angleArrangementList [in_cutID].GetComponent<P04_SeparatedGemScript> ().RunTweenAlpha ();
		}
			
		yield return new WaitForSeconds (0.5f);

		// By now its alpha has faded to 0; the next OnOffMainSpriteObject(true) restores it.
		OnOffMainSpriteObject (false);

		if (isOnly1Answer) {

			angleArrangementList [0].SetActive (true);

			angleArrangementList [0].GetComponent<P04_SeparatedGemScript> ().RunTweenPosition ();
			
		} else {
			
			angleArrangementList [in_cutID].SetActive (true);

			angleArrangementList [in_cutID].GetComponent<P04_SeparatedGemScript> ().RunTweenPosition ();
		
		}
	}
}
