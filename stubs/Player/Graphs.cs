// The PlayMaker graphs of heroes, minions, towers and the nexus, as plain data: the states and events
// the game's scripts send and read (Brain, TriggerControllers, TriggerPlayer, LaneWaypoint, Skill,
// SkillPosition, SkillController, InputController, AttributesController, SpawnMinion), the variables
// they read, and a few actions that call the game's own methods. Skill passes are animation events
// (AnimEvents.SkillPass1/SkillPass2 with the skill index) sent while the "Skill" state plays.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

public static class Graphs
{
    // Calls a method of the game on entering the state.
    public class Call : FsmStateAction
    {
        public Action<Fsm> act;

        public Call(Action<Fsm> act)
        {
            this.act = act;
        }

        public override void OnEnter()
        {
            Finish();
            act(Fsm);
        }
    }

    // Attacks the "Opponent" in a loop: the attack clip and its hit event (AttributesController.Attack) once per second.
    public class AttackLoop : FsmStateAction
    {
        public float interval = 1f;
        public float hitTime = 0.4f;
        float time;
        bool hit;

        public override void OnEnter()
        {
            time = 0f;
            hit = false;
            Play();
        }

        void Play()
        {
            Animation anim = Owner.GetComponentInChildren<Animation>();
            if (anim != null)
                anim.Play("attack");
        }

        public override void OnUpdate()
        {
            GameObject opponent = Fsm.GetFsmGameObject("Opponent").Value;
            AttributesController other = opponent != null ? opponent.GetComponent<AttributesController>() : null;
            if (other == null || !other.behavior.FsmVariables.GetFsmBool("isValid").Value || opponent.layer == LayerMask.NameToLayer("Morto"))
            {
                Fsm.GetFsmGameObject("Opponent").Value = null;
                Fsm.Event("InvalidOpponent");
                return;
            }
            Vector3 p = opponent.transform.position;
            Owner.transform.LookAt(new Vector3(p.x, Owner.transform.position.y, p.z));
            time += Time.deltaTime;
            if (!hit && time >= hitTime)
            {
                hit = true;
                Owner.GetComponent<AttributesController>().Attack(1, false);
            }
            if (time >= interval)
            {
                time -= interval;
                hit = false;
                Play();
            }
        }
    }

    // Steps into the attack range while attacking: the attack trigger already touches the opponent's body,
    // while TriggerControllers and TriggerPlayer (NetTriggerPlayer) measure the range to its centre and send the hero back to Chase.
    public class CloseIn : FsmStateAction
    {
        public override void OnUpdate()
        {
            GameObject opponent = Fsm.GetFsmGameObject("Opponent").Value;
            AttributesController a = Owner.GetComponent<AttributesController>();
            float range = a != null ? a.attackRange : Owner.GetComponent<NetAttributesController>().attackRange;
            if (opponent != null)
                SteeringAgentComponent.Step(Owner.transform, opponent.transform.position, Owner.GetComponent<SteeringAgentComponent>().m_maxSpeed * Time.deltaTime, range * 0.9f);
        }
    }

    // The AI sensor: gives the Brain the heroes and counts of each side in range (its teams and totals, which
    // its chance calculation reads) and tells it of the nearest enemy and the nearest friend.
    public class Sense : FsmStateAction
    {
        float time;

