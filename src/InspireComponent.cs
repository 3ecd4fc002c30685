using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the fire renderers of the Ghost Emperor's Inspire effect, lit one by one by the skill.
/// </summary>
public class InspireComponent : MonoBehaviour
{
    public List<Renderer> fireList = new List<Renderer>();
}
