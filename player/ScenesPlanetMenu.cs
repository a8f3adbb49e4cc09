using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the planet menu holds beyond PlanetWindow's parts and the listings' Number Bridge and Mega Builder: the window's
	/// parts shown later (the table of contents' buttons) and the game planets the server's map lists.
	/// </summary>
	public static partial class SceneBuilder
	{
		/// <summary>The game classes of the game's code (no base class), by the planet id each is played on.</summary>
		static ILookup<string, Type> gamesByPlanet;

		/// <summary>
		/// The planet window's parts besides PlanetWindow's, each drawn at a button's size where the window shows it: on the table
		/// of contents (its buttons' holder, which its code shows with it), its close button at its upper right below the top
		/// bar, tapped to HideTableOfContents, and its page arrows at its lower corners, tapped to TableOfContentsSwitchPageLeft and
		/// TableOfContentsSwitchPageRight; its pages, drawn over its middle in front of the planets (behind the scroll view the
		/// code moves), held (TableOfContentsDragOn) and let go (TableOfContentsDragOff).
		/// </summary>
		static void PlanetWindowParts(UserInformationWindow window)
		{
			GameObject contents = window.panelTableOfContentsButton;
			contents.transform.SetParent(window.panelTableOfContents.transform, false);
			TappedButton(contents, nameof(UserInformationWindow.HideTableOfContents), new Vector3(800f, 300f, 0f), window, nameof(UserInformationWindow.HideTableOfContents));
			string[] pages = { nameof(UserInformationWindow.TableOfContentsSwitchPageLeft), nameof(UserInformationWindow.TableOfContentsSwitchPageRight) };
			for (int i = 0; i < pages.Length; i++)
				TappedButton(contents, pages[i], new Vector3(1600f * i - 800f, -420f, 0f), window, pages[i]);
			GameObject scroll = Child("Pages", window.panelTableOfContents.transform).gameObject;
			DrawnTappable(scroll, 1200, 600);
			scroll.transform.localPosition = new Vector3(0f, 0f, -1f);
			UIEventTrigger held = scroll.AddComponent<UIEventTrigger>();
			held.onPress.Add(new EventDelegate(window, nameof(UserInformationWindow.TableOfContentsDragOn)));
			held.onRelease.Add(new EventDelegate(window, nameof(UserInformationWindow.TableOfContentsDragOff)));
		}

		/// <summary>
		/// The planets a grade's listing holds besides Number Bridge and Mega Builder: every game planet the server's map lists
		/// (the game bundles questions for it, ids from 100), at the grade the code's own planet table (WebGLPlanetAssetBundle) gives
		/// it, or, for one the table lacks, its bundled questions' grade (its system's hundreds). Each is named, as its scene and
		/// its art, for the game the player opens for it: the planet's normal-mode game (the first by name), or its adaptive-learning
		/// one where it has no other.
		/// </summary>
		static List<PlanetData> GamePlanetsOfGrade(int grade)
		{
			string bundled = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "AdaptiveLearningQuestions");
			Dictionary<int, WebGLPlanetInfo> table = (Dictionary<int, WebGLPlanetInfo>)typeof(WebGLPlanetAssetBundle)
				.GetProperty("planetsDict", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			gamesByPlanet = gamesByPlanet ?? typeof(GameSetup).Assembly.GetTypes()
				.Where(type => typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && IsGame(type)).ToLookup(PlanetID);
			List<PlanetData> planets = new List<PlanetData>();
			foreach (string folder in Directory.Exists(bundled) ? Directory.GetDirectories(bundled).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0])
			{
				int id = int.TryParse(System.IO.Path.GetFileName(folder), out int number) ? number : 0;
				if (id < 100 || id == 110 || id == 107)
					continue;
				int planetGrade = table.TryGetValue(id, out WebGLPlanetInfo info) ? (info.grade == "K" ? 0 : int.Parse(info.grade))
					: (int)JObject.Parse(File.ReadAllText(Directory.GetFiles(folder, "*.json").Min()))["data"]["planet"]["system_id"] / 100;
				Type game = gamesByPlanet[id.ToString()].OrderBy(type => AdaptiveLearning(type)).ThenBy(type => type.Name, StringComparer.Ordinal).FirstOrDefault();
				if (planetGrade == grade && game != null)
					planets.Add(new PlanetData { planetID = id, planetSceneName = game.Name, planetSpriteFileName = game.Name });
			}
			return planets;
		}
	}
}
