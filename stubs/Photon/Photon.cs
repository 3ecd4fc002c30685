// Stand-in for Photon's ExitGames.Client.Photon namespace (not the real library): the code only imports it.
namespace ExitGames.Client.Photon
{
	internal class NamespaceAnchor
	{
	}
}
