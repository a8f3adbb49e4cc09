using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of the app's login, account and parent screens hold beyond the generic wiring and what their
	/// code looks up: the values the scene sets on them.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesApp1 =
			// The student/parent switch turns its pivot half round.
			AddScene(typeof(LoginManagerGeneral), login =>
			{
				TweenRotation turn = ((GameObject)FindField(typeof(LoginManagerGeneral), "pivot").GetValue(login)).AddComponent<TweenRotation>();
				turn.to = new Vector3(0f, 180f, 0f);
				turn.enabled = false;
			});
	}
}
