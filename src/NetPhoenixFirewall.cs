/*
 * Fires a volley of five shots from a hero, and each shot leaves a burning patch where it lands,
 * forming a wall that later dies down. ActivateSkill parks every piece, broadcasts Activate, sets
 * the cooldown and starts the timer; after 0.5 seconds SkillPass1 schedules DoShot five times, 0.1
 * seconds apart. Update steers each launched shot to its matching entry in targets, and
 * DeactiveShot lights the fireplace and floor there and schedules RemoveWall. RemoveWall plays the
 * fireplaces backwards, DismissFireplace fades the floors, and the first floor's fade completion
 * calls FinishSkill, which ends the use through ResetScript.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetPhoenixFirewall : MonoBehaviour {

	/// <summary>
	/// The trail child of each shot, filled by StartMe in the same order as shots.
	/// </summary>
	private List<Transform> trails = new List<Transform>() ;


	public List<Transform> shots = new List<Transform>();
	public List<Transform> targets = new List<Transform>();
	public List<Transform> fireplace = new List<Transform>();
	public List<Transform> burnFloor = new List<Transform>();
	/// <summary>
	/// One flag per shot that tells Update which shots are in flight. Its length of five sets how
	/// many entries StartMe and Update read from the lists.
	/// </summary>
	private bool[] didShots = new bool[5];

	
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private NetAttributesController heroAttributesController;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	public float[] cooldown;
	public float[] duration;
	
	
	private Transform myTransform;
	private Vector3 disposePosition;
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	
	
	private bool didIt;
	private bool dismissWall;
	private bool burning;


	/// <summary>
	/// The shot that the next DoShot launches; it wraps to 0 after the last one.
	/// </summary>
	private int shotIndex;
	public float speed;
	public float minDistance;

	private float effectFrequency;
	private float effectFrequencyTimer;

	
	public bool bStarted = false;
	private bool didPass1, didFinish;
	private bool isUsed;
	private float timeToSkill;
		
	private float timeToPass1 = 0.5f;
	private float timeToFinish = 1.3f;

	private int skillIndex = -1;

	private Vector3 target;
	private Transform shot;

	void StartMe()
	{
		if (bStarted) 
			return;
			
		bStarted = true;
		disposePosition = new Vector3(0,-5000,0);

		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<NetAttributesController>();
		myTransform = this.transform;
		didIt = false;
		for (int i = 0; i < didShots.Length; i++)
		{
			didShots[i] = false;
			// Each shot needs the child path ShotPivot/phoenix_shot/trail, and the shots list must
			// hold at least five entries.
			trails.Add(shots[i].Find("ShotPivot/phoenix_shot/trail"));
		}


		effectFrequency = 1;	
		effectFrequencyTimer = effectFrequency;

	}
	public void ActivateSkill(int indexSkill)
	{
		
		if (isUsed) 
			return;

		if (indexSkill != skill.indexSkill) 
			return;
		
		if (hero.GetComponent<NetAttributesController>().isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		
		isUsed = true;
		didPass1 = false;
		didFinish = false;
		timeToSkill = 0;
		if (skill.sounds[0] != null)
		{
			
			AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
		}

		effectFrequencyTimer = effectFrequency;
		
		
		skillIndex = indexSkill;
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
		
		// Copies the hero's facing onto skillPosition, which DoShot makes the parent of each shot.
		skillPosition.transform.rotation = heroTransform.rotation;
		
		heroAnimation.Play("firewall");


		shotIndex = 0;
		dismissWall = false;
		burning = false;
		gameObject.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

		// Uses indexes 0 to 4, so fireplace, burnFloor and shots each need at least five entries.
		for (int i = 0; i < 5; i ++)
		{
			fireplace[i].position = disposePosition;
			burnFloor[i].position = disposePosition;
			shots[i].position = disposePosition;
		}

		

		skill.heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
		
			

	}

public void DoShot()
{
	if (!isUsed)
		return;
	// Flags the shot for Update, which moves it from then on.
	didShots[shotIndex] = true;
	shots[shotIndex].parent = skillPosition.transform;
	// Each shot starts at the hero's x and z, 0.7 above the ground, and is nudged 0.3 toward its
	// target.
	shots[shotIndex].position = new Vector3(heroTransform.position.x, 0.7f, heroTransform.position.z);
	shots[shotIndex].LookAt(targets[shotIndex]);
	shots[shotIndex].Translate(shots[shotIndex].forward * 0.3f, Space.World);
	trails[shotIndex].gameObject.SetActive(true);
	
	shotIndex++;
	if (shotIndex >= shots.Count) shotIndex = 0;
}
	
	public void SkillPass1()
	{
		if (skill.sounds[1] != null)
		{
			
			AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[1], false);
		}
		// The shots leave at 0, 0.1, 0.2, 0.3 and 0.4 seconds after this call, one per DoShot.
		Invoke("DoShot", 0f);	
		Invoke("DoShot", 0.1f);
		Invoke("DoShot", 0.2f);
		Invoke("DoShot", 0.3f);
		Invoke("DoShot", 0.4f);
		// didIt opens the shot-moving block in Update, which runs apart from the isUsed check.
		didIt = true;
		didPass1 = true;
		
	}

	public void DeactiveShot(int index)
	{
		
		if (skill.sounds[2] != null)
		{
			
			AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[2], true);
		}
		// The burning patch appears exactly at the shot's target point.
		fireplace[index].position = targets[index].position;
		burnFloor[index].position = targets[index].position;

		iTween.FadeTo(burnFloor[index].gameObject, iTween.Hash("alpha", 1, "time", 2));

		Animation fireplaceAnimation = fireplace[index].GetComponent<Animation>();
		// Speed 1 from time 0 plays the fireplace animation forward from its start, and RemoveWall
		// plays the same clip backwards.
		fireplaceAnimation["firewall_fireplace"].speed = 1;
		fireplaceAnimation["firewall_fireplace"].time = 0;
		fireplaceAnimation.Play();
		
		didShots[index] = false;
		trails[index].position = shots[index].position;
		shots[index].position = disposePosition;
		shots[index].parent = myTransform;
		shots[index].localScale = Vector3.one;
		// Each landed shot schedules its own RemoveWall, so with five hits it runs up to five
		// times, each time duration[level] seconds after a hit.
		Invoke("RemoveWall", duration[skill.indexLevel]);
		
	}

	public void DismissFireplace()
	{
		if (skill.sounds[3] != null)
		{
			
			AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[3], false);
		}
		burning = false;
		// Only after RemoveWall has set dismissWall does this fade the wall out; otherwise it just
		// clears burning.
		if (dismissWall)
		{
			if (skillTargets.GetComponent<AudioSource>().clip != null)
			{
				AudioManager.instance.FadeOutSource(skillTargets.GetComponent<AudioSource>());
			}
			foreach (Transform fire in fireplace)
			{
				fire.position = disposePosition;
			}
			// All five floors fade to transparent over 2 seconds after a 1-second delay. Only the
			// first carries the FinishSkill callback, so FinishSkill runs once, about 3 seconds
			// after this call.
			iTween.FadeTo(burnFloor[0].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f, "oncomplete", "FinishSkill", "oncompletetarget", gameObject));
			
			iTween.FadeTo(burnFloor[1].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f));
			iTween.FadeTo(burnFloor[2].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f));
			iTween.FadeTo(burnFloor[3].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f));
			iTween.FadeTo(burnFloor[4].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f));
		}
	}

	public void FinishSkill()
	{
		// Ignores a late callback after the use has already ended.
		if (!isUsed) return;
		foreach (Transform fire in burnFloor)
		{
			fire.position = disposePosition;
		}
		ResetScript();
	}

	public void Update()
	{
		if (isUsed)
		{
			timeToSkill += Time.deltaTime;
			if (timeToSkill > timeToPass1 && !didPass1)
			{
				SkillPass1();
			}
			
			if (timeToSkill > timeToFinish && !didFinish)
			{
				Finished();
			}

		}
		if (didIt)
		{
			// While the game is paused with a time scale of zero, the shots stay where they are.
			if (Time.timeScale <= 0)
				return;
			
			
			for (int i = 0; i < didShots.Length; i++)
			{
				if (didShots[i])
				{
					target = targets[i].position;
					shot = shots[i];
					shot.LookAt(target);
					// Movement is scaled by smoothDeltaTime, so speed is in units per second: at
					// speed 10 and a 0.02-second frame, a shot moves 0.2 units.
					shot.Translate(shot.forward * (speed * Time.smoothDeltaTime), Space.World);
					
					if (Vector3.Distance(shots[i].position, target) <= minDistance)
					{
						// Arrival clears the shot's flag, so each shot lands once per volley.
						DeactiveShot(i);
					}
				}
			}
		}
	}

	public void RemoveWall()
	{
		if (!isUsed) return;
		int _count = trails.Count;
		for (int i = 0; i < _count; i++)
		{
			Transform shot = trails[i];
			shot.gameObject.SetActive(false);
			shot.position = disposePosition;
			Animation fireAnim = fireplace[i].GetComponent<Animation>();
			// Speed -1 starting at the clip's length plays the fireplace animation in reverse from
			// its end, for example from 2 seconds back to 0 for a 2-second clip.
			fireAnim["firewall_fireplace"].speed = -1;
			fireAnim["firewall_fireplace"].time = fireAnim["firewall_fireplace"].length;
			fireAnim.Play();
			dismissWall = true;
		}
		
		
	}

	public void Finished()
	{

		// Lets the hero leave the skill state after 1.3 seconds while the wall keeps burning until
		// FinishSkill.
		skill.exitSkillState = true;

        didFinish = true;
	}

	private void ResetScript()
	{
		if (isUsed)
		{

			if (skill.sounds[2] != null)
			{
				
				// Stops the skill's own audio source whenever a burning sound is set for the
				// skill.
				AudioManager.instance.Stop(	skillTargets.GetComponent<AudioSource>(), true);
			}



			// Deactivate mirrors the Activate broadcast from ActivateSkill and reaches every child
			// effect.
			gameObject.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);

			myTransform.position = disposePosition;
			dismissWall = false;	
			isUsed = false;
			skill.ResetScriptz();
		}
		else
		{
			skill.FailSKill();
		}
	}
}
