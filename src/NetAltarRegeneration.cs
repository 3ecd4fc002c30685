using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Heals heroes of its own side standing inside the trigger every effectFrequency seconds, on the
/// game server (the clients get the health with the unit's state).
/// </summary>
public class NetAltarRegeneration : MonoBehaviour {

	private string layer;

	private float effectFrequencyTimer;
	public float effectFrequency;
	public float effectHP;

	private float radius;

	[SerializeField]
	private AltarSide altarTeam;

	public enum AltarSide {Blue, Red};

	private List<GameObject> team = new List<GameObject>();

	private bool doFixedUpdate;

	private GameObject toRemove;

	void Start() {
		if(altarTeam == AltarSide.Blue){
			layer = "BlueSide";
		} else {
			layer = "RedSide";
		}
		radius = GetComponent<SphereCollider>().radius*transform.localScale.x*1.2f;
	}

	/// <summary>
	/// Heal pulse: effectHP is a percentage of buffed max health, rounded up.
	/// </summary>
	public void SkillPass1() {
		for (int i = 0; i < team.Count; i++) {
			GameObject currentChar = team[i].gameObject;
			if (currentChar.layer == LayerMask.NameToLayer("Morto"))
				return;
			NetAttributesController attributesController = currentChar.GetComponent<NetAttributesController>();
			attributesController.SetCurrentHealth(Mathf.CeilToInt(((attributesController.hpMax + attributesController.hpMaxBuff) / 100f) * effectHP), -1, true, false);
		}
	}

	void OnTriggerEnter(Collider col) {

		if(!enabled || !uLink.Network.isServer)
			return;

		GameObject collider = col.gameObject;

		if(collider.layer == LayerMask.NameToLayer(layer) && collider.CompareTag("Hero")){
			if(collider.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool("isValid").Value){
				if(!team.Contains(collider)){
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
		if(collider.layer == LayerMask.NameToLayer(layer) && collider.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool("isValid").Value){
			team.Remove(collider);
		}
	}

	void FixedUpdate(){
		effectFrequencyTimer += Time.fixedDeltaTime;
		if(effectFrequencyTimer >= effectFrequency) {
			effectFrequencyTimer -= effectFrequency;
			SkillPass1();
		}

		// Backup to OnTriggerExit, which is skipped for a hero moved away while inside.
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
					team.Remove(toRemove);
				}
			}
		}
		doFixedUpdate = !doFixedUpdate;
	}
}
