/*
 * Throws a chakram that hops between targets. ActivateSkill starts the clock and the throw
 * animation, and at 0.25 s the hand-held chakram appears. SetTargets receives targets one call at
 * a time and launches the chakram when the call count reaches numTargets. Update then steers it
 * each frame, plays a hit effect when it arrives, and NextTarget moves on until a limit is reached
 * or the list runs out. If the hops end first, FinishedSkill schedules ResetScript; otherwise the
 * 1.5 s Finished mark resets the skill directly. ResetScript returns the chakram and hit effects
 * to this object, sets the cooldown and parks the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetPillbugChakram : MonoBehaviour
{
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private int skillIndex = -1;
	private NetAttributesController heroAttributesController;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;

	public float[] cooldown;


	private Transform myTransform;
	private Vector3 disposePosition;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	//reference
	private Renderer holdingChakram;
	

	//chakram
	private Transform chakram;
	private Renderer chakramRenderer;
	private Transform trail;
	/// <summary>
	/// Index into chakramHit; it wraps from 3 back to 0, so four hit effects are reused in turn.
	/// </summary>
	private int hitIndex = 0;
	/// <summary>
	/// Upper bound on hops, checked in NextTarget alongside totalTargets.
	/// </summary>
	public int numberOfTargets = 3;
	private Transform[]chakramHit = new Transform[4];
	private bool chakramMoving = false;
	/// <summary>
	/// Chakram travel speed in world units per second.
	/// </summary>
	public float speed;
	private Transform currTarget;
	public int targetNumbers;
	/// <summary>
	/// Starts at -1 so that the first SetTargets call only clears the list.
	/// </summary>
	private int countTargets = -1;
	private List <GameObject> targets= new List <GameObject>();
	/// <summary>
	/// Hits landed in the current flight.
	/// </summary>
	private int targetsCounter;
	private bool bStarted;
	
	private float timeToPass1 = 0.25f;


	private float timeToPass2 = 1;
	/// <summary>
	/// From activation; Finished runs past this mark unless FinishedSkill already set didFinish.
	/// </summary>
	private float timeToFinish = 1.5f;
	private bool didPass1 = false;
	private bool didPass2 = false;
	private bool didFinish = false;
	private bool isUsed =false;
	private float timeToSkill;
	
	private float chakramTimerTimeout = 0;
	/// <summary>
	/// Seconds a flight may last before Update stops it.
	/// </summary>
	private float crakramTimeout = 3;
	private int totalTargets;

	//initialization
	void StartMe()
	{
		// Later calls return at once, so the hierarchy lookups below run a single time.
		if (bStarted)
			return;
		bStarted = true;
		disposePosition = new Vector3(0, -5000, 0);
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		AudioSource skillPAudioSource = skillPosition.GetComponent<AudioSource>();
		skillPAudioSource.dopplerLevel = 1f;
		skillPAudioSource.minDistance = 3;
		skillPAudioSource.maxDistance = 22;
		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAnimation = hero.GetComponentInChildren<Animation>();
		heroTransform = hero.transform;

		heroAttributesController = hero.GetComponent<NetAttributesController>();
		myTransform = transform;
		holdingChakram = heroTransform.Find("Graphics/PillbugPelvis/PillbugSpine1/PillbugSpine2/PillbugSpine3/PillbugRibcage/PillbugRCollarbone/PillbugRUpperarm/PillbugRForearm/PillbugRPalm/pill_rang").GetComponent<Renderer>();
		chakram = myTransform.Find("pill_rang_pivot");
		trail = myTransform.Find("pill_rang_pivot/trail");
		// The four hit effects; chakramHit.Length drives the wrap of hitIndex.
		chakramHit[0] = myTransform.Find("pill_rang_pivot/chakram_hit1");
		chakramHit[1] = myTransform.Find("pill_rang_pivot/chakram_hit2");
		chakramHit[2] = myTransform.Find("pill_rang_pivot/chakram_hit3");
		chakramHit[3] = myTransform.Find("pill_rang_pivot/chakram_hit4");
		chakramMoving = false;
		trail.gameObject.SetActive(false);
		chakramRenderer = myTransform.Find("pill_rang_pivot/pill_rangAnimation/pill_Rang").GetComponent<Renderer>();
		chakramRenderer.enabled = false;
		// The thrown chakram waits at the dispose position until SkillPass2 moves it to the hero.
		chakram.position = disposePosition;
		targets.Clear();
		hitIndex = 0;

	}

	
	public void ActivateSkill(int indexSkill)
	{
		// Ignored while a use is running or for another skill's index; otherwise the target
		// bookkeeping is cleared so SetTargets counts afresh.
		if (isUsed)	return;
		if (indexSkill != skill.indexSkill) return;

		if (heroAttributesController.isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		didPass1 = false;
		didPass2 = false;
		didFinish = false;
		
		isUsed =true;
		timeToSkill = 0;
		totalTargets = 0;
		countTargets = -1;
		targets.Clear();
		chakramTimerTimeout = 0;
		chakramMoving = false;
		
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		
		heroAnimation.Play("chakram");
		for(int i =0;i<chakramHit.Length;i++)
		{
			// Detached so hit effects placed in the world stay where they are put instead of
			// following this object.
			chakramHit[i].parent=null;
		}
	}

	public void SetTargets (GameObject myTarget, int numTargets)
	{

		// The first call (countTargets 0) only clears the list and drops its target. Each later
		// call appends, and the launch happens on call number numTargets. With numTargets 4, calls
		// 1 to 3 add three targets and call 3 launches.
		countTargets ++;
		if (countTargets == 0) {
			targets.Clear();
		}
		else {
			targets.Add (myTarget);

		}

		totalTargets = numTargets;
		if (countTargets == numTargets - 1) {
			SkillPass2 ();

		}
	}
	

	public void SkillPass1()
	{
		didPass1 = true;
		holdingChakram.enabled = true;
	}


	/// <summary>
	/// Sorts in place by distance to the hero, nearest first, and returns the same array. Each
	/// outer pass leaves the farthest remaining object at index a; for distances [5,2,8], the last
	/// pass swaps the first two, giving [2,5,8].
	/// </summary>
	GameObject[] BubbleSort(GameObject[] vetor)
	{
		for(int a = vetor.Length - 1; a > 0; a--)
		{
			for(int b = 0; b < a; b++)
			{
				if(Vector3.Distance(vetor[a].transform.position,skill.hero.transform.position) < Vector3.Distance(vetor[b].transform.position,skill.hero.transform.position))
				{
					GameObject tmp = vetor[a];
					vetor[a] = vetor[b];
					vetor[b] = tmp;
				}
			}
		}
		return vetor;
	}

	void SkillPass2()
	{
		didPass2 = true;


		if (skill.sounds [0] != null) {
			AudioManager.instance.Play (heroAttributesController.soundEffect, skill.sounds [0], false);
		}

		if (skill.sounds [1] != null) {
			AudioManager.instance.Play (skillPosition.GetComponent<AudioSource> (), skill.sounds [1], true);
		}
		holdingChakram.enabled = false;
		// Detached from this object so its world movement is independent, starting at the hero.
		chakram.parent = null;
		chakram.position = heroTransform.position;

		// With an empty list the chakram never flies and the skill winds down at once.
		if (targets.Count > 0) {
			if (targets[0] != null) {
				
				currTarget=targets[0].transform;
				targets.RemoveAt(0);
				chakram.LookAt(currTarget);
				
				chakramMoving = true;
				chakramRenderer.enabled = true;
				trail.gameObject.SetActive(true);
			} 
		}else {
			
			FinishedSkill();
		}
	}

	void Finished()
	{
		didFinish = true;
		skill.exitSkillState = true;
		ResetScript();
	}

	public void Update()
	{
		if(isUsed)
		{
			
			timeToSkill+=Time.deltaTime;
			
			// Strict greater-than, so the mark fires on the first frame after 0.25 s.
			if(timeToSkill > timeToPass1 && !didPass1)
			{
				
				SkillPass1();
			}
			
			
			if(timeToSkill > timeToFinish  && !didFinish)
			{
				
				Finished();
			}
		}
		
		// When timeScale is 0 the chakram stays frozen, and the timeout does not advance.
		if(Time.timeScale > 0)
		{
			if(chakramMoving)
			{	
				chakramTimerTimeout+= Time.deltaTime;
				
				if(chakramTimerTimeout >= crakramTimeout)
				{
					chakramMoving = false;
					ResetScript();
				}
				else if(Vector3.Distance(chakram.position,currTarget.position)<=speed * Time.smoothDeltaTime * 2 ) {
					if (skill.sounds [2] != null) {
						AudioManager.instance.Play (currTarget.GetComponent<NetAttributesController> ().soundEffect, skill.sounds [2], false);
					}
					// The effect is placed at the chakram's ground position, at a fixed height of
					// 0.3.
					chakramHit[hitIndex].position = new Vector3(chakram.position.x, 0.3f, chakram.position.z);
					chakramHit[hitIndex].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
					NextTarget();
				} else {
				
					// Otherwise the chakram turns to face the target and moves one frame's step
					// along its forward vector in world space.
					chakram.LookAt(currTarget.position);
					chakram.Translate(chakram.forward * (speed * Time.smoothDeltaTime),Space.World);
				}
			
				
			}
		}
	}
	/// <summary>
	/// Flight ends at the first limit reached. With totalTargets 4 and numberOfTargets 3, the third
	/// hit gives targetsCounter 3, which is below 4 but not below 3, so the else branch finishes.
	/// </summary>
	void NextTarget(){
		targetsCounter ++;
		hitIndex++;
		if(hitIndex >= chakramHit.Length)
		{
			hitIndex = 0;
		}
		if(targetsCounter >= totalTargets) {
			chakramMoving = false;
			FinishedSkill();
			
		}
		else if(targets.Count>0 && targetsCounter<numberOfTargets)
		{
			currTarget = targets[0].transform;
			targets.RemoveAt(0);
		}else {
			chakramMoving = false;
			FinishedSkill();
		}
		
	}
	/// <summary>
	/// Clears the flight state and leaves 0.7 s before ResetScript runs through the Invoke.
	/// </summary>
	public void FinishedSkill()
	{	
		for(int i =0;i<chakramHit.Length;i++)
		{
			chakramHit[i].parent=myTransform;
		}
		
		
		hitIndex = 0;
		targetsCounter = 0;
		Invoke("ResetScript",.7f);
		chakramRenderer.enabled = false;
		targets.Clear();

		if (skill.sounds [1] != null) {
			AudioManager.instance.FadeOutSource (skillPosition.GetComponent<AudioSource> ());
		}

		// The skill is marked finished here; the Invoke above performs the reset.
		if(!didFinish) {
			
			// Raised here only if the 1.5 s Finished has not already done so.
			didFinish = true;
			skill.exitSkillState = true;
		}

	}
	
	/// <summary>
	/// The cooldown starts here, after the throw ends. With no use in progress, NetSkill is told of
	/// a failure through FailSKill instead.
	/// </summary>
	private void ResetScript()
	{
		if (isUsed) {
			for(int i =0;i<chakramHit.Length;i++)
			{
				chakramHit[i].parent=myTransform;
			}

			hitIndex = 0;
			targetsCounter = 0;
			targets.Clear();
			chakramMoving = false;	
			chakramTimerTimeout = 0;
			chakramRenderer.enabled = false;
			trail.gameObject.SetActive(false);
			holdingChakram.enabled = false;
			chakram.parent = myTransform;
			// The chakram is re-parented and centred so the next SkillPass2 finds it under this
			// object.
			chakram.localPosition = Vector3.zero;
			myTransform.position = disposePosition;
			if (skill.sounds [1] != null) {
				AudioManager.instance.Stop (skillPosition.GetComponent<AudioSource> (), true);
			}



			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		} else {
			skill.FailSKill ();
		}
	}
}
