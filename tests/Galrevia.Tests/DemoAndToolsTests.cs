using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class DemoAndToolsTests
	{
		[Fact]
		public void TheDemoMenuAsksTheServerForItsQuizAndWithNoQuestionBankShowsTheOfflinePanelAndChecksTheEmailAndAdminPassword()
		{
			// The first ask meets no question bank (as the server stand-in answers), the next one is served the demo's quiz.
			int asked = 0;
			string quiz = Resources.Load<TextAsset>("Hexcavation_Demo_119_Questions/3").text;
			using (LocalServer server = new LocalServer(request => asked++ == 0 ? "{\"status\":\"failed\",\"message\":\"No question bank.\"}" : quiz))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				DemoMenuScript menu = (DemoMenuScript)SceneBuilder.OpenScreen(typeof(DemoMenuScript));
				EngineLoop.Run(0.5f);

				// The start button's label goes down while it is held and back once it is let go.
				Transform label = menu.startButtonObject.transform.Find("Label");
				GameScene.Tap(menu.startButtonObject, 0.1f, GameScene.OffCentre, () => Assert.Equal(25f, label.localPosition.y));
				Assert.Equal(50f, label.localPosition.y);
				EngineLoop.Run(2f);
				Assert.EndsWith("quiz/load/3", server.Requests[0].Path);
				Assert.Equal(Vector3.one, menu.offlineWarningPanel.transform.localScale);
				Assert.False(menu.startButtonObject.activeSelf);
				GameScene.Tap(menu.offlineWarningPanel.transform.Find("GotInternetButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(0.5f);
				Assert.True(menu.startButtonObject.activeSelf);
				// The LAN address the menu keeps is only a preference: nothing was asked of it.
				Assert.Equal("http://192.168.1.101", PlayerPrefs.GetString("quiz_Ip_Address"));

				// Served, the register panel shows; the name and email typed there are played, an email without an @ refused.
				GameScene.Tap(menu.startButtonObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				Assert.Equal(Vector3.one, menu.userRegisterPanel.transform.localScale);
				menu.txtName.GetComponent<UIInput>().value = "Kid";
				menu.txtEmail.GetComponent<UIInput>().value = "kid.example.com";
				M1Games.TapButton(menu.userRegisterPanel, nameof(DemoMenuScript.OnClickPlayButton));
				Assert.Equal("Please enter a valid email.", menu.warningUILabelClass.text);
				// The warning's edit button puts it away and brings play back; skip plays with a name of the menu's making.
				EngineLoop.Run(0.5f);
				M1Games.TapButton(menu.invalidEmailWarningPanel, nameof(DemoMenuScript.OnClickEditEmailButton));
				EngineLoop.Run(0.5f);
				Assert.Equal(Vector3.zero, menu.invalidEmailWarningPanel.transform.localScale);
				Assert.True(menu.playButtonObject.activeSelf);
				M1Games.TapButton(menu.userRegisterPanel, nameof(DemoMenuScript.OnClickSkipButton));
				Assert.True(menu.gamePanelsParent.activeSelf);
				Assert.False(menu.menuPanelsParent.activeSelf);
				Assert.Equal("False", PlayerPrefs.GetString("CurrentIsRegistered"));
				// The admin panel's switch turns the business mode on.
				M1Games.TapButton(menu.PanelAdmin, nameof(DemoMenuScript.OnClickSetIsBusiness));
				Assert.Equal("Is Business", menu.businessModeLabelClass.text);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				menu.txtPassword.value = "guess";
				GameScene.Tap(menu.PanelAdmin.transform.Find("SubmitButton").gameObject, off: GameScene.OffCentre);
				Assert.Equal("Access Denied", menu.lblMessage.GetComponent<UILabel>().text);
				// The admin panel folds away and the menu starts again.
				EngineLoop.Run(2f);
				Assert.Equal(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheDemoResultPageOpensWithItsMenuWhoseSkipPlaysTheHexcavationDemoToTheScoreWhereGotInternetPostsAgainAndEndRestarts()
		{
			string quiz = "{\"status\":\"success\",\"data\":{\"current_player_id\":7,\"top_players\":[{\"user_id\":\"1\",\"name\":\"Amy\",\"score\":\"2400\"}],\"questions\":["
				+ GamesM2.HexcavationQuestions + "]}}";
			using (LocalServer server = new LocalServer(request => quiz))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				// The demo, opened by its scene's name (as the player opens it), holds the result page with its demo menu, on the
				// menu's object.
				Program.Open(new[] { "Hexcavation_Demo_119_NewURL" });
				DemoResultPageScript page = Object.FindObjectOfType<DemoResultPageScript>();
				DemoMenuScript menu = page.demoMenuScript;
				Assert.Same(page, menu.GetComponent<DemoResultPageScript>());
				EngineLoop.Run(0.5f);
				GameScene.Tap(menu.startButtonObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				// Skip plays the demo's game on the quiz served (the top player's score its world score), its result page hidden.
				M1Games.TapButton(menu.userRegisterPanel, nameof(DemoMenuScript.OnClickSkipButton));
				P08_ScriptManager game = menu.gameScriptManager.GetComponent<P08_ScriptManager>();
				EngineLoop.Run(1f);
				Assert.Equal("2400", M1Games.Text(game.worldScoreLabelObject));
				Assert.False(page.resultMainPanel.activeInHierarchy);
				M1Games.TapButton(game.tutorialConfirmationPanel, nameof(P08_ScriptManager.OnClickNoTutorialButton));
				EngineLoop.Run(1f);
				// The ready button the code shows in its stead after five seconds is hidden till then.
				Assert.False(game.readyButtonObjectToShow.activeSelf);
				AppScreen.Tap(game.readyButtonObject);
				EngineLoop.Run(2f);
				GamesM2.DrawEquations(game, "1+2=3", "+1=23");

				// The quiz's two played questions done, the result page shows the score the game counted for the right one.
				Assert.True(EngineLoop.RunUntil(() => page.yourScorePanel.transform.localScale == Vector3.one, 10f));
				Assert.True(page.displayScoreLabelClassISTE.gameObject.activeInHierarchy);
				Assert.NotEqual("0", M1Games.Text(game.userScoreLabelObject));
				Assert.Equal(M1Games.Text(game.userScoreLabelObject), page.displayScoreLabelClassISTE.text);

				// The score's post meets no server at the quiz's fixed host: the offline warning's got-internet posts it again (kept
				// in the local record once more); the your-score panel's end starts the demo again.
				Assert.Equal(Vector3.one, page.offlineWarningPanel.transform.localScale);
				string records = PlayerPrefs.GetString("Hexcavation_Demo_119_PlayerPostResults");
				M1Games.TapButton(page.offlineWarningPanel, nameof(DemoResultPageScript.OnClickGotInternetButton));
				EngineLoop.Run(1f);
				Assert.Equal(records + "\n\n" + records.Split("\n\n")[^1], PlayerPrefs.GetString("Hexcavation_Demo_119_PlayerPostResults"));
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				M1Games.TapButton(page.yourScorePanel, nameof(DemoResultPageScript.OnClickEndGameButtonISTE));
				EngineLoop.Run(0.5f);
				Assert.Equal("Hexcavation_Demo_119_NewURL", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheQuickToolSetsTheSelectedProfileAndTheDemoManagerWritesItsFormulas()
		{
			Scene.Fresh();
			B2C_QuickTool tool = (B2C_QuickTool)SceneBuilder.OpenScreen(typeof(B2C_QuickTool));
			UnityEngine.UI.InputField input = Scene.Get<UnityEngine.UI.InputField>(tool, "inputForSettingCurrentSelectedProfile");
			UnityEngine.UI.Button set = tool.transform.Find("SetProfileButton").GetComponent<UnityEngine.UI.Button>();
			AppScreen.Type(input, "{not a profile");
			AppScreen.Tap(set);
			Assert.Null(B2C_SeparatedAppsManager.GetCurrentSelectedProfile());
			AppScreen.Type(input, "{\"id\":\"kid42\",\"first_name\":\"Lee\"}");
			AppScreen.Tap(set);
			Assert.Equal("kid42", B2C_SeparatedAppsManager.GetCurrentSelectedProfile().id);
			Assert.Equal("kid42", UserProfileManager.GetCurrentLoggedInGameCode());
			B2C_SeparatedAppsManager.SetCurrentSelectedProfile(null);

			DemoManager demo = (DemoManager)SceneBuilder.OpenScreen(typeof(DemoManager));
			EngineLoop.Run(0.1f);
			Assert.Equal("1\\frac{3}{4}", demo.fractionLabel.text);
			Assert.Contains("9", demo.squareRootLabel.text);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void InADebugBuildTheDebugPanelSkipsQuestionsRightAndWrong()
		{
			Scene.Fresh();
			Debug.SetDebugBuild(true);
			try
			{
				GameManager_Example game = GameScene.Open<GameManager_Example>();
				GameScene.SkipTutorial();
				Assert.True(GameScene.RunUntilStarted(game));
				DebugController panel = Object.FindObjectOfType<DebugController>();
				GameObject skipping = Scene.Get<GameObject>(panel, "skippingButtonContainer");
				Assert.True(skipping.activeSelf);

				AppScreen.Tap(Scene.Get<UIButton>(panel, "correctButton"));
				EngineLoop.Run(2f);
				AppScreen.Tap(Scene.Get<UIButton>(panel, "wrongButton"));
				EngineLoop.Run(2f);
				Assert.Equal(1, Scene.Get<int>(game, "userCorrectCount"));
				Assert.Equal(2, Scene.Get<int>(game, "currentQuestionIndex"));
				for (int i = 0; i < 20 && GameScene.Status(game) != GameManager_ZapZapMath.GameStatus.GAME_ENDED; i++)
				{
					AppScreen.Tap(Scene.Get<UIButton>(panel, "wrongButton"));
					EngineLoop.Run(2f);
				}
				Assert.True(GameScene.RunToEnd(game));
				Assert.False(skipping.activeSelf);
			}
			finally
			{
				Debug.SetDebugBuild(false);
			}
		}

		[Fact]
		public void TheQuickDemoOpensItsSignUpFormAndItsMonthlyAndYearlyPurchasesAreAnsweredUnpaid()
		{
			using (Galrevia.GameServer.Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				QuickDemoManager quick = (QuickDemoManager)SceneBuilder.OpenScreen(typeof(QuickDemoManager));
				EngineLoop.RunFrames(2);
				QuickSignUpForm signUp = Scene.Get<QuickSignUpForm>(quick, "signUpForm");
				AppScreen.Tap(Scene.Get<UIButton>(signUp, "closeButton"));
				Assert.False(signUp.gameObject.activeSelf);
				AppScreen.Tap(quick.transform.Find("SignUpPanelButton").gameObject);
				Assert.True(signUp.gameObject.activeSelf);
				// The store stand-in answers unpaid: each plan's purchase ends in its message and the purchase panel stays.
				GameObject purchase = Scene.Get<GameObject>(quick, "purchasePanel");
				foreach (string plan in new[] { "MonthlyButton", "YearlyButton" })
				{
					int boxes = Object.FindObjectsOfType<GameMessageBox>().Length;
					AppScreen.Tap(purchase.transform.Find(plan).gameObject);
					EngineLoop.Run(2f);
					Assert.Equal(boxes + 1, Object.FindObjectsOfType<GameMessageBox>().Length);
					Assert.Equal("Purchase Failed", AppScreen.LastMessageBox()[0]);
					Assert.True(purchase.activeSelf);
				}
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
