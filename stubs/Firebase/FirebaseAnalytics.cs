// Stand-in for Firebase's Firebase.Analytics (FirebaseAnalytics, Parameter; service not rebuilt): events are sent nowhere and kept in a list.
using System.Collections.Generic;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public Parameter(string parameterName, string parameterValue)
		{
			Name = parameterName;
			Value = parameterValue;
		}

		internal string Name { get; private set; }

		internal string Value { get; private set; }
	}

	public static class FirebaseAnalytics
	{
		public const string EventAppOpen = "app_open";

		// Stand-in only: the events logged so far, as "name" or "name param=value ...".
		public static readonly List<string> LoggedEvents = new List<string>();

		public static void LogEvent(string name)
		{
			LoggedEvents.Add(name);
		}

		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			LoggedEvents.Add(name + " " + parameterName + "=" + parameterValue);
		}

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			string entry = name;
			for (int i = 0; i < parameters.Length; i++)
			{
				entry += " " + parameters[i].Name + "=" + parameters[i].Value;
			}
			LoggedEvents.Add(entry);
		}
	}
}
