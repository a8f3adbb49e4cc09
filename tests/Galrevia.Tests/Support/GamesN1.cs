using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// What the tests of group N1 share: a question reply served in the shape the games read, the tutorial skipped,
	/// one answer judged (the progress bar's slot shows right or wrong), play to the end and the result page.
	/// </summary>
	public static class GamesN1
	{
		/// <summary>A tap 20 screen pixels off a P10 cell's centre, on its side away from the others in play (the cells spawn in a
		/// pile that no physics solver spreads, and the one nearest the pointer takes the tap).</summary>
		public static void TapCell(Component cell, IEnumerable<Component> inPlay)
		{
			Vector3 pile = Vector3.zero;
			int count = 0;
			foreach (Component each in inPlay)
			{
				pile += each.transform.position;
				count++;
			}
			Vector2 away = cell.transform.position - pile / count;
			GameScene.Tap(cell.gameObject, 0f, away != Vector2.zero ? away.normalized * 20f : GameScene.OffCentre);
		}

		/// <summary>Serves the game's question request with these questions (JSON array) at difficulty 1 (or another) and points the game at it.</summary>
		public static LocalServer Serve(string planetID, string questions, string difficulty = "1")
		{
			string reply = "{\"status\":\"success\",\"data\":{\"planet\":{\"id\":\"" + planetID + "\",\"name\":\"Planet " + planetID
				+ "\"},\"status\":{\"difficulty\":\"" + difficulty + "\",\"star\":\"0\",\"top_score\":\"0\"},\"planet_top_score\":[],\"questions\":" + questions + "}}";
			LocalServer server = new LocalServer(r => r.Path.EndsWith("/game/play/" + planetID) ? reply : "{\"status\":\"success\"}");
			GameSetting.ChangeDomainName(server.Url);
			return server;
		}

		/// <summary>Questions given as question and answer pairs, ids 1, 2, ...</summary>
		public static string Questions(params string[] questionAnswerPairs)
		{
			List<string> items = new List<string>();
			for (int i = 0; i + 1 < questionAnswerPairs.Length; i += 2)
				items.Add("{\"id\":\"" + (i / 2 + 1) + "\",\"question\":\"" + questionAnswerPairs[i] + "\",\"answer\":\"" + questionAnswerPairs[i + 1] + "\"}");
			return "[" + string.Join(",", items) + "]";
		}

		/// <summary>One question of a reply, from field and value pairs.</summary>
		public static string Question(params string[] fieldValuePairs)
		{
			List<string> fields = new List<string>();
			for (int i = 0; i + 1 < fieldValuePairs.Length; i += 2)
				fields.Add("\"" + fieldValuePairs[i] + "\":\"" + fieldValuePairs[i + 1] + "\"");
			return "{" + string.Join(",", fields) + "}";
		}

		/// <summary>Serves a question five times over (JSON array).</summary>
		public static string FiveOf(string question)
		{
			return "[" + string.Join(",", question, question, question, question, question) + "]";
		}

		/// <summary>Serves the game's question request with this question (fields and values) five times over.</summary>
		public static LocalServer ServeFiveTimes(string planetID, params string[] fieldValuePairs)
		{
			return Serve(planetID, FiveOf(Question(fieldValuePairs)));
		}

		/// <summary>Taps the question window's right arrow where it is drawn the given times, then its left arrow the times given
		/// back (each two frames apart), then submit (M1Games.TapButton: each tap meets its button).</summary>
		public static Action TapThenSubmit(int taps, GameObject window, GameObject submit, int back = 0)
		{
			return () =>
			{
				for (int i = 0; i < taps + back; i++)
				{
					M1Games.TapButton(window, i < taps ? "TapOnRight" : "TapOnLeft");
					EngineLoop.RunFrames(2);
				}
				M1Games.TapButton(submit, "TapButtonSubmit");
			};
		}

		/// <summary>
		/// Drags the bin under each falling part until the parts are all caught (HoldBin), then pulls the lever when the
		/// rotating answer shows 2 (or another number).
		/// </summary>
		public static void CatchAndPick(Component game, UILabel answer, Action lever, bool right)
		{
			Assert.True(EngineLoop.RunUntil(() => HoldBin(game), 10f), "the bin was never to be dragged");
			EngineLoop.RunUntil(() => (answer.text == "2") == right && answer.text != string.Empty, 20f);
			lever();
		}

		/// <summary>
		/// A factory's bin held as a user holds it while its round's parts are on the belt and its drag is on (else nothing is
		/// done): pressed where it is drawn (the UI camera's ray at a user's aim there meets it), then a frame at a time dragged
		/// along the floor by the screen pixels (at most a swipe's 40 a frame, the finger kept on the screen) that take it under
		/// the falling part lowest above it, or aside, away from it; let go once the catch is over (no part left on the belt,
		/// or its drag off). Each part caught meanwhile fell from the belt into it (seen falling first). True if it was held.
		/// </summary>
		public static bool HoldBin(Component game, bool aside = false)
		{
			Transform bin = Scene.Get<Component>(game, "draggableBin").transform;
			UIDragObject drag = bin.GetComponent<UIDragObject>();
			Transform belt = Scene.Get<GameObject>(game, "gameObjectParent").transform;
			Func<bool> catching = () => drag.enabled && belt.GetComponentInChildren<ObjectPart_DatalienFactory>() != null;
			if (!catching())
				return false;
			HashSet<ObjectPart_DatalienFactory> fallen = new HashSet<ObjectPart_DatalienFactory>(bin.GetComponentsInChildren<ObjectPart_DatalienFactory>());
			Input.SetMouseButton(0, true);
			GameScene.PointAt(bin.gameObject, GameScene.OffCentre);
			Assert.Same(bin.gameObject, UICamera.hoveredObject);
			UICamera.Notify(bin.gameObject, "OnPress", true);
			UICamera.Notify(bin.gameObject, "OnDragStart", null);
			Assert.True(EngineLoop.RunUntil(() =>
			{
				Vector2 at = UICamera.mainCamera.WorldToScreenPoint(bin.position);
				ObjectPart_DatalienFactory[] falling = belt.GetComponentsInChildren<ObjectPart_DatalienFactory>().Where(each => !each.stopMoving && each.delayBeforeMoving <= 0f).ToArray();
				fallen.UnionWith(falling);
				ObjectPart_DatalienFactory part = falling.Where(each => UICamera.mainCamera.WorldToScreenPoint(each.transform.position).y > at.y)
					.OrderBy(each => each.transform.position.y).FirstOrDefault();
				if (part != null)
				{
					float under = UICamera.mainCamera.WorldToScreenPoint(part.transform.position).x;
					float to = aside ? (under > Screen.width / 2f ? 0f : Screen.width) : under;
					float pointer = Mathf.Clamp(Input.mousePosition.x + Mathf.Clamp(to - at.x, -40f, 40f), 0f, Screen.width);
					Vector2 pixels = new Vector2(pointer - Input.mousePosition.x, 0f);
					UICamera.Notify(bin.gameObject, "OnDrag", pixels);
					Input.SetMousePosition(GameScene.Aimed(Input.mousePosition + (Vector3)pixels, bin.name));
				}
				return !catching();
			}, 60f), "the catch did not end");
			UICamera.Notify(bin.gameObject, "OnDragEnd", null);
			UICamera.Notify(bin.gameObject, "OnPress", false);
			Input.SetMouseButton(0, false);
			foreach (ObjectPart_DatalienFactory caught in bin.GetComponentsInChildren<ObjectPart_DatalienFactory>())
				Assert.True(fallen.Contains(caught), caught.name + " came into the bin without falling");
			return true;
		}

		/// <summary>A clock game's clock let go halfway to the slot: it goes back to its place, not taken (its face still
		/// shown).</summary>
		public static void ClockLetGoHalfway(UIDragObject clock, Transform slot, Component face)
		{
			Vector3 home = clock.transform.localPosition;
			GameScene.DragThrough(clock.gameObject, slot.gameObject, 0.5f, Vector2.zero);
			EngineLoop.Run(1f);
			Assert.True(Vector3.Distance(home, clock.transform.localPosition) < 1f && face.gameObject.activeSelf, clock.name + " let go halfway was taken or stayed");
		}

		/// <summary>
		/// Opens the game's scene in normal mode (dummy questions, or the served reply), skips the tutorial and lets the
		/// first question come (games made for adaptive learning play on without StartGame after a skip).
		/// </summary>
		public static T Start<T>(bool questionsServed = false) where T : GameManager_ZapZapMath
		{
			T game = GameScene.Open<T>(false, questionsServed);
			Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the questions were not loaded");
			GameScene.SkipTutorial();
			GameScene.RunUntilStarted(game, 2f);
			return game;
		}

		public static int CorrectCount(GameManager_ZapZapMath game)
		{
			return Scene.Get<int>(game, "userCorrectCount");
		}

		/// <summary>
		/// Asserts the orb row (P110, P121, their adaptive modes) shows the question's orb with its glow, touch glow and number in
		/// these slots but at a gap (an empty answer), and nothing in the others; and each orb a user drags shows the number it
		/// puts in a slot.
		/// </summary>
		public static void AssertOrbRow(dynamic game, params int[] slots)
		{
			for (int i = 0; i < game.mainorb.Count; i++)
			{
				bool shown = Array.IndexOf(slots, i) >= 0 && game.answerstring[i] != string.Empty;
				foreach (Component part in new Component[] { game.mainorb[i], game.mainorbglow[i], game.mainorbtouchglow[i], game.mainorblabel[i] })
					Assert.True(shown == part.gameObject.activeInHierarchy, part.name + (shown ? " is hidden" : " shows"));
			}
			foreach (dynamic orb in game.orblist)
				Assert.Equal((string)orb.ballnumber, (string)orb.selflabel.text);
			// The orbs shown to take are the game's own, each met by a press where it is drawn.
			List<Component> orbs = ((IEnumerable<object>)game.orblist).Cast<Component>().Where(orb => orb.gameObject.activeInHierarchy).ToList();
			Assert.Equal(orbs.Count, UnityEngine.Object.FindObjectsOfType(orbs[0].GetType()).Count(orb => ((Component)orb).gameObject.activeInHierarchy));
			foreach (Component orb in orbs)
				GameScene.AssertPressable(orb.gameObject);
		}

		/// <summary>
		/// The orb games' adaptive modes, once a wrong answer is given: the correct-answer row stays hidden until its panel shows,
		/// then shows in these slots the question's orbs but at its gaps (no glow or number there) above the answer's numbers.
		/// </summary>
		public static void AssertAnswerRow(dynamic game, string numbers, params int[] slots)
		{
			GameObject panel = ((CorrectAnswerDisplay)game.correctAnsDisplay).panel.gameObject;
			Assert.False(((UILabel)game.showanswerlabel[slots[0]]).gameObject.activeInHierarchy, "the answer row shows without its panel");
			Assert.True(EngineLoop.RunUntil(() => panel.activeSelf, 10f), "the correct answer was not shown");
			int gaps = 0;
			for (int i = 0; i < game.showanswerorb.Count; i++)
			{
				bool answered = Array.IndexOf(slots, i) >= 0, asked = answered && ((UI2DSprite)game.showquestionorb[i]).gameObject.activeSelf;
				gaps += answered && !asked ? 1 : 0;
				Assert.Equal(answered, ((UILabel)game.showanswerlabel[i]).gameObject.activeInHierarchy);
				foreach (Component part in new Component[] { game.showquestionorb[i], game.showquestionglow[i], game.showquestiontouchglow[i], game.showquestionlabel[i] })
					Assert.True(asked == part.gameObject.activeInHierarchy, part.name + (asked ? " is hidden" : " shows"));
			}
			Assert.NotEqual(0, gaps);
			Assert.Equal(numbers, string.Join(" ", Array.ConvertAll(slots, i => (string)game.showanswerlabel[i].text)));
		}

		/// <summary>Gives an answer, waits for the progress bar to show it right or wrong, then for the next question.</summary>
		/// <summary>Taps, where it is drawn and at a user's aim off its centre, the button the scene wires to the game's handler
		/// with that value (a digit's label, a target's sign).</summary>
		public static void TapWith(MonoBehaviour game, string handler, object value)
		{
			GameObject button = game.GetComponentsInChildren<UIButton>().Single(each => each.onClick.Any(call => call.methodName == handler && Equals(call.parameters[0].value, value))).gameObject;
			GameScene.Tap(button, 0f, GameScene.OffCentre);
			Assert.Same(button, UICamera.hoveredObject);
		}

		public static void Answer(GameManager_ZapZapMath game, bool right, Action answer, float maxSeconds = 30f)
		{
			int index = Scene.Get<int>(game, "currentQuestionIndex");
			ProgressBar bar = Scene.Get<ProgressBar>(UiManager_ZapZapMath.Instance, "progressBarPanel");
			UI2DSprite slot = bar.resultObjSlots[index].GetComponent<UI2DSprite>();
			answer();
			Assert.True(EngineLoop.RunUntil(() => slot.sprite2D != null, maxSeconds), "no feedback on question " + (index + 1));
			Assert.Same(right ? bar.correctAnsSprite : bar.IncorrectAnsSprite, slot.sprite2D);
			EngineLoop.RunUntil(() => Scene.Get<int>(game, "currentQuestionIndex") > index || GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED, 10f);
			EngineLoop.Run(1.5f);
		}

		/// <summary>Answers the remaining questions with the given step until the game ends; returns the result page once it shows the accuracy.</summary>
		public static ResultPageScript_Normal Finish(GameManager_ZapZapMath game, Action answer, int totalQuestions = 5)
		{
			for (int i = 0; i < 20 && GameScene.Status(game) != GameManager_ZapZapMath.GameStatus.GAME_ENDED; i++)
			{
				answer();
				EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED, 12f);
			}
			ResultPageScript_Normal page = GameScene.RunUntilResultPage<ResultPageScript_Normal>();
			Assert.NotNull(page);
			string accuracy = CorrectCount(game) * 100 / totalQuestions + "%";
			EngineLoop.RunUntil(() => page.lblAccuracy.text == accuracy, 10f);
			Assert.Equal(accuracy, page.lblAccuracy.text);
			Assert.Equal(0, EngineLoop.ExceptionCount);
			return page;
		}

		/// <summary>
		/// The saucer of a number-line game flown as a user flies it to the mark at the share of its line (from its start to its
		/// end point, or past it): pressed where it is drawn (the UI camera's ray there, and at a user's aim off it, meets it), then NGUI's
		/// drag by the screen pixels to that mark, let go at a user's aim off it (OffCentre); the mark is drawn on the screen.
		/// </summary>
		public static void FlyTo(GameObject ufo, Transform start, Transform end, float share)
		{
			Vector2 mark = UICamera.mainCamera.WorldToScreenPoint(Vector3.LerpUnclamped(start.position, end.position, share));
			GameScene.Aimed(mark, "the mark");
			GameScene.AssertPressable(ufo);
			GameScene.DragBy(ufo, mark - (Vector2)UICamera.mainCamera.WorldToScreenPoint(ufo.transform.position) + GameScene.OffCentre);
		}

		/// <summary>
		/// The first question answered right, the second wrong, the rest with the last step until the game ends (Finish);
		/// returns the correct count after each of the first two.
		/// </summary>
		public static int[] RightWrongThenFinish(GameManager_ZapZapMath game, Action right, Action wrong, Action rest)
		{
			Answer(game, true, right);
			int afterRight = CorrectCount(game);
			Answer(game, false, wrong);
			int afterWrong = CorrectCount(game);
			Finish(game, rest);
			return new[] { afterRight, afterWrong };
		}
	}
}
