using System;
using System.Net.Http;
using System.Text;
using Galrevia.GameServer;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// The game pointed at a local server that answers a screen's question request (a GET of that path) with the questions the test gives
	/// (the server stand-in has no question bank) and passes every other call on to the server stand-in, which records it.
	/// </summary>
	public static class QuestionsBeforeStandIn
	{
		static readonly HttpClient client = new HttpClient();

		public static LocalServer Start(Server standIn, string questionPath, Func<string> questions)
		{
			string standInRoot = new Uri(standIn.Url).GetLeftPart(UriPartial.Authority);
			LocalServer server = new LocalServer(r => r.Method == "GET" && r.Path.Contains(questionPath) ? questions() : PassOn(standInRoot, r));
			GameSetting.ChangeDomainName(server.Url);
			return server;
		}

		static string PassOn(string standInRoot, LocalServer.Request request)
		{
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(request.Method), standInRoot + request.Path);
			if (request.Method != "GET")
				message.Content = new StringContent(request.Body, Encoding.UTF8, "application/x-www-form-urlencoded");
			foreach (var header in request.Headers)
				if (header.Key.StartsWith("X-"))
					message.Headers.TryAddWithoutValidation(header.Key, header.Value);
			return client.Send(message).Content.ReadAsStringAsync().Result;
		}
	}
}
