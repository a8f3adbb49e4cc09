using Galrevia.GameServer;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// The game's server stand-in (stubs/GameServer) for a test: started in this process on a free loopback port, with
	/// the game pointed at it by its own setting, GameSetting.ChangeDomainName. Its Store holds what it recorded.
	/// </summary>
	public static class ServerStandIn
	{
		public static Server Start()
		{
			Server server = Server.Start();
			GameSetting.ChangeDomainName(server.Url);
			return server;
		}
	}
}
