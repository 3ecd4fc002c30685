// Stand-in for the Play Games Services plug-in (not the real plug-in): records the calls and answers signed out.
using System;
using System.Collections.Generic;

public static class PlayGameServices
{
	public static List<string> calls = new List<string>();

	public static event Action<string> authenticationFailedEvent;

	public static void authenticate()
	{
		calls.Add("authenticate");
		UnityEngine.Debug.Log("[PlayGameServices] authenticate: signed out");
		if (authenticationFailedEvent != null)
		{
			authenticationFailedEvent("signed out");
		}
	}

	public static void attemptSilentAuthentication()
	{
		calls.Add("attemptSilentAuthentication");
		UnityEngine.Debug.Log("[PlayGameServices] attemptSilentAuthentication: signed out");
		if (authenticationFailedEvent != null)
		{
			authenticationFailedEvent("signed out");
		}
	}

	public static void signOut()
	{
		calls.Add("signOut");
		UnityEngine.Debug.Log("[PlayGameServices] signOut");
	}
}
