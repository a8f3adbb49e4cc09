/// <summary>
/// Inherits all behavior from CorrectAnswer_Teleporter unchanged and declares no members of its
/// own.
/// </summary>
public class CorrectAnswer_TeleporterZ : CorrectAnswer_Teleporter
{

}
