/*
 * Runs a timed field skill that is driven by elapsed time in Update once ActivateSkill, using
 * references cached by StartMe, sets isUsed. ActivateSkill shows both hand effects, freezes the
 * hero, plays skill2 and parents FX to the hero. At 0.1 s SkillPass1 shows FX and plays
 * dome_start, and at 1 s SkillPass2 hides the hand effects. Every frame Update writes either the
 * base health value or its rainMult-scaled copy into the effect's array, depending on the hero's
 * demonRain flag. Final fades the tint, and one second later ResetScript restores the base value,
 * parents FX back and sets the cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemonStaticField : MonoBehaviour
{
	GameObject hero;
	float timeToPass1 = 0.1f;
	float timeToPass2 = 1f;
	List<Transform> lstHeroes = new List<Transform>();
	bool isUsed;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	
	public TrailRenderer[] trails;
	public Transform FX;
	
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
	
	bool activateSoundPlayed;
	
	Transform bioShock;
	Transform handFX1;
	Transform handFX2;
	
	int fxIndex;
	
	public SkillEffect effect;
	public float rainMult;
	float tmpHealth;
	float tmpHealthRain;
	bool exitingSkill;
		
	/// <summary>
	/// Inicializa as variáveis
	/// </summary>	
	void StartMe ()
	{
		if(bStarted)
			return;
		
		skillTargets = GetComponentInChildren<SkillTargets>() as SkillTargets;		
		skillPosition = GetComponentInChildren<SkillPosition>() as SkillPosition;
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAttributesController = hero.GetComponent<AttributesController>();		
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		
		bioShock = heroAnimation.transform.Find("hit");		
		handFX1 = heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonLCollarbone/Eletric DemonLUpperarm/Eletric DemonLForearm/Eletric DemonLPalm/skill3_start");
		handFX2 = heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonRCollarbone/Eletric DemonRUpperarm/Eletric DemonRForearm/Eletric DemonRPalm/skill3_start");
		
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

		// The level's base value is cached before anything changes it. With a value of 10 and
		// rainMult 1.5, tmpHealthRain is 15, and Update switches the array entry between 15 and 10
		// as demonRain changes.
		tmpHealth = effect.effectHealthValue[skill.indexLevel];
		tmpHealthRain = tmpHealth * rainMult;
		
		didFinish = false;
		activateSoundPlayed = false;
		
		heroAnimation.wrapMode = WrapMode.Once;
		
		//A variável isUsed torna true, no final do método como não bloqueia o script 
		//é necessário iniciar as validações aqui
		
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()){
			// The tint starts at alpha 0.5, the value Final fades down from; the renderers stay
			// hidden until SkillPass1.
			r.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0.5f));
		}
		
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()){
			r.enabled = false;
		}
	
		timer = 0;
		effectTimer = 0;
		myTransform.position = new Vector3(5000,0,0);
		
		isUsed = false;
		
		heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
		
		didPass1 = false;
		didPass2 = false;		
		timeToSkill = 0;
		
		transform.position = new Vector3(5000,0,0);
		
		// Both hand effects stay visible from activation until SkillPass2, about 1 s later.
		handFX1.GetComponent<Renderer>().enabled = true;
		handFX2.GetComponent<Renderer>().enabled = true;
		
		//Bloqueia as colisões
		hero.GetComponent<Rigidbody>().isKinematic = true;
			
		//Informa ao hero que o skillController que a skill está sendo usada
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		
		//O parâmetro que bloqueia o script é ativado	
		isUsed = true;
		
		heroAnimation.wrapMode = WrapMode.Loop;
		heroAnimation.GetComponent<Animation>()["skill2"].speed = 0.6f;
		heroAnimation.CrossFade("skill2");
		
		// The first PlaySound plays sounds[0]; the one scheduled in SkillPass1 plays sounds[1]
		// with the extra true argument.
		Invoke("PlaySound",0);
		
		// FX moves with the hero while the skill runs; ResetScript parents it back to this object.
		FX.parent = hero.transform;
		FX.localPosition = new Vector3(0,0,0);

		targetPosition = skillPosition.tmpLocation;	
		targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
	}
	
	/// <summary>
	/// Executa a ação da skill
	/// </summary>
	public void SkillPass1 ()
	{
		// Shock fires about 0.6 s after activation.
		Invoke("Shock",0.5f);
		
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()){
			r.enabled = true;
		}
		
		// DontRequireReceiver lets children that have no Activate method ignore the broadcast.
		FX.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);	
		FX.GetComponent<Animation>()["dome_start"].speed = 1;
		FX.GetComponent<Animation>().Play("dome_start");
		
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
	
		didPass1 = true;
		
		// This second sound starts about 1.9 s into the skill.
		Invoke("PlaySound",1.8f);
	}

	void Shock ()
	{
		foreach(Renderer r in bioShock.GetComponentsInChildren<Renderer>()){
			r.enabled = true;
		}
	}
	
	void PlaySound ()
	{
		if(!isUsed)
			return;
		
		if(!activateSoundPlayed && skill.sounds[0] != null){
			
			AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);
			
			activateSoundPlayed = true;
			
			return;
		}
		
		if(skill.sounds[1] != null){
			AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[1], true);
		}
	}
	
	void Update ()
	{      		
		if(isUsed){	
			
			// The entry is written only when it differs. It holds tmpHealthRain while demonRain is
			// set and tmpHealth otherwise, and it is set before this frame's effect application
			// below.
			if(heroAttributesController != null){
				if(heroAttributesController.demonRain){
					if(effect.effectHealthValue[skill.indexLevel] != tmpHealthRain){
						effect.effectHealthValue[skill.indexLevel] = tmpHealthRain;
					}
				}
				else if(effect.effectHealthValue[skill.indexLevel] != tmpHealth){
					effect.effectHealthValue[skill.indexLevel] = tmpHealth;
				}
				
			}
			
			timeToSkill += Time.deltaTime;
			
			if(timeToSkill > timeToPass1 && !didPass1){
				SkillPass1();
			}
			
			if(timeToSkill > timeToPass2 && !didPass2){
				SkillPass2();
			}
			
			// The effect is applied about once a second, the first time roughly 1 s after
			// activation, and this goes on through the fade until ResetScript clears isUsed.
			if(effectTimer >= 1){	
				effectTimer = 0;				
				skill.ApplyEffectCurrent();
			}
			
			if(timer > timeToFinish[skill.indexLevel] && !didFinish){				
				didFinish = true;				
				Final();
			}
			
			
			effectTimer += Time.deltaTime;
			timer += Time.deltaTime;
		}
	}
	
	void SkillPass2 ()
	{
		// DisableShock fires about 2.3 s after activation and sets exitSkillState for Skill.
		Invoke("DisableShock",1.3f);
		handFX1.GetComponent<Renderer>().enabled = false;
		handFX2.GetComponent<Renderer>().enabled = false;
		exitingSkill = true;
		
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
			ON_UPDATE, "UpdateAlpha",
			"easetype",iTween.EaseType.linear
			)
			);			
		
		Invoke ("ResetScript", 1f);
	}
	
	void UpdateAlpha (float newAlpha)
	{
		var transparency = new Color(0.5f,0.5f,0.5f,newAlpha);		
		
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()){
			r.material.SetColor("_TintColor", transparency);
		}
	}
	
	void ResetScript ()
	{	
		if(isUsed){	
			
			// The base value is restored so the level's entry does not keep the rain-scaled value
			// after the skill.
			effect.effectHealthValue[skill.indexLevel] = tmpHealth;
			
			FX.parent = transform;
			
			foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()){
				r.enabled = false;
			}
			
			exitingSkill = false;
		
			myTransform.position = new Vector3(5000,0,0);
			
			// The hero's sound source is faded only while it still holds sounds[1].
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
			// Failure path: the skill was not running, so it only moves the object and reports
			// failure.
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			skill.FailSKill();
		}
	}
}
