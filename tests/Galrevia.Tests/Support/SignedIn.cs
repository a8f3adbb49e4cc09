using Galrevia.GameServer;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// A student of the server stand-in, signed in as the student login leaves the game: the game code the server
	/// knows the caller by and the last login's profile in the preferences the screens read, in the normal mode.
	/// </summary>
	public static class SignedIn
	{
		public static Student Student(Server server, string firstName, string grade, int coins = 0)
		{
			Student student = new Student
			{
				Id = "7" + server.Store.Students.Count, StudentId = "S7" + server.Store.Students.Count, GameCode = firstName.ToLowerInvariant() + "123",
				Password = "1234", FirstName = firstName, Initial = "B", Grade = grade, Coins = coins,
			};
			server.Store.Students.Add(student);
			PlayerPrefs.SetString("X-game-code", student.GameCode);
			PlayerPrefs.SetString("LastLoginUsername", student.GameCode);
			PlayerPrefs.SetString("LastLoginPassword", student.Password);
			PlayerPrefs.SetString("LastLoginFirstName", student.FirstName);
			PlayerPrefs.SetString("HasSeenIntro", "True");
			// The mode the student login's sign-in sets (its test checks it).
			UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.NORMAL_MODE);
			// The student login selects no parent's profile: the profile token is the game code.
			B2C_SeparatedAppsManager.SetCurrentSelectedProfile(null);
			// No failed calls of earlier runs are waiting on this device to be reported again.
			WWWProcessorManager.ClearErrorTrackingPendingData();
			return student;
		}
	}
}
