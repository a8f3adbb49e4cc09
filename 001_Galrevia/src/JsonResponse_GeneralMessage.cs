/// <summary>
/// Holds the status and message strings of a JSON reply body.
/// </summary>
class JsonResponse_GeneralMessage
{
	public string status { get; set; }
	public string message { get; set; }
}
