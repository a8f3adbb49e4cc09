// Stand-in for Photon's ExitGames.Client.Photon.Hashtable (Photon client library not rebuilt): the dictionary of custom properties, as in the library.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
	}
}
