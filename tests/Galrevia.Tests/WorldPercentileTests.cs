/*
 * Checks the world percentile pop-up against ServerStandIn. Ten students with rising scores are
 * signed in, and the page is shown for three of them. For each, the user map is fetched from
 * game/user-map with that student's game code, its data is passed to
 * WorldPercentilePopUpPage.SetUp, and the page is shown. The page's labels and badges are then
 * read by field name through Scene.Get.
 */
using System.Collections.Generic;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class WorldPercentileTests
	{
		/// <summary>
		/// The user map as the planet menu gets it from the server stand-in, with the world's percentiles of the students'
		/// total best scores.
		/// </summary>
		static WorldPercentilePopUpPage ShowFor(Student student)
		{
			PlayerPrefs.SetString("X-game-code", student.GameCode);
			string map = null;
			Dictionary<string, string> headers = new Dictionary<string, string> { { GameUtilZap.GetApiHeaderXGameCodeKey(), student.GameCode } };
			// The callback keeps the JSON whatever the status, so any reply ends the wait. If no
			// reply comes within 5 s, map stays null and JObject.Parse throws.
			WWWProcessorManager.CallAPI(GameSetting.DOMAIN_NAME + "game/user-map", headers, (status, json) => map = json, null, 60);
			EngineLoop.RunUntil(() => map != null, 5f);
			WorldPercentilePopUpPage page = (WorldPercentilePopUpPage)SceneBuilder.OpenScreen(typeof(WorldPercentilePopUpPage));
			// Only the data part of the JsonResponsePSM reply is passed to SetUp, and SetUp runs
			// before Show.
			page.SetUp(JObject.Parse(map).ToObject<UserMap.JsonResponsePSM>().data);
			page.Show();
			EngineLoop.Run(1f);
			return page;
		}

		static string Label(WorldPercentilePopUpPage page, string field)
		{
			return Scene.Get<UILabel>(page, field).text;
		}

		[Fact]
		public void APlayersTotalBestScoreIsPlacedAmongTheWorldsPercentilesAndThePageShowsItsBadgeAndBestGame()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				List<Student> students = new List<Student>();
				// Student i scores 1000·i on planet 125 and 100·i on planet 107. Totals therefore
				// run from 1100 for Kid1 to 11000 for Kid10, and each student's higher score is on
				// planet 125.
				for (int i = 1; i <= 10; i++)
				{
					Student student = SignedIn.Student(server, "Kid" + i, "2");
					student.Planets["125"] = new Progress { TopScore = i * 1000, Stars = 1 };
					student.Planets["107"] = new Progress { TopScore = i * 100, Stars = 1 };
					students.Add(student);
				}

				// students[9] is Kid10 with the highest total, students[7] is Kid8, and
				// students[0] is Kid1 with the lowest.
				WorldPercentilePopUpPage best = ShowFor(students[9]);
				// The best of ten is the top 10%, the eighth the top 30%.
				Assert.Equal("World Top 10%", Label(best, "worldTopPercentageLabel"));
				Assert.Equal("You are the TOP 10% among the mathlings in the world.", Label(best, "worldPercentileDescription"));
				// The best game label must name Kid10's higher-scoring planet, 125.
				Assert.Equal("Coins and Bills", Label(best, "bestGameLabel"));
				// Badge index 1 must be active for the top 10%, and index 2 for the top 30%.
				Assert.True(Scene.Get<GameObject[]>(best, "badgeObjects")[1].activeSelf);

				WorldPercentilePopUpPage middle = ShowFor(students[7]);
				Assert.Equal("World Top 30%", Label(middle, "worldTopPercentageLabel"));
				Assert.True(Scene.Get<GameObject[]>(middle, "badgeObjects")[2].activeSelf);

				WorldPercentilePopUpPage last = ShowFor(students[0]);
				Assert.Equal("There is room for improvement.", Label(last, "worldPercentileDescription"));
				// For the lowest total, the percentage board is hidden and only the improvement
				// text is shown.
				Assert.False(Scene.Get<GameObject>(last, "worldTopPercentageBoard").activeSelf);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
