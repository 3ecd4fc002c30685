using UnityEngine;
using System.Linq;

/// <summary>
/// Devour mind: attaches a stun effect above each target hero, releases the hero at 0.5 s and
/// resets after 0.5 s plus effectDuration for the level.
/// </summary>
public class NetMindEaterDevourMind : MonoBehaviour
{
	private GameObject hero;
    private NetSkill skill;
    private NetSkillPosition skillPosition;
    private NetSkillTargets skillTargets;
    private int skillIndex = -1;
	
// Skill Values
    public float[] cooldown;
    public float[] effectDuration;
    private float timeToPass1 = 0.5f;
	
// Control Values
	private Vector3 disposePosition;
    private const string ACTIVATE = "Activate";
    private const string DEACTIVATE = "Deactivate";

// Skill objects
    private Animation brain;
    private Renderer rays;
    private Transform devourCircle;

    public Material brainMaterial;
    public Material raysMaterial;

	private float animDuration;
	
	public Transform[] devourStun;
	private Vector3 devourStunScale;
	private int stunIndex;
	private Transform pivot;
	private int enemyLayer;
	
// Control values
	private bool bStarted;
	private bool didPass1, didPass2, didDeactivateBrain;
    private float timeToSkill;
    private bool isUsed;

    void StartMe()
    {
// Check if started
        if(bStarted)
            return;
        else
            bStarted = true;
		

// Set disposePosition
        disposePosition = new Vector3(0, -5000, 0);

// Start properties
        skillTargets = GetComponentInChildren<NetSkillTargets>();
        skillPosition = GetComponentInChildren<NetSkillPosition>();
        AudioSource aud = skillPosition.GetComponent<AudioSource>();
        aud.dopplerLevel = 1;
        aud.minDistance = 3;
        aud.maxDistance = 22;
        skill = GetComponent<NetSkill>();
        hero = skill.hero;
		
// Get skill objects
        brain = hero.transform.Find("Graphics/root/brain").GetComponent<Animation>();
        rays = hero.transform.Find("Graphics/root/rays").GetComponent<Renderer>();
		devourCircle = hero.transform.Find ("Graphics/root/devour_circle");
		
// Set animDuration to 3times the brain animation
		animDuration = brain.GetClip("cerebro_alpha").length * 3;
		
		// Pool of at most 12 stun effects taken from children named "devour_stun"; extra children
		// are ignored and missing ones stay null.
		devourStun = new Transform[12];
		
		int i = 0;
		foreach(Transform child in transform)
		{
			if(child.name == "devour_stun")
			{
				devourStun[i] = child;
				i ++;
				
				if(i >= devourStun.Length)
					break;
			}
		}

		// Enemy layer is the opposite side; for any other layer enemyLayer stays 0.
		if(hero.layer == LayerMask.NameToLayer("BlueSide"))
			enemyLayer = LayerMask.NameToLayer("RedSide");
		else if(hero.layer == LayerMask.NameToLayer("RedSide"))
			enemyLayer = LayerMask.NameToLayer("BlueSide");
		
		// Requires at least one devour_stun child, or this line throws.
		devourStunScale = devourStun[0].localScale;


    }

// Called externally by NetSkill
    void ActivateSkill(int indexSkill)
    {
// Check if it was already used
        if(isUsed) return;
        if(indexSkill != skill.indexSkill) return;

// Set Hero State
		if(skill.heroAttributes.isPlayer)
			skill.hero.GetComponent<NetSkillController>().skillState[indexSkill]=NetSkillController.state.Using;

// Reset skill states
        timeToSkill = 0;
        didPass1 = false;
        didPass2 = false;
        didDeactivateBrain = false;
        isUsed = true;
        skillIndex = indexSkill;

// Set targets
        skillTargets.SetCanUseSkill(true);


// Set Activation and Effect position
        skillPosition.SetPositions();

// Aim hero to location
		hero.transform.LookAt(skillPosition.tmpLocation);

        // Visual Effect
        rays.material = raysMaterial;
        rays.SendMessage("SetMaterial", raysMaterial, SendMessageOptions.DontRequireReceiver);
        rays.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		brain.GetComponent<Renderer>().material = brainMaterial;
        brain.GetComponent<Renderer>().enabled = true;
        brain.Stop();
        brain.Play ("cerebro_alpha");
		devourCircle.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

        // Play sfx
        if(skill.sounds[0] != null)
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), 
            skill.sounds[0]);
		if(skill.sounds[1] != null)
				AudioManager.instance.Play(
					hero.GetComponent<NetAttributesController>().soundEffect,
					skill.sounds [1]
					);

		// Set Skill Cooldown
		skill.heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
    }

    // Called to execute skill, visuals and effects (once, after [timeToPass1] seconds)
    private void SkillPass1()
    {
		didPass1 = true;
		pivot = null;

		skill.exitSkillState = true;
    }
	
	private void SkillPass2()
	{
		didPass2 = true;

		ResetScript();
	}
	
	public void Update()
    {
        if(isUsed)
        {
            timeToSkill += Time.deltaTime;

            if(timeToSkill > timeToPass1 && !didPass1)
			{
                SkillPass1();
			}

            // If time surpassed brain duration, deactivate it
            if(timeToSkill > animDuration && !didDeactivateBrain)
                DeactivateBrain();

			// Both this 0.5 and timeToPass1 are 0.5 s, so with effectDuration 2 the reset comes at
			// 2.5 s.
			if(timeToSkill > 0.5f + effectDuration[skill.indexLevel] && !didPass2)
			{
				SkillPass2();
			}
        }
    }

	
	// Called to deactivate brain
	private void DeactivateBrain()
	{
		didDeactivateBrain=true;
		// Check if not other brain has been activated to ignore this
		if(brain.GetComponent<Renderer>().material.name.Contains("devour"))
		{
			brain.Stop();
			brain.GetComponent<Renderer>().enabled = false;
			rays.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		}
	}


