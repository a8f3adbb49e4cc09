/*
 * An HttpListener on a free loopback port is served by one background thread. That thread records
 * each request's method, path, body and headers, and answers with the string the test's callback
 * returns, sent as JSON. Requests returns a copy made under the same lock the thread adds under,
 * so a test can read it while requests still arrive. Dispose closes the listener, which ends the
 * thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// The game's web API on this machine's loopback address: answers each request with what the test gives
	/// and records the requests. The game is pointed at it with its own setting, GameSetting.ChangeDomainName.
	/// </summary>
	public sealed class LocalServer : IDisposable
	{
		public sealed class Request
		{
			public string Method;
			public string Path;
			public string Body;
			public Dictionary<string, string> Headers = new Dictionary<string, string>();
		}

		readonly HttpListener listener = new HttpListener();
		readonly Func<Request, string> answer;
		readonly List<Request> requests = new List<Request>();

		public string Url { get; }

		public LocalServer(Func<Request, string> answer)
		{
			this.answer = answer;
			// Binding to port 0 lets the OS choose a free port. The probe is stopped at once so
			// HttpListener can take that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			// Url ends in the API path that the game appends endpoints to, while the listener
			// prefix covers every path on the port.
			Url = "http://127.0.0.1:" + port + "/developers/api/";
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public List<Request> Requests
		{
			get { lock (requests) return new List<Request>(requests); }
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				// GetContext blocks until a request arrives. Once Dispose closes the listener it
				// throws, and the thread returns.
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				Request request = new Request { Method = context.Request.HttpMethod, Path = context.Request.Url.AbsolutePath };
				using (StreamReader reader = new StreamReader(context.Request.InputStream))
					request.Body = reader.ReadToEnd();
				foreach (string key in context.Request.Headers.AllKeys)
					request.Headers[key] = context.Request.Headers[key];
				lock (requests) requests.Add(request);
				// A null answer is sent as an empty body.
				byte[] body = System.Text.Encoding.UTF8.GetBytes(answer(request) ?? "");
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(body, 0, body.Length);
				// Requests are handled one at a time, so a slow answer delays the next request.
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
