/*
 * Shows or hides the parent's minimap marker, "x_minimap" for Hero parents and "plane_minimap" for
 * any other tag. Start hides it. On every second FixedUpdate, the Hero or Minion marker follows
 * visibleOnMap, which is then cleared. OnTriggerStay clears the flag while the parent is on the
 * Morto layer.
 */
using UnityEngine;

public class MinimapController : MonoBehaviour 
{

	private int unitLayer;
	private int structureLayer;

	private bool visibleOnMap = false;

	private bool doIt = false;

	private int otherLayer;

	private GameObject otherGameObject;

	private void Start()
	{
		if (transform.parent.tag == "Hero")
		{
			transform.parent.Find("x_minimap").GetComponent<Renderer>().enabled = false;
		}
		else
		{
			transform.parent.Find("plane_minimap").GetComponent<Renderer>().enabled = false;
		}
		
	}

	private void FixedUpdate()

	{
        // The radius is forced to 4 on every physics step, overriding whatever value the inspector
        // holds.
        GetComponent<SphereCollider>().radius = 4;

		if (gameObject.layer == LayerMask.NameToLayer("TriggerRed"))
		{
			unitLayer = LayerMask.NameToLayer("BlueSide");
			structureLayer = LayerMask.NameToLayer("BlueStructures");
		}
		else if (gameObject.layer == LayerMask.NameToLayer("TriggerBlue"))
		{
			unitLayer = LayerMask.NameToLayer("RedSide");
			structureLayer = LayerMask.NameToLayer("RedStructures");
		}

		// doIt flips on each step, so the marker work below runs only on alternate steps: every
		// 0.04 s with a 0.02 s fixed timestep.
		doIt = !doIt;
		if (!doIt)
			return;

		if (transform.parent.tag == "Hero")
		{
			if (visibleOnMap)
			{
				transform.parent.Find("x_minimap").GetComponent<Renderer>().enabled = true;
			}
			else
			{
				transform.parent.Find("x_minimap").GetComponent<Renderer>().enabled = false;
			}
		}

		if (transform.parent.tag == "Minion")
		{
			if (visibleOnMap)
			{
				transform.parent.Find("plane_minimap").GetComponent<Renderer>().enabled = true;
			}
			else
			{
				transform.parent.Find("plane_minimap").GetComponent<Renderer>().enabled = false;
			}
		}
		visibleOnMap = false;
	}
	
	private void OnTriggerStay(Collider other)
	{

		if (transform.parent.gameObject.layer == LayerMask.NameToLayer("Morto"))
		{
			visibleOnMap = false;
			return;
		}

	}
}
