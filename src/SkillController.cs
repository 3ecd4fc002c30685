/*
 * Manages a hero's four skill slots. StartSkillController clones each slot's prefab, keeps the
 * Skill component found in the clone's children and links it back to this hero, and every later
 * call reaches that script through the same slot index. Skill levels decide both casting and
 * level-ups, and each level is copied into the script's zero-based indexLevel. UseSkill rejects
 * casts while the hero is dead, stunned or the slot is busy, then hands the hero and slot index to
 * the skill script. For the player, Start finds the PlayAnimation action of the "Skill
 * Anticipation" state, and Update switches it between run and idle while that state is active.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker.Actions;
using Melmera;

public class SkillController : MonoBehaviour 
{
	
	/// <summary>
	/// Set to true by CheckDoubleTap when any slot is in Anticipation; this class never sets it
	/// back to false.
	/// </summary>
	public bool 				isSecondTap;
	
	private string 				skillName;
	
	private GameObject			newSkillLevel;
	
	private const string		SKILL = "Skill";

	private const string		USE_SKILL = "UseSkill";

	private AttributesController attributes;

	private PlayAnimation fsmPlayAnimation;
	
	/// <summary>
	/// Lifecycle of one skill slot; skillState holds one value per slot.
	/// </summary>
	public enum state
	{
		Ready,
		Anticipation,
		Using,
		InCooldown
	}
	
	/// <summary>
	/// Indexed by slot 0 to 3; the loops below read four entries, so the array needs at least four.
	/// </summary>
	public state[]				skillState; 
	
	/* skill1, skill2, skill3, ultimateSkill */
	public GameObject[]			skill = new GameObject[4];
	
	/// <summary>
	/// Filled by StartSkillController with the Skill component of each instantiated slot;
	/// UpdateSkillController and the level-up methods read it by the same index.
	/// </summary>
	[HideInInspector]
	public Skill[]				skillScripts = new Skill[4];
	
	public int[]				skillLevels = new int[4];
	
	/// <summary>
	/// Written as 6 for the ultimate slot and 8 for the others; the level-up checks use their own
	/// literal caps rather than this array.
	/// </summary>
	public int[]				maxSkillLevels = new int[4];
	
	/// <summary>
	/// Stores the grey state even for non-player heroes, which get no icon update.
	/// </summary>
	public bool[]				inGray = new bool[4];
	
	void Awake() {
		// Must live on the same GameObject; Start, Update and every guard below read it.
		attributes = gameObject.GetComponent<AttributesController>();
	}

	private void Start(){
		if(attributes.isPlayer){
			// Only the player's FSM is patched; other heroes keep their states unchanged.
			for(int i = 0, j = attributes.behavior.FsmStates.Length; i < j; i++){
				var state = attributes.behavior.FsmStates[i];

				switch(state.Name){
				case "Skill Anticipation" :
					for(int k = 0, l = state.Actions.Length; k < l; k++){
						var action = state.Actions[k];

						// Keeps the PlayAnimation reference for Update, and sets SetIsKinematic to
						// false so this state leaves the rigidbody non-kinematic.
						if(action is PlayAnimation){
							this.fsmPlayAnimation = (PlayAnimation)action;
						} else if(action is SetIsKinematic){
							((SetIsKinematic)action).isKinematic = false;
						}
					}
					break;
				}
			}
		}

		// Hides the cancel icon of all four slots, for player and non-player alike.
		ForceHideCancel();
	}
	
	void OnDestroy()
	{
		for(int i = 0; i < 4; i++)
			skill[i] = null;
	}

	void Update(){
		if(!attributes.isPlayer){
			return;
		}

		// Everything below runs only while the FSM is in the anticipation state.
		if(!attributes.behavior.ActiveStateName.Equals("Skill Anticipation")){
			return;
		}

		// Above 0.1 speed the run clip plays, otherwise idle; OnEnter is called again every frame
		// this state is active, so the action restarts with the chosen clip.
		if(attributes.rigidbody.velocity.magnitude > 0.1f){
			this.fsmPlayAnimation.animName = "run";
			this.fsmPlayAnimation.OnEnter();
		} else {
			this.fsmPlayAnimation.animName = "idle";
			this.fsmPlayAnimation.OnEnter();
		}
	}
	
	public void StartSkillController()
	{
		if (DebugU.enabled) {
			Debug.Log(skillLevels.ToStringFull());
		}

		for (byte i = 0; i < skillLevels.Length; i++)
		{	
			int j;
			
			// A level of 0 or below is treated as 1, so indexLevel starts at 0; level 3 gives
			// indexLevel 2.
			if (skillLevels[i] <= 0)
				j = 1;
			else
				j = skillLevels[i];

			// An empty slot is skipped and its skillScripts entry stays unset.
			if(skill[i] == null){
				if (DebugU.enabled) {
					Debug.LogWarning("Skill[" + i + "] is null");
				}
				continue;
			}

			// The prefab reference is replaced by its clone, spawned at x = 5000.
			skill[i] = Instantiate(skill[i], new Vector3(5000, 0, 0), Quaternion.identity) as GameObject;

			skillScripts[i] = skill[i].transform.GetComponentInChildren<Skill>();

			skillScripts[i].indexLevel = j - 1;
				
			// skill[i] now points at the object that carries Skill, which may be a child of the
			// clone; StartMe broadcasts from its parent.
			skill[i] = skillScripts[i].gameObject;
			
			skillScripts[i].hero = gameObject;
				
			if (i == 3)
				maxSkillLevels[i] = 6;
			else
				maxSkillLevels[i] = 8;
		}
	}
	
	/// <summary>
	/// Re-reads each slot object from its script and un-greys its icon with a material update; it
	/// reads skillScripts for every slot.
	/// </summary>
	public void UpdateSkillController()
	{	
		for (byte i = 0; i < skillLevels.Length; i++)
		{	
			skill[i] = skillScripts[i].gameObject;
			
			InputController.instance.SetSkillCastIcon(i, grey: false, updateMaterial: true);
				
			if (i == 3)
				maxSkillLevels[i] = 6;
			else
				maxSkillLevels[i] = 8;
		}
	}
	
	/// <summary>
	/// Tests the same conditions as LevelUpSkill without changing anything. Ultimate: hero level
	/// must be at least 5 × (level + 1) below a cap of 6, so level 0 needs hero level 5 and level 1
	/// needs 10. Others: at least 2 × level + 1 below a cap of 8, so 0 needs 1 and 3 needs 7.
	/// </summary>
	public bool CheckLevelUp(int skillIndex)
	{
		if (attributes.skillPoints <= 0)
			return false;
		
		

		if (skillIndex == 3)
		{
			if (attributes.levelCurrent >= 5*(skillLevels[skillIndex] + 1) && skillLevels[skillIndex] < 6 && attributes.skillPoints > 0)
			{ 
				return true;
			}
		} else
			
	
			if (attributes.levelCurrent >= (2*skillLevels[skillIndex] + 1) && skillLevels[skillIndex] < 8 && attributes.skillPoints > 0)
			{
				return true;
			}
		return false;
	}
	
	/// <summary>
	/// Spends one point, raises the slot level and copies it into indexLevel; the message is shown
	/// to the player only while points remain after spending.
	/// </summary>
	public void LevelUpSkill(int skillIndex)
	{	
		if (attributes.skillPoints <= 0)
			return;
		
		

		if (skillIndex == 3)
		{
			if (attributes.levelCurrent >= 5*(skillLevels[skillIndex] + 1) && skillLevels[skillIndex] < 6 && attributes.skillPoints > 0)
			{
				attributes.skillPoints--;
				
				if(attributes.isPlayer) {
					if(attributes.skillPoints > 0) {
						SceneInitializer.instance.ShowMessage(attributes.skillPoints + Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL);
					}
				}
				
				skillLevels[skillIndex] = skillLevels[skillIndex] + 1;
				
				skillScripts[skillIndex].indexLevel = skillLevels[skillIndex] - 1;
				
				// Moves the next ultimate threshold up by 5, matching the 5-level step of the
				// check above.
				attributes.nextUltimateSkill += 5;
			}
		} else
			
	
			if (attributes.levelCurrent >= (2*skillLevels[skillIndex] + 1) && skillLevels[skillIndex] < 8 && attributes.skillPoints > 0)
			{
				attributes.skillPoints--;
				
				if(attributes.isPlayer) {
					if(attributes.skillPoints > 0) {
						SceneInitializer.instance.ShowMessage(attributes.skillPoints + Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL);
					}
				}
				
				skillLevels[skillIndex] = skillLevels[skillIndex] + 1;
				
				Debug.Log("null?" + (skillScripts[skillIndex] == null) + " " + attributes.sName);
				skillScripts[skillIndex].indexLevel = skillLevels[skillIndex] - 1;
			}
	}

	private void CheckDoubleTap()
	{	
		for (int i = 0; i < 4; i++)
		{
			if (skillState[i] == state.Anticipation)
			{
				isSecondTap = true;
			}
		}
	}
	
	/// <summary>
	/// Sends ResetScript only to slots in Using or Anticipation whose resetSkill flag is set.
	/// </summary>
	public void ResetSkills()
	{
		for (int i = 0; i < 4; i++) {

			if (skillState[i] == state.Using || skillState[i] == state.Anticipation) {

				if (attributes.resetSkill[i])
					skill[i].SendMessage("ResetScript");
			}

		}
	}
	
	/// <summary>
	/// Broadcasts StartMe from the parent of each slot object; receivers are optional.
	/// </summary>
	public void StartMe ()
	{
		for (byte i = 0; i < skill.Length; i++)
			skill[i].transform.parent.BroadcastMessage("StartMe", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// A level-0 slot cannot be cast, and any non-Ready state blocks the cast.
	/// </summary>
	public void UseSkill (int index)
	{
		if (skillLevels[index] <= 0 || 

			skillState[index] != state.Ready || 
			
			attributes.behavior.ActiveStateName == "Dead" || 
			
			attributes.behavior.ActiveStateName == "Zero HP" || 
			
			attributes.behavior.ActiveStateName == "Stun" ||
			
			skillState[index] == state.InCooldown ||

			skillState[index] == state.Using ||

			attributes.disableSkills)
		{
			return;
		}

		// Exceptions are logged with the hero name, slot index and FSM, and not rethrown.
		try {
			
		// While the FSM is already in the "Skill" state nothing is cast.
		if (attributes.behavior.ActiveStateName != SKILL)
		{
			KeyValuePair<GameObject, int> hero = new KeyValuePair<GameObject, int>(gameObject, index);

			// Non-player heroes get their script reset and the slot marked Anticipation here
			// before the cast.
			if(!attributes.isPlayer){
				skillScripts[index].ResetScriptz();
				skillState[index] = state.Anticipation;
			}
			
			skillScripts[index].UseSkill(hero);
			
		}
		} catch (System.Exception ex){
			Debug.Log("ERRO OLHAR AQUI" + gameObject.name + index + "     " + ex);
			Debug.Log(attributes.behavior);
			Debug.Log(attributes.behavior.Fsm);
		}
	}
	
	/// <summary>
	/// Records the grey flag for any hero, but only the player's icon is changed, and without a
	/// material update.
	/// </summary>
	public void Grayscale (int index, bool setGray)
	{
		inGray[index] = setGray;

		if(!attributes.isPlayer) {
			return;
		}
		
		if (setGray) {
			InputController.instance.SetSkillCastIcon((byte)index, grey: true, updateMaterial: false);
		}else {
			InputController.instance.SetSkillCastIcon((byte)index, grey: false, updateMaterial: false);
		}
	}
	
	/// <summary>
	/// Clears the cancel icon on all four slots.
	/// </summary>
	public void ForceHideCancel()
	{	
		for (byte i = 0; i < 4; i++)
		{
		    InputController.instance.SetSkillCancelIcon(i, value: false);
		}
	}
}
