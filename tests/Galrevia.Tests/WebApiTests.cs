/*
 * Drives WWWProcessorManager.CallAPI against a Server to check how each kind of reply or failure
 * maps to a WWWProcessor.ResponseStatusType. The server is then stopped so that a game result
 * cannot be sent and is stacked in PlayerPrefs instead. A LocalServer returning an HTML page
 * covers a reply that is no server status. Finally a new Server on the same port receives the
 * stacked result from PostStackedPendingResult. The port is chosen once, so the domain set at the
 * start stays valid for both servers.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Galrevia.GameServer;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;
using Status = WWWProcessor.ResponseStatusType;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class WebApiTests
	{
		/// <summary>
		/// Posts the form with the headers for the current game code, then waits up to 5 s of
		/// engine time for the callback. If the callback never comes, status.Value throws
		/// InvalidOperationException. timeOut is passed to CallAPI and is 30 by default.
		/// </summary>
		static Status Call(string path, Dictionary<string, string> form, float timeOut = 30f)
		{
			Status? status = null;
			Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
			WWWProcessorManager.CallAPI(GameSetting.DOMAIN_NAME + path, form, headers, (type, json) => status = type, null, timeOut);
			EngineLoop.RunUntil(() => status != null, 5f);
			return status.Value;
		}

		/// <summary>
		/// Pairs the arguments as field and value. An odd last argument is dropped, so
		/// Form("category", "Hub", "action") gives only category=Hub.
		/// </summary>
		static Dictionary<string, string> Form(params string[] fieldValuePairs)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			for (int i = 0; i + 1 < fieldValuePairs.Length; i += 2)
				form[fieldValuePairs[i]] = fieldValuePairs[i + 1];
			return form;
		}

		/// <summary>
		/// Asks the OS for a free loopback port and releases it, so Server.Start can bind it.
		/// </summary>
		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		[Fact]
		public void EachReplyOfTheServerStandInAndAStoppedOneMapsToItsStatusAndAResultWithNoReplyIsSentAgainLater()
		{
			Scene.Fresh();
			int port = FreePort();
			GameSetting.ChangeDomainName("http://localhost:" + port + "/developers/api/");
			string result = "{\"score\":\"3000\",\"status\":\"true\",\"difficulty\":\"2\"}";
			using (Server server = Server.Start(port))
			{
				SignedIn.Student(server, "Wes", "2");
				// Each call pairs one server reply or condition with the status it must map to.
				Assert.Equal(Status.SUCCESS, Call("game/event_tracking", Form("category", "Hub", "action", "open", "label", "")));
				Assert.Equal(Status.FAILED_WITH_ERROR, Call("auth/sign-in", Form("email", "", "password", "")));
				Assert.Equal(Status.FAILED_WITH_UNAUTHORISED, Call("game/premium-assets", Form("bundle_type", "animated_lesson")));
				Assert.Equal(Status.FAILED_WITH_EXCEPTION, Call("game/play/7/result", Form("game_result", "{not json")));
				// A timeout of 0 makes the sign-in call time out before its reply.
				Assert.Equal(Status.FAILED_WITH_TIME_OUT, Call("auth/sign-in", Form("email", "", "password", ""), 0f));
				// Reachability is turned off for one call only and restored before the server is
				// stopped.
				Application.internetReachability = NetworkReachability.NotReachable;
				Assert.Equal(Status.FAILED_WITH_OFFLINE, Call("auth/sign-in", Form("email", "", "password", "")));
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				// Each failure is reported to the server's error tracking.
				Assert.Equal(5, server.Store.Errors.Count);
			}

			// The server stopped: no reply, so the call is offline and a game's result is stacked for later.
			Assert.Equal(Status.FAILED_WITH_OFFLINE, Call("game/event_tracking", Form("category", "Hub", "action", "open", "label", "")));
			// wwwPOSTGameResult is a coroutine, so it runs only once Coroutiner starts it and the
			// engine runs frames.
			Coroutiner.StartCoroutine(new ServerRequest().wwwPOSTGameResult("7", result));
			EngineLoop.Run(1f);
			// The stacked entry is kept under a key that begins with the student's game code, and
			// it holds the endpoint it was meant for.
			Assert.Contains("game/play/7/result", PlayerPrefs.GetString("wes123_StackedPendingResults"));

			// A reply that is no server status is a technical issue.
			using (LocalServer page = new LocalServer(request => "<html>Service Unavailable</html>"))
			{
				GameSetting.ChangeDomainName(page.Url);
				// The HTML body, not the single form field, is what must map to
				// FAILED_WITH_TECHNICAL_ISSUE.
				Assert.Equal(Status.FAILED_WITH_TECHNICAL_ISSUE, Call("game/event_tracking", Form("category", "Hub")));
			}

			using (Server server = Server.Start(port))
			{
				// Wes signs in again on the new server, so the same pending-results key is read.
				Student student = SignedIn.Student(server, "Wes", "2");
				Coroutiner.StartCoroutine(new ServerRequest().PostStackedPendingResult());
				EngineLoop.Run(1f);
				// The result must arrive once with its JSON unchanged, the server's top score for
				// planet 7 must become 3000, and the stack must be left as an empty JSON array.
				Assert.Equal(result, Assert.Single(server.Store.Results).Fields["game_result"]);
				Assert.Equal(3000, student.Planets["7"].TopScore);
				Assert.Equal("[]", PlayerPrefs.GetString("wes123_StackedPendingResults"));
			}
		}
	}
}
