/*
 * Shows aiming feedback for a player's skill: a ground marker, a stretched line or a rotating
 * indicator that follows the touch point or the skill joystick. Its texture switches between the
 * standard, valid and cancel looks. While feedback is enabled, trigger contacts with red or blue
 * layer objects pin pooled selection markers onto them, and exits take markers back once their
 * holder has left. StartFeedback and UpdateFeedback decide which sides get markers, from the skill
 * effects' target types and the hero's layer. StartFeedback also sets myTransform, so it must run
 * before ActivateFeedback, Update or DeactivateFeedback; those two methods switch tracking on and
 * off.
 */
using UnityEngine;
using System.Collections.Generic;
using Melmera;

public class SkillFeedback : MonoBehaviour
{
	private const string BLUE_FEEDBACK_NAME = "SelectionBlue";
	private const string RED_FEEDBACK_NAME = "SelectionRed";
	
	private Skill m_skill;

	public List<Transform> lstRedFeedback = new List<Transform>();
	public List<Transform> lstBlueFeedback = new List<Transform>();
	
	public List<Collider> lstRedAffected = new List<Collider>();
	public List<Collider> lstBlueAffected = new List<Collider>();
	
	/// <summary>
	/// Idle markers are parented back to this object and moved to this point, set in StartFeedback.
	/// </summary>
	private Vector3 disabled;
	
	private int myLayer;
	private int redLayer;
	private int blueLayer;
	private int otherLayer;
	
	private Transform otherTransform;
	private Transform otherParent;
	private Transform myTransform;

	private Ray ray;
	private RaycastHit hit;
	private float distance;

	/// <summary>
	/// Round-robin cursors into the marker lists: with two red markers, a third red entry moves the
	/// marker at index 0 again.
	/// </summary>
	private int indexBlue;
	private int indexRed;
	
	public bool enableRed; 
	public bool enableBlue;

	public bool opponentFeedback = false;
	public bool localFeedback = false;
	public bool lineFeedback = false;
	public bool rotationFeedback = false;
	
	/// <summary>
	/// The texture the material started with, captured in Awake and restored when nothing is
	/// targeted.
	/// </summary>
	private Texture2D standardTargetFeedback;

	public Texture2D validTargetFeedback;
	public Texture2D cancelTargetFeedback;
	
	public bool enableFeedback;
	
	private SkillEffect[] effects;
	
	private Material feedbackMaterial;
	
	public Animation myPivot;
	public Transform myChild;
	
	public Vector3 originalPosition;

	/// <summary>
	/// Exactly one mode flag is honoured, checked in the order local, opponent, rotation, line;
	/// each picks which child holds the feedback material.
	/// </summary>
	void Awake()
	{
		if (localFeedback)
		{
			myChild = transform.GetChild(0);
			feedbackMaterial = myChild.GetComponent<Renderer>().material;

			standardTargetFeedback = (Texture2D)feedbackMaterial.mainTexture;
		}
		else if (opponentFeedback)
		{
			myPivot = transform.GetChild(0).GetComponent<Animation>();
			// The pivot's parent is this transform, so this scales the whole object by 1.5.
			myPivot.transform.parent.localScale = Vector3.one * 1.5f;
			myChild = myPivot.transform.GetChild(0);
			myChild.localScale = Vector3.one * 25f;
			feedbackMaterial = myChild.GetComponent<Renderer>().material;

			standardTargetFeedback = (Texture2D)feedbackMaterial.mainTexture;

		}
		else if (rotationFeedback)
		{
			myChild = transform.GetChild(0);
			feedbackMaterial = myChild.GetComponent<Renderer>().material;
			standardTargetFeedback = (Texture2D)feedbackMaterial.mainTexture;
		}
		else
		{
			myChild = transform.GetChild(0);
			// With no mode flag no material is taken; none of the code paths that read
			// feedbackMaterial run in that case.
			if (lineFeedback)
			{
				feedbackMaterial = myChild.GetComponent<Renderer>().material;
				standardTargetFeedback = (Texture2D)feedbackMaterial.mainTexture;
			}
		}
	}

