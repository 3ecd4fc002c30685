// Stand-in for Unity's UnityEngine.UI namespace (not the real engine): the code imports it but uses none of its types
namespace UnityEngine.UI
{
	internal class NamespaceAnchor
	{
	}
}
