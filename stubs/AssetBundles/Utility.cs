// Stand-in for the AssetBundle Manager's AssetBundles.Utility (Unity's asset-bundle sample, not rebuilt): names the bundle folder for the platform the player runs on.
using UnityEngine;

namespace AssetBundles
{
	public class Utility
	{
		public static string GetPlatformName()
		{
			switch (Application.platform.ToString())
			{
				case "Android":
					return "Android";
				case "IPhonePlayer":
					return "iOS";
				case "WebGLPlayer":
					return "WebGL";
				case "WindowsPlayer":
				case "WindowsEditor":
					return "Windows";
				case "OSXPlayer":
				case "OSXEditor":
					return "OSX";
				default:
					return null;
			}
		}
	}
}
