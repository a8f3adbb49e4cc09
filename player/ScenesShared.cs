using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// The buttons many games share, each given by one rule to every game whose class holds its handler and whose own scene
	/// rule taps nothing to it (SharedButtons, once the game's scene is built): the reset button, the question's and the
	/// intro's audio buttons, and the story card's play button; and the adaptive frame's audio settings.
	/// </summary>
	public static partial class SceneBuilder
	{
		/// <param name="root">What the screen shows stands under (the UI camera, at the screen's middle: a place in it is in pixels
		/// from there): a button the scene holds is put under it.</param>
		static void SharedButtons(Component game, Transform root)
		{
			ResetButton(game, root);
			AudioButtons(game, root);
			StoryButton(game);
			AudioSettings();
		}

		/// <summary>The reset button: the game's own (resetButtonObject, which its code shows and hides), else one the scene holds
		/// for the handler under the UI camera; drawn 240 by 120 at the screen's lower left (as submit stands at its lower right),
		/// or, where the game's parts are drawn there, at the first place clear of them of: the right edge, the left edge, the
		/// upper left, the top; tapped to OnClickResetButton.</summary>
		static void ResetButton(Component game, Transform root)
		{
			const string handler = "OnClickResetButton";
			if (!Unwired(game, handler))
				return;
			GameObject button = FindField(game.GetType(), "resetButtonObject")?.GetValue(game) as GameObject ?? Child("ResetButton", root).gameObject;
			Vector3[] places = { new Vector3(-650f, -380f, 0f), new Vector3(800f, 120f, 0f), new Vector3(-750f, -140f, 0f), new Vector3(-750f, 440f, 0f), new Vector3(0f, 440f, 0f) };
			Vector3 place = places.Where(at => Clear(root, new Bounds(at, new Vector3(240f, 120f, 0f)), button)).DefaultIfEmpty(places[0]).First();
			SharedAt(button, root.TransformPoint(place), 240, 120, game, handler);
		}

		/// <summary>The audio buttons (no field of the code names them: the scene holds them under the UI camera): the intro's, the
		/// question's and the second question's, each drawn 120 square one below the other down the screen's left edge from its
		/// top (as pause stands at its top right), tapped to OnClickIntroAudio, OnClickQuestionAudio and OnClickQuestionAudio2.</summary>
		static void AudioButtons(Component game, Transform root)
		{
			string[] handlers = { "OnClickIntroAudio", "OnClickQuestionAudio", "OnClickQuestionAudio2" };
			for (int i = 0; i < handlers.Length; i++)
				if (Unwired(game, handlers[i]))
					SharedAt(Child(handlers[i], root).gameObject, root.TransformPoint(new Vector3(-860f, 440f - 140f * i, 0f)), 120, 120, game, handlers[i]);
		}

		/// <summary>The story card's play button, on the card its handler hides (storyCardPanel, panelStory, panelStoryCard; the
		/// black cover that P08's game button shrinks away), drawn at a button's size below its middle and tapped to its handler;
		/// only where the game's code shows the card.</summary>
		static void StoryButton(Component game)
		{
			foreach (string handler in new[] { "OnClickStoryPlayGameButton", "OnClickStoryButton", "OnClickStoryPlayButton", "OnClickGameButton" })
				foreach (string panel in new[] { "storyCardPanel", "panelStory", "panelStoryCard", "blackCoverSpriteObject" })
					if (Unwired(game, handler) && FindField(game.GetType(), panel)?.GetValue(game) is GameObject card && card != null && Shows(game.GetType(), panel))
						TappedAt(Child(handler, card.transform).gameObject, new Vector3(0f, -300f, 0f), (MonoBehaviour)game, handler);
		}

		/// <summary>The adaptive frame's pause menu (in adaptive-learning mode): its audio settings button, below Resume, Restart
		/// and Main Menu on its panel, tapped to ClickToOpenAudioSettings, its pressed look (taking no taps) drawn in its place; the audio settings
		/// panel's save button (no field names it) below its middle, tapped to ClickToSaveAndCloseAudioSettings.</summary>
		static void AudioSettings()
		{
			AdaptiveLearningPauseMenu menu = UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects()
				.SelectMany(top => top.GetComponentsInChildren<AdaptiveLearningPauseMenu>(true)).FirstOrDefault();
			if (menu == null || !Unwired(menu, nameof(AdaptiveLearningPauseMenu.ClickToOpenAudioSettings)))
				return;
			Transform panel = Get<GameObject>(menu, "pauseMenuPanelObject").transform;
			foreach (string look in new[] { "audioSettingButtonPressed", "audioSettingButtonClickable" })
				Get<GameObject>(menu, look).transform.SetParent(panel, false);
			GameObject pressed = Get<GameObject>(menu, "audioSettingButtonPressed");
			pressed.transform.localPosition = new Vector3(0f, -300f, 0f);
			(pressed.GetComponent<UIWidget>() ?? pressed.AddComponent<UISprite>()).SetDimensions(300, 120);
			TappedAt(Get<GameObject>(menu, "audioSettingButtonClickable"), new Vector3(0f, -300f, 0f), menu, nameof(AdaptiveLearningPauseMenu.ClickToOpenAudioSettings));
			TappedButton(Get<GameObject>(menu, "audioSettingPanelObject"), "SaveButton", new Vector3(0f, -300f, 0f), menu, nameof(AdaptiveLearningPauseMenu.ClickToSaveAndCloseAudioSettings));
		}

		/// <summary>The tutorial's steps, as many as given, each hidden until the game shows it.</summary>
		static void TutorialSteps(Component game, System.Collections.Generic.List<GameObject> steps, int count)
		{
			for (int i = 0; i < count; i++)
			{
				steps.Add(Child("TutorialStep" + i, game.transform).gameObject);
				steps[i].SetActive(false);
			}
		}

		/// <summary>A shared button drawn at the size given at its place in the world, tapped to the game's handler.</summary>
		static void SharedAt(GameObject button, Vector3 place, int width, int height, Component game, string handler)
		{
			Tapped(button, (MonoBehaviour)game, handler);
			button.transform.position = place;
			DrawnTappable(button, width, height);
		}

		/// <summary>Whether no part the scene draws (a widget or a collider, but the button's own and those spanning the screen) lies
		/// on the place (in pixels from the screen's middle, under the UI camera).</summary>
		static bool Clear(Transform root, Bounds place, GameObject button)
		{
			foreach (Component part in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(top => top.GetComponentsInChildren<Component>())
				.Where(c => c is UIWidget || c is Collider || c is Collider2D))
			{
				if (part.transform.IsChildOf(button.transform) || part is UIWidget { isVisible: false })
					continue;
				Bounds seen = part is Collider solid ? solid.bounds : part is Collider2D flat ? flat.bounds : default;
				Vector3[] corners = part is UIWidget widget ? widget.worldCorners : new[] { seen.min, seen.max };
				Bounds met = new Bounds(root.InverseTransformPoint(corners[0]), Vector3.zero);
				foreach (Vector3 corner in corners)
					met.Encapsulate(root.InverseTransformPoint(corner));
				met.extents = new Vector3(met.extents.x, met.extents.y, 1f);
				if (met.size.x > 0f && met.size.x < 1800f && met.size.y < 1000f && met.Intersects(new Bounds(place.center, new Vector3(place.size.x, place.size.y, 2f))))
					return false;
			}
			return true;
		}

		/// <summary>Whether the game's class holds the public handler (taking nothing) and no button or event trigger of its
		/// scene calls it.</summary>
		static bool Unwired(Component game, string handler)
		{
			MethodInfo method = game.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public, null, System.Type.EmptyTypes, null);
			if (method == null)
				return false;
			return !UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects()
				.SelectMany(root => root.GetComponentsInChildren<UIButton>(true).SelectMany(button => button.onClick)
					.Concat(root.GetComponentsInChildren<UIEventTrigger>(true).SelectMany(trigger => trigger.onClick.Concat(trigger.onPress).Concat(trigger.onRelease))))
				.Any(call => call.target == game && call.methodName == handler);
		}

		/// <summary>Whether the class's own code shows the object a field holds (field.SetActive(true)) in a method that runs:
		/// one the engine calls (Awake, Start, OnEnable), one its base class calls (an override: the frame's OnStart) or one its
		/// code calls.</summary>
		static bool Shows(System.Type type, string field)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				CodeLookups.Instruction[] code = CodeLookups.Read(method).ToArray();
				for (int i = 0; i + 2 < code.Length; i++)
					if (code[i].Member is FieldInfo shown && shown.Name == field && code[i + 1].Constant == 1
						&& code[i + 2].Member is MethodInfo { Name: nameof(GameObject.SetActive) }
						&& (new[] { "Awake", "Start", "OnEnable" }.Contains(method.Name) || method.GetBaseDefinition() != method || Calls(type, method.Name, true)))
						return true;
			}
			return false;
		}
	}
}
