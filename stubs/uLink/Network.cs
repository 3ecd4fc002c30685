// Stand-in for uLink's Network class (not the real uLink): no connection; neither server nor client unless the host sets it.
namespace uLink
{
	public static class Network
	{
		public static bool isServer { get; set; }
		public static bool isClient { get; set; }
	}
}
