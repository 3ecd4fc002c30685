/*
 * Runs the same timed teleport as a level-scaled item. timeToFinish is chosen by the Skill's
 * indexLevel, SkillPass1 tweens the hero to its destination, CompleteTeleport restores the hero,
 * and ResetScript returns the effects and clears isUsed. It also applies a passive buff, once per
 * hero slot, to the local player's heroes taken from InputController.myHeroes. StartMe is a second
 * initialiser: it sets Skill's hero to the first of those heroes. SetUserHero is still needed to
 * set heroTransform for the teleport.
 */
using UnityEngine; 


/// <summary>
/// Script para gerenciar item de teleport
/// </summary>
public class ItemTeleportHeroBuffPassive : MonoBehaviour{

    #region Private variables
    private GameObject hero;
    private Transform heroTransform;
    private Skill skill;
	private SkillPosition skillPosition;
	private int skillIndex;
	private int team;
	AttributesController heroAtt;
	Transform myTransform;
	private bool isUsed;
	Vector3 disposePosition;
	/// <summary>
	/// Computed in SkillPass1 and used again in CompleteTeleport to snap the hero to the
	/// destination.
	/// </summary>
	Vector3 teleportTarget;
    #endregion
    #region Public variables
    public Color FXColor;
    public Transform FX1;
    public Transform FX2;
    public Animation animatedFX;
	public float timeToActivate = 1;
	public float movementTime = .25f;
    /// <summary>
    /// Indexed by skill.indexLevel, so it needs an entry for each level reached, or ActivateSkill
    /// throws IndexOutOfRangeException.
    /// </summary>
    public float[] timeToFinish;
    public bool isTowngate;
    /// <summary>
    /// Set when the hero was invincible before activation, so CompleteTeleport leaves that
    /// invincibility in place.
    /// </summary>
    private bool alreadyInvi;
    #endregion
    #region Private constants
    private const string PLAY = "Play";
    private const string ACTIVATE = "Activate";
    private const string DEACTIVATE = "Deactivate";
    private const string SKILL_PASS_1 = "SkillPass1";
    private const string ON_UPDATE = "onupdate";
    private const string ON_COMPLETE = "oncomplete";
    private const string UPDATE_POSITION = "UpdatePosition";
    private const string COMPLETE_TELEPORT = "CompleteTeleport";
    private const string TIME = "time";
    private const string DELAY = "delay";
    private const string EASE_TYPE = "easeType";
    private const string FROM = "from";
    private const string TO = "to";
    #endregion
    #region MonoBehaviour Functions
    void Start(){
		skillPosition = GetComponentInChildren<SkillPosition>();
        skill = GetComponent<Skill>();
        hero = skill.hero;
        myTransform = transform;
        disposePosition = new Vector3(0, -6000, 0);

		if(FX1 != null){
            FX1.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", FXColor);
        }
		if(FX2 != null){
			FX2.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", FXColor);
		}
        if(animatedFX != null){
            animatedFX.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", FXColor);
        }
    }
    #endregion
	public void SetUserTeam(int userTeam){
		team = userTeam;
	}

    public void SetUserHero(GameObject userHero){
        hero = userHero;
        heroTransform = hero.transform;
    }

	public void ActivateSkill(int indexSkill){
		if (isUsed) return;
		isUsed = true;
		skillIndex = indexSkill;
		skillPosition.SetPositions();
        animatedFX.Play();
        // The move begins after timeToActivate; the cooldown and reset below use the level's
        // duration.
        Invoke(SKILL_PASS_1, timeToActivate);
		//Confirma ativação
		ItemManager.instance.ConfirmItemActivation(team, skillIndex);
		//Set Cooldown
		Invoke("ResetScript", timeToFinish[skill.indexLevel] + timeToActivate + movementTime);
		// With indexLevel 1 and timeToFinish {2, 3}, the reset comes at 3 + 1 + 0.25 = 4.25 s and
		// the cooldown lasts 4.35 s.
		ItemManager.instance.SetCooldown(team, skillIndex, timeToFinish[skill.indexLevel] + timeToActivate + movementTime + 0.1f);
		// The Rigidbody stays kinematic during the charge, so physics does not move the hero.
		hero.GetComponent<Rigidbody>().isKinematic = true;
		heroAtt = hero.GetComponent<AttributesController>();
		alreadyInvi = false;
		if (heroAtt.isInvincible) alreadyInvi = true;
		if (!alreadyInvi) heroAtt.isInvincible = true;
	}

