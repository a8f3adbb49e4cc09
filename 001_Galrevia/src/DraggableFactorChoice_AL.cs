/*
 * Lets a labelled UI choice be dragged into a left or right insert point, then animates it down
 * into that side or back out to the choice grid. SetUp must run before any press or push-out,
 * because those paths and the tween callbacks all read the stored game manager. On release, the
 * name of the current parent picks the side. The manager is asked whether that side is full and
 * records the choice. A 0.3 s tween to the parent's origin then runs, followed by a 0.5 s
 * world-space tween to that side's coin-in point, and then the matching insert call. PushOut
 * reuses the recorded side to tween to its coin-out point and returns the choice to the grid.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIDragDropItem))]
public class DraggableFactorChoice_AL : MonoBehaviour {

	[SerializeField]
	private 	UI2DSprite				choiceImage;
	[SerializeField]
	private 	UILabel					choiceLabel;
	[SerializeField]
	private 	Color					normalChoiceColor = Color.white;
	[SerializeField]
	private 	Color					wrongChoiceColor = Color.white;


	private 	GameManager_P300_AL		gameManagerRef;

	private 	UIDragDropItem			dragDropItemComponent;

	/// <summary>
	/// This is the parent recorded on each interactable press. Its name later chooses the coin-in
	/// point, the insert call and the PushOut target.
	/// </summary>
	private 	GameObject				currentContainerObject;

	/// <summary>
	/// Parent names are compared exactly. Any other parent counts as neither side, so a release
	/// there sends the choice back to the grid.
	/// </summary>
	private 	const string			LEFT_INSERT_POINT = "LeftInsertPoint";
	private 	const string			RIGHT_INSERT_POINT = "RightInsertPoint";

	private		GameObject				thisGameObject;
	private		Transform				thisTransform;



	// Use this for initialization
	void Awake () {
		thisGameObject = gameObject;
		thisTransform = transform;

		dragDropItemComponent = GetComponent<UIDragDropItem>();
	}

	/// <summary>
	/// Also brings the sprite and label to front depth.
	/// </summary>
	public void SetUp (GameManager_P300_AL gameManagerRef, string choiceText) {
		this.gameManagerRef = gameManagerRef;
		choiceLabel.text = choiceText;

		MoveToFront();
	}

	/// <summary>
	/// The label stays one depth above the sprite so the text draws over the image. This low pair
	/// is used once the choice drops into the burger.
	/// </summary>
	public void MoveToBehind () {
		choiceImage.depth = 2;
		choiceLabel.depth = 3;
	}

	public void MoveToFront () {
		choiceImage.depth = 15;
		choiceLabel.depth = 16;
	}

	public string GetChoiceLabel () {
		return choiceLabel.text;
	}

	public void ShowWrongWarning () {
		choiceImage.color = wrongChoiceColor;
	}

	public void ResetImage () {
		choiceImage.color = normalChoiceColor;
	}

	public void EnableDragging () {
		dragDropItemComponent.interactable = true;
	}

	public void DisableDragging () {
		dragDropItemComponent.interactable = false;
	}

	/// <summary>
	/// Called with true when the choice is picked up and false when it is released. A release
	/// decides the drop from whatever the choice is parented under at that moment.
	/// </summary>
	void OnPress (bool isPressed) {

		// If dragging is disabled, then ignore this function
		if (!dragDropItemComponent.interactable) {
			return;
		}

		// This is the grandparent's slot component, if any. When the choice is lifted, it is
		// re-enabled.
		FactorSlot parentSlot = thisTransform.parent.parent.GetComponent<FactorSlot>();

		currentContainerObject = thisTransform.parent.gameObject;

		if (!isPressed) { // Drop into burger
			bool canDrop = false;

			if (currentContainerObject.name == LEFT_INSERT_POINT) {
				if (!gameManagerRef.IsLeftBoxFull()) {
					canDrop = true;
					gameManagerRef.AddLeftFactorChoiceToList(this);
				}
			}
			else if (currentContainerObject.name == RIGHT_INSERT_POINT) {
				if (!gameManagerRef.IsRightBoxFull()) {
					canDrop = true;
					gameManagerRef.AddRightFactorChoiceToList(this);
				}
			}

			if (canDrop) {
				gameManagerRef.GetSoundManager().PlaySoundEffect(gameManagerRef.draggingDropSoundClip, 1.0f);

				TweenPosition tweener = TweenPosition.Begin(thisGameObject, 0.3f, Vector3.zero, false);
				tweener.SetOnFinished(DropDown);
			}
			else {
				thisTransform.SetParent(gameManagerRef.gridOfChoices.transform);
				gameManagerRef.gridOfChoices.repositionNow = true;
			}
		}
		else { // Drag Out
			gameManagerRef.GetSoundManager().PlaySoundEffect(gameManagerRef.draggingUpSoundClip, 1.0f);

			if (parentSlot != null) {
				parentSlot.EnableSlot();
			}

			thisTransform.SetParent(gameManagerRef.gridOfChoices.transform);
		}
	}

	void DropDown () {
		StartCoroutine(RunDroppingDown());
	}

	IEnumerator RunDroppingDown () {
		// Waits one frame instead of reparenting inside the tween's finish callback.
		yield return null;

		// Lifts the choice out of the insert point to its container's parent and sends it behind
		// before the fall.
		thisTransform.SetParent(thisTransform.parent.parent);
		MoveToBehind();

		Transform coinPoint = null;

		if (currentContainerObject.name == LEFT_INSERT_POINT) {
			coinPoint = gameManagerRef.leftCoinInPoint;
		}
		else if (currentContainerObject.name == RIGHT_INSERT_POINT) {
			coinPoint = gameManagerRef.rightCoinInPoint;
		}

		TweenPosition tweener = TweenPosition.Begin (thisGameObject, 0.5f, coinPoint.position, true);
		tweener.SetOnFinished(OnDropDownComplete);
	}

	void OnDropDownComplete () {
		if (currentContainerObject.name == LEFT_INSERT_POINT) {
			gameManagerRef.InsertCoinToLeftBox(this);
		}
		else if (currentContainerObject.name == RIGHT_INSERT_POINT) {
			gameManagerRef.InsertCoinToRightBox(this);
		}
	}

	/// <summary>
	/// Uses the container from the last press, so it only picks a point after a release into an
	/// insert point.
	/// </summary>
	public void PushOut () {

		Transform coinPoint = null;

		if (currentContainerObject.name == LEFT_INSERT_POINT) {
			coinPoint = gameManagerRef.leftCoinOutPoint;
		}
		else if (currentContainerObject.name == RIGHT_INSERT_POINT) {
			coinPoint = gameManagerRef.rightCoinOutPoint;
		}

		TweenPosition tweener = TweenPosition.Begin (thisGameObject, 0.5f, coinPoint.position, true);
		tweener.SetOnFinished(OnPushOutComplete);
	}

	/// <summary>
	/// Undoes MoveToBehind from the drop, then rejoins the grid and has it re-laid out.
	/// </summary>
	void OnPushOutComplete () {
		MoveToFront();

		thisTransform.SetParent(gameManagerRef.gridOfChoices.transform);
		gameManagerRef.gridOfChoices.repositionNow = true;
	}
}
