using System.Collections.Generic;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class MessageBoxTests
	{
		static string Label(Component box, string path)
		{
			return box.transform.Find(path).GetComponent<UILabel>().text;
		}

		static UIButton Button(Component box, string path)
		{
			return box.transform.Find(path).GetComponent<UIButton>();
		}

		static UnityEngine.UI.Button Submit(GameObject container)
		{
			return container.transform.Find("SubmitButton").GetComponent<UnityEngine.UI.Button>();
		}

		[Fact]
		public void EachBoxShowsItsTextAndCallsBackThePressedButtonOnce()
		{
			Scene.Fresh();
			// Boxes an earlier test's scene held are gone with it, as after a scene load.
			typeof(GameMessageBox).GetField("gameMessageBoxList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			// The pop-up box, the first over the scene: a close while it still opens (once it is drawn whole) is ignored, a later
			// one hides it.
			PopUpMessageBox popUp = (PopUpMessageBox)SceneBuilder.OpenScreen(typeof(PopUpMessageBox));
			GameObject close = Scene.Get<GameObject>(popUp, "panelBase").transform.Find("CloseButton").gameObject;
			EngineLoop.Run(0.27f);
			AppScreen.Tap(close);
			EngineLoop.Run(0.5f);
			Assert.True(popUp.gameObject.activeSelf);
			Assert.Equal(Vector3.one, Scene.Get<GameObject>(popUp, "panelBase").transform.localScale);
			AppScreen.Tap(close);
			EngineLoop.Run(0.5f);
			Assert.False(popUp.gameObject.activeSelf);

			List<string> pressed = new List<string>();

			// The universal box: two open at one place, the tap meets the first one's OK, which answers and closes its own; then the
			// second's OK.
			GameMessageBox first = GameMessageBox.ShowSmartMessageBoxUniversal("Oops!", "You are currently offline.", box => pressed.Add("first OK"));
			GameMessageBox second = GameMessageBox.ShowSmartMessageBoxUniversal("Saved", "Your profile is saved.", box => pressed.Add("second OK"));
			Assert.Equal("You are currently offline.", Label(first, "Label_Message"));
			Assert.Equal("OK", Label(second, "Button_OK/Label"));
			AppScreen.Tap(Button(first, "Button_OK"));
			EngineLoop.RunFrames(1);
			Assert.True(first == null);
			Assert.True(GameMessageBox.HasMessageBox());
			AppScreen.Tap(Button(second, "Button_OK"));
			EngineLoop.RunFrames(1);
			Assert.True(second == null);
			Assert.False(GameMessageBox.HasMessageBox());
			// The announcement box shows its type's icon.
			GameMessageBox announcement = ZapRalbeMexUtility.ShowAnnouncementBox(2, "New planets!", "Two planets are open.", false);
			Assert.NotNull(announcement.transform.Find("Icon").GetComponent<UI2DSprite>().sprite2D);
			AppScreen.Tap(Button(announcement, "Button_OK"));
			EngineLoop.RunFrames(1);
			Assert.False(GameMessageBox.HasMessageBox());

			// The 2D boxes of the test screens: typed text shown, the screen hidden until the box's OK shows it again.
			TestAnnouncementBox announcer = (TestAnnouncementBox)SceneBuilder.OpenScreen(typeof(TestAnnouncementBox));
			AppScreen.Type(announcer.titleInput, "Quiz time");
			AppScreen.Type(announcer.messageInput, "Ten questions.");
			AppScreen.Tap(Submit(announcer.containerObject));
			Assert.False(announcer.containerObject.activeSelf);
			Assert.Equal(new[] { "Quiz time", "Ten questions." }, AppScreen.LastMessageBox());
			AppScreen.Tap(Button(Object.FindObjectOfType<GameMessageBox>(), "Button_OK"));
			EngineLoop.RunFrames(1);
			Assert.True(announcer.containerObject.activeSelf);
			// Each test screen is a scene of its own.
			UnityEngine.SceneManagement.SceneManager.LoadScene("TestGameMessageBox2");
			EngineLoop.RunFrames(1);
			TestGameMessageBox2 smart = (TestGameMessageBox2)SceneBuilder.OpenScreen(typeof(TestGameMessageBox2));
			AppScreen.Type(smart.messageInput, "A short note.");
			AppScreen.Tap(Submit(smart.containerObject));
			// A box under the full height has no side bars.
			Assert.False(Object.FindObjectOfType<GameMessageBox>().transform.Find("Bar_Left").gameObject.activeSelf);
			AppScreen.Tap(Button(Object.FindObjectOfType<GameMessageBox>(), "Button_OK"));
			EngineLoop.RunFrames(1);
			Assert.True(smart.containerObject.activeSelf);
			Assert.False(GameMessageBox.HasMessageBox());

			// Version 2: the yes/no box shows the warning icon; No calls back and the box shrinks away.
			GameMessageBoxV2 v2 = GameMessageBoxV2.ShowMessageBoxWithYesAndNo(GameMessageBoxV2.MessageType.WARNING, "Log out?", "Your progress is saved.",
				box => pressed.Add("v2 yes"), box => pressed.Add("v2 no"));
			Assert.Equal("Log out?", Label(v2, "Base/Label_Title"));
			Assert.True(v2.transform.Find("Base/Icon_WARNING").gameObject.activeSelf);
			Assert.False(v2.transform.Find("Base/Icon_GOOD").gameObject.activeSelf);
			EngineLoop.Run(0.3f);
			AppScreen.Tap(Button(v2, "Base/Button_No"));
			EngineLoop.Run(0.5f);
			Assert.True(v2 == null);

			// The box of the lessons: Yes answers once however often it is pressed; No's default closes it.
			MessageBoxForEvraRa evraRa = MessageBoxForEvraRa.CreateSmartMessageBoxUniversalWithYesNo(Object.FindObjectOfType<UIRoot>(), "Download the lesson?", () => pressed.Add("lesson yes"));
			evraRa.Show();
			Assert.Equal("Download the lesson?", Label(evraRa, "Label_Message"));
			EngineLoop.Run(0.3f);
			AppScreen.Tap(Button(evraRa, "ButtonContainer/Button_Yes"));
			AppScreen.Tap(Button(evraRa, "ButtonContainer/Button_Yes"));
			AppScreen.Tap(Button(evraRa, "ButtonContainer/Button_No"));
			EngineLoop.Run(0.5f);
			Assert.True(evraRa == null);
			Assert.False(MessageBoxForEvraRa.HasMessageBox());

			// The confirmation dialog lowers the music while its speech plays; an answer calls back and restores it.
			ConfirmationDialogBox dialog = (ConfirmationDialogBox)SceneBuilder.OpenScreen(typeof(ConfirmationDialogBox));
			AudioSource music = Scene.Get<AudioSource>(Object.FindObjectOfType<SoundManager_ZapZapMath>(), "backgroundMusic");
			dialog.SetUp(() => pressed.Add("dialog yes"), () => pressed.Add("dialog no"));
			EngineLoop.Run(1f);
			Assert.Equal(0.5f, music.volume, 2);
			AppScreen.Tap(dialog.transform.Find(nameof(ConfirmationDialogBox.ClickNo)).gameObject);
			EngineLoop.Run(1f);
			Assert.Equal(1f, music.volume, 2);

			Assert.Equal(new[] { "first OK", "second OK", "v2 no", "lesson yes", "dialog no" }, pressed);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
