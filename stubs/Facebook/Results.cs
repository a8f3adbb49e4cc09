// Stand-in for the Facebook SDK's result types (Facebook.Unity IResult, ILoginResult, IGraphResult; sign-in not rebuilt): the answers a user who is not logged in gets: a cancelled login and a graph call that fails with an error.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }

		IDictionary<string, object> ResultDictionary { get; }

		string RawResult { get; }

		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	internal class LoginResult : ILoginResult
	{
		public string Error
		{
			get { return null; }
		}

		public IDictionary<string, object> ResultDictionary
		{
			get { return new Dictionary<string, object> { { "cancelled", true } }; }
		}

		public string RawResult
		{
			get { return "{\"cancelled\":true}"; }
		}

		public bool Cancelled
		{
			get { return true; }
		}
	}

	internal class GraphResult : IGraphResult
	{
		private const string ErrorMessage = "An active access token must be used to query information about the current user.";

		public string Error
		{
			get { return ErrorMessage; }
		}

		public IDictionary<string, object> ResultDictionary
		{
			get
			{
				Dictionary<string, object> error = new Dictionary<string, object>();
				error.Add("message", ErrorMessage);
				error.Add("type", "OAuthException");
				error.Add("code", 2500L);
				Dictionary<string, object> result = new Dictionary<string, object>();
				result.Add("error", error);
				return result;
			}
		}

		public string RawResult
		{
			get { return "{\"error\":{\"message\":\"" + ErrorMessage + "\",\"type\":\"OAuthException\",\"code\":2500}}"; }
		}

		public bool Cancelled
		{
			get { return false; }
		}
	}
}
