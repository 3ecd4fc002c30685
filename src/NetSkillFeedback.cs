/*
 * Shows targeting feedback for a skill while the player aims it. Awake picks one of three modes
 * from its flags and caches the child and material it draws with. StartFeedback acts only for a
 * player-controlled hero: it works out which team's units to highlight and collects the sibling
 * selection markers. Between ActivateFeedback and DeactivateFeedback, FixedUpdate stretches a line
 * indicator or recolours an area indicator under the touch point. Trigger enter and exit attach
 * markers to units of the highlighted team and park the markers again when those units leave.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetSkillFeedback : MonoBehaviour
{
    /// <summary>
    /// Marker transforms found by name among the parent's children and reused in turn.
    /// </summary>
    public List<Transform> lstRedFeedback = new List<Transform>();
    public List<Transform> lstBlueFeedback = new List<Transform>();
	/// <summary>
	/// Units of each team currently inside the trigger; OnTriggerExit uses these lists to decide
	/// which markers to take back.
	/// </summary>
	public List<Transform> lstRedAffected = new List<Transform>();
	public List<Transform> lstBlueAffected = new List<Transform>();
	
	/// <summary>
	/// Parking spot for unused markers, set to (0, -10000, 0) in StartFeedback.
	/// </summary>
	private Vector3 disabled;
	
	private int myLayer;
    private int redLayer;
    private int blueLayer;
    private int otherLayer;
	
	private Transform otherTransform;
	private Transform otherParent;

    private Transform myTransform;
	
    private int indexBlue = 0;
    private int indexRed = 0;
	public bool enableRed = false;
	public bool enableBlue = false;
	public bool opponentFeedback = false;
	public bool localFeedback = false;
	public bool lineFeedback = false;
	
	public Texture2D validTargetFeedback;
	private Texture2D standardTargetFeedback;

	public bool enableFeedback = false;

	private NetSkillEffect[] effects;

	private Material feedbackMaterial;
	
	public Animation myPivot;
	public Transform myChild;

    private const string BLUE_FEEDBACK_NAME = "SelectionBlue";
    private const string RED_FEEDBACK_NAME = "SelectionRed";

	public float skillRange;

    /// <summary>
    /// In opponent mode the first child carries the Grow and Shrink animations and its own first
    /// child has the renderer; in local mode the first child has the renderer. The texture in place
    /// at start is kept as the standard texture so it can be restored.
    /// </summary>
    private void Awake()
    {
		if(opponentFeedback)
		{
			myPivot = transform.GetChild(0).GetComponent<Animation>();
			myChild = myPivot.transform.GetChild(0);
			feedbackMaterial = myChild.GetComponent<Renderer>().material;
			standardTargetFeedback = (Texture2D)feedbackMaterial.mainTexture;
		}
		else if(localFeedback)
		{
			myChild = transform.GetChild(0);
			feedbackMaterial = myChild.GetComponent<Renderer>().material;
			standardTargetFeedback = (Texture2D)feedbackMaterial.mainTexture;
		}
		else
		{
			myChild = transform.GetChild(0);
		}
    }
	public GameObject GetEffect()
	{
		return myChild.gameObject;
	}

    /// <summary>
    /// Does nothing unless the parent NetSkill has a hero flagged as player. Each effect aimed at
    /// the enemy team enables highlighting of the other team's colour, and each ally effect enables
    /// the hero's own colour. A hero on neither team layer enables neither.
    /// </summary>
    private void StartFeedback()
    {
        if (transform.parent.GetComponent<NetSkill>().hero != null && transform.parent.GetComponent<NetSkill>().hero.GetComponent<NetAttributesController>().isPlayer)
		{
            myLayer = transform.parent.GetComponent<NetSkill>().hero.layer;
            redLayer = LayerMask.NameToLayer("RedSide");
            blueLayer = LayerMask.NameToLayer("BlueSide");
            myTransform = transform;
            disabled = new Vector3(0, -10000f, 0);
            effects = transform.parent.GetComponentsInChildren<NetSkillEffect>();
            foreach (NetSkillEffect eff in effects)
			{
				if (eff.targetType == NetSkillEffect.typeTarget.EnemyTeam)
				{
					if (myLayer == blueLayer)
					{
						enableRed = true;
					}
					else if (myLayer == redLayer)
					{
						enableBlue = true;
					}
				}
				else if (eff.targetType == NetSkillEffect.typeTarget.AllyTeam)
				{
					if (myLayer == blueLayer)
					{
						enableBlue = true;
					}
					else if (myLayer == redLayer)
					{
						enableRed = true;
					}
				}
			}

			skillRange = transform.parent.GetComponent<NetSkill>().skillRange;

            foreach (Transform child in myTransform.parent)
            {
                if (child.name == BLUE_FEEDBACK_NAME)
                {
                    lstBlueFeedback.Add(child);
                }
                if (child.name == RED_FEEDBACK_NAME)
                {
                    lstRedFeedback.Add(child);
                }
            }
        }
    }

	private Ray ray;
	private RaycastHit hit;
	private float distance;
	public Vector3 originalPosition;

	/// <summary>
	/// Line mode casts a ray from the touch point against the input controller's skill mask and
	/// reuses the last hit and distance when the ray misses. The indicator faces the hit point, and
	/// its z scale is the distance from originalPosition capped at skillRange: with a range of 8, a
	/// point 12 away gives a scale of 8.
	/// </summary>
	private void FixedUpdate()
	{
		if(enableFeedback)
		{
			if(lineFeedback)
			{
				ray = Camera.main.ScreenPointToRay(NetInputController.instance.TouchPosition());
				
				if(Physics.Raycast(ray, out hit, 1000f, NetInputController.instance.skillMask))
				{
					distance = Vector3.Distance(hit.point, originalPosition);
				}

				myTransform.LookAt(hit.point);
				if(distance>skillRange)
				{
					distance = skillRange;
				}

				myTransform.localScale = new Vector3(1, 1, distance);
			}
			if(localFeedback)
			{
				// Area mode checks for any collider on the Obstaculo layer within 0.5 of the hit
				// point. If one is found, it restores the standard texture and returns early;
				// otherwise it shows the valid texture. Textures are assigned only when they
				// change.
				ray = Camera.main.ScreenPointToRay(NetInputController.instance.TouchPosition());
				if(Physics.Raycast(ray, out hit, 1000f, NetInputController.instance.skillMask))
				{
					Collider[] cols = Physics.OverlapSphere(hit.point,0.5f);
					foreach(Collider col in cols)
					{
						if(col.gameObject.layer == LayerMask.NameToLayer("Obstaculo"))
						{
							if(feedbackMaterial.mainTexture == (Texture)validTargetFeedback)
							{
								feedbackMaterial.mainTexture = standardTargetFeedback;
							}
							return;
						}
					}
					if(feedbackMaterial.mainTexture == (Texture)standardTargetFeedback)
					{
						feedbackMaterial.mainTexture = validTargetFeedback;
					}


				}
			}
		}
	}

    /// <summary>
    /// The newLayer argument is stored as myLayer and the team flags are recomputed from it.
    /// </summary>
    private void UpdateFeedback(int newLayer)
    {
		// Relies on the team layers cached by StartFeedback. Both flags are cleared first, so a
		// team switch drops the old highlight.
		myLayer = newLayer;
		enableBlue = false;
		enableRed = false;
		effects = transform.parent.GetComponentsInChildren<NetSkillEffect>();
		foreach (NetSkillEffect eff in effects)
		{
			if (eff.targetType == NetSkillEffect.typeTarget.EnemyTeam)
			{
				if (myLayer == blueLayer)
				{
					enableRed = true;
				}
				else if (myLayer == redLayer)
				{
					enableBlue = true;
				}
			}
			else if (eff.targetType == NetSkillEffect.typeTarget.AllyTeam)
			{
				if (myLayer == blueLayer)
				{
					enableBlue = true;
				}
				else if (myLayer == redLayer)
				{
					enableRed = true;
				}
			}
		}
    }

    /// <summary>
    /// A unit of a highlighted team is added to that team's affected list and gets the next marker,
    /// placed at its origin with unit scale. The index wraps, so with two red markers a third red
    /// unit takes the first one. If that colour has no markers, nothing is recorded. In opponent
    /// mode the indicator switches to the valid texture and plays Grow.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (!enabled)
            return;

		if(enableFeedback)
		{
			otherTransform = other.transform;

			otherLayer = other.gameObject.layer;
			
			if (otherLayer==redLayer && enableRed == true)
			{

				if(lstRedFeedback.Count==0)
					return;

				lstRedAffected.Add(otherTransform);

				lstRedFeedback[indexRed].parent = otherTransform;
				lstRedFeedback[indexRed].localPosition = Vector3.zero;
				lstRedFeedback[indexRed].localScale = Vector3.one;
				indexRed ++;
				if(indexRed>=lstRedFeedback.Count)
				{
					indexRed = 0;
				}

				if(opponentFeedback && validTargetFeedback!=null)
				{
					feedbackMaterial.mainTexture = validTargetFeedback;
					myPivot.CrossFade("Grow");
				}
			}
			else if (otherLayer == blueLayer && enableBlue == true)
			{
				if(lstBlueFeedback.Count==0)
					return;

				lstBlueAffected.Add(otherTransform);

				lstBlueFeedback[indexBlue].parent = otherTransform;
				lstBlueFeedback[indexBlue].localPosition = Vector3.zero;
				lstBlueFeedback[indexBlue].localScale = Vector3.one;
				indexBlue ++;
				if(indexBlue>=lstBlueFeedback.Count)
				{
					indexBlue = 0;
				}
				
				if(opponentFeedback && validTargetFeedback!=null)
				{
					feedbackMaterial.mainTexture = validTargetFeedback;
					myPivot.CrossFade("Grow");
				}
			}
		}
    }

    /// <summary>
    /// The leaving unit is dropped from each enabled team's list. Every marker whose parent is
    /// neither this object nor still in that list is then returned here and moved to the parking
    /// spot. Once both lists are empty, opponent mode restores the standard texture and plays
    /// Shrink.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (!enabled)
            return;

        if(enableFeedback)
		{
			otherTransform = other.transform;

			if(enableRed)
			{
				lstRedAffected.Remove(otherTransform);

				foreach (Transform transf in lstRedFeedback)
				{
					otherParent = transf.parent;
					if (otherParent!=myTransform)
					{
						if(!lstRedAffected.Contains(otherParent))
						{
							transf.parent = myTransform;
							transf.position = disabled;
							transf.localScale = Vector3.one;
							
							if(opponentFeedback && validTargetFeedback!=null && lstRedAffected.Count==0 && lstBlueAffected.Count==0)
							{
								feedbackMaterial.mainTexture = standardTargetFeedback;
								myPivot.CrossFade("Shrink");
							}
						}
					}
				}
			}
			
			if(enableBlue)
			{
				lstBlueAffected.Remove(otherTransform);
				
				foreach (Transform transf in lstBlueFeedback)
				{
					otherParent = transf.parent;
					if (otherParent!=myTransform)
					{
						if(!lstBlueAffected.Contains(otherParent))
						{
							transf.parent = myTransform;
							transf.position = disabled;
							
							if(opponentFeedback && validTargetFeedback!=null && lstRedAffected.Count==0 && lstBlueAffected.Count==0)
							{
								feedbackMaterial.mainTexture = standardTargetFeedback;
								myPivot.CrossFade("Shrink");
							}
						}
					}
				}
			}
		}
    }

    /// <summary>
    /// Opponent mode starts from the standard look and local mode from the valid look. It also
    /// records the start point that line mode measures its distance from.
    /// </summary>
    private void ActivateFeedback()
    {
		if(opponentFeedback)
		{
			myPivot.CrossFade("Shrink");
			feedbackMaterial.mainTexture = standardTargetFeedback;
		}
		else if (localFeedback && validTargetFeedback!=null)
		{
			feedbackMaterial.mainTexture = validTargetFeedback;
		}
		enableFeedback = true;

		originalPosition = myTransform.position;
    }


    /// <summary>
    /// Stops the per-frame updates and trigger handling, forgets all affected units and parks every
    /// marker of both colours.
    /// </summary>
    private void DeactivateFeedback()
    {

        enableFeedback = false;
		lstBlueAffected.Clear();
		lstRedAffected.Clear();
		
        foreach (Transform transf in lstBlueFeedback)
        {
            transf.parent = myTransform;
            transf.position = disabled;
        }
		
        foreach (Transform transf in lstRedFeedback)
        {
            transf.parent = myTransform;
            transf.position = disabled;
        }
    }

}
