/*
 * Shows popup message boxes loaded from Resources prefabs, parents them under a given UIRoot,
 * sizes them to their text and tracks them in a static list. The Create methods call
 * ShowSmartMessageBoxUniversal, which instantiates the prefab, sets the text and panel depth,
 * sizes the box and registers it. The Create methods then assign the button actions, using Close
 * when the caller passes none. None of these methods calls Show. Show plays the TweenScale
 * forward. Close plays it in reverse, then after the tween's duration HideThis runs
 * onMessageBoxClosed and destroys and unregisters the box. Buttons go through SelectYes, SelectNo
 * and SelectOkay, and Escape triggers the No action, or else the Okay action.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Show and Close fetch the TweenScale with GetComponent, so this attribute guarantees that it
/// exists.
/// </summary>
[RequireComponent(typeof(TweenScale))]
/// <summary>
/// Script utility used for displaying message for generic user - overlaying the game screen contents with custom message box.
/// </summary>
public class MessageBoxForEvraRa : MonoBehaviour {
	[SerializeField] UILabel[] labels;
	[SerializeField] UIPanel panelForDepth;
	[SerializeField] UI2DSprite panelForHeight;
	[SerializeField] UILabel labelForAutoSize;
	[SerializeField] bool autoSizeBasedOnText;

	public System.Action actionForYes;
	public System.Action actionForNo;
	public System.Action actionForOkay;

	public System.Action onMessageBoxClosed;
	[SerializeField] bool isBackButtonEnabled = true;
	/// <summary>
	/// When this is true, each Select method clears its action after running it, so a second press
	/// of the same button does nothing. Setting it to false keeps the actions for repeated presses.
	/// </summary>
	private bool isActionTriggeredOnce = true;

	/// <summary>
	/// This list is shared by every instance and is created on the first call to
	/// ShowSmartMessageBoxUniversal.
	/// </summary>
	private static List<MessageBoxForEvraRa> messageBoxList;

	/// <summary>
	/// isAnimating is true while the show or close tween runs and blocks Escape during that time.
	/// Once Close has started, nothing sets it back to false.
	/// </summary>
	private bool isAnimating;
	private bool isClosing;

	public delegate void OnClickCallback(MessageBoxForEvraRa messageBox);

	private void Update () {
		// Escape prefers the No action and falls back to Okay. Unlike the Select methods, it never
		// clears the action it calls.
		if(isBackButtonEnabled && isAnimating == false && Input.GetKeyDown(KeyCode.Escape)) {
			if(actionForNo != null) {
				actionForNo.Invoke();
			} else if(actionForOkay != null) {
				actionForOkay.Invoke();
			}
		}
	}

	public void SelectYes() {
		if(actionForYes != null) {
			actionForYes.Invoke();

			// For example, a double click on a button whose action is Close invokes Close only
			// once.
			if(isActionTriggeredOnce == true) {
				actionForYes = null;
			}
		}
	}

	public void SelectNo() {
		if(actionForNo != null) {
			actionForNo.Invoke();

			if(isActionTriggeredOnce == true) {
				actionForNo = null;
			}
		}
	}

	public void SelectOkay() {
		if(actionForOkay != null) {
			actionForOkay.Invoke();

			if (isActionTriggeredOnce == true) {
				actionForOkay = null;
			}
		}
	}

	public void Show () {
		isAnimating = true;

		gameObject.SetActive (true);
		
		TweenScale tweenScale = GetComponent<TweenScale>();
		// Resetting first makes the tween start from its beginning value even if it was played in
		// reverse before.
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		// The callback is invoked by method name as a string, so renaming
		// OnShowingAnimationComplete or HideThis breaks the call without a compile error.
		Invoke("OnShowingAnimationComplete", tweenScale.duration);
	}

	private void OnShowingAnimationComplete () {
		isAnimating = false;
	}
	
	public void Close () {
		isClosing = true;
		isAnimating = true;

		TweenScale tweenScale = this.GetComponent<TweenScale>();
		tweenScale.PlayReverse();
		Invoke("HideThis", tweenScale.duration);
	}

	private void HideThis () {
		if(onMessageBoxClosed != null) {
			onMessageBoxClosed();
		}
		DestroyMessageBox (this);
	}

	public UILabel[] GetLabels () {
		return labels;
	}

	public bool GetIsClosing () {
		return isClosing;
	}

	/// <summary>
	/// Instantiates the message box, forces the message box to close once the player press the okay button.
	/// </summary>
	/// <returns>The message box.</returns>
	/// <param name="uiRootRef">UI root reference.</param>
	/// <param name="message">Message.</param>
	public static MessageBoxForEvraRa CreateSmartMessageBoxUniversalWithOkay (UIRoot uiRootRef, string message, System.Action actionForOkay = null) {
		// Produces a one-button box with the localized "OK" label and a button width of 400.
		return CreateSmartMessageBoxUniversalWithOneButton(uiRootRef, message, GameSetting.GetLocalizedString("OK"), 400f, actionForOkay);
	}

	/// <summary>
	/// Instantiates the message box, forces the message box to close once the player press the yes or no button.
	/// </summary>
	/// <returns>The message box.</returns>
	/// <param name="uiRootRef">UI root reference.</param>
	/// <param name="message">Message.</param>
	public static MessageBoxForEvraRa CreateSmartMessageBoxUniversalWithYesNo (UIRoot uiRootRef, string message, System.Action actionForYes = null, System.Action actionForNo = null) {
		MessageBoxForEvraRa selfMessageBoxComponent = ShowSmartMessageBoxUniversal("Prefabs/MessageBoxForEvraRa_GeneralMessage_YesNo", uiRootRef, message);
		if(actionForYes != null) {
			selfMessageBoxComponent.actionForYes = actionForYes;
		} else {
			// When no action is given, Yes or No simply closes the box.
			selfMessageBoxComponent.actionForYes = selfMessageBoxComponent.Close;
		}
		if(actionForNo != null) {
			selfMessageBoxComponent.actionForNo = actionForNo;
		} else {
			selfMessageBoxComponent.actionForNo = selfMessageBoxComponent.Close;
		}
		return selfMessageBoxComponent;
	}

	/// <summary>
	/// Instantiates the message box, forces the message box to close once the player press the single button.
	/// </summary>
	/// <returns>The message box.</returns>
	/// <param name="uiRootRef">UI root reference.</param>
	/// <param name="message">Message.</param>
	public static MessageBoxForEvraRa CreateSmartMessageBoxUniversalWithOneButton (UIRoot uiRootRef, string message, string buttonLabel, float buttonWidth, System.Action actionForOkay = null) {
		MessageBoxForEvraRa selfMessageBoxComponent = ShowSmartMessageBoxUniversal("Prefabs/MessageBoxForEvraRa_GeneralMessage_OK", uiRootRef, message);

		// The prefab must contain the path ButtonContainer/Button_OK with a Label child, or the
		// lookups that follow fail.
		Transform button_ok = selfMessageBoxComponent.transform.Find("ButtonContainer/Button_OK");
		UIWidget buttonWidget = button_ok.GetComponent<UIWidget>();
		// The anchors sit at the horizontal centre (0.5) with offsets of plus and minus half the
		// width. For example, a width of 400 gives offsets of -200 and +200, which makes a centred
		// button 400 wide.
		float halfButtonWidth = buttonWidth * 0.5f;
		buttonWidget.leftAnchor.Set(0.5f, -halfButtonWidth);
		buttonWidget.rightAnchor.Set(0.5f, halfButtonWidth);
		UILabel buttonLabelComponent = button_ok.Find("Label").GetComponent<UILabel>();
		buttonLabelComponent.text = buttonLabel;

		if(actionForOkay != null) {
			selfMessageBoxComponent.actionForOkay = actionForOkay;
		} else {
			selfMessageBoxComponent.actionForOkay = selfMessageBoxComponent.Close;
		}
		return selfMessageBoxComponent;
	}

	public static MessageBoxForEvraRa ShowSmartMessageBoxUniversal (string prefabPath, UIRoot uiRootRef, string message) {
		// Instantiate the prefab
		GameObject messageBoxInstance = Instantiate(Resources.Load(prefabPath)) as GameObject;
		messageBoxInstance.transform.SetParent(uiRootRef.transform, false);

		// Set up the message box script
		MessageBoxForEvraRa selfMessageBoxComponent = messageBoxInstance.GetComponent<MessageBoxForEvraRa>();
		selfMessageBoxComponent.SetUp(message, GameSetup.UI_PANEL_DEPTH_OF_POP_UP_MESSAGE_BOX);
		// The box is given 421 units of height on top of the text and is capped at 1720 units.
		selfMessageBoxComponent.SetAutoHeightBasedOnMessage(421, 1720);

		if(messageBoxList == null) {
			messageBoxList = new List<MessageBoxForEvraRa>();
		}
		messageBoxList.Add(selfMessageBoxComponent);
		return selfMessageBoxComponent;
	}

	private void SetUp (string message, int uiDepth) {
		this.labelForAutoSize.text = message;
		this.panelForDepth.depth = uiDepth;
	}

	public MessageBoxForEvraRa SetAutoHeightBasedOnMessage (int extraHeightForBoxResizingBasedOnMessage, int maximumBoxHeight) {
		// For example, a label height of 300 gives a panel height of 721. A label height of 1500
		// would give 1921, which is above 1720, so the panel is capped at 1720, the label is set
		// to 1299 and the label switches to shrinking its content to fit.
		this.panelForHeight.height = this.labelForAutoSize.height + extraHeightForBoxResizingBasedOnMessage;

		if(this.panelForHeight.height > maximumBoxHeight) {
			this.panelForHeight.height = maximumBoxHeight;

			this.labelForAutoSize.height = maximumBoxHeight - extraHeightForBoxResizingBasedOnMessage;
			this.labelForAutoSize.overflowMethod = UILabel.Overflow.ShrinkContent;
		}
		return this;
	}

	public MessageBoxForEvraRa SetIsActionTriggeredOnce (bool isActionTriggeredOnce) {
		this.isActionTriggeredOnce = isActionTriggeredOnce;
		return this;
	}

	public MessageBoxForEvraRa SetIsBackButtonEnabled (bool isBackButtonEnabled) {
		this.isBackButtonEnabled = isBackButtonEnabled;
		return this;
	}

	public static void DestroyMessageBox (MessageBoxForEvraRa messageBox) {
		Destroy (messageBox.gameObject);
		// Destroy takes effect later in the frame, while the box is removed from the list straight
		// away.
		messageBoxList.Remove (messageBox);
	}

	public static bool HasMessageBox () {
		if(messageBoxList != null) {
			return (messageBoxList.Count > 0);
		}
		return false;
	}

	public static void CloseAllMessageBoxes () {
		if(HasMessageBox() == true) {
			// Close removes nothing from the list until HideThis runs after the tween, so this
			// index loop sees every box. The isClosing check skips boxes that are already closing,
			// and the null check skips destroyed boxes.
			for(int i = 0; i < messageBoxList.Count; i++) {
				MessageBoxForEvraRa messageBox = messageBoxList[i];
				if(messageBox != null && messageBox.GetIsClosing() == false) {
					messageBox.Close();
				}
			}
		}
	}
}
