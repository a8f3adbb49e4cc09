using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class AnimatedLessonTests
	{
		[Fact]
		public void ALessonMenuWithNoBundleOnThisMachineEndsInTheErrorBoxWhoseRetryTriesAgainAndHomeGoesToTheHub()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1");
				SceneBuilder.OpenScreen(typeof(AnimatedLessonMenuManager));
				EngineLoop.Run(5f);
				AnimatedLessonErrorMessageBox box = Object.FindObjectOfType<AnimatedLessonErrorMessageBox>();
				Assert.EndsWith("Error Code: 600", Scene.Get<UILabel>(box, "messageLabel").text);
				Assert.Equal(1, server.Store.Requests.FindAll(r => r == "POST game/premium-assets").Count);

				// Retry closes the box and asks again: the member-only content is refused again.
				AppScreen.Tap(Scene.Get<UIButton>(box, "retryButton"));
				EngineLoop.Run(5f);
				Assert.True(box == null);
				box = Object.FindObjectOfType<AnimatedLessonErrorMessageBox>();
				Assert.NotNull(box);
				Assert.Equal(2, server.Store.Requests.FindAll(r => r == "POST game/premium-assets").Count);

				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AppScreen.Tap(Scene.Get<UIButton>(box, "homeButton"));
				EngineLoop.Run(5f);
				Assert.Equal("Hub", loaded);
			}
		}

		/// <summary>The grades' video selections are built by the lesson menu from the members' lesson bundle, which the server
		/// refuses a player who is no member: the selection is opened alone, and a finger's swipe across its swipe area, as the
		/// phone's touches give it, is measured (the distance its swipes step its previews by).</summary>
		[Fact]
		public void TheVideoSelectionsSwipeAreaMeasuresAFingersSwipe()
		{
			Scene.Fresh();
			Component selection = SceneBuilder.OpenScreen(typeof(AnimatedLesson_VideoSelection));
			EngineLoop.Run(1f);
			GameScene.Swipe(Vector2.right);
			Assert.Equal(200f, Scene.Get<SwipeDetection>(selection, "swipeDetection").GetSwipeDistance(), 1);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheOlderLessonPlayerPlaysAGradesLessonToItsEndAndAsksForARatingUntilItIsWatched()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				AnimatedLessonManager lessons = (AnimatedLessonManager)SceneBuilder.OpenScreen(typeof(AnimatedLessonManager));
				EngineLoop.RunFrames(1);
				// Grade 3, then grade 2 twice (its clip, named apart from its state, gives the length): a grade's first
				// lesson ends on the rating, which marks it watched; a watched one ends on its controls.
				string[] grades = { "3", "2", "2" };
				for (int i = 0; i < grades.Length; i++)
				{
					AnimatedLessonManager.SetCurrentGrade(grades[i]);
					GameScene.Tap(lessons.menuPanelsParent.transform.Find("PlayAnimationButton").gameObject, off: GameScene.OffCentre);
					EngineLoop.Run(1f);
					GameScene.Tap(lessons.largePlayButton, off: GameScene.OffCentre);
					EngineLoop.Run(1f);
					Assert.True(lessons.isPlaying);
					EngineLoop.Run(lessons.currentClipLength);
					Assert.False(lessons.isPlaying);
					Assert.Equal(i < 2, lessons.ratingPanel.activeSelf);
					// Rated, or (watched) from its controls' back button, the lesson asks to go back to the menu.
					GameScene.Tap(lessons.ratingPanel.activeSelf ? lessons.ratingNoButtonObject : lessons.buttonTopPanel.transform.Find("BackButton").gameObject, off: GameScene.OffCentre);
					EngineLoop.Run(0.5f);
					GameScene.Tap(lessons.confirmBackMenuPanel.transform.Find("YesButton").gameObject, off: GameScene.OffCentre);
					Assert.True(lessons.menuPanelsParent.activeSelf);
				}
				Assert.Equal(1, PlayerPrefs.GetInt("IsWatchedGrade3"));
				Assert.Equal(1, PlayerPrefs.GetInt("IsWatchedGrade2"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheOlderLessonPlayersControlsFastForwardReplayMuteAndComeBackOnATouchOfTheScreen()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				AnimatedLessonManager lessons = (AnimatedLessonManager)SceneBuilder.OpenScreen(typeof(AnimatedLessonManager));
				EngineLoop.RunFrames(1);
				AnimatedLessonManager.SetCurrentGrade("3");
				AppScreen.Tap(lessons.menuPanelsParent.transform.Find("PlayAnimationButton").gameObject);
				EngineLoop.Run(1f);
				AppScreen.Tap(lessons.largePlayButton);
				EngineLoop.Run(0.5f);
				// Fast-forward plays at twice the speed with its icon; replay starts the lesson again at its own speed.
				AppScreen.Tap(lessons.fastForwardNormalStateButton);
				Assert.Equal(2f, lessons.animationClipSpeed);
				Assert.True(lessons.fastForwardIconObject.activeSelf);
				AppScreen.Tap(lessons.replayButton);
				EngineLoop.RunFrames(2);
				Assert.Equal(1f, lessons.animationClipSpeed);
				Assert.True(lessons.isPlaying);
				// The sound button mutes the lesson and turns it on again.
				bool sound = lessons.isOnAudio;
				AppScreen.Tap(lessons.buttonTopPanel, nameof(AnimatedLessonManager.OnClickIsOnAudio));
				Assert.Equal(!sound, lessons.isOnAudio);
				AppScreen.Tap(lessons.buttonTopPanel, nameof(AnimatedLessonManager.OnClickIsOnAudio));
				Assert.Equal(sound, lessons.isOnAudio);
				// Left alone, the panels slide out; a touch of the screen brings them back.
				EngineLoop.Run(3f);
				Vector3 shown = new Vector3(0f, -440f, 0f);
				Assert.NotEqual(shown, lessons.buttonBottomPanel.transform.localPosition);
				AppScreen.Tap(lessons.screenTouchedWidget);
				EngineLoop.Run(0.5f);
				Assert.Equal(shown, lessons.buttonBottomPanel.transform.localPosition);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheOlderLessonPlayersNarrationMutedByAFastForwardComesBackOnAReplay()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				AnimatedLessonManager lessons = (AnimatedLessonManager)SceneBuilder.OpenScreen(typeof(AnimatedLessonManager));
				EngineLoop.RunFrames(1);
				AnimatedLessonManager.SetCurrentGrade("3");
				AppScreen.Tap(lessons.menuPanelsParent.transform.Find("PlayAnimationButton").gameObject);
				EngineLoop.Run(1f);
				AppScreen.Tap(lessons.largePlayButton);
				EngineLoop.Run(0.5f);
				// Fast-forward mutes the grade's narration; a replay plays the lesson with it again.
				AudioSource narration = lessons.grade3Animator.GetComponent<AudioSource>();
				AppScreen.Tap(lessons.fastForwardNormalStateButton);
				Assert.True(narration.mute);
				AppScreen.Tap(lessons.replayButton);
				EngineLoop.RunFrames(2);
				Assert.False(narration.mute);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheNewerLessonPlayerHoldsWhilePausedPlaysFasterWhenFastForwardedAndAtItsLessonsLastFrameGoesBackToTheLessonMenu()
		{
			Scene.Fresh();
			AnimatedLessonPlayer player = SceneBuilder.OpenScreen(typeof(AnimatedLessonPlayerManager)).GetComponentInChildren<AnimatedLessonPlayer>();
			string loaded = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			// A second in, the reset button starts the lesson again: a second later it is a second in.
			EngineLoop.Run(1f);
			AppScreen.Tap(Scene.Get<GameObject>(player, "resetButton"));
			EngineLoop.Run(1f);
			GameScene.Tap(Scene.Get<GameObject>(player, "pauseButton"), off: GameScene.OffCentre);
			EngineLoop.Run(5f);
			Assert.Null(loaded);
			GameScene.Tap(Scene.Get<GameObject>(player, "playButton"), off: GameScene.OffCentre);
			EngineLoop.Run(0.5f);
			Assert.Null(loaded);
			// Half a second of the 2 s lesson is left: at twice the speed it reaches its last frame (which pauses it) in a quarter.
			GameScene.Tap(Scene.Get<GameObject>(player, "fastForwardReleaseButton"), off: GameScene.OffCentre);
			EngineLoop.Run(0.3f);
			Assert.Equal(0f, player.CurrentSpeed);
			EngineLoop.Run(4f);
			Assert.Equal("AnimatedLessonMenuScene", loaded);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
