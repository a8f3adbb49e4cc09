using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// What the tests of group L2's games on their own game scripts share: the planet's questions served, the game opened
	/// past its tutorial prompt (No), and the end: the result posted and the result page's accuracy.
	/// </summary>
	public static class GamesL2a
	{
		/// <summary>Serves the question the given times over at this difficulty, opens the game and taps its tutorial prompt's No
		/// (Yes with tutorial) where drawn.</summary>
		public static LocalServer Serve<T>(int planet, int difficulty, string question, int count, out T game, bool tutorial = false) where T : Component
		{
			LocalServer server = GamesM2.Serve(GamesM2.Questions(planet, difficulty, string.Join(",", Enumerable.Repeat(question, count))));
			game = GamesM2.Open<T>(server);
			GameObject prompt = Scene.Get<GameObject>(game, "tutorialConfirmationPanel");
			Assert.True(prompt.activeSelf);
			M1Games.TapButton(prompt, tutorial ? "OnClickYesTutorialButton" : "OnClickNoTutorialButton");
			return server;
		}

		/// <summary>
		/// Plays a right answer (the score shows 1000), a wrong one (it stays), three more (left unanswered or wrong),
		/// then runs to the end: the result posted for the planet holds the wrong answer, and the result page shows one
		/// right of five, with no exception logged.
		/// </summary>
		public static void RightWrongThenEnd(LocalServer server, int planet, GameObject scoreLabel, Action right, Action wrong, Action rest, string wrongAnswer)
		{
			right();
			Assert.Equal("1000", M1Games.Text(scoreLabel));
			wrong();
			Assert.Equal("1000", M1Games.Text(scoreLabel));
			for (int i = 0; i < 3; i++)
				rest();
			Assert.True(EngineLoop.RunUntil(() => GamesM2.PostedResult(server, planet) != null, 120f));
			Assert.Contains(wrongAnswer, GamesM2.PostedResult(server, planet));
			Assert.Equal("20%", GamesM2.ShownAccuracy());
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
