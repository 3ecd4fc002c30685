/*
 * Places a skill's parent object in the world and drives the hero's PlayMaker FSM through aiming,
 * range checks and release. A touch point goes to SetSkillLocationTarget, SetSkillOpponentTarget
 * or SetSkillRotationTarget, depending on the position type. Each of these writes the skill object
 * and indexSkill into the FSM, then raises FinishAnticipation, or OutOfSkillRange when the aim is
 * past skillRange. While out of range, FixedUpdate watches the hero close in on the FSM target and
 * sends OnSkillRange, while a new touch seen in Update fails the skill. SetPositions puts the
 * parent at its start point, and Update then keeps it on the hero, attaches it to an opponent, or
 * moves it as a wave after StartWave.
 */
using UnityEngine;

public class NetSkillPosition : MonoBehaviour {
	/// <summary>
	/// hero comes from skill.hero in Start or from SetTargets; target is the FSM "target" object
	/// the hero walks toward while out of range, or a new object made by SetTarget.
	/// </summary>
	GameObject hero, target;
	/// <summary>
	/// While true, Update raycasts the touch each frame to aim; the Set...Target methods clear it
	/// unless the skill is an item.
	/// </summary>
	public bool canUseSkill;
	NetSkill.typePosition positionType;
	
	Camera cameraGUI;
	NetSkill skill;
	/// <summary>
	/// Aim point: SetPositions reads it for Opponent and Local, and WaveLocal looks at it.
	/// </summary>
	public Vector3 tmpLocation;
	public Transform myParent;
	/// <summary>
	/// parent is the opponent the skill follows while isParent is set; myOpponent is the nearest
	/// valid enemy found by SetSkillOpponentTarget.
	/// </summary>
	public GameObject parent, myOpponent;
	public bool isParent;
	/// <summary>
	/// Set when the aim is past skillRange; cleared on arrival in FixedUpdate, by a new touch in
	/// Update (which fails the skill), or by SetOutOfRange(false).
	/// </summary>
	private bool isOutOfRange;
	
	private float distance;
	private float tmpDist;
	
	private int blueSideLayer, redSideLayer, obstaculoLayer, guiLayer, tempLayer;
	
	public bool isWaveMoving, updatePosition;
	
	Collider[] objectsAroundMe;
	RaycastHit hit;
	Ray ray;
	Ray rayHUD;
	
	private const string CURRENT_SKILL = "currentSkill";
	private const string FINISH_ANTICIPATION = "FinishAnticipation";
	private const string IS_VALID = "isValid";
	
	/// <summary>
	/// FSM bool of the followed opponent, or of the hero for HeroStay; Update drops parent when it
	/// reads false on the player's side.
	/// </summary>
	HutongGames.PlayMaker.FsmBool isValid;
	
	/// <summary>
	/// Seconds a straight wave has moved; reset by SetPositions and StopWave.
	/// </summary>
	float waveTimer;
	
	/// <summary>
	/// Clears targeting state only; isOutOfRange, tmpLocation and the wave flags keep their values.
	/// </summary>
	public void ResetScript() {
		target = null;
		canUseSkill = false;
		parent = null;
		isParent = false;
	}
	
	public void SetPositionType(NetSkill.typePosition _positionType) {
		positionType = _positionType;
	}
	
	public void SetTargets (GameObject _target, GameObject _hero) {
		target = _target;
		hero = _hero;
	}
	
	/// <summary>
	/// Needs a NetSkill on the parent object; cameraGUI stays null when the scene has no object
	/// named GUICamera.
	/// </summary>
	void Start () {
		myParent = transform.parent;
		skill = transform.parent.GetComponent<NetSkill>();
		positionType = skill.positionType;
		
		hero = skill.hero;
		
		if (GameObject.Find ("GUICamera") != null) {
			cameraGUI = GameObject.Find ("GUICamera").GetComponent<Camera> ();
		}
		
		blueSideLayer = LayerMask.NameToLayer ("BlueSide");
		redSideLayer = LayerMask.NameToLayer ("RedSide");

		obstaculoLayer = LayerMask.NameToLayer("Obstaculo");

		guiLayer = LayerMask.NameToLayer("GUI");

		// Parks the parent far from play until SetPositions places it.
		myParent.transform.position = new Vector3(-5000.0f, -5000.0f, -5000.0f);
	}	
	
