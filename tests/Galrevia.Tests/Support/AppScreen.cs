using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>What the app's screens share in a test: a tap on a button, the general message panel's and message boxes' text.</summary>
	public static class AppScreen
	{
		/// <summary>Taps the button (or another part a tap acts on) where it is drawn on the screen, at a user's aim off its centre
		/// (GameScene.Tap: NGUI's ray there picks what it meets); the tap must meet it.</summary>
		public static void Tap(Component button)
		{
			Tap(button.gameObject);
		}

		/// <summary>Taps the part (a button, a field, a picker) as Tap(UIButton) does; the tap must meet it.</summary>
		public static void Tap(GameObject part)
		{
			GameScene.Tap(part, off: GameScene.OffCentre);
			GameObject met = UICamera.hoveredObject;
			Xunit.Assert.True(met == part, "The tap on " + part.name + " met " + (met != null ? met.name : "nothing"));
		}

		/// <summary>Types the answer to the gate's question, or a wrong one, in its answer field and taps its submit, where drawn.</summary>
		public static void Answer(ParentalGateManager gate, bool right)
		{
			string asked = gate.verificationAnswers[System.Array.IndexOf(gate.verificationQuestions, gate.verificationQuestionTXT.text)];
			Type(gate.answerField.GetComponent<UIInput>(), right ? asked : (int.Parse(asked) + 1).ToString());
			Tap(gate.verifyPanel.transform.Find("SubmitButton").gameObject);
		}

		/// <summary>Types the text into the field as a user does: a tap where it is drawn (Tap) selects it, as NGUI selects what
		/// it presses, then the text typed is its value.</summary>
		public static void Type(UIInput field, string text)
		{
			Tap(field.gameObject);
			UICamera.selectedObject = field.gameObject;
			field.value = text;
		}

		/// <summary>Taps the uGUI part where its rectangle is drawn on the screen (through its canvas's camera; an overlay canvas's
		/// units are the screen's pixels), at a user's aim off its middle (GameScene.OffCentre): the pointer pressed a frame, as the
		/// EventSystem takes it, then released a frame; the press must select the part.</summary>
		public static void Tap(UnityEngine.UI.Selectable part)
		{
			RectTransform rect = (RectTransform)part.transform;
			Canvas canvas = part.GetComponentInParent<Canvas>();
			Vector2 at = RectTransformUtility.WorldToScreenPoint(canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera, rect.TransformPoint(rect.rect.center));
			Input.SetMousePosition(GameScene.Aimed(at + GameScene.OffCentre, part.name));
			Input.SetMouseButton(0, true);
			EngineLoop.RunFrames(1);
			GameObject met = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
			Input.SetMouseButton(0, false);
			EngineLoop.RunFrames(1);
			Xunit.Assert.True(met == part.gameObject, "The tap on " + part.name + " selected " + (met != null ? met.name : "nothing"));
		}

		/// <summary>Types the text into the uGUI field as a user does: a tap where it is drawn (Tap) selects it, then the text typed
		/// is its text.</summary>
		public static void Type(UnityEngine.UI.InputField field, string text)
		{
			Tap(field);
			field.text = text;
		}

		/// <summary>Picks the value from the drop-down as a user does: a tap where it is drawn (Tap) opens it, the value is chosen.</summary>
		public static void Pick(UIPopupList list, string value)
		{
			Tap(list.gameObject);
			list.value = value;
		}

		/// <summary>Taps, where it is drawn (Tap), the button in the holder that the scene wires to the handler of that name.</summary>
		public static void Tap(GameObject holder, string handler)
		{
			Tap(System.Array.Find(holder.GetComponentsInChildren<UIButton>(), button => button.onClick.Exists(call => call.methodName == handler)));
		}

		/// <summary>Taps the OK of the general message where it is drawn (Tap): the message goes.</summary>
		public static void CloseMessage(PanelGeneralMessageScript message)
		{
			Tap(message.transform.Find("OkButton").gameObject);
			EngineLoop.Run(1f);
			Xunit.Assert.False(message.gameObject.activeSelf);
		}

		public static string Title(PanelGeneralMessageScript panel)
		{
			return Scene.Get<UILabel>(panel, "lblTitle").text;
		}

		public static string Message(PanelGeneralMessageScript panel)
		{
			return Scene.Get<UILabel>(panel, "lblMessage").text;
		}

		/// <summary>A drag on the object as the UI camera sends it: press (where it is drawn), drag start, a move by (dx, dy), then
		/// drag end and release; both points on the screen.</summary>
		public static void Drag(GameObject dragged, float dx, float dy = 0f)
		{
			Vector3 press = GameScene.Aimed(UICamera.mainCamera.WorldToScreenPoint(dragged.transform.position), dragged.name);
			GameScene.Aimed(press + new Vector3(dx, dy, 0f), dragged.name + "'s release");
			UICamera.Notify(dragged, "OnPress", true);
			UICamera.Notify(dragged, "OnDragStart", null);
			UICamera.Notify(dragged, "OnDrag", new Vector2(dx, dy));
			EngineLoop.RunFrames(2);
			UICamera.Notify(dragged, "OnDragEnd", null);
			UICamera.Notify(dragged, "OnPress", false);
			EngineLoop.RunFrames(2);
		}

		/// <summary>The title and message of the newest universal message box.</summary>
		public static string[] LastMessageBox()
		{
			GameMessageBox[] boxes = Object.FindObjectsOfType<GameMessageBox>();
			GameMessageBox box = boxes[boxes.Length - 1];
			return new[] { Scene.Get<UILabel>(box, "titleLabel").text, Scene.Get<UILabel>(box, "messageLabel").text };
		}
	}
}
