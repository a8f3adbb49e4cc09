using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group N2's games hold beyond the generic wiring: the entries of the lists and arrays their
	/// code indexes, and the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesN2 =
			AddScene(typeof(P02_OptionScript_107), component =>
			{
				// A card of planet 107, 108, 130 or 156: the slots of its layouts for three to six cards, and the flag
				// of the level whose manager it reports to.
				P02_OptionScript_107 option = (P02_OptionScript_107)component;
				for (int i = 0; i < 6; i++)
				{
					option.initialPosition3.Add(Child("Position3_" + i, option.transform).gameObject);
					option.initialPosition4.Add(Child("Position4_" + i, option.transform).gameObject);
					option.initialPosition5.Add(Child("Position5_" + i, option.transform).gameObject);
					option.initialPosition6.Add(Child("Position6_" + i, option.transform).gameObject);
				}
				option.is107 = option.gameManager107 != null;
				option.is108 = option.gameManager108 != null;
				option.is130 = option.gameManager130 != null;
				option.is156 = option.gameManager156 != null;
			});
	}
}
