using System.Collections;
using System.Collections.Generic;
using Galrevia.GameServer;
using Galrevia.Tests.Support;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class QuizModeTests
	{
		static string Questions()
		{
			IList dummies = Scene.Get<IList>(Object.FindObjectOfType<P14_GameManager_142>(), "dummyQuestionList");
			List<object> questions = new List<object>();
			for (int i = 0; i < 5; i++)
				questions.Add(dummies[i % dummies.Count]);
			return "{\"status\":\"success\",\"data\":{\"planet\":{\"id\":\"142\",\"name\":\"Planet\"},\"status\":{\"difficulty\":\"2\",\"star\":\"0\",\"top_score\":\"0\"},"
				+ "\"planet_top_score\":[],\"questions\":" + JsonConvert.SerializeObject(questions) + "}}";
		}

		[Fact]
		public void AQuizRoundEndsOnTheQuizResultPageWithItsTimeBonusAndPostsItsScoreForTheQuiz()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Quinn", "3");
				DataManager.SetSelectedGameMode(DataManager.GameMode.QUIZ);
				DataManager.SetLastQuizID("42");
				DataManager.SetLastQuizType("invited");
				try
				{
					using (QuestionsBeforeStandIn.Start(server, "/game/play/", Questions))
					{
						P14_GameManager_142 game = GamesN1.Start<P14_GameManager_142>(true);
						// The first question is answered right and the second wrong. The loop then
						// plugs in wrong answers, up to 20 times and waiting up to 12 s each time,
						// until the game reports GAME_ENDED.
						GamesN1.Answer(game, true, () => GamesN3Tests.PlugIn(game, true));
						GamesN1.Answer(game, false, () => GamesN3Tests.PlugIn(game, false));
						for (int i = 0; i < 20 && GameScene.Status(game) != GameManager_ZapZapMath.GameStatus.GAME_ENDED; i++)
						{
							GamesN3Tests.PlugIn(game, false);
							EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED, 12f);
						}
						ResultPageScript_Quiz page = null;
						// Shown, it comes from off the screen, its OK turned off until the scores have counted up.
						Assert.True(EngineLoop.RunUntil(() => (page = GameScene.ResultPage<ResultPageScript_Quiz>()) != null && page.transform.localPosition == Vector3.zero && Scene.Get<UIButton>(page, "okButton").isEnabled, 20f));
						// In quiz mode only the quiz result page is shown, never the normal one.
						Assert.Null(GameScene.ResultPage<ResultPageScript_Normal>());

						Galrevia.GameServer.Record posted = server.Store.Results.Find(r => r.Path.EndsWith("multi-player-quiz/result"));
						JObject result = JObject.Parse(posted.Fields["game_result"]);
						Assert.Equal("42", (string)result["quiz_id"]);
						Assert.Equal("invited", (string)result["type"]);
						// There is one answer for each of the five served questions.
						Assert.Equal(5, ((JArray)result["answers"]).Count);
						int score = (int)result["score"];
						// With one correct answer, the test takes 1000 of the score as that
						// answer's points and the rest as the time bonus, which must be between 1
						// and 810 (180 * 3 * 1.5). For example, a score of 1350 gives a bonus of
						// 350, and the bonus label shows "350".
						int bonus = score - 1000;
						Assert.InRange(bonus, 1, (int)(180 * 3 * 1.5f));
						// The posted score is also recorded on the student under quiz id "42".
						Assert.Equal(score, student.QuizScores["42"]);
						Assert.Equal("1", Scene.Get<UILabel>(page, "totalCorrectLabel").text);
						Assert.Equal(bonus.ToString(), Scene.Get<UILabel>(page, "timeBonusLabel").text);
						Assert.Equal(score.ToString(), Scene.Get<UILabel>(page, "totalScoreLabel").text);
						// Its OK, tapped where it is drawn once the scores have counted up, goes back to the quiz menu.
						M1Games.TapButton(page.gameObject, nameof(ResultPageScript_Quiz.ClickToClose));
						// Closing the page leads to the quiz menu scene within 5 s.
						Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameSetting.SCENE_OF_QUIZ_MENU, 5f));
						Assert.Equal(0, EngineLoop.ExceptionCount);
					}
				}
				finally
				{
					// Normal mode is restored even when the round fails, so later tests do not
					// start in quiz mode.
					DataManager.SetSelectedGameMode(DataManager.GameMode.NORMAL);
				}
			}
		}
	}
}
