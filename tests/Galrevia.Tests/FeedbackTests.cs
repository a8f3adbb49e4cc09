using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class FeedbackTests
	{
		[Fact]
		public void AFeedbackWithSubjectAndCommentIsPostedOneWithoutACommentIsRefusedAndTheNextWaitsForTheCooldown()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Fay", "2");
				FeedbackForm form = (FeedbackForm)SceneBuilder.OpenScreen(typeof(FeedbackForm));
				GameObject open = form.Container.transform.Find("FeedbackButton").gameObject;
				EngineLoop.Run(0.5f);
				AppScreen.Tap(open);
				EngineLoop.Run(0.5f);

				AppScreen.Type(form.inputHeader, "Stuck on planet 7");
				// Only the subject is filled, so the submit is refused on the form itself and
				// nothing reaches the server.
				AppScreen.Tap(form.rightButton);
				Assert.Equal("Please fill the message of this form.", form.labelNotificationBody.text);
				Assert.Empty(server.Store.Feedback);

				AppScreen.Type(form.inputBody, "The rocket would not take off.");
				AppScreen.Tap(form.rightButton);
				EngineLoop.Run(2f);
				Assert.Equal("Success", form.labelNotificationHeader.text);
				Galrevia.GameServer.Record feedback = Assert.Single(server.Store.Feedback);
				Assert.Equal("Stuck on planet 7", feedback.Fields["subject"]);
				Assert.Equal("The rocket would not take off.", feedback.Fields["comment"]);
				// The record carries the game code of the student signed in above.
				Assert.Equal("fay123", feedback.GameCode);
				Assert.Equal("", form.inputBody.value);
				Assert.False(form.feedbackPageObject.activeSelf);

				AppScreen.Tap(open);
				EngineLoop.Run(0.5f);
				AppScreen.Type(form.inputHeader, "Again");
				AppScreen.Type(form.inputBody, "Once more.");
				// Only about 2.5 simulated seconds have passed since the first post (2 s, then 0.5
				// s of engine time), well inside the 60-second wait, so this submit is refused and
				// the server still holds one record.
				AppScreen.Tap(form.rightButton);
				Assert.Equal("You must wait for 60 seconds before you can submit another form.", form.labelNotificationBody.text);
				Assert.Single(server.Store.Feedback);
			}
		}

		[Fact]
		public void TheAdaptiveGamesFeedbackButtonOpensTheFormPausingTheGameAndTappedAgainOrItsCancelClosesItAndResumes()
		{
			// No player signed in (a practice player is offered no feedback form).
			UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.Invalid);
			AdaptiveLearningPlay.Start<GameManager_P198_AL>();
			FeedbackForm form = AdaptiveLearningManager.Instance.GetFeedbackFormRef();
			GameObject open = form.Container.transform.Find("FeedbackButton").gameObject;
			Assert.False(form.feedbackPageObject.activeInHierarchy);
			AppScreen.Tap(open);
			EngineLoop.Run(0.5f);
			Assert.True(form.feedbackPageObject.activeInHierarchy);
			// A time scale of 0 shows the game is paused while the form is open; the same button
			// tapped again must set it back to 1.
			Assert.Equal(0f, Time.timeScale);
			AppScreen.Tap(open);
			EngineLoop.Run(2f);
			Assert.False(form.feedbackPageObject.activeInHierarchy);
			Assert.Equal(1f, Time.timeScale);

			// Opened again and written in, its cancel closes it, clearing what was written.
			AppScreen.Tap(open);
			EngineLoop.Run(0.5f);
			AppScreen.Type(form.inputHeader, "Too hard");
			AppScreen.Type(form.inputBody, "Level two.");
			AppScreen.Tap(form.leftButton);
			EngineLoop.Run(2f);
			Assert.False(form.feedbackPageObject.activeInHierarchy);
			Assert.Equal(1f, Time.timeScale);
			// Joining the two fields lets one assert prove that both were cleared.
			Assert.Equal("", form.inputHeader.value + form.inputBody.value);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheRatingPageComesOnTheThirdCountAndNoThanksStopsIt()
		{
			Scene.Fresh();
			RatingPageScript page = (RatingPageScript)SceneBuilder.OpenScreen(typeof(RatingPageScript));
			EngineLoop.Run(0.5f);
			page.VersionCompare();

			// Two counts are not enough: the card stays hidden.
			RatingPageScript.AddRatingPageCounter();
			RatingPageScript.AddRatingPageCounter();
			page.SpawnRatingPage();
			EngineLoop.Run(2f);
			Assert.False(page.RatingCard.activeSelf);

			// The third count brings the card and hides the first of the objects it disables.
			RatingPageScript.AddRatingPageCounter();
			page.SpawnRatingPage();
			EngineLoop.Run(2f);
			Assert.True(page.RatingCard.activeSelf);
			Assert.False(page.ObjectDisables[0].activeSelf);

			// Its feedback button leads to the feedback form.
			AppScreen.Tap(page.RatingCard.transform.Find("FeedbackButton").gameObject);
			Assert.Equal("https://feedback.example/beta-feedback", page.Weblink);
			AppScreen.Tap(page.RatingCard.transform.Find("NoThanksButton").gameObject);
			EngineLoop.Run(1f);
			Assert.False(page.RatingCard.activeSelf);
			Assert.True(page.ObjectDisables[0].activeSelf);
			// After No Thanks, even three further counts do not bring the card back.
			for (int i = 0; i < 3; i++)
				RatingPageScript.AddRatingPageCounter();
			page.SpawnRatingPage();
			EngineLoop.Run(2f);
			Assert.False(page.RatingCard.activeSelf);
		}

		[Fact]
		public void TheRatingCardsRateButtonOpensTheStoreOnlyOnTheParentalGatesRightAnswer()
		{
			Scene.Fresh();
			RatingPageScript page = (RatingPageScript)SceneBuilder.OpenScreen(typeof(RatingPageScript));
			EngineLoop.Run(0.5f);
			page.VersionCompare();
			for (int i = 0; i < 3; i++)
				RatingPageScript.AddRatingPageCounter();
			page.SpawnRatingPage();
			EngineLoop.Run(2f);

			ParentalGateManager gate = page.GetComponentInChildren<ParentalGateManager>();
			AppScreen.Tap(page.RatingCard.transform.Find("RateButton").gameObject);
			EngineLoop.Run(0.5f);
			Assert.True(gate.verifyPanel.activeSelf);
			// A wrong answer shows the gate's negative feedback, opens no URL and leaves the card
			// up; the right one opens the store page once, closes the card, restores the hidden
			// object and stores 1 under DisableNotification.
			AppScreen.Answer(gate, false);
			Assert.True(gate.verificationNegativeFeedback.activeSelf);
			Assert.Empty(Application.OpenedURLs);
			Assert.True(page.RatingCard.activeSelf);
			AppScreen.Answer(gate, true);
			Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.brinefen.zapzapmath" }, Application.OpenedURLs);
			Assert.False(page.RatingCard.activeSelf);
			Assert.True(page.ObjectDisables[0].activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("DisableNotification"));
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
