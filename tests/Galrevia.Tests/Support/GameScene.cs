using System;
using Galrevia.Player;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// A mini-game's scene opened through the player's SceneBuilder, and the steps every mini-game test takes:
	/// the tutorial dialog box, running until the round starts or ends, the result page.
	/// </summary>
	public static class GameScene
	{
		/// <summary>Opens the game's scene; with questionsServed the game asks the server instead of its dummy set.</summary>
		public static T Open<T>(bool adaptiveLearning = false, bool questionsServed = false) where T : Component
		{
			return (T)SceneBuilder.OpenGame(typeof(T), adaptiveLearning, questionsServed);
		}

		public static GameManager_ZapZapMath.GameStatus Status(GameManager_ZapZapMath game)
		{
			return Scene.Get<GameManager_ZapZapMath.GameStatus>(game, "currentGameStatus");
		}

		/// <summary>Waits for the tutorial dialog box, then answers it with its No button (skip the tutorial).</summary>
		public static void SkipTutorial(float maxSeconds = 10f)
		{
			TutorialDialog(maxSeconds).ClickNo();
		}

		/// <summary>Waits for the tutorial dialog box, then answers it with its Yes button (play the tutorial).</summary>
		public static void PlayTutorial(float maxSeconds = 10f)
		{
			TutorialDialog(maxSeconds).ClickYes();
		}

		static ConfirmationDialogBox TutorialDialog(float maxSeconds)
		{
			GameObject dialog = UiManager_ZapZapMath.Instance.GetTutorialDialogBox();
			ConfirmationDialogBox box = dialog.GetComponent<ConfirmationDialogBox>();
			if (!EngineLoop.RunUntil(() => dialog.activeSelf && box.onNoCallback != null, maxSeconds))
				throw new TimeoutException("The tutorial dialog box was not shown.");
			return box;
		}

		/// <summary>Adaptive-learning mode: waits for the instruction or a hint animation and taps its close button.</summary>
		public static void CloseHint(float maxSeconds = 20f)
		{
			AdaptiveLearningHintController hint = AdaptiveLearningManager.Instance.GetHintController();
			if (!EngineLoop.RunUntil(() => hint.GetIsPlayingHintAnimation(), maxSeconds))
				throw new TimeoutException("No instruction or hint animation was shown.");
			Scene.Get<UIButton>(hint, "closeButton").SendMessage("OnClick");
		}

		/// <summary>Drags the item onto the target as NGUI sends it: pressed, drag started, dragged, let go over the target, released.</summary>
		public static void DragOnto(GameObject item, GameObject target)
		{
			UICamera.Notify(item, "OnPress", true);
			UICamera.Notify(item, "OnDragStart", null);
			UICamera.Notify(item, "OnDrag", new Vector2(0f, -300f));
			UICamera.hoveredObject = target;
			UICamera.Notify(item, "OnDragEnd", null);
			UICamera.Notify(item, "OnPress", false);
			UICamera.hoveredObject = null;
		}

		/// <summary>
		/// Drags the item over the place as NGUI sends it (pressed, drag started, moved by the place's offset from what it
		/// drags, in screen pixels), makes the contacts there (the handler's own trigger handler called with each partner's
		/// collider), then lets go.
		/// </summary>
		public static void DragOver(GameObject item, GameObject place, GameObject handler, params GameObject[] partners)
		{
			Transform moved = item.GetComponent<UIDragObject>() != null ? item.GetComponent<UIDragObject>().target : item.transform;
			Vector3 offset = (place.transform.localPosition - moved.localPosition) / UIRoot.GetPixelSizeAdjustment(item);
			UICamera.Notify(item, "OnPress", true);
			UICamera.Notify(item, "OnDragStart", null);
			UICamera.Notify(item, "OnDrag", new Vector2(offset.x, offset.y));
			foreach (GameObject partner in partners)
				handler.SendMessage("OnTriggerEnter2D", partner.GetComponent<Collider2D>());
			UICamera.Notify(item, "OnDragEnd", null);
			UICamera.Notify(item, "OnPress", false);
		}

		public static bool RunUntilStarted(GameManager_ZapZapMath game, float maxSeconds = 10f)
		{
			return EngineLoop.RunUntil(() => Status(game) == GameManager_ZapZapMath.GameStatus.GAME_STARTED, maxSeconds);
		}

		public static bool RunToEnd(GameManager_ZapZapMath game, float maxSeconds = 300f)
		{
			return EngineLoop.RunUntil(() => Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED, maxSeconds);
		}

		/// <summary>The result page of this type (the normal or the adaptive-learning one) once it is shown (null until then).</summary>
		public static T ResultPage<T>() where T : Component
		{
			T page = UnityEngine.Object.FindObjectOfType<T>();
			return page != null && page.gameObject.activeInHierarchy ? page : null;
		}

		/// <summary>Runs until the result page of this type is shown.</summary>
		public static T RunUntilResultPage<T>(float maxSeconds = 10f) where T : Component
		{
			EngineLoop.RunUntil(() => ResultPage<T>() != null, maxSeconds);
			return ResultPage<T>();
		}
	}
}
