/*
 * Each test serves one question five times from a local server, opens the game's manager and plays
 * it with taps, drags and arrow dials on the engine loop. It then reads the result the game posts,
 * checking the answer and correctness given for each question, the score, and what the result page
 * shows. The shared steps come from the M1Games, L1Games and GamesN1 helpers, and the two
 * FrankenWife tests share one generic body.
 */
using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>The games of group L1 on their own managers, opened in their scenes as the player does, served their questions.</summary>
	[Collection("engine")]
	public class GamesL1aTests
	{
		[Fact]
		public void DrillerDigsTheQuotientDigitByDigitAndBreaksOnThreeWrongDigits()
		{
			// 2101 divided by 2 is 1050 remainder 1, so the right dials are 1, 0, 5, 0 for the
			// quotient and then 1 for the remainder.
			string question = "{\"id\":\"7\",\"question\":\"2101\",\"question_divisor\":\"2\",\"answer\":\"1050\",\"answer_remainder\":\"1\",\"difficulty\":\"2\"}";
			using (LocalServer server = M1Games.Serve("224", GamesN1.FiveOf(question)))
			{
				DrillerManager game = M1Games.Open<DrillerManager>(false);
				M1Games.Loaded(game.panel_Loading);
				M1Games.TapButton(game.paneltutorialconfirm, nameof(DrillerManager.Denytutorial));
				// A digit dialled with the arrows (from 1, the remainder's from 0: up to a higher digit, down to a lower one) and
				// submitted, submit tapped where it is drawn.
				GameObject submit = game.transform.Find("SubmitButton").gameObject;
				void Dial(int digit)
				{
					EngineLoop.RunFrames(1);
					// Waits, at most 10 seconds, for the game's disableinput field to turn false
					// before any arrow is tapped.
					Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "disableinput"), 10f));
					while (game.InputLabel.text != digit.ToString())
						M1Games.TapButton(game.InputBox, int.Parse(game.InputLabel.text) < digit ? nameof(DrillerManager.IncreaseInput) : nameof(DrillerManager.DecreaseInput));
					GameScene.AssertPressable(submit);
					GameScene.Tap(submit);
				}
				Assert.Equal("2", game.Drill1label.text);
				foreach (int digit in new[] { 1, 0, 5, 0, 1 })
					Dial(digit);
				Assert.Equal("1050", game.Answer1label.text + game.Answer2label.text + game.Answer3label.text + game.Answer4label.text);
				Assert.True(EngineLoop.RunUntil(() => game.wincard.activeSelf, 3f));
				Assert.Equal("1000", game.userscore.text);
				Assert.True(EngineLoop.RunUntil(() => game.level == 2, 5f));
				// Every level has the same question, so a first digit of 2 is wrong where 1 is
				// needed.
				Dial(2);
				Assert.Equal(2, game.health);
				Assert.False(game.healthbar[2].activeSelf);
				Assert.True(game.healthbar[3].activeSelf);
				// Three wrong digits break a level: the one wrong dial above and these eleven make
				// twelve, three for each of levels 2 to 5, which ends the game.
				for (int wrong = 0; wrong < 11; wrong++)
					Dial(2);
				string result = M1Games.PostedResult(server, "224", 10f);
				// Level 1's last entry records the right remainder and level 2's first entry the
				// wrong thousands digit, both for question 7.
				Assert.Contains("{\"question_id\":\"7\",\"answer\":\"remainder1\",\"correct\":\"1\"},{\"question_id\":\"7\",\"answer\":\"thousands answered wrong 2\",\"correct\":\"0\"}", result);
				Assert.Equal("1000", game.userscore.text);
				Assert.Contains("\"score\":\"16748\"", result);
				M1Games.ResultPageShows("16748", "20%");
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void FrankenLabWakesTheMathlingOnTheNumberRoundedToTheTens()
		{
			string question = "{\"id\":\"3\",\"question_param_1\":\"347\",\"question_param_2\":\"10\",\"answer\":\"350\",\"difficulty\":\"1\"}";
			using (LocalServer server = M1Games.Serve("205", GamesN1.FiveOf(question)))
			{
				FrankenLabManager game = M1Games.Open<FrankenLabManager>(false);
				string result = L1Games.FrankenRounds(server, "205", game, () =>
				{
					// 347 rounded to the nearest ten is 350, so dialling 5 on the tens and 0 on
					// the ones turns the shown 00347 into 00350.
					Assert.Equal("Round to nearest Tens", game.RoundLabel.text);
					Assert.Equal("00347", game.TenThousands.text + game.Thousands.text + game.Hundreds.text + game.Tens.text + game.Ones.text);
					L1Games.Dial(game, "50", "Tens", "Ones");
				}, "17612");
				// A correct 350 is followed by an entry whose answer is the unchanged 347, marked
				// wrong.
				Assert.Contains("{\"question_id\":\"3\",\"answer\":\"350\",\"correct\":\"1\"},{\"question_id\":\"3\",\"answer\":\"347\",\"correct\":\"0\"}", result);
			}
		}

		[Fact]
		public void FrankenWifeWakesOnTheDecimalRoundedToTheTens()
		{
			FrankenWife<FrankenWifeManager>();
		}

		[Fact]
		public void FrankenWifeOfTheSecondLabWakesOnTheDecimalRoundedToTheTens()
		{
			FrankenWife<FrankenWifeManager1>();
		}

		/// <summary>123.456 rounded to the tens is 120.0000 on the dials; the question as it stands is wrong.</summary>
		static void FrankenWife<T>() where T : Component
		{
			string question = "{\"id\":\"4\",\"question\":\"123.456\",\"answer\":\"120.0000\",\"difficulty\":\"1\"}";
			using (LocalServer server = M1Games.Serve("222", GamesN1.FiveOf(question)))
			{
				T game = M1Games.Open<T>(false);
				// T is known only as a Component, so the label fields of either manager are
				// reached through dynamic at run time.
				dynamic shown = game;
				string result = L1Games.FrankenRounds(server, "222", game, () =>
				{
					// The dials read 123.4560; zeroing the ones, tenths, hundredths and
					// thousandths gives 120.0000, the answer the question serves.
					Assert.Equal("123.4560", shown.Hundreds.text + shown.Tens.text + shown.Ones.text + "." + shown.Tenth.text + shown.Hundredth.text + shown.Thousandth.text + shown.TenThousandth.text);
					L1Games.Dial(game, "0000", "Ones", "Tenth", "Hundredth", "Thousandth");
				}, "17585");
				Assert.Contains("{\"question_id\":\"4\",\"answer\":\"120.0000\",\"correct\":\"1\"},{\"question_id\":\"4\",\"answer\":\"123.4560\",\"correct\":\"0\"}", result);
			}
		}

		[Fact]
		public void ComparisonJonesFliesThroughTheLaneOfTheSign()
		{
			// Each Comparison manager runs the same jetpack round with its own game id and
			// expected score.
			L1Games.JetpackRun<ComparisonManager>("229", "15964");
		}

		[Fact]
		public void ComparisonSeaRunFliesThroughTheLaneOfTheSign()
		{
			L1Games.JetpackRun<ComparisonManager2>("214", "16527");
		}

		[Fact]
		public void ComparisonMeteorRunFliesThroughTheLaneOfTheSign()
		{
			L1Games.JetpackRun<ComparisonManager3>("236", "16527");
		}

		[Fact]
		public void RecomposerAddsTheTensAndTheOnesOfTheRobotsItBreaksDown()
		{
			// The tens of 12, 23, 34 and 41 add to 10+20+30+40 = 100 and the ones to 2+3+4+1 = 10,
			// so the first stage wants 100 and 10 and the second wants 110.
			string question = "{\"id\":\"5\",\"question_option_1\":\"12\",\"question_option_2\":\"23\",\"question_option_3\":\"34\",\"question_option_4\":\"41\",\"difficulty\":\"3\"}";
			using (LocalServer server = M1Games.Serve("201", GamesN1.FiveOf(question)))
			{
				RecompManager game = M1Games.Open<RecompManager>(false);
				M1Games.Loaded(game.panel_Loading);
				Assert.True(game.tutorialconfirm.activeSelf);
				M1Games.TapButton(game.tutorialconfirm, nameof(RecompManager.Denytutorial));
				void Drop(GameObject part, Component portal) => GameScene.DragOnto(part, portal.transform.position);
				// Buttons tapped where they are drawn.
				void Press(int times, params UIButton[] buttons)
				{
					for (int i = 0; i < times; i++)
						foreach (UIButton button in buttons)
							GameScene.Tap(button.gameObject);
				}
				// Each robot tapped, its parts dragged into their portals, the tens and the ones counted up and submitted.
				void Split(int tens, int ones)
				{
					EngineLoop.Run(1f);
					// Indices 8 to 11 of OnesTensChild are taken as the robots and 0 to 7 as their
					// parts; even parts go to the tens portal and odd parts to the ones portal.
					for (int robot = 8; robot < 12; robot++)
					{
						GameScene.AssertPressable(game.OnesTensChild[robot]);
						GameScene.Tap(game.OnesTensChild[robot]);
					}
					for (int part = 0; part < 8; part++)
						Drop(game.OnesTensChild[part], part % 2 == 0 ? game.TensPortal : game.OnesPortal);
					// The tens plus adds ten per tap, so 100 takes 10 taps and 90 takes 9; the
					// ones plus adds one per tap.
					Press(tens / 10, game.tensplus);
					Press(ones, game.Onesplus);
					Assert.Equal(tens + " " + ones, game.Tens.text + " " + game.Ones.text);
					Press(1, game.tenssubmit, game.Onessubmit);
				}
				Split(100, 10);
				Assert.Equal("10+20+30+40", game.AddTens.text);
				Assert.True(game.stage2);
				EngineLoop.Run(5f);
				Drop(game.secondstagetens.gameObject, game.FinalPortal);
				Drop(game.secondstageones.gameObject, game.FinalPortal);
				Assert.Equal("100+10", game.lastlabel.text);
				// One tap each on the hundreds plus and the tens plus makes 110 before the final
				// submit.
				Press(1, game.FinalHundredPlus, game.Finaltensplus, game.finalsubmit);
				Assert.True(EngineLoop.RunUntil(() => game.wincard.activeSelf, 5f));
				Assert.True(EngineLoop.RunUntil(() => game.userscore.text == "1000", 1f));
				for (int level = 2; level <= 5; level++)
				{
					Assert.True(EngineLoop.RunUntil(() => game.level == level && !game.panelfeedback.activeSelf, 10f));
					// Levels 2 to 5 get a tens sum of 90 where 100 is right, so each is lost;
					// after the first of them the tens label reads 100.
					Split(90, 10);
					if (level == 2)
						Assert.True(game.losecard.activeSelf && game.Tens.text == "100");
				}
				string result = M1Games.PostedResult(server, "201", 10f);
				// Level 1's final 110 is posted as correct, and the first lost level's 90+10 as
				// wrong.
				Assert.Contains("{\"question_id\":\"5\",\"answer\":\"110\",\"correct\":\"1\"},{\"question_id\":\"5\",\"answer\":\"90+10\",\"correct\":\"0\"}", result);
				Assert.Contains("\"score\":\"16982\"", result);
				M1Games.ResultPageShows("16982", "20%");
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void RecomposerTutorialFailedFiveTimesStaysInTheTutorialAndPostsNoResult()
		{
			string question = "{\"id\":\"5\",\"question_option_1\":\"12\",\"question_option_2\":\"23\",\"question_option_3\":\"34\",\"question_option_4\":\"41\",\"difficulty\":\"3\"}";
			using (LocalServer server = M1Games.Serve("201", GamesN1.FiveOf(question)))
			{
				RecompManager game = M1Games.Open<RecompManager>(false);
				M1Games.Loaded(game.panel_Loading);
				// Confirmtutorial here, unlike Denytutorial above, keeps the game in its tutorial
				// round.
				M1Games.TapButton(game.tutorialconfirm, nameof(RecompManager.Confirmtutorial));
				// The tutorial's 11+22+33+44 split wrong, 90 and 10, five times.
				for (int tries = 0; tries < 5; tries++)
				{
					Assert.True(EngineLoop.RunUntil(() => game.paneltutorial.activeSelf && !game.panelfeedback.activeSelf, 10f));
					EngineLoop.Run(1f);
					for (int robot = 8; robot < 12; robot++)
						GameScene.Tap(game.OnesTensChild[robot]);
					for (int part = 0; part < 8; part++)
						GameScene.DragOnto(game.OnesTensChild[part], (part % 2 == 0 ? game.TensPortal : game.OnesPortal).transform.position);
					// Nine taps make 90 tens and ten taps make 10 ones, where 11+22+33+44 needs
					// 100 tens.
					for (int i = 0; i < 9; i++)
						GameScene.Tap(game.tensplus.gameObject);
					for (int i = 0; i < 10; i++)
						GameScene.Tap(game.Onesplus.gameObject);
					GameScene.Tap(game.tenssubmit.gameObject);
					GameScene.Tap(game.Onessubmit.gameObject);
					Assert.True(game.losecard.activeSelf);
				}
				EngineLoop.Run(3f);
				Assert.True(game.tutorial && game.paneltutorial.activeSelf);
				Assert.Equal("11+22+33+44", game.monitorlabel.text);
				Assert.True(game.bgmplayer.activeSelf);
				// After five failed tutorial rounds, no request may have gone to the result path
				// for game 201.
				Assert.DoesNotContain(server.Requests, r => r.Path.EndsWith("game/play/201/result"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
