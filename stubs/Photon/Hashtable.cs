// Stand-in for the Photon client library's ExitGames.Client.Photon.Hashtable (Photon is not available here): the property table PUN sends.
namespace ExitGames.Client.Photon
{
	public class Hashtable : System.Collections.Generic.Dictionary<object, object>
	{
	}
}