        public override void OnUpdate()
        {
            time -= Time.deltaTime;
            if (time > 0f)
                return;
            time = 0.25f;
            Brain brain = Owner.GetComponent<Brain>();
            if (brain == null || !brain.isStarted || !brain.enabled)
                return;
            int blue = LayerMask.NameToLayer("BlueSide"), red = LayerMask.NameToLayer("RedSide");
            int blueS = LayerMask.NameToLayer("BlueStructures"), redS = LayerMask.NameToLayer("RedStructures");
            bool isBlue = Owner.layer == blue;
            brain.friendTeam = new List<GameObject>();
            brain.enemyTeam = new List<GameObject>();
            brain.totalHeroFriends = brain.totalMinionFriends = brain.totalTowerFriends = 0;
            brain.totalHeroOpponents = brain.totalMinionOpponents = brain.totalTowerOpponents = 0;
            GameObject enemy = null, friend = null;
            float enemyDist = float.MaxValue, friendDist = float.MaxValue;
            foreach (Collider c in Physics.OverlapSphere(Owner.transform.position, 4.5f))
            {
                AttributesController a = c.GetComponent<AttributesController>();
                if (a == null || c.gameObject == Owner || a.behavior == null || !a.behavior.FsmVariables.GetFsmBool("isValid").Value)
                    continue;
                int l = c.gameObject.layer;
                float d = Vector3.Distance(c.transform.position, Owner.transform.position);
                bool isEnemy = (isBlue && (l == red || l == redS)) || (!isBlue && (l == blue || l == blueS));
                if (!isEnemy && l != Owner.layer && l != (isBlue ? blueS : redS))
                    continue;
                if (c.CompareTag("Hero"))
                {
                    (isEnemy ? brain.enemyTeam : brain.friendTeam).Add(c.gameObject);
                    if (isEnemy) brain.totalHeroOpponents++; else brain.totalHeroFriends++;
                }
                else if (c.CompareTag("Minion"))
                {
                    if (isEnemy) brain.totalMinionOpponents++; else brain.totalMinionFriends++;
                }
                else if (isEnemy)
                    brain.totalTowerOpponents++;
                else
                    brain.totalTowerFriends++;
                if (isEnemy)
                {
                    if (d < enemyDist) { enemyDist = d; enemy = c.gameObject; }
                }
                else if (l == Owner.layer && d < friendDist)
                {
                    friendDist = d;
                    friend = c.gameObject;
                }
            }
            if (enemy != null)
                brain.EnemyInRange(enemy);
            else if (friend != null)
                brain.FriendInRange(friend);
        }
    }

    static FsmGraph Vars(FsmGraph g, bool valid)
    {
        g.Var(new FsmBool("isValid", valid)).Var(new FsmBool("isDead")).Var(new FsmBool("started")).Var(new FsmBool("isPlayer"));
        g.Var(new FsmInt("damage")).Var(new FsmInt("myLayer")).Var(new FsmInt("indexSkill"));
        g.Var(new FsmFloat("stunTime")).Var(new FsmFloat("timeToRespawn", 10f));
        foreach (string n in new[] { "SpawnPoint", "target", "Opponent", "friendMinion", "characterModel", "statistics", "myGameObject", "currentSkill" })
            g.Var(new FsmGameObject(n));
        return g;
    }

    static void Stats(Fsm f, string method)
    {
        GameObject stats = f.GetFsmGameObject("statistics").Value;
        if (stats != null)
            stats.SendMessage(method, f.GameObject, SendMessageOptions.DontRequireReceiver);
    }

    static void Died(Fsm f)
    {
        f.GetFsmBool("isValid").Value = false;
        f.GetFsmBool("isDead").Value = true;
        f.GetFsmGameObject("Opponent").Value = null;
    }

    static void Alive(Fsm f)
    {
        f.GetFsmBool("isValid").Value = true;
        f.GetFsmBool("isDead").Value = false;
    }

    static FsmStateAction Anim(string clip)
    {
        return new PlayAnimation(clip);
    }

    // The skill state: the skill script is activated, then the clip's SkillPass1/SkillPass2 events fire.
    static FsmStateAction[] SkillActions()
    {
        return new FsmStateAction[]
        {
            new Call(f =>
            {
                GameObject skill = f.GetFsmGameObject("currentSkill").Value;
                if (skill != null)
                    skill.SendMessage("ActivateSkill", f.GetFsmInt("indexSkill").Value, SendMessageOptions.DontRequireReceiver);
            }),
            new Scenes.SkillClip(),
        };
    }

