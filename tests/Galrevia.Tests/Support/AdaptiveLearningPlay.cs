using System;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// The steps every adaptive-learning game's test of group AL2 takes, offline on its planet's bundled questions
	/// and the standard formula (3 lives, 2 tries a question): pass the instruction, answer right once, then wrong
	/// until the lives run out and the result page says the game is over.
	/// </summary>
	public static class AdaptiveLearningPlay
	{
		static AdaptiveLearningManager Manager
		{
			get { return AdaptiveLearningManager.Instance; }
		}

		public static float QuestionShownAt()
		{
			return Scene.Get<float>(Manager, "questionStartedTime");
		}

		static GameObject Feedback(string animators)
		{
			return Scene.Get<Animator[]>(Manager.GetFeedbackController(), animators)[0].gameObject;
		}

		/// <summary>Opens the game, closes its instruction and runs until its first question can be answered.</summary>
		public static T Start<T>() where T : GameManager_ZapZapMath
		{
			Scene.Fresh();
			T game = GameScene.Open<T>(adaptiveLearning: true);
			GameScene.CloseHint();
			Assert.True(GameScene.RunUntilStarted(game, 20f));
			Assert.True(EngineLoop.RunUntil(() => QuestionShownAt() > 0f, 20f));
			return game;
		}

		/// <summary>Runs until the next question (or the same one again) can be answered, closing the hint a wrong answer opens.</summary>
		public static void RunUntilNextQuestion(float shownAt)
		{
			AdaptiveLearningHintController hint = Manager.GetHintController();
			Assert.True(EngineLoop.RunUntil(() => QuestionShownAt() != shownAt || hint.GetIsPlayingHintAnimation(), 30f));
			if (hint.GetIsPlayingHintAnimation())
				GameScene.CloseHint();
			Assert.True(EngineLoop.RunUntil(() => QuestionShownAt() != shownAt, 30f));
		}

		/// <summary>Answers right: the game counts it, the level-one feedback shows and the progress bar moves on by 20%.</summary>
		public static void AnswerRight(GameManager_ZapZapMath game, Action answer)
		{
			float shownAt = QuestionShownAt();
			answer();
			Assert.True(EngineLoop.RunUntil(() => Feedback("correctFeedbacksOfDifficultyOne").activeSelf, 30f));
			RunUntilNextQuestion(shownAt);
			Assert.Equal(1, Scene.Get<int>(game, "userCorrectCount"));
			Assert.Equal("1", Manager.GetUserAnswerDataList()[0].correct);
			Assert.Equal(0.2f, Scene.Get<float>(Manager, "currentProgress"), 3);
		}

		/// <summary>
		/// Answers wrong until the lives run out: the wrong feedback shows (then what follows it is checked, if given:
		/// the correct-answer window), each answer costs a life, and the result page says the game is over for the
		/// planet's skill.
		/// </summary>
		public static AdaptiveLearningResultPageForEnterprise PlayToGameOver(GameManager_ZapZapMath game, Action wrongAnswer, string skillName, Action afterFeedback = null)
		{
			int rightAnswers = Scene.Get<int>(game, "userCorrectCount");
			int startLives = Manager.GetNumberOfLives();
			for (int lives = startLives; lives > 0; lives--)
			{
				if (lives < startLives)
					RunUntilNextQuestion(QuestionShownAt());
				float shownAt = QuestionShownAt();
				wrongAnswer();
				Assert.True(EngineLoop.RunUntil(() => Feedback("wrongFeedbacks").activeSelf, 30f));
				afterFeedback?.Invoke();
				Assert.True(EngineLoop.RunUntil(() => Manager.GetNumberOfLives() == lives - 1, 30f));
				Assert.Equal("0", Manager.GetUserAnswerDataList()[startLives - lives + rightAnswers].correct);
				Assert.Equal(rightAnswers, Scene.Get<int>(game, "userCorrectCount"));
			}
			AdaptiveLearningResultPageForEnterprise page = null;
			Assert.True(EngineLoop.RunUntil(() => (page = UnityEngine.Object.FindObjectOfType<AdaptiveLearningResultPageForEnterprise>()) != null, 30f));
			EngineLoop.Run(5f);
			AssertGameOver(page, skillName);
			Assert.Equal(0, EngineLoop.ExceptionCount);
			return page;
		}

		/// <summary>The result page is shown and says the game is over for the planet's skill.</summary>
		public static void AssertGameOver(AdaptiveLearningResultPageForEnterprise page, string skill)
		{
			Assert.NotNull(page);
			Assert.Equal("GAME OVER", Scene.Get<UILabel>(page, "resultPageTitleLabel").text);
			Assert.Equal(skill, Scene.Get<UILabel>(page, "lblSkillName").text);
		}
	}
}
