// Stand-in for the game's web API server (not rebuilt): answers the paths the game calls, from what was posted, on loopback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galrevia.GameServer
{
	/// <summary>
	/// The game's web API under /developers/api/ (with or without the "2.0/" version), urlencoded or multipart forms
	/// in, {status, message, data} out. Accounts, profiles, progress, coins and the spaceship live in <see cref="Store"/>.
	/// The question bank, the store and premium content are not rebuilt: questions answer "failed", nobody is a member.
	/// </summary>
	public sealed class Server : IDisposable
	{
		public const int DefaultPort = 5080;
		/// <summary>The game's own current version (GameSetting.GAMEVERSION), so no update is forced.</summary>
		public const string CurrentVersion = "4.1.14";
		const int FloorPrice = 500, ItemPrice = 100, OutfitPrice = 100, PassCoins = 50, MissionCoins = 100;
		const int Floors = 4, ItemsPerFloor = 16;
		/// <summary>The avatar parts on sale, ids by kind as the game's shop reads them: hats H_, eyes E_, skins S_, clothes C_.</summary>
		static readonly string[] OutfitItems = new[] { "H_", "E_", "S_", "C_" }.SelectMany(kind => Enumerable.Range(1, 8).Select(i => kind + i)).ToArray();

		readonly HttpListener listener = new HttpListener();
		readonly Random random = new Random(1);
		int nextId = 1;

		public Store Store { get; } = new Store();
		/// <summary>The root to hand to GameSetting.ChangeDomainName.</summary>
		public string Url { get; }

		Server(string host, int port)
		{
			Url = "http://" + host + ":" + port + "/developers/api/";
			listener.Prefixes.Add("http://" + host + ":" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
		}

		/// <summary>Starts on localhost at the port, or on 127.0.0.1 at a free port when port is 0.</summary>
		public static Server Start(int port = 0)
		{
			if (port != 0)
				return new Server("localhost", port);
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return new Server("127.0.0.1", port);
		}

		public void Dispose()
		{
			listener.Close();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string reply;
				try
				{
					reply = Handle(context.Request);
				}
				catch (UnknownPath e)
				{
					context.Response.StatusCode = 404;
					reply = Failed(e.Message);
				}
				catch (Exception e)
				{
					reply = Reply("exception", e.Message);
				}
				byte[] body = Encoding.UTF8.GetBytes(reply);
				context.Response.ContentType = "application/json";
				try
				{
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
				catch (Exception) { }
			}
		}

		/// <summary>One request: its fields, headers and path, as the handlers read them.</summary>
		class Call
		{
			public string Method;
			public string[] Path;
			public Dictionary<string, string> Form;
			public HttpListenerRequest Request;

			public string this[string field] => Form.TryGetValue(field, out string value) ? value : "";
			public string Header(string name) => Request.Headers[name] ?? "";
		}

		string Handle(HttpListenerRequest request)
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			string path = request.Url.AbsolutePath;
			int api = path.IndexOf("/api/", StringComparison.Ordinal);
			path = api >= 0 ? path.Substring(api + 5) : path.TrimStart('/');
			path = Regex.Replace(path, @"^\d+\.\d+/", "").Trim('/');
			Call call = new Call
			{
				Method = (request.Headers["X-HTTP-Method-Override"] ?? request.HttpMethod).ToUpperInvariant(),
				Path = path.Split('/'),
				Form = body.StartsWith("--", StringComparison.Ordinal) ? Multipart(body) : Urlencoded(body),
				Request = request,
			};
			foreach (string key in request.QueryString.AllKeys)
				if (key != null && !call.Form.ContainsKey(key))
					call.Form[key] = request.QueryString[key];
			// WWW sends a GET or a POST; the verb meant rides in the override header, or is left out.
			if (call.Method == "POST" && body.Length == 0)
				call.Method = "GET";
			lock (Store)
			{
				Store.Requests.Add(request.HttpMethod + " " + path);
				return Route(call);
			}
		}

		static Dictionary<string, string> Urlencoded(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int equals = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
				form[key] = equals < 0 ? "" : WebUtility.UrlDecode(pair.Substring(equals + 1));
			}
			return form;
		}

		/// <summary>The text fields of a multipart form (a file part keeps only its file name).</summary>
		static Dictionary<string, string> Multipart(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			string boundary = body.Substring(0, body.IndexOf("\r\n", StringComparison.Ordinal));
			foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.RemoveEmptyEntries))
			{
				int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (split < 0)
					continue;
				string head = part.Substring(0, split);
				Match name = Regex.Match(head, "name=\"([^\"]*)\"");
				if (!name.Success)
					continue;
				Match file = Regex.Match(head, "filename=\"([^\"]*)\"");
				form[name.Groups[1].Value] = file.Success ? file.Groups[1].Value : part.Substring(split + 4).TrimEnd('\r', '\n');
			}
			return form;
		}

		/// <summary>A path the API doesn't have: answered 404, as a web server answers it, with the failed reply.</summary>
		sealed class UnknownPath : Exception
		{
			public UnknownPath(string message) : base(message) { }
		}

		static string Reply(string status, string message, object data = null)
		{
			return JsonConvert.SerializeObject(new { status, message, data });
		}

		static string Success(object data, string message = "")
		{
			return Reply("success", message, data);
		}

		static string Failed(string message)
		{
			return Reply("failed", message);
		}

		string Route(Call c)
		{
			string[] p = c.Path;
			switch (p[0])
			{
				case "apps":
					return Success(new { ios = Store.LatestAppVersion, android = Store.LatestAppVersion, windows = Store.LatestAppVersion, mac = Store.LatestAppVersion });
				case "total-play-time":
					return Caller(c, s => { s.PlayTimeMs = Math.Max(s.PlayTimeMs, ParseLong(c["total_play_time"])); return Success(null); });
				case "migrate-database-v2":
					foreach (Parent parent in Store.Parents.Where(x => x.Id == c["user_id"]))
						parent.OldDb = false;
					foreach (Student student in Store.Students.Where(x => x.Id == c["profile_id"]))
						student.OldDb = false;
					return Success(null, "Migrated.");
				case "check-user-type":
					return Find(p.Length > 1 ? p[1] : "") is Student anonymous
						? Success(new { user_type = anonymous.ParentId == "" ? "anonymous" : "student" })
						: Failed("Invalid game code.");
				case "link-my-profile":
					return Caller(c, s =>
					{
						if (c["class_code"].Length != 6)
							return Reply("fail", "Invalid class code");
						s.ClassCode = c["class_code"];
						return Success(null, "You have joined the class.");
					});
				case "announcement":
					return Store.AnnouncementVersion == null ? Failed("No announcement.") : Success(new { version = Store.AnnouncementVersion });
				case "auth":
					return Auth(c);
				case "students":
					return Students(c);
				case "claim":
					return ParentCall(c, parent => Claim(c, parent));
				case "restore":
				case "subscription":
					return Failed("The receipt is not valid.");
				case "players":
				case "player":
					// The tutorial flags go by the profile token alone (a game code when no parent signed in).
					if (p.Length > 1 && p[1] == "guided_tutorial")
						return Caller(c, s => Tutorial(c, s));
					return Players(c);
				case "parent":
					return ParentFor(c["email"], c["password"]) != null ? Success(null) : Failed("Invalid email or password.");
				case "game":
					return Game(c);
				case "multi-player-game":
					return Caller(c, s => Multiplayer(c, s));
				case "multi-player-quiz":
					return Caller(c, s => Quiz(c, s));
				case "quiz":
					return Failed("The question bank is not part of this server.");
			}
			throw new UnknownPath("Unknown path: " + string.Join("/", p));
		}

		// ---- Accounts ----

		string NewId()
		{
			return (nextId++).ToString();
		}

		Student Find(string gameCodeOrId)
		{
			if (string.IsNullOrEmpty(gameCodeOrId))
				return null;
			return Store.Students.FirstOrDefault(s => s.GameCode == gameCodeOrId)
				?? Store.Students.FirstOrDefault(s => s.Id == gameCodeOrId || s.StudentId == gameCodeOrId);
		}

		/// <summary>The student a request speaks for: X-username, X-game-code or X-token.</summary>
		string Caller(Call c, Func<Student, string> handle)
		{
			Student student = Find(c.Header("X-username")) ?? Find(c.Header("X-game-code")) ?? Find(c.Header("X-token"));
			return student == null ? Failed("Invalid game code.") : handle(student);
		}

		/// <summary>The parent a request speaks for: X-user-id or the bearer token.</summary>
		string ParentCall(Call c, Func<Parent, string> handle)
		{
			string id = c.Header("X-user-id");
			string token = c.Header("Authorization").Replace("Bearer ", "");
			Parent parent = Store.Parents.FirstOrDefault(x => (id != "" && x.Id == id) || (token != "" && x.Token == token));
			return parent == null ? Reply("fail-unauthorised", "Please sign in again.") : handle(parent);
		}

		Parent ParentFor(string email, string password)
		{
			return Store.Parents.FirstOrDefault(x => x.Email == email && email != "" && x.Password == password);
		}

		Parent SignUp(Call c, out string error)
		{
			error = null;
			string name = c["name"], email = c["email"], password = c["password"];
			if (name == "" || email == "" || password == "")
				error = "Please fill in your name, email and password.";
			// In the words the game matches: the app's sign-up forms (game/...) and the parent login (auth/sign-up).
			else if (!email.Contains("@"))
				error = c.Path[0] == "game" ? "invalid email format" : "The email address you used is invalid.";
			else if (Store.Parents.Any(x => x.Email == email))
				error = c.Path[0] == "game" ? "email used" : "Email already used";
			if (error != null)
				return null;
			Parent parent = new Parent
			{
				Id = NewId(), Name = name, Email = email, Password = password, Role = c["role"] == "" ? "parent" : c["role"],
				Country = c["country"], RegisterFrom = c["register_from"] == "" ? c["register_form"] : c["register_from"],
				Token = Guid.NewGuid().ToString("N"),
			};
			Store.Parents.Add(parent);
			return parent;
		}

		string Auth(Call c)
		{
			switch (c.Path.Length > 1 ? c.Path[1] : "")
			{
				case "sign-in":
				{
					if (c["email"] == "" || c["password"] == "")
						return Failed("Please fill in your email and password.");
					Parent parent = ParentFor(c["email"], c["password"]);
					if (parent == null)
						return Failed("We can't find that username or password in our records.");
					return Success(new
					{
						user = new { id = parent.Id, role = parent.Role, name = parent.Name, register_from = parent.RegisterFrom },
						old_db = parent.OldDb ? "yes" : "no", access_token = parent.Token, subscription_retry_key = 0,
					}, "Signed in.");
				}
				case "sign-up":
				{
					Parent parent = SignUp(c, out string error);
					return parent == null ? Failed(error) : Success(new { user = new { id = parent.Id, role = parent.Role } }, "Thanks for signing up!");
				}
				case "forgot-password":
					return Store.Parents.Any(x => x.Email == c["email"] && c["email"] != "")
						? Success(null, "We have emailed your password reset link!")
						: Failed("We can't find a user with that email address.");
				case "students":
				{
					// auth/students/sign-in
					if (c["username"] == "" || c["password"] == "")
						return Failed("Please fill in your username and password.");
					Student student = Store.Students.FirstOrDefault(s => s.GameCode == c["username"]);
					if (student == null || student.Password != c["password"])
						return Failed("Invalid username or password.");
					student.SignIns++;
					return Success(new { game_profile = new object[] { Profile(student), new { login_reward = CheckIn(student) } }, old_db = student.OldDb ? "yes" : "no" }, "Signed in.");
				}
			}
			throw new UnknownPath("Unknown path.");
		}

		/// <summary>A new game profile; its game code is the first name and a number, its password four digits.</summary>
		Student Create(Call c, string parentId, string firstName, string initial, string grade, out string error)
		{
			error = null;
			if (firstName.Trim() == "")
				error = "Name cannot be empty.";
			else if (initial.Trim() == "")
				error = "Initial cannot be empty.";
			else if (grade.Trim() == "")
				error = "Please select your grade.";
			if (error != null)
				return null;
			string id = NewId();
			// A request header carries plain ASCII only: accents are dropped ("Esmé" gives esme), other letters left out.
			string stem = new string(firstName.ToLowerInvariant().Normalize(NormalizationForm.FormD).Where(ch => ch >= 'a' && ch <= 'z').ToArray());
			Student student = new Student
			{
				Id = id, StudentId = id, ParentId = parentId ?? "", FirstName = firstName.Trim(), Initial = initial.Trim(),
				Grade = grade, Age = c["age"], Country = c["country"], ClassCode = c["class_code"],
				GameCode = (stem == "" ? "player" : stem) + id, Password = random.Next(1000, 10000).ToString(),
			};
			Store.Students.Add(student);
			return student;
		}

		object Profile(Student s)
		{
			return new
			{
				id = s.Id, user_id = s.ParentId, student_id = s.StudentId, username = s.GameCode, password = s.Password,
				first_name = s.FirstName, initial = s.Initial, grade = s.Grade, user_role = RoleOf(s), class_id = s.ClassCode,
				avatar = new { id = s.AvatarId, name = "imgAvatar" + s.AvatarId }, coin = s.Coins.ToString(), paid = "0",
			};
		}

		/// <summary>A profile's user_role: the role of the account it is tied to ("parent", "teacher"), "student" if none.</summary>
		string RoleOf(Student s)
		{
			return Store.Parents.FirstOrDefault(x => x.Id == s.ParentId && s.ParentId != "")?.Role ?? "student";
		}

		/// <summary>The daily login reward: the first check-in of a day moves the day on (1 to 7) and gives 50 coins a day.</summary>
		object CheckIn(Student s)
		{
			string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
			if (s.LastCheckIn == today)
				return new { day = 0, coins = 0, energy = 0 };
			s.LastCheckIn = today;
			s.LoginDay = s.LoginDay % 7 + 1;
			s.Coins += 50 * s.LoginDay;
			return new { day = s.LoginDay, coins = 50 * s.LoginDay, energy = 0 };
		}

		string Students(Call c)
		{
			string[] p = c.Path;
			if (p.Length == 3 && p[1] == "create" && p[2] == "app-only")
			{
				Parent parent = Store.Parents.FirstOrDefault(x => x.Email == c["parent_email"] && c["parent_email"] != "");
				if (c["parent_email"] == "" && c["class_code"] == "")
					return Failed("Please give your parent's email or your class code.");
				Student student = Create(c, parent?.Id, c["first_name"], c["initial"], c["grade"], out string error);
				return student == null ? Failed(error) : Success(new { game_profiles = new[] { Profile(student) } }, "Profile created.");
			}
			if (p.Length == 2 && p[1] == "check-in")
				return Caller(c, s => Success(new { login_reward = CheckIn(s) }));
			if (p.Length == 3 && p[2] == "edit")
				return ParentCall(c, parent => Edit(c, parent, Find(p[1])));
			return ParentCall(c, parent =>
			{
				if (p.Length == 2 && p[1] == "create")
				{
					Student student = Create(c, parent.Id, c["first_name"], c["initial"], c["grade"], out string error);
					return student == null ? Failed(error) : Success(new { game_profiles = new[] { Profile(student) } }, "Profile created.");
				}
				if (p.Length == 2)
				{
					Student one = Store.Students.FirstOrDefault(s => s.Id == p[1] && s.ParentId == parent.Id);
					return one == null ? Failed("No such profile.") : Success(new { game_profiles = new[] { Profile(one) } });
				}
				return Success(new { game_profiles = Store.Students.Where(s => s.ParentId == parent.Id).Select(Profile).ToArray() });
			});
		}

		string Edit(Call c, Parent parent, Student student)
		{
			if (student == null || (student.ParentId != "" && student.ParentId != parent.Id))
				return Failed("No such profile.");
			if (c["username"] == "" || c["password"] == "")
				return Failed("Username and password cannot be empty.");
			if (Store.Students.Any(s => s != student && s.GameCode == c["username"]))
				return Failed("The username has already been taken.");
			student.GameCode = c["username"];
			student.Password = c["password"];
			if (c["first_name"] != "") student.FirstName = c["first_name"];
			if (c["initial"] != "") student.Initial = c["initial"];
			if (c["grade"] != "") student.Grade = c["grade"];
			return Success(new { game_profile = new[] { Profile(student) }, game_profiles = new[] { Profile(student) } }, "Profile updated.");
		}

		string Claim(Call c, Parent parent)
		{
			Student student = Find(c["student_id"]);
			if (student == null || student.ParentId != "")
				return Failed("This profile cannot be claimed.");
			if (c["first_name"] == "")
				return Failed("Name cannot be empty.");
			student.ParentId = parent.Id;
			student.FirstName = c["first_name"];
			student.Initial = c["initial"];
			if (c["grade"] != "") student.Grade = c["grade"];
			student.Age = c["age"];
			return Success(new { username = student.GameCode, password = student.Password, id = student.Id, user_id = parent.Id });
		}

		// ---- Profiles of a parent's token (player/...) ----

		string Players(Call c)
		{
			return ParentCall(c, parent =>
			{
				List<Student> mine = Store.Students.Where(s => s.ParentId == parent.Id).ToList();
				string action = c.Path.Length > 1 ? c.Path[1] : "";
				Student selected = Find(c.Header("X-token"));
				if (action != "" && action != "create" && (selected == null || selected.ParentId != parent.Id))
					return Failed("No such profile.");
				switch (action)
				{
					case "create":
						if (c["display_name"].Trim() == "")
							return Failed("Name cannot be empty.");
						if (mine.Count >= 3)
							return Failed("An account holds three profiles at most.");
						mine.Add(Create(c, parent.Id, c["display_name"], "-", "1", out _));
						break;
					case "delete":
						Store.Students.Remove(selected);
						mine.Remove(selected);
						break;
					case "edit":
						if (c["display_name"].Trim() == "")
							return Failed("Name cannot be empty.");
						selected.FirstName = c["display_name"];
						// The edit reply fills the three slots by index: a slot without a profile is null.
						return Success(new { subscription = NoSubscription(), profiles = Enumerable.Range(0, 3).Select(i => i < mine.Count ? PlayerProfile(mine[i]) : null).ToArray() });
					case "get":
						return Success(new { subscription = NoSubscription(), profile = PlayerProfile(selected) });
				}
				return Success(new { subscription = NoSubscription(), profiles = mine.Take(3).Select(PlayerProfile).ToArray() });
			});
		}

		static object NoSubscription()
		{
			return new { is_member = 0, purchase_date_time = "", expiry_date_time = "" };
		}

		static object PlayerProfile(Student s)
		{
			return new { id = s.Id, display_name = s.FirstName, stars = s.Stars, coins = s.Coins, avatar = new { gender = s.Gender, selection = s.AvatarSelection == null ? null : JToken.Parse(s.AvatarSelection) } };
		}

		string Tutorial(Call c, Student s)
		{
			if (c.Method != "GET")
				foreach (string key in s.GuidedTutorial.Keys.ToList())
					if (c.Form.ContainsKey(key))
						s.GuidedTutorial[key] = c[key];
			Dictionary<string, string> flags = new Dictionary<string, string>(s.GuidedTutorial) { ["id"] = s.Id, ["student_id"] = s.StudentId };
			return Success(new { guided_tutorial = flags });
		}

		// ---- game/... ----

		string Game(Call c)
		{
			string[] p = c.Path;
			string what = p.Length > 1 ? p[1] : "";
			switch (what)
			{
				case "event_tracking":
					return Keep(Store.Events, c);
				case "app_error_tracking":
					return Keep(Store.Errors, c);
				case "feedback":
					if (c["comment"].Trim() == "" && c["subject"].Trim() == "")
						return Failed("Please write your feedback.");
					return Keep(Store.Feedback, c, "Thank you for your feedback!");
				case "student-id":
				{
					Student anonymous = Store.Students.FirstOrDefault(s => s.DeviceId == c["device_Id"] && s.ParentId == "" && c["device_Id"] != "");
					if (anonymous == null)
					{
						anonymous = Create(c, null, "Player", "-", "1", out _);
						anonymous.DeviceId = c["device_Id"];
					}
					return Success(new { student_id = anonymous.StudentId });
				}
				case "game-code":
				{
					Student s = Find(c["game_code"]);
					if (s == null)
						return Failed("Invalid game code.");
					return Success(new
					{
						game_code = s.GameCode, student_id = s.StudentId, first_name = s.FirstName, last_name = s.Initial, grade = s.Grade,
						total_star = s.Stars.ToString(), nick_name1 = s.Nickname1, nick_name2 = s.Nickname2, avatar_id = s.AvatarId,
					});
				}
				case "login":
					return LoginActions(c);
				case "sign-up":
				case "sign-up-request-profile":
				{
					Parent parent = SignUp(c, out string error);
					if (parent == null)
						return Failed(error);
					Student own = Find(c.Header("X-username"));
					if (own != null && own.ParentId == "")
						own.ParentId = parent.Id;
					return Success(own?.GameCode, "Thanks for signing up!");
				}
				case "profiles":
					return Caller(c, s =>
					{
						if (c["nickname1"] != "") s.Nickname1 = c["nickname1"];
						if (c["nickname2"] != "") s.Nickname2 = c["nickname2"];
						if (c["grade"] != "") s.Grade = c["grade"];
						if (c["avatar_id"] != "") s.AvatarId = c["avatar_id"];
						return Success(null, "Profile updated.");
					});
				case "user-map":
					return Caller(c, s => Success(UserMap(s)));
				case "play":
					return Play(c);
				case "pre_and_post":
					return p.Length > 2 && p[2] == "result" ? Keep(Store.Results, c) : Failed("The question bank is not part of this server.");
				case "spaceship":
				case "add":
					return Caller(c, s => Spaceship(c, s));
				case "premium-assets":
					return Reply("fail-unauthorised", "Premium content is for members only.");
			}
			throw new UnknownPath("Unknown path.");
		}

		string Keep(List<Record> list, Call c, string message = "")
		{
			list.Add(new Record { Path = string.Join("/", c.Path), GameCode = c.Header("X-username"), Fields = new Dictionary<string, string>(c.Form) });
			return Success(null, message);
		}

		string LoginActions(Call c)
		{
			Parent parent = ParentFor(c["username"], c["password"]);
			if (parent == null)
				return Failed("invalid username/password");
			Student own = Find(c["student_id"]) ?? Find(c.Header("X-username"));
			switch (c["action"])
			{
				case "verify":
					return Success(own?.GameCode, "verified");
				case "link":
					if (own == null)
						return Failed("No such profile.");
					if (own.ParentId != "" && own.ParentId != parent.Id)
						return Failed("This profile is linked to another account.");
					own.ParentId = parent.Id;
					return Success(own.GameCode, "linked");
				case "add_profile":
				{
					Student added = Create(c, parent.Id, own?.FirstName ?? "Player", own?.Initial ?? "-", own?.Grade ?? "1", out _);
					return Success(added.GameCode, "profile added");
				}
			}
			return Failed("Unknown action.");
		}

		/// <summary>The planet map of the student's grade, as the planet menu reads it: each system of the grade that game planets
		/// are bundled for (BundledPlanets), its subsystems 1-4 (the list's entry 0 holds none: the menu counts them from 1) sharing
		/// its planets in order of id, each planet played or not, with stars and best score from the posted results.</summary>
		object UserMap(Student s)
		{
			int grade = int.TryParse(s.Grade, out int g) ? g : 0;
			var systems = BundledPlanets.Where(x => (int)x["system_id"] / 100 == grade).GroupBy(x => (string)x["system_id"]).OrderBy(x => x.Key).Select(system => new
			{
				system_id = system.Key, name = "System " + system.Key, subsystem = Enumerable.Range(0, 5).Select(n => new
				{
					subsystem_id = n.ToString(), subsystem_name = n.ToString(), planet = system.Where((x, i) => n == 1 + i * 4 / system.Count()).Select(x =>
					{
						Progress progress = s.Planets.TryGetValue((string)x["id"], out Progress played) ? played : new Progress();
						return new
						{
							planet_id = (string)x["id"], name = (string)x["name"], description = (string)x["skill_name"], star = progress.Stars.ToString(), enable = 1, playable = 1,
							is_premium_game = 0, result_progress = new { best_stars = progress.Stars, best_score = progress.TopScore },
						};
					}).ToArray(),
				}).ToArray(),
			}).ToArray();
			return new
			{
				profile = new
				{
					first_name = s.FirstName, initial = s.Initial, grade = s.Grade, username = s.GameCode, user_id = s.ParentId,
					user_role = RoleOf(s), coin = s.Coins.ToString(), paid = 0, signed_up = s.ParentId == "" ? 0 : 1,
					stars = s.Stars, total_best_stars = s.Stars,
					total_best_score = s.TotalBestScore, total_play_time = s.PlayTimeMs.ToString(),
					nick_name1 = s.Nickname1, nick_name2 = s.Nickname2, avatar = new { id = s.AvatarId, name = "imgAvatar" + s.AvatarId },
					subscriptions = new object[0], daily_missions = DailyMissions(s),
				},
				percentile_for_all_games = WorldPercentiles(),
				system_planet = systems,
			};
		}

		/// <summary>The world's percentiles of the students' total best scores, highest first: for each percent that holds a
		/// student, the least score within that top percent (the game takes the first its score reaches).</summary>
		object[] WorldPercentiles()
		{
			int[] totals = Store.Students.Select(x => x.TotalBestScore).OrderByDescending(t => t).ToArray();
			return Enumerable.Range(1, 100).Where(percent => percent * totals.Length / 100 > 0)
				.Select(percent => (object)new { percent, score = totals[percent * totals.Length / 100 - 1] }).ToArray();
		}

		/// <summary>The planets the game bundles questions for (its Resources/AdaptiveLearningQuestions folders beside this
		/// program), by id: the game planets (ids from 100) the daily missions are drawn from.</summary>
		static readonly int[] GamePlanets = Directory.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", "AdaptiveLearningQuestions"))
			? Directory.GetDirectories(Path.Combine(AppContext.BaseDirectory, "Resources", "AdaptiveLearningQuestions"))
				.Select(d => int.TryParse(Path.GetFileName(d), out int id) ? id : 0).Where(id => id >= 100).OrderBy(id => id).ToArray()
			: new int[0];

		/// <summary>The game planets as their bundled questions name them: id, system (grade x 100 + its number), name and skill.</summary>
		static readonly JToken[] BundledPlanets = GamePlanets.Select(id => JObject.Parse(File.ReadAllText(Directory.GetFiles(Path.Combine(AppContext.BaseDirectory,
			"Resources", "AdaptiveLearningQuestions", id.ToString()), "*.json").Min()))["data"]["planet"]).ToArray();

		/// <summary>The daily missions' planets: the first two game planets.</summary>
		static readonly string[] MissionPlanets = GamePlanets.Take(2).Select(id => id.ToString()).ToArray();

		/// <summary>Two missions: the first two game planets; one is completed by a passed result on its planet.</summary>
		static object[] DailyMissions(Student s)
		{
			return MissionPlanets.Select(id => new
			{
				planet_id = int.Parse(id), game_name = "Planet " + id, coins = MissionCoins, energy = 0, is_completed = Passed(s, id) ? 1 : 0,
			}).ToArray();
		}

		/// <summary>Whether a posted result passed the planet (gave it a star): what completes its daily mission.</summary>
		static bool Passed(Student s, string planetId)
		{
			return s.Planets.TryGetValue(planetId, out Progress progress) && progress.Stars > 0;
		}

		string Play(Call c)
		{
			string[] p = c.Path;
			if (p.Length == 3 && p[2] == "result-offline")
				return Caller(c, s => Practice(s, PassedCount(c["game_result"]) ?? (int)ParseLong(c["number_of_game_pass"])));
			if (p.Length == 4 && p[3] == "result-offline")
				return Caller(c, s => Practice(s, PassedCount(c["game_result"]) ?? 0));
			if (p.Length == 4 && p[3] == "result")
				return Caller(c, s =>
				{
					Keep(Store.Results, c);
					bool passedBefore = Passed(s, p[2]);
					if (Record(s, p[2], c["game_result"]))
						s.Coins += PassCoins;
					// The first pass on a daily mission's planet completes it: it earns the mission's coins.
					if (!passedBefore && Passed(s, p[2]) && MissionPlanets.Contains(p[2]))
						s.Coins += MissionCoins;
					return Success(new { profile = new { coin = s.Coins.ToString() } }, "Result saved.");
				});
			return Failed("The question bank is not part of this server.");
		}

		/// <summary>Progress from a posted result: the frame's {score, status, difficulty} (a pass at a difficulty earns
		/// that many stars) or adaptive learning's {result_progress}. True for a pass, which earns the pass coins.</summary>
		static bool Record(Student s, string planetId, string gameResult)
		{
			JObject result = JObject.Parse(gameResult);
			if (!s.Planets.TryGetValue(planetId, out Progress progress))
				s.Planets[planetId] = progress = new Progress();
			if (result["result_progress"] is JObject al)
			{
				progress.Stars = Math.Max(progress.Stars, (int?)al["number_of_stars_obtained"] ?? 0);
				progress.TopScore = Math.Max(progress.TopScore, (int?)al["total_score"] ?? 0);
				progress.Difficulty = Math.Max(progress.Difficulty, (int?)al["highest_completion_level"] ?? 0);
				return (int?)al["is_passed"] == 1;
			}
			int difficulty = int.TryParse((string)result["difficulty"], out int d) ? d : 1;
			progress.TopScore = Math.Max(progress.TopScore, (int)ParseLong((string)result["score"]));
			if (!string.Equals((string)result["status"], "true", StringComparison.OrdinalIgnoreCase))
				return false;
			progress.Stars = Math.Max(progress.Stars, difficulty);
			progress.Difficulty = Math.Max(progress.Difficulty, difficulty);
			return true;
		}

		static int? PassedCount(string gameResult)
		{
			if (string.IsNullOrEmpty(gameResult))
				return null;
			return JObject.Parse(gameResult)["all_game_results"]?.Count(r => (int?)r["game_result"]?["result_progress"]?["is_passed"] == 1) ?? 0;
		}

		static string Practice(Student s, int passed)
		{
			s.Coins += passed * PassCoins;
			return Success(new { profile = new { username = s.GameCode, coins = s.Coins } });
		}

		// ---- Coins and the spaceship (one spaceship of four floors of sixteen items) ----

		string Spaceship(Call c, Student s)
		{
			string[] p = c.Path;
			if (p[1] == "add")
			{
				if (!int.TryParse(c["coin"], out int total) || total < 0)
					return Failed("Invalid coin amount.");
				s.Coins = total;
			}
			else if (p.Length == 4 && p[2] == "unlock" && p[3] == "floor")
			{
				if (s.UnlockedFloors.Contains(c["floor_id"]))
					return Failed("floor already unlocked");
				if (!int.TryParse(c["floor_id"], out int floor) || floor < 1 || floor > Floors)
					return Failed("No such floor.");
				bool tour = TourFloor(s);
				if (!tour && s.Coins < FloorPrice)
					return Failed("Not enough coins.");
				s.UnlockedFloors.Add(c["floor_id"]);
				// A new floor holds its first item, unlocked and placed: the gate and the hub's build show it. The tour's floor is free
				// and holds none: the tour's end, finding the first item alone, would post an item its gacha gave, and a tour may hold
				// no gacha.
				if (!tour)
				{
					s.Coins -= FloorPrice;
					string firstItem = FloorItems(c["floor_id"]).First();
					s.UnlockedItems.Add(firstItem);
					s.SelectedItems[c["floor_id"]] = new List<string> { firstItem };
				}
			}
			else if (p.Length == 4 && p[2] == "unlock" && p[3] == "item")
			{
				string floor = c["floor_id"];
				if (!s.UnlockedFloors.Contains(floor))
					return Failed("The floor is locked.");
				if (!FloorItems(floor).Contains(c["item_id"]))
					return Failed("No such item on this floor.");
				if (s.UnlockedItems.Contains(c["item_id"]))
					return Failed("item already unlocked");
				if (s.Coins < ItemPrice)
					return Failed("Not enough coins.");
				s.Coins -= ItemPrice;
				s.UnlockedItems.Add(c["item_id"]);
			}
			else if (p.Length == 5 && p[2] == "floor" && p[4] == "items")
			{
				List<string> items = CommaList(c["item_id"]);
				if (items.Any(i => !s.UnlockedItems.Contains(i) || !FloorItems(p[3]).Contains(i)))
					return Failed("Only unlocked items of this floor can be placed.");
				s.SelectedItems[p[3]] = items;
			}
			return Success(new
			{
				profile = new { coin = s.Coins.ToString(), username = s.GameCode },
				spaceship = new[]
				{
					new
					{
						spaceship_id = "1", spaceship_name = "Noah", locked = s.UnlockedFloors.Count == 0 ? "1" : "0",
						next_floor_coin = (TourFloor(s) ? 0 : FloorPrice).ToString(),
						floor = Enumerable.Range(1, Floors).Select(f => f.ToString()).Select(f => new
						{
							floor_id = f, floor_name = "Floor " + f, locked = s.UnlockedFloors.Contains(f) ? "0" : "1",
							next_item_coin = ItemPrice.ToString(),
							selected_items = s.SelectedItems.TryGetValue(f, out List<string> selected) ? selected.ToArray() : new string[0],
							items = FloorItems(f).Select(i => new
							{
								item_id = i, item_name = "Item " + i, locked = s.UnlockedItems.Contains(i) ? "0" : "1",
								selected = selected != null && selected.Contains(i) ? "1" : "0",
							}).ToArray(),
						}).ToArray(),
					},
				},
			});
		}

		/// <summary>The next floor is the hub's guided tour's, free: the first, while the tour is not done (its flag posted).</summary>
		static bool TourFloor(Student s)
		{
			return s.UnlockedFloors.Count == 0 && s.GuidedTutorial["hub"] != "1";
		}

		static IEnumerable<string> FloorItems(string floor)
		{
			int f = int.TryParse(floor, out int n) ? n : 0;
			return f < 1 || f > Floors ? new string[0] : Enumerable.Range((f - 1) * ItemsPerFloor + 1, ItemsPerFloor).Select(i => i.ToString());
		}

		// ---- Multiplayer and quizzes ----

		string Multiplayer(Call c, Student s)
		{
			string[] p = c.Path;
			string what = p.Length > 1 ? p[1] : "";
			if (what == "items")
				return Success(OutfitItems.Select(id => new { item_id = id, price = OutfitPrice.ToString() }).ToArray());
			if (what == "update")
			{
				if (c["gender"] != "") s.Gender = c["gender"];
				s.CurrentOutfit = CommaList(c["current"]);
			}
			else if (what == "avatar-selection")
			{
				if (c["gender"] != "") s.Gender = c["gender"];
				s.AvatarSelection = c["avatar"];
				// The outfit chosen is worn, and its own from then on.
				JObject avatar = JObject.Parse(c["avatar"]);
				s.CurrentOutfit = new[] { "hat", "eye", "skin", "clothes" }.Select(part => (string)avatar[part]?["id"]).ToList();
				s.OutfitItems = s.OutfitItems.Union(s.CurrentOutfit).ToList();
			}
			else if (what == "purchase" && p.Length > 2)
			{
				if (!OutfitItems.Contains(p[2]))
					return Failed("No such item.");
				if (!s.OutfitItems.Contains(p[2]))
				{
					if (s.Coins < OutfitPrice)
						return Failed("Not enough coins.");
					s.Coins -= OutfitPrice;
					s.OutfitItems.Add(p[2]);
				}
			}
			else if (what == "result")
			{
				Keep(Store.Results, c);
				JToken ranking = JObject.Parse(c["game_result"])["player_ranking"];
				JToken mine = ranking?.FirstOrDefault(r => (string)r["username"] == s.GameCode || (string)r["name"] == s.FirstName);
				int score = (int?)mine?["score"] ?? 0;
				s.MultiplayerScore += score;
				// The coins the result page shows for the score (OptionAndFlagScript.CalculateTotalScoreAndCoin).
				s.Coins += score / 27;
				return Success(null, "Result saved.");
			}
			// The parts it wears are its own, bought or not (its first outfit is chosen free).
			var status = new
			{
				gender = s.Gender, coins = s.Coins.ToString(), current = s.CurrentOutfit.ToArray(), unlocked_items = s.OutfitItems.Union(s.CurrentOutfit).ToArray(),
				total_score = s.MultiplayerScore.ToString(), coin_rewards = new { winner = "50", loser = "10" },
			};
			if (what == "player" && p.Length > 2)
			{
				// The lobby reads ten rows from a board that is not empty: the board comes once ten students fill it.
				var board = Store.Students.OrderByDescending(x => x.MultiplayerScore).Take(Store.Students.Count < 10 ? 0 : 10)
					.Select((x, i) => new { position = (i + 1).ToString(), name = x.GameCode, score = x.MultiplayerScore.ToString() }).ToArray();
				return Success(new { player_status = status, leaderboard = board, coin_rewards = status.coin_rewards });
			}
			return Success(new { player_status = status });
		}

		/// <summary>Quizzes the student has posted results for (multi-player-quiz/result), ranked among all who played them.</summary>
		string Quiz(Call c, Student s)
		{
			string[] p = c.Path;
			if (p.Length > 1 && p[1] == "result")
			{
				Keep(Store.Results, c);
				JObject result = JObject.Parse(c["game_result"]);
				string quiz = (string)result["quiz_id"] ?? "";
				s.QuizScores[quiz] = Math.Max(s.QuizScores.TryGetValue(quiz, out int best) ? best : 0, (int)ParseLong((string)result["score"]));
				s.QuizTypes[quiz] = (string)result["type"] ?? "";
				return Success(null, "Result saved.");
			}
			if (p.Length > 2 && p[1] == "guest" && p[2] == "history")
			{
				var played = s.QuizScores.Select(q => new
				{
					quiz_id = q.Key, type = s.QuizTypes.TryGetValue(q.Key, out string type) ? type : "",
					rank = (Store.Students.Count(x => x.QuizScores.TryGetValue(q.Key, out int score) && score > q.Value) + 1).ToString(),
				}).ToArray();
				return Success(new { active_quiz = played, expired_quiz = new object[0] });
			}
			if (p.Length > 1 && p[1] == "player" && p.Length == 2)
				return Success(new { username = s.GameCode });
			return Failed("No reward for this quiz.");
		}

		static long ParseLong(string value)
		{
			return long.TryParse(value, out long n) ? n : 0;
		}

		/// <summary>A comma-separated field's entries, each trimmed (empty entries are dropped before the trim).</summary>
		static List<string> CommaList(string value)
		{
			return value.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList();
		}
	}
}
