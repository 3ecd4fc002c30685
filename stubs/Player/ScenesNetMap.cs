// The networked map's towers: one a side, north of the straight way between the spawn points and the
// nexuses, each shooting on the game server (NetTowerBehaviour) and falling at zero health. As the
// nexuses, they carry their view ids from the scene, so NetMatchHost sends their position and health.
// Its two lanes (A north past the towers, B south), their spawn points, and the minions that walk
// them (NetSpawnMinion pools and spawns them on the server; uLink makes them on every side).
// The altars at each side's spawn points heal its heroes on the server.
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

public static partial class Scenes
{
    static void BuildNetTowers()
    {
        NetTower("BlueTower1", false, new Vector3(-7f, 0f, 7f), 3);
        NetTower("RedTower1", true, new Vector3(7f, 0f, 7f), 4);
    }

    static void NetTower(string name, bool red, Vector3 pos, int viewID)
    {
        GameObject holder = Go(name);
        holder.transform.position = pos;
        holder.tag = "Tower";
        holder.layer = LayerMask.NameToLayer(red ? "RedStructures" : "BlueStructures");
        GameObject unit = Go(red ? "RedTower" : "BlueTower", holder);
        unit.tag = "Tower";
        unit.layer = holder.layer;
        Sphere(unit, 1f, false);
        NetStructure(unit, viewID, 200).damage = 30f;
        Fsm(unit, NetTowerGraph());
        // the range: its radius is the tower's reach
        GameObject trigger = Go("Trigger", unit);
        trigger.layer = LayerMask.NameToLayer(red ? "TriggerRed" : "TriggerBlue");
        Sphere(trigger, 5f, true);
        NetTowerBehaviour tb = trigger.AddComponent<NetTowerBehaviour>();
        GameObject ammo = GameObject.CreatePrefab("NetTowerShot");
        ammo.AddComponent<NetAmmunition>().speed = 15f;
        tb.lstAmmunition.Add(ammo.GetComponent<NetAmmunition>());
        tb.radial = Go("radial", trigger);
        tb.radial.AddComponent<Animation>();
        tb.towerStatic = Go("towerStatic", unit);
        tb.towerStatic.AddComponent<MeshRenderer>();
        tb.towerAnim = Go("towerAnim", unit);
        tb.towerAnim.AddComponent<Animation>();
    }

    /// <summary>A side's altar over its spawn points, as the single-player one (on Ignore Raycast, out of the taps' way).</summary>
    static void NetAltar(string name, NetAltarRegeneration.AltarSide side, float x)
    {
        GameObject go = Go(name);
        go.transform.position = new Vector3(x, 0f, 0f);
        go.layer = LayerMask.NameToLayer("Ignore Raycast");
        Sphere(go, 3f, true);
        NetAltarRegeneration altar = go.AddComponent<NetAltarRegeneration>();
        altar.effectFrequency = 1f;
        altar.effectHP = 10f;
        SetField(altar, "altarTeam", side);
    }

    /// <summary>A structure's unit: its view id from the scene, health and armor, wrapper and health bar.</summary>
    static NetAttributesController NetStructure(GameObject go, int viewID, int hp)
    {
        go.AddComponent<uLink.NetworkView>().viewID = viewID;
        NetAttributesController a = go.AddComponent<NetAttributesController>();
        a.hpMax = a.hpCurrent = hp;
        a.armor = 5f;
        a.levelCurrent = 1;
        a.Wrapper = go.AddComponent<NetFSMWrapper>();
        NetHealthManager health = go.AddComponent<NetHealthManager>();
        health.healthBar = MAt<MeshRenderer>(go, "HealthBar").transform;
        health.mapX = MAt<MeshRenderer>(go, "x_minimap").transform;
        MAt<MeshRenderer>(go, "plane_minimap");
        return a;
    }

