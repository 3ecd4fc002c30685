/*
 * Runs a timed heal on allies. StartMe caches the hero's parts and creates a pool of eight healing
 * effects from the prefab. ActivateSkill locks the hero's physics and starts the "heal" animation.
 * Update fires SkillPass1 at 0.5 s: the sword glows, a pooled effect is attached to each ally and
 * the skill effect is applied. SkillPass2 at 1.5 s plays a sound, flags the exit and resets
 * everything in the same frame.
 */
using UnityEngine;

public class PaladinLayOnHands : MonoBehaviour
{
	private GameObject hero;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;

	private Renderer FX2;

	public Transform healingFXPrefab;
	/// <summary>
	/// The pool is reused round-robin through fxIndex, which carries over between activations.
	/// </summary>
	private Transform[] healingFX = new Transform[8];
	private int fxIndex;

	//SkillPasses
	private float timeToPass1 = .5f;
	private float timeToPass2 = 1.5f;

	public float[] cooldown;
	private AttributesController heroAttributesController;
	private Transform myTransform;
	private Animation heroAnimator;

	private const string ACTIVATE = "Activate";

	private Vector3 disposePosition;

	private bool bStarted;

	void StartMe()
	{
		if (bStarted) return;

		// Position where the skill object and the unused effects are parked.
		disposePosition = new Vector3 (0,5000,0);

		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAttributesController=hero.GetComponent<AttributesController>();

		myTransform = transform;

		FX2 = hero.transform.Find ("Graphics/root/spine/chest/r_cravicle/r_forarm/r_arm/r_hand/sword/sword0/heal_sword").GetComponent<Renderer>();
		heroAnimator = hero.transform.Find ("Graphics").GetComponent<Animation>();

		for (int i = 0; i < 8; i++) 
		{
			// Creates eight copies; the prefab field is then cleared, so a later call cannot
			// create more from it.
			healingFX[i]=(Transform)Instantiate(healingFXPrefab);
		}

		healingFXPrefab = null;

		bStarted = true;

	}

	void Update()
	{
		if (isUsed) 
		{
			timeToSkill+=Time.deltaTime;

			if (timeToSkill>timeToPass1 && !didPass1)
			{
				SkillPass1 ();
			}

			if (timeToSkill>timeToPass2 && !didPass2)
			{
				SkillPass2 ();
			}
		}

	}

	private bool isUsed;
	private float timeToSkill;
	private bool didPass1;
	private bool didPass2;

	public void ActivateSkill(int indexSkill)
	{
		if (isUsed)
			return;
		
		if (indexSkill != skill.indexSkill)
		{
			return;
		}

		hero.GetComponent<Rigidbody> ().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill]=SkillController.state.Using;
		isUsed=true;
		timeToSkill=0;
		didPass1=false;
		didPass2=false;

		skillPosition.SetPositions ();
		skillTargets.SetCanUseSkill (true);

		heroAnimator.CrossFade ("heal");
	}
	
	public void SkillPass1()
	{
		didPass1 = true;
		FX2.enabled = true;
		// No SendMessageOptions is given, so Unity logs an error if nothing on FX2 handles
		// Activate.
		FX2.SendMessage (ACTIVATE);

		// For each ally, the next pooled effect is parented to its PivotRip, with the index
		// wrapping after 8. For example, with 10 allies the ninth and tenth reuse slots 0 and 1,
		// which moves those effects off the first two allies.
		foreach (GameObject ally in skillTargets.GetAllyTargets(hero.layer))
		{
			healingFX[fxIndex].parent=ally.GetComponent<AttributesController>().PivotRip;
			healingFX[fxIndex].localPosition=Vector3.zero;
			healingFX[fxIndex].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			fxIndex++;
			if (fxIndex>=healingFX.Length)
				fxIndex=0;
		}

		skill.ApplyEffectCurrent ();
		
		Invoke ("PlaySound", .1f);
	}

	void PlaySound()
	{
		if (!isUsed)
			return;

		if (skill.sounds [0] != null)
		{
			AudioManager.instance.Play (skillTargets.GetComponent<AudioSource>(), skill.sounds [0], false);
		}
	}

	private void SkillPass2()
	{
		didPass2 = true;

		if (skill.sounds [2] != null)
		{
			AudioManager.instance.Play (skillTargets.GetComponent<AudioSource>(), skill.sounds [2], false);
		}

		skill.exitSkillState = true;
		// The reset happens in the same frame as pass 2, so the exit flag and the cooldown are set
		// together.
		ResetScript ();
	}

	private void ResetScript()
	{
		if (isUsed)
		{
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			timeToSkill=0;
			didPass1=false;
			didPass2=false;
			myTransform.position = disposePosition;
			FX2.enabled = false;

			// Detaches every pooled effect, parks it and hides its renderer, whether or not it was
			// used.
			foreach (Transform t in healingFX)
			{
				t.parent = null;
				t.position = disposePosition;
				t.GetComponent<Renderer>().enabled = false;
			}

			skill.ResetScriptz();
			isUsed=false;
			
		}
		else
		{
			skill.FailSKill();
		}
	}
}
