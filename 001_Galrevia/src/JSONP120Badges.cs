/// <summary>
/// Holds the speed and accuracy badge flags as strings.
/// </summary>
public class JSONP120Badges
{
	public JSONP120Badges()
	{
	}

	public string speed { get; set; }

	public string accuracy { get; set; }
}
