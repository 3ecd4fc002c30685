// Stand-in for the MiniJSON and Facebook.MiniJSON namespaces (not the real library): the code only imports them.
namespace MiniJSON
{
	internal class NamespaceAnchor
	{
	}
}

namespace Facebook.MiniJSON
{
	internal class NamespaceAnchor
	{
	}
}
