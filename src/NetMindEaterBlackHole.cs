/*
 * Runs a hero skill that shows brain, rays and wave effects found under the hero's graphics, and
 * ends after a time tied to the brain animation. ActivateSkill resets the pass flags, prepares
 * targets and positions and starts the visuals. After timeToPass1 seconds, Update calls
 * SkillPass1, which plays a sound and turns on suckingEnemies; later Update hides the brain and
 * calls FinishSkill. ResetScript hides the effects, parks the object and only then sets the
 * cooldown, so the cooldown counts from the end of the skill. StartMe must run first to fill hero,
 * skill and the effect references.
 */
using UnityEngine;
using System.Linq;

public class NetMindEaterBlackHole : MonoBehaviour
{
    // GameObjects that reference this skill
	private GameObject hero;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
    private NetSkillTargets skillTargets;
    /// <summary>
    /// Holds the button index passed to ActivateSkill; ResetScript uses it for the cooldown, so it
    /// is -1 until the first activation.
    /// </summary>
    private int skillIndex = -1;

    // Skill Values
    public float[] cooldown;
    public float suckingForce = 2.2f;
    public float effectDuration = 2f;
    /// <summary>
    /// Delay in seconds before SkillPass1; Update compares with &gt;, so it fires on the first
    /// frame past 0.1 s.
    /// </summary>
    private float timeToPass1 = 0.1f;

	// Control Values
    private Vector3 disposePosition;
    private const string ACTIVATE = "Activate";
    private const string DEACTIVATE = "Deactivate";

    // Skill objects
    private Animation brain;
    private Transform blackholeWaves;
    private Renderer rays;
    private float animDuration;
    private bool suckingEnemies;

    public Material brainMaterial;
    public Material raysMaterial;

	private Vector3 direction;
    private Vector3 targetPosition;
    
    // Control values
	private bool bStarted;
	/// <summary>
	/// Each flag lets its Update branch run once per activation; ActivateSkill clears them.
	/// </summary>
	private bool didPass1, finishedSkill, didDeactivateBrain;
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
        // Sets the skill position's AudioSource to fade with distance between 3 and 22 units.
        aud.dopplerLevel = 1;
        aud.minDistance = 3;
        aud.maxDistance = 22;
		skill = GetComponent<NetSkill>();
		hero = skill.hero;

        // Get skill objects
        blackholeWaves = hero.transform.Find("Graphics/root/blackhole_waves");
        brain = hero.transform.Find("Graphics/root/brain").GetComponent<Animation>();
        rays = hero.transform.Find("Graphics/root/rays").GetComponent<Renderer>();

        // Set animDuration to 3times the brain animation
        animDuration = brain.GetClip("cerebro_alpha").length * 3;
    }

    // Call Activate Skill (param: button index);
    void ActivateSkill(int indexSkill)
    {
		// Check if it was already used
		if(isUsed) return;
		if(indexSkill != skill.indexSkill) return;
		
		// Set Hero State
		if(hero.GetComponent<NetAttributesController>().isPlayer)
		{ hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using; }

        skillIndex = indexSkill;

        // Reset skill states
        timeToSkill = 0;
        didPass1 = false;
        didDeactivateBrain = false;
        finishedSkill = false;
		isUsed = true;

		// Set targets
		skillTargets.SetCanUseSkill(true);


		// Set Activation and Effect position
		skillPosition.SetPositions();

        // Visual Effect
        rays.material = raysMaterial;
        // Both the renderer and any script on it get raysMaterial; DontRequireReceiver avoids an
        // error when no script handles the message.
        rays.SendMessage("SetMaterial", raysMaterial, SendMessageOptions.DontRequireReceiver);
        rays.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		// DeactivateBrain later checks this material's name for "blackhole", so it hides the brain
		// only while this material is still on it.
		brain.GetComponent<Renderer>().material = brainMaterial;
        brain.GetComponent<Renderer>().enabled = true;
        // Stopping first makes cerebro_alpha restart from its beginning even if it was still
        // playing.
        brain.Stop();
        brain.Play ("cerebro_alpha");
        blackholeWaves.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

		// Play sfx
		if(skill.sounds [1] != null)
			AudioManager.instance.Play(
				hero.GetComponent<NetAttributesController>().soundEffect,
				skill.sounds [1]
				);
    }

    public void Update()
    {
		if(isUsed)
		{
            timeToSkill += Time.deltaTime;

            if(timeToSkill > timeToPass1 && !didPass1)
            {
                didPass1 = true;
                SkillPass1();
            }

            // If time surpassed brain duration, deactivate it
            if(timeToSkill > 0.2f + animDuration && !didDeactivateBrain)
            {
                // With a 0.8 s cerebro_alpha clip, animDuration is 2.4 s, so this runs once just
                // after 2.6 s: the brain is hidden and FinishSkill ends the skill.
                didDeactivateBrain = true;
                DeactivateBrain();

                // All Skill Logic
                FinishSkill();
            }

			if(suckingEnemies)
			{
				// Each frame while sucking, every enemy target that is not invincible gets a unit
				// direction from the hero toward it.
				foreach(GameObject target in skillTargets.GetEnemyTargets(hero.layer))
				{
					if(!target.GetComponent<NetAttributesController>().isInvincible)
					{
						direction = Vector3.Normalize(target.transform.position - hero.transform.position);
					}
				}
			}
		}
    }

    // Called to execute skill, visuals and effects (once, after [timeToPass1] seconds)
    private void SkillPass1()
    {
        if(skill.sounds[0] != null)
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), 
			    skill.sounds[0]);

		suckingEnemies = true;
		targetPosition = skillPosition.tmpLocation;
    }

    // Called to deactivate brain
    private void DeactivateBrain()
    {
		// Check if not other brain has been activated to ignore this
		if(brain.GetComponent<Renderer>().material.name.Contains("blackhole"))
        {
            brain.Stop();
            brain.GetComponent<Renderer>().enabled = false;
            rays.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Called to conclude the skill
    private void FinishSkill()
    {
        // ResetScript, called right after, overwrites this z with 1.5.
        skillPosition.transform.localPosition = new Vector3(skillPosition.transform.localPosition.x,
                   skillPosition.transform.localPosition.y, 1);

        suckingEnemies = false;

        skill.exitSkillState = true;

        ResetScript();
    }

    private void ResetScript()
    {
		if(isUsed)
		{
           	skillPosition.transform.localPosition = new Vector3(skillPosition.transform.localPosition.x,
				                                                    skillPosition.transform.localPosition.y, 1.5f);
			DeactivateBrain();
			DeactivateBrain();// Check bug when using too fast

			suckingEnemies = false;
			transform.position = disposePosition;
            blackholeWaves.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);

			// Set Skill Cooldown
            NetAttributesController attributes = hero.GetComponent<NetAttributesController>();
            // The cooldown is read per level from cooldown and set at the end of the skill, not at
            // activation.
            attributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);

			skill.ResetScriptz();

			isUsed = false;
		}
		else
		{
			// A reset request while idle is reported through skill.FailSKill instead.
			skill.FailSKill();
		}
    }
}
