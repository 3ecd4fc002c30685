using UnityEngine; 

/// <summary>
/// Script para gerenciar item de área de buff por tempo limitado
/// </summary>
public class NetItemHeroBuffPassive : MonoBehaviour{
	
}