    /// <summary>
    /// A tower's graph: at zero health it is no longer a valid target, NetAIStats counts it and its
    /// NetTowerBehaviour takes it down. It never respawns, so isDead (the respawn countdown) stays off.
    /// </summary>
    static FsmGraph NetTowerGraph()
    {
        FsmGraph g = new FsmGraph("Tower", "Idle");
        g.Var(new FsmBool("isValid", true)).Var(new FsmBool("isDead")).Var(new FsmInt("damage")).Var(new FsmInt("myLayer"));
        foreach (string n in new[] { "target", "Opponent", "statistics", "characterModel" })
            g.Var(new FsmGameObject(n));
        g.State("Idle");
        g.State("Zero HP", new Graphs.Call(f =>
        {
            f.GetFsmBool("isValid").Value = false;
            f.GetFsmGameObject("statistics").Value.SendMessage("SetDeadTower", f.GameObject, SendMessageOptions.DontRequireReceiver);
            f.GameObject.BroadcastMessage("DestroyTower", SendMessageOptions.DontRequireReceiver);
        })).On("FINISHED", "Dead");
        g.State("Dead");
        g.Global("ZeroHP", "Zero HP");
        return g;
    }

    static void BuildNetLanes()
    {
        // the pool waits here, far off the map (where a fallen unit goes), until a wave spawns it
        GameObject spawn = Go("SpawnController");
        spawn.transform.position = new Vector3(-6000f, 100001f, -60001f);
        NetSpawnMinion minions = spawn.AddComponent<NetSpawnMinion>();
        minions.blueMinionCreator = minions.blueMinionProxy = Resources.Load<GameObject>("NetMinions/NetMinionBlue");
        minions.redMinionCreator = minions.redMinionProxy = Resources.Load<GameObject>("NetMinions/NetMinionRed");
        foreach (int lane in new[] { 1, 2 })
        {
            float z = lane == 1 ? 5f : -5f;
            GameObject l = MPath(spawn, "Lanes/Lane" + (lane == 1 ? "A" : "B"));
            // waypoint0 at the red end: red walks them in order, blue backwards
            for (int i = 0; i < 5; i++)
            {
                GameObject w = Go("waypoint" + i, l);
                w.transform.position = new Vector3(8f - 4f * i, 0f, z);
                Sphere(w, 1f, true);
                w.AddComponent<NetLaneWaypoint>().laneNumber = lane;
            }
            l.AddComponent<NetLaneWaypointController>();
            foreach (bool red in new[] { false, true })
            {
                GameObject points = MPath(spawn, "SpawnPoints/Lane" + (red ? "Red" : "Blue") + (lane == 1 ? "A" : "B"));
                for (int i = 0; i < 5; i++)
                    Go("Point" + i, points).transform.position = new Vector3((red ? 9f : -9f) + (red ? 0.8f : -0.8f) * (i % 2), 0f, z + 0.8f * (i / 2 - 1));
            }
        }
    }

    /// <summary>A side's minion: its numbers as the single-player minion's, its ranges, health bar and graph.</summary>
    static GameObject BuildNetMinion(bool red)
    {
        GameObject m = Go(red ? "NetMinionRed" : "NetMinionBlue");
        m.tag = "Minion";
        m.layer = LayerMask.NameToLayer(red ? "RedSide" : "BlueSide");
        Sphere(m, 0.4f, false);
        m.AddComponent<Rigidbody>();
        Clips(Go("Graphics", m), "idle", "run", "attack", "death");
        Go("SoundEffect", m).AddComponent<AudioSource>();
        Go("target", m);
        m.AddComponent<uLink.NetworkView>();
        NetHealthManager health = m.AddComponent<NetHealthManager>();
        health.healthBar = MAt<MeshRenderer>(m, "HealthBar").transform;
        health.healthBar.gameObject.AddComponent<NetHealthBar>();
        health.mapX = MAt<MeshRenderer>(m, "x_minimap").transform;
        NetAttributesController a = m.AddComponent<NetAttributesController>();
        a.minionSide = red ? 1 : 2;
        a.hpMax = a.hpCurrent = 300;
        a.hpMaxIncreasePerLevel = 30;
        a.damage = 14f;
        a.damageIncreasePerLevel = 1.5f;
        a.armor = 1f;
        a.movement = 150f;
        a.attackRange = 1.2f;
        a.viewRange = 4f;
        a.levelCurrent = 1;
        a.Wrapper = m.AddComponent<NetFSMWrapper>();
        foreach (string n in new[] { "AttackRange", "ViewRange", "ChaseRange" })
        {
            GameObject range = Go(n, m);
            range.layer = LayerMask.NameToLayer(red ? "TriggerRed" : "TriggerBlue");
            Sphere(range, n == "AttackRange" ? 1.2f : n == "ViewRange" ? 4f : 5f, true);
            range.AddComponent<NetTriggerControllers>().range = n == "AttackRange" ? NetTriggerControllers.tipo.Attack : n == "ViewRange" ? NetTriggerControllers.tipo.View : NetTriggerControllers.tipo.Chase;
        }
        Fsm(m, NetMinionGraph());
        return m;
    }