	/// <summary>
	/// For HeroLocal only the local player's hero informs its FSM; HeroStay informs it whenever a
	/// behavior exists, caches isValid and sets updatePosition so Update keeps the parent on the
	/// hero.
	/// </summary>
	public void SetHeroPosition() {
		if(positionType == NetSkill.typePosition.HeroLocal) {
			if(!skill.isItem) {
				this.canUseSkill = false;
			}
			
			if(skill.hero.GetComponent<NetAttributesController>().isPlayer) {
				skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
				skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
				skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
			}
		} else if(positionType == NetSkill.typePosition.HeroStay) {
			this.updatePosition = true;
			this.canUseSkill = false;
			
			if(skill.heroAttributes.behavior != null) {
				isValid = skill.heroAttributes.behavior.Fsm.GetFsmBool(IS_VALID);
			}
			
			if(skill.heroAttributes.behavior != null) {
				skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
				skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
				skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
			}
		} 
	}
	
	void SetLocationTarget () {
		if(positionType == NetSkill.typePosition.Local) {
		} else if(positionType == NetSkill.typePosition.WaveLocal) {
			
		}
	}
	
	/// <summary>
	/// Returns at once while the hero's FSM is in the "Skill" state. Past skillRange, the FSM gets
	/// "OutOfSkillRange" and isOutOfRange stays set until the next touch fails the skill.
	/// </summary>
	public void SetSkillLocationTarget(Vector3 hitPos) {
		tmpLocation = hitPos;

		// tmpLocation is already stored, but no FSM event is raised while the hero is casting.
		if(skill.heroAttributes.behavior.ActiveStateName == "Skill") {
			return;
		}
			// The hero faces its current target, not hitPos.
			skill.hero.transform.LookAt(skill.heroAttributes.target.transform);
			// Full 3D distance: hero at (0,0,0) and hit at (6,0,8) gives 10, so a skillRange of 8
			// takes the out-of-range branch.
			if(Vector3.Distance(skill.hero.transform.position, hitPos) > skill.skillRange) {
				if(!skill.isItem) {
					this.canUseSkill = false;
				}
				
				skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
				skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
				// The FSM's own target object is moved onto the hit so the hero can walk there;
				// FixedUpdate then measures against this object.
				target = skill.heroAttributes.behavior.FsmVariables.GetFsmGameObject("target").Value;
				target.transform.position = hitPos;
				isOutOfRange = true;
				skill.heroAttributes.behavior.Fsm.Event("OutOfSkillRange");
				skill.SetDidFinishAnticipation(true);
			} else {
				tmpLocation = hitPos;
				
				if(!skill.isItem) {
					this.canUseSkill = false;
				}
				
				skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
				skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
				skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
				skill.SetDidFinishAnticipation(true);
				
				
				// Besides the local FSM event, the same event also goes through
				// NetFSMWrapper.NetEvent.
				skill.heroAttributes.GetComponent<NetFSMWrapper>().NetEvent(FINISH_ANTICIPATION);
				
				skill.HideFeedback();
			}
	}
	
	void SetOpponentTarget () {
		if(positionType == NetSkill.typePosition.Opponent) {
		} else if(positionType == NetSkill.typePosition.WaveOpponent) {
			
		}
	}
	
