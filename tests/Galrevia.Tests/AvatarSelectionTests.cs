using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class AvatarSelectionTests
	{
		/// <summary>Taps, where it is drawn, the screen's button wired to the handler given, and runs a second.</summary>
		static void Tap(Component screen, string handler)
		{
			AppScreen.Tap(screen.gameObject, handler);
			EngineLoop.Run(1f);
		}

		[Fact]
		public void GradeAvatarAndNicknameChosenAreSavedOnTheServerAfterANoAtTheConfirmation()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Ana", "1");
				Program.Open(Program.LoginScene);
				EngineLoop.Run(0.5f);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AvatarSelection_Manager avatars = (AvatarSelection_Manager)SceneBuilder.OpenScreen(typeof(AvatarSelection_Manager));
				EngineLoop.Run(1f);
				string[] first = { avatars.labelGradePrevious.text, avatars.labelGradeCurrent.text, avatars.labelGradeNext.text };
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton2));
				Assert.Equal("6+", avatars.labelGradePrevious.text);
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton3));
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton3));
				Assert.Equal("2", avatars.labelGradeCurrent.text);
				Assert.Equal("3", avatars.labelGradeNext.text);
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton1));
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton3));
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton1));
				Assert.True(avatars.groupNicknameSelection.activeSelf);
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton2));

				// A NO at the confirmation goes back to the names; a YES sent while the server cannot be reached shows the error,
				// whose OK leaves the confirmation to a YES again, which sends them.
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton1));
				Assert.True(avatars.groupConfirmation.activeSelf);
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton2));
				Assert.Equal("", student.Nickname1);
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton1));
				GameSetting.ChangeDomainName("http://127.0.0.1:9/developers/api/");
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton3));
				Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<GameMessageBox>() != null, 10f));
				AppScreen.Tap(Object.FindObjectOfType<GameMessageBox>().transform.Find("Button_OK").gameObject);
				EngineLoop.Run(1f);
				GameSetting.ChangeDomainName(server.Url);
				Tap(avatars, nameof(AvatarSelection_Manager.TapButton3));
				EngineLoop.Run(2f);
				// The avatar centred in the carousel and the names centred in the two lists (by their place in the list).
				Assert.Equal(new[] { "2", "3", "56", "21" }, new[] { student.Grade, student.AvatarId, student.Nickname1, student.Nickname2 });
				Assert.Equal("3", PlayerPrefs.GetString("AvatarID"));
				Assert.Equal("PlanetSelectionMenuV3.1", loaded);

				// Opened again after the scene load, the screen is the only one and starts at its own first grades; a grade
				// picked there is saved and its next scene loads.
				loaded = null;
				avatars = (AvatarSelection_Manager)SceneBuilder.OpenScreen(typeof(AvatarSelection_Manager));
				EngineLoop.Run(1f);
				Assert.Single(Object.FindObjectsOfType<AvatarSelection_Manager>());
				Assert.Equal(first, new[] { avatars.labelGradePrevious.text, avatars.labelGradeCurrent.text, avatars.labelGradeNext.text });
				foreach (string button in new[] { "TapButton3", "TapButton3", "TapButton1", "TapButton3", "TapButton1", "TapButton1", "TapButton3" })
					Tap(avatars, button);
				EngineLoop.Run(2f);
				Assert.Equal("3", student.Grade);
				Assert.Equal("PlanetSelectionMenuV3.1", loaded);

				// Opened once more, its back button leaves for the screen before it.
				loaded = null;
				avatars = (AvatarSelection_Manager)SceneBuilder.OpenScreen(typeof(AvatarSelection_Manager));
				EngineLoop.Run(1f);
				AppScreen.Tap(avatars.objectButtonBack[0]);
				EngineLoop.Run(2f);
				Assert.Equal(GameUtilZap.SceneConfirmationCode, loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void MathlingChosenIsSavedAsTheStudentsOutfitKeepingTheFirstOneAndTheHubDressesItsMathlingInIt()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Ana", "1");
				Hub_AvatarSelection selection = (Hub_AvatarSelection)SceneBuilder.OpenScreen(typeof(Hub_AvatarSelection));
				EngineLoop.Run(2f);
				// The next mathling of the carousel, a girl: the carousel turned to it and back and to it again, its selection
				// refused once, then confirmed.
				Tap(selection, nameof(Hub_AvatarSelection.MoveRight));
				Tap(selection, nameof(Hub_AvatarSelection.MoveLeft));
				Tap(selection, nameof(Hub_AvatarSelection.MoveRight));
				Tap(selection, nameof(Hub_AvatarSelection.PopUp_Submit_Open));
				Assert.True(selection.popUp_ConfirmAvatar.activeSelf);
				Tap(selection, nameof(Hub_AvatarSelection.PopUp_Submit_Close));
				Assert.False(selection.popUp_ConfirmAvatar.activeSelf);
				Tap(selection, nameof(Hub_AvatarSelection.PopUp_Submit_Open));
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				Tap(selection, nameof(Hub_AvatarSelection.SubmitAvatar));
				EngineLoop.RunUntil(() => loaded != null, 10f);
				Assert.Equal("Hub", loaded);
				Assert.Equal("F", student.Gender);
				Assert.Equal(new[] { "H_1", "E_1", "S_1", "C_1" }, student.CurrentOutfit);
				Assert.Contains("C_1", student.OutfitItems);

				EngineLoop.Reset();
				HubScene.Regular(student);
				Hub_SceneManager hub = HubScene.Open();
				Assert.Same(HubScene.Part<Hub_ChangeClothes>().partsList.list_ClothesF[0].shirt, hub.mathling.GetComponent<ZapZapMulti_MathlingParts>().shirt.sprite2D);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
