// Stand-in for the ZPlayerPrefs encrypted-prefs asset (not the real asset): records Initialize; nothing is encrypted or decoded.
public static class ZPlayerPrefs
{
	public static bool initialized;

	public static void Initialize(string password, string salt)
	{
		initialized = true;
	}
}
