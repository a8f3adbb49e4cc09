// Stand-in for the Facebook SDK's Facebook.Unity.FB (sign-in service not rebuilt): Init completes at once and calls its callback; no user is ever logged in, so login answers cancelled and graph calls answer with an error; app events and purchases are kept in a list.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public sealed class FB
	{
		private static bool isInitialized;

		// Stand-in only: the app events and purchases logged so far, e.g. "Sign up" or "purchase 9.99 USD".
		public static readonly List<string> LoggedEvents = new List<string>();

		public static bool IsInitialized
		{
			get { return isInitialized; }
		}

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			isInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (callback != null)
			{
				callback(new LoginResult());
			}
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			if (callback != null)
			{
				callback(new GraphResult());
			}
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			LoggedEvents.Add(logEvent);
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			LoggedEvents.Add("purchase " + logPurchase.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currency);
		}
	}
}
