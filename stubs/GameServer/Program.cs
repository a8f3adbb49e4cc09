// Stand-in for the game's web API server (not rebuilt): runs the stand-in alone on http://localhost:5080/.
using System;
using System.Threading;

namespace Galrevia.GameServer
{
	static class Program
	{
		public static void Main(string[] args)
		{
			using (Server server = Server.Start(Server.DefaultPort))
			{
				Console.WriteLine("Game server stand-in on " + server.Url + " (Ctrl+C stops it)");
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
