using UnityEngine; 

/// <summary>
/// Script para gerenciar item de granada de concussão
/// </summary>
public class NetItemConcussionBomb : MonoBehaviour{
}
