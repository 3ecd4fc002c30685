/*
 * Runs a three-phase skill as a small state machine: currentPass names the phase and
 * fSkillPassDuration, zeroed on each change, times it. ActivateSkill marks the skill in use,
 * attaches enemyEffectPivot to the opponent and plays the first spike animation; it uses
 * references that StartMe caches. 0.5 s later SkillPass2 stuns the opponent, applies the effect
 * and tweens the opponent toward the hero's skillTarget. 1.4 s after that, Final plays the second
 * animation at the opponent and applies the effect again. 0.5 s later ToFinish resets the script
 * and sets the cooldown, and while in use Update turns the hero to face the opponent.
 */
using UnityEngine;

public class GiantEnrageLand : MonoBehaviour
{
    /// <summary>
    /// Each phase handler sets the next phase, in the order Activated, SkillPass2, Final.
    /// </summary>
    private enum SkillPass
    {
        Activated,
        SkillPass2,
        Final
    }
	GameObject hero;
    float timeToSkill = 0;
	bool isUsed;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
    private int skillIndex = -1;
	
    public float[] cooldown;

    float timeSkillPass2 = 0.5f;
    /// <summary>
    /// Final comes 1.4 s after SkillPass2, which is 1.9 s after activation.
    /// </summary>
    float timeFinal = 1.0f + 0.4f;
	
	Vector3 targetPosition;
	AttributesController heroAttributesController;	
	Animation heroAnimation;
	[SerializeField] Animation skillAnimation, skillAnimation2;
	GameObject myOpponent;
	Transform skillTarget;

	bool bStarted;
    public GameObject enemyEffectPivot;

    float fSkillPassDuration;
    SkillPass currentPass;
    private bool bStartedTrails, bFinishedTrails, bFinished;
    private readonly float timeToFinish = 0.5f;

	/// <summary>
	/// Inicializa as variáveis
	/// </summary>	
	void StartMe ()
	{
		if (!bStarted) {
			skillTargets = GetComponentInChildren<SkillTargets> ();
			skillPosition = GetComponentInChildren<SkillPosition> ();
            // These settings control the 3D falloff of the source PlayAudio uses: attenuation runs
            // between 3 and 22 units.
            skillPosition.GetComponent<AudioSource>().dopplerLevel = 1;
            skillPosition.GetComponent<AudioSource>().minDistance = 3;
            skillPosition.GetComponent<AudioSource>().maxDistance = 22;
			skill = GetComponent<Skill> ();
			hero = skill.hero;

			heroAttributesController = hero.GetComponent<AttributesController> ();
			heroAnimation = hero.transform.Find ("Graphics").GetComponent<Animation> ();

			// Both spike animations stay hidden until their phase turns them on.
			skillAnimation.gameObject.SetActive (false);
            skillAnimation2.gameObject.SetActive(false);
			skillTarget = hero.transform.Find ("skillTarget");

			bStarted = true;
		}
	}

	void Update ()
	{ 
		if (isUsed) {
			if (myOpponent != null && hero != null) {
				hero.transform.LookAt (myOpponent.transform);
			}
			// The duration is advanced only after the branch check, so a phase changes on the
			// first frame after its threshold.
			if (currentPass == SkillPass.Activated) {
                if (fSkillPassDuration >= timeSkillPass2)
                {
                    SkillPass2();
                }
			
			} else if (currentPass == SkillPass.SkillPass2) {
                if (fSkillPassDuration >= timeFinal)
                {
                    Final();
                }
            } else if (currentPass == SkillPass.Final)
            {
                if (fSkillPassDuration >= timeToFinish && !bFinished)
                {
                    ToFinish();
                }
            }
            fSkillPassDuration += Time.deltaTime;
		}
	}

	/// <summary>
	/// Ativa a técnica
	/// </summary>	
	public void ActivateSkill (int indexSkill)
	{
		//Caso a skill já tenha sido usada, o script deverá ignorar essa chamada.
		if (isUsed)
			return;
		
		//Caso o índice passado seja diferente do da skill
		//a skill deverá ignorar essa chamada
		if (indexSkill != skill.indexSkill)
			return;
		
		// The skill is marked as using at once, and isUsed blocks any further activation.
		hero.GetComponent<SkillController> ().skillState [indexSkill] = SkillController.state.Using;	
		isUsed = true;
		
		skillPosition.SetPositions ();
		skillTargets.SetCanUseSkill (true);

		
		heroAnimation.CrossFade ("skill4");
		
		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3 (targetPosition.x, 0, targetPosition.z);

		hero.GetComponent<Rigidbody> ().isKinematic = true;

        // myOpponent is read once here and used by every later phase.
        myOpponent = skillPosition.myOpponent;
        // The effect goes to the opponent's feet pivot when one is set, otherwise to its root; its
        // local position is zeroed below so it sits on that parent.
        if (myOpponent.GetComponent<AttributesController>().PivotFeet == null)
        {
            enemyEffectPivot.transform.parent = myOpponent.transform;
        }
        else
        {
            enemyEffectPivot.transform.parent = myOpponent.GetComponent<AttributesController>().PivotFeet;
        }
        skillAnimation.gameObject.SetActive(true);
		// Stop before Play restarts the clip from its start even if it is still playing from an
		// earlier use.
		skillAnimation.Stop ();
		skillAnimation.Play ("spikes_skill4");
        enemyEffectPivot.transform.localPosition = Vector3.zero;
        fSkillPassDuration = 0;
        currentPass = SkillPass.Activated;        
	}
	
