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
		static readonly Dictionary<string, string> Components = new Dictionary<string, string>
		{
			{ "Prefabs/Blocker", "UIPanel" },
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
				uiRoot.AddComponent<Camera>().tag = "NGUICamera";
				GameObject view = Object.Instantiate(Resources.Load(path)) as GameObject;
				view.transform.SetParent(uiRoot.transform, false);
				EngineLoop.RunFrames(2);
				Assert.True(view.GetComponent(Components[path]) != null, path);
				Assert.True(EngineLoop.ExceptionCount == 0, path);
			}
		}
	}
}
