// Stand-in for the GameAnalytics SDK (not the real SDK): records the calls, sends nothing.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static List<string> calls = new List<string>();

		public static void Initialize()
		{
			calls.Add("Initialize");
		}
	}
}