	/// <summary>
	/// This iTween onupdate callback moves the hero to each interpolated position.
	/// </summary>
	private void UpdatePosition(Vector3 newPosition){
		heroTransform.position = newPosition;
	}
	private void CompleteTeleport(){
		// Invincibility is removed only if it was granted at activation.
		if (!alreadyInvi) heroAtt.isInvincible = false;
		alreadyInvi = false;
        FX2.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
        if(! isTowngate){
            if(skill.sounds[0] != null){
                AudioManager.instance.Play(GetComponent<AudioSource>(), skill.sounds[0], false);
            }
        }else if(heroAtt.respawAudio != null){
            AudioManager.instance.Play(heroAtt.soundEffect, heroAtt.respawAudio, false);
        }
        // Physics is restored unless the hero is on the Morto layer.
        if(hero.layer != LayerMask.NameToLayer("Morto")) hero.GetComponent<Rigidbody>().isKinematic = false;
        heroAtt.ActiveHeroRenderer(true);
        // The hero is snapped onto teleportTarget, then the chase target is reassigned and moved
        // to the hero.
        heroTransform.position = teleportTarget;
        hero.GetComponent<Interaction_Chase>().SetChaseTarget(hero.GetComponent<AttributesController>().target);
        hero.GetComponent<AttributesController>().target.transform.position = heroTransform.position;
    }

	public void SkillPass1(){
        // FX1 is unparented so the departure effect stays where the hero started.
        FX1.parent = null;
		FX1.position = heroTransform.position;
        FX1.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		if(hero.layer != LayerMask.NameToLayer("Morto")) hero.GetComponent<Rigidbody>().isKinematic = false;
		heroAtt.ActiveHeroRenderer(false);
        //target position
		if(isTowngate){
            teleportTarget = skill.heroAttributes.behavior.Fsm.GetFsmGameObject("SpawnPoint").Value.transform.position;
        }else{
            // Outside the towngate case, the destination is this object's x and z at height 0.
            teleportTarget = new Vector3(transform.position.x, 0, transform.position.z);
        }
        //Pass Position Update
        iTween.ValueTo(gameObject, iTween.Hash(FROM, heroTransform.position, 
		                                       TO, teleportTarget, 
		                                       TIME, movementTime, 
		                                       EASE_TYPE, iTween.EaseType.linear,
		                                       ON_UPDATE, UPDATE_POSITION,
		                                       ON_COMPLETE, COMPLETE_TELEPORT
		));

		// FX2 is placed at the destination now and activated by CompleteTeleport.
		FX2.position = teleportTarget;

		hero.GetComponent<Interaction_Chase>().SetChaseTarget(hero.GetComponent<AttributesController>().target);
		hero.GetComponent<AttributesController>().target.transform.position = heroTransform.position;

		skill.exitSkillState = true;
	}
    private void ResetScript()
    {

		//Reabilita teleport
		isUsed = false;
		//Destinar as particulas
        myTransform.position = new Vector3(5000, 0, 0);
        skill.exitSkillState = true;
        FX1.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        FX1.parent = myTransform;
        // Effects are parked under this object at disposePosition, ready to be detached on the
        // next use.
        FX1.localPosition = disposePosition;
        FX2.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        FX2.parent = myTransform;
        FX2.localPosition = disposePosition;
        // Cancels any pending invokes, then resets Skill.
        CancelInvoke();
        skill.ResetScriptz();
    }
    /// <summary>
    /// Fills the same component references as Start, but assigns the first local hero to the Skill
    /// instead of reading it. It does not set heroTransform or disposePosition.
    /// </summary>
    private void StartMe(){
        skill = GetComponent<Skill>();
        skill.hero = InputController.instance.myHeroes[0].gameObject;
        skillPosition = GetComponentInChildren<SkillPosition>();
        myTransform = transform;
    }
    /// <summary>
    /// One flag per hero slot 0 to 2; an index outside that range throws IndexOutOfRangeException.
    /// </summary>
    private bool[] isPassiveActive = new bool[3];

    public void ActivatePassive(int index){
        // Prevents stacking the same passive on the same hero slot twice.
        if(isPassiveActive[index]) return;
        isPassiveActive[index] = true;
        skill.ApplyEffectBuffAgent(InputController.instance.myHeroes[index].gameObject);
        // Both effects are applied to the hero in that slot, using the Skill's buff and
        // current-agent paths.
        skill.ApplyEffectCurrentAgent(InputController.instance.myHeroes[index].gameObject);
    }
    private void DeactivatePassive(int index){
        skill.RemoveBuff(InputController.instance.myHeroes[index].gameObject);
        // Clearing the flag after the buff is removed lets ActivatePassive apply the passive to
        // this slot again.
        isPassiveActive[index] = false;
    }
}