	void StartFeedback()
	{
		// The skill is looked up on the parent once and then cached.
		if (m_skill == null)
		{
			m_skill = transform.parent.GetComponent<Skill>();
		}
		
		// Setup runs only for a player's hero; otherwise layers, team flags and marker lists keep
		// their current values.
		if (m_skill.hero != null && m_skill.heroAttributes.isPlayer)
		{
			myLayer = m_skill.hero.layer;
			
			redLayer = LayerMask.NameToLayer("RedSide");
			blueLayer = LayerMask.NameToLayer("BlueSide");
			
			myTransform = transform;
			
			disabled = new Vector3(0f, -10000f, 0f);
			
			effects = transform.parent.GetComponentsInChildren<SkillEffect>();
			
			// An EnemyTeam effect enables the opposite side and an AllyTeam effect the hero's own
			// side. For example, a blue hero whose skill has one enemy and one ally effect gets
			// both flags. Here flags are only ever set, never cleared.
			for (int i = 0, j = effects.Length; i < j; i++)
			{
				SkillEffect effect = effects[i];
				
				if (effect.targetType == SkillEffect.typeTarget.EnemyTeam)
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
				else if (effect.targetType == SkillEffect.typeTarget.AllyTeam)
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
			
			//get feedback parts list
			lstBlueFeedback.Clear();
			lstRedFeedback.Clear();
			// Markers are the siblings of this object with the two names below, so a skill can
			// carry several of each.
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
	
	void OnTriggerEnter(Collider other)
	{
		// enabled is the component's own flag, separate from enableFeedback.
		if (!enabled) return;
		
		if (enableFeedback)
		{
			otherTransform = other.transform;
			otherLayer = other.gameObject.layer;
			
			//RED SIDE
			if (otherLayer == redLayer && enableRed)
			{
				// With no red markers the collider is not tracked at all, so its later exit finds
				// nothing to remove.
				if (lstRedFeedback.Count == 0)
				{
					return;
				}
				
				// A collider that enters twice without exiting is listed twice, and each exit
				// removes one copy.
				lstRedAffected.Add(other);
				
				if (opponentFeedback)
				{
					// In opponent mode the marker goes to the collider PickTarget returns with the
					// HeroLowestHealth priority from all tracked red colliders, which may differ
					// from the one that just entered.
					Collider lowestColl = InputController.instance.PickTarget(InputController.TargetPriority.HeroLowestHealth, lstRedAffected, true);
					otherTransform = lowestColl.transform;
				}
				
				lstRedFeedback[indexRed].parent = otherTransform;
				lstRedFeedback[indexRed].localPosition = Vector3.zero;
				lstRedFeedback[indexRed].localScale = Vector3.one;
				
				indexRed++;
				
				if (indexRed >= lstRedFeedback.Count)
				{
					indexRed = 0;
				}
				
				if (opponentFeedback && validTargetFeedback != null)
				{
					// The valid texture shows while anything is tracked; the exit handler restores
					// the standard one once both lists are empty.
					feedbackMaterial.mainTexture = validTargetFeedback;
				}
			}
			//BLUE SIDE
			else if (otherLayer == blueLayer && enableBlue)
			{
				if (lstBlueFeedback.Count == 0)
				{
					return;
				}
				
				lstBlueAffected.Add(other);
				
				if (opponentFeedback)
				{
					Collider lowestColl = InputController.instance.PickTarget(InputController.TargetPriority.HeroLowestHealth, lstBlueAffected, true);
					otherTransform = lowestColl.transform;
				}
				
				lstBlueFeedback[indexBlue].parent = otherTransform;
				lstBlueFeedback[indexBlue].localPosition = Vector3.zero;
				lstBlueFeedback[indexBlue].localScale = Vector3.one;
				
				indexBlue++;
				
				if (indexBlue >= lstBlueFeedback.Count)
				{
					indexBlue = 0;
				}

				if (opponentFeedback && validTargetFeedback != null)
				{
					feedbackMaterial.mainTexture = validTargetFeedback;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (!enabled) return;
		
		if (enableFeedback)
		{
			otherTransform = other.transform;
			
			//RED SIDE
			if (enableRed)
			{
				// A marker is reclaimed when it is not parked under this object and its holder's
				// collider is no longer tracked; markers on still-tracked targets stay put.
				lstRedAffected.Remove(other);
				
				for (int i = 0, j = lstRedFeedback.Count; i < j; i++)
				{
					Transform disable = lstRedFeedback[i];
					
					otherParent = disable.parent;
	
					if (otherParent != myTransform && !lstRedAffected.Contains(otherParent.GetComponent<Collider>()))
					{
						disable.parent = myTransform;
						disable.position = disabled;
						disable.localScale = Vector3.one;

						if (opponentFeedback && validTargetFeedback != null && lstRedAffected.Count == 0 && lstBlueAffected.Count == 0)
						{
							feedbackMaterial.mainTexture = standardTargetFeedback;
						}
					}

					
				}
			}
			
			//BLUE SIDE
			if (enableBlue)
			{
				// Same reclaim rule as the red side, applied to the blue markers.
				lstBlueAffected.Remove(other);
				
				for (int i = 0, j = lstBlueFeedback.Count; i < j; i++)
				{
					Transform disable = lstBlueFeedback[i];
					
					otherParent = disable.parent;
	
					if (otherParent != myTransform && !lstBlueAffected.Contains(otherParent.GetComponent<Collider>()))
					{
						disable.parent = myTransform;
						disable.position = disabled;

						if (opponentFeedback && validTargetFeedback != null && lstRedAffected.Count == 0 && lstBlueAffected.Count == 0)
						{
							feedbackMaterial.mainTexture = standardTargetFeedback;
						}
					}
				}
			}
		}
	}
	
	void Update()
	{
		if (!enableFeedback)
		{
			return;
		}
		
		// The aim origin is always InputController's hero, not m_skill.hero.
		Transform myPosition = InputController.instance.hero.transform;
		// Joystick aiming is skipped for item skills, which always use the screen ray.
		if (InputController.instance.joystickInput && !m_skill.isItem)
		{
			Vector2 joystickPosition = InputController.instance.SkillJoystickPosition();
			
			if (joystickPosition.magnitude > 0.01f)
			{
				// The ray is cast straight down from the hero's position offset by the stick
				// vector times skillRange. A stick at (0.5, 0) with range 8 starts it 4 units
				// along x and 0.49 up. Below 0.01 magnitude the previous ray is kept.
				ray = new Ray(myPosition.position + new Vector3(joystickPosition.x * m_skill.skillRange, 0.49f, joystickPosition.y * m_skill.skillRange), Vector3.down);
				
				
		        if (DebugU.enabled)
		        {
		            Debug.DrawRay(ray.origin, ray.direction, Color.red);
		        }
			}
		}
		else
		{
			ray = Camera.main.ScreenPointToRay(InputController.instance.TouchPosition());
		}
		
		
		// Each frame starts from the valid texture. The checks below swap it for cancel while the
		// cancel control is hovered, or, in ground-marker mode, for standard when an
		// Obstaculo-layer collider is near the hit.
		Texture textureToCheck = validTargetFeedback;
		
		if (lineFeedback)
		{
			if (Physics.Raycast(ray, out hit, 1000, InputController.instance.skillMask))
			{
				// The hit is flattened to this object's height so the distance and LookAt stay
				// horizontal; on a miss, the previous hit and distance are reused.
				hit.point = new Vector3(hit.point.x, myTransform.position.y, hit.point.z);
				distance = Vector3.Distance(hit.point, myTransform.position);
			}
	
			myTransform.LookAt(hit.point);
	
			// Line length is capped at skillRange through the local z scale: a hit 12 away with
			// range 8 gives a scale of (1, 1, 8).
			if (distance > m_skill.skillRange)
			{
				distance = m_skill.skillRange;
			}
	
			myTransform.localScale = new Vector3(1, 1, distance);
	
			if (InputController.instance.hoveringCancel && textureToCheck != cancelTargetFeedback)
			{
				textureToCheck = cancelTargetFeedback;
			}
			else if (textureToCheck != validTargetFeedback && textureToCheck != standardTargetFeedback)
			{
				textureToCheck = validTargetFeedback;
			}
	
			if (feedbackMaterial.mainTexture != textureToCheck)
			{
				feedbackMaterial.mainTexture = textureToCheck;
			}
		}
		else if (localFeedback || (opponentFeedback && InputController.instance.joystickInput))
		{
			if (Physics.Raycast(ray, out hit, 1000, InputController.instance.skillMask))
			{
				// The marker moves to the hit point and faces the hero at its own height.
				Vector3 heroPosition = myPosition.position;
				heroPosition.y = myTransform.position.y;
				myTransform.LookAt(heroPosition);
				myTransform.position = hit.point;
				
				// Any collider within 0.5 of the hit is checked; the first one on the Obstaculo
				// layer switches to the standard texture and ends the scan.
				Collider[] obstructorsColliders = Physics.OverlapSphere(hit.point, 0.5f);
				
				Debug.DrawLine(hit.point + Vector3.left * 0.75f, hit.point + Vector3.right * 0.75f, Color.red);
				Debug.DrawLine(hit.point + Vector3.back * 0.75f, hit.point + Vector3.forward * 0.75f, Color.red);

				for (int i = 0, j = obstructorsColliders.Length; i < j; i++)
				{

					
					Collider obstructorsCollider = obstructorsColliders[i];
					if (obstructorsCollider.gameObject.layer == LayerMask.NameToLayer("Obstaculo"))
					{
						if (textureToCheck != standardTargetFeedback)
						{
							textureToCheck = standardTargetFeedback;
						}
						break;
						
					}
				}
				
				if (InputController.instance.hoveringCancel && textureToCheck != cancelTargetFeedback)
				{
					textureToCheck = cancelTargetFeedback;
				}
				else if (textureToCheck != validTargetFeedback && textureToCheck != standardTargetFeedback)
				{
					textureToCheck = validTargetFeedback;
				}
				
				if (feedbackMaterial.mainTexture != textureToCheck)
				{
					feedbackMaterial.mainTexture = textureToCheck;
				}
			}
		}
		else if (rotationFeedback)
		{
			if (Physics.Raycast(ray, out hit, 1000, InputController.instance.skillMask))
			{
				// Rotation mode only turns toward the hit; position and scale stay untouched.
				myTransform.LookAt(hit.point);
			}
			
			if (InputController.instance.hoveringCancel && textureToCheck != cancelTargetFeedback)
			{
				textureToCheck = cancelTargetFeedback;
			}
			else if (textureToCheck != validTargetFeedback && textureToCheck != standardTargetFeedback)
			{
				textureToCheck = validTargetFeedback;
			}
			
			if (feedbackMaterial.mainTexture != textureToCheck)
			{
				feedbackMaterial.mainTexture = textureToCheck;
			}
		}
	}
	
	public GameObject GetEffect()
	{
		return myChild.gameObject;
	}
	
	/// <summary>
	/// newLayer is stored as myLayer, and the team flags are rebuilt from it.
	/// </summary>
	void UpdateFeedback(int newLayer)
	{
		myLayer = newLayer;
		// Both flags are cleared first, so a team change drops the old side; redLayer and
		// blueLayer come from StartFeedback.
		enableBlue = false;
		enableRed = false;

		effects = transform.parent.GetComponentsInChildren<SkillEffect>();
		
		for (int i = 0, j = effects.Length; i < j; i++)
		{
			SkillEffect effect = effects[i];
			
			if (effect.targetType == SkillEffect.typeTarget.EnemyTeam)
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
			else if (effect.targetType == SkillEffect.typeTarget.AllyTeam)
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
	
	void ActivateFeedback()
	{
		// Ground-marker modes start on the valid texture, while opponent mode without the joystick
		// starts on the standard one.
		if ((localFeedback || (opponentFeedback && InputController.instance.joystickInput)) && validTargetFeedback != null)
		{
			feedbackMaterial.mainTexture = validTargetFeedback;
		}
		else if (opponentFeedback)
		{
			feedbackMaterial.mainTexture = standardTargetFeedback;
		}		
		
		enableFeedback = true;
		
		// Records where this object was at activation.
		originalPosition = myTransform.position;
	}
	
	void DeactivateFeedback()
	{
		enableFeedback = false;
		
		// Every marker is returned whoever holds it, and the affected lists are cleared; the
		// round-robin cursors keep their values.
		for (int i = 0, j = lstBlueFeedback.Count; i < j; i++)
		{
			Transform t = lstBlueFeedback[i];
			t.parent = myTransform;
			t.position = disabled;
		}
		lstBlueAffected.Clear();
		
		for (int i = 0, j = lstRedFeedback.Count; i < j; i++)
		{
			Transform t = lstRedFeedback[i];
			t.parent = myTransform;
			t.position = disabled;
		}
		lstRedAffected.Clear();
	}
}