	/// <summary>
	/// Picks the nearest enemy within 0.5 units of the hit; distance starts at 100000 so the first
	/// candidate always wins the first comparison. With enemies 0.2 and 0.4 away, the 0.2 one is
	/// chosen.
	/// </summary>
	public void SetSkillOpponentTarget (Vector3 hit) {
			distance = 100000.0f;
			myOpponent = null;
			
			// A red hero hunts the blue layer; a hero on any other layer hunts red.
			if(hero.layer == redSideLayer) {
				tempLayer = blueSideLayer;
			} else {
				tempLayer = redSideLayer;
			}
			
			objectsAroundMe = Physics.OverlapSphere(hit, .5f);
			foreach(Collider enemy in objectsAroundMe) {
				NetAttributesController att = enemy.GetComponent<NetAttributesController>();
				
				PlayMakerFSM enemyBehaviour;
				
				if(att != null) {
					enemyBehaviour = att.behavior;
				} else {
					enemyBehaviour = null;
				}
				
				if(enemy.gameObject.layer == tempLayer) {
						// Candidates need a NetAttributesController with a behavior whose isValid
						// is true.
						if(enemyBehaviour != null && enemyBehaviour.FsmVariables.GetFsmBool(IS_VALID).Value) {
								tmpDist = Vector3.Distance(hit, enemy.transform.position);
								
								if(tmpDist < distance) {
									distance = tmpDist;
									myOpponent = enemy.gameObject;
								}
						}
				}
			}
			
			if(myOpponent != null) {
				// A chosen opponent on the "Morto" layer, or one that is invisible or invincible,
				// is discarded without falling back to the next nearest.
				if(myOpponent.layer == LayerMask.NameToLayer("Morto") || myOpponent.GetComponent<NetAttributesController>().isInvisible || myOpponent.GetComponent<NetAttributesController>().isInvincible) {
					myOpponent = null;
				}
			}
			
			if(!skill.isItem) {
				this.canUseSkill = false;
			}
			
			// No opponent fails the skill and ends any pending chase.
			if(myOpponent == null) {
				skill.FailSKill();
				
				isOutOfRange = false;
			} else {
				skill.opponent = myOpponent;
				
				// Range is measured from the opponent to the hero, not from the hit point.
				if(Vector3.Distance(myOpponent.transform.position, skill.hero.transform.position) > skill.skillRange) {
					skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
					skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
				
					skill.SetDidFinishAnticipation(true);
					
					tmpLocation = myOpponent.transform.position;
					parent = myOpponent;
					isValid = parent.GetComponent<NetAttributesController>().behavior.Fsm.GetFsmBool(IS_VALID);
					// FixedUpdate moves this FSM target onto myOpponent each physics step, so the
					// chase follows a moving enemy.
					target = skill.heroAttributes.behavior.FsmVariables.GetFsmGameObject("target").Value;
					isOutOfRange = true;
					skill.heroAttributes.behavior.Fsm.Event("OutOfSkillRange");
					skill.heroAttributes.GetComponent<NetFSMWrapper>().NetEvent("OutOfSkillRange");
				} else {
					if(!skill.isItem) {
						this.canUseSkill = false;
					}
				
					skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
					skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
					skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
					skill.SetDidFinishAnticipation(true);
					skill.heroAttributes.GetComponent<NetFSMWrapper>().NetEvent(FINISH_ANTICIPATION);
					
					tmpLocation = myOpponent.transform.position;
					parent = myOpponent;
					isValid = parent.GetComponent<NetAttributesController>().behavior.Fsm.GetFsmBool(IS_VALID);
					skill.HideFeedback();
				}
			}
	}

	/// <summary>
	/// Call after aiming, since Opponent and Local read tmpLocation. Opponent and WaveOpponent set
	/// isParent so Update follows parent; WaveRotation copies the hero's rotation and WaveLocal
	/// faces tmpLocation, and both reset waveTimer so the wave runs a full waveDuration after
	/// StartWave.
	/// </summary>
	public void SetPositions() {
		if(positionType == NetSkill.typePosition.HeroStay) {
			if(hero == null) {
				return;
			} else {
				myParent.position = skill.hero.transform.position;
			}
		} else if(positionType == NetSkill.typePosition.HeroLocal) {
			myParent.position = skill.hero.transform.position;
		} else if(positionType == NetSkill.typePosition.HeroStay) {
			myParent.position = skill.hero.transform.position;
			isParent = true;
			updatePosition = true;
		} else if(positionType == NetSkill.typePosition.Opponent) {
			myParent.position = tmpLocation;
			isParent = true;
		} else if(positionType == NetSkill.typePosition.Local) {
			myParent.position = tmpLocation;
		} else if(positionType == NetSkill.typePosition.WaveOpponent) {
			myParent.position = skill.hero.transform.position;
			isParent = true;
		} else if(positionType == NetSkill.typePosition.WaveRotation) {
			myParent.position = skill.hero.transform.position;
			myParent.transform.rotation = hero.transform.rotation;
			
			waveTimer = 0.0f;
		} else if(positionType == NetSkill.typePosition.WaveLocal) {
			myParent.position = skill.hero.transform.position;
			myParent.LookAt(tmpLocation);
			waveTimer = 0.0f;
		}
	}
	
	void SetRotationTarget () {
		if(positionType == NetSkill.typePosition.HeroStay || positionType == NetSkill.typePosition.WaveRotation) {
			if(hero.GetComponent<NetAttributesController>().isPlayer) {
				if(positionType == NetSkill.typePosition.HeroStay || positionType == NetSkill.typePosition.WaveRotation) {
					if(!hero.GetComponent<NetAttributesController>().isPlayer) {
						if(!skill.isItem) {
							this.canUseSkill = false;
						}
						
						tmpLocation = new Vector3(tmpLocation.x, 0.0f, tmpLocation.z);
						
						skill.SetDidFinishAnticipation(true);
						base.GetComponent<NetSkillTargets>().SetCanUseSkill(true);
						
						skill.heroAttributes.behavior.Fsm.GetFsmGameObject("currentSkill").Value = transform.parent.gameObject;
						skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
						skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
					}
				}
			}
		}
	}
	
