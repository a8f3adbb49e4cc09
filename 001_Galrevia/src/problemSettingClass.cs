/// <summary>
/// The current question of P999_ScriptManager; the script declares it but reads no field of it.
/// </summary>
public class problemSettingClass
{
}
