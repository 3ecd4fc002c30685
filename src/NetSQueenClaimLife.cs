/*
 * Runs a timed life-claiming skill cast and marks the enemies it reaches. ActivateSkill starts the
 * hero animation. Update then uses a short stage clock to trigger SkillPass2, which fades in two
 * hero-attached effects and enables targeting. It compares a total clock with timeToEffect and
 * timeToFinish to end the skill state, fade the effects out and finally reset. While the cast is
 * active, SetTarget and SetTargetClient attach pooled effect transforms to enemies. StartMe must
 * run first to cache components and effect objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetSQueenClaimLife : MonoBehaviour {

	private enum SkillPass
	{
		Activated,
		SkillPass2,
		SkillPass3,
		SkillPass5,
	}

	private GameObject hero;
	private float timeToSkill = 0;
	private bool isUsed = false;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	/// <summary>
	/// One-shot guards so that SkillPass3, SkillPass4 and SkillPass5 each fire once per cast;
	/// ResetScript clears them.
	/// </summary>
	private bool didEffect = false, didEffect2 = false, didPass5 = false;
	private GameObject explosion;
	private GameObject explosion2;
	/// <summary>
	/// Set in the editor and measured on timeToSkill, the total cast time. With timeToFinish = 2,
	/// the fade-out starts after 2 s and SkillPass5 resets the skill after 3 s, once the 1 s fade
	/// has ended.
	/// </summary>
	public float timeToFinish;
	public float timeToEffect;
	public float[] cooldown;
	private Vector3 targetPosition;
	private NetAttributesController heroAttributesController;
	private Transform myTransform;
	private Animation heroAnimation;
	private TrailRenderer[] trailRenderer;
	/// <summary>
	/// Pooled effect transforms that SetTargetClient hands out in turn to marked targets.
	/// </summary>
	public List<Transform> FXTargets = new List<Transform>();
	private List<Transform> affectedTargets = new List<Transform>();
	private int fxIndex = 0;
	private bool bStarted = false;
	private int skillIndex = -1;
	private float fSkillPassDuration;
	private float timeSkillPass2 = 0.33f;
	private SkillPass currentPass;
	private bool bActivateSound = false;

	private void StartMe()
	{
		if (bStarted)
			return;

		bStarted = true;

		skillTargets = GetComponentInChildren<NetSkillTargets> ();

		skillPosition = GetComponentInChildren<NetSkillPosition> ();

		AudioSource audioSource = skillPosition.GetComponent<AudioSource> ();
		audioSource.dopplerLevel = 1;
		audioSource.minDistance = 3;
		audioSource.maxDistance = 22;

		skill = GetComponent ("NetSkill") as NetSkill;

		hero = skill.hero;

		heroAttributesController = hero.GetComponent ("NetAttributesController") as NetAttributesController;

		heroAnimation = hero.transform.Find ("Graphics").GetComponent<Animation> () as Animation;
		
		explosion = hero.transform.Find ("Graphics/claimlife_ball").gameObject;
		
		explosion2 = hero.transform.Find ("Graphics/claimlife_in").gameObject;

		myTransform = transform;

		didEffect = false;

		didEffect2 = false;

		didPass5 = false;
	}

	/// <summary>
	/// Rejects calls during a cast or for another slot, and marks the slot as Using for a player
	/// hero. It stores the slot index, which ResetScript later uses for the cooldown.
	/// </summary>
	public void ActivateSkill(int indexSkill)
	{
		if(isUsed)
			return;

		if(indexSkill != skill.indexSkill)
			return;

		if(hero.GetComponent<NetAttributesController> ().isPlayer) {
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		}

		fSkillPassDuration = 0.0f;
		currentPass = SkillPass.Activated;
		skillIndex = indexSkill;
		isUsed = true;
		heroAnimation["claimlife"].speed = 1;
		heroAnimation.CrossFade("claimlife");
	}

	/// <summary>
	/// Does nothing while hero is null. Otherwise it plays the first skill sound, flattens the
	/// target position to y = 0, fades the effects in from 0 to 0.5 over 0.5 s, shows and activates
	/// both hero effects and lets the targeting component accept targets.
	/// </summary>
	public void SkillPass2()
	{
		if (hero == null) {
			return;
		}
		fSkillPassDuration = 0.0f;
		currentPass = SkillPass.SkillPass2;

		if(skill.sounds[0]!=null)
			AudioManager.instance.Play(heroAttributesController.soundEffect, skill.sounds[0], false);

		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3(targetPosition.x, 0,targetPosition.z);

		#region updated effect

		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0.0f,
			"to", 0.5f,
			"time", 0.5f,
			"onupdate", "UpdateAlpha",
			"easetype",iTween.EaseType.linear
			));

		#endregion

		explosion.GetComponent<Renderer>().enabled=true;
		explosion.SendMessage("Activate");
		explosion2.GetComponent<Renderer>().enabled=true;
		explosion2.SendMessage("Activate");
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill (true);
	}

    /// <summary>
    /// Ends the hero's skill state and returns the hero to idle while the effects keep playing. It
    /// clears the affected list and parks this object, but isUsed stays true so the later fade and
    /// reset still run.
    /// </summary>
    private void SkillPass3()
    {
        fSkillPassDuration = 0.0f;
        currentPass = SkillPass.SkillPass3;
        didEffect = true;
        heroAnimation.CrossFade("idle");

        skill.exitSkillState = true;
        affectedTargets.Clear();
        myTransform.position = new Vector3(5000, 0, 0);
    }

	private void SkillPass4()
	{
		#region updated effect
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0.5f,
			"to", 0,
			"time", 1f,
			"onupdate", "UpdateAlpha",
			"easetype",iTween.EaseType.linear
			));
		#endregion
	}

	private void SkillPass5()
	{
		didPass5 = true;
		timeToSkill = 0;
		ResetScript ();
	}

	/// <summary>
	/// Both clocks advance before the checks, so a threshold acts in the frame that crosses it. The
	/// checks on timeToSkill use a strict greater-than.
	/// </summary>
	void Update () {
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
			fSkillPassDuration += Time.deltaTime;
			
			if(currentPass == SkillPass.Activated && fSkillPassDuration >= timeSkillPass2) //0.33
			{
				SkillPass2();
			}
			if(timeToSkill > timeToEffect && !didEffect)
			{
                SkillPass3();
			}
			
			if(timeToSkill > timeToFinish && !didEffect2)
			{
				didEffect2 = true;
				SkillPass4();
			}
			if (timeToSkill > timeToFinish + 1.0f && !didPass5)
			{
				SkillPass5();
			}
		}
	}

	public void SetTarget(Transform targ)
	{
		if(!isUsed)
			return;
		// Enemies only; the skill is parked once one is marked.
		if(FXTargets.Count > 0 && targ.gameObject.layer != heroAttributesController.myLayer && targ.gameObject.layer != LayerMask.NameToLayer("Morto"))
			SetTargetClient(targ);
		transform.position = new Vector3(5000, 0, 0);
	}

	/// <summary>
	/// Needs at least one entry in FXTargets. Each target is recorded once, and the next pooled
	/// effect is attached at the target's origin and activated. The index wraps, so with three
	/// effects a fourth target reuses the first.
	/// </summary>
	public void SetTargetClient(Transform targ)
	{
		if(!affectedTargets.Contains(targ))
		{
			affectedTargets.Add(targ);
		}
		FXTargets[fxIndex].parent = targ;
		FXTargets[fxIndex].localPosition = Vector3.zero;
		FXTargets[fxIndex].BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
		fxIndex++;
		if(fxIndex>=FXTargets.Count)
		{
			fxIndex=0;
		}
		transform.position = new Vector3(5000,0,0);
	}


	/// <summary>
	/// Target of the iTween fades: sets a mid-grey tint with the tweened alpha on the first
	/// renderer under each pooled effect and on both hero effects.
	/// </summary>
	private void UpdateAlpha(float newAlpha)
	{
		Color newColor = new Color(0.5f,0.5f,0.5f,newAlpha);
		foreach (Transform eff in FXTargets)
		{
			eff.GetComponentInChildren<Renderer>().material.SetColor("_TintColor",newColor);
		}
		explosion.GetComponent<Renderer>().material.SetColor("_TintColor",newColor);
		explosion2.GetComponent<Renderer>().material.SetColor("_TintColor",newColor);
	}
	/// <summary>
	/// Cleans up only an active cast. It hides and deactivates the effects, brings the pooled
	/// effects back under this object and sets the cooldown for the stored slot and current level.
	/// It also clears all guards and the pool index. Otherwise NetSkill is told the skill failed.
	/// </summary>
	private void ResetScript()
	{
		if (isUsed)
		{
			affectedTargets.Clear ();
			
			explosion.SendMessage("Deactivate");
			explosion2.SendMessage("Deactivate");

			explosion.GetComponent<Renderer> ().enabled = false;
			explosion2.GetComponent<Renderer> ().enabled = false;

			foreach(Transform eff in FXTargets)
			{
				eff.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
				eff.parent = myTransform;
				eff.localPosition = Vector3.zero;
			}
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			timeToSkill = 0;
			isUsed = false;
			didEffect = false;
			didEffect2 = false;
			didPass5 = false;
			fxIndex = 0;
			transform.position = new Vector3(5000,0,0);
			skill.ResetScriptz();
		}
		else
		{
			skill.FailSKill();
		}
	}
}
