/*
 * Runs a timed healing skill for a hero. ActivateSkill starts it, and Update advances a shared
 * timer that fires SkillPass1 after 0.5 seconds and SkillPass2 after 1.5 seconds, each at most
 * once per use. SkillPass1 lights the effect renderer on the hero's sword and plays the first
 * sound shortly after, and SetTargetClient attaches pooled healing effects to the targets it is
 * given. SkillPass2 ends the use through ResetScript, which sets the cooldown, parks every effect
 * and clears the state for the next activation.
 */
using UnityEngine;

	public class NetPaladinLayOnHands : MonoBehaviour
	{
		/// <summary>
		/// Pool of eight effect instances filled by StartMe, so at most eight targets per use get a
		/// visible effect.
		/// </summary>
		private Transform[] healingFX = new Transform[8];
		private Renderer FX2;
		public Transform healingFXPrefab;
		
		private GameObject hero;
		private NetSkill skill;
		private NetSkillPosition skillPosition;
		private NetSkillTargets skillTargets;

		private int fxIndex = 0;
		
		public float[] cooldown;

		private NetAttributesController heroAttributesController;
		private Transform myTransform;
		private Animation heroAnimator;

		private Vector3 disposePosition;
		const string ACTIVATE = "Activate";

		private bool bStarted = false;
		private bool isUsed;
		private float timeToSkill;
		private float timeToPass1 = 0.5f;
		private float timeToPass2 = 1.5f;

		/// <summary>
		/// Index of the last pooled effect handed out; -1 means none yet, so the first
		/// SetTargetClient call uses slot 0.
		/// </summary>
		private int countTarges = -1;

		private bool didPass1, didPass2;
	

		private void StartMe()
		{
			if (bStarted) 
				return;

			// Effects are parked at this far-away point instead of being destroyed, so they can be
			// reused.
			disposePosition = new Vector3(0, 5000, 0);

			skillTargets = GetComponentInChildren<NetSkillTargets>();
			skillPosition = GetComponentInChildren<NetSkillPosition>();
			skill = GetComponent<NetSkill>();
			hero = skill.hero;
			heroAttributesController = hero.GetComponent<NetAttributesController>();
			myTransform = this.transform;
			FX2 = hero.transform.Find("Graphics/root/spine/chest/r_cravicle/r_forarm/r_arm/r_hand/sword/sword0/heal_sword").GetComponent<Renderer>();
			heroAnimator = hero.transform.Find("Graphics").GetComponent<Animation>();


			healingFX[0] = (Transform)GameObject.Instantiate(healingFXPrefab);
			healingFX[1] = (Transform)GameObject.Instantiate(healingFXPrefab);
			healingFX[2] = (Transform)GameObject.Instantiate(healingFXPrefab);
			healingFX[3] = (Transform)GameObject.Instantiate(healingFXPrefab);
			healingFX[4] = (Transform)GameObject.Instantiate(healingFXPrefab);
			healingFX[5] = (Transform)GameObject.Instantiate(healingFXPrefab);
			healingFX[6] = (Transform)GameObject.Instantiate(healingFXPrefab);
			healingFX[7] = (Transform)GameObject.Instantiate(healingFXPrefab);
			// Once the eight copies exist the prefab reference is dropped, and bStarted stops
			// StartMe from running again.
			healingFXPrefab = null;
			
			bStarted = true;
		}

		void Update()
		{
			if (isUsed)
			{
				timeToSkill += Time.deltaTime;
				if (timeToSkill > timeToPass1 && !didPass1)
				{
					SkillPass1();
				}

				if (timeToSkill > timeToPass2 && !didPass2)
				{
					SkillPass2();
				}
			}
	
		}
	
		/// <summary>
		/// Ignored while a use is in progress or when the index belongs to another skill; the
		/// references set in StartMe must already exist.
		/// </summary>
		public void ActivateSkill(int indexSkill)
		{

			if (isUsed) 
				return;

			if (indexSkill != skill.indexSkill) 
				return;

			if (hero.GetComponent<NetAttributesController>().isPlayer)
				hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

			isUsed = true;

			// Clears the timer, pass flags and target count so every use replays the same timeline
			// from zero.
			timeToSkill = 0;
			didPass1 = false;
			didPass2 = false;
			countTarges = -1;
			skillPosition.SetPositions();
			skillTargets.SetCanUseSkill(true);
			heroAnimator.CrossFade("heal");

		}

		public void SkillPass1()
		{
			didPass1 = true;
		
			FX2.enabled = true;

			FX2.SendMessage(ACTIVATE);
			Invoke("PlaySound", 0.1f);
			
		}

		public void SetTargetClient(GameObject target)
		{
			
			// Each call takes the next slot: with countTarges at -1 the first target gets
			// healingFX[0] and the eighth gets healingFX[7], while a ninth call only raises the
			// counter.
			countTarges ++;
			if (countTarges < healingFX.Length)
			{
				// Parenting to the target's PivotRip with a zero local position makes the effect
				// follow that target.
				healingFX[countTarges].parent = target.GetComponent<NetAttributesController>().PivotRip;
				healingFX[countTarges].localPosition = Vector3.zero;
				healingFX[countTarges].SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
			}
			
		}

		void PlaySound() 
		{
			// PlaySound runs 0.1 seconds after SkillPass1 through Invoke, and this guard keeps it
			// silent if the skill was reset in between.
			if (!isUsed) 
				return;

			if (skill.sounds[0] != null)
			{
				
				AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
			}
		}	

		private void SkillPass2()
		{
			didPass2 = true;

			if (skill.sounds[2] != null)
			{
				
				AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);
			}

			skill.exitSkillState = true;
			ResetScript();
		}

		private void ResetScript()
		{
			if (isUsed)
			{
				// The cooldown array is indexed by skill level, so it needs an entry for every
				// level the skill can have.
				heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);



				timeToSkill = 0;
				didPass1 = false;
				didPass2 = false;


				myTransform.position = disposePosition;
				FX2.enabled = false;
				// Every pooled effect is detached and hidden, including slots that no target used.
				foreach (Transform fx in healingFX)
				{
					fx.parent = null;
					fx.position = disposePosition;
					fx.GetComponent<Renderer>().enabled = false;
				}
				skill.ResetScriptz();
				isUsed = false;
			}
			else
			{
				// Reached only when no use is active; the failure is reported to the skill instead
				// of resetting anything.
				skill.FailSKill();
			}
		}


}
