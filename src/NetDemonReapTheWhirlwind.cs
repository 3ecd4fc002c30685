/*
 * Runs a timed storm skill in which the hero plays a drum animation, a sky flash fires at random
 * intervals and a rain effect fades in and out. The hero is marked ranged and demonRain while the
 * cast lasts. ActivateSkill sets up the state and starts the drum sound. Update triggers
 * SkillPass1 after 1.5 s, flashes lightning through Raio, and calls Final once timer passes the
 * level's timeToFinish. Final fades the rain out and schedules ResetScript, which clears the flags
 * and sets the cooldown. Calls scheduled with Invoke (Shock, DisableShock, PlaySound, RaioFim)
 * handle the rest of the timing.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetDemonReapTheWhirlwind : MonoBehaviour
{
	private GameObject hero;
    private bool isUsed;
    private NetSkill skill;
    private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	public Transform FX;

	private List<Transform> lstHeroes = new List<Transform>();

	public Transform ceu;

    private float timeToSkill;

	/// <summary>
	/// Cast length per skill level, indexed by skill.indexLevel and compared against timer.
	/// </summary>
	public float[] timeToFinish;

	private float effectTimer;

	private float timer;

	private float scallingTime = 0.5f;
	public float[] cooldown;
	private Vector3 targetPosition;
	private NetAttributesController heroAttributesController;
	private Transform myTransform;
	private Animation heroAnimation;

	private const string ACTIVATE = "Activate";

	private const string DEACTIVATE = "Deactivate";

	private const string FROM = "from";

	private const string TO = "to";

	private const string TIME = "time";

	private const string ON_UPDATE = "onupdate";

	private const string UPDATE_SCALE = "UpdateScale";

	private const string EASY_TYPE = "easytype";

	private Vector3 initialScale;

	private bool bStarted;

    private float timeToPass1 = 1.5f;

    private float timeToPass2 = 5f;

	private bool didPass1;

	private bool didPass2;

	private bool didFinish;

	private bool drumSoundPlayed;

	private Transform bioShock;

	private Transform handFX1;

	/// <summary>
	/// Random wait until the next flash: 3 to 5 s for the first flash after activation, 2 to 5 s
	/// for each one after that.
	/// </summary>
	private float timeToRaio;

	private float raioTimer;

	private int fxIndex;

	/// <summary>
	/// Shows the sky renderer for 0.1 s before RaioFim hides it, which gives one flash.
	/// </summary>
	private void Raio()
	{
        this.ceu.GetComponent<Renderer>().enabled = true;
        Invoke("RaioFim", 0.1f);
	}

	private void RaioFim()
	{
		this.ceu.GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// Hides ceu on every call. The other lookups run only once, behind bStarted.
	/// </summary>
	private void StartMe()
	{
		this.ceu.GetComponent<Renderer>().enabled = false;
		if (this.bStarted)
		{
			return;
		}

		this.skillTargets = base.GetComponentInChildren<NetSkillTargets>();
		this.skillPosition = base.GetComponentInChildren<NetSkillPosition>();
		this.skill = base.GetComponent<NetSkill>();
        this.hero = this.skill.hero;
		this.heroAttributesController = this.hero.GetComponent<NetAttributesController>();
		this.heroAnimation = this.hero.transform.Find("Graphics").GetComponent<Animation>();
		this.bioShock = this.heroAnimation.transform.Find("hit");
		this.handFX1 = this.heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonLCollarbone/Eletric DemonLUpperarm/Eletric DemonLForearm/Eletric DemonLPalm/tambor");
		this.handFX1.GetComponent<Renderer>().enabled = false;

		this.myTransform = base.transform;
		this.initialScale = new Vector3(0f, 0f, 0f);
		this.bStarted = true;
	}

    public void ActivateSkill(int indexSkill)
    {
        if (this.isUsed)
        {
            return;
        }
        else
        {
			if(indexSkill != this.skill.indexSkill)
			{
				return;
			}

			this.ceu.GetComponent<Renderer>().enabled = false;
			this.raioTimer = 0;
			this.didFinish = false;

			this.heroAnimation.wrapMode = WrapMode.Default;

			// Both flags stay set until ResetScript. demonRain is what switches NetDemonDustDevil
			// to its rain range.
			this.heroAttributesController.isRanged = true;
			this.heroAttributesController.demonRain = true;

			//turn FX alpha
			foreach(Renderer hp in this.FX.GetComponentsInChildren<Renderer>())
			{
				hp.material.SetColor("_TintColor", new Color(0.5F, 0.5F, 0.5F, 0.0F));
			}

			this.timer = 0;

			this.myTransform.position = new Vector3(5000f, 0f, 0f);

			// Parents the sky effect under the main camera, one unit in front and tilted 30
			// degrees, so it stays in front of the camera.
			this.ceu.parent.transform.parent = Camera.main.transform;
			this.ceu.parent.transform.localPosition = new Vector3(0, 0, 1);
			this.ceu.parent.transform.localEulerAngles = new Vector3(0, 0, -30);

			this.isUsed = false;
            // The cooldown is set here at activation and again in ResetScript.
            this.heroAttributesController.SetCooldown(this.skill.indexSkill, this.cooldown[this.skill.indexLevel]);

            this.didPass1 = false;
            this.didPass2 = false;
            this.timeToSkill = 0f;

            base.transform.position = new Vector3(5000f, 0f, 0f);

			this.timeToRaio = UnityEngine.Random.Range(3.0f, 5.0f);

			// set hand tambor
			this.handFX1.localPosition = new Vector3(-0.07274775f, -0.02895631f, -0.07764547f);
			this.handFX1.localEulerAngles = new Vector3(37.79366f, 11.65938f, 276.3279f);

			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

			this.isUsed = true;
			// ClampForever holds skill4 on its last frame instead of looping.
			this.heroAnimation.wrapMode = WrapMode.ClampForever;

			this.heroAnimation.gameObject.GetComponent<Animation>()["skill4"].speed = 1f;
			this.heroAnimation.CrossFade("skill4");

			// save target position before going negative:
			this.targetPosition = this.skillPosition.tmpLocation;
			this.targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);

			drumSoundPlayed = false;
			Invoke("PlaySound", 0f);

			// Shock fires about 2 s in (the 1.5 s pass plus 0.5 s), so the hit effect shows for
			// roughly 0.3 s before this hides it and sets exitSkillState.
			Invoke("DisableShock", 2.3f);

        }
    }

	private void EnableTambor()
	{
		this.handFX1.GetComponent<Renderer>().enabled = true;
	}

    /// <summary>
    /// Runs once at 1.5 s. It flashes now, schedules Shock 0.5 s later, turns the FX on and fades
    /// the rain alpha from 0 to 0.5 over 2 s. The later PlaySound finds the drum already played and
    /// moves on to sounds[1].
    /// </summary>
    public void SkillPass1()
    {
		// chuva
		Raio();
		Invoke ("Shock", 0.5f);

		foreach (Renderer p in this.FX.GetComponentsInChildren<Renderer>())
		{
			p.enabled = true;
		}

		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
		"from",
		0f,
		"to",
		0.5f,
		"time",
		2f,
		"onupdate",
		"UpdateAlphaChuva",
		"easetype",
		iTween.EaseType.linear
		}));

        skillPosition.SetPositions();
        skillTargets.SetCanUseSkill(true);

        didPass1 = true;

		Invoke("PlaySound", 1f);
	}

	private void Shock()
    {
		Raio();

		foreach (Renderer p in this.bioShock.GetComponentsInChildren<Renderer>())
		{
			p.enabled = true;
		}

		this.handFX1.GetComponent<Renderer>().enabled = false;
	}

    /// <summary>
    /// The drum clip plays once per activation (the call at activation); the later call from
    /// SkillPass1 plays the storm clip.
    /// </summary>
    private void PlaySound()
    {
        if (!this.isUsed)
        {
            return;
        }

        // drum sound
        if (!drumSoundPlayed && skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);
            drumSoundPlayed = true;
            return;
        }

        // reap the wirlwind effect
        if (skill.sounds[1] != null)
        {
            AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[1]);
        }
    }


    /// <summary>
    /// timeToSkill advances before its checks, while timer, raioTimer and effectTimer advance after
    /// theirs. The pass checks therefore see this frame's time, and the other checks see last
    /// frame's.
    /// </summary>
    private void Update()
    {
        if (!this.isUsed)
        {
            return;
        }

        this.timeToSkill += Time.deltaTime;
        if (this.timeToSkill > timeToPass1 && !this.didPass1)
        {
            SkillPass1();
        }
        if (this.timeToSkill > timeToPass2 && !this.didPass2)
        {
            SkillPass2();
        }

		// Flashes stop once didFinish is set, so none fire during the fade-out.
		if(this.raioTimer >= this.timeToRaio && !this.didFinish)
		{
			Raio();
			this.raioTimer = 0;
			this.timeToRaio = UnityEngine.Random.Range(2.0f, 5.0f);
		}
		if(this.effectTimer >= 1f)
		{
			this.effectTimer = 0f;
		}
        // Runs Final once per cast. For example, with timeToFinish[indexLevel] = 8, Final starts
        // on the first frame past 8 s and ResetScript follows 1 s later.
        if (this.timer > this.timeToFinish[skill.indexLevel] && !this.didFinish)
        {
            this.didFinish = true;
            Final();
        }

		this.effectTimer += Time.deltaTime;
		this.timer += Time.deltaTime;
		this.raioTimer += Time.deltaTime;
    }

    

    private void SkillPass2()
    {
        didPass2 = true;
    }

	private void DisableShock()
	{
		this.skill.exitSkillState = true;

		foreach (Renderer p in this.bioShock.GetComponentsInChildren<Renderer>())
		{
			p.enabled = false;
		}
	}

    /// <summary>
    /// The 0.5 s fade back to alpha 0 ends before ResetScript turns the FX renderers off 1 s later.
    /// </summary>
    private void Final()
    {
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			0.5f,
			"to",
			0f,
			"time",
			0.5f,
			"onupdate",
			"UpdateAlphaChuva",
			"easetype",
			iTween.EaseType.linear
		}));

        Invoke("ResetScript", 1f);
    }

	/// <summary>
	/// Grey stays at 0.5 and only alpha changes, so the rain fades without shifting colour.
	/// </summary>
	private void UpdateAlphaChuva(float newAlpha)
	{
		Color CurrentColor = new Color(0.5f, 0.5f, 0.5f, newAlpha);

		foreach (Renderer hp in this.FX.GetComponentsInChildren<Renderer>())
		{
			hp.material.SetColor("_TintColor", CurrentColor);
		}
	}

	/// <summary>
	/// On a running cast, this clears the ranged and rain flags, hides the FX and fades the rain
	/// sound only if the hero's source still holds that clip. It then sets the cooldown and zeroes
	/// the clocks. Without a running cast, it stops position updates, parks the object and reports
	/// failure.
	/// </summary>
	private void ResetScript()
    {
		if (this.isUsed)
		{
			this.heroAttributesController.isRanged = false;
			this.heroAttributesController.demonRain = false;

			foreach(Renderer hp in this.FX.GetComponentsInChildren<Renderer>())
			{
				hp.enabled = false;
			}

			this.myTransform.position = new Vector3(5000f, 0f, 0f);

			// Rain effect
			if(this.skill.sounds[1] != null && 
				this.skill.heroAttributes.soundEffect != null && 
				this.skill.heroAttributes.soundEffect.clip != null && 
				this.skill.heroAttributes.soundEffect.clip == this.skill.sounds[1])
			{
				AudioManager.instance.FadeOutSource(this.skill.heroAttributes.soundEffect);
			}

			this.isUsed = false;
			this.heroAttributesController.SetCooldown(this.skill.indexSkill, this.cooldown[this.skill.indexLevel]);

			this.didPass1 = false;
			this.didPass2 = false;
			this.timeToSkill = 0f;

			this.skillPosition.updatePosition = false;

			base.transform.position = new Vector3(5000f, 0f, 0f);
			this.timer = 0f;
            this.skill.ResetScriptz();
		}
		else
		{
			this.skillPosition.updatePosition = false;

			base.transform.position = new Vector3(5000f, 0f, 0f);

			this.skill.FailSKill();
		}
    }
}