    /// <summary>
    /// A minion's graph, as the single-player one: it waits to be spawned, walks its lane, chases and
    /// hits what its ranges find, and at zero health is counted (on the server) and waits again.
    /// </summary>
    static FsmGraph NetMinionGraph()
    {
        FsmGraph g = new FsmGraph("Minion", "start");
        g.Var(new FsmBool("isValid")).Var(new FsmBool("isDead")).Var(new FsmInt("damage")).Var(new FsmInt("myLayer"));
        foreach (string n in new[] { "target", "Opponent", "statistics", "characterModel" })
            g.Var(new FsmGameObject(n));
        g.State("start", new Graphs.Call(f => f.GameObject.GetComponent<NetAttributesController>().SetReadyToSpawn())).On("FINISHED", "Waiting Respawn");
        g.State("Waiting Respawn");
        g.State("Spawn", new Graphs.Call(f =>
        {
            f.GetFsmBool("isValid").Value = true;
            f.GetFsmBool("isDead").Value = false;
            f.GetFsmGameObject("Opponent").Value = null;
        })).On("FINISHED", "Walk");
        g.State("Walk", new PlayAnimation("run"), new MoveToward("target", 2f, 0.2f) { finishEvent = "Arrived" }).On("OnViewRange", "Chase").On("OnAttackRange", "Close In");
        g.State("Chase", new PlayAnimation("run"), new MoveToward("Opponent", 2f, 1f) { finishEvent = "Arrived" })
            .On("Arrived", "Close In").On("OnAttackRange", "Close In").On("OutOfChaseRange", "Walk").On("InvalidOpponent", "Walk");
        // the last steps into the attack range before striking
        g.State("Close In", new PlayAnimation("run"), new MoveToward("Opponent", 2f, 0.9f)).On("FINISHED", "Attack").On("InvalidOpponent", "Walk").On("OutOfChaseRange", "Walk");
        g.State("Attack", new NetAttack()).On("InvalidOpponent", "Walk").On("OutOfAttackRange", "Walk");
        g.State("Zero HP", new Graphs.Call(f =>
        {
            f.GetFsmBool("isValid").Value = false;
            f.GetFsmBool("isDead").Value = true;
            f.GetFsmGameObject("Opponent").Value = null;
            if (uLink.Network.isServer)
                f.GetFsmGameObject("statistics").Value.SendMessage("SetDeadMinion", f.GameObject);
        }), new PlayAnimation("death", 2f)).On("FINISHED", "Dead");
        g.State("Dead", new Graphs.Call(f =>
        {
            f.GetFsmBool("isDead").Value = false;
            f.GameObject.GetComponent<NetAttributesController>().SetReadyToSpawn();
        })).On("FINISHED", "Waiting Respawn");
        g.Global("Spawn", "Spawn").Global("ZeroHP", "Zero HP");
        return g;
    }
}
