// Stand-in for the Firebase SDK (not the real SDK): no remote config values; messaging calls are recorded, nothing is sent.
using System.Collections.Generic;

namespace Firebase.RemoteConfig
{
	public class ConfigValue
	{
		public string StringValue
		{
			get { return string.Empty; }
		}
	}

	public static class FirebaseRemoteConfig
	{
		public static ConfigValue GetValue(string key)
		{
			return new ConfigValue();
		}
	}
}

namespace Firebase.Messaging
{
	public static class FirebaseMessaging
	{
		public static List<string> calls = new List<string>();

		public static void Unsubscribe(string topic)
		{
			calls.Add("Unsubscribe " + topic);
		}
	}
}
