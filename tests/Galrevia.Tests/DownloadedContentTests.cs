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
				// Stays null until the download callback runs; xUnit's Assert.False on a bool?
				// fails on null as well as on true, so the later check also proves the callback
				// came.
				bool? downloaded = null;
				((FontAssetBundleManager)SceneBuilder.OpenScreen(typeof(FontAssetBundleManager))).DownloadChineseFont(done => downloaded = done);
				LoadingProgressBar bar = Object.FindObjectOfType<LoadingProgressBar>();
				Assert.NotNull(bar);
				EngineLoop.Run(3f);

				// The server has no bundle for a player who is no member: the bar goes and the failure box comes.
				Assert.Contains("POST game/premium-assets/size", server.Store.Requests);
				Assert.False(downloaded);
				// Unity's overloaded == counts a destroyed object as null, which Assert.Null would
				// not, so this checks that the bar was destroyed.
				Assert.True(bar == null);
				Assert.Equal(new[] { "Download Failed", "The font downloading was unsuccessful. Please try again." }, AppScreen.LastMessageBox());
				Assert.False(PlayerPrefs.HasKey("DownloadedChineseFontPathKey"));
			}
		}

		[Fact]
		public void WithNoVoiceOverBundleTheClipsComeFromTheGamesOwnEnglishVoiceOverAndPlayByContext()
		{
			Scene.Fresh();
			VoiceOverAssetBundleManager manager = (VoiceOverAssetBundleManager)SceneBuilder.OpenScreen(typeof(VoiceOverAssetBundleManager));
			VoiceOverAssetBundleHandler handler = Object.FindObjectOfType<VoiceOverAssetBundleHandler>();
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
