// Stand-in for Unity's UnityEngine.Rendering namespace (not the real engine): the code imports it but uses none of its types
namespace UnityEngine.Rendering
{
	internal class NamespaceAnchor
	{
	}
}
