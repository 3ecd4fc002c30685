/*
 * Watches a sphere trigger around a parent unit and drives that unit's PlayMaker FSM through its
 * Opponent variable and events. StartMe caches layer ids, the parent's AttributesController and
 * FSM, and picks enemy and ally layers from the parent's side. It also subscribes to opponent
 * deaths, and the other handlers read the fields it fills. FixedUpdate sends SetChase when an
 * attacked opponent leaves the radius and InvalidOpponent when the opponent turns invalid or dead.
 * In joystick mode the enter and exit callbacks keep enemy and ally lists and fire range events.
 * Otherwise OnTriggerStay restores a kept opponent, picks the nearest valid enemy from Idle, or
 * confirms range while chasing.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;

public class TriggerPlayer : MonoBehaviour {

	private PlayMakerFSM behavior;

	/// <summary>
	/// Start value for the nearest-enemy search, reset to 100000 before each search so any real
	/// distance replaces it.
	/// </summary>
	private float distance = 100000f;
	public float timeToQuitChase;
	/// <summary>
	/// Zeroed when the chased opponent is seen inside the trigger.
	/// </summary>
	public float tmpTimeToQuitChase;

	/// <summary>
	/// Colliders of enemy units and structures. In joystick mode the enter and exit callbacks keep
	/// it; otherwise the Idle search adds OverlapSphere results, and it is cleared whenever the FSM
	/// is in neither Idle nor Chase.
	/// </summary>
	public List<Collider> enemiesAroundMe = new List<Collider>();
	private List<Collider> alliesAroundMe = new List<Collider>();
	private SphereCollider _collider;

	private int allyUnitLayer;
	private int redSideLayer;
	private int blueSideLayer;
	private int redStructuresLayer;
	private int blueStructuresLayer;
	private int deathLayer;
	private Transform opponentFeedback;
	private GameObject otherGameObject;
	private int otherLayer;
	private GameObject nextTarget;
	private GameObject colGO;
	private float tmpDist;
	private float structureCompensation;

	private AttributesController attributes;
	private Transform myParent;

	/// <summary>
	/// Set only in StartMe, and only when the parent is on RedSide or BlueSide; otherwise they stay
	/// 0.
	/// </summary>
	public int enemyUnitLayer { get; private set; }
	public int enemyStructureLayer { get; private set; }

	private bool m_joystick;

	private const string OPPONENT = "Opponent";
	private const string ATTACK = "Attack";
	private const string IDLE = "Idle";
	private const string CHASE = "Chase";
	private const string IS_VALID = "isValid";
	private const string ON_PLAYER_ATTACK_RANGE = "OnPlayerAttackRange";
	private const string OUT_OF_RANGE = "OutOfAttackRange";

	public enum tipo {
		Attack
	};

	public tipo range;
	InputController m_input;
	/// <summary>
	/// Set by OnOpponentDeath and consumed once by the next FixedUpdate.
	/// </summary>
	bool m_pickAnother;

	private void StartMe() {
		m_input = InputController.instance;
		// The joystick flag is read once here, so later changes to joystickInput don't switch the
		// trigger handlers; OnOpponentDeath reads it live instead.
		m_joystick = m_input != null && m_input.joystickInput;
		redSideLayer = LayerMask.NameToLayer("RedSide");
		redStructuresLayer = LayerMask.NameToLayer("RedStructures");
		blueSideLayer = LayerMask.NameToLayer("BlueSide");
		blueStructuresLayer = LayerMask.NameToLayer("BlueStructures");
		deathLayer = LayerMask.NameToLayer("Morto");
		myParent = transform.parent;
		attributes = transform.parent.GetComponent<AttributesController>();
		_collider = GetComponent<SphereCollider>();

		if (transform.parent.gameObject.layer == redSideLayer) {
			enemyUnitLayer = blueSideLayer;
			enemyStructureLayer = blueStructuresLayer;
			allyUnitLayer = redSideLayer;
		} else if (transform.parent.gameObject.layer == blueSideLayer) {
			enemyUnitLayer = redSideLayer;
			enemyStructureLayer = redStructuresLayer;
			allyUnitLayer = blueSideLayer;
		}

		behavior = transform.parent.GetComponent<AttributesController>().behavior;
		// Paired with the removal in OnDestroy, so the controller keeps no handler pointing at a
		// destroyed component.
		attributes.onOpponentDeath += OnOpponentDeath;
	}

	void OnOpponentDeath() {
		if ( m_input == null || !m_input.joystickInput ) {
			return;
		}
		m_pickAnother = true;
	}

	void OnDestroy() {
		attributes.onOpponentDeath -= OnOpponentDeath;
	}

	/// <summary>
	/// Skips every check while the unit has no FSM or is returning to the altar.
	/// </summary>
	private void FixedUpdate() {
		if (behavior == null || attributes.returningToAltar) return;
		if ( m_joystick && m_pickAnother ) {
			m_pickAnother = false;
			// A pending opponent death replaces the checks below for this step: the input
			// controller picks a new target by HeroLowestHealth.
			m_input.AutoAttackTarget( InputController.TargetPriority.HeroLowestHealth );
		} else {
			if (behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value != null && behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.layer != deathLayer && behavior.ActiveStateName == ATTACK) {
				// For structures, the collider's z extent is subtracted from the centre distance.
				// With radius 5 and extent 3, an opponent 7 away gives 4 and the unit stays in
				// Attack; one 9 away gives 6 and SetChase is sent.
				if (behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.layer == redStructuresLayer || behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.layer == blueStructuresLayer) {
					structureCompensation = behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.GetComponent<Collider>().bounds.extents.z;
				} else {
					structureCompensation = 0;
				}
				// SetChase is sent only while the opponent's own isValid flag is true.
				if ((Vector3.Distance(behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.transform.position, transform.parent.position) - structureCompensation) > GetComponent<SphereCollider>().radius && behavior.Fsm.GetFsmGameObject(OPPONENT).Value.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value) {
					behavior.Fsm.Event("SetChase");
				}
			}
			// Invalid and dead opponents get the same reset: feedback is turned off,
			// InvalidOpponent is sent, and the unit's target marker is moved onto the unit and
			// given to Interaction_Chase as its chase target.
			if (behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value != null && !behavior.Fsm.GetFsmGameObject(OPPONENT).Value.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value) {
				attributes.DisableOpponentFeedback();
				behavior.Fsm.Event("InvalidOpponent");
				attributes.target.transform.position = attributes.transform.position;
				attributes.GetComponent<Interaction_Chase>().SetChaseTarget(attributes.target);
			}
			if (behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value != null && behavior.Fsm.GetFsmGameObject(OPPONENT).Value.layer == deathLayer) {
				attributes.DisableOpponentFeedback();
				behavior.Fsm.Event("InvalidOpponent");
				attributes.target.transform.position = attributes.transform.position;
				attributes.GetComponent<Interaction_Chase>().SetChaseTarget(attributes.target);
			}
		}
	}

	void OnTriggerEnter(Collider collision) {
		// Enter and exit bookkeeping only runs in joystick mode.
		if ( !m_joystick ) return;
		GameObject coll = collision.gameObject;
		int layerr = coll.layer;
		// The Contains checks keep each collider at most once in each list.
		if( ( layerr == enemyUnitLayer ||layerr == enemyStructureLayer ) && !enemiesAroundMe.Contains( collision ) ) {
			enemiesAroundMe.Add( collision );
			// When the input controller's current opponent comes into range during a chase and is
			// still valid, the FSM is told it is in attack range.
			if ( m_input.myOpponent != null && m_input.myOpponent.Equals( coll ) && behavior.Fsm.ActiveStateName.Equals( CHASE ) && coll.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value ) {
				behavior.Fsm.Event( ON_PLAYER_ATTACK_RANGE );
			}
		} else if ( layerr == allyUnitLayer && !alliesAroundMe.Contains( collision ) ) {
			alliesAroundMe.Add( collision );
		}
	}

	void OnTriggerExit( Collider collision ) {
		if ( !m_joystick ) return;
		GameObject coll = collision.gameObject;
		int layerr = coll.layer;
		// deathLayer is included so a unit that died inside the trigger still leaves the list.
		if( ( layerr == enemyUnitLayer || layerr == enemyStructureLayer || layerr == deathLayer ) && enemiesAroundMe.Contains( collision ) ) {
			if ( m_input.myOpponent != null && m_input.myOpponent.Equals( coll ) ) {
				// If the leaving collider is the current opponent, a dead one is cleared from
				// input and FSM, while a valid living one is chased.
				if ( layerr == deathLayer ) {
					m_input.myOpponent = null;
					attributes.DisableOpponentFeedback();
					behavior.Fsm.Event( "InvalidOpponent" );
				} else if ( coll.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value ) {
					behavior.Fsm.Event("SetChase");
				}
			}
			enemiesAroundMe.Remove( collision );
		} else if ( layerr == allyUnitLayer || layerr == deathLayer ) {
			if( alliesAroundMe.Contains( collision ) ) {
				alliesAroundMe.Remove( collision );
			}
		}
	}

	/// <summary>
	/// Acts only for player units that are allowed to attack.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if (!enabled) return;

		if (attributes.cannotAttack)
			return;

		if (attributes.isPlayer) {
			if ( m_joystick ) {
				// In joystick mode this only confirms attack range for the input controller's
				// opponent while chasing.
				if ( !enemiesAroundMe.Contains(other) || !behavior.Fsm.ActiveStateName.Equals( CHASE ) ) {
					return;
				}
				if ( m_input.myOpponent != null && m_input.myOpponent.Equals( other.gameObject ) && other.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value ) {
					behavior.Fsm.Event( ON_PLAYER_ATTACK_RANGE );
				}
			} else {
				AttributesController targetAttributes = other.GetComponent<AttributesController>();
				// Colliders without an AttributesController, invisible targets, and a missing FSM
				// are ignored.
				if (!targetAttributes || targetAttributes.isInvisible || !behavior)
					return;

				if(attributes.returningToAltar){
					attributes.mantainOpponent = false;
					return;
				}

				// A kept last opponent is restored and attacked at once, and the flag is cleared
				// so this happens only once.
				if(attributes.mantainOpponent && attributes.myLastOpponent != null && !attributes.returningToAltar){
					behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value = attributes.myLastOpponent;
					if (m_input != null) m_input.myOpponent = attributes.myLastOpponent;
					behavior.Fsm.Event(ON_PLAYER_ATTACK_RANGE);
					attributes.SetOpponentFeedback(attributes.myLastOpponent.transform);
					attributes.mantainOpponent = false;
					return;
				}

				if (behavior.ActiveStateName == IDLE || behavior.ActiveStateName == CHASE) {

					otherGameObject = other.gameObject;
					otherLayer = otherGameObject.layer;
					if (otherLayer == enemyUnitLayer || otherLayer == enemyStructureLayer) {
						FsmBool isValid = targetAttributes.behavior.FsmVariables.GetFsmBool(IS_VALID);
						FsmGameObject opponent = behavior.FsmVariables.GetFsmGameObject(OPPONENT);
						if (isValid.Value) {
							// Attack state - first opponent
							if (opponent.Value == null && behavior.ActiveStateName == IDLE) {
								distance = 100000;
								nextTarget = null;
								enemiesAroundMe.AddRange(Physics.OverlapSphere(myParent.position,_collider.radius));
								for(int i = 0; i < enemiesAroundMe.Count; i++){
									colGO = enemiesAroundMe[i].gameObject;
									if (colGO.layer == enemyUnitLayer || colGO.layer == enemyStructureLayer) {
										if( colGO.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value ) {
											tmpDist = Vector3.Distance(colGO.transform.position, myParent.position);
											if (tmpDist < distance ) {
												distance = tmpDist;
												nextTarget = colGO;
											}
										}
									}
								}
								// The pick is checked again before it is written to the FSM and
								// the input controller.
								if(nextTarget != null && behavior.ActiveStateName == IDLE && nextTarget.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value && nextTarget.layer != deathLayer && !attributes.returningToAltar){
									opponent.Value = nextTarget;
									if (m_input != null) m_input.myOpponent = nextTarget;
									behavior.Fsm.Event(ON_PLAYER_ATTACK_RANGE);
									attributes.SetOpponentFeedback(opponent.Value.transform);
								}
							// Chase state - opponent already targeted
							} else if (opponent.Value == other.gameObject && behavior.ActiveStateName == CHASE && !attributes.returningToAltar) {
								// This collider is already being chased, so reaching it resets the
								// quit timer and switches to attack range.
								tmpTimeToQuitChase = 0;
								behavior.Fsm.Event(ON_PLAYER_ATTACK_RANGE);
							}
						} else if (opponent.Value == otherGameObject) {
							attributes.DisableOpponentFeedback();
							behavior.Fsm.Event("InvalidOpponent");
							attributes.target.transform.position = attributes.transform.position;
							attributes.GetComponent<Interaction_Chase>().SetChaseTarget(attributes.target);
						}
					}
				} else {
					enemiesAroundMe.Clear();
				}
			}
		}
	}
}
