/*
 * Data holders for a verify-game-code response. The top level has status and data. The data object
 * has two game-code objects and a nested status object holding profile_transfer and action
 * strings.
 */
using UnityEngine;

public class JsonResponseVerifyGameCode {

	public JsonResponseVerifyGameCode(){}
	public string status { get; set; }
	public ResponseDataVerifyGameCode data { get; set; }
}


public class ResponseDataVerifyGameCode{
	public ResponseDataVerifyGameCode(){}
    public ResponseDevice_game_code device_game_code { get; set; }
    public ResponseEnter_game_code enter_game_code { get; set; }
    public ResponseStatusVerifyGameCode status { get; set; }
}
public class ResponseStatusVerifyGameCode{
	public ResponseStatusVerifyGameCode(){}
    public string profile_transfer { get; set; }
    public string action { get; set; }
}
