using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>What the account screens' tests share: the migration prompt of the student's and parent's sign-in.</summary>
	public static class Accounts
	{
		/// <summary>Taps, where it is drawn, the migrate button of the prompt the login's sign-in showed for records of the old
		/// database (panelMigration + who), and waits for its success panel.</summary>
		public static void Migrate(Component login, string who)
		{
			GameObject prompt = Scene.Get<GameObject>(login, "panelMigration" + who);
			Xunit.Assert.True(prompt.activeSelf);
			AppScreen.Tap(prompt.transform.Find("MigrateButton").gameObject);
			EngineLoop.Run(2f);
			Xunit.Assert.True(Scene.Get<GameObject>(login, "panelMigration" + who + "Success").activeSelf);
		}
	}
}
