/*
 * Drives an AI hero by scoring its odds in a fight and moving a PlayMaker state machine between
 * idle, finding and following minions, chasing, attacking and fleeing. StartMe must run first. It
 * caches the FSM variables and state indices and sets isStarted, and FixedUpdate does nothing
 * until then. Each physics step, FixedUpdate recomputes the score from both teams' health, levels
 * and minion counts. It then runs timers and checks that pull the hero out of stale chases, long
 * idling, pointless following or low health. FriendInRange and EnemyInRange receive nearby objects
 * from outside and use the score to choose between healing, skills, basic attacks, following or
 * fleeing.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// This class controls AI heroes
/// </summary>
public class Brain : MonoBehaviour {

    #region Variables
    /// <summary>
    /// Counts of nearby units by kind and side, written from outside. Any nonzero opponent count
    /// blocks following allies and healing through FriendInRange.
    /// </summary>
    public int totalMinionOpponents, totalMinionFriends, totalHeroFriends, totalHeroOpponents, totalTowerFriends, totalTowerOpponents;
    /// <summary>
    /// Heroes on this hero's side. ChanceCalculation adds this hero to the list if it is missing,
    /// so the shared list itself is changed.
    /// </summary>
    public List<GameObject> friendTeam;
    public List<GameObject> enemyTeam;
    /// <summary>
    /// True while a basic attack is ordered. FixedUpdate clears it whenever the FSM is outside the
    /// Attack state, so the enemy handlers only start a new attack or chase when none is running.
    /// </summary>
    public bool isAttacking; 
    /// <summary>
    /// Last position of the enemy picked in the aggressive branches.
    /// </summary>
    public Vector3 targetPos;

    /// <summary>
    /// Score thresholds for ChanceCalculation's result. A score above chanceAssassinate plays
    /// aggressive, a score between the two fights cautiously, and a score below chanceFlee flees.
    /// </summary>
    public float chanceAssassinate, chanceFlee;

    /// <summary>
    /// Radius around the spawn point inside which allies are not followed. RespawnHero recomputes
    /// it from the lane geometry.
    /// </summary>
    private float baseRadius = 1f;

    /// <summary>
    /// Arrival distance restored on the steering agent for every state except following minions,
    /// which uses 1.
    /// </summary>
    private float arrivalDist = 0.5f;

    private AttributesController attributesController;

    private PlayMakerFSM behavior;

    private LaneWaypointController lane;

    private SkillController skillController;

    /// <summary>
    /// Gate for FixedUpdate, set at the end of StartMe.
    /// </summary>
    public bool isStarted = false;

    /// <summary>
    /// Fight score from ChanceCalculation: allied strength minus enemy strength plus a random term
    /// between -1 and 1.
    /// </summary>
    private float chanceCalculation;

    /// <summary>
    /// Set by ReturnToAltar. While true, most Set methods and both InRange handlers return early,
    /// and FixedUpdate keeps steering the hero back toward base.
    /// </summary>
    public bool returningToAltar;

    /// <summary>
    /// Locks EnemyInRange onto myLastOpponent. FixedUpdate drops the lock when that opponent is
    /// gone, dead or no longer valid.
    /// </summary>
    public bool mantainOpponent;

    /// <summary>
    /// True after EnteredAltar until HP reaches 99 or the hero strays more than 2.5 from the spawn
    /// point.
    /// </summary>
    private bool healingOnAltar;

    private bool followingAlly;

    private Transform followedAlly;

    private AIStats aiStats;

    /// <summary>
    /// Idle time that has built up. It is reset only when the idle timeout fires, so separate idle
    /// periods add together.
    /// </summary>
    private float timeInIdle = 0f;


    public GameObject myLastOpponent;

    /// <summary>
    /// Indices into behavior.Fsm.States, found by name in StartMe. If a name is not found, its
    /// index stays at 0, which is the first state.
    /// </summary>
    private int STATE_FLEE, STATE_IDLE, STATE_FIND_MINIONS, STATE_FOLLOW_MINIONS, STATE_CHASE, STATE_ATTACK, STATE_SKILL_ANTECIPATION, STATE_SKILL, STATE_STUN;

    /// <summary>
    /// Event names sent to the FSM. They must match the event names defined on the PlayMaker
    /// behavior.
    /// </summary>
    private const string AI_ATTACK = "AIAttack", AI_FOLLOW_MINIONS = "AIFollowMinions", AI_FIND_MINIONS = "AIFindMinions", AI_CHASE = "AIChase", AI_IDLE = "AIIdle", AI_FLEE = "AIFlee";

    /// <summary>
    /// Skill indices grouped by the flags on each Skill. One skill can appear in several lists.
    /// </summary>
    public List<int> FrequentSkills = new List<int>();
    public List<int> AssassinateSkills = new List<int>();
    public List<int> HealingSkills = new List<int>();
    public List<int> MovementSkills = new List<int>();
    public List<int> DefensiveSkills = new List<int>();
    /// <summary>
    /// Range of each skill, indexed by the skill's position in skillController.skill rather than by
    /// its position in the category lists.
    /// </summary>
    public List<float> skillRanges = new List<float>();

    private int blueSideLayer, redSideLayer, mortoLayer;

    /// <summary>
    /// Live handles to FSM variables. Writing .Value changes what the FSM states see.
    /// </summary>
    private FsmGameObject friendMinion, opponent, target;

    private Transform myTransform;

    private Transform firstLaneWaypoint;


    /// <summary>
    /// Scratch values reused by ChanceCalculation and the behavior methods. They hold no meaning
    /// between calls.
    /// </summary>
    private float tmpAllied, tmpHP, HeroComparativeLevel;
    private AttributesController tempAttController;
    private float tmpEnemy, error;
    /// <summary>
    /// Random index into whichever skill list is being tried. Only one skill per list is tried per
    /// call.
    /// </summary>
    public int skillSelector;

    /// <summary>
    /// Enemy last chosen by EnemyInRange. While attacking, heroes other than this one are ignored.
    /// </summary>
    private GameObject tmpOpponent;

    private SteeringAgentComponent steering;
    /// <summary>
    /// These hold references to friendTeam and enemyTeam, not copies. If a team list is null, the
    /// previous reference stays in use.
    /// </summary>
    private List<GameObject> tmpFriendTeam = new List<GameObject>();
    private List<GameObject> tmpEnemyTeam = new List<GameObject>();

    /// <summary>
    /// Seconds spent in Chase since SetChase last reset it. FixedUpdate gives up on the chase at
    /// 3.5.
    /// </summary>
    private float timerChasing = 0f;

    /// <summary>
    /// Compared against attributesController.GetPercentualHP(), not against the private
    /// GetPercentualHP, which returns a 0 to 1 fraction.
    /// </summary>
    private float HpToFlee = 40f;
    #endregion

    #region Initializers
    private void StartMe()
    {
        // Layer indices used to tell sides apart and to detect dead objects on the "Morto" layer.
        blueSideLayer = LayerMask.NameToLayer("BlueSide");
        redSideLayer = LayerMask.NameToLayer("RedSide");
        mortoLayer = LayerMask.NameToLayer("Morto");

        aiStats = GameObject.Find("AIStats").GetComponent<AIStats>();

        skillController = GetComponent<SkillController>();

        // The FSM comes from AttributesController, so that component must already hold a behavior
        // reference.
        behavior = GetComponent<AttributesController>().behavior;

        friendMinion = behavior.FsmVariables.GetFsmGameObject("friendMinion");
        opponent = behavior.FsmVariables.GetFsmGameObject("Opponent");
        target = behavior.FsmVariables.GetFsmGameObject("target");
        returningToAltar = false;
        // The "Skill Anticipation " match includes the trailing space, so the FSM state name must
        // be exactly that.
        for (int i = 0; i < behavior.Fsm.States.Length; i++)
        {
            if (behavior.Fsm.States[i].Name == "Flee")
            {
                STATE_FLEE = i;
            }

            else if (behavior.Fsm.States[i].Name == "Idle")
            {
                STATE_IDLE = i;
            }
            else if (behavior.Fsm.States[i].Name == "Find Minions")
            {
                STATE_FIND_MINIONS = i;
            }
            else if (behavior.Fsm.States[i].Name == "Follow Minions")
            {
                STATE_FOLLOW_MINIONS = i;
            }
            else if (behavior.Fsm.States[i].Name == "Chase")
            {
                STATE_CHASE = i;
            }
            else if (behavior.Fsm.States[i].Name == "Attack")
            {
                STATE_ATTACK = i;
            }
            else if (behavior.Fsm.States[i].Name == "Skill Anticipation ")
            {
                STATE_SKILL_ANTECIPATION = i;
            }
            else if (behavior.Fsm.States[i].Name == "Skill")
            {
                STATE_SKILL = i;
            }
            else if (behavior.Fsm.States[i].Name == "Stun")
            {
                STATE_STUN = i;
            }
 
        }

        attributesController = GetComponent<AttributesController>();
        steering = GetComponent<SteeringAgentComponent>();
        steering.m_arrivalDistance = arrivalDist;
        // Only lane numbers 1 and 2 resolve a lane object.
        if (attributesController.LaneNumber == 1)
        {
            lane = GameObject.Find("LaneA").GetComponent<LaneWaypointController>();
           
        }
        else if (attributesController.LaneNumber == 2)
        {
            lane = GameObject.Find("LaneB").GetComponent<LaneWaypointController>();
        }

        // Any layer other than blue is treated as the red side when picking the first waypoint.
        if (gameObject.layer == blueSideLayer)
        {
            firstLaneWaypoint = lane.blueWaypoints[attributesController.laneWayPoint].transform;
        }
        else
        {
            firstLaneWaypoint = lane.redWaypoints[attributesController.laneWayPoint].transform;
        }

         isStarted = true;
        myTransform = transform;
        Skill mySkill;
        // Sorts every skill into the category lists by index. It also records each range in the
        // same order, so skillRanges[i] belongs to skill i.
        for (int i = 0; i < skillController.skill.Length; i++)
        {
            mySkill = skillController.skill[i].GetComponent<Skill>();

            if (mySkill.isAssassinate)
            {
                AssassinateSkills.Add(i);
            }
            if (mySkill.isMovement)
            {
                MovementSkills.Add(i);
            }
            if (mySkill.isFrequent)
            {
                FrequentSkills.Add(i);
            }
            if (mySkill.isDefensive)
            {
                DefensiveSkills.Add(i);
            }
            if (mySkill.isHealing)
            {
                HealingSkills.Add(i);
            }
   
            skillRanges.Add(mySkill.skillRange);
        }
    
    }

    private void RespawnHero()
    {
        // Keeps the no-follow zone at 60% of the distance from spawn to the first lane waypoint.
        // For example, a distance of 10 gives a baseRadius of 6.
        baseRadius = 0.6f* Vector3.Distance(attributesController.spawnPoint.position, firstLaneWaypoint.position);
    }
    #endregion

    #region State Machine Controllers


    /// <summary>
    /// Used to change this hero lane to another one.
    /// </summary>
    public void SetLane(int newLane)
    {
        // Only swaps the lane object. firstLaneWaypoint keeps the waypoint found in StartMe.
        if (newLane != attributesController.LaneNumber)
        {
            attributesController.LaneNumber = newLane;
            if (attributesController.LaneNumber == 1)
            {
                lane = GameObject.Find("LaneA").GetComponent<LaneWaypointController>();
            }
            else if (attributesController.LaneNumber == 2)
            {
                lane = GameObject.Find("LaneB").GetComponent<LaneWaypointController>();
            }
        }
    }

    public void SetAttack()
    {
        // Retreating or locked onto an opponent overrides any new attack order.
        if (returningToAltar || mantainOpponent)
        {

            return;
        }

        // Attack is allowed from the roaming and chase states. From Flee it is allowed only once
        // HP is back above HpToFlee, so a hero that fled with low health does not turn around.
        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FOLLOW_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_CHASE] || (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FLEE] && attributesController.GetPercentualHP() > HpToFlee))
        {
            steering.m_arrivalDistance = arrivalDist;
            behavior.Fsm.Event(AI_ATTACK);
            followingAlly = false;
            followedAlly = null;
            isAttacking = true;
        }
        else
        {
           print(name+" "+returningToAltar+" "+mantainOpponent);
        }

    }

    public void SetFollowMinions()
    {
        // Following allies is pointless while any enemy is counted nearby.
        if (totalHeroOpponents > 0 || totalMinionOpponents > 0 || totalTowerOpponents > 0)
        {
            return;
        }
        if (returningToAltar || mantainOpponent)
        {  
            return;
        }

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FLEE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FOLLOW_MINIONS])
        {
            if (!returningToAltar  && attributesController.GetPercentualHP() > HpToFlee)
            {
                // A looser arrival distance of 1 instead of 0.5 lets the hero settle near the
                // followed unit rather than on it.
                steering.m_arrivalDistance = 1f;
                behavior.Fsm.Event(AI_FOLLOW_MINIONS);
                // friendMinion must already be set, as FriendInRange does before calling this. Its
                // transform is what FixedUpdate tests against baseRadius.
                followedAlly = friendMinion.Value.transform;
                followingAlly = true;
                healingOnAltar = false;
                SetIsNotAttacking();
            }
        }




    }

    public void SetChase()
    {
        // Chasing needs an opponent in the FSM variable, otherwise the chase state has nothing to
        // move toward.
        if (returningToAltar || opponent.Value == null || mantainOpponent)
        {
      
            return;
        }

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_ATTACK] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FOLLOW_MINIONS] || (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FLEE] && attributesController.GetPercentualHP() > HpToFlee))
        {
            // Restarts the 3.5 second chase timeout that FixedUpdate checks.
            timerChasing = 0f;
            steering.m_arrivalDistance = arrivalDist;
            behavior.Fsm.Event(AI_CHASE);
            followingAlly = false;
            healingOnAltar = false;
            followedAlly = null;
            SetIsNotAttacking();
        }
     

    }

    public void SetFindMinions()
    {
        if (returningToAltar || mantainOpponent)
        {
       
            return;
        }

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FLEE])
        {
            steering.m_arrivalDistance = arrivalDist;
            behavior.Fsm.Event(AI_FIND_MINIONS);
            followingAlly = false;
            healingOnAltar = false;
            followedAlly = null;
            SetIsNotAttacking();
        }
    

    }

    public void SetFlee()
    {
        // Fleeing can start from any roaming or combat state except Skill, Skill Anticipation and
        // Stun.
        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_CHASE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_ATTACK] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FOLLOW_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE])
        {
            if (returningToAltar)
            {
                // A voluntary flee ends any return to the altar and any opponent lock.
                // ReturnToAltar sends AI_FLEE itself so that its own flag survives.
                returningToAltar = false;
            }
            mantainOpponent = false;

           

            steering.m_arrivalDistance = arrivalDist;
            behavior.Fsm.Event(AI_FLEE);
            followingAlly = false;
            healingOnAltar = false;
            followedAlly = null;
            SetIsNotAttacking();
        }


    }



    public void SetIdle()
    {
        // Attack is not a source state here. FixedUpdate sends AI_IDLE directly to leave Attack
        // when the opponent disappears.
        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FOLLOW_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] ||  behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FLEE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_CHASE])
        {
            behavior.Fsm.Event(AI_IDLE);
            followingAlly = false;
            returningToAltar = false;

            followedAlly = null;
            steering.m_arrivalDistance = arrivalDist;
            SetIsNotAttacking();
        }
        
     

    }

    public void ReturnToAltar(bool showMessage)
    {

        // Dead heroes, on the "Morto" layer, do not start a retreat.
        if (gameObject.layer == mortoLayer)
        {
            return;
        }


          // A retreat never interrupts casting or a stun. The caller has to try again later, and
          // FixedUpdate does so each step from Idle.
          if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL_ANTECIPATION] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_STUN])
          {
              return;
          }

          if (showMessage)
          {
              SceneInitializer.instance.ShowMessage(attributesController.sName + " " + Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR);
          }

          returningToAltar = true;
          followingAlly = false;
          followedAlly = null;
          // Retreat reuses the Flee state. FixedUpdate then steers the target waypoint back toward
          // base while returningToAltar holds.
          behavior.Fsm.Event(AI_FLEE);
          steering.m_arrivalDistance = arrivalDist;
          SetIsNotAttacking();
    }

    #endregion
    private float GetPercentualHP()
    {
        // Health as a 0 to 1 fraction that includes buffed max HP. For example, 300 / (400 + 100)
        // gives 0.6, which is the threshold FriendInRange and the enemy handlers use for healing.
        return Convert.ToSingle(attributesController.hpCurrent) / Convert.ToSingle(attributesController.hpMax + attributesController.hpMaxBuff);
    }

    public void SetIsNotAttacking()
    {
        isAttacking = false;
    }

    /// <summary>
    /// Calculates a chance to the hero.
    /// </summary>
    private void ChanceCalculation()
    {
        // The hero counts itself among allies. Its own entry adds its HP term and a level
        // difference of zero.
        if (friendTeam != null)
        {
            if (!friendTeam.Contains(gameObject))
            {
                friendTeam.Add(gameObject);
            }
            tmpFriendTeam = friendTeam;
        }
        
        if (enemyTeam != null)
        {
            tmpEnemyTeam = enemyTeam;
        }
        

        if (tmpEnemyTeam != null && tmpFriendTeam != null)
        {
            // Each ally adds HP fraction × 10 plus this hero's level minus the ally's level, and
            // each friendly minion adds 1. For example, this hero at 50% HP and level 5 plus an
            // ally at 100% and level 4 give 5 + 0 + 10 + 1 = 16, and two minions raise it to 18.
            tmpAllied = 0f;
            foreach (GameObject temp in tmpFriendTeam)
            {
                tempAttController = temp.GetComponent<AttributesController>();
                tmpHP = (Convert.ToSingle(tempAttController.hpCurrent) / (tempAttController.hpMax + tempAttController.hpMaxBuff)) * 10;
                HeroComparativeLevel = attributesController.levelCurrent - tempAttController.levelCurrent;
                tmpAllied += tmpHP + HeroComparativeLevel;
            }
            tmpAllied += totalMinionFriends;

            // For example, one enemy hero at 80% HP and level 6 against this level 5 hero gives 8
            // + 1 = 9, and three enemy minions raise it to 12.
            tmpEnemy = 0f;
            foreach (GameObject temp in tmpEnemyTeam)
            {
                tempAttController = temp.GetComponent<AttributesController>();
                tmpHP = (Convert.ToSingle(tempAttController.hpCurrent) / (tempAttController.hpMax + tempAttController.hpMaxBuff)) *10;
                // The level difference is taken from the enemy's side, so an enemy below this
                // hero's level lowers the enemy total.
                HeroComparativeLevel = tempAttController.levelCurrent - attributesController.levelCurrent;
                tmpEnemy += tmpHP + HeroComparativeLevel;
            }
            tmpEnemy += totalMinionOpponents;
            // With 18 allied and 12 enemy, the score lands between 5 and 7 after this random term.
            error = GameRandom.Range(-1f, 1f);
            chanceCalculation = tmpAllied - tmpEnemy+error;
        }
    }


   

    /// <summary>
    /// On colider update
    /// </summary>
    /// <param name="friend">Hero in your radius.</param>
    /// 
    public void FriendInRange(GameObject friend)
    {
        // Friends are ignored while retreating, healing at the altar or while this component is
        // disabled.
        if (returningToAltar)
        {
           
            return;
        }

        if (healingOnAltar)
        {
            return;

        }
        if (!enabled)
        {
         
            return;
        }

        tmpHP = GetPercentualHP();
        // Only minions and player-controlled heroes are worth healing near or following. Other AI
        // heroes are ignored.
        if (friend.tag == "Minion" || (friend.tag == "Hero" && friend.GetComponent<AttributesController>().isPlayer))
        {
            // Reacting to friends only happens when no enemy, minion or tower is counted nearby.
            if (totalHeroOpponents == 0 && totalMinionOpponents == 0 && totalTowerOpponents == 0)
            {
                // Below 60% HP the hero tries one randomly chosen healing skill instead of
                // following. If that skill cannot be used, nothing happens this call.
                if (tmpHP < 0.6f)
                {
                    if (HealingSkills.Count > 0)
                    {
                        skillSelector = GameRandom.Range(0, HealingSkills.Count);
                        if (attributesController.GetCanUseSkill(HealingSkills[skillSelector]))
                        {
                            skillController.UseSkill(HealingSkills[skillSelector]);
                        }
                    }
                }


                else if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FLEE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] || (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FOLLOW_MINIONS] && friendMinion.Value.tag == "Hero" && friendMinion.Value != friend))
                {
                    // Heroes farther than 3 units are not adopted.
                    if (friend.tag == "Hero" && Vector3.Distance(friend.transform.position, transform.position) > 3f)
                    {
                        return;
                    }
                    // While a hero is being followed, a minion only replaces it if it is within
                    // 1.5 units.
                    if (friendMinion.Value != null  && friend.tag == "Minion" && friendMinion.Value.tag == "Hero" && Vector3.Distance(friend.transform.position, transform.position)>1.5f)
                    {
                        return;
                    }

                    friendMinion.Value = friend;

                    // The friend is stored even if following does not start. Following needs HP
                    // above HpToFlee and the friend outside baseRadius of the spawn point, so the
                    // hero does not trail allies back into base.
                    if (attributesController.GetPercentualHP() > HpToFlee && !returningToAltar && !healingOnAltar && Vector3.Distance(friend.transform.position, attributesController.spawnPoint.position)>baseRadius)
                    {
                        SetFollowMinions();
                    }
                    
                }
            }
        }

      

    }


    /// <summary>
    /// OnColider update 
    /// </summary>
    /// <param name="enemy">Enemy in your radius</param>
    /// 
    public void EnemyInRange(GameObject enemy)
    {
        if (returningToAltar)
        {
            return;
        }

        // While locked, the hero keeps acting on myLastOpponent. The incoming enemy's tag only
        // picks which handler runs, and the method returns whatever the state is.
        if (mantainOpponent)
        {
            if (myLastOpponent != null && myLastOpponent.layer!= mortoLayer)
            {
                opponent.Value = myLastOpponent;
                if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_ATTACK] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FOLLOW_MINIONS])
                {
                    returningToAltar = false;
              
                    followingAlly = false;
                    followedAlly = null;

                    if (enemy.tag == "Nexus")
                    {
                        EnemyTowerBehavior(opponent.Value);
                    }
                    else if (enemy.tag == "Tower")
                    {
                        EnemyTowerBehavior(opponent.Value);
                    }

                    else if (enemy.tag == "Minion" && totalHeroOpponents == 0 )
                    {
                        EnemyMinionBehavior(opponent.Value);
                    }
                    else if (enemy.tag == "Hero" )
                    {
                        EnemyHeroBehavior(opponent.Value);
                    }
                }
                return;
            
                
            }
            else
            {

                // A locked opponent that is null or dead ends the lock, and the incoming enemy is
                // then handled normally.
                returningToAltar = false;
              
                followingAlly = false;
                followedAlly = null;
                myLastOpponent = null;
                mantainOpponent = false;


            }
          
        }

       

        // Invisible units and anything beyond 4.5 units are ignored.
        if (enemy.GetComponent<AttributesController>() != null && enemy.GetComponent<AttributesController>().isInvisible)
        {
            return;
        }
   
        if (Vector3.Distance(enemy.transform.position, myTransform.position) > 4.5f)
        {
            return;
        }
        if (behavior == null)
        {
            return;
        }

        if (behavior.Fsm.ActiveState == null)
        {
            return;
        }

        // During an attack on one hero, other heroes do not steal the target.
        if (enemy.tag == "Hero" && enemy != tmpOpponent && behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_ATTACK])
        {
            return;
        }

       

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL_ANTECIPATION] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL])
        {
            return;
        }

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_STUN])
        {
            return;
        }
        // A current hero, tower or nexus opponent takes priority over the incoming enemy, so the
        // hero keeps hitting its chosen target.
        if (opponent.Value != null)
        {
                if (opponent.Value.tag == "Hero" || opponent.Value.tag == "Tower"||opponent.Value.tag=="Nexus")
                {
                    enemy = opponent.Value;
                }
        }

        tmpOpponent = enemy;
        

        // Enemies are only reacted to from Attack, Idle and the two minion states. Chase and Flee
        // carry on as they are.
        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_ATTACK] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FOLLOW_MINIONS] )
        {
            if (enemy.tag == "Nexus")
            {
                EnemyTowerBehavior(enemy);
            }
            else if (enemy.tag == "Tower")
            {
                EnemyTowerBehavior(enemy);
            }
            else if (enemy.tag == "Minion" && totalHeroOpponents == 0)
            {
                EnemyMinionBehavior(enemy);
            }
            else if (enemy.tag == "Hero" )
            {
               
                EnemyHeroBehavior(enemy);
            }
        }




    }

    private void EnemyHeroBehavior(GameObject enemy)
    {
        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL_ANTECIPATION] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL])
        {

            return;
        }

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_STUN])
        {
            return;
        }

        // An integer draw from GameRandom.Range(1, 5), used as a dice roll that gates which skill
        // categories are tried.
        error = GameRandom.Range(1, 5);
        tmpHP = GetPercentualHP();

        // Three bands of the score. A score exactly equal to chanceAssassinate or chanceFlee falls
        // in no band, and nothing happens this call.
        if (chanceCalculation > chanceAssassinate)
        {
            opponent.Value = enemy;
            targetPos = enemy.transform.position;

            // In the aggressive band, each of heal, assassinate skill and frequent skill is tried
            // once with a random pick. The first one usable and in range ends the call, and
            // otherwise the hero falls through to a basic attack or chase.
            if (tmpHP < 0.6 && error > 3)
            {



                if (HealingSkills.Count > 0)
                {
                    skillSelector = GameRandom.Range(0, HealingSkills.Count);
                    if (attributesController.GetCanUseSkill(HealingSkills[skillSelector]))
                    {
                        skillController.UseSkill(HealingSkills[skillSelector]);
                        return;
                    }
                }
            }

            if (error > 3)
            {
                if (AssassinateSkills.Count > 0)
                {
                    skillSelector = GameRandom.Range(0, AssassinateSkills.Count);

                    if (attributesController.GetCanUseSkill(AssassinateSkills[skillSelector]) && Vector3.Distance(myTransform.position, enemy.transform.position) < skillRanges[AssassinateSkills[skillSelector]])
                    {
                        skillController.UseSkill(AssassinateSkills[skillSelector]);
                        return;
                    }
                }
            }

            if (error > 2)
            {
                if (FrequentSkills.Count > 0)
                {
                    skillSelector = GameRandom.Range(0, FrequentSkills.Count);

                    if (attributesController.GetCanUseSkill(FrequentSkills[skillSelector]) && Vector3.Distance(myTransform.position, enemy.transform.position) < skillRanges[FrequentSkills[skillSelector]])
                    {
                        skillController.UseSkill(FrequentSkills[skillSelector]);
                        return;
                    }
                }
            }

            if (!isAttacking)
            {

                // The hero attacks when within attackRange, otherwise it closes the distance by
                // chasing.
                if (Vector3.Distance(myTransform.position, enemy.transform.position) <= attributesController.attackRange)
                {
                    SetAttack();
                }
                else
                {
                    SetChase();
                }


            }


        }
        else if (chanceCalculation > chanceFlee && chanceCalculation < chanceAssassinate)
        {
            

            opponent.Value = enemy;

            // In the cautious band, healing below 60% is tried without a dice gate, and frequent
            // skills only on a roll of 1.
            if (tmpHP < 0.6 )
            {
                if (HealingSkills.Count > 0)
                {
                    skillSelector = GameRandom.Range(0, HealingSkills.Count);
                    if (attributesController.GetCanUseSkill(HealingSkills[skillSelector]))
                    {
                        skillController.UseSkill(HealingSkills[skillSelector]);
                        return;
                    }
                }
            }

            if (error == 1)
            {
                if (FrequentSkills.Count > 0)
                {
                    skillSelector = GameRandom.Range(0, FrequentSkills.Count);

                    if (attributesController.GetCanUseSkill(FrequentSkills[skillSelector]) && Vector3.Distance(myTransform.position, enemy.transform.position) < skillRanges[FrequentSkills[skillSelector]])
                    {
                        skillController.UseSkill(FrequentSkills[skillSelector]);
                        return;
                    }
                }
            }

            if (!isAttacking)
            {
                // This flag is set before ordering. SetAttack sets it again, while SetChase clears
                // it through SetIsNotAttacking.
                isAttacking = true;
                if (Vector3.Distance(myTransform.position, enemy.transform.position) <= attributesController.attackRange)
                {
                    SetAttack();
                }
                else
                {
                    SetChase();
                }


            }
        }
        else if (chanceCalculation < chanceFlee)
        {
            // Fleeing heads for the hero's current lane waypoint on its own side, written into the
            // FSM target object before the state changes.
            if (gameObject.layer == blueSideLayer)
            {
                target.Value.transform.position = lane.blueWaypoints[attributesController.laneWayPoint].transform.position;
            }
            else
            {
                target.Value.transform.position = lane.redWaypoints[attributesController.laneWayPoint].transform.position;
            }
            SetFlee();

        }
    }


    private void EnemyTowerBehavior(GameObject enemy)
    {
        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL_ANTECIPATION] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL])
        {

            return;
        }

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_STUN])
        {
            return;
        }

        error = GameRandom.Range(1, 5);

        tmpHP = GetPercentualHP();
        // Towers and the nexus use a bar 2 below chanceFlee and no skills. For example, with
        // chanceFlee at 3, the hero attacks a tower whenever the score is above 1.
        if (chanceCalculation > chanceFlee - 2) //Calculo para nao fugir (Ser mais Agressivo)
        {
            opponent.Value = enemy;
            targetPos = enemy.transform.position;
            if (!isAttacking)
            {

                if (Vector3.Distance(myTransform.position, enemy.transform.position) <= attributesController.attackRange)
                {
                    SetAttack();
                }
                else
                {
                    SetChase();
                }


            }


        }
        else
        {

            // Below that bar the hero falls back to its current lane waypoint, the same way
            // EnemyHeroBehavior flees.
            if (gameObject.layer == blueSideLayer)
            {
                target.Value.transform.position = lane.blueWaypoints[attributesController.laneWayPoint].transform.position;
            }
            else
            {
                target.Value.transform.position = lane.redWaypoints[attributesController.laneWayPoint].transform.position;
            }
            SetFlee();

        }

    }


    private void EnemyMinionBehavior(GameObject enemy)
    {
        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL_ANTECIPATION] || behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_SKILL])
        {
            return;
        }

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_STUN])
        {
            return;
        }

        error = GameRandom.Range(1, 5);
        tmpHP = GetPercentualHP();

        if (chanceCalculation > chanceAssassinate)
        {
            opponent.Value = enemy;
            targetPos = enemy.transform.position;

            // Against minions in the aggressive band, healing needs a roll above 2 and frequent
            // skills a roll of 1, and no assassinate skills are used.
            if (tmpHP < 0.6 && error > 2)
            {

                if (HealingSkills.Count > 0)
                {
                    skillSelector = GameRandom.Range(0, HealingSkills.Count);
                    if (attributesController.GetCanUseSkill(HealingSkills[skillSelector]))
                    {
                        skillController.UseSkill(HealingSkills[skillSelector]);
                        return;
                    }
                }
            }
            if (error == 1)
            {
                if (FrequentSkills.Count > 0)
                {
                    skillSelector = GameRandom.Range(0, FrequentSkills.Count);

                    // Unlike the hero handler, a skill here fires at exactly its range as well
                    // (<=).
                    if (attributesController.GetCanUseSkill(FrequentSkills[skillSelector]) && Vector3.Distance(myTransform.position, enemy.transform.position) <= skillRanges[FrequentSkills[skillSelector]])
                    {
                        skillController.UseSkill(FrequentSkills[skillSelector]);
                        return;
                    }
                }
            }

            if (!isAttacking)
            {

                if (Vector3.Distance(myTransform.position, enemy.transform.position) <= attributesController.attackRange)
                {
                    SetAttack();
                }
                else
                {
                    SetChase();
                }

            }


        }
        else if (chanceCalculation > chanceFlee && chanceCalculation < chanceAssassinate)
        {
             opponent.Value = enemy;

            if (tmpHP < 0.6 && error>2)
            {
                if (HealingSkills.Count > 0)
                {
                    skillSelector = GameRandom.Range(0, HealingSkills.Count);
                    if (attributesController.GetCanUseSkill(HealingSkills[skillSelector]))
                    {
                        skillController.UseSkill(HealingSkills[skillSelector]);
                        return;
                    }
                }
            }

            if (error == 1)
            {

                if (FrequentSkills.Count > 0)
                {
                    skillSelector = GameRandom.Range(0, FrequentSkills.Count);

                    if (attributesController.GetCanUseSkill(FrequentSkills[skillSelector]) && Vector3.Distance(myTransform.position, enemy.transform.position) <= skillRanges[FrequentSkills[skillSelector]])
                    {
                        skillController.UseSkill(FrequentSkills[skillSelector]);
                        return;
                    }
                }
            }
            else if (!isAttacking)
            {
                isAttacking = true;
                if (Vector3.Distance(myTransform.position, enemy.transform.position) <= attributesController.attackRange)
                {
                    SetAttack();
                }
                else
                {
                    SetChase();
                }
                    

            }
        }
        else if (chanceCalculation < chanceFlee)
        {
            
            if (gameObject.layer == blueSideLayer)
            {
                target.Value.transform.position = lane.blueWaypoints[attributesController.laneWayPoint].transform.position;
            }
            else
            {
                target.Value.transform.position = lane.redWaypoints[attributesController.laneWayPoint].transform.position;
            }
            SetFlee();
        }
        
            
    }
    #region Update & Callbacks
    private void FixedUpdate()
    {
        // Nothing runs until StartMe has cached the FSM data.
        if (!isStarted)
        {
            return;
        }
        if (behavior.Fsm.ActiveState == null)
        {
            return;
        }

        // The score is refreshed every physics step so that InRange callbacks always use current
        // team state.
        ChanceCalculation();

        #region Idle Check
        // A followed unit that has died sends the hero back to Idle.
        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FOLLOW_MINIONS] && friendMinion.Value!=null && friendMinion.Value.layer == mortoLayer)
        {
            friendMinion.Value = null;
            SetIdle();
        }

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_CHASE])
        {
            timerChasing += Time.fixedDeltaTime;
            if (opponent.Value != null)
            {
                // Once in range during a chase, the hero switches to attacking.
                if (Vector3.Distance(myTransform.position, opponent.Value.transform.position) <= attributesController.attackRange)
                {
                    SetAttack();
                }

                if (opponent.Value != null && opponent.Value.layer==mortoLayer)
                {
                    opponent.Value = null;
                    SetIdle();
                }
            }

            // Chases are dropped after 3.5 seconds, which also clears the opponent and any lock.
            if (timerChasing >= 3.5f)
            {
                timerChasing = 0f;
                mantainOpponent = false;
                opponent.Value = null;

            

                SetIdle();

            }
        }

        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_ATTACK])
        {
            // Attack with no opponent goes straight to Idle through the event, because SetIdle
            // does not accept Attack as a source state.
            if (opponent.Value == null)
            {
                behavior.Fsm.Event(AI_IDLE);
                followingAlly = false;
                returningToAltar= false;
                followedAlly = null;
    
                steering.m_arrivalDistance = arrivalDist;
                SetIsNotAttacking();
            }
        }

        else
        {
            
                // Ensures isAttacking is true only while the FSM is in Attack.
                if (isAttacking)
                {
                    SetIsNotAttacking();
                }
            
            
        }
        if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE])
        {
            // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep, so this adds
            // the same amount as the chase timer.
            timeInIdle+= Time.deltaTime;
            
            // After 2.5 seconds of idling away from the altar, the hero resets its lane target,
            // drops every flag and goes looking for minions.
            if (timeInIdle > 2.5f && !healingOnAltar)
            {
                if (gameObject.layer == blueSideLayer)
                {
                    target.Value.transform.position = lane.blueWaypoints[attributesController.laneWayPoint].transform.position;
                }
                else
                {
                    target.Value.transform.position = lane.redWaypoints[attributesController.laneWayPoint].transform.position;
                }
                returningToAltar = false;
                followingAlly = false;
                followedAlly = null;
                mantainOpponent = false;
                opponent.Value = null;
                
                SetFindMinions();

                timeInIdle = 0f;
            }

            if (healingOnAltar)
            {
                // Walking more than 2.5 units from the spawn point ends altar healing.
                if (Vector3.Distance(transform.position, attributesController.spawnPoint.position) > 2.5f)
                {
                    healingOnAltar = false;
                }
            }

        }

        if (mantainOpponent)
        {
            // The lock is released once the opponent is missing, dead, or its FSM's "isValid" bool
            // is false.
            if (opponent.Value == null || opponent.Value.layer == mortoLayer || !opponent.Value.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool("isValid").Value)
            {
                mantainOpponent = false;
            }
        }

        if (healingOnAltar)
        {
           // Altar healing ends at 99 on AttributesController's HP scale, and the hero idles
           // before rejoining the lane.
           if(attributesController.GetPercentualHP() >= 99)
            {
                healingOnAltar = false;
                SetIdle();
            }
        }
        #endregion

        #region ReturningToAltar Check
        
        if (returningToAltar)
        {
            // If something dropped the hero into Idle during a retreat, ReturnToAltar puts it back
            // into Flee.
            if (behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_IDLE])
            {
                ReturnToAltar(false);
            }
       

            // The retreat target is one waypoint back toward base from the current index, or the
            // spawn point once the index is 0. For example, laneWayPoint 3 targets waypoint 2.
            // This target is on AttributesController, not on the FSM's target variable.
            if (attributesController.laneWayPoint > 0 )
            {
                
                    if (attributesController.myLayer == blueSideLayer)
                    {
                        attributesController.target.transform.position = lane.blueWaypoints[attributesController.laneWayPoint - 1].transform.position;
                    }
                    else if (attributesController.myLayer == redSideLayer)
                    {
                        attributesController.target.transform.position = lane.redWaypoints[attributesController.laneWayPoint - 1].transform.position;
                    }
                
                
               
            }
            else
            {
                attributesController.target.transform.position = attributesController.spawnPoint.position;
            }
        }

        #endregion

        #region FollowingAlly Check

        if (followingAlly)
        {
            // Following stops when the ally gets within baseRadius of the spawn point, or as soon
            // as any opponent is counted.
            if (Vector3.Distance(followedAlly.position, attributesController.spawnPoint.position) < baseRadius)
            {
                followingAlly = false;
                followedAlly = null;
                SetIdle();
            }

            if (totalHeroOpponents > 0 || totalMinionOpponents>0 || totalTowerOpponents>0)
            {
                followingAlly = false;
                followedAlly = null;
                    SetIdle();
            }
        }
        #endregion

        #region General HP check

        // An auto-retreat happens only at level 5 or above, with HP under HpToFlee, no friendly
        // heroes or minions nearby, and no retreat or healing already under way.
        if (attributesController.GetPercentualHP() < HpToFlee && totalHeroFriends <= 0 && totalMinionFriends <= 0 && attributesController.levelCurrent >= 5 && !returningToAltar && !healingOnAltar)
        {
             ReturnToAltar(false);
        }
        #endregion
    }

    /// <summary>
    /// Callback for when this hero this set to return to the base and get to the altar
    /// </summary>
    private void EnteredAltar()
    {
        // Arriving at the altar only counts after a retreat ordered by ReturnToAltar. It turns
        // that retreat into altar healing, which FixedUpdate ends at full HP.
        if (returningToAltar)
        {
            returningToAltar = false;
            healingOnAltar = true;
        }
    }

    private void CheckAttackedReaction()
    {
         // An AI hero that is looking for minions while still within 2 units of its first lane
         // waypoint stops and idles.
         if (!attributesController.isPlayer && behavior.Fsm.ActiveState == behavior.Fsm.States[STATE_FIND_MINIONS] && Vector3.Distance(transform.position, firstLaneWaypoint.position) < 2f)
        {
            SetIdle();
        }
    }

    #endregion
}
