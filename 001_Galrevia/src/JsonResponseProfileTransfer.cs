/*
 * Data holder for a profile-transfer response, holding status and message strings.
 */
using UnityEngine;

public class JsonResponseProfileTransfer{

	public JsonResponseProfileTransfer(){}
	public string status { get; set; }
	public string message { get; set; }

}
