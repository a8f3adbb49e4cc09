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
	}
}
