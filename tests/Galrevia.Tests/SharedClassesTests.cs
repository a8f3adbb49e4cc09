/*
 * Tests game code that calls the web API. Each test runs against a LocalServer whose URL is set
 * with GameSetting.ChangeDomainName after Scene.Fresh. One checks the question request a bridge
 * game sends and how the reply is split into question lists. The other checks that tracked events
 * are posted only outside practice mode.
 */
using System.Collections.Generic;
using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class SharedClassesTests
	{
		/// <summary>
		/// Builds one question's JSON, with id and difficulty as strings and options numbered from
		/// 1. For example, Question(2, 2, 3) gives
		/// {"id":"2","difficulty":"3","question_option_1":"2","question_option_2":"3"}.
		/// </summary>
		static string Question(int id, params int[] options)
		{
			return "{\"id\":\"" + id + "\",\"difficulty\":\"3\"," + string.Join(",", options.Select((o, i) => "\"question_option_" + (i + 1) + "\":\"" + o + "\"")) + "}";
		}

		[Fact]
		public void GameGetsItsQuestionsForPlanetAndDifficultyFromTheServer()
		{
			// Question i has options i to i+4, so question 1 holds 1 to 5 and question 5 holds 5
			// to 9. These are the lists asserted below for questionlist1 and questionlist5.
			string questions = string.Join(",", Enumerable.Range(1, 5).Select(i => Question(i, i, i + 1, i + 2, i + 3, i + 4)));
			string reply = "{\"status\":\"success\",\"data\":{\"status\":{\"difficulty\":\"3\"},\"planet_top_score\":[],\"questions\":[" + questions + "]}}";
			// Every request gets the same reply, whatever its path.
			using (LocalServer server = new LocalServer(request => reply))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				UserProfileManager.SetCurrentLoggedInGameCode("kid42");
				PlayerPrefs.SetString("playerSelectedDiff", "2");

				// Start asks for the questions of its planet.
				BridgeGameManager game = GameScene.Open<BridgeGameManager>();
				EngineLoop.Run(0.5f);

				// Assert.Single fails if the play endpoint was called zero times or more than
				// once. Its X-HTTP-Method-Override header must say GET, and the game-code header
				// must carry kid42.
				LocalServer.Request get = Assert.Single(server.Requests, r => r.Path.EndsWith("game/play/203"));
				Assert.Equal("GET", get.Headers["X-HTTP-Method-Override"]);
				Assert.Equal("kid42", get.Headers[GameUtilZap.GetApiHeaderXGameCodeKey()]);
				Assert.Equal(new List<int> { 1, 2, 3, 4, 5 }, game.questionlist1);
				Assert.Equal(new List<int> { 5, 6, 7, 8, 9 }, game.questionlist5);
				// The difficulty stored for planet 203 must be the reply's "3", not the "2" saved
				// in playerSelectedDiff.
				Assert.Equal("3", GameSetting.GetPlanetDiff("203"));
			}
		}

		[Fact]
		public void PracticeModeEventsAreNotPostedToTheServer()
		{
			using (LocalServer server = new LocalServer(request => "{\"status\":\"success\"}"))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);

				// The test requires the login mode at the moment of each TrackEvent call to decide
				// whether it is posted. Switching back to normal mode afterwards must not send the
				// practice event.
				UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.PRACTISE_MODE);
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "practice_tap", "x");
				UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.NORMAL_MODE);
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "normal_tap", "x");
				EngineLoop.Run(0.5f);

				Assert.DoesNotContain(server.Requests, r => r.Body.Contains("practice_tap"));
				// The "&" after normal_tap checks that action is a form-encoded field with another
				// field after it.
				Assert.Single(server.Requests, r => r.Path.EndsWith("game/event_tracking") && r.Body.Contains("action=normal_tap&"));
			}
		}
	}
}
