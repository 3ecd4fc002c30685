using UnityEngine; 

/// <summary>
/// Script para gerenciar item de regeneração de vida contínua durante determinado tempo
/// </summary>
public class NetItemHealthAndBuff : MonoBehaviour{
	
}
