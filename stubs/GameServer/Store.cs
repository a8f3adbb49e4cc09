// Stand-in for the game's web API server (not rebuilt): what it keeps, in memory and public, so a test can read it.
using System.Collections.Generic;
using System.Linq;

namespace Galrevia.GameServer
{
	/// <summary>A parent or teacher account (auth/sign-up, game/sign-up).</summary>
	public class Parent
	{
		public string Id;
		public string Name;
		public string Email;
		public string Password;
		public string Role;
		public string Country;
		public string RegisterFrom;
		public string Token;
		/// <summary>Records of the old database, which the sign-in reports (old_db) until migrate-database-v2 moves them.</summary>
		public bool OldDb;
	}

	/// <summary>A planet's progress from the results posted for it.</summary>
	public class Progress
	{
		public int Stars;
		public int Difficulty;
		public int TopScore;
	}

	/// <summary>A student's game profile: its game code (username) and password sign it in.</summary>
	public class Student
	{
		public string Id;
		public string StudentId;
		public string ParentId = "";
		public string GameCode;
		public string Password;
		public string FirstName;
		public string Initial;
		public string Grade;
		public string Age;
		public string Country;
		public string ClassCode;
		public string DeviceId;
		/// <summary>Records of the old database, which the sign-in reports (old_db) until migrate-database-v2 moves them.</summary>
		public bool OldDb;
		public string AvatarId = "1";
		public string Nickname1 = "";
		public string Nickname2 = "";
		public int Coins;
		public long PlayTimeMs;
		public int SignIns;
		public int LoginDay;
		public string LastCheckIn;
		public Dictionary<string, Progress> Planets = new Dictionary<string, Progress>();
		public List<string> UnlockedFloors = new List<string>();
		public List<string> UnlockedItems = new List<string>();
		public Dictionary<string, List<string>> SelectedItems = new Dictionary<string, List<string>>();
		public Dictionary<string, string> GuidedTutorial = new Dictionary<string, string>
		{
			{ "hub", "0" }, { "daily_mission", "0" }, { "shop", "0" }, { "multiplayer", "0" }, { "animated_lesson", "" }
		};
		/// <summary>A new student's outfit, its own: a boy ("M", the gender the game reads) in the first hat, eyes, skin and clothes.</summary>
		public string Gender = "M";
		public List<string> CurrentOutfit = new List<string> { "H_1", "E_1", "S_1", "C_1" };
		public List<string> OutfitItems = new List<string> { "H_1", "E_1", "S_1", "C_1" };
		public string AvatarSelection;
		public int MultiplayerScore;
		public Dictionary<string, int> QuizScores = new Dictionary<string, int>();
		/// <summary>The type each quiz's result was posted with (invited or guest).</summary>
		public Dictionary<string, string> QuizTypes = new Dictionary<string, string>();

		/// <summary>The stars of all its planets.</summary>
		public int Stars => Planets.Values.Sum(p => p.Stars);
		/// <summary>The best scores of all its planets.</summary>
		public int TotalBestScore => Planets.Values.Sum(p => p.TopScore);
	}

	/// <summary>A request the game sent that the server only keeps (event, error, feedback, posted result).</summary>
	public class Record
	{
		public string Path;
		public string GameCode;
		public Dictionary<string, string> Fields;
	}

	public class Store
	{
		public List<Parent> Parents = new List<Parent>();
		public List<Student> Students = new List<Student>();
		/// <summary>"METHOD path" of every request, in order.</summary>
		public List<string> Requests = new List<string>();
		public List<Record> Events = new List<Record>();
		public List<Record> Errors = new List<Record>();
		public List<Record> Feedback = new List<Record>();
		public List<Record> Results = new List<Record>();
		public string AnnouncementVersion = "1";
		/// <summary>The latest version of the app in the stores (apps/version): the game's own, so no update is forced.</summary>
		public string LatestAppVersion = Server.CurrentVersion;
	}
}
