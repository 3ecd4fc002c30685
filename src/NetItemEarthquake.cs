using UnityEngine; 

/// <summary>
/// Script para gerenciar item que causa dano em área e imobilização por determinado tempo
/// </summary>
public class NetItemEarthquake : MonoBehaviour{
}
