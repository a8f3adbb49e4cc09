using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// What the tests of group N2 share beyond group N1's steps (GamesN1: serve, start, answer, finish): the answer
	/// of the dummy question asked now; P300's coins and buttons (in either mode).
	/// </summary>
	public static class GamesN2
	{
		/// <summary>The answer of the dummy question the game asks now (the games that make up their own).</summary>
		public static string DummyAnswer(GameManager_ZapZapMath game)
		{
			System.Collections.IList questions = Scene.Get<System.Collections.IList>(game, "dummyQuestionList");
			return ((GameManager_ZapZapMath.ResponseQuestion)questions[Scene.Get<int>(game, "currentQuestionIndex")]).answer;
		}

		/// <summary>P300: drags the coin of this pair from the row (a press on it, or off its centre, meets it) onto the box's
		/// insert point, under the pointer all the way, where it is let go, and lets it drop in.</summary>
		public static void DropCoin(GameManager_ZapZapMath game, string pair, string point)
		{
			GameObject coin = Scene.Get<UIGrid>(game, "gridOfChoices").GetComponentsInChildren<UIDragDropItem>().First(item => item.GetComponentInChildren<UILabel>().text == pair).gameObject;
			GameScene.AssertPressable(coin);
			GameScene.DragUnderPointer(coin, Scene.Get<GameObject>(game, "panelOneObject").transform.Find(point).gameObject, GameScene.OffCentre);
			EngineLoop.Run(1f);
		}

		/// <summary>P300, 2 and 4 asked: a coin of no factor pair dropped into each box gets its slot's red X, the other slot
		/// none; each box's push, tapped where it is drawn, takes its coin out, no slot left filled or marked.</summary>
		public static void PushOutOfEachBox(GameManager_ZapZapMath game, string left, string right)
		{
			List<FactorSlot> slots = Scene.Get<List<FactorSlot>>(game, "leftFactorSlotList").Concat(Scene.Get<List<FactorSlot>>(game, "rightFactorSlotList")).ToList();
			DropCoin(game, left, "LeftInsertPoint");
			DropCoin(game, right, "RightInsertPoint");
			Assert.Equal(left + " True, False, " + right + " True", string.Join(", ", slots.Select(slot => (slot.GetSlotLabel() + " " + slot.IsShowingWarning()).Trim())));
			foreach (string side in new[] { "Left", "Right" })
				M1Games.TapButton(Scene.Get<GameObject>(game, "panelOneObject"), "PushCoinFrom" + side + "Box");
			EngineLoop.Run(1f);
			Assert.DoesNotContain(slots, slot => slot.GetSlotLabel() != string.Empty || slot.IsShowingWarning());
		}

		/// <summary>P300, the counter past 1: reset, tapped where it is drawn, puts it back to 1.</summary>
		public static void Reset(GameManager_ZapZapMath game)
		{
			M1Games.TapButton(game.gameObject, "ClickToResetAll");
			Assert.Equal("1", Scene.Get<UILabel>(game, "answerNumberLabel").text);
		}
	}
}
