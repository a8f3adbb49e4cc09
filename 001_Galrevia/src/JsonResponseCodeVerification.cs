/*
 * Data-holder classes for a code-verification JSON response: status plus data, which holds a
 * profile_transfer string and an anonymous profile with avatar id and two nicknames.
 */
using UnityEngine;

public class JsonResponseCodeVerification {

	public JsonResponseCodeVerification(){}
	public string status { get; set; }
	public ResponseDataCV data { get; set; }
}


public class ResponseDataCV{
	public ResponseDataCV(){}
    public string profile_transfer{ get; set; }
    public ResponseProfile profile_anonymous { get; set; }
}
public class ResponseProfile{
	public ResponseProfile(){}
	public string avatar_id { get; set; }
	public string nickname1 { get; set; }
	public string nickname2 { get; set; }
}
