/// <summary>
/// Reply to a sign-up: on success data carries the new game code, else message tells why (e.g.
/// "invalid email format", "email used").
/// </summary>
public class JsonResponseSignUpGet{
	public JsonResponseSignUpGet(){}
	public string status { get; set; }
	public string message { get; set; }
	public string data { get; set; }
}
