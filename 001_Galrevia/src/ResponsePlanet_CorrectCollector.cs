/// <summary>
/// The planet block of the Correct Collector question reply.
/// </summary>
public class ResponsePlanet_CorrectCollector
{
    public string id { set; get; }
}
