// Stand-in for PUN 2's Photon.Pun namespace (not rebuilt): UserInformationWindow imports it but calls nothing from it (the multiplayer code uses PUN Classic's Photon namespace), so only the namespace has to exist.
namespace Photon.Pun
{
	internal static class NamespaceMarker
	{
	}
}
