using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class DownloadedContentTests
	{
		[Fact]
		public void TheChineseFontWithNoBundleOnThisMachineShowsTheProgressBarThenTheFailure()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Lin", "2");
				AppScreen.UiRoot();
				bool? downloaded = null;
				FontAssetBundleManager.Instance.DownloadChineseFont(done => downloaded = done);
				LoadingProgressBar bar = Object.FindObjectOfType<LoadingProgressBar>();
				Assert.NotNull(bar);
				EngineLoop.Run(3f);

				// The server has no bundle for a player who is no member: the bar goes and the failure box comes.
				Assert.Contains("POST game/premium-assets/size", server.Store.Requests);
				Assert.False(downloaded);
				Assert.True(bar == null);
				Assert.Equal(new[] { "Download Failed", "The font downloading was unsuccessful. Please try again." }, AppScreen.LastMessageBox());
				Assert.False(PlayerPrefs.HasKey("DownloadedChineseFontPathKey"));
			}
		}

		static VoiceOverAssetBundleHandler.AudioClipDataGroup VoiceOver(string context, string clipName)
		{
			VoiceOverAssetBundleHandler.AudioClipDataGroup group = new VoiceOverAssetBundleHandler.AudioClipDataGroup();
			group.SetContext(context);
			group.SetClipName(clipName);
			return group;
		}

		[Fact]
		public void WithNoVoiceOverBundleTheClipsComeFromTheGamesOwnEnglishVoiceOverAndPlayByContext()
		{
			Scene.Fresh();
			VoiceOverAssetBundleHandler handler = (VoiceOverAssetBundleHandler)SceneBuilder.Create(typeof(VoiceOverAssetBundleHandler), "Robot", null, new System.Collections.Generic.List<Component>(), "isVoiceOverAvailable", true);
			Scene.Set(handler, "specifiedKeyword", "Intro");
			handler.SetVoiceOverArray(new[] { VoiceOver("hello", "Hello"), VoiceOver("bye", "Bye") });
			VoiceOverAssetBundleManager manager = SceneBuilder.Create<VoiceOverAssetBundleManager>();
			Scene.Get<System.Collections.Generic.List<VoiceOverAssetBundleHandler>>(manager, "voiceOverHandlerList").Add(handler);
			manager.Initialize();
			Assert.True(VoiceOverAssetBundleManagerHelper.Instance.GetIsVoiceOverAssetBundleManagerReady());

			Assert.Equal(-1f, handler.PlayVoiceOverByContext("welcome"));
			Assert.False(handler.GetComponent<AudioSource>().isPlaying);
			Assert.True(handler.PlayVoiceOverByContext("bye") >= 0f);
			Assert.True(handler.GetComponent<AudioSource>().isPlaying);
			Assert.Equal(VoiceOverAssetBundleManager.GetPackLanguageCode("en-us") + "_Intro_Bye", handler.GetVoiceOverDataByContext("bye").GetClip().name);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
