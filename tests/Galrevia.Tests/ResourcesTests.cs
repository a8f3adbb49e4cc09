/*
 * Checks that the game's resources load and work under the test engine. Every prefab found under
 * the Resources folder next to the test binaries is instantiated in a new NGUI scene, must carry
 * the component that Components lists for it, and must run two frames with no engine exceptions.
 * The bundled JSON and CSV data files must also deserialize into the types the games read them
 * with. Both tests share engine state through Scene, EngineLoop and Resources. The class is in the
 * "engine" xUnit collection, so it never runs in parallel with the other tests in that collection.
 */
using System.Collections.Generic;
using System.IO;
using Galrevia.Player;
using Galrevia.Tests.Support;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class ResourcesTests
	{
		// Each prefab with the component its callers get from it.
		static readonly Dictionary<string, System.Type> Components = new Dictionary<string, System.Type>
		{
			{ "Prefabs/Blocker", typeof(UIPanel) },
			{ "Prefabs/Panel_ResultPage_Normal", typeof(ResultPageScript_Normal) },
			{ "Prefabs/Panel_ResultPage_Quiz", typeof(ResultPageScript_Quiz) },
			{ "Prefabs/ContentForGUI", typeof(UIWidget) },
			{ "Prefabs/Panel_InGameOfflineMessageBox", typeof(InGameOfflineMessageBox) },
			{ "Prefabs/UiRoot_GameMessageBox", typeof(GameMessageBoxUiRoot) },
			{ "Prefabs/Panel_InGameGetQuestionIssueMessageBox", typeof(InGameGetQuestionIssueMessageBox) },
			{ "Prefabs/Panel_AdaptiveLearningResultPageForEnterprise", typeof(AdaptiveLearningResultPageForEnterprise) },
			{ "Prefabs/Panel_AdaptiveLearningResultPageForEnterprise_v2", typeof(AdaptiveLearningResultPageForEnterprise) },
			{ "Prefabs/GameMessageBox_Universal_Smart_2", typeof(GameMessageBox) },
			{ "Prefabs/Panel_Debug", typeof(DebugController) },
			{ "Prefabs/Panel_DifficultySelection", typeof(DifficultySelectorScript) },
			{ "SceneTransitionV4", typeof(SceneTransitionV4) },
			{ "DataManagerV4", typeof(GameSystemDataManagement_Data) },
			{ "Prefabs/LoadingProgressBar", typeof(LoadingProgressBar) },
			{ "Prefabs/AnimatedLessonTransition", typeof(AnimatedLessonTransition) },
			{ "Prefabs/AnimatedLessonLoadingProgressBar", typeof(AnimatedLessonLoadingProgressBar) },
			{ "Prefabs/AnimatedLessonErrorMessageBox", typeof(AnimatedLessonErrorMessageBox) },
			{ "Prefabs/CoinRewardSystemIntro", typeof(UIPanel) },
			{ "TableOfContents/TableOfContents_CCSS_ON", typeof(Transform) },
			{ "TableOfContents/TableOfContents_KSSR", typeof(Transform) },
			{ "singleStudentCard", typeof(SingleStudentCardScript) },
			{ "Meat", typeof(TweenPosition) },
			{ "Vege", typeof(TweenPosition) },
			{ "Cheese", typeof(TweenPosition) },
			{ "Grill", typeof(TweenPosition) },
			{ "Ring", typeof(TweenPosition) },
			{ "Egg", typeof(TweenPosition) },
			{ "Sos", typeof(TweenPosition) },
			{ "Bun_Top", typeof(UI2DSprite) },
			{ "Prefabs/Canvas_OfflineMessageBox", typeof(OfflineWarningIndicator) },
			{ "Prefabs/EventSystem", typeof(UnityEngine.EventSystems.EventSystem) },
			{ "I2Languages", typeof(I2.Loc.LanguageSource) },
			{ "Prefabs/Label_UpdatingFont", typeof(UILabel) },
			{ "tapFx", typeof(UI2DSprite) },
			{ "Prefabs/CoinRewardSystem_CheatCode", typeof(CoinRewardSystem_CheatCode) },
			{ "Prefabs/Label_DontCloseTheApp", typeof(UIPanel) },
			{ "Prefabs/Label_UpdatingPendingPurchase", typeof(UIPanel) },
			{ "Prefabs/Camera_Background", typeof(Camera) },
			{ "Prefabs/LanguagePopUp", typeof(EvraRa_LanguagePopUp) },
			{ "Prefabs/AnnouncementBox_Universal", typeof(AnnouncementBox) },
			{ "Prefabs/AnnouncementBox_2D", typeof(AnnouncementBox) },
			{ "Prefabs/AnnouncementBox_3D", typeof(AnnouncementBox) },
			{ "Prefabs/GameMessageBox_2D", typeof(GameMessageBox) },
			{ "Prefabs/GameMessageBox_2D_Smart", typeof(GameMessageBox) },
			{ "Prefabs/GameMessageBox_3D", typeof(GameMessageBox) },
			{ "Prefabs/GameMessageBox_3D_Smart", typeof(GameMessageBox) },
			{ "Prefabs/GameMessageBoxV2_UiRoot", typeof(UIRoot) },
			{ "Prefabs/GameMessageBoxV2_Okay", typeof(GameMessageBoxV2) },
			{ "Prefabs/GameMessageBoxV2_YesNo", typeof(GameMessageBoxV2) },
			{ "Prefabs/MessageBoxForEvraRa_GeneralMessage_OK", typeof(MessageBoxForEvraRa) },
			{ "Prefabs/MessageBoxForEvraRa_GeneralMessage_YesNo", typeof(MessageBoxForEvraRa) },
		};

		/// <summary>
		/// Walks the prefab files on disk rather than the Components keys. A prefab with no entry
		/// in the table fails at the lookup, and a table entry whose prefab file is gone is never
		/// checked.
		/// </summary>
		[Fact]
		public void EveryPrefabInstantiatesWithTheComponentItsCallersGet()
		{
			// The Resources folder is resolved against the test output directory, so the prefab
			// files must be copied next to the test assembly. If the folder holds no prefabs, the
			// loop checks nothing.
			string root = Path.Combine(System.AppContext.BaseDirectory, "Resources");
			foreach (string file in Directory.GetFiles(root, "*.prefab", SearchOption.AllDirectories))
			{
				// Turns the file path into the key Resources.Load and Components use. For example,
				// "Prefabs\Blocker.prefab" on Windows becomes "Prefabs/Blocker".
				string path = Path.GetRelativePath(root, file).Replace('\\', '/').Replace(".prefab", "");
				// The players' flags Photon spawns run only in their match (MultiplayerTests opens them there).
				if (path == "Player1" || path == "Player2")
					continue;
				Scene.Fresh();
				// Builds an NGUI hierarchy for the prefab. It has a UIRoot parent, a camera tagged
				// NGUICamera that carries a UICamera and sits under the root, and a separate
				// object tagged GameController.
				GameObject uiRoot = new GameObject("UI Root", typeof(UIRoot));
				GameObject camera = new GameObject("Camera", typeof(Camera), typeof(UICamera));
				camera.tag = "NGUICamera";
				// Passing false keeps the child's local transform as created, instead of changing
				// it to hold its world position under the new parent.
				camera.transform.SetParent(uiRoot.transform, false);
				new GameObject("GameController").tag = "GameController";
				// Resources.Load returns null for a missing path, and the as-cast gives null for
				// an asset that is not a GameObject. Either way view is null and the next line
				// throws.
				GameObject view = Object.Instantiate(Resources.Load(path)) as GameObject;
				view.transform.SetParent(uiRoot.transform, false);
				// Views the code shows later are saved hidden.
				view.SetActive(true);
				EngineLoop.RunFrames(2);
				// GetComponent searches only the prefab's root object, not its children. The path
				// is the assertion message, so a failure names the prefab.
				Assert.True(view.GetComponent(Components[path]) != null, path);
				Assert.True(EngineLoop.ExceptionCount == 0, path);
			}
		}

		/// <summary>
		/// Each local JSON file is deserialized with Newtonsoft into its game's response type. Each
		/// check needs a full parse to pass: 7 questions in every localData/183 file, 5 in every
		/// localData/141 file, a success status for localData/0000, and a non-empty top_players
		/// list for the Hexcavation demo.
		/// </summary>
		[Fact]
		public void EveryDataFileReadsThroughItsGamesParser()
		{
			Scene.Fresh();
			// Resources.LoadAll returns an empty array for a folder with no text assets, and then
			// the loop asserts nothing.
			foreach (TextAsset file in Resources.LoadAll<TextAsset>("localData/183"))
				Assert.Equal(7, JsonConvert.DeserializeObject<P11_Event_GameManagerScript.JsonResponseP183>(file.text).data.questions.Count);
			foreach (TextAsset file in Resources.LoadAll<TextAsset>("localData/0000"))
				Assert.Equal("success", JsonConvert.DeserializeObject<JsonResponseP0000>(file.text).status);
			foreach (TextAsset file in Resources.LoadAll<TextAsset>("localData/141"))
				Assert.Equal(5, JsonConvert.DeserializeObject<JsonResponseP03_i>(file.text).data.questions.Count);
			foreach (TextAsset file in Resources.LoadAll<TextAsset>("Hexcavation_Demo_119_Questions"))
				Assert.NotEmpty(JsonConvert.DeserializeObject<DemoMenuScript.JsonResponseP119_Demo_FullDetail>(file.text).data.top_players);
			// GetLocalData with "0000" and "2" must return data whose status difficulty is "2".
			Assert.Equal("2", JsonConvert.DeserializeObject<JsonResponseP0000>(GameSetting.GetLocalData("0000", "2")).data.status.difficulty);

			// GameManagerP03_1 reads the CSV in Start and shows a question with its image.
			GameManagerP03_1 game = (GameManagerP03_1)SceneBuilder.OpenGame(typeof(GameManagerP03_1));
			// One second of engine time passes before the checks, so the game's Start has run.
			EngineLoop.Run(1f);
			// csvConverted is read by name through Scene.Get. The parsed CSV must give 8 rows.
			Assert.Equal(8, Scene.Get<List<string[]>>(game, "csvConverted").Count);
			Assert.EndsWith(".", game.lblQuestion.GetComponent<UILabel>().text);
			// The question image must have a texture assigned, and its width must be 1.
			Assert.Equal(1, game.imgQuestion.GetComponent<UITexture>().mainTexture.width);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
