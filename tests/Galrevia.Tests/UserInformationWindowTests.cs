using System.Linq;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class UserInformationWindowTests
	{
		/// <summary>The planet menu's window, as the app loads its scene (PlanetSelectionMenuV3.1) and the player opens it.</summary>
		internal static UserInformationWindow Open()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("PlanetSelectionMenuV3.1");
			EngineLoop.Step();
			UserInformationWindow window = (UserInformationWindow)SceneBuilder.OpenScreen(typeof(UserInformationWindow));
			EngineLoop.Run(3f);
			return window;
		}

		static string Shown(UserInformationWindow window, string label)
		{
			return Scene.Get<UILabel>(window, label).text;
		}

		[Fact]
		public void UserInformationShowsTheProfileTheGradesTopicsKeepsASettingSavesAClassCodeAfterTwoWrongOnesShowsTurnsAndClosesTheContentsLogsOutAndGoesToTheSpaceship()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Ana", "1", 300);
				student.Nickname1 = "Brave";
				student.Nickname2 = "Aki";
				// The pass earns its coins and its daily mission's (110 is one); a game passed in practice mode on this device waits to
				// be claimed.
				HubScene.PostResult("110", true, 2);
				UserProfileManager.AddPracticeModeGameResultForCurrentPlayer("111", new AdaptiveLearningManager.EnterprisePostResultData
					{ result_progress = new AdaptiveLearningManager.EnterprisePostResultData_ResultProgress { is_passed = 1 } });
				UserProfileManager.AddCoinsInPractiseModeForCurrentPlayer(50);
				UserInformationWindow window = Open();
				Assert.Equal(new[] { "Ana", "Brave Aki", "GRADE 1", "2", "450" },
					new[] { Shown(window, "labelUserName"), Shown(window, "labelUserInfo1"), Shown(window, "labelUserInfo2"), Shown(window, "labelUserInfo3"), Shown(window, "labelUserInfo4") });
				// The claim button, come in at its place, claims them: the server adds the pass's coins.
				AppScreen.Tap(Scene.Get<UIButton>(window, "claimCoinButton"));
				EngineLoop.Run(1f);
				Assert.Equal("You have collected 50 coins earned during Practice Mode.", Shown(window, "panelCollectCoinPopUpLabel"));
				Assert.Equal(500, student.Coins);
				// Grades: the student's grade lists its system of the map; grade 2's button lists none.
				UIPanel systems = Scene.Get<UIPanel>(window, "systemBoxScrollViewPanel");
				Assert.Equal("System 101", systems.transform.Find("SystemBox0").GetComponent<SubsystemSelectModifier>().labelSystemName.text);
				AppScreen.Tap(window.quickScrollGradeButtons, nameof(UserInformationWindow.CreateTopicListGrade2));
				Assert.False(systems.transform.Find("SystemBox0").gameObject.activeSelf);

				// A setting: the user window, opened from the profile, shows the unpaid profile's window, no class code's form, and
				// switches the pre/post test on for this student and keeps it.
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.ShowUserFeatures));
				EngineLoop.Run(1f);
				Assert.True(window.windowUserFeatures[0].activeSelf);
				Assert.False(window.panelClassCode.IsWindowOpened());
				M1Games.TapButton(window.panelUserFeatures, nameof(UserInformationWindow.TogglePrePost));
				Assert.Equal(1, PlayerPrefs.GetInt(student.ParentId + " PrePostToggleBool"));

				// Its class code's button opens the class code's window, where a code is typed and submitted.
				AppScreen.Tap(window.panelUserFeatures, nameof(IndividualWindow.OpenWindow));
				void Submit(string code)
				{
					AppScreen.Type(window.inputClassCode, code);
					AppScreen.Tap(window.panelClassCode.gameObject, nameof(UserInformationWindow.ClassQuizSubmit));
					EngineLoop.Run(1f);
				}
				Submit(" ");
				Assert.Equal("Please put in your class code to continue.", window.labelWindowMessageBody.text);
				Submit("CLS");
				Assert.Equal("Please put in a valid class code to continue.", window.labelWindowMessageBody.text);
				Submit("CLS042");
				Assert.Equal("You've successfully joined the class", window.labelWindowMessageBody.text);
				Assert.Equal("CLS042", student.ClassCode);
				AppScreen.Tap(window.panelUserFeatures, nameof(UserInformationWindow.HideUserFeatures));
				EngineLoop.Run(1f);

				// The table of contents shows; its KSSR toggle shows the KSSR contents, its CCSS toggle (the list's default) the CCSS
				// ones again; log out goes to the login.
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.ShowTableOfContents));
				EngineLoop.Run(1f);
				Assert.True(window.panelTableOfContents.activeSelf);
				Transform kssr = Scene.Get<Transform>(window, "kssrTocContainer");
				AppScreen.Tap(Scene.Get<GameObject>(window, "kssrButtonObject"));
				EngineLoop.Run(1f);
				Assert.True(kssr.GetChild(0).gameObject.activeSelf);
				AppScreen.Tap(Scene.Get<UIButton>(Scene.Get<UIButtonToggleList>(window, "tocButtonToggleListRef"), "defaultSelectedButton"));
				EngineLoop.Run(1f);
				Assert.False(kssr.GetChild(0).gameObject.activeSelf);
				// Its page arrows turn its pages, the right one on from the first, the left one back; a finger held on its pages
				// drags them until it lifts; its close button puts it away.
				AppScreen.Tap(window.panelTableOfContentsButton, nameof(UserInformationWindow.TableOfContentsSwitchPageRight));
				EngineLoop.Run(1f);
				Assert.Equal(1, Scene.Get<int>(window, "panelTableOfContentsCurrentPage"));
				AppScreen.Tap(window.panelTableOfContentsButton, nameof(UserInformationWindow.TableOfContentsSwitchPageLeft));
				EngineLoop.Run(1f);
				Assert.Equal(0, Scene.Get<int>(window, "panelTableOfContentsCurrentPage"));
				GameObject pages = window.panelTableOfContents.transform.Find("Pages").gameObject;
				GameScene.AssertPressable(pages);
				UICamera.Notify(UICamera.hoveredObject, "OnPress", true);
				Assert.True(Scene.Get<bool>(window, "panelTableOfContentsIsDragging"));
				UICamera.Notify(UICamera.hoveredObject, "OnPress", false);
				Assert.False(Scene.Get<bool>(window, "panelTableOfContentsIsDragging"));
				AppScreen.Tap(window.panelTableOfContentsButton, nameof(UserInformationWindow.HideTableOfContents));
				EngineLoop.Run(1f);
				Assert.False(window.panelTableOfContents.activeSelf);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.SceneTransferButtonBack));
				EngineLoop.RunUntil(() => loaded == "#newlogin", 5f);
				Assert.Equal("#newlogin", loaded);
				// In practice mode (as the profile login enters it) the menu, opened again, brings in the reconnect button, which offers
				// to reconnect; its spaceship button goes to the spaceship.
				UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.PRACTICE);
				window = Open();
				PopUpMessageBox reconnect = Scene.Get<PopUpMessageBox>(window, "panelEnterNormalModePopUp");
				Assert.False(reconnect.gameObject.activeSelf);
				// Its information button above it shows practice mode's description, whose close button puts it away.
				AppScreen.Tap(Scene.Get<UIButton>(window, "reconnectButton").gameObject, nameof(UserInformationWindow.ClickToShowPracticeModeInformation));
				EngineLoop.Run(1f);
				Assert.True(window.PanelPracticeModeDescription.gameObject.activeSelf);
				AppScreen.Tap(window.PanelPracticeModeDescription.gameObject, nameof(PopUpMessageBox.Close));
				EngineLoop.Run(1f);
				Assert.False(window.PanelPracticeModeDescription.gameObject.activeSelf);
				AppScreen.Tap(Scene.Get<UIButton>(window, "reconnectButton"));
				Assert.True(reconnect.gameObject.activeSelf);
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.ClickToCoinRewardSystem));
				EngineLoop.RunUntil(() => loaded == "CoinRewardSystem", 5f);
				Assert.Equal("CoinRewardSystem", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheProfileWindowLinksAProfileRefusesAPurchaseShowsTheTermsClosesWithTheClassCodesFormTheTraySignsUpAndTheMultiplayerPopUpLoadsTheLobby()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Ana", "1", 300);
				server.Store.Parents.Add(new Parent { Id = "p1", Name = "Rae", Email = "rae@example.com", Password = "secret9", Role = "parent", Token = "token-rae" });
				UserInformationWindow window = Open();
				// The profile's window, for an unpaid profile: its link-profile button shows the log-in form; its subscription's asks the
				// store, which refuses; its terms and pricing show, with the privacy policy's and the terms of use's pages, and close; the window closes.
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.ShowUserFeatures));
				EngineLoop.Run(1f);
				GameObject unpaid = window.windowUserFeatures[0];
				AppScreen.Tap(unpaid, nameof(UserInformationWindow.ClickToLogInToLinkProfile));
				LogInForm logIn = window.logInFormRef;
				SignUpForm signUp = window.signUpFormRef;
				Assert.True(logIn.GetIsShowing());
				// The log-in form: its email field chosen (OnUiInputSelected); its log-in button with no password is refused, with a wrong
				// one the server refuses it; its sign-up button puts it away for the sign-up form, whose sign-up button (its name chosen)
				// refuses an empty email, a short password and, all filled, a user who is not an adult; its close button brings back the
				// log-in form.
				Fill(logIn, "emailInput", "rae@example.com");
				Assert.True(Scene.Get<bool>(logIn, "isInputFieldSelected"));
				Refused(logIn, nameof(LogInForm.ClickToLogIn), "Please Fill In All The Fields.");
				Fill(logIn, "passwordInput", "secret8");
				Refused(logIn, nameof(LogInForm.ClickToLogIn), "Invalid username or password.");
				AppScreen.Tap(logIn.gameObject, nameof(LogInForm.ClickToSignUp));
				EngineLoop.Run(2f);
				Assert.False(logIn.GetIsShowing());
				Assert.True(signUp.GetIsShowing());
				Fill(signUp, "nameInput", "Rae");
				Assert.True(Scene.Get<bool>(signUp, "isInputFieldSelected"));
				Refused(signUp, nameof(SignUpForm.ClickToSignUp), "Please Fill In All The Fields.");
				Fill(signUp, "emailInput", "rae@example.org", "passwordInput", "abc");
				Refused(signUp, nameof(SignUpForm.ClickToSignUp), "You Need At Least 6 Characters For Your Password.");
				Fill(signUp, "passwordInput", "secret7", "confirmedPasswordInput", "secret7");
				Refused(signUp, nameof(SignUpForm.ClickToSignUp), "Please Inform An Adult To Sign You Up.");
				AppScreen.Tap(signUp.gameObject, nameof(SignUpForm.ClickToClose));
				EngineLoop.Run(2f);
				Assert.False(signUp.GetIsShowing());
				Assert.True(logIn.GetIsShowing());
				AppScreen.Tap(unpaid, nameof(UserInformationWindow.ClickToPurchaseSubscription));
				EngineLoop.Run(2f);
				Assert.Equal("Subscription Error", AppScreen.LastMessageBox()[0]);
				AppScreen.Tap(Scene.Get<UIButton[]>(Object.FindObjectOfType<GameMessageBox>(), "buttonList")[0]);
				EngineLoop.Run(1f);
				AppScreen.Tap(unpaid, nameof(UserInformationWindow.ShowSubscriptionMoreInfo));
				AppScreen.Tap(window.panelUserTermsAndPricingInfo, nameof(UserInformationWindow.ViewPrivacyPolicy));
				AppScreen.Tap(window.panelUserTermsAndPricingInfo, nameof(UserInformationWindow.ViewTermsOfUse));
				Assert.Equal(new[] { "https://www.mathgame.example/privacy", "https://www.mathgame.example/terms" }, Application.OpenedURLs);
				AppScreen.Tap(window.panelUserTermsAndPricingInfo, nameof(UserInformationWindow.HideSubscriptionMoreInfo));
				Assert.False(window.panelUserTermsAndPricingInfo.activeSelf);
				// The class code's button opens its form, which the window, closed, closes with itself: opened again, the window shows
				// no form, its submit not met where it was drawn.
				AppScreen.Tap(window.panelUserFeatures, nameof(IndividualWindow.OpenWindow));
				Assert.True(window.panelClassCode.IsWindowOpened());
				GameObject submit = window.panelClassCode.transform.Find("SubmitButton").gameObject;
				AppScreen.Tap(window.panelUserFeatures, nameof(UserInformationWindow.HideUserFeatures));
				EngineLoop.Run(1f);
				Assert.False(window.panelUserFeatures.activeSelf);
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.ShowUserFeatures));
				EngineLoop.Run(1f);
				Assert.False(window.panelClassCode.IsWindowOpened());
				GameScene.PointAt(submit);
				Assert.NotSame(submit, UICamera.hoveredObject);
				AppScreen.Tap(window.panelUserFeatures, nameof(UserInformationWindow.HideUserFeatures));
				EngineLoop.Run(1f);
				// The tray's sign-up button shows the sign-up form, its close button puts it away; the multiplayer pop-up's button loads
				// the multiplayer lobby.
				AppScreen.Tap(window.panelButtonTraySignUpButtonObject);
				Assert.True(window.signUpFormRef.GetIsShowing());
				AppScreen.Tap(window.signUpFormRef.gameObject, nameof(SignUpForm.ClickToClose));
				EngineLoop.Run(2f);
				Assert.False(window.signUpFormRef.GetIsShowing());
				Assert.False(UserInformationWindow.displaySignUpPanel);
				// Shown again, filled in by an adult (its adult toggle, tapped, calls UpdateAdultToggle), its sign-up button signs the parent
				// up: the form goes and the window shows the profile's game code.
				AppScreen.Tap(window.panelButtonTraySignUpButtonObject);
				Fill(signUp, "nameInput", "Rae", "emailInput", "rae@example.org", "passwordInput", "secret7", "confirmedPasswordInput", "secret7");
				AppScreen.Tap(Scene.Get<UIToggle>(signUp, "adultToggle"));
				Assert.True(signUp.GetIsAdult());
				AppScreen.Tap(signUp.gameObject, nameof(SignUpForm.ClickToSignUp));
				EngineLoop.Run(3f);
				Assert.False(signUp.GetIsShowing());
				Assert.True(window.panelSignUpZapID.gameObject.activeSelf);
				Assert.Equal("ana123", window.panelSignUpZapIDLabel.text);
				Assert.Equal(server.Store.Parents[1].Id, student.ParentId);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AppScreen.Tap(window.tweenerMultiplayerPopup.gameObject, nameof(UserInformationWindow.SceneTransferButtonMultiplayer));
				EngineLoop.RunUntil(() => loaded != null, 10f);
				Assert.Equal("ZapZapMulti_MainMenu", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void ATeacherSignedUpByTheFormsTeacherToggleLinksTheStudentWhoseMenuThenOffersThePreTestAndOnceHerPlanetsHoldThreeStarsThePostTest()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Ana", "1");
				UserInformationWindow window = Open();
				// The tray's sign-up form, filled in by an adult whose tap on its teacher toggle turns its parent toggle off, signs
				// up a teacher, to whom the student is tied.
				AppScreen.Tap(window.panelButtonTraySignUpButtonObject);
				SignUpForm signUp = window.signUpFormRef;
				Fill(signUp, "nameInput", "Tom", "emailInput", "tom@example.org", "passwordInput", "secret7", "confirmedPasswordInput", "secret7");
				AppScreen.Tap(Scene.Get<UIToggle>(signUp, "adultToggle"));
				AppScreen.Tap(Scene.Get<UIToggle>(signUp, "teacherToggle"));
				Assert.False(Scene.Get<UIToggle>(signUp, "parentToggle").value);
				AppScreen.Tap(signUp.gameObject, nameof(SignUpForm.ClickToSignUp));
				EngineLoop.Run(3f);
				Parent teacher = Assert.Single(server.Store.Parents);
				Assert.Equal(new[] { "teacher", teacher.Id }, new[] { teacher.Role, student.ParentId });
				// The menu opened again, the pre/post test switched on in the user window, her system's first subsystem offers the
				// pre-test, whose begin button loads it.
				window = Open();
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.ShowUserFeatures));
				EngineLoop.Run(1f);
				M1Games.TapButton(window.panelUserFeatures, nameof(UserInformationWindow.TogglePrePost));
				AppScreen.Tap(window.panelUserFeatures, nameof(UserInformationWindow.HideUserFeatures));
				EngineLoop.Run(1f);
				Assert.False(window.panelPreTest.IsWindowOpened());
				AppScreen.Tap(window.systemBoxScrollViewPanel.transform.Find("SystemBox0").GetComponent<SubsystemSelectModifier>().subsystemButtonList[0]);
				EngineLoop.Run(2f);
				Assert.True(window.panelPreTest.IsWindowOpened());
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AppScreen.Tap(window.panelPreTest.gameObject, nameof(UserInformationWindow.BeginPreTest));
				EngineLoop.RunUntil(() => loaded != null, 10f);
				Assert.Equal("PrePostTest_v1", loaded);
				// On the menu opened again, she taps her system's subsystem.
				UserInformationWindow Subsystem()
				{
					window = Open();
					AppScreen.Tap(window.systemBoxScrollViewPanel.transform.Find("SystemBox0").GetComponent<SubsystemSelectModifier>().subsystemButtonList[0]);
					EngineLoop.Run(2f);
					return window;
				}
				using (QuestionsBeforeStandIn.Start(server, "/game/pre_and_post/questions", () => PrePostTestTests.Questions))
				{
					// The player opens the loaded scene by its name, where she takes the test on the questions served, then the menu.
					UserInformationWindow Taken()
					{
						Program.Open(new[] { loaded });
						PrePostTestTests.Answer(Object.FindObjectOfType<PrePostTest_Manager>());
						return Subsystem();
					}
					// Back from the pre-test, the subsystem shows its finish window, not the class code's form; its button marks the
					// pre-test done and closes it.
					window = Taken();
					Assert.True(window.panelPreTestFinish.IsWindowOpened());
					Assert.False(window.panelClassCode.IsWindowOpened());
					AppScreen.Tap(window.panelPreTestFinish.gameObject, nameof(UserInformationWindow.EndPreTest));
					Assert.False(window.panelPreTestFinish.IsWindowOpened());
					Assert.Equal(2, UserInformationWindow.intPreTestOpened);
					// Her system's planets given 3 stars by posted results, the subsystem offers the post-test, whose begin button loads
					// it; back from it, the subsystem shows its finish window, whose button marks it done and closes it.
					foreach (UserMap.SystemPlanets planet in UserMap.currentUserMapResponse.data.system_planet[0].subsystem.SelectMany(subsystem => subsystem.planet))
						HubScene.PostResult(planet.planet_id, true, 3);
					window = Subsystem();
					Assert.True(window.panelPostTest.IsWindowOpened());
					loaded = null;
					AppScreen.Tap(window.panelPostTest.gameObject, nameof(UserInformationWindow.BeginPostTest));
					EngineLoop.RunUntil(() => loaded != null, 10f);
					Assert.Equal("PrePostTest_v1", loaded);
					window = Taken();
					Assert.True(window.panelPostTestFinish.IsWindowOpened());
					AppScreen.Tap(window.panelPostTestFinish.gameObject, nameof(UserInformationWindow.EndPostTest));
					Assert.False(window.panelPostTestFinish.IsWindowOpened());
					Assert.Equal(2, UserInformationWindow.intPostTestOpened);
				}
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>The form's fields, each typed in where drawn (by field name and text, in turn).</summary>
		static void Fill(Component form, params string[] typed)
		{
			for (int i = 0; i < typed.Length; i += 2)
				AppScreen.Type(Scene.Get<UIInput>(form, typed[i]), typed[i + 1]);
		}

		/// <summary>The form's button of the handler, tapped, is refused: its message box shows why; its OK, tapped, puts it away.</summary>
		static void Refused(Component form, string handler, string message)
		{
			AppScreen.Tap(form.gameObject, handler);
			EngineLoop.Run(2f);
			Assert.Equal(new[] { "ERROR", message }, AppScreen.LastMessageBox());
			GameMessageBox[] boxes = Object.FindObjectsOfType<GameMessageBox>();
			AppScreen.Tap(Scene.Get<UIButton[]>(boxes[boxes.Length - 1], "buttonList")[0]);
			EngineLoop.Run(1f);
		}
	}
}
