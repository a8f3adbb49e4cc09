/*
 * Data holders for a generate-game-code response, holding status and a data object with
 * student_id.
 */
using UnityEngine;

public class JsonResponseGenerateXGameCode{
	public JsonResponseGenerateXGameCode(){}
	public string status { get; set; }
	public JsonResponseXGameCodeData data { get; set; }
}
public class JsonResponseXGameCodeData{
	public JsonResponseXGameCodeData(){}
	public string student_id{ get; set; }
}
