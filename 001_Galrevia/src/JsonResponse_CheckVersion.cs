/*
 * Data holders for a version-check response: status plus data carrying one version string each for
 * ios, android, windows and mac.
 */
using UnityEngine;

public class JsonResponse_CheckVersion{
	public JsonResponse_CheckVersion(){}
	public string status { get; set; }
	public JsonResponse_CheckVersionData data{ get; set; }
}
public class JsonResponse_CheckVersionData{
	public JsonResponse_CheckVersionData(){}
	public string ios{ get; set; }
	public string android{ get; set; }
	public string windows{ get; set; }
	public string mac{ get; set; }
}
