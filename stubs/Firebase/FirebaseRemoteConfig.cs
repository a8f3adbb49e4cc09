// Stand-in for Firebase's Firebase.RemoteConfig (FirebaseRemoteConfig, ConfigValue, ConfigInfo, LastFetchStatus; service not rebuilt): the server holds no values, so a fetch completes at once with nothing new and every value is the default that the code set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	public enum LastFetchStatus
	{
		Success,
		Failure,
		Pending
	}

	public class ConfigInfo
	{
		internal ConfigInfo(LastFetchStatus lastFetchStatus)
		{
			LastFetchStatus = lastFetchStatus;
		}

		public LastFetchStatus LastFetchStatus { get; private set; }
	}

	public struct ConfigValue
	{
		private readonly string stringValue;

		internal ConfigValue(string value)
		{
			stringValue = value;
		}

		public string StringValue
		{
			get { return stringValue ?? string.Empty; }
		}
	}

	public static class FirebaseRemoteConfig
	{
		private static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
		private static LastFetchStatus lastFetchStatus = LastFetchStatus.Pending;

		public static ConfigInfo Info
		{
			get { return new ConfigInfo(lastFetchStatus); }
		}

		public static void SetDefaults(IDictionary<string, object> defaults)
		{
			FirebaseRemoteConfig.defaults.Clear();
			foreach (KeyValuePair<string, object> pair in defaults)
			{
				FirebaseRemoteConfig.defaults[pair.Key] = ToConfigString(pair.Value);
			}
		}

		public static ConfigValue GetValue(string key)
		{
			string value;
			defaults.TryGetValue(key, out value);
			return new ConfigValue(value);
		}

		/// <summary>
		/// Unlike Firebase, this contacts no server: the last fetch is marked a success at once and
		/// ActivateFetched always returns false, so GetValue keeps returning the defaults.
		/// </summary>
		public static Task FetchAsync()
		{
			lastFetchStatus = LastFetchStatus.Success;
			return Task.CompletedTask;
		}

		public static bool ActivateFetched()
		{
			return false;
		}

		private static string ToConfigString(object value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			if (value is bool)
			{
				return (bool)value ? "true" : "false";
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
