using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>
	/// Group N1: games on the frame played in normal mode through their own input handlers, one right answer and one
	/// wrong, then to the end and the result page.
	/// </summary>
	[Collection("engine")]
	public class GamesN1Tests
	{
		public GamesN1Tests()
		{
			Scene.Fresh();
		}

		[Fact]
		public void P273_FractionPowerLinesAddUpToTheProduct()
		{
			GameManager_P273 game = GamesN1.Start<GameManager_P273>(sceneSettings: g =>
			{
				for (int i = 0; i < 20; i++)
					g.explosions.Add(new GameObject("Explosion" + i));
			});
			for (int i = 0; i < 4; i++)
				game.increasecount(game.q1countlabel, game.powerline1);
			GamesN1.Answer(game, true, game.SubmitAnswer);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Answer(game, false, game.SubmitAnswer);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, game.SubmitAnswer);
		}

		[Fact]
		public void P222_DecimalRoundedByItsDigitWheels()
		{
			using (GamesN1.Serve("222", GamesN1.Questions("220.0001", "220.0000", "215.3201", "220.0000", "215.3201", "220.0000", "215.3201", "220.0000", "215.3201", "220.0000")))
			{
				GameManager_P222 game = GamesN1.Start<GameManager_P222>(true);
				game.decrease(game.tenthousandths);
				GamesN1.Answer(game, true, game.SubmitAnswer);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, game.SubmitAnswer);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, game.SubmitAnswer);
			}
		}

		[Fact]
		public void P198_NumberRoundedToTensByItsDigitButtons()
		{
			using (GamesN1.Serve("198", GamesN1.Questions("21", "20", "16", "20", "34", "30", "45", "50", "57", "60")))
			{
				GameManager_P198 game = GamesN1.Start<GameManager_P198>(true);
				game.decreasenumber(game.ones);
				GamesN1.Answer(game, true, game.SubmitAnswer);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, game.SubmitAnswer);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, game.SubmitAnswer);
			}
		}

		[Fact]
		public void P256_ComparisonShotAtTheMonster()
		{
			GameManager_P256 game = GamesN1.Start<GameManager_P256>(sceneSettings: g =>
			{
				g.AmmoCount = 5;
				g.myscore.text = "0";
			});
			GamesN1.Answer(game, true, () => game.Answering("<"));
			Assert.Equal("1000", game.myscore.text);
			GamesN1.Answer(game, false, () => game.Answering("<"));
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => game.Answering("="));
		}
	
		[Fact]
		public void P18New_UfoDraggedToTheNumberOnTheRuler()
		{
			GameManager_P18_New game = GamesN1.Start<GameManager_P18_New>(sceneSettings: g =>
			{
				Scene.Set(g, "rulerArray", GamesN1.Objects("Ruler", 3));
				Scene.Set(g, "creatureArray", GamesN1.Objects("Creature", 2));
				Scene.Set(g, "trashArray", GamesN1.Objects("Trash", 2));
				P18_UFO ufo = Scene.Get<P18_UFO>(g, "ufo");
				Scene.Get<Transform>(ufo, "startPoint").SetParent(g.transform, false);
				Scene.Get<Transform>(ufo, "endPoint").SetParent(g.transform, false);
				Scene.Get<Transform>(ufo, "endPoint").position = new Vector3(1000f, 0f, 0f);
			});
			Transform ufo = Scene.Get<P18_UFO>(game, "ufo").transform;
			EngineLoop.Run(3f);
			ufo.position = new Vector3(690f, 0f, 0f);
			GamesN1.Answer(game, true, game.CallToSubmitAnswer);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			ufo.position = new Vector3(690f, 0f, 0f);
			GamesN1.Answer(game, false, game.CallToSubmitAnswer);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => { EngineLoop.Run(3f); game.CallToSubmitAnswer(); });
		}
	
		[Fact]
		public void NewGameAlt_TemplateJudgesItsEmptyInputAgainstTheAnswer()
		{
			using (GamesN1.Serve("0", "[{\"id\":\"1\",\"question\":\"1 + 0\",\"answer\":\"\"}," + GamesN1.Questions("1 + 0", "1", "2 + 0", "2", "3 + 0", "3", "4 + 0", "4").Substring(1)))
			{
				GameManager_NewGameAlt game = GamesN1.Start<GameManager_NewGameAlt>(true);
				GamesN1.Answer(game, true, game.TapButtonSubmit);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, game.TapButtonSubmit);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, game.TapButtonSubmit);
			}
		}
	
		static void Drop(MonoBehaviour dragged, float x, float y)
		{
			dragged.SendMessage("OnPress", true);
			dragged.transform.localPosition = new Vector3(x, y, 0f);
			dragged.SendMessage("OnPress", false);
		}

		static GameP197_Drag NewDrag(GameManager_P197 game, UILabel label)
		{
			GameP197_Drag drag = new GameObject("Drag").AddComponent<GameP197_Drag>();
			drag.manager = game;
			drag.childlabel = label;
			drag.sprite = drag.gameObject.AddComponent<UI2DSprite>();
			drag.highlight = new GameObject("Highlight");
			return drag;
		}

		[Fact]
		public void P197_MissingStepsOfTheNumberPatternDraggedIn()
		{
			string step = GamesN1.Question("id", "1", "question", "5", "question_option_1", "5", "question_option_2", "10", "question_option_3", "15", "question_option_4", "20", "question_option_5", "25");
			using (GamesN1.Serve("197", "[" + string.Join(",", step, step, step, step, step) + "]"))
			{
				GameManager_P197 game = GamesN1.Start<GameManager_P197>(true, g =>
				{
					g.drag1 = NewDrag(g, g.anslabel1);
					g.drag2 = NewDrag(g, g.anslabel2);
					g.drag3 = NewDrag(g, g.anslabel3);
					g.drag4 = NewDrag(g, g.anslabel4);
				});
				GameP197_Drag[] drags = { game.drag1, game.drag2, game.drag3, game.drag4 };
				GameP197_Drag fifteen = System.Array.Find(drags, d => d.childlabel.text == "15");
				GameP197_Drag twentyFive = System.Array.Find(drags, d => d.childlabel.text == "25");
				GamesN1.Answer(game, true, () => { Drop(fifteen, 0f, 1000f); Drop(twentyFive, 0f, 700f); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				fifteen = System.Array.Find(drags, d => d.childlabel.text == "15");
				twentyFive = System.Array.Find(drags, d => d.childlabel.text == "25");
				GamesN1.Answer(game, false, () => { Drop(twentyFive, 0f, 1000f); Drop(fifteen, 0f, 700f); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () =>
				{
					EngineLoop.Run(2f);
					Drop(System.Array.Find(drags, d => d.childlabel.text == "25"), 0f, 1000f);
					Drop(System.Array.Find(drags, d => d.childlabel.text == "15"), 0f, 700f);
				});
			}
		}
	
		[Fact]
		public void DatalienMissionV2_RopeLengthSetByTheArrowsAndSubmitted()
		{
			GameManager_DatalienMissionV2 game = GamesN1.Start<GameManager_DatalienMissionV2>(sceneSettings: g =>
			{
				g.objectGuard = new[] { new GameObject("GuardLeft").AddComponent<UI2DSprite>(), new GameObject("GuardRight").AddComponent<UI2DSprite>() };
				g.objectGuardSprite = new[] { new Sprite(), new Sprite() };
			});
			EngineLoop.Run(1.5f);
			GamesN1.Answer(game, true, () => { game.TapOnRight(); EngineLoop.RunFrames(2); game.TapButtonSubmit(); });
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Answer(game, false, () => { game.TapOnRight(); EngineLoop.RunFrames(2); game.TapOnRight(); EngineLoop.RunFrames(2); game.TapButtonSubmit(); });
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => { EngineLoop.Run(1.5f); game.TapOnRight(); EngineLoop.RunFrames(2); game.TapOnRight(); EngineLoop.RunFrames(2); game.TapButtonSubmit(); });
		}
	
		[Fact]
		public void Example_UfoPlacedOnTheNumberLine()
		{
			GameManager_Example game = GamesN1.Start<GameManager_Example>(sceneSettings: g =>
			{
				g.ufo.AddComponent<BoxCollider2D>();
				g.btnSubmit.AddComponent<BoxCollider2D>();
				g.lblQuestion.AddComponent<UILabel>();
				g.ruler.AddComponent<UISprite>();
				g.rescueObject.AddComponent<UISprite>();
				g.ufoLight.AddComponent<UISprite>();
				g.fillTimer.AddComponent<UI2DSprite>();
				g.endPoint.transform.localPosition = new Vector3(800f, 0f, 0f);
			});
			MoveMarker(game, 7);
			GamesN1.Answer(game, true, game.SubmitAnswer);
			Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			Assert.Equal("2 from 0", game.lblQuestion.GetComponent<UILabel>().text);
			MoveMarker(game, 3);
			GamesN1.Answer(game, false, game.SubmitAnswer);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => { MoveMarker(game, 1); game.SubmitAnswer(); });
		}

		/// <summary>Drags the marker to about the given step and lets go (the drag's release snaps it).</summary>
		static void MoveMarker(GameManager_Example game, int step)
		{
			EngineLoop.Run(0.5f);
			game.distancePoint.transform.localPosition = new Vector3(step * 80f + 10f, 0f, 0f);
			game.adjustUFO();
			EngineLoop.Run(0.5f);
		}
	
		[Fact]
		public void FriendlyMuncher_FruitsEatenMultiplyTheNumber()
		{
			GameManager_FriendlyMuncher game = GamesN1.Start<GameManager_FriendlyMuncher>(sceneSettings: g =>
			{
				GamesN1.FillArrays(g, 4);
				foreach (GameObject food in g.objectFood)
					food.AddComponent<Animator>();
			});
			GamesN1.Answer(game, true, () => EatAndSubmit(game, true));
			Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			GamesN1.Answer(game, false, () => EatAndSubmit(game, false));
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => EatAndSubmit(game, false));
		}

		/// <summary>Taps the two fruits whose multipliers make the answer (or only the first fruit), then submit.</summary>
		static void EatAndSubmit(GameManager_FriendlyMuncher game, bool right)
		{
			EngineLoop.Run(1.5f);
			int number = int.Parse(game.objectCharacterPlayerLabel.text), answer = int.Parse(game.objectCharacterAnswerLabel.text);
			System.Action[] taps = { game.TapFood1, game.TapFood2, game.TapFood3, game.TapFood4 };
			if (!right)
				Eat(taps[0]);
			for (int i = 0; i < 4 && right; i++)
				for (int j = i + 1; j < 4 && right; j++)
					if (number * Multiplier(game, i) * Multiplier(game, j) == answer)
					{
						Eat(taps[i]);
						Eat(taps[j]);
						right = false;
					}
			game.TapButtonSubmit();
		}

		static int Multiplier(GameManager_FriendlyMuncher game, int food) => int.Parse(game.objectFoodLabel[food].text.Substring(1));

		static void Eat(System.Action tap)
		{
			tap();
			EngineLoop.Run(2f);
		}
	
		[Fact]
		public void JunkConverterV2_LengthConvertedOnTheDigitKnobs()
		{
			string metres = GamesN1.Question("id", "1", "question", "300", "question_unit", "m", "answer_1", "3", "answer_1_unit", "m", "answer_2", "0", "answer_2_unit", "cm");
			using (GamesN1.Serve("0", "[" + string.Join(",", metres, metres, metres, metres, metres) + "]"))
			{
				GameManager_JunkConverterV2 game = GamesN1.Start<GameManager_JunkConverterV2>(true, g =>
				{
					GamesN1.FillArrays(g, 4);
					foreach (AnswerKnob_JunkRecycler knob in g.listAnswerKnob)
						knob.dragRequirementToSwitch = 10f;
					JunkResultTweens(g.spriteResultAttention, g.spriteFailSmoke);
				});
				AnswerKnob_JunkRecycler ones = game.listAnswerKnob[3];
				GamesN1.Answer(game, true, () => { TurnKnob(ones, 3); game.TapButtonSubmit(); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => { TurnKnob(ones, 4); game.TapButtonSubmit(); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { TurnKnob(ones, 1); game.TapButtonSubmit(); });
			}
		}

		/// <summary>The tweens the junk machines' result sprites carry in their scenes.</summary>
		static void JunkResultTweens(UI2DSprite attention, UI2DSprite[] smokes)
		{
			attention.gameObject.AddComponent<TweenScale>();
			attention.gameObject.AddComponent<TweenAlpha>();
			foreach (UI2DSprite smoke in smokes)
			{
				smoke.gameObject.AddComponent<TweenAlpha>();
				smoke.gameObject.AddComponent<TweenPosition>();
			}
		}

		[Fact]
		public void JunkPlot3_JunkCountedOnTheLinePlot()
		{
			string plot = GamesN1.Question("id", "1", "question", "Plot the junk", "plot_point", "1 - 3", "question_object", "1, 1 1/2",
				"answer_option_1", "1", "answer_option_2", "0", "answer_option_3", "1", "answer_option_4", "0", "answer_option_5", "0");
			using (GamesN1.Serve("0", "[" + string.Join(",", plot, plot, plot, plot, plot) + "]"))
			{
				GameManager_JunkPlot3 game = GamesN1.Start<GameManager_JunkPlot3>(true, g =>
				{
					GamesN1.FillArrays(g, 5);
					g.objectRulerButtonIcon.AddComponent<TweenPosition>();
					JunkResultTweens(g.spriteResultAttention, g.spriteFailSmoke);
				});
				GamesN1.Answer(game, true, () => { EngineLoop.Run(1f); game.TapButtonAnswerChange1Up(); game.TapButtonAnswerChange3Up(); game.TapButtonSubmit(); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => { EngineLoop.Run(1f); game.TapButtonAnswerChange1Up(); game.TapButtonSubmit(); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { EngineLoop.Run(1f); game.TapButtonAnswerChange2Up(); game.TapButtonSubmit(); });
			}
		}

		/// <summary>Drags a knob one notch up at a time.</summary>
		static void TurnKnob(AnswerKnob_JunkRecycler knob, int notches)
		{
			for (int i = 0; i < notches; i++)
			{
				knob.draggableBox.transform.localPosition = new Vector3(15f, 0f, 0f);
				EngineLoop.RunFrames(3);
			}
		}
	}
}
