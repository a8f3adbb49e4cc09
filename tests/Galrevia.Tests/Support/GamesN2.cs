namespace Galrevia.Tests.Support
{
	/// <summary>
	/// What the tests of group N2 share beyond group N1's steps (GamesN1: serve, start, answer, finish): the answer
	/// of the dummy question asked now.
	/// </summary>
	public static class GamesN2
	{
		/// <summary>The answer of the dummy question the game asks now (the games that make up their own).</summary>
		public static string DummyAnswer(GameManager_ZapZapMath game)
		{
			System.Collections.IList questions = Scene.Get<System.Collections.IList>(game, "dummyQuestionList");
			return ((GameManager_ZapZapMath.ResponseQuestion)questions[Scene.Get<int>(game, "currentQuestionIndex")]).answer;
		}
	}
}
