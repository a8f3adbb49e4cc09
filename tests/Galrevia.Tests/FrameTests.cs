using System.Collections.Specialized;
using System.Linq;
using System.Web;
using Galrevia.Tests.Support;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class FrameTests
	{
		/// <summary>The question reply of game/play/{id}, as GameManager_Example's DeserializeObjectFromJson reads it.</summary>
		const string Questions = "{\"status\":\"success\",\"data\":{"
			+ "\"planet\":{\"id\":\"18\",\"name\":\"Number Line\"},\"status\":{\"star\":\"0\",\"difficulty\":\"2\",\"top_score\":\"0\"},"
			+ "\"coin_rewards\":{\"game_pass\":10},\"planet_top_score\":[{\"score\":\"9000\"}],\"questions\":["
			+ "{\"id\":\"q1\",\"question\":\"7\",\"answer\":\"7\",\"option_from\":\"0\",\"option_until_total\":10,\"ruler_type\":\"1\",\"difficulty\":\"2\"},"
			+ "{\"id\":\"q2\",\"question\":\"2\",\"answer\":\"2\",\"option_from\":\"0\",\"option_until_total\":10,\"ruler_type\":\"1\",\"difficulty\":\"2\"},"
			+ "{\"id\":\"q3\",\"question\":\"5\",\"answer\":\"5\",\"option_from\":\"0\",\"option_until_total\":10,\"ruler_type\":\"1\",\"difficulty\":\"2\"},"
			+ "{\"id\":\"q4\",\"question\":\"3\",\"answer\":\"3\",\"option_from\":\"0\",\"option_until_total\":10,\"ruler_type\":\"1\",\"difficulty\":\"2\"},"
			+ "{\"id\":\"q5\",\"question\":\"9\",\"answer\":\"9\",\"option_from\":\"0\",\"option_until_total\":10,\"ruler_type\":\"1\",\"difficulty\":\"2\"}]}}";

		/// <summary>Drags the saucer where it is drawn to a mark of the scene's number line (its release snaps it there), and
		/// taps submit where it is drawn.</summary>
		static void AnswerWith(GameManager_Example game, int mark)
		{
			EngineLoop.Run(0.5f);
			Assert.True(EngineLoop.RunUntil(() => game.ufo.GetComponent<BoxCollider2D>().enabled, 10f));
			GamesN1.FlyTo(game.ufo, game.startPoint.transform, game.endPoint.transform, mark / game.total);
			EngineLoop.Run(0.5f);
			M1Games.TapButton(game.btnSubmit, nameof(GameManager_Example.SubmitAnswer));
		}

		[Fact]
		public void TutorialThenServedQuestionsAreAnsweredPausedTimedOutPostedAndShownOnTheResultPage()
		{
			using (LocalServer server = GamesM2.Serve(Questions))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				GameManager_Example game = GameScene.Open<GameManager_Example>(questionsServed: true);
				// The tutorial's fixed question, 5 on the line: a wrong try shows its try-again step, the right one starts the round.
				GameScene.PlayTutorial();
				Assert.True(EngineLoop.RunUntil(() => game.list_TutorialSteps[0].activeSelf, 5f));
				Assert.Equal("5 from 0", game.lblQuestion.GetComponent<UILabel>().text);
				AnswerWith(game, 3);
				Assert.True(EngineLoop.RunUntil(() => game.list_TutorialSteps[1].activeSelf, 10f));
				Assert.Equal(GameManager_ZapZapMath.GameStatus.TUTORIAL, GameScene.Status(game));
				AnswerWith(game, 5);
				Assert.True(GameScene.RunUntilStarted(game));
				Assert.DoesNotContain(game.list_TutorialSteps, step => step.activeSelf);
				Assert.Equal("7 from 0", game.lblQuestion.GetComponent<UILabel>().text);

				ProgressBar progressBar = Object.FindObjectOfType<ProgressBar>();
				PanelFeedbackScript feedback = Object.FindObjectOfType<PanelFeedbackScript>();
				AnswerWith(game, 7);
				Assert.True(EngineLoop.RunUntil(() => feedback.correctCard.activeSelf, 10f));
				EngineLoop.Run(5f);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				Assert.Same(progressBar.correctAnsSprite, progressBar.resultObjSlots[0].GetComponent<UI2DSprite>().sprite2D);
				Assert.Same(progressBar.highlightedCover, progressBar.coverSpriteSlots[1].sprite2D);
				Assert.Equal("2 from 0", game.lblQuestion.GetComponent<UILabel>().text);

				AnswerWith(game, 6);
				Assert.True(EngineLoop.RunUntil(() => feedback.wrongCard.activeSelf, 10f));
				EngineLoop.Run(5f);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				Assert.Same(progressBar.IncorrectAnsSprite, progressBar.resultObjSlots[1].GetComponent<UI2DSprite>().sprite2D);

				// The pause button, tapped where it is drawn, stops the game's time and grows the pause menu; its Resume goes on.
				PanelPauseMenuScript pauseMenu = UiManager_ZapZapMath.Instance.GetPauseMenuPanel();
				UI2DSprite timer = game.fillTimer.GetComponent<UI2DSprite>();
				Pause();
				float fill = timer.fillAmount;
				EngineLoop.RunFrames(100);
				Assert.Equal(0f, Time.timeScale);
				Assert.Equal(fill, timer.fillAmount);
				Assert.Equal(Vector3.one, pauseMenu.transform.localScale);
				M1Games.TapButton(pauseMenu.gameObject, nameof(PanelPauseMenuScript.ClickToResume));
				EngineLoop.Run(1f);
				Assert.True(timer.fillAmount < fill);

				// Two more right and the last timed out pass the game: its result page shows a new star, its button tapped to close it.
				GamesN1.Answer(game, true, () => AnswerWith(game, 5));
				GamesN1.Answer(game, true, () => AnswerWith(game, 3));
				Assert.True(GameScene.RunToEnd(game));
				ResultPageScript_Normal page = GameScene.RunUntilResultPage<ResultPageScript_Normal>();
				Assert.True(EngineLoop.RunUntil(() => page.lblRank.text == "Captain", 10f));
				Assert.Equal("3075", page.lblScore.text);
				Assert.Equal("60%", page.lblAccuracy.text);
				Assert.True(EngineLoop.RunUntil(() => page.panelYouGotAStar.activeSelf, 10f));
				M1Games.TapButton(page.panelYouGotAStar, nameof(ResultPageScript_Normal.OnClickGetStarButton));
				Assert.False(page.panelYouGotAStar.activeSelf);

				LocalServer.Request post = server.Requests.Single(r => r.Path.EndsWith("/game/play/18/result"));
				NameValueCollection form = HttpUtility.ParseQueryString(post.Body);
				Assert.Equal(GameUtilZap.GetPostResultHash(form["game_result"], form["random"]), form["hash"]);
				JObject result = JObject.Parse(form["game_result"]);
				Assert.Equal("3075", (string)result["score"]);
				Assert.Equal(new[] { "1", "0", "1", "1", "0" }, result["answers"].Select(a => (string)a["correct"]));
				// The result page's OK, shown once it has counted up, goes back to the planet menu.
				Assert.True(EngineLoop.RunUntil(() => page.okButtonObject.activeInHierarchy, 10f));
				M1Games.TapButton(page.gameObject, nameof(ResultPageScript_Normal.OnClickBackMenu));
				Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameSetting.SCENE_OF_PLANET_SELECTION_MENU, 5f));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>Taps the frame's pause button where it is drawn, at a user's aim off its centre; the tap must meet it.</summary>
		static void Pause()
		{
			GameObject pause = Object.FindObjectOfType<PauseButtonScript>().gameObject;
			GameScene.Tap(pause, off: GameScene.OffCentre);
			Assert.Same(pause, UICamera.hoveredObject);
		}

		[Fact]
		public void APausedGameIsRestartedInItsOwnSceneAndLeftByThePauseMenusMainMenu()
		{
			Scene.Fresh();
			GameManager_Example game = GameScene.Open<GameManager_Example>();
			GameScene.SkipTutorial();
			Assert.True(GameScene.RunUntilStarted(game));
			// Restart reloads the game's own scene, named by its class: that name opens the game again.
			Pause();
			EngineLoop.RunFrames(30);
			game = GameScene.Reopened<GameManager_Example>(() => M1Games.TapButton(UiManager_ZapZapMath.Instance.GetPauseMenuPanel().gameObject, nameof(PanelPauseMenuScript.ClickToRestart)));
			Assert.Equal(nameof(GameManager_Example), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			GameScene.SkipTutorial();
			Assert.True(GameScene.RunUntilStarted(game));
			Pause();
			EngineLoop.RunFrames(30);
			M1Games.TapButton(UiManager_ZapZapMath.Instance.GetPauseMenuPanel().gameObject, nameof(PanelPauseMenuScript.ClickToMainMenu));
			Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameSetting.SCENE_OF_PLANET_SELECTION_MENU, 5f));
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>
		/// Once the lever is ready, pulls it to the end that rounds the question to its nearest ten (or the other end)
		/// and lets go, as NGUI sends a drag.
		/// </summary>
		static void PullLever(GameManager_P198_AL game, bool right)
		{
			Assert.True(EngineLoop.RunUntil(() => game.answerdrag.selfcollider.enabled, 30f));
			bool roundUp = int.Parse(game.questionlabel.text) % 10 >= 5;
			GameScene.DragTo(game.answerdrag.gameObject, new Vector3(roundUp == right ? 185f : -185f, 0f, 0f));
			EngineLoop.RunUntil(() => game.answerdrag.selfcollider.enabled || AdaptiveLearningManager.Instance.GetHintController().GetIsPlayingHintAnimation(), 30f);
		}

		[Fact]
		public void AdaptiveLearningOfflineStepsLivesAndLevelsAndEndsOnItsResultPage()
		{
			Scene.Fresh();
			// A new launch, no player signed in (a practice player, as other tests leave, is offered no feedback form).
			UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.Invalid);
			GameManager_P198_AL game = GameScene.Open<GameManager_P198_AL>(adaptiveLearning: true);
			AdaptiveLearningManager manager = AdaptiveLearningManager.Instance;
			GameScene.CloseHint();
			Assert.True(GameScene.RunUntilStarted(game, 20f));
			Assert.Equal(new[] { 3, 1 }, new[] { manager.GetNumberOfLives(), manager.GetCurrentDifficultyLevel() });
			// The hint and pause buttons stand at the screen's top right, where a tap meets them: the hint plays the
			// instruction again, pause opens the pause menu (its dark layer and panel, hidden till then), which stops the game's
			// time until it resumes and folds away.
			AdaptiveLearningGUI gui = manager.GetGuiController();
			AppScreen.Tap(Scene.Get<UIButton>(gui, "hintButton"));
			Assert.True(manager.GetHintController().GetIsPlayingHintAnimation());
			GameScene.CloseHint();
			Assert.True(EngineLoop.RunUntil(() => !manager.GetHintController().GetIsPlayingHintAnimation(), 5f));
			AdaptiveLearningPauseMenu pauseMenu = Scene.Get<AdaptiveLearningPauseMenu>(gui, "pauseMenuPanel");
			GameObject[] shown = { Scene.Get<GameObject>(pauseMenu, "darkLayerObject"), Scene.Get<GameObject>(pauseMenu, "pauseMenuPanelObject") };
			Assert.DoesNotContain(shown, part => part.activeInHierarchy);
			AppScreen.Tap(Scene.Get<UIButton>(gui, "pauseButton"));
			Assert.Equal(0f, Time.timeScale);
			EngineLoop.RunFrames(30);
			Assert.All(shown, part => Assert.True(part.activeInHierarchy && part.transform.localScale == Vector3.one));
			// Its audio settings open from their button on the menu and close by their save button, each tapped where drawn.
			GameObject settings = Scene.Get<GameObject>(pauseMenu, "audioSettingPanelObject");
			M1Games.TapButton(pauseMenu.gameObject, nameof(AdaptiveLearningPauseMenu.ClickToOpenAudioSettings));
			EngineLoop.RunFrames(30);
			Assert.True(settings.activeInHierarchy && settings.transform.localScale == Vector3.one);
			M1Games.TapButton(settings, nameof(AdaptiveLearningPauseMenu.ClickToSaveAndCloseAudioSettings));
			EngineLoop.RunFrames(30);
			Assert.False(settings.activeInHierarchy);
			M1Games.TapButton(pauseMenu.gameObject, nameof(AdaptiveLearningPauseMenu.ClickToResume));
			EngineLoop.RunFrames(30);
			Assert.DoesNotContain(shown, part => part.activeInHierarchy);
			// The feedback form's button stands clear of the pause button: a press at each one's centre, or a user's aim off it,
			// meets that one. The pause button, tapped, opens the pause menu, whose Restart reloads the game's own scene, named by
			// its class: that name opens the game again, in adaptive-learning mode.
			GameObject pause = Scene.Get<UIButton>(gui, "pauseButton").gameObject;
			GameScene.AssertPressable(manager.GetFeedbackFormRef().Container.transform.Find("FeedbackButton").gameObject);
			GameScene.AssertPressable(pause);
			AppScreen.Tap(pause);
			EngineLoop.RunFrames(30);
			game = GameScene.Reopened<GameManager_P198_AL>(() => M1Games.TapButton(pauseMenu.gameObject, nameof(AdaptiveLearningPauseMenu.ClickToRestart)));
			Assert.Equal(nameof(GameManager_P198_AL), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			manager = AdaptiveLearningManager.Instance;
			GameScene.CloseHint();
			Assert.True(GameScene.RunUntilStarted(game, 20f));

			Assert.Equal("16", game.questionlabel.text);
			PullLever(game, true);
			Assert.Equal("23", game.questionlabel.text);
			PullLever(game, true);
			Assert.Equal(new[] { 4, 2, 1 }, new[] { manager.GetNumberOfLives(), manager.GetCurrentDifficultyLevel(), manager.GetCurrentNumberOfStars() });

			Assert.Equal("68", game.questionlabel.text);
			PullLever(game, false);
			GameScene.CloseHint();
			Assert.Equal(new[] { 3, 2 }, new[] { manager.GetNumberOfLives(), manager.GetCurrentDifficultyLevel() });
			PullLever(game, false);
			Assert.Equal(new[] { 2, 1 }, new[] { manager.GetNumberOfLives(), manager.GetCurrentDifficultyLevel() });

			PullLever(game, false);
			GameScene.CloseHint();
			PullLever(game, false);
			Assert.Equal(0, manager.GetNumberOfLives());
			AdaptiveLearningResultPageForEnterprise page = null;
			Assert.True(EngineLoop.RunUntil(() => (page = Object.FindObjectOfType<AdaptiveLearningResultPageForEnterprise>()) != null, 10f));
			EngineLoop.Run(5f);
			AdaptiveLearningPlay.AssertGameOver(page, "Round to the nearest ten");
			Assert.Equal("0%", Scene.Get<UILabel>(page, "skillPercentageBarLabel").text);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void ARoundOnTheServersQuestionsAsksForThemAsThePlayerOpensIt()
		{
			// P107 plays its dummy questions in its tutorial only: opened as the player opens it on the server stand-in (no
			// question bank), it asks for its questions and stays loading on the refusal, logged by its own request.
			Scene.Fresh();
			System.Collections.Generic.List<string> refused = new System.Collections.Generic.List<string>();
			Application.LogCallback listen = (message, stackTrace, type) => { if (message.Contains("got no questions")) refused.Add(message); };
			Application.logMessageReceived += listen;
			using (ServerStandIn.Start())
			{
				P02_GameManager_107 game = GameScene.Open<P02_GameManager_107>();
				EngineLoop.Run(10f);
				Assert.Equal(GameManager_ZapZapMath.GameStatus.LOADING, GameScene.Status(game));
			}
			Application.logMessageReceived -= listen;
			Assert.Single(refused);
			Assert.Equal(0, EngineLoop.ExceptionCount);

			// Served, the same opening plays its round: the cards of 90 and 260 loaded on the plate make the 350 asked.
			Scene.Fresh();
			using (GamesN1.ServeFiveTimes("107", "id", "1", "question", "350", "answer_option_1", "260", "answer_option_2", "90", "answer_option_3", "10",
				"answer_option_4", "", "answer_option_5", "", "answer_option_6", ""))
			{
				P02_GameManager_107 game = GamesN1.Start<P02_GameManager_107>();
				GamesN1.Answer(game, true, () =>
				{
					foreach (int value in new[] { 90, 260 })
					{
						GameObject card = Scene.Get<P02_OptionScript_107[]>(game, "optionScriptArray").First(option => option.optionIntValue == value).mainParent;
						Assert.True(EngineLoop.RunUntil(() => card.transform.localScale == Vector3.one, 10f), "the card was not shown");
						GameScene.Tap(card);
					}
					M1Games.TapButton(game.gameObject, "OnClickSubmitButton");
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
