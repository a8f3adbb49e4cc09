using System.Linq;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// What the tests of group N2 share beyond group N1's steps (GamesN1: serve, start, answer, finish): a reply
	/// of one question asked five times.
	/// </summary>
	public static class GamesN2
	{
		/// <summary>Serves the game's question request with this question (fields and values) five times over.</summary>
		public static LocalServer ServeFiveTimes(string planetID, params string[] fieldValuePairs)
		{
			string question = GamesN1.Question(fieldValuePairs);
			return GamesN1.Serve(planetID, "[" + string.Join(",", Enumerable.Repeat(question, 5)) + "]");
		}

		/// <summary>The answer of the dummy question the game asks now (the games that make up their own).</summary>
		public static string DummyAnswer(GameManager_ZapZapMath game)
		{
			System.Collections.IList questions = Scene.Get<System.Collections.IList>(game, "dummyQuestionList");
			return ((GameManager_ZapZapMath.ResponseQuestion)questions[Scene.Get<int>(game, "currentQuestionIndex")]).answer;
		}
	}
}
