/// <summary>
/// The app's identity as the iOS build reports it to the game's server.
/// </summary>
public static class IOSUtilZap
{
	public const string BUNDLE_IDENTIFIER = GameSetting.BUNDLE_ID;
}
