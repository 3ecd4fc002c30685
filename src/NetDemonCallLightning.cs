/*
 * Runs a staff lightning strike in timed stages and keeps the skill's area scale in step with the
 * hero's demonRain flag. StartMe finds the staff, ray and explosion transforms and the hero's hand
 * effects by path. ActivateSkill hides these, starts the hero's skill1 animation and zeroes the
 * timer. Update keeps the staff on the skill position and calls SkillPass1, SkillPass2 and
 * Finished as timeToSkill passes 0.25 s and 0.5 s. SkillPass2 schedules Explode 2 s later, Explode
 * schedules ResetScript 2 s after that, and ResetScript starts the cooldown and returns control to
 * NetSkill.
 */
using UnityEngine;
using uLink;

public class NetDemonCallLightning : MonoBehaviour
{
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private NetAttributesController heroAttributesController;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	public float[] cooldown;
	private Transform myTransform;
	private Vector3 disposePosition;
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private Transform cajado;
	private Transform raiosInicio;
	private Transform raiosCajado;
	private Transform cajadoRaios;
	private Transform explosion;
	private Vector3 targetPosition;
	private bool bStarted;
	private bool didPass1;
	private bool didPass2;
	private bool didFinish;
	private bool isUsed;
	/// <summary>
	/// Seconds since ActivateSkill; each of the three did flags lets its stage run only once per
	/// use.
	/// </summary>
	private float timeToSkill;
	private int skillIndex = -1;
	private Transform handFX1;
	private Transform handFX2;
	public float explosionArea;
	public float explosionAreaRain;
	private float height = 1.4f;
	private float time = 0.6f;
	private float timeToPass1 = 0.25f;
	private float timeToPass2 = 0.5f;
	/// <summary>
	/// timeToFinish equals timeToPass2, so SkillPass2 and Finished run in the same frame, with
	/// SkillPass2 first because Update checks it first.
	/// </summary>
	private float timeToFinish = 0.5f;
	public void Update()
	{
		if (this.heroAttributesController != null && this.skillPosition != null)
		{
			// This return leaves Update entirely, so the timed stages below also stop advancing
			// until cajado is found and parented to this object.
			if (this.cajado == null || this.cajado.parent != base.transform)
			{
				return;
			}
			if (this.heroAttributesController.demonRain)
			{
				// Only the x component is compared, and ChangeArea is called only when the scale
				// actually changes, not every frame.
				if (this.skillPosition.transform.localScale.x != this.explosionAreaRain)
				{
					this.skillPosition.transform.localScale = new Vector3(this.explosionAreaRain, this.explosionAreaRain, this.explosionAreaRain);
					this.skill.ChangeArea();
				}
			}
			else if (this.skillPosition.transform.localScale.x != this.explosionArea)
			{
				this.skillPosition.transform.localScale = new Vector3(this.explosionArea, this.explosionArea, this.explosionArea);
				this.skill.ChangeArea();
			}
		}
		if (this.isUsed)
		{
			// The staff is moved onto the skill position every frame while the skill is in use.
			this.cajado.transform.position = this.skillPosition.transform.position;
			this.timeToSkill += Time.deltaTime;
			if (this.timeToSkill > this.timeToPass1 && !this.didPass1)
			{
				this.SkillPass1();
			}
			if (this.timeToSkill > this.timeToPass2 && !this.didPass2)
			{
				this.SkillPass2();
			}
			if (this.timeToSkill > this.timeToFinish && !this.didFinish)
			{
				this.Finished();
			}
		}
	}
	private void StartMe()
	{
		if (this.bStarted)
		{
			return;
		}
		this.bStarted = true;
		this.disposePosition = new Vector3(0f, -5000f, 0f);
		this.skillTargets = base.GetComponentInChildren<NetSkillTargets>();
		this.skillPosition = base.GetComponentInChildren<NetSkillPosition>();
		AudioSource audioSource = this.skillPosition.GetComponent<AudioSource>();
		if (audioSource != null)
		{
			// Sets the 3D falloff for the skill's sound: full volume within 3 units, fading out by
			// 22.
			audioSource.dopplerLevel = 1f;
			audioSource.minDistance = 3f;
			audioSource.maxDistance = 22f;
		}
		this.skill = base.GetComponent<NetSkill>();
		this.hero = this.skill.hero;
		this.heroAnimation = this.hero.transform.Find("Graphics").GetComponent<Animation>();
		this.heroTransform = this.hero.transform;
		this.heroAttributesController = this.hero.GetComponent<NetAttributesController>();
		this.myTransform = base.transform;
		this.cajado = this.myTransform.Find("TargetsPosition/skill1/cajado");
		this.cajadoRaios = this.myTransform.Find("TargetsPosition/skill1/cajado/raios");
		this.raiosInicio = this.myTransform.Find("TargetsPosition/skill1/skill1_cajado Inicio/dark");
		this.raiosCajado = this.myTransform.Find("TargetsPosition/skill1/parent/raios ceu");
		this.explosion = this.myTransform.Find("TargetsPosition/skill1/explosao");
		this.handFX1 = this.heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonLCollarbone/Eletric DemonLUpperarm/Eletric DemonLForearm/Eletric DemonLPalm/skill3_start");
		this.handFX2 = this.heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonRCollarbone/Eletric DemonRUpperarm/Eletric DemonRForearm/Eletric DemonRPalm/skill3_start");
		// Parenting cajado to this object satisfies the check at the top of Update.
		this.cajado.parent = base.transform;
		// Applies the base area once at start; Update switches it later if demonRain is on.
		if (this.skillPosition.transform.localScale.x != this.explosionArea)
		{
			this.skillPosition.transform.localScale = new Vector3(this.explosionArea, this.explosionArea, this.explosionArea);
			this.skill.ChangeArea();
		}
	}
	public void ActivateSkill(int indexSkill)
	{
		if (this.isUsed)
		{
			return;
		}
		// Requests for any other skill index are ignored.
		if (indexSkill != this.skill.indexSkill)
		{
			return;
		}
		this.hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		this.isUsed = true;
		this.didPass1 = false;
		this.didPass2 = false;
		this.didFinish = false;
		this.timeToSkill = 0f;
		// Shows the hand effects and hides the staff, rays and explosion, so that SkillPass2 and
		// Explode can reveal them in turn.
		this.handFX1.GetComponent<Renderer>().enabled = true;
		this.handFX2.GetComponent<Renderer>().enabled = true;
		this.raiosInicio.localPosition = new Vector3(0f, 0f, 0f);
		this.raiosCajado.GetComponent<Renderer>().enabled = false;
		this.cajado.parent = base.transform;
		Renderer[] rayRenderers = this.cajadoRaios.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < rayRenderers.Length; i++)
		{
			Renderer renderer = rayRenderers[i];
			renderer.enabled = false;
		}
		Renderer[] explosionRenderers = this.explosion.GetComponentsInChildren<Renderer>();
		for (int j = 0; j < explosionRenderers.Length; j++)
		{
			Renderer renderer2 = explosionRenderers[j];
			renderer2.enabled = false;
		}
		this.cajado.transform.GetComponent<Renderer>().enabled = false;
		this.raiosInicio.GetComponent<Renderer>().enabled = false;
		this.hero.GetComponent<Rigidbody>().isKinematic = true;
		this.skillIndex = indexSkill;
		this.skillPosition.SetPositions();
		// The animation speed is set back to 1 before each cast.
		this.heroAnimation.gameObject.GetComponent<Animation>()["skill1"].speed = 1f;
		this.heroAnimation.CrossFade("skill1");
	}
	private void SkillPass1()
	{
		this.didPass1 = true;
		this.targetPosition = this.skillPosition.tmpLocation;
	}
	private void SkillPass2()
	{
		this.didPass2 = true;
		if (this.skill.sounds[0] != null)
		{
			AudioManager.instance.Play(this.skillPosition.GetComponent<AudioSource>(), this.skill.sounds[0], false);
		}
		this.cajado.GetComponent<Animation>().Play();
		this.cajado.GetComponent<Renderer>().enabled = true;
		// Explode runs 2 s after this stage, which is about 2.5 s after activation.
		base.Invoke("Explode", 2f);
		this.raiosInicio.GetComponent<Renderer>().enabled = true;
		this.raiosInicio.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		this.raiosInicio.GetComponent<Animation>().Play();
		Renderer[] rayRenderers = this.cajadoRaios.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < rayRenderers.Length; i++)
		{
			Renderer renderer = rayRenderers[i];
			renderer.enabled = true;
		}
		this.cajadoRaios.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
	}
	private void Explode()
	{
		this.raiosInicio.GetComponent<Renderer>().enabled = false;
		this.raiosCajado.GetComponent<Renderer>().enabled = true;
		this.raiosCajado.GetComponent<Animation>()["raios ceu"].speed = 0.5f;
		this.raiosCajado.localPosition = new Vector3(-0.1457653f, 2.342385f, 0.2520941f);
		this.raiosCajado.GetComponent<Animation>().Play();
		// Targets are enabled here, at the explosion, not at activation.
		this.skillTargets.SetCanUseSkill(true);
		if (this.skill.sounds[1] != null)
		{
			AudioManager.instance.Play(this.skillPosition.GetComponent<AudioSource>(), this.skill.sounds[1], false);
		}
		Animation[] explosionAnimations = this.explosion.GetComponentsInChildren<Animation>();
		for (int i = 0; i < explosionAnimations.Length; i++)
		{
			Animation animation = explosionAnimations[i];
			// Each explosion animation plays at half speed.
			animation.GetComponent<Animation>()["plane_explosion"].speed = 0.5f;
			animation.Play();
		}
		this.explosion.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		// ResetScript follows 2 s later, about 4.5 s after activation.
		base.Invoke("ResetScript", 2f);
	}
	private void Finished()
	{
		this.didFinish = true;
		// Releases the hero's physics and lets it leave the skill state at 0.5 s, long before the
		// explosion. The hand effects are hidden 0.25 s later.
		this.hero.GetComponent<Rigidbody>().isKinematic = false;
		this.skill.exitSkillState = true;
		base.Invoke("RemoveEffect", 0.25f);
	}
	private void RemoveEffect()
	{
		this.handFX1.GetComponent<Renderer>().enabled = false;
		this.handFX2.GetComponent<Renderer>().enabled = false;
	}
	private void ResetScript()
	{
		if (this.isUsed)
		{
			this.raiosCajado.GetComponent<Animation>().Stop();
			this.explosion.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			this.myTransform.position = this.disposePosition;
			// The cooldown starts only at reset, using the index stored in ActivateSkill and the
			// entry for the current level.
			this.heroAttributesController.SetCooldown(this.skillIndex, this.cooldown[this.skill.indexLevel]);
			this.skill.ResetScriptz();
			this.isUsed = false;
		}
		else
		{
			// When called while the skill is not in use, it reports a failure to NetSkill instead
			// of resetting.
			this.skill.FailSKill();
		}
	}
}
