using System.Linq;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class PrePostTestTests
	{
		/// <summary>
		/// The reply holds two grade 2 "Place Value" questions, each with four choices. The posted
		/// result shows that "37" is marked wrong and "500", the first choice of its question, is
		/// marked right.
		/// </summary>
		internal const string Questions = "{\"status\":\"success\",\"count\":2,\"data\":["
			+ "{\"id\":\"11\",\"topic\":\"Place Value\",\"grade\":\"2\",\"question\":\"7 tens and 3 ones?\",\"sprite_id\":\"\",\"question_type_id\":\"4\",\"answer_choice_a\":\"73\",\"answer_choice_b\":\"37\",\"answer_choice_c\":\"703\",\"answer_choice_d\":\"10\",\"difficulty\":\"1\"},"
			+ "{\"id\":\"12\",\"topic\":\"Place Value\",\"grade\":\"2\",\"question\":\"5 hundreds?\",\"sprite_id\":\"\",\"question_type_id\":\"4\",\"answer_choice_a\":\"500\",\"answer_choice_b\":\"50\",\"answer_choice_c\":\"5\",\"answer_choice_d\":\"5000\",\"difficulty\":\"1\"}]}";

		/// <summary>
		/// Finds the option whose value label reads the given text. Find gives null when no option
		/// matches, so the callers' use of optionCollider would then throw.
		/// </summary>
		static PrePostTest_OptionScript Option(PrePostTest_Manager test, string value)
		{
			return test.optionObjectList.ConvertAll(o => o.GetComponent<PrePostTest_OptionScript>()).Find(o => o.valueLabelClass.text == value);
		}

		/// <summary>The test's two questions answered, the first wrong and the second right, each option tapped once the code has
		/// faded them in; its result shows.</summary>
		internal static void Answer(PrePostTest_Manager test)
		{
			// The wait ends only when the first question's text is shown, an option's collider is
			// on and the options have fully faded in. RunUntil gives false after 20 s, which fails
			// the test.
			Assert.True(EngineLoop.RunUntil(() => test.lineTypeLabelClass.text == "7 tens and 3 ones?" && Option(test, "73").optionCollider.enabled
				&& test.optionParent.GetComponent<UIWidget>().alpha == 1f, 20f));
			// Tapping "37" answers the first question wrongly on purpose, so the result counts 1
			// correct out of 2.
			GameScene.Tap(Option(test, "37").optionCollider.gameObject, off: GameScene.OffCentre);
			Assert.True(EngineLoop.RunUntil(() => test.lineTypeLabelClass.text == "5 hundreds?" && Option(test, "500").optionCollider.enabled
				&& test.optionParent.GetComponent<UIWidget>().alpha == 1f, 20f));
			GameScene.Tap(Option(test, "500").optionCollider.gameObject, off: GameScene.OffCentre);
			// The result panel appearing marks the end of the test's two questions.
			Assert.True(EngineLoop.RunUntil(() => test.resultPanel.activeSelf, 20f));
		}

		[Fact]
		public void APreTestOfServedQuestionsTakesTheChosenAnswersShowsTheResultAndPostsIt()
		{
			using (Server server = ServerStandIn.Start())
			using (QuestionsBeforeStandIn.Start(server, "/game/pre_and_post/questions", () => Questions))
			{
				Scene.Fresh();
				SignedIn.Student(server, "Pia", "2");
				PrePostTest_Manager.SetDetailForPreTest("2", "Place Value", "pre test");
				// Opened offline, it warns; back online, the warning's OK asks for the questions again.
				Application.internetReachability = NetworkReachability.NotReachable;
				PrePostTest_Manager test = (PrePostTest_Manager)SceneBuilder.OpenScreen(typeof(PrePostTest_Manager));
				// Waiting until the OK button has scaled to 1 makes sure its grow-in tween has
				// ended before it is tapped.
				Assert.True(EngineLoop.RunUntil(() => test.offlineWarningPanel.activeSelf && test.offlineOKButtonObject.transform.localScale.x == 1f, 5f));
				// Reachability is restored before the tap, so the retry that OK starts can
				// succeed.
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				GameScene.Tap(test.offlineOKButtonObject, off: GameScene.OffCentre);
				Assert.False(test.offlineWarningPanel.activeSelf);

				Answer(test);
				EngineLoop.Run(1f);

				Assert.Equal("PRE-TEST RESULT", test.resultTitleLabelClass.text);
				Assert.Equal("GRADE 2", test.resultGradeLabelClass.text);
				Assert.Equal("1", test.resultUserCorrectAmountLabelClass.text);
				Assert.Equal("2", test.resultTotalQuestionLabelClass.text);
				// The posted result's "data" field is JSON, and it carries the game type, the
				// completion flag and each chosen answer with its correct flag.
				JObject result = JObject.Parse(server.Store.Results.Find(r => r.Path.EndsWith("pre_and_post/result")).Fields["data"]);
				Assert.Equal("4", (string)result["game_type"]);
				Assert.Equal("1", (string)result["is_completed"]);
				Assert.Equal(new[] { "37", "500" }, result["answers"].Select(a => (string)a["answer"]));
				Assert.Equal(new[] { "0", "1" }, result["answers"].Select(a => (string)a["correct"]));
				// The result's OK, come in after the result, goes back to the planet menu.
				Assert.True(EngineLoop.RunUntil(() => test.resultOKButtonObject.transform.localScale.x == 1f, 5f));
				string loaded = null;
				// The handler is added before the tap, so the scene load that the tap causes is
				// caught.
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				GameScene.Tap(test.resultOKButtonObject, off: GameScene.OffCentre);
				EngineLoop.Run(1f);
				Assert.Equal("PlanetSelectionMenuV3.1", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void AQuestionRequestTheServerFailsShowsTheRetryWarningWhoseOKAsksAgain()
		{
			using (Server server = ServerStandIn.Start())
			{
				bool failing = true;
				using (QuestionsBeforeStandIn.Start(server, "/game/pre_and_post/questions", () => failing ? "{\"status\":\"fail\",\"message\":\"No questions.\"}" : Questions))
				{
					Scene.Fresh();
					SignedIn.Student(server, "Pia", "2");
					PrePostTest_Manager.SetDetailForPreTest("2", "Place Value", "pre test");
					PrePostTest_Manager test = (PrePostTest_Manager)SceneBuilder.OpenScreen(typeof(PrePostTest_Manager));
					EngineLoop.Step();
					// A reply with a "fail" status hides the loading panel and shows the same
					// warning used when offline.
					Assert.True(EngineLoop.RunUntil(() => !test.loadingPanel.activeSelf && test.offlineWarningPanel.activeSelf && test.offlineOKButtonObject.transform.localScale.x == 1f, 5f));
					failing = false;
					// With failing now false, tapping OK asks for the questions again, and the
					// first question appears.
					GameScene.Tap(test.offlineOKButtonObject, off: GameScene.OffCentre);
					Assert.True(EngineLoop.RunUntil(() => test.lineTypeLabelClass.text == "7 tens and 3 ones?", 20f));
					Assert.Equal(0, EngineLoop.ExceptionCount);
				}
			}
		}
	}
}