	public void SkillPass2 ()
	{
        fSkillPassDuration = 0;
        currentPass = SkillPass.SkillPass2;
        PlayAudio(0);
        StunEffect(myOpponent.GetComponent<AttributesController>());

        // The opponent is pulled linearly from its current position to skillTarget over 1.5 s. The
        // pull ends before ResetScript, which comes 1.9 s after this pass.
        iTween.ValueTo(
			gameObject,
			iTween.Hash(
			"from", myOpponent.transform.position,
			"to", skillTarget.position,
			"time", 1.5f,
			"onupdate", "UpdatePosition",
			"easetype", iTween.EaseType.linear
			)
			);
		
		// This is the first effect application; Final applies it again 0.1 s after it runs.
		skill.ApplyEffectCurrent ();
	}
	
	void Final ()
	{	
		skillAnimation.Stop ();
		skillAnimation.gameObject.SetActive (false);
        PlayAudio(1);

        currentPass = SkillPass.Final;
        fSkillPassDuration = 0;
        heroAnimation.CrossFade("skill2");
        // The delayed call is scheduled on the Skill component, so it runs 0.1 s later on that
        // component.
        skill.Invoke("ApplyEffectCurrent", 0.1f);

        skillAnimation2.Stop();
        skillAnimation2.gameObject.SetActive(true);
        // The second animation is placed at the opponent's position at this moment and does not
        // follow it afterwards.
        skillAnimation2.transform.parent.position = myOpponent.transform.position;
        skillAnimation2.Play("spikes_skill4_2", PlayMode.StopSameLayer);
    }

	/// <summary>
	/// Atualiza a posição da barreira
	/// </summary>
	/// <param name="newPosition">Nova Posição</param>
	void UpdatePosition (Vector3 newPosition)
	{

		// Invincibility is checked on every tween step, so an opponent that becomes invincible
		// stops being pulled; steps after ResetScript are ignored too.
		if (isUsed && !myOpponent.GetComponent<AttributesController> ().isInvincible) {
			myOpponent.transform.position = newPosition;
		}
	}

    /// <summary>
    /// Estuna os oponentes
    /// </summary>
    /// <param name="agent">Agente que receberá o efeito</param>
    void StunEffect(AttributesController agent)
    {
        // Opponents in any of these behaviour states are not stunned.
        if (agent.behavior.ActiveStateName == "Waiting Respawn" ||
            agent.behavior.ActiveStateName == "Dead" ||
            agent.behavior.ActiveStateName == "Zero HP" ||
            agent.behavior.ActiveStateName == "Spawn" ||
            agent.behavior.ActiveStateName == "Check Idle" ||
            agent.behavior.ActiveStateName == "start")
            return;

        if (agent.isInvisible)
            return;

        // Only opponents that are off the Morto layer and not invincible are stunned.
        if (agent.gameObject.layer != LayerMask.NameToLayer("Morto") &&
            !agent.isInvincible)
        {
            if (agent.behavior.ActiveStateName == "Skill")
            { 
                // An opponent in the middle of a skill gets ResetScript sent to the skill at its
                // indexSkill value; in the skill classes here that ends a running skill before the
                // stun.
                agent.GetComponent<SkillController>().skill[agent.behavior.Fsm.GetFsmInt("indexSkill").Value].SendMessage("ResetScript");
            }
            // The stun time of 2.6 s is stored before ToStun fires, so the stun state can read it.
            agent.behavior.Fsm.GetFsmFloat("stunTime").Value = 2.6f;
            agent.behavior.Fsm.Event("ToStun");
        }
    }
    void ToFinish()
    {
        // exitSkillState is set before ResetScript clears isUsed.
        bFinished = true;
        skill.exitSkillState = true;
        ResetScript();
    }

    void PlayAudio (int index)
    {
        if (skill.sounds[index] != null)
        {
            // Sound plays through skillPosition's source, which StartMe configures, with false as
            // the third argument.
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[index], false);
        }
    }

	/// <summary>
	/// Reinicia o script
	/// </summary>
	void ResetScript ()
	{
		if (isUsed) {
			skillAnimation.gameObject.SetActive (false);
            skillAnimation2.gameObject.SetActive(false);

            fSkillPassDuration = 0;

            bStartedTrails = false;
            bFinished = false;
            bFinishedTrails = false;
            enemyEffectPivot.transform.parent = transform;
            // The pivot is returned to this object and both offsets are zeroed, so the next
            // activation starts clean.
            enemyEffectPivot.transform.localPosition = skillAnimation2.transform.parent.localPosition = Vector3.zero;
            transform.position = new Vector3(5000, 0, 0);
			isUsed = false;		
			
			heroAttributesController.SetCooldown (skill.indexSkill, cooldown [skill.indexLevel]);
						
            skill.ResetScriptz();
		} else {
			skill.FailSKill ();
		}
	}
}