	public void SetSkillRotationTarget (Vector3 hit) {
		// The hero turns to the aim, flattened to the ground, so the wave leaves toward it.
		tmpLocation = new Vector3(hit.x, 0.0f, hit.z);
		skill.hero.transform.LookAt(tmpLocation);
		// Without limitedWaveRange the last branch releases the skill at once, at any distance.
		if(skill.limitedWaveRange) {
		// Distance uses the unflattened hit, but target is placed at the flattened point.
		if(Vector3.Distance(skill.hero.transform.position, hit) > skill.skillRange) {
			if(!skill.isItem) {
				this.canUseSkill = false;
			}
			
			skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
			skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
			target = skill.heroAttributes.behavior.FsmVariables.GetFsmGameObject("target").Value;
			target.transform.position = tmpLocation;
			
			isOutOfRange = true;
			skill.heroAttributes.behavior.Fsm.Event("OutOfSkillRange");
			skill.heroAttributes.GetComponent<NetFSMWrapper>().NetEvent("OutOfSkillRange");
			skill.SetDidFinishAnticipation(true);
		} else {
			if(!skill.isItem) {
				this.canUseSkill = false;
			}
			
			skill.SetDidFinishAnticipation(true);
			// NetSkillTargets hands its collected team lists to the skill before the FSM gets
			// FinishAnticipation.
			base.GetComponent<NetSkillTargets>().SetCanUseSkill(true);
			
			skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
			skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
			skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
			skill.heroAttributes.GetComponent<NetFSMWrapper>().NetEvent(FINISH_ANTICIPATION);
			skill.HideFeedback();
		}
	} else {
		Debug.Log("EH AQUI MESMO QUE DEVERIA ENTRAR");
		if(!skill.isItem) {
				this.canUseSkill = false;
			}
			
			skill.SetDidFinishAnticipation(true);
			base.GetComponent<NetSkillTargets>().SetCanUseSkill(true);
			
			skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
			skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
			skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
			skill.heroAttributes.GetComponent<NetFSMWrapper>().NetEvent(FINISH_ANTICIPATION);
			skill.HideFeedback();
	}
	}
	
	void Update () {
		// Nothing runs until the skill has its hero attributes.
		if(skill.heroAttributes == null) {
			return;
		}
		
		if(positionType == NetSkill.typePosition.HeroStay) {
		} else if(positionType == NetSkill.typePosition.WaveRotation) {
		}
		
		if(updatePosition) {
			myParent.transform.position = skill.hero.transform.position;
		}
		
		// WaveOpponent homes at waveSpeed, other types snap onto parent every frame; waveSpeed 10
		// with a smoothDeltaTime of 0.02 moves 0.2 units per frame.
		if(isParent) {
			if(parent != null) {
				if(positionType == NetSkill.typePosition.WaveOpponent) {
					// A homing wave snaps onto its target once within waveMinDistance.
					if(isWaveMoving) {
						if(Vector3.Distance(myParent.position, parent.transform.position) <= skill.waveMinDistance) {
							myParent.position = parent.transform.position;
							isWaveMoving = false;
						} else {
							myParent.LookAt(parent.transform);
							myParent.Translate(myParent.forward * (skill.waveSpeed * Time.smoothDeltaTime), Space.World);
						}
					}
				} else {
					myParent.position = parent.transform.position;
				}
				
				// On the player's side an opponent whose isValid turns false is dropped, and the
				// next frame stops any wave.
				if(skill.hero.GetComponent<NetAttributesController>().isPlayer) {
					if(!isValid.Value) {
						parent = null;
					}
				}
			} else {
				isWaveMoving = false;
			}
		}
		
		// Straight waves run forward for waveDuration seconds (1.5 s at 60 fps is about 90
		// frames); other types stop moving unless they follow a parent.
		if(isWaveMoving) {
			if(positionType == NetSkill.typePosition.WaveRotation || positionType == NetSkill.typePosition.WaveLocal) {
				myParent.Translate((myParent.forward * skill.waveSpeed) * Time.smoothDeltaTime, Space.World);
				waveTimer += Time.deltaTime;
				
				if(waveTimer > skill.waveDuration) {
					isWaveMoving = false;
					waveTimer = 0.0f;
				}
			} else {
				if(!isParent) {
					isWaveMoving = false;
				}
			}
		}
		
		// A touch that hits the GUI layer within 10 units returns from Update, which also skips
		// the cancel check below for that frame.
		if(canUseSkill) {
		//Circle skillshot
		if(positionType == NetSkill.typePosition.Local || positionType == NetSkill.typePosition.WaveLocal) {
			rayHUD = cameraGUI.ScreenPointToRay(NetInputController.instance.TouchPosition());
			
			if(Physics.Raycast(rayHUD, out hit, 10.0f, (int)NetInputController.instance.skillMask)) {
				if(hit.transform.gameObject.layer == guiLayer) {
					return;
				}
				
				SetLocationTarget();
			} else {
				SetLocationTarget();
			}
		} else if(positionType == NetSkill.typePosition.HeroStay || positionType == NetSkill.typePosition.WaveRotation) {
			rayHUD = cameraGUI.ScreenPointToRay(NetInputController.instance.TouchPosition());
			
			if(Physics.Raycast(rayHUD, out hit, 10.0f, (int)NetInputController.instance.skillMask)) {
				if(hit.transform.gameObject.layer == guiLayer) {
					return;
				}
			}
			SetRotationTarget();
		} else if(positionType == NetSkill.typePosition.Opponent || positionType == NetSkill.typePosition.WaveOpponent) {
				rayHUD = cameraGUI.ScreenPointToRay(NetInputController.instance.TouchPosition());
				
				if(Physics.Raycast(rayHUD, out hit, 10.0f, (int)NetInputController.instance.skillMask)) {
					if(hit.transform.gameObject.layer == guiLayer) {
						return;
					}
				}
				
				SetOpponentTarget();
			}
		}
		
		// Touching again while waiting to get in range cancels the skill.
		if(isOutOfRange && NetInputController.instance.TouchStart()) {
			skill.FailSKill();
			isOutOfRange = false;
		}
	}
	
