using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// A server reply may carry commands for the app beside its data, in a "server_command" list, e.g.
/// {"status":"success","data":{...},"server_command":[{"command":"show_message","title":"Notice",
/// "message":"..."}]}. The screens that read such replies hand them here first and go on with the
/// reply once the commands have run.
/// </summary>
public class ServerCommandHandler
{
	private const string SERVER_COMMAND_KEY = "server_command";
	private const string COMMAND_SHOW_MESSAGE = "show_message";

	private static ServerCommandHandler instance;

	public static ServerCommandHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ServerCommandHandler();
			}
			return instance;
		}
	}

	/// <summary>
	/// Runs the reply's commands one after another and then calls onComplete. Returns true when the
	/// reply has commands (their UI is then on screen). A reply without commands, or one that is
	/// not JSON, returns false after calling onComplete at once.
	/// </summary>
	public bool HandleServerCommand(string json, Action onComplete)
	{
		List<JObject> commands = ReadCommands(json);
		if (commands.Count == 0)
		{
			if (onComplete != null)
			{
				onComplete();
			}
			return false;
		}

		RunCommand(commands, 0, onComplete);
		return true;
	}

	private static List<JObject> ReadCommands(string json)
	{
		List<JObject> commands = new List<JObject>();
		if (string.IsNullOrEmpty(json))
		{
			return commands;
		}

		JObject reply;
		try
		{
			reply = JObject.Parse(json);
		}
		catch (JsonException)
		{
			return commands;
		}

		JToken commandToken = reply[SERVER_COMMAND_KEY];
		if (commandToken is JObject)
		{
			commands.Add((JObject)commandToken);
		}
		else if (commandToken is JArray)
		{
			foreach (JToken item in (JArray)commandToken)
			{
				if (item is JObject)
				{
					commands.Add((JObject)item);
				}
			}
		}
		return commands;
	}

	/// <summary>
	/// A message command shows its title and message and goes on when the box is closed. An unknown
	/// command is logged and skipped.
	/// </summary>
	private void RunCommand(List<JObject> commands, int index, Action onComplete)
	{
		if (index >= commands.Count)
		{
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}

		JObject command = commands[index];
		string commandName = (string)command["command"];

		if (commandName == COMMAND_SHOW_MESSAGE)
		{
			string title = (string)command["title"] ?? string.Empty;
			string message = (string)command["message"] ?? string.Empty;
			ZapRalbeMexUtility.ShowGameMessageBox(title, message, false, delegate (GameMessageBox messageBox)
			{
				RunCommand(commands, index + 1, onComplete);
			});
		}
		else
		{
			Debug.LogWarning("Unknown server command: " + commandName);
			RunCommand(commands, index + 1, onComplete);
		}
	}
}
