using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class LanguageTests
	{
		[Fact]
		public void ChineseFromTheLoginScreenTranslatesTextsAndTheHowToPlayLabelAndThePopUpSwitchesBack()
		{
			using (Server server = ServerStandIn.Start())
			{
				try
				{
					Scene.Fresh();
					Program.Open(Program.LoginScene);
					HowToPlayTextLocalize howToPlay = (HowToPlayTextLocalize)SceneBuilder.OpenScreen(typeof(HowToPlayTextLocalize));
					EngineLoop.Run(1f);
					Assert.Equal("OK", GameSetting.GetLocalizedString("OK"));
					Assert.Equal("en-us", PlayerPrefs.GetString("selectedLanguage"));
					Assert.Equal("2 half + 4 quarter = a whole inside the bag.", howToPlay.localizeLabel.text);

					AppScreen.Tap(Object.FindObjectOfType<LoginManagerGeneral>().transform.Find("ChineseButton").gameObject);
					howToPlay.Localize();
					Assert.Equal("zh-CN", GameUtilZap.GetSelectedLanguageCode());
					Assert.Equal("确定", GameSetting.GetLocalizedString("OK"));
					Assert.Equal("Not a term", GameSetting.GetLocalizedString("Not a term"));
					Assert.Equal("2个二分之一 + 4个四分之一 = 袋子里的一个整体。", howToPlay.localizeLabel.text);
					Assert.Equal("一个整体", howToPlay.replaceCharacter[2].GetLocalizeText());

					// The language pop-up: not closable at first launch, its English button switches back.
					EvraRa_LanguagePopUp popUp = EvraRa_LanguagePopUp.InstantiateLanguagePopUp(Object.FindObjectOfType<UIRoot>(), false);
					AppScreen.Tap(popUp.transform.Find("Button_Close").GetComponent<UIButton>());
					EngineLoop.RunFrames(1);
					Assert.True(popUp != null);
					AppScreen.Tap(popUp.transform.Find("Button_English").GetComponent<UIButton>());
					EngineLoop.RunFrames(1);
					Assert.True(popUp == null);
					howToPlay.Localize();
					Assert.Equal("OK", GameSetting.GetLocalizedString("OK"));
					Assert.Equal("2 half + 4 quarter = a whole inside the bag.", howToPlay.localizeLabel.text);
					Assert.Equal(0, EngineLoop.ExceptionCount);
				}
				finally
				{
					GameUtilZap.SetSelectedLanguageCode(GameSetup.LANGUAGE_CODE_OF_ENGLISH_US);
				}
			}
		}
	}
}
