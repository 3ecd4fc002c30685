/*
 * Init only logs a marker line as an error when DebugU.enabled is set, and does nothing else.
 */
using UnityEngine;
using Melmera;


public class PushController : StaticInstance<PushController> {
	
	private static bool m_initialized = false ;
	
	public static void Init()
	{
		if( DebugU.enabled )
		{
			Debug.LogError( "----- OneSignalInit -----" ) ;
		}
		
	}
	
}
