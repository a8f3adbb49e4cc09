/// <summary>
/// The enter_game_code block of the game-code check reply; no script reads its fields.
/// </summary>
public class ResponseEnter_game_code
{
}
