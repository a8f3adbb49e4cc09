using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// What the tests of group N3 share: these games play their dummy questions in the tutorial only and ask the server
	/// for the round's questions, so the test serves a reply of five of the game's own dummy questions (repeated where it has fewer) in the shape its
	/// DeserializeObjectFromJson reads.
	/// </summary>
	public static class GamesN3
	{
		/// <summary>Serves the game's question request with its own dummy questions and opens it past the tutorial.</summary>
		public static LocalServer Serve<T>(out T game) where T : GameManager_ZapZapMath
		{
			return Serve(() => Reply(Object.FindObjectOfType<T>()), out game);
		}

		/// <summary>Serves the game's question request with these questions (JSON array) and opens it past the tutorial.</summary>
		public static LocalServer Serve<T>(string questions, out T game) where T : GameManager_ZapZapMath
		{
			return Serve(() => Reply(questions), out game);
		}

		/// <summary>Serves the game's question request with the reply made when it is asked, a success for anything else, and opens the game past the tutorial.</summary>
		static LocalServer Serve<T>(System.Func<string> reply, out T game) where T : GameManager_ZapZapMath
		{
			LocalServer server = new LocalServer(r => r.Path.Contains("/game/play/") ? reply() : "{\"status\":\"success\"}");
			GameSetting.ChangeDomainName(server.Url);
			game = GamesN1.Start<T>(true);
			return server;
		}

		/// <summary>The answer field of the question on show.</summary>
		public static string Answer(GameManager_ZapZapMath game, string field = "answer")
		{
			return (string)Newtonsoft.Json.Linq.JObject.FromObject(Scene.Get<object>(game, "currentQuestionClass"))[field];
		}

		/// <summary>
		/// Drags a toy-factory option (planets 231 and 237, all modes) from the tray, pressed on its sprite where it is drawn,
		/// and lets it go 20 px off the slot's middle (or, given another slot, halfway between the two); the table's cells meet
		/// the option's sprite as the drag reaches them.
		/// </summary>
		public static void DropOption(GameManager_ZapZapMath game, GameObject option, GameObject slot, GameObject other = null)
		{
			Vector3 OnScreen(Vector3 place) => UICamera.mainCamera.WorldToScreenPoint(place);
			Vector2 off = other == null ? GameScene.OffCentre
				: (Vector2)(OnScreen(Vector3.Lerp(slot.transform.position, other.transform.position, 0.5f)) - OnScreen(slot.transform.position));
			GameScene.DragThrough(option.GetComponentInChildren<UIDragObject>().gameObject, slot, 1f, off, Scene.Get<GameObject[]>(game, "leftSlotObjectArray")
				.Concat(Scene.Get<GameObject[]>(game, "rightSlotObjectArray")).ToArray());
		}

		static string Reply(GameManager_ZapZapMath game)
		{
			IList dummies = Scene.Get<IList>(game, "dummyQuestionList");
			List<object> questions = new List<object>();
			for (int i = 0; i < 5; i++)
				questions.Add(dummies[i % dummies.Count]);
			return Reply(JsonConvert.SerializeObject(questions));
		}

		static string Reply(string questions)
		{
			return "{\"status\":\"success\",\"data\":{\"planet\":{\"id\":\"1\",\"name\":\"Planet\"},\"status\":{\"difficulty\":\"1\",\"star\":\"0\",\"top_score\":\"0\"},"
				+ "\"planet_top_score\":[],\"questions\":" + questions + "}}";
		}
	}
}
