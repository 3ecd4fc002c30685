using UnityEngine; 

/// <summary>
/// Script para gerenciar item de teleport
/// </summary>
public class NetItemTeleport : MonoBehaviour{
	
}
