/// <summary>
/// Maps the sign-up reply: status, message and a nested user record whose fields, including the
/// timestamps and the marketing flag, are all kept as strings.
/// </summary>
class JsonResponse_ParentSignUp
{
	public string status { get; set; }
	public string message { get; set; }
	public JsonResponse_ParentSignUpData data { get; set; }
}

class JsonResponse_ParentSignUpData
{
	public JsonResponse_ParentSignUpDataUser user { get; set; }
}

class JsonResponse_ParentSignUpDataUser
{
	public string name { get; set; }
	public string email { get; set; }
	public string role { get; set; }
	public string country { get; set; }
	public string is_marketing { get; set; }
	public string register_from { get; set; }
	public string updated_at { get; set; }
	public string created_at { get; set; }
	public string id { get; set; }
}
