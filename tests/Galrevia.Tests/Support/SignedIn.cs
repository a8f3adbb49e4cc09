using System.Collections.Generic;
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
			return As(student);
		}

		/// <summary>A new student made by the server's sign-up (with a class code) and signed in there with the game code and
		/// password it gave, as the student login posts them (its own API calls), then signed in as above.</summary>
		public static Student SignedUp(Server server, string firstName, string grade)
		{
			Post("students/create/app-only", "class_code", "CLS042", "first_name", firstName, "initial", "B", "grade", grade, "age", "7", "country", "Malaysia");
			Student student = server.Store.Students[server.Store.Students.Count - 1];
			Post("auth/students/sign-in", "username", student.GameCode, "password", student.Password, "app_version", "v4.1.14");
			return As(student);
		}

		static void Post(string path, params string[] fields)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			for (int i = 0; i < fields.Length; i += 2)
				form.Add(fields[i], fields[i + 1]);
			bool answered = false;
			WWWProcessorManager.CallAPI(GameSetting.DOMAIN_NAME + path, form, WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST), (status, json) => answered = true, null, 60f);
			EngineLoop.RunUntil(() => answered, 5f);
		}

		static Student As(Student student)
		{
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