// Called by NetSkillTargets via SendMessage
	private void SetTarget(Transform target)
	{
		if(target.gameObject.layer == enemyLayer)
			SetTargetClient(target);
	}

// Called by NetSkillTargets via SendMessage
	private void UnsetTarget(Transform target)
	{
		if(target.gameObject.layer == enemyLayer)
			UnsetTargetClient(target);
	}
	
// Called by NetSkillTargets via SendMessage
	public void SetTargetClient(Transform target)
	{		
		// Stun effects are reused round-robin: after the last filled slot the next target takes
		// back the first one.
		if(stunIndex >= devourStun.Length || devourStun[stunIndex] == null)
			stunIndex = 0;
		
		// A null first slot means there are no stun children; the target then gets no stun
		// effect.
		if(devourStun[stunIndex] == null)
			return;
		
		pivot = target.GetComponent<NetAttributesController>().PivotTop;
		
		devourStun[stunIndex].parent = pivot;
		devourStun[stunIndex].localPosition = Vector3.zero;
		devourStun[stunIndex].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		stunIndex ++;
	}
	
// Called by NetSkillTargets via SendMessage
	public void UnsetTargetClient(Transform target)
	{	
		pivot = target.GetComponent<NetAttributesController>().PivotTop;

		foreach(Transform d in devourStun)
		{
			// Only effects attached to this target's PivotTop are detached and shrunk back to
			// their original scale.
			if(d != null && d.parent == pivot)
			{			
				d.parent = transform;
				d.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				d.localScale = devourStunScale;
			}
			
		}
	}

	
    private void ResetScript()
    {
		if(isUsed)
		{
			skillPosition.updatePosition = false;
			// Position is set twice; the effects are reparented while the object sits at this
			// point, then it moves to disposePosition.
			transform.position = new Vector3(5000, 0, 0);

            isUsed = false;

			foreach(Transform d in devourStun)
			{
				if(d == null)
					continue;
				// Every pooled stun effect is returned to this object and reset, whatever target
				// it was on.
				d.parent = transform;

				d.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				d.localScale = devourStunScale;
			}
					
			DeactivateBrain();
			transform.position = disposePosition;

			skill.ResetScriptz();
		}
		else
		{
			skill.FailSKill();
		}
    }
}
