/*
 * Checks that switching the game's language changes the strings it shows, from the login screen
 * and from the profile screen. The first test opens the login scene with a how-to-play screen on
 * top and confirms English is the default. It then taps the Chinese button and checks the
 * looked-up terms and the label texts. Finally it uses the language pop-up to switch back to
 * English. The second test removes any saved profile list so the profile screen treats the run as
 * a first launch. It then checks that picking a language reloads the login scene and keeps the
 * choice for the next opening.
 */
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>
	/// xUnit runs the classes of one collection one after another, so tests sharing the static
	/// engine state, scenes and PlayerPrefs never run at the same time.
	/// </summary>
	[Collection("engine")]
	public class LanguageTests
	{
		[Fact]
		public void ChineseFromTheLoginScreenTranslatesTextsAndTheHowToPlayLabelAndThePopUpSwitchesBack()
		{
			using (Server server = ServerStandIn.Start())
			{
				// The finally block restores US English even when an assertion fails, so later
				// tests in the collection do not start in Chinese.
				try
				{
					Scene.Fresh();
					Program.Open(Program.LoginScene);
					// The screen is opened before the one-second run, so its label is first filled
					// in English and can be compared before the switch.
					HowToPlayTextLocalize howToPlay = (HowToPlayTextLocalize)SceneBuilder.OpenScreen(typeof(HowToPlayTextLocalize));
					EngineLoop.Run(1f);
					Assert.Equal("OK", GameSetting.GetLocalizedString("OK"));
					Assert.Equal("en-us", PlayerPrefs.GetString("selectedLanguage"));
					Assert.Equal("2 half + 4 quarter = a whole inside the bag.", howToPlay.localizeLabel.text);

					AppScreen.Tap(Object.FindObjectOfType<LoginManagerGeneral>().transform.Find("ChineseButton").gameObject);
					// The label is localized again by hand after the tap, so the assertions check
					// what Localize gives for the new language code.
					howToPlay.Localize();
					Assert.Equal("zh-CN", GameUtilZap.GetSelectedLanguageCode());
					Assert.Equal("确定", GameSetting.GetLocalizedString("OK"));
					// A key with no translation comes back unchanged as the text.
					Assert.Equal("Not a term", GameSetting.GetLocalizedString("Not a term"));
					Assert.Equal("2个二分之一 + 4个四分之一 = 袋子里的一个整体。", howToPlay.localizeLabel.text);
					Assert.Equal("一个整体", howToPlay.replaceCharacter[2].GetLocalizeText());

					// The language pop-up: not closable at first launch, its English button switches back.
					EvraRa_LanguagePopUp popUp = EvraRa_LanguagePopUp.InstantiateLanguagePopUp(Object.FindObjectOfType<UIRoot>(), false);
					AppScreen.Tap(popUp.transform.Find("Button_Close").GetComponent<UIButton>());
					EngineLoop.RunFrames(1);
					// Unity overloads equality so that a destroyed component compares equal to
					// null; this check, and the one after the English tap, observe whether the
					// pop-up was destroyed.
					Assert.True(popUp != null);
					AppScreen.Tap(popUp.transform.Find("Button_English").GetComponent<UIButton>());
					EngineLoop.RunFrames(1);
					Assert.True(popUp == null);
					howToPlay.Localize();
					Assert.Equal("OK", GameSetting.GetLocalizedString("OK"));
					Assert.Equal("2 half + 4 quarter = a whole inside the bag.", howToPlay.localizeLabel.text);
					// Any exception thrown inside an engine frame is counted rather than failing
					// the test directly, so every test ends by requiring the count to be zero.
					Assert.Equal(0, EngineLoop.ExceptionCount);
				}
				finally
				{
					GameUtilZap.SetSelectedLanguageCode(GameSetup.LANGUAGE_CODE_OF_ENGLISH_US);
				}
			}
		}

		[Fact]
		public void ProfileScreensFirstLaunchSlidesItsLanguagesInAndAPickReloadsTheLoginWithTheLanguageKept()
		{
			Scene.Fresh();
			// Without a saved profile list the screen takes this run to be a first launch, which
			// is what makes the language panel slide in.
			string savedProfiles = Application.persistentDataPath + "/savefile/profiles.list";
			if (System.IO.File.Exists(savedProfiles))
				System.IO.File.Delete(savedProfiles);
			string loaded = null;
			// The handler keeps the name of the most recently loaded scene, so a later assertion
			// can see which scene a tap led to.
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			ProfileLogin screen = (ProfileLogin)SceneBuilder.OpenScreen(typeof(ProfileLogin));
			EngineLoop.Run(1.5f);
			// On a first launch the language panel slides down over the screen, its back button hidden until a language is picked.
			GameObject languages = Scene.Get<GameObject>(screen, "PanelLanguageSelection");
			Assert.Equal(Vector3.zero, languages.transform.localPosition);
			GameObject back = Scene.Get<GameObject>(screen, "BtnLanguageBack");
			Assert.False(back.activeSelf);
			// Picking a language is what both reloads the login and sets the FirstTimeLanguage
			// preference to "true".
			AppScreen.Tap(languages.transform.Find("EspButton").gameObject);
			EngineLoop.Run(1f);
			Assert.Equal("#newlogin", loaded);
			Assert.Equal("true", PlayerPrefs.GetString("FirstTimeLanguage"));
			Assert.True(back.activeSelf);

			// Reopened with the language kept, the panel stays above the screen.
			EngineLoop.Reset();
			// The screen is reopened without Scene.Fresh, so the PlayerPrefs written by the pick
			// are still there.
			screen = (ProfileLogin)SceneBuilder.OpenScreen(typeof(ProfileLogin));
			EngineLoop.Run(1.5f);
			// With a language already kept, the panel rests 1200 units up instead of at zero, out
			// of view.
			Assert.Equal(1200f, Scene.Get<GameObject>(screen, "PanelLanguageSelection").transform.localPosition.y);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
