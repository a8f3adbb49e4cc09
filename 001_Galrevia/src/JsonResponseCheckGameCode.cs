/*
 * Data-holder classes whose snake_case properties mirror a check-game-code JSON response: status,
 * cmd, a cmd_param object holding game_code, and a data object holding account_type.
 */
using UnityEngine;

public class JsonResponseCheckGameCode{
	public JsonResponseCheckGameCode(){}
	public string status { get; set; }
	public string cmd{ get; set; }
	public JsonResponseCheckGameCodeParam cmd_param{ get; set;}
	public JsonResponseCheckGameCodeAccountTypeData data { get; set; }
}
public class JsonResponseCheckGameCodeParam{
	public JsonResponseCheckGameCodeParam(){}
	public string game_code{ get; set;}
}
public class JsonResponseCheckGameCodeAccountTypeData{
	public JsonResponseCheckGameCodeAccountTypeData(){}
	public string account_type { get; set; }
}
