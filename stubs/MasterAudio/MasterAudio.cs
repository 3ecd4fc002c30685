// Stand-in for MasterAudio's DarkTonic.MasterAudio namespace (not the real asset): the code only imports it.
namespace DarkTonic.MasterAudio
{
	internal class NamespaceAnchor
	{
	}
}
