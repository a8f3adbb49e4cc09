/// <summary>
/// Imported with "using static" by UserInformationWindow, which calls none of its members; the
/// type is declared so that import resolves.
/// </summary>
public static class ZapLoginSignUpAPI_WebRequest
{
}