    /// <summary>A hero's graph: "AI" (driven by Brain) or "Player" (driven by InputController).</summary>
    public static FsmGraph Hero(bool player)
    {
        // the player graph takes over a live hero, so it starts valid
        FsmGraph g = Vars(new FsmGraph(player ? "Player" : "AI", player ? "Idle" : "start"), player);
        g.State("start", new Wait(0.1f)).On("FINISHED", "Spawn");
        g.State("Spawn", new Call(f =>
        {
            GameObject spawn = f.GetFsmGameObject("SpawnPoint").Value;
            if (spawn != null)
                f.GameObject.transform.position = new Vector3(spawn.transform.position.x, 0f, spawn.transform.position.z);
            Alive(f);
            f.GetFsmBool("started").Value = true;
            f.GetFsmGameObject("myGameObject").Value = f.GameObject;
            AttributesController a = f.GameObject.GetComponent<AttributesController>();
            if (a.isPlayer && InputController.instance != null)
                InputController.instance.startHero();
        })).On("FINISHED", "Idle");
        FsmStateAction sense = player ? null : new Sense();
        Func<FsmStateAction[], FsmStateAction[]> ai = acts =>
        {
            if (sense == null)
                return acts;
            FsmStateAction[] o = new FsmStateAction[acts.Length + 1];
            acts.CopyTo(o, 0);
            o[acts.Length] = new Sense();
            return o;
        };
        g.State("Idle", ai(new[] { Anim("idle") }));
        if (player)
        {
            g.State("Move To Target", Anim("run")).On("OnNavigationRequestSucceeded", "Idle").On("OnNavigationRequestFailed", "Idle");
            g.State("Chase", Anim("run"), new MoveToward("Opponent")).On("OnPlayerAttackRange", "Attack").On("FINISHED", "Attack");
            g.Global("Target Set", "Move To Target").Global("SetChase", "Chase").Global("OnPlayerAttackRange", "Attack");
            // an opponent that died or went invalid is forgotten, as the attack loop does, so TriggerPlayer stops reporting it
            g.State("Lost Opponent", new Call(f => f.GetFsmGameObject("Opponent").Value = null)).On("FINISHED", "Idle");
        }
        else
        {
            g.State("Find Minions", ai(new[] { Anim("run"), new MoveToward("target") { finishEvent = "Arrived" } }));
            g.State("Follow Minions", ai(new[] { Anim("run"), new MoveToward("friendMinion", 0f, 1.5f) { finishEvent = "Arrived" } }));
            g.State("Chase", ai(new[] { Anim("run"), new MoveToward("Opponent") { finishEvent = "Arrived" } }));
            g.State("Flee", ai(new[] { Anim("run"), new MoveToward("target") { finishEvent = "Arrived" } }));
            g.Global("AIAttack", "Attack").Global("AIFollowMinions", "Follow Minions").Global("AIFindMinions", "Find Minions");
            g.Global("AIChase", "Chase").Global("AIIdle", "Idle").Global("AIFlee", "Flee").Global("Target Set", "Find Minions");
        }
        g.State("Attack", ai(new FsmStateAction[] { new AttackLoop(), new CloseIn() })).On("InvalidOpponent", player ? "Lost Opponent" : "Idle").On("OutOfAttackRange", player ? "Idle" : "Chase");
        g.State("Skill Anticipation", Anim("idle"), new SetIsKinematic(true))
            .On("FinishAnticipation", "Skill").On("OnFailSkill", "Idle").On("OnSkillCancel", "Idle").On("InvalidOpponent", "Idle").On("OutOfSkillRange", "Skill Chase");
        g.State("Skill Chase", Anim("run"), new MoveToward("target") { finishEvent = "Arrived" })
            .On("OnSkillRange", "Skill Anticipation").On("FinishAnticipation", "Skill").On("OnFailSkill", "Idle").On("OnSkillCancel", "Idle").On("InvalidOpponent", "Idle");
        g.State("Skill", SkillActions()).On("OnFinishedSkill", "Idle").On("OnFailSkill", "Idle").On("FINISHED", "Idle");
        g.State("Stun", Anim("stun"), new Wait(0f) { variable = "stunTime" }).On("FINISHED", "Idle");
        g.State("Zero HP", new Call(f =>
        {
            Died(f);
            Stats(f, "SetDeadHero");
        }), new PlayAnimation("death", 2f)).On("FINISHED", "Dead");
        g.State("Dead", new Call(f => f.GameObject.GetComponent<AttributesController>().ActiveHeroRenderer(false))).On("EndDead", "Waiting Respawn");
        g.State("Waiting Respawn", new Call(f =>
        {
            f.GameObject.SendMessage("RespawnHero", SendMessageOptions.DontRequireReceiver);
            Alive(f);
        })).On("FINISHED", "Idle");
        g.Global("OnTapSkill", "Skill Anticipation").Global("ToStun", "Stun").Global("ZeroHP", "Zero HP").Global("EndDead", "Waiting Respawn");
        g.Global("OnFinishedSkill", "Idle").Global("OnFailSkill", "Idle");
        return g;
    }

