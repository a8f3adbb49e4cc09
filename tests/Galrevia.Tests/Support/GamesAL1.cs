using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// The steps the group AL1 tests share: a game opened in adaptive-learning mode and played offline (practice
	/// login, the planet's bundled questions), the question the adaptive manager has put up, the answers it
	/// recorded, and its lives.
	/// </summary>
	public static class GamesAL1
	{
		public static AdaptiveLearningManager Manager
		{
			get { return AdaptiveLearningManager.Instance; }
		}

		public static List<AdaptiveLearningManager.EnterprisePostResultData_Answer> Answers
		{
			get { return Manager.GetUserAnswerDataList(); }
		}

		/// <summary>
		/// Opens the game's scene offline (practice login: bundled questions, nothing posted), passes the
		/// instruction that opens the round with its close button, and runs until the first question is ready.
		/// </summary>
		public static T Open<T>() where T : GameManager_ZapZapMath
		{
			Scene.Fresh();
			GameSetting.ChangeDomainName("http://127.0.0.1:1/developers/api/");
			UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.PRACTISE_MODE);
			T game = GameScene.Open<T>(adaptiveLearning: true);
			int asked = Manager.GetQuestionCount();
			if (!EngineLoop.RunUntil(Manager.GetHintController().GetIsPlayingHintAnimation, 10f))
				throw new TimeoutException("The instruction was not shown.");
			CloseHint();
			if (!GameScene.RunUntilStarted(game))
				throw new TimeoutException("The round did not start.");
			WaitForQuestion(asked);
			return game;
		}

		/// <summary>Closes the instruction or hint on screen with a tap where its close button is drawn, as the player does.</summary>
		static void CloseHint()
		{
			GameScene.CloseHint();
		}

		/// <summary>
		/// Runs until the adaptive manager puts up the next question (or the same one again), closing the hint a
		/// wrong answer opens, and on while the game's own animation of the question plays.
		/// </summary>
		static void WaitForQuestion(int asked)
		{
			bool ready = EngineLoop.RunUntil(() =>
			{
				if (Manager.GetHintController().GetIsPlayingHintAnimation())
					CloseHint();
				return Manager.GetQuestionCount() != asked;
			}, 30f);
			if (!ready)
				throw new TimeoutException("No question was put up.");
			EngineLoop.Run(3f);
		}

		/// <summary>Gives an answer through the game's input, then runs until the adaptive manager has judged it and
		/// put up the next question (or the same one again); returns whether it was judged right.</summary>
		public static bool Answer(Action input)
		{
			int count = Answers.Count;
			int asked = Manager.GetQuestionCount();
			input();
			if (!EngineLoop.RunUntil(() => Answers.Count > count, 60f))
				throw new TimeoutException("The answer was not judged.");
			bool right = Answers[count].correct == "1";
			if (Manager.GetNumberOfLives() > 0)
				WaitForQuestion(asked);
			return right;
		}

		/// <summary>The question the game is showing, as its own GetCurrentQuestion gives it.</summary>
		public static dynamic Question(GameManager_ZapZapMath game)
		{
			return game.GetType().GetMethod("GetCurrentQuestion", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(game, null);
		}

		/// <summary>Answers wrong until the lives run out, then runs until the result page shows.</summary>
		/// <summary>A tap on the result page, where it is drawn once it asks for one, goes on past its scores (its code takes any)
		/// to its next page, with its Retry (playButton) and Home.</summary>
		public static void NextPage(AdaptiveLearningResultPageForEnterprise page)
		{
			GameObject tapToContinue = Scene.Get<GameObject>(page, "tapToContinueObject");
			Assert.True(EngineLoop.RunUntil(() => tapToContinue.activeInHierarchy, 30f));
			GameScene.Tap(tapToContinue);
			Assert.True(EngineLoop.RunUntil(() => Scene.Get<GameObject>(page, "nextGameAnimatorObject").activeInHierarchy, 10f));
		}

		public static AdaptiveLearningResultPageForEnterprise RunToEnd(Action wrongInput)
		{
			while (Manager.GetNumberOfLives() > 0)
				Assert.False(Answer(wrongInput));
			return GameScene.RunUntilResultPage<AdaptiveLearningResultPageForEnterprise>();
		}
	}
}
