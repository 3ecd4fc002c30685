/*
 * Runs a timed ultimate that pulls the opponent down into a void hand and brings them back later.
 * ActivateSkill arms the skill and zeroes the timer. Update then advances timeOnSkill and steps
 * through the SkillState values, calling SkillPass1, SkillPass2 and SkillPass3 as each threshold
 * passes. SkillPass1 hides the opponent and makes them invincible while an iTween sinks their
 * graphics; SkillPass2 repeats on a timer and, on its last hit, restores them. SkillPass3 ends in
 * ResetScript, which puts the target back and returns control to NetSkill, and StartMe must run
 * before ActivateSkill because it fills the component fields.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using uLink;

public class NetDarkElfVoidPortal : MonoBehaviour
{
	/// <summary>
	/// Seconds since ActivateSkill, advanced in Update and compared against the timeToPass
	/// thresholds.
	/// </summary>
	private float timeOnSkill;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	private SkillEffectManager skillEffects;
	public float[] cooldown;
	public Transform voidHand;
	/// <summary>
	/// Number of SkillPass2 calls made in the current use; ActivateSkill sets it back to zero.
	/// </summary>
	private int currentHit;
	private GameObject target;
	private Transform targetGraphics;
	private Transform stunGraphics;
	private Transform myTransform;
	private Animation heroAnimation;
	private Animation handAnimation;
	private Animation voidAnimation;
	/// <summary>
	/// True from ActivateSkill until ResetScript; it blocks a second activation and gates the work
	/// in Update.
	/// </summary>
	private bool isUsed;
	private bool bStarted;
	/// <summary>
	/// Set when Update raises skill.exitSkillState at pass 2, so ResetScript does not raise it a
	/// second time.
	/// </summary>
	private bool outOfSkill;
	private Vector3 disposePosition;
	private Vector3 moveAmount;
	private Vector3 originalPosition;
	private SkillState state;
	private int stunIndex;
	public int totalHits = 5;
	public float hitInterval = 1f;
	/// <summary>
	/// Only the target renderers that were enabled when SkillPass1 ran are hidden and re-enabled.
	/// ResetScript clears the list so the next use starts empty.
	/// </summary>
	private List<SkinnedMeshRenderer> targetRenderer = new List<SkinnedMeshRenderer>();
	private float timeToPass1 = 0.5f;
	private float timeToPass2 = 1f;
	private float timeToPass3 = 5f;
	private int damageIndex = 1;
	private enum SkillState
	{
		Activation = 0,
		SkillPass1 = 1,
		SkillPass2 = 2,
		SkillPass3 = 3,
		Finished = 4
	}
	private void StartMe()
	{
		if (this.bStarted)
		{
			return;
		}
		// Places the end of the skill one second after the last hit: with the defaults 0.5 + 1 + 1
		// × 5 + 1 = 7.5 s, while the last hit lands at 5 s.
		this.timeToPass3 = this.timeToPass1 + this.timeToPass2 + this.hitInterval * (float)this.totalHits + 1f;
		this.moveAmount = new Vector3(0f, -3f, 0f);
		this.disposePosition = new Vector3(-5000f, -5000f, -5000f);
		this.skillTargets = base.GetComponentInChildren<NetSkillTargets>();
		this.skillPosition = base.GetComponentInChildren<NetSkillPosition>();
		this.skillEffects = base.GetComponentInChildren<SkillEffectManager>();
		this.skill = base.GetComponent<NetSkill>();
		this.heroAnimation = this.skill.hero.transform.Find("Graphics").GetComponent<Animation>();
		this.myTransform = base.transform;
		this.handAnimation = this.voidHand.Find("evil_hand").GetComponent<Animation>();
		this.voidAnimation = this.voidHand.Find("FX/fx_evilhand").GetComponent<Animation>();
		this.bStarted = true;
	}
	public void ActivateSkill(int indexSkill)
	{
		if (this.isUsed)
		{
			return;
		}
		if (this.skill.heroAttributes.isPlayer)
		{
			this.skill.hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		}
		this.isUsed = true;
		this.state = SkillState.Activation;
		this.timeOnSkill = 0f;
		this.outOfSkill = false;
		this.skillPosition.SetPositions();
		this.skillTargets.SetCanUseSkill(true);
		this.heroAnimation.Play("ultimate");
		this.skill.hero.GetComponent<Rigidbody>().isKinematic = true;
		this.currentHit = 0;
	}
	private void SkillPass1()
	{
		this.state = SkillState.SkillPass1;
		// The opponent is read half a second in, not at activation. If there is none, the method
		// returns with the state already at SkillPass1, so Update still moves on to SkillPass2,
		// which also returns early.
		this.target = this.skillPosition.myOpponent;
		if (this.target == null)
		{
			return;
		}
		this.targetGraphics = this.target.transform.Find("Graphics");
		this.stunGraphics = this.targetGraphics.Find("stun");
		SkinnedMeshRenderer[] graphicsRenderers = this.targetGraphics.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < graphicsRenderers.Length; i++)
		{
			SkinnedMeshRenderer skinnedMeshRenderer = graphicsRenderers[i];
			if (skinnedMeshRenderer.enabled)
			{
				this.targetRenderer.Add(skinnedMeshRenderer);
			}
		}
		this.voidHand.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		// The resting local position is saved before any tween so that the return tween and
		// ResetScript can put the graphics back there.
		this.originalPosition = this.targetGraphics.localPosition;
		this.voidAnimation.Play("smoke_anims");
		this.handAnimation.Play("Take 001");
		if (this.skill.sounds[0] != null)
		{
			AudioManager.instance.Play(this.skillPosition.GetComponent<AudioSource>(), this.skill.sounds[0], false);
		}
		// The target stays invisible and invincible until the last hit in SkillPass2, or until
		// ResetScript runs.
		this.target.GetComponent<NetAttributesController>().isInvisible = true;
		this.target.GetComponent<NetAttributesController>().isInvincible = true;
		// Interpolates from the current local position to 3 units lower, waiting 0.45 s and taking
		// 0.7 s. iTween calls UpdatePosition on this object at each step and DisableRenderer when
		// done.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.targetGraphics.localPosition,
			"to",
			this.originalPosition + this.moveAmount,
			"delay",
			0.45f,
			"time",
			0.7f,
			"onupdate",
			"UpdatePosition",
			"oncomplete",
			"DisableRenderer",
			"easetype",
			iTween.EaseType.linear
		}));
	}
	private void DisableRenderer()
	{
		foreach (SkinnedMeshRenderer skinnedMeshRenderer in this.targetRenderer)
		{
			skinnedMeshRenderer.enabled = false;
		}
		if (this.stunGraphics != null)
		{
			this.stunGraphics.GetComponent<Renderer>().enabled = false;
		}
	}
	private void SkillPass2()
	{
		this.state = SkillState.SkillPass2;
		if (this.target == null)
		{
			return;
		}
		// The first call comes from Update at timeToPass2 and later calls come from Invoke. With
		// totalHits 5 and hitInterval 1, the calls at 1, 2, 3 and 4 s schedule another, and the
		// call at 5 s reaches currentHit 5 and takes the else branch.
		this.currentHit++;
		if (this.currentHit < this.totalHits)
		{
			base.Invoke("SkillPass2", this.hitInterval);
		}
		else
		{
			// Snaps the graphics to the lowered spot first, so the return tween starts from there
			// even if the descent has not finished.
			this.UpdatePosition(this.originalPosition + this.moveAmount);
			this.voidAnimation.Play("smoke_anims");
			if (this.skill.sounds[1] != null)
			{
				AudioManager.instance.Play(this.skillPosition.GetComponent<AudioSource>(), this.skill.sounds[1], false);
			}
			this.skillPosition.updatePosition = false;
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in this.targetRenderer)
			{
				skinnedMeshRenderer.enabled = true;
			}
			this.target.GetComponent<NetAttributesController>().isInvisible = false;
			this.target.GetComponent<NetAttributesController>().isInvincible = false;
			// Raises the graphics back to the saved position over 0.7 s, ending at about 5.7 s
			// with the defaults, well before timeToPass3.
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from",
				this.originalPosition + this.moveAmount,
				"to",
				this.originalPosition,
				"time",
				0.7f,
				"onupdate",
				"UpdatePosition",
				"easetype",
				iTween.EaseType.linear
			}));
		}
	}
	private void SkillPass3()
	{
		// Reached from Update only once timeToPass3 has passed while the state is still
		// SkillPass2; all cleanup is in ResetScript.
		this.state = SkillState.SkillPass3;
		this.ResetScript();
	}
	private void UpdatePosition(Vector3 newValue)
	{
		// targetGraphics is null when no opponent was found and after ResetScript clears it.
		if (this.targetGraphics != null)
		{
			this.targetGraphics.localPosition = newValue;
		}
	}
	private void Update()
	{
		if (this.isUsed)
		{
			if (this.skillPosition.myOpponent != null)
			{
				// Keeps the void hand on the opponent every frame while the skill is in use.
				this.voidHand.transform.position = this.skillPosition.myOpponent.transform.position;
			}
			this.timeOnSkill += Time.deltaTime;
			// Each check also tests the current state, so each pass fires once; the pass methods
			// themselves advance the state.
			if (this.timeOnSkill >= this.timeToPass1 && this.state == SkillState.Activation)
			{
				this.SkillPass1();
			}
			if (this.timeOnSkill >= this.timeToPass2 && this.state == SkillState.SkillPass1)
			{
				this.skill.exitSkillState = true;
				this.outOfSkill = true;
				this.SkillPass2();
			}
			if (this.timeOnSkill >= this.timeToPass3 && this.state == SkillState.SkillPass2)
			{
				this.SkillPass3();
			}
		}
	}
	private void ResetScript()
	{
		// When called while the skill is not in use, it reports a failure to NetSkill instead of
		// cleaning up.
		if (this.isUsed)
		{
			this.handAnimation.Stop();
			this.voidAnimation.Stop();
			// Parks the skill object at -5000 on every axis until the next use.
			this.myTransform.position = this.disposePosition;
			if (this.targetGraphics != null)
			{
				this.targetGraphics.localPosition = this.originalPosition;
			}
			if (this.targetRenderer.Count > 0)
			{
				foreach (SkinnedMeshRenderer current in this.targetRenderer)
				{
					current.enabled = true;
				}
				this.targetRenderer.Clear();
			}
			if (this.target != null)
			{
				this.target.GetComponent<NetAttributesController>().isInvisible = false;
				this.target.GetComponent<NetAttributesController>().isInvincible = false;
				this.target = null;
			}
			this.targetGraphics = null;
			this.voidHand.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			this.skillPosition.updatePosition = false;
			this.isUsed = false;
			if (!this.outOfSkill)
			{
				this.skill.exitSkillState = true;
			}
			this.skill.ResetScriptz();
		}
		else
		{
			this.skill.FailSKill();
		}
	}
}
