// The networked map's towers: one a side, north of the straight way between the spawn points and the
// nexuses, each shooting on the game server (NetTowerBehaviour) and falling at zero health. As the
// nexuses, they carry their view ids from the scene, so NetMatchHost sends their position and health.
using HutongGames.PlayMaker;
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
}
