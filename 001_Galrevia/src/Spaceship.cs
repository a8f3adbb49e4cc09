/*
 * Runs a spaceship screen as a small state machine over TransitionModes, moving between a
 * zoomed-out view, a zoomed-in view of floors, a focused floor with a rotating gate, and a
 * selected floor with its item shop. SetUp must run first: it stores the CoinRewardSystem, applies
 * the cached server response to the floors and enters START. Clicks start tweens or a coroutine,
 * and their completion callbacks set the next mode; GoBackToPreviousMode undoes one step according
 * to the current mode. SetCurrentTransitionMode decides per mode which floor colliders and the
 * back button are live, and unlock or item-selection requests are forwarded to CoinRewardSystem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Spaceship : MonoBehaviour {

	/// <summary>
	/// The stored mode picks which floor colliders are live and what back or Escape does;
	/// TRANSITION_ANIMATION marks a tween in progress, during which the back button is disabled and
	/// every floor collider is off.
	/// </summary>
	public enum TransitionModes {
		NONE,
		LOADING,
		START,
		TRANSITION_ANIMATION,
		ZOOM_IN,
		FLOOR_FOCUSED,
		FLOOR_SELECTED,
		PURCHASING_ITEM
	}



	[Serializable]
	public class FloorData {
		[SerializeField] private string floorId;
		[SerializeField] private int unlockPrice;
		[SerializeField] private int initialPurchasePrice;
		[SerializeField] private int increasingPurchasePrice;

		public string GetFloorID() {
			return floorId;
        }

		public int GetUnlockPrice() {
			return unlockPrice;
		}

		public int GetInitialPurchasePrice() {
			return initialPurchasePrice;
        }

		public int GetIncreasingPurchasePrice() {
			return increasingPurchasePrice;
        }

    } // class.



	[SerializeField] private List<int> floorUnlockingPriceList;

	[Header("Some Baked Variables")]
	[SerializeField] private int shopColumnCount = 4;

	[Header("Moving To Floor Variables")]
	[SerializeField] private Transform spaceshipMoveToPoint;
	/// <summary>
	/// Turned on in START and off in ZOOM_IN; other modes leave it as it was.
	/// </summary>
	[SerializeField] private BoxCollider2D zoomInCollider; 
	[SerializeField] private float zoomingDuration = 0.5f;
	/// <summary>
	/// The zoomed-in local scale is (zoomInRate, zoomInRate, 1), an absolute target rather than a
	/// multiple of the initial scale; it is read once in Awake.
	/// </summary>
	[SerializeField] private float zoomInRate = 1.25f;
	[Space (10)]
	[SerializeField] private UIButton backButton;
	[SerializeField] private Transform floorGrid;
	[SerializeField] private Transform floorFocusPoint;
	[SerializeField] private Transform floorMoveToPoint;
	/// <summary>
	/// Shared by the floor grid return tween, the frame scaling, the sliding of the other floors
	/// and the focus coroutine, so these all take about the same time.
	/// </summary>
	[SerializeField] private float focusDuration = 0.2f;
	[SerializeField] private float floorMovingDuration = 0.5f;

	[Header("Purchase Item Variables")]
	[SerializeField] private SpaceshipGateProgressBar gateProgressBar;
	[SerializeField] private SpaceshipShop itemShop;
	[SerializeField] private SpaceshipGachapon gachapon;
	[SerializeField] private SpaceshipItemPreviewBoard itemPreviewBoard;

	[Header("Floor Variables")]
	[SerializeField] private List<SpaceshipFloor> floorList;
	[SerializeField] private List<Spaceship.FloorData> floorDataList;

	[Header("Effect Variables")]
	[SerializeField] private Transform effectContainerRef;
	[SerializeField] private GameObject giftBoxOpeningEffect;
	[SerializeField] private GameObject itemSwitchingEffect;

	[Header("Others")]
	[SerializeField] private ParticleSystem[] particles;
	[SerializeField] private GameObject frameTwoObject;
	[SerializeField] private float frameTwoObjectScalingRate = 0.8f;
	/// <summary>
	/// Hidden when a floor is focused and shown again once the focus-out tween ends.
	/// </summary>
	[SerializeField] private GameObject[] hiddenObjectsUponFocusingFloor;



	private GameObject thisGameObject;
	private Transform thisTransform;
	private Vector3 spaceshipOriginalPosition;
	private Vector3 floorGridOriginalLocalPosition;
	/// <summary>
	/// Set true as soon as zoom-in starts but cleared only when the zoom-out tween finishes, so a
	/// zoom-in request during either tween does nothing.
	/// </summary>
	private bool isZoomIn;
	private Vector3 zoomInVector;
	/// <summary>
	/// Set by OnSpaceshipFloorSelected or FocusSelectedFloor and cleared when backing out of
	/// FLOOR_FOCUSED or after the selected floor moves back; the FLOOR_FOCUSED case,
	/// ClickToCloseFloor and the item and shop forwarding methods dereference it, so they need a
	/// floor to be set.
	/// </summary>
	private SpaceshipFloor currentSelectedFloor;
	/// <summary>
	/// Null when floorDataList holds no entry with the selected floor's id.
	/// </summary>
	private Spaceship.FloorData currentSelectedFloorData;
	private int currentFloorUnlockingPriceIndex;
	private CoinRewardSystem coinRewardSystemRef;
	private string spaceshipID;
	private Vector3 spaceshipInitialScale;
	private Vector3 frameTwoObjectInitialScale;

	private Spaceship.TransitionModes currentTransitionMode;



	/// <summary>
	/// Positions, scales and the zoom vector are captured here, before any tween runs, so the
	/// zoom-out and focus-out tweens can return to them.
	/// </summary>
	private void Awake() {
		thisGameObject = gameObject;
		thisTransform = transform;
		zoomInVector = new Vector3(zoomInRate, zoomInRate, 1f);
		currentSelectedFloor = null;
		spaceshipOriginalPosition = thisTransform.position;
		spaceshipInitialScale = thisTransform.localScale;
		frameTwoObjectInitialScale = frameTwoObject.transform.localScale;
		currentFloorUnlockingPriceIndex = 0;
	} // func.



	/// <summary>
	/// The grid's local position is recorded here rather than in Awake; particles start shrunk and
	/// hidden, and the back button stays disabled until SetUp turns it on.
	/// </summary>
	private void Start() {
		floorGridOriginalLocalPosition = floorGrid.localPosition;

		for (int a = 0; a < particles.Length; ++a) {
			ParticleSystem particle = particles[a];
			particle.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			particle.gameObject.SetActive(false);

		} // loop.

		backButton.isEnabled = false;

	} // func.



	private const string QUIT_TO_SCENE_NAME = "PlanetSelectionMenuV3.1";
	/// <summary>
	/// Escape acts as the back button only while no request is processing, no message box or item
	/// preview is showing, the back button is enabled and no transition is running; it needs
	/// coinRewardSystemRef from SetUp.
	/// </summary>
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) == true && coinRewardSystemRef.IsProcessing() == false && coinRewardSystemRef.IsShowingMessageBox() == false 
			&& itemPreviewBoard.GetIsShowing() == false && backButton.isEnabled == true && currentTransitionMode != TransitionModes.TRANSITION_ANIMATION) {

			GoBackToPreviousMode();

		} // if.
	} // func.



	/// <summary>
	/// Floors are matched to the response by position, not by id: response floor b configures
	/// floorList[b], so floorList must be in the response's order and hold at least as many floors.
	/// If no spaceship in the response has spaceshipID, the floors are left as they were.
	/// </summary>
	public void SetUp(CoinRewardSystem coinRewardSystemRef, string spaceshipID) {
		this.coinRewardSystemRef = coinRewardSystemRef;
		this.spaceshipID = spaceshipID;

		CoinRewardSystem.SpaceshipResponse response = coinRewardSystemRef.GetCurrentSpaceshipResponse();

		for (int a = 0; a < response.data.spaceship.Length; ++a) {
			CoinRewardSystem.SpaceshipResponseData_Spaceship spaceship = response.data.spaceship[a];

			if (spaceship.spaceship_id == spaceshipID) {
				// Setup the floor.
				for (int b = 0; b < spaceship.floor.Length; ++b) {
					CoinRewardSystem.SpaceshipResponseData_Spaceship_Floor floorData = spaceship.floor[b];
					SpaceshipFloor floor = floorList[b];

					// Is Unlocked.
					if (floorData.locked == "0") {
						floor.Unlock();

					} // if.

					floor.SetUp(this, floorData.floor_id, floorData.items);

				} // loop.

			} // if.

		} // loop.

		// Get the Intro Panel
		if (CoinRewardSystem.GetIsFirstTimeToEnterCoinRewardSystem() == true) {
			// Loaded from Resources and parented to the UI root with worldPositionStays false, so
			// it keeps its prefab-local layout under that root.
			GameObject introSet = Instantiate(Resources.Load("Prefabs/CoinRewardSystemIntro")) as GameObject;
			introSet.transform.SetParent(coinRewardSystemRef.GetUiRoot().transform, false);
			CoinRewardSystem.OnEnteringCoinRewardSystem();

		} // if.

		SetCurrentTransitionMode(TransitionModes.START);
		backButton.isEnabled = true;

	} // func.



	/// <summary>
	/// Turns on the particles that Start hid.
	/// </summary>
	public void OnIntroductionPanelClosed() {
		for (int a = 0; a < particles.Length; ++a) {
			particles[a].gameObject.SetActive(true);

		} // loop.

    } // func.

	

	public void SetCurrentTransitionMode(Spaceship.TransitionModes currentMode) {
		EnableBackButton();
		currentTransitionMode = currentMode;

		// Every mode except TRANSITION_ANIMATION ends with the back button enabled, since it is
		// enabled before the switch. Gate colliders are live only in ZOOM_IN and door vault
		// colliders only in FLOOR_FOCUSED and PURCHASING_ITEM; NONE and LOADING change nothing
		// besides the stored mode.
		switch (currentMode) {
			case Spaceship.TransitionModes.START:
				zoomInCollider.gameObject.SetActive(true);

				// Floor.
				for (int a = 0; a < floorList.Count; ++a) {
					SpaceshipFloor floor = floorList[a];
					floor.DisableGateCollider();
					floor.DisableDoorVaultCollider();

				} // loop.

			break;

			case Spaceship.TransitionModes.TRANSITION_ANIMATION:
				DisableBackButton();

				// Floor.
				for (int a = 0; a < floorList.Count; ++a) {
					SpaceshipFloor floor = floorList[a];
					floor.DisableGateCollider();
					floor.DisableDoorVaultCollider();

				} // loop.

			break;

			case Spaceship.TransitionModes.FLOOR_SELECTED:
				// Floor.
				for (int a = 0; a < floorList.Count; ++a) {
					SpaceshipFloor floor = floorList[a];
					floor.DisableGateCollider();
					floor.DisableDoorVaultCollider();

				} // loop.

			break;

			case Spaceship.TransitionModes.ZOOM_IN:
				zoomInCollider.gameObject.SetActive(false);

				// Floor.
				for (int a = 0; a < floorList.Count; ++a) {
					SpaceshipFloor floor = floorList[a];
					floor.EnableGateCollider();
					floor.DisableDoorVaultCollider();

				} // loop.

				for (int a = 0; a < particles.Length; ++a) {
					// Particles go to full size here and back to 0.6 in the ZOOM_IN branch of
					// GoBackToPreviousMode.
					particles[a].transform.localScale = Vector3.one;
					
				} // loop.

			break;

			case Spaceship.TransitionModes.FLOOR_FOCUSED:
				// Floor.
				for (int a = 0; a < floorList.Count; ++a) {
					SpaceshipFloor floor = floorList[a];
					floor.DisableGateCollider();
					floor.EnableDoorVaultCollider();

				} // loop.

				// Needs currentSelectedFloor to be set before entering FLOOR_FOCUSED, as
				// FocusSelectedFloor does before starting the coroutine that sets this mode.
				currentSelectedFloor.GetGate().CallToShowTurningIndicator();

			break;

			case Spaceship.TransitionModes.PURCHASING_ITEM:
				// Floor.
				for (int a = 0; a < floorList.Count; ++a) {
					SpaceshipFloor floor = floorList[a];
					floor.DisableGateCollider();
					floor.EnableDoorVaultCollider();

				} // loop.

			break;

		} // switch.

    } // func.



	public void EnableBackButton() {
		backButton.isEnabled = true;

	} // func.



	public void DisableBackButton() {
		backButton.isEnabled = false;

	} // func.



	// This function is linked to by the UIButton.
	public void ClickToClose() {
		SpaceshipSoundController.InheritedInstance.PlayBackButtonSound();
		GoBackToPreviousMode();

	} // func.



	/// <summary>
	/// Undoes one step of the current mode; for FLOOR_SELECTED it only hides the gachapon indicator
	/// and closes the shop and leaves the mode unchanged, and for PURCHASING_ITEM the mode returns
	/// to FLOOR_SELECTED only once the gachapon has finished hiding.
	/// </summary>
	public void GoBackToPreviousMode() {
		switch (currentTransitionMode) {
			case Spaceship.TransitionModes.START:
				GameUtilZap.CreateAllBlocker(coinRewardSystemRef.GetUiRoot().transform);

				for (int a = 0; a < particles.Length; ++a) {
					particles[a].gameObject.SetActive(false);

				} // loop.

				SceneTransition.Instance.LoadScene(QUIT_TO_SCENE_NAME);

			break;

			case Spaceship.TransitionModes.ZOOM_IN:
				for (int a = 0; a < particles.Length; ++a) {
					// Restores the zoomed-out particle size set in Start before the ship starts
					// shrinking.
					particles[a].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
					
				} // loop.

				ClickToZoomOut();

			break;

			case Spaceship.TransitionModes.FLOOR_FOCUSED:
				// Entering TRANSITION_ANIMATION first disables the back button and all floor
				// colliders while the focus-out tweens run.
				SetCurrentTransitionMode(TransitionModes.TRANSITION_ANIMATION);
				// The indicator is hidden through currentSelectedFloor before that reference is
				// cleared.
				currentSelectedFloor.GetGate().HideTurningIndicator();
				currentSelectedFloor = null;

				gateProgressBar.Hide();
				// The grid tween uses local space (false) and returns the grid to the local
				// position recorded in Start, undoing the world-space shift made by
				// RunFocusingFloor; its completion callback restores ZOOM_IN.
				TweenPosition.Begin (floorGrid.gameObject, focusDuration, floorGridOriginalLocalPosition, false).SetOnFinished (OnSpaceshipFloorFocusOutComplete);
				TweenScale.Begin (frameTwoObject, focusDuration, frameTwoObjectInitialScale);

				for (int a = 0; a < floorList.Count; ++a) {
					SpaceshipFloor floor = floorList[a];
					// Each floor, including the ones slid away by 2000 units, returns over the
					// same focusDuration.
					floor.MoveBackToOriginal (focusDuration);
				}

			break;

			case Spaceship.TransitionModes.FLOOR_SELECTED:
				gachapon.HideTurningIndicator();
				itemShop.Close();

			break;

			case Spaceship.TransitionModes.PURCHASING_ITEM:
				gachapon.Hide(OnGachaponHiddenComplete);

			break;

        } // switch.

    } // func.



	/// <summary>
	/// Both tweens share zoomingDuration so they finish together, and only the scale tween carries
	/// the completion callback that moves on to ZOOM_IN.
	/// </summary>
	public void ClickToZoomIn() {
		if (isZoomIn == false) {
			SpaceshipSoundController.InheritedInstance.PlayZoomingInSound();

			SetCurrentTransitionMode(TransitionModes.TRANSITION_ANIMATION);
			isZoomIn = true;

			// true selects world space, so the ship moves to the world position of
			// spaceshipMoveToPoint.
			TweenPosition.Begin(thisGameObject, zoomingDuration, spaceshipMoveToPoint.position, true);
			TweenScale.Begin(thisGameObject, zoomingDuration, zoomInVector).SetOnFinished (OnZoomingInComplete);

		} // if.
    } // func.



	/// <summary>
	/// Edit buttons are hidden before the ship moves; isZoomIn stays true until
	/// OnZoomingOutComplete.
	/// </summary>
	public void ClickToZoomOut() {
		if (isZoomIn == true) {
			SetCurrentTransitionMode(TransitionModes.TRANSITION_ANIMATION);

			for (int a = 0; a < floorList.Count; ++a) {
				floorList[a].HideEditButtonObject();
				
			} // loop.

			TweenPosition.Begin(thisGameObject, zoomingDuration, spaceshipOriginalPosition, true);
			TweenScale.Begin(thisGameObject, zoomingDuration, spaceshipInitialScale).SetOnFinished (OnZoomingOutComplete);

        } // if.
    } // func.



	private void OnZoomingInComplete() {
		for (int a = 0; a < floorList.Count; ++a) {
			// Only unlocked floors get their edit button shown.
			if (floorList[a].GetIsUnlocked() == true) {
				floorList[a].ShowEditButtonObject();

			} // if.
		} // loop.

		SetCurrentTransitionMode(TransitionModes.ZOOM_IN);

	} // func.



	private void OnZoomingOutComplete() {
		isZoomIn = false;
		SetCurrentTransitionMode(TransitionModes.START);

    } // func.



	public void OnSpaceshipFloorFocusOutComplete() {
		for (int a = 0; a < hiddenObjectsUponFocusingFloor.Length; ++a) {
			hiddenObjectsUponFocusingFloor[a].SetActive(true);

        } // loop.

		SetCurrentTransitionMode(TransitionModes.ZOOM_IN);

	} // func.



	/// <summary>
	/// Ignored while a floor is already selected. The other floors are deactivated so only the
	/// chosen one moves to floorMoveToPoint in world space; the shop opens when that tween ends.
	/// </summary>
	public void OnSpaceshipFloorSelected(SpaceshipFloor selectedFloor) {
		if (currentTransitionMode == TransitionModes.FLOOR_SELECTED) {
			return;
		} // if.

		currentSelectedFloor = selectedFloor;

		for (int a = 0; a < floorList.Count; ++a) {
			SpaceshipFloor floor = floorList[a];

			if (floor != currentSelectedFloor) {
				floor.gameObject.SetActive(false);

			} // if.
		} // loop.

		SetCurrentTransitionMode(TransitionModes.TRANSITION_ANIMATION);
		TweenPosition.Begin(currentSelectedFloor.gameObject, floorMovingDuration, floorMoveToPoint.position, true).SetOnFinished (OnSelectedFloorMoveUpComplete);
		
	} // func.



	private void OnSelectedFloorMoveUpComplete() {
		SetCurrentTransitionMode(TransitionModes.FLOOR_SELECTED);

		string selectedFloorID = currentSelectedFloor.GetFloorID();
		// May be null; see GetFloorData.
		currentSelectedFloorData = GetFloorData(selectedFloorID);

		// The mode is already FLOOR_SELECTED when the shop is shown.
		itemShop.ShowItemShop(this, currentSelectedFloor);

	} // func.



	public void OnGachaponHiddenComplete() {
		SetCurrentTransitionMode(TransitionModes.FLOOR_SELECTED);

	} // func.



	/// <summary>
	/// Needs currentSelectedFloor; the floor goes back to its own GetOriginalPosition in world
	/// space, and the completion callback reactivates the hidden floors.
	/// </summary>
	public void ClickToCloseFloor() {
		SetCurrentTransitionMode(TransitionModes.TRANSITION_ANIMATION);
		itemShop.HideItemShop();
		TweenPosition.Begin(currentSelectedFloor.gameObject, floorMovingDuration, currentSelectedFloor.GetOriginalPosition(), true).SetOnFinished (OnSelectedFloorMoveBackComplete);

	} // func.



	public void OnSelectedFloorMoveBackComplete() {
		// The null check lets this callback run even if the selection was already cleared.
		if (currentSelectedFloor != null) {
			currentSelectedFloor.EnableButton();
			currentSelectedFloor.ShowEditButtonObject();
			currentSelectedFloor = null;

		} // if.

		for (int a = 0; a < floorList.Count; ++a) {
			SpaceshipFloor floor = floorList[a];
			// Reactivates the floors deactivated in OnSpaceshipFloorSelected.
			floor.gameObject.SetActive(true);
			
		} // loop.
		SetCurrentTransitionMode(TransitionModes.ZOOM_IN);

	} // func.



	/// <summary>
	/// Linear search; returns the first entry whose id equals floorID, or null when none does.
	/// </summary>
	public Spaceship.FloorData GetFloorData(string floorID) {
		for (int a = 0; a < floorDataList.Count; ++a) {
			Spaceship.FloorData floorData = floorDataList[a];

			if (floorData.GetFloorID() == floorID) {
				return floorData;

			} // if.
		} // loop.

		return null;

    } // func.



	public void FocusSelectedFloor(SpaceshipFloor selectedFloor) {
		currentSelectedFloor = selectedFloor;

		for (int a = 0; a < hiddenObjectsUponFocusingFloor.Length; ++a) {
			hiddenObjectsUponFocusingFloor[a].SetActive(false);

		} // loop.

		TweenScale.Begin (frameTwoObject, focusDuration, new Vector3 (frameTwoObjectScalingRate, frameTwoObjectScalingRate, 1f));

		// Floors above the selected one in world y slide up 2000 local units and floors below
		// slide down; the selected floor, at equal y, does not move.
		Vector3 otherFloorTransition = (Vector3.up * 2000f);

		for (int a = 0; a < floorList.Count; ++a) {
			Transform floorTransform = floorList [a].transform;

			if (floorTransform.position.y > selectedFloor.transform.position.y) {
				// An empty finish callback replaces any callback left on a reused tween component
				// by an earlier TweenPosition on the same floor, such as
				// OnSelectedFloorMoveBackComplete.
				TweenPosition.Begin (floorList[a].gameObject, focusDuration, floorTransform.localPosition + otherFloorTransition, false).SetOnFinished (() => {});

			} else if (floorTransform.position.y < selectedFloor.transform.position.y) {
				TweenPosition.Begin (floorList[a].gameObject, focusDuration, floorTransform.localPosition - otherFloorTransition, false).SetOnFinished (() => {});

			} // if.
		} // loop.

		// FLOOR_FOCUSED is set only when this coroutine ends.
		StartCoroutine (RunFocusingFloor (selectedFloor));

	} // func.



	private IEnumerator RunFocusingFloor(SpaceshipFloor selectedFloor) {
		Transform selectedFloorTransform = selectedFloor.transform;
		Vector3 targetPosition = floorFocusPoint.position;
		// Speed is the vertical gap divided by focusDuration, so the grid covers it in about
		// focusDuration: a floor at y 1 with the focus point at y -1 and focusDuration 0.2 gives 2
		// / 0.2 = 10 units per second.
		float moveSpeed = Mathf.Abs(targetPosition.y - selectedFloorTransform.position.y) / focusDuration;
		Vector3 moveVector = Vector3.up * moveSpeed;
		Vector3 scaleVector = new Vector3(2f, 2f, 1f);

		if (selectedFloorTransform.position.y > targetPosition.y) {
			do {
				// Yielding before each step spreads the move over frames; the loop watches the
				// floor's position, so it ends only if moving floorGrid moves the selected floor.
				yield return null;
				floorGrid.position -= moveVector * Time.deltaTime;
				// The floor's scale grows by 2 per second in x and y, so about 0.4 over a 0.2
				// second focus.
				selectedFloorTransform.localScale += scaleVector * Time.deltaTime;

			} while (selectedFloorTransform.position.y > targetPosition.y);

		} else if (selectedFloorTransform.position.y < targetPosition.y) {
			do {
				yield return null;
				floorGrid.position += moveVector * Time.deltaTime;
				selectedFloorTransform.localScale += scaleVector * Time.deltaTime;

			} while (selectedFloorTransform.position.y < targetPosition.y);

		} // if.

		// Snap the floor exactly onto the focus point.
		if (selectedFloorTransform.position.y > targetPosition.y) {
			floorGrid.position -= Vector3.up * (selectedFloorTransform.position.y - targetPosition.y);

		} else if (selectedFloorTransform.position.y < targetPosition.y) {
			// After an overshoot the leftover gap is closed in one step: if the downward loop
			// leaves the floor at y -1.03 against a target of -1, the grid moves up by 0.03.
			floorGrid.position += Vector3.up * (targetPosition.y - selectedFloorTransform.position.y);

		} // if.

		SetCurrentTransitionMode(TransitionModes.FLOOR_FOCUSED);

		// Both values come from response strings through int.Parse, which throws on text that is
		// not a whole number.
		int playerCoins = GetResponseProfileCoins();
		// The progress bar's maximum is the next floor's coin price of the selected spaceship
		// data.
		int purchasePrice = int.Parse(coinRewardSystemRef.GetSelectedSpaceshipData().next_floor_coin);
		gateProgressBar.SetCurrentMaximumValue(purchasePrice);
		gateProgressBar.SetCurrentProgressValue (0f, false, 0f);
		gateProgressBar.Show();

		SpaceshipFloorGate floorGate = selectedFloor.GetGate();

		// With fewer coins than the price the gate rotator is given playerCoins as its limit;
		// otherwise it is set unlimited.
		if (playerCoins < purchasePrice) {
			floorGate.SetRotatorLimitedValue (playerCoins);

		} else {
			floorGate.SetRotatorToUnlimitedValue();

		} // if.

		// From here the gate rotator drives the progress bar, and a full bar calls the floor's
		// OnOpeningGateProgressComplete.
		floorGate.SetCallbackToRotator (gateProgressBar.SetCurrentProgressValue);
		gateProgressBar.OnProgressCompleteCallback = selectedFloor.OnOpeningGateProgressComplete;

    } // func.



	/// <summary>
	/// Passes the values straight to the progress bar and plays the wheel sound on every call.
	/// </summary>
	public void OnFloorGateRotatingUpdate(float progressValue, bool hasAnimation, float animationDuration) {
		gateProgressBar.SetCurrentProgressValue (progressValue, hasAnimation, animationDuration);

		SpaceshipSoundController.InheritedInstance.PlayGateWheelTurningSound();

    } // func.



	public Vector3 GetFloorFocusPointPosition() {
		return floorFocusPoint.position;
	} // func.



	public void CloseGateProgressBar() {
		gateProgressBar.Hide();

	} // func.



	public void ResetGateProgressBar() {
		gateProgressBar.Reset();

	} // func.



	public SpaceshipGachapon GetGachapon() {
		return gachapon;

	} // func.



	public SpaceshipFloor GetCurrentSelectedFloor() {
		return currentSelectedFloor;

	} // func.



	public SpaceshipItemPreviewBoard GetItemPreviewBoard() {
		return itemPreviewBoard;

    } // func.



	public int GetShopColumnCount() {
		return shopColumnCount;

	} // func.



	public Spaceship.TransitionModes GetCurrentTransitionMode() {
		return currentTransitionMode;
    } // func.



	public void OnFloorUnlocked(SpaceshipFloor targetFloor, Action<bool, CoinRewardSystem.SpaceshipResponse> onCompleteCallback) {
		coinRewardSystemRef.PostToUnlockFloor (targetFloor.GetFloorID(), onCompleteCallback);

	} // func.



	/// <summary>
	/// Uses the selected floor's id together with the item id, so a floor must be selected.
	/// </summary>
	public void OnShopItemUnlocked(SpaceshipShopItem targetShopItem, Action<bool, CoinRewardSystem.SpaceshipResponse> onCompleteCallback) {
		coinRewardSystemRef.PostToUnlockItem (currentSelectedFloor.GetFloorID(), targetShopItem.GetItemID(), onCompleteCallback);

	} // func.



	/// <summary>
	/// Also keyed by the selected floor's id, so a floor must be selected.
	/// </summary>
	public void OnShopClosed(string[] itemIdArray, Action<bool, CoinRewardSystem.SpaceshipResponse> onCompleteCallback) {
		coinRewardSystemRef.PutToUpdateSelectedItems (currentSelectedFloor.GetFloorID(), itemIdArray, onCompleteCallback);

	} // func.



	/// <summary>
	/// Reads the coin count from the cached response, not a fresh request; int.Parse throws if it
	/// is not integer text.
	/// </summary>
	public int GetResponseProfileCoins() {
		return int.Parse (coinRewardSystemRef.GetCurrentSpaceshipResponse ().data.profile.coin);

	} // func.



	public CoinRewardSystem.SpaceshipResponseData_Spaceship_Floor GetResponseSpaceshipFloor(string floorID) {
		// Uses the spaceshipID stored by SetUp to find the spaceship, then the floor by id.
		return coinRewardSystemRef.GetCurrentSpaceshipResponse().data.GetSpaceship (spaceshipID).GetFloor (floorID);

	} // func.



	public CoinRewardSystem.SpaceshipResponseData_Spaceship_Floor GetResponseSpaceshipSelectedFloor() {
		return GetResponseSpaceshipFloor (currentSelectedFloor.GetFloorID());

	} // func.



	public CoinRewardSystem GetCoinRewardSystem() {
		return coinRewardSystemRef;

	} // func.



	public void ShowGiftBoxOpeningEffect(Vector3 spawnPosition, float effectScale = 1f) {
		ShowEffect(giftBoxOpeningEffect, spawnPosition, effectScale);
	} // func.



	public void ShowItemSwitchingEffect(Vector3 spawnPosition, float effectScale = 1f) {
		ShowEffect(itemSwitchingEffect, spawnPosition, effectScale);
	} // func.



	/// <summary>
	/// The copy is parented with worldPositionStays false and then placed at spawnPosition in world
	/// space; each child ParticleSystem's local scale is set to effectScale on every axis,
	/// replacing rather than multiplying its prefab scale.
	/// </summary>
	public void ShowEffect(GameObject referenceObject, Vector3 spawnPosition, float effectScale) {
		GameObject effectObject = Instantiate<GameObject>(referenceObject);
		effectObject.transform.SetParent(effectContainerRef, false);
		effectObject.transform.position = spawnPosition;

		Vector3 effectScaleVector = Vector3.one * effectScale;

		ParticleSystem[] particles = effectObject.GetComponentsInChildren<ParticleSystem>();
		for (int a = 0; a < particles.Length; ++a) {
			particles[a].transform.localScale = effectScaleVector;

		} // loop.

	} // func.



} // class.
