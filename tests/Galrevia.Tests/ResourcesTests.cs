using System.Collections.Generic;
using System.IO;
using Galrevia.Tests.Support;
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
		};

		[Fact]
		public void EveryPrefabInstantiatesWithTheComponentItsCallersGet()
		{
			string root = Path.Combine(System.AppContext.BaseDirectory, "Resources");
			foreach (string file in Directory.GetFiles(root, "*.prefab", SearchOption.AllDirectories))
			{
				string path = Path.GetRelativePath(root, file).Replace('\\', '/').Replace(".prefab", "");
				Scene.Fresh();
				GameObject uiRoot = new GameObject("UI Root", typeof(UIRoot));
				GameObject camera = new GameObject("Camera", typeof(Camera), typeof(UICamera));
				camera.tag = "NGUICamera";
				camera.transform.SetParent(uiRoot.transform, false);
				GameObject view = Object.Instantiate(Resources.Load(path)) as GameObject;
				view.transform.SetParent(uiRoot.transform, false);
				// Views the code shows later are saved hidden.
				view.SetActive(true);
				EngineLoop.RunFrames(2);
				Assert.True(view.GetComponent(Components[path]) != null, path);
				Assert.True(EngineLoop.ExceptionCount == 0, path);
			}
		}
	}
}
