/// <summary>
/// The device_game_code block of the game-code check reply; no script reads its fields.
/// </summary>
public class ResponseDevice_game_code
{
}
