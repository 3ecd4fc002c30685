/*
 * Heals heroes of one side while they stand in the altar's trigger, and sends healed non-player
 * heroes back to their lane. The trigger handlers add or remove heroes of the altar's layer in the
 * team list and switch each hero's altarEffect child. FixedUpdate runs SkillPass1 over that list
 * on a fixed period. On every second physics step it also drops a member that has moved beyond
 * radius. Start sets layer and radius, which these steps rely on.
 */
using UnityEngine;
using System.Collections.Generic;
using Melmera;

public class AltarRegeneration : MonoBehaviour {

	/// <summary>
	/// Name of this side's layer, chosen in Start from altarTeam; only objects on this layer are
	/// added to or removed from team.
	/// </summary>
	private string layer;

	private float effectFrequencyTimer;
	/// <summary>
	/// Seconds between heal passes; at zero or below, a pass runs on every physics step.
	/// </summary>
	public float effectFrequency;
	/// <summary>
	/// Percent of a member's hpMax plus hpMaxBuff given on each pass.
	/// </summary>
	public float effectHP;

	private float radius;
	private IndependentBuffApplier buff;

	private LaneWaypointController laneA;
	private LaneWaypointController laneB;

	[SerializeField]
	private AltarSide altarTeam;

	public enum AltarSide {Blue, Red};

	/// <summary>
	/// Heroes healed by each pass; the Contains checks keep at most one entry per hero.
	/// </summary>
	private List<GameObject> team = new List<GameObject>();

	private bool doFixedUpdate;

	private GameObject toRemove;

	void Awake() {
		buff = GetComponent <IndependentBuffApplier>();
	}

	void Start() {
		laneA = GameObject.Find("LaneA").GetComponent<LaneWaypointController>();
		laneB = GameObject.Find("LaneB").GetComponent<LaneWaypointController>();
		
		if(altarTeam == AltarSide.Blue){
			layer = "BlueSide";
		} else {
			layer = "RedSide";
		}
		// Trigger radius scaled by the x scale and widened by 20%: radius 5 at scale 2 gives 12.
		radius = GetComponent<SphereCollider>().radius*transform.localScale.x*1.2f;
		if(altarTeam == AltarSide.Blue){
			InputController.instance.myHeroes[0].onRespawn += OnHeroRespawn;
		}


	}

	/// <summary>
	/// Passes ceil((hpMax + hpMaxBuff) / 100 * effectHP) to SetCurrentHealth; for example, 400 +
	/// 100 max HP at 10 gives 50, and at 7.5 gives 38.
	/// </summary>
	public void SkillPass1() {
		for (int i = 0; i < team.Count; i++) {
			GameObject currentChar = team[i].gameObject;
			if (currentChar.layer == LayerMask.NameToLayer("Morto"))
				return;
			AttributesController attributesController = currentChar.GetComponent<AttributesController>();
			attributesController.SetCurrentHealth(Mathf.CeilToInt(((attributesController.hpMax + attributesController.hpMaxBuff) / 100f) * effectHP), true);
			// A non-player member at full health gets its FSM target moved to the first waypoint
			// of its lane for its side and then resumes finding minions; below full health it is
			// set idle.
			if (attributesController.hpCurrent >= attributesController.hpMax + attributesController.hpMaxBuff) {
				if (!attributesController.isPlayer) {
					// Lane 1 uses LaneA and lane 2 uses LaneB; any other lane number skips the
					// move but still calls SetFindMinions.
					if (attributesController.LaneNumber == 1) {
						if (currentChar.gameObject.layer == LayerMask.NameToLayer("BlueSide")) {
							attributesController.behavior.FsmVariables.GetFsmGameObject("target").Value.transform.position = laneA.blueWaypoints[0].transform.position;
						} else {
							attributesController.behavior.FsmVariables.GetFsmGameObject("target").Value.transform.position = laneA.redWaypoints[0].transform.position;
						}
					} else if (attributesController.LaneNumber == 2) {
						if (currentChar.gameObject.layer == LayerMask.NameToLayer("BlueSide")) {
							attributesController.behavior.FsmVariables.GetFsmGameObject("target").Value.transform.position = laneB.blueWaypoints[0].transform.position;
						} else {
							attributesController.behavior.FsmVariables.GetFsmGameObject("target").Value.transform.position = laneB.redWaypoints[0].transform.position;
						}
					}
					currentChar.GetComponent<Brain>().SetFindMinions();
				}
			} else {
				if(!attributesController.isPlayer){
					currentChar.GetComponent<Brain>().SetIdle();
				}
			}
		}
	}

	void OnTriggerEnter(Collider col) {

		if(!enabled)
			return;

		GameObject collider = col.gameObject;

		if(collider.layer == LayerMask.NameToLayer(layer) && collider.CompareTag("Hero")){
			collider.SendMessage("EnteredAltar", SendMessageOptions.DontRequireReceiver);
			// Only heroes whose FSM isValid is true join, although EnteredAltar is sent to every
			// hero on this layer.
			if(collider.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool("isValid").Value){
				if(!team.Contains(collider)){
					collider.transform.Find("Graphics/altarEffect").SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
					team.Add(collider);
				}
			}
		}
	}

	void OnTriggerExit(Collider col) {
		if(!enabled){
			return;
		}
		GameObject collider = col.gameObject;
		if(collider.layer == LayerMask.NameToLayer(layer)  && collider.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool("isValid").Value){
			if(team.Contains(collider)){
				collider.transform.Find("Graphics/altarEffect").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
				team.Remove(collider);
			}
		}
	}

	private void OnHeroRespawn(){
		if(DebugU.enabled)
			Debug.Log("hero respawned: " + InputController.instance.myHeroes[0].sName + " " + InputController.instance.myHeroes[0].deathCount);
	}

	void FixedUpdate(){
		// Subtracting the period keeps any overshoot, so passes don't drift: a period of 1 s with
		// 0.02 s steps runs every 50 steps.
		effectFrequencyTimer += Time.fixedDeltaTime;
		if(effectFrequencyTimer >= effectFrequency) {
			effectFrequencyTimer -= effectFrequency;
			SkillPass1();
		}

		// The distance check runs on every second step and removes at most one member per run, the
		// first one found beyond radius.
		if(doFixedUpdate){
			if(team.Count > 0){
				toRemove = null;

				for(int i = 0; i<team.Count; i++){
					GameObject attr =  team[i];
					if(Vector3.Distance(attr.transform.position, transform.position) > radius){
						toRemove = attr;
						break;
					}
				}
				if(toRemove != null){
					toRemove.transform.Find("Graphics/altarEffect").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
					team.Remove(toRemove);
				}
			}
		}
		doFixedUpdate = !doFixedUpdate;
	}
}
