/// <summary>
/// Settings of one P999 problem. The game keeps a field of this type for the current question but
/// reads the question from its JSON data instead, so nothing is held here.
/// </summary>
public class problemSettingClass
{
}
