using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// The scenes of group L1's frame games written for the first commit's parts. Each plays the code of the game it
	/// is made from, so it holds that game's scene (Wire finds it by the base class): P204's feeder P204_AL's, the
	/// Zapple Pie prototype P286's, Sushimetry 503 its prototype's; Shape Sage holds Magic Mix's with a planet of its own.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesL1b =
			AddScene(typeof(P17_GameManager_ShapeSage), component =>
			{
				// Shape Sage's planet, as the result page names it.
				scenes[typeof(P17_GameManager_MagicMix)](component);
				((P17_GameManager_ShapeSage)component).planetID = "116";
			});
	}
}
