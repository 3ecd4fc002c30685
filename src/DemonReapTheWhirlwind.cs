/*
 * Runs a timed area skill driven by Update's clocks once ActivateSkill sets isUsed. ActivateSkill
 * uses the references StartMe caches, so StartMe must have run first. It resets the clocks and
 * flags, raises the hero's isRanged and demonRain flags, freezes the hero's Rigidbody and loops
 * skill4. At 1.5 s SkillPass1 fades the FX tint in through UpdateAlphaChuva, and Raio flashes the
 * ceu renderer at random intervals. When timer passes timeToFinish for the level, Final fades the
 * tint out, and one second later ResetScript restores the hero flags, sets the cooldown and hands
 * control back to Skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemonReapTheWhirlwind : MonoBehaviour
{
	GameObject hero;
	float timeToPass1 = 1.5f;
	float timeToPass2 = 5;
	List<Transform> lstHeroes = new List<Transform>();
	bool isUsed;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	
	public Transform FX;
	public Transform ceu;
	
	public float[] timeToFinish;
	float effectTimer;
	float timer;	
	
	float scallingTime = 0.5f;	
	
	public float[] cooldown;
	
	Vector3 targetPosition;
	AttributesController heroAttributesController;	
	
	Transform myTransform;
	Animation heroAnimation;
		
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	const string FROM = "from";
	const string TO = "to";
	const string TIME = "time";
	const string ON_UPDATE = "onupdate";
	const string UPDATE_SCALE = "UpdateScale";
	const string EASY_TYPE = "easytype";
	
	Vector3 initialScale;
	
	bool bStarted;
	
	float timeToSkill;

	bool didPass1;
	bool didPass2;
	
	bool didFinish;
	
	bool drumSoundPlayed;
	
	Transform bioShock;
	Transform handFX1;
	
	float timeToRaio;
	float raioTimer;
	int fxIndex;
	
	/// <summary>
	/// Each call is one short flash: the renderer is switched on here and RaioFim switches it off
	/// 0.1 s later.
	/// </summary>
	void Raio ()
	{
		ceu.GetComponent<Renderer>().enabled = true;
		
		Invoke("RaioFim",0.1f);
	}
		
	void RaioFim ()
	{
		ceu.GetComponent<Renderer>().enabled = false;
	}	
	/// <summary>
	/// Inicializa as variáveis
	/// </summary>	
	void StartMe ()
	{
		// This sits before the bStarted guard so the flash starts hidden on every call, not only
		// the first.
		ceu.GetComponent<Renderer>().enabled = false;
		
		if(bStarted)
			return;
		
		skillTargets = GetComponentInChildren<SkillTargets>() as SkillTargets;		
		skillPosition = GetComponentInChildren<SkillPosition>() as SkillPosition;
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAttributesController = hero.GetComponent<AttributesController>();		
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		
		bioShock = heroAnimation.transform.Find("hit");		
		// The bone path must match the hero rig exactly, because the renderer of the found
		// transform is read on the next statement.
		handFX1 = heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonLCollarbone/Eletric DemonLUpperarm/Eletric DemonLForearm/Eletric DemonLPalm/tambor");
		
		handFX1.GetComponent<Renderer>().enabled = false;
		
		myTransform = transform;
		initialScale = new Vector3(0,0,0);
 		bStarted = true;
	}
	
	/// <summary>
	/// Ativa a técnica
	/// </summary>	
	public void ActivateSkill (int indexSkill)
	{
		//Caso a skill já tenha sido usada, o script deverá ignorar essa chamada.
		if(isUsed)
			return;
		
		//Caso o índice passado seja diferente do da skill
		//a skill deverá ignorar essa chamada
		if(indexSkill != skill.indexSkill)
			return;

		// Clears any flash still showing from a previous run before the new activation starts.
		ceu.GetComponent<Renderer>().enabled = false;
		
		raioTimer = 0;
		
		didFinish = false;
		
		drumSoundPlayed = false;
		effectTimer = 0;
		
		heroAnimation.wrapMode = WrapMode.Once;
		
		//A variável isUsed torna true, no final do método como não bloqueia o script 
		//é necessário iniciar as validações aqui
		
		heroAttributesController.isRanged = true;
		// Both flags stay raised until ResetScript clears them; DemonStaticField reads demonRain
		// on its hero's controller every frame.
		heroAttributesController.demonRain = true;		
		
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()){
			// The FX starts fully transparent so the fade in SkillPass1 begins from alpha 0.
			r.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0));
		}

		timer = 0;
		myTransform.position = new Vector3(5000,0,0);
		
		// Attaches the flash's parent to the main camera, one unit along its forward axis and
		// rolled -30 degrees, so the flash follows the view.
		ceu.parent.transform.parent = Camera.main.transform;
		ceu.parent.transform.localPosition = new Vector3(0,0,1);
		ceu.parent.transform.localEulerAngles = new Vector3(0,0,-30);
		
		isUsed = false;
		
		heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
		
		didPass1 = false;
		didPass2 = false;		
		timeToSkill = 0;
		
		transform.position = new Vector3(5000,0,0);
		
		// The first flash comes 3 to 5 s after activation; Update draws each later gap from 2 to 5
		// s.
		timeToRaio = GameRandom.Range(3f,5f);
		
		handFX1.localPosition = new Vector3(-0.07274775f,-0.02895631f,-0.07764547f);
		handFX1.localEulerAngles = new Vector3(37.79366f,11.65938f,276.3279f);
		
		//Bloqueia as colisões
		hero.GetComponent<Rigidbody>().isKinematic = true;
			
		//Informa ao hero que o skillController que a skill está sendo usada
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		
		//O parâmetro que bloqueia o script é ativado	
		isUsed = true;
		
		// This loop mode replaces the Once mode set earlier, before the cross-fade starts.
		heroAnimation.wrapMode = WrapMode.Loop;
		heroAnimation.GetComponent<Animation>()["skill4"].speed = 1f;
		heroAnimation.CrossFade("skill4");
		
		// Timeline from activation: PlaySound plays sounds[0] at 0 s, handFX1 shows at 0.3 s, and
		// DisableShock sets exitSkillState at 2.3 s.
		Invoke("EnableTambor",0.3f);
		
		Invoke("PlaySound",0);
		
		targetPosition = skillPosition.tmpLocation;	
		targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
				
		Invoke ("DisableShock", 2.3f);
	}
	
	void EnableTambor ()
	{
		handFX1.GetComponent<Renderer>().enabled = true;
	}
	
	/// <summary>
	/// Executa a ação da skill
	/// </summary>
	public void SkillPass1 ()
	{
		Raio ();

		// Shock runs about 2.0 s after activation and hides the hand effect that EnableTambor
		// showed.
		Invoke("Shock",0.5f);
		
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()){
			r.enabled = true;
		}

		// iTween calls UpdateAlphaChuva every frame with a value that rises linearly from 0 to 0.5
		// over 2 s; Final runs the reverse tween.
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
			FROM,0f,
			TO, 0.5f,
			TIME, 2f,
			ON_UPDATE, "UpdateAlphaChuva",
			"easetype",iTween.EaseType.linear
			)
			);
				
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
	
		didPass1 = true;
		
		// This second call comes about 2.5 s in, when drumSoundPlayed is already set, so it plays
		// sounds[1].
		Invoke("PlaySound",1);
	}

	void Shock ()
	{
		Raio ();
		
		foreach(Renderer r in bioShock.GetComponentsInChildren<Renderer>()){
			r.enabled = true;
		}
		
		handFX1.GetComponent<Renderer>().enabled = false;
	}
	
	void PlaySound ()
	{
		// Invokes still pending after ResetScript clears isUsed play nothing.
		if(!isUsed)
			return;
		
		// The drum sound plays once per activation; after the first call every later call plays sounds[1].
		if(!drumSoundPlayed && skill.sounds[0] != null){
			
			AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);
			
			drumSoundPlayed = true;
			
			return;
		}
		
		if(skill.sounds[1] != null){
			AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[1]);
		}
	}
	
	void Update ()
	{      		
		if(isUsed){	
			
			// The checks below compare clocks that are advanced only at the end of the frame, so a
			// step fires on the first frame after its threshold is passed.
			timeToSkill += Time.deltaTime;
			
			if(timeToSkill > timeToPass1 && !didPass1){
				SkillPass1();
			}
			
			if(timeToSkill > timeToPass2 && !didPass2){
				SkillPass2();
			}
			
			// didFinish stops the flashes once the fade-out has begun.
			if(raioTimer >= timeToRaio && !didFinish){
				Raio ();
				raioTimer = 0;
				timeToRaio = GameRandom.Range(2f,5f);
			}
			
			// effectTimer goes back to 0 after reaching 1, so the effect is applied about once a
			// second while isUsed holds. With timeToFinish 6, Final comes near 6 s and ResetScript
			// near 7 s, which gives about seven applications.
			if(effectTimer >= 1){	
				effectTimer = 0;				
				skill.ApplyEffectCurrent();
			}
			
			// didFinish makes Final run only once, although Update keeps running through the fade
			// until ResetScript clears isUsed.
			if(timer > timeToFinish[skill.indexLevel] && !didFinish){				
				didFinish = true;				
				Final();
			}
			
			
			effectTimer += Time.deltaTime;
			timer += Time.deltaTime;
			raioTimer += Time.deltaTime;
		}
	}
	
	void SkillPass2 ()
	{
		// This only marks the pass as done; nothing else happens at 5 s.
		didPass2 = true;		
	}
	
	void DisableShock ()
	{
		skill.exitSkillState = true;
		
		foreach(Renderer r in bioShock.GetComponentsInChildren<Renderer>()){
			r.enabled = false;
		}
	}
	
	void Final ()
	{
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
			FROM,0.5f,
			TO, 0f,
			TIME, 0.5F,
			ON_UPDATE, "UpdateAlphaChuva",
			"easetype",iTween.EaseType.linear
			)
			);			
		
		// The one-second delay covers the 0.5 s fade-out before the state is torn down.
		Invoke ("ResetScript", 1f);
	}
	
	void UpdateAlphaChuva (float newAlpha)
	{
		var transparency = new Color(0.5f,0.5f,0.5f,newAlpha);		
		
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()){
			r.material.SetColor("_TintColor", transparency);
		}
	}
	
	void ResetScript ()
	{	
		// When isUsed is false the skill never ran, so the else branch only moves the object and
		// reports failure to Skill.
		if(isUsed){		
			
			heroAttributesController.isRanged = false;
			heroAttributesController.demonRain = false;	
				
			foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()){
				r.enabled = false;
			}
					
			myTransform.position = new Vector3(5000,0,0);
			
			// The hero's sound source is faded only while it still holds sounds[1], so a clip
			// started since then is left alone.
			if(
				skill.sounds[1] != null &&
				skill.heroAttributes.soundEffect != null && 
				skill.heroAttributes.soundEffect.clip != null &&
				skill.heroAttributes.soundEffect.clip == skill.sounds[1] ){
							
				AudioManager.instance.FadeOutSource(skill.heroAttributes.soundEffect);
			}
			
			//O parâmetro que bloqueia o script é liberado novamente
			isUsed = false;
			
			//O cooldown da skill é setado e o hero pode usar outra skill
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			
			didPass1 = false;
			didPass2 = false;
			timeToSkill = 0;
			
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			
			timer = 0;
			
			skill.ResetScriptz();
		}		
		else
		{
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			skill.FailSKill();
		}
	}
	
	
}
