/*
 * Shows a modal message box built from a Resources prefab, with an icon picked by message type and
 * either an Okay button or Yes and No buttons. The two public static methods choose a prefab path
 * and pass to ShowMessageBox. ShowMessageBox finds or creates the UI root, instantiates the prefab
 * under it and calls Show on the new component. Show turns on the matching icons, fills the
 * labels, wires each button to the caller's callback followed by Close, and tweens the panel up to
 * full scale. Close tweens the panel back to zero and destroys the object after a short wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameMessageBoxV2 : MonoBehaviour {
	[Serializable]
	public class MessageIcon {
		/// <summary>
		/// Show activates iconObject when selectedType equals the requested type. Several entries
		/// may match and every match is activated, while icons that don't match keep the active
		/// state the prefab gives them.
		/// </summary>
		[SerializeField] MessageType selectedType;
		[SerializeField] GameObject iconObject;

		public MessageType GetSelectedType () {
			return selectedType;
		}
		public GameObject GetIconObject () {
			return iconObject;
		}
	}

	public enum MessageType {
		GOOD,
		WARNING,
		OFFLINE
	}

	/// <summary>
	/// The box is passed to the callback so the callback can act on the box that was clicked.
	/// </summary>
	public delegate void OnClickCallback(GameMessageBoxV2 messageBox);

	[SerializeField] GameObject panelBase;
	[SerializeField] MessageIcon[] messageIcons;

	[SerializeField] UILabel titleLabel;
	[SerializeField] UILabel messageLabel;
	[SerializeField] MessageType selectedMessageType;

	[SerializeField] UIButton okayButton;
	[SerializeField] UIButton yesButton;
	[SerializeField] UIButton noButton;
	
	public static GameMessageBoxV2 ShowMessageBoxWithOkay (MessageType messageType, string title, string message, OnClickCallback okayCallback = null) {
		return ShowMessageBox("Prefabs/GameMessageBoxV2_Okay", messageType, title, message, okayCallback, null, null);
	}

	public static GameMessageBoxV2 ShowMessageBoxWithYesAndNo (MessageType messageType, string title, string message, OnClickCallback yesCallback = null, OnClickCallback noCallback = null) {
		return ShowMessageBox("Prefabs/GameMessageBoxV2_YesNo", messageType, title, message, null, yesCallback, noCallback);
	}

	private static GameMessageBoxV2 ShowMessageBox (string prefabPath, MessageType messageType, string title, string message, OnClickCallback okayCallback = null, OnClickCallback yesCallback = null, OnClickCallback noCallback = null) {
		// An existing object with the GameMessageBoxV2 tag is reused as the parent, and the UiRoot
		// prefab is instantiated only when none is found.
		GameObject uiRoot = GameObject.FindGameObjectWithTag("GameMessageBoxV2");
		if(uiRoot == null) {
			uiRoot = Instantiate(Resources.Load("Prefabs/GameMessageBoxV2_UiRoot")) as GameObject;
		}
		GameObject gameMessageBoxObject = Instantiate(Resources.Load(prefabPath)) as GameObject;
		// Passing false as the second argument keeps the prefab's local position, rotation and
		// scale relative to the root instead of preserving its world placement.
		gameMessageBoxObject.transform.SetParent(uiRoot.transform, false);
		GameMessageBoxV2 messageBoxComponent = gameMessageBoxObject.GetComponent<GameMessageBoxV2>();
		messageBoxComponent.Show(messageType, title, message, okayCallback, yesCallback, noCallback);
		return messageBoxComponent;
	}

	public void Show (MessageType messageType, string title, string message, OnClickCallback okayCallback = null, OnClickCallback yesCallback = null, OnClickCallback noCallback = null) {
		selectedMessageType = messageType;
		for(int i = 0; i < this.messageIcons.Length; i++) {
			MessageIcon messageIcon = this.messageIcons[i];
			if(messageIcon.GetSelectedType() == this.selectedMessageType) {
				messageIcon.GetIconObject().SetActive(true);
			}
		}

		titleLabel.text = title;
		messageLabel.text = message;

		if(okayButton != null) {
			if(okayCallback != null) {
				// The callback is added before Close, and onClick runs its delegates in list
				// order, so the caller's code runs before the closing tween starts.
				okayButton.onClick.Add(new EventDelegate(delegate() { okayCallback(this); }));
			}
			okayButton.onClick.Add(new EventDelegate(Close));
		}

		if(yesButton != null) {
			if(yesCallback != null) {
				yesButton.onClick.Add(new EventDelegate(() => { yesCallback(this); }));
			}
			yesButton.onClick.Add(new EventDelegate(() => { this.Close(); }));
		}

		if(noButton != null) {
			if(noCallback != null) {
				noButton.onClick.Add(new EventDelegate(() => { noCallback(this); }));
			}
			noButton.onClick.Add(new EventDelegate(() => { this.Close(); }));
		}
		
		if(panelBase != null) {
			// The panel grows from the scale it has in the prefab up to one over 0.25 seconds.
			UITweener tween = TweenScale.Begin (panelBase, 0.25f, Vector3.one);
			tween.method = UITweener.Method.EaseInOut;
		}
	}

	public void Close () {
		StartCoroutine(RunClosing());
	}
	private IEnumerator RunClosing () {
		if(panelBase != null) {
			UITweener tween = TweenScale.Begin(panelBase, 0.25f, Vector3.zero);
			tween.method = UITweener.Method.EaseInOut;
		}

		// The wait of 0.33 seconds is longer than the 0.25 second shrink tween, so the object is
		// destroyed only after the tween has finished.
		yield return new WaitForSeconds(0.33f);
		Destroy(gameObject);
	}
}