	/// <summary>
	/// While out of range, the hero walks toward the FSM target (an opponent's target follows it)
	/// and the skill goes on once it is within skillRange.
	/// </summary>
	void FixedUpdate () {
		if(isOutOfRange) {
			// Opponent types keep the FSM target on the opponent so the hero chases its current
			// position.
			if(positionType == NetSkill.typePosition.Opponent || positionType == NetSkill.typePosition.WaveOpponent) {
				if(myOpponent != null && target != null) {
					tmpLocation = myOpponent.transform.position;
					target.transform.position = tmpLocation;
				}
			}
			if(target == null) {
				return;
			}
			tmpDist = Vector3.Distance(skill.hero.transform.position, target.transform.position);
			// Inclusive: with skillRange 5, a hero exactly 5.0 away counts as in range.
			if(tmpDist <= skill.skillRange) {
				skill.heroAttributes.behavior.Fsm.Event("OnSkillRange");
				isOutOfRange = false;
				skill.HideFeedback();
			}
		}
	}
	
	public void StartWave() {
		isWaveMoving = true;
	}
	
	public void StopWave() {
		isWaveMoving = false;
		waveTimer = 0.0f;
	}
	
	public void SetOpponent (int id) {
	}
	
	public void SetTarget (Vector3 pos) {
		// Each call makes a new empty GameObject as the target.
		GameObject tempTarget = new GameObject();
		tempTarget.transform.position = pos;
		target = tempTarget;
	}
	
	/// <summary>
	/// Only the local player acts; false raises OnSkillRange and hides feedback, as arrival in
	/// FixedUpdate does.
	/// </summary>
	public void SetOutOfRange(bool rangeness) {
		if(!skill.heroAttributes.isPlayer) {
			return;
		}
		isOutOfRange = rangeness;
		if(rangeness) {
			skill.heroAttributes.behavior.Fsm.Event("OutOfSkillRange");
		} else {
			skill.heroAttributes.behavior.Fsm.Event("OnSkillRange");
			skill.HideFeedback();
		}
	}
	
	/// <summary>
	/// Logs which side received the aim, then stores it.
	/// </summary>
	public void SetTempLocation(Vector3 hit) {
		if(!skill.heroAttributes.isPlayer) {
			Debug.Log("Proxy recebeu tmpLocation" + hit);
		} else {
			Debug.Log("Onwer recebeu tmpLocation" + hit);
		}
		tmpLocation = hit;
	}
	
	/// <summary>
	/// Only the local player's FSM is told which skill and index are active.
	/// </summary>
	public void SetThisAsActiveSkill() {
		if(skill.heroAttributes.isPlayer) {
			skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = transform.parent.gameObject;
			skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
		}
	}
	
	/// <summary>
	/// Clears canUseSkill unless the skill is an item, then lets NetSkill fail the skill.
	/// </summary>
	public void FailSkill() {
		if(!skill.isItem) {
			this.canUseSkill = false;
		}
		
		skill.FailSKill();
	}
	
	public void FinishAnticipation() {
		skill.SetDidFinishAnticipation(true);
	}
	
	public void SetCanUseSkill(bool canUse) {
		canUseSkill = canUse;
	}
}
