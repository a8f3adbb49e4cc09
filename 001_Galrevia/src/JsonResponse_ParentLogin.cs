/// <summary>
/// Maps the sign-in reply: status, message and data holding the user record and the old-data flag.
/// </summary>
class JsonResponse_ParentLogin
{
	public string status { get; set; }
	public string message { get; set; }
	public JsonResponse_ParentLoginData data { get; set; }
}

class JsonResponse_ParentLoginData
{
	public JsonResponse_ParentLoginDataUser user { get; set; }
	/// <summary>
	/// The login callback compares this with "yes" to choose migration.
	/// </summary>
	public string old_db { get; set; }
}

class JsonResponse_ParentLoginDataUser
{
	public string id { get; set; }
	public string role { get; set; }
	public string name { get; set; }
	public string register_from { get; set; }
}