    /// <summary>A lane minion: waits for SpawnMinion's "Spawn", walks the lane's waypoints, chases and attacks.</summary>
    public static FsmGraph Minion()
    {
        FsmGraph g = Vars(new FsmGraph("Minion", "start"), false);
        g.State("start", new Call(f => f.GameObject.GetComponent<AttributesController>().SetReadyToSpawn())).On("FINISHED", "Waiting Respawn");
        g.State("Waiting Respawn");
        // a respawned minion starts as a fresh one: no opponent kept from its last life
        g.State("Spawn", new Call(f =>
        {
            Alive(f);
            f.GetFsmGameObject("Opponent").Value = null;
        })).On("FINISHED", "Walk");
        g.State("Walk", Anim("run"), new MoveToward("target") { finishEvent = "Arrived" }).On("OnViewRange", "Chase").On("OnAttackRange", "Close In");
        g.State("Chase", Anim("run"), new MoveToward("Opponent") { finishEvent = "Arrived" })
            .On("OnAttackRange", "Close In").On("OutOfChaseRange", "Walk").On("InvalidOpponent", "Walk");
        // the last steps into the attack range before striking
        g.State("Close In", Anim("run"), new MoveToward("Opponent", 0f, 0.9f)).On("FINISHED", "Attack").On("InvalidOpponent", "Walk").On("OutOfChaseRange", "Walk");
        g.State("Attack", new AttackLoop()).On("OutOfAttackRange", "Walk").On("InvalidOpponent", "Walk").On("AIChase", "Chase");
        g.State("Stun", Anim("idle"), new Wait(0f) { variable = "stunTime" }).On("FINISHED", "Walk");
        g.State("Zero HP", new Call(f =>
        {
            Died(f);
            Stats(f, "SetDeadMinion");
        }), new PlayAnimation("death", 2.5f)).On("FINISHED", "Dead");
        g.State("Dead", new Call(f =>
        {
            f.GetFsmBool("isDead").Value = false;
            f.GameObject.GetComponent<AttributesController>().SetReadyToSpawn();
        })).On("FINISHED", "Waiting Respawn");
        g.Global("Spawn", "Spawn").Global("ZeroHP", "Zero HP").Global("ToStun", "Stun");
        return g;
    }

    /// <summary>A tower or the nexus: valid until its health reaches zero, then destroyed.</summary>
    public static FsmGraph Structure(bool nexus)
    {
        FsmGraph g = Vars(new FsmGraph(nexus ? "Nexus" : "Tower", "Idle"), true);
        g.State("Idle");
        g.State("Zero HP", new Call(f =>
        {
            Died(f);
            if (nexus)
            {
                f.GameObject.SendMessage("DestroyNexus", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Stats(f, "SetDeadTower");
                f.GameObject.BroadcastMessage("DestroyTower", SendMessageOptions.DontRequireReceiver);
            }
        })).On("FINISHED", "Dead");
        g.State("Dead");
        g.Global("ZeroHP", "Zero HP");
        return g;
    }
}
