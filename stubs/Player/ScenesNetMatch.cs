// The networked match: the MultiplayerMatch scene (NetSceneInitializer, NetAIStats, NetInputController,
// the HUD, PostMatchMP), the map scenes it loads additively ("server" on the game server, "client" on a
// player), and the multiplayer hero prefabs (NetHeroes/... as others see a hero, NetHeroes/Creator/... as
// its owner does). The game server is this program started with --server PORT; GameServer and GameClient
// (one view id) run the game's side, NetMatchHost uLink's: instantiations, RPCs and state sync.
using System;
using System.Collections.Generic;

using System.Globalization;
using System.Reflection;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    /// <summary>
    /// The game server: listens on 127.0.0.1:port, loads the match scene and runs frames in real time
    /// (the clients' calls arrive in real time), printing the log, until stdin says quit or closes.
    /// Port 0 takes a free port, which the "listening" line tells.
    /// </summary>
    public static int Serve(int port)
    {
        uLink.Network.InitializeServer(port);
        Console.WriteLine("[server] listening on 127.0.0.1:" + uLink.Network.listenPort);
        SceneManager.LoadScene("MultiplayerMatch");
        bool quit = false;
        new System.Threading.Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
            }
            quit = true;
        }) { IsBackground = true }.Start();
        int read = 0;
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!quit)
        {
            EngineHost.Tick();
            for (; read < EngineHost.log.Count; read++)
                Console.WriteLine("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] log: " + EngineHost.log[read]);
            int ahead = (int)(Time.time * 1000f - clock.ElapsedMilliseconds);
            if (ahead > 0)
                System.Threading.Thread.Sleep(ahead);
        }
        uLink.Network.Disconnect();
        return 0;
    }

    static void RegisterNetMatch()
    {
        SceneManager.RegisterScene("MultiplayerMatch", BuildNetMatch);
        SceneManager.RegisterScene("server", BuildNetMap);
        SceneManager.RegisterScene("client", BuildNetMap);
        Resources.RegisterPrefab("NetMinions/NetMinionBlue", () => BuildNetMinion(false));
        Resources.RegisterPrefab("NetMinions/NetMinionRed", () => BuildNetMinion(true));
        Resources.RegisterPrefab("NetItems/BattleBanner", () => BuildNetItem("ItemAreaBuff", "07BattleBanner", 110));
        for (int i = 0; i < HeroTable.heroes.Length; i++)
        {
            int id = i;
            // as the other players see a hero (and the server holds it), and as its owner does
            Resources.RegisterPrefab("NetHeroes/" + HeroTable.heroes[i].prefab, () => BuildNetHero(id, false));
            Resources.RegisterPrefab("NetHeroes/Creator/" + HeroTable.heroes[i].prefab, () => BuildNetHero(id, true));
            foreach (string s in HeroTable.heroes[i].skills)
            {
                string skill = s;
                Resources.RegisterPrefab("NetSkills/" + skill, () => BuildNetSkill(skill));
            }
        }
    }

    static void BuildNetMatch()
    {
        GameObject cam = Go("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<SmoothFollow>();
        Go("AudioListener");
        Go("CameraBuffer");
        Go("setas");
        Go("MinimapCamera");
        Go("Analytics").AddComponent<Analytics>();
        GameObject gui = Go("GUICamera");
        gui.AddComponent<Camera>();
        GameObject hud = MatchHud(gui);
        for (int i = 1; i <= 4; i++)
        {
            GameObject slot = MPath(hud, "SkillPanel/Skill0" + i + "Slot");
            SkillButton(MPath(slot, "LevelUp"), "IncreaseSkillLevel", i);
            SkillButton(slot, "UseSkill", i);
        }
        for (int i = 1; i <= 5; i++)
        {
            GameObject slot = MPath(hud, "ItemsSlots/Item0" + i + "Slot");
            MAt<EZGUIProgressBar>(slot, "Cooldown");
            MAt<SpriteText>(slot, "Quantity");
            MAt<MeshRenderer>(slot, "Cancel");
            MAt<SimpleSprite>(slot, "Icon");
            SkillButton(slot, "UseItem", i);
        }
        for (int i = 1; i <= 3; i++)
        {
            GameObject slot = MPath(hud, "HeroSlots/_PlayerSlot" + i);
            MAt<SpriteText>(slot, "RespawnHero");
            MAt<MeshRenderer>(slot, "RespawnBlackScreen");
        }
        MAt<SpriteText>(hud, "HeroHUD/OrbLabel/Text");

        GameObject stats = Go("AIStats");
        MAt<SpriteText>(stats, "Timer");
        NetAIStats aiStats = stats.AddComponent<NetAIStats>();
        aiStats.redMinionsInLaneA = new List<NetAttributesController>();
        aiStats.redMinionsInLaneB = new List<NetAttributesController>();
        aiStats.blueMinionsInLaneA = new List<NetAttributesController>();
        aiStats.blueMinionsInLaneB = new List<NetAttributesController>();
        aiStats.redTowers = new List<NetAttributesController>();
        aiStats.blueTowers = new List<NetAttributesController>();
        aiStats.xpPerMinion = 20f;
        aiStats.xpPerHero = 100f;
        aiStats.xpPerTower = 50f;
        aiStats.goldPerMinion = 5f;
        aiStats.goldPerHero = 50f;
        aiStats.goldPerTower = 100f;
        aiStats.goldInvincibility = 50f;
        NetInputController input = Add<NetInputController>("InputManager");
        // a tap picks a unit or structure (all), or walks on the ground (movementMask)
        input.movementMask = 1 << LayerMask.NameToLayer("Default");
        input.all = LayerMask.GetMask("Default", "BlueSide", "RedSide", "BlueStructures", "RedStructures", "GUI");
        NetSceneInitializer init = Add<NetSceneInitializer>("NetSceneInitializer");
        init.isClient = !uLink.Network.isServer;
        init.hudCamera = gui;
        init.feedbackMessagesLabel = MAt<SpriteText>(hud, "FeedbackMessages");
        // The stats wait out of view until the server tells the match is over.
        GameObject post = Go("PostMatchMP");
        post.transform.position = new Vector3(0f, 1000f, 0f);
        post.AddComponent<uLink.NetworkView>().viewID = 6;
        PostMatchMP pm = post.AddComponent<PostMatchMP>();
        GameObject panel = Go("Stats", post);
        // Victory or Defeat, and Next to the stats, wait behind the GUI camera (z -2000) until the match ends
        EndGameEffect end = pm.endGameEffect = Add<EndGameEffect>("EndGameEffect", gui);
        end.victoryTransform = Go("Victory", end.gameObject).transform;
        end.victoryBackground = MAt<MeshRenderer>(end.victoryTransform.gameObject, "Background");
        ScreenView.watched.Add(end.victoryText = MAt<MeshRenderer>(end.victoryTransform.gameObject, "VictoryText"));
        end.defeatTransform = Go("Defeat", end.gameObject).transform;
        end.defeatBackground = MAt<MeshRenderer>(end.defeatTransform.gameObject, "Background");
        ScreenView.watched.Add(end.defeatText = MAt<MeshRenderer>(end.defeatTransform.gameObject, "DefeatText"));
        end.buttonTransform = EZButton<EZGUIButton>("BtnEndGameNext", end.gameObject, pm, "ShowStats").transform;
        end.nextText = MAt<SpriteText>(end.buttonTransform.gameObject, "Text");
        foreach (Transform t in end.transform)
            t.localPosition = new Vector3(0f, 0f, -2000f);
        foreach (System.Reflection.FieldInfo f in typeof(PostMatchMP).GetFields())
            if (f.FieldType == typeof(SpriteText))
                f.SetValue(pm, MAt<SpriteText>(panel, f.Name));
            else if (f.FieldType == typeof(SpriteText[]))
            {
                SpriteText[] a = new SpriteText[6];
                for (int i = 0; i < 6; i++)
                    a[i] = MAt<SpriteText>(panel, f.Name + i);
                f.SetValue(pm, a);
            }
        // Next takes the player back to the menu
        EZButton<EZGUIButton>("BtnNext", panel, pm, "LeaveGame");
        pm.heroIcons = new SimpleSprite[6];
        pm.heroIconBorders = new Renderer[6];
        for (int i = 0; i < 6; i++)
        {
            pm.heroIcons[i] = MAt<SimpleSprite>(panel, "Slot" + i + "/HeroIcon");
            pm.heroIcons[i].gameObject.AddComponent<MeshRenderer>();
            pm.heroIconBorders[i] = MAt<MeshRenderer>(panel, "Slot" + i + "/Border");
        }
        BuildNetStore(gui, hud);
        BuildNetPause();
        // the pings: a HUD button arms one, the next tap places it; a marker per player
        GameObject pings = Go("PingManager");
        pings.AddComponent<uLink.NetworkView>().viewID = 7;
        PingManager pingManager = pings.AddComponent<PingManager>();
        pingManager.pingObjects = new PingObject[6];
        for (int i = 0; i < 6; i++)
        {
            PingObject ping = pingManager.pingObjects[i] = Add<PingObject>("Ping" + i, pings);
            ping.target_3D = MAt<MeshRenderer>(ping.gameObject, "Ping" + i + "Mark").transform;
            ping.target_mini_map = MAt<MeshRenderer>(ping.gameObject, "MiniMap").transform;
            ScreenView.watched.Add(ping.target_3D.GetComponent<Renderer>());
            ping.target_3D.GetComponent<Renderer>().enabled = false;
        }
        EZButton<EZGUIButton>("PingButton", hud, input, "SelectPing");
        // the game's connection: GameServer on the server, GameClient on a player, under one view id
        GameObject game = Go(uLink.Network.isServer ? "GameServer" : "GameClient");
        game.AddComponent<uLink.NetworkView>().viewID = 5;
        if (uLink.Network.isServer)
        {
            GameServer server = game.AddComponent<GameServer>();
            server.heroProxies = new string[HeroTable.heroes.Length];
            server.heroCreators = new string[HeroTable.heroes.Length];
            for (int i = 0; i < HeroTable.heroes.Length; i++)
            {
                server.heroProxies[i] = "NetHeroes/" + HeroTable.heroes[i].prefab;
                server.heroCreators[i] = "NetHeroes/Creator/" + HeroTable.heroes[i].prefab;
            }
        }
        else
            game.AddComponent<GameClient>();
        Add<NetMatchHost>("NetMatchHost");
    }

    /// <summary>
    /// The in-match store NetSkillController's item slots ask: the HUD's store button that opens it, the
    /// popups and pause menu its Awake finds, the items for sale (the Net items of its list), its rows with
    /// their buy button, its slots and the button that closes it.
    /// </summary>
    static void BuildNetStore(GameObject gui, GameObject hud)
    {
        GameObject btn = MPath(hud, "BtnStore");
        btn.AddComponent<MeshRenderer>();
        btn.AddComponent<EZGUIButton>().methodToInvoke = "OpenStore";
        MAt<SpriteText>(btn, "Text").gameObject.AddComponent<MeshRenderer>();
        FillRefs(MAt<BtnStoreGlowEffect>(btn, "GlowEffectParent"));
        PopUpManager popUps = BuildPopUpManager(gui, gui.GetComponent<Camera>());
        Options options = Add<Options>("Pause");
        options.isPause = true;
        options.isMultiplayer = true;
        EZButton<EZGUIButton>("PauseButton", hud, options, "Pause");
        FillRefs(options);
        GameObject go = Go("MultiPlayerStoreManager", gui);
        go.AddComponent<EZGUIPanelManager>();
        MultiPlayerStoreManager store = go.AddComponent<MultiPlayerStoreManager>();
        GameObject frame = Go("Frame", go);
        store.background = MAt<SimpleSprite>(frame, "Background").transform;
        store.upperFrame = MAt<SimpleSprite>(frame, "UpperFrame").transform;
        store.bottomFrame = MAt<SimpleSprite>(frame, "BottomFrame").transform;
        for (int i = 1; i <= 5; i++)
        {
            GameObject slot = MPath(go, "Slots/Slot0" + i);
            MAt<SpriteText>(slot, "QuantityText");
            store.itemSlots.Add(slot.transform);
            store.itemSlotIcons.Add(MAt<SimpleSprite>(slot, "Icon"));
        }
        store.notEnoughCash = popUps.transform.Find("NotEnoughCash").GetComponent<PopUpFrame>();
        store.inGameStoreItems.Add(Resources.Load<GameObject>("NetItems/BattleBanner"));
        EZButton<EZGUIButton>("StoreResume", go, store, "CloseStore");
        FillRefs(store);
        GameObject list = Go("StoreList", go);
        NetItemInformationInGame info = list.AddComponent<NetItemInformationInGame>();
        info.lstStoreItems = list.AddComponent<UIScrollList>();
        info.emptySpace = GameObject.CreatePrefab("EmptySpace");
        info.itemTemplate = GameObject.CreatePrefab("ItemTemplateInGame_MP");
        ItemTemplateInGame_MP template = info.itemTemplate.AddComponent<ItemTemplateInGame_MP>();
        template.button = MAt<MultiplayerItemStoreButton>(info.itemTemplate, "Button");
        template.button.template = template;
        FillRefs(template.button);
        EZButton<EZGUIButton>("BuyButton", template.button.gameObject, template.button, "ButtonPress");
        FillRefs(template);
    }

    /// <summary>
    /// The networked pause's character stats (out of view until the pause shows them): the skill
    /// choices, the skill level-up, resume, and the leave-the-match button with its confirmation.
    /// </summary>
    static void BuildNetPause()
    {
        NetPauseCharacterStats stats = Add<NetPauseCharacterStats>("PauseCharacter");
        stats.transform.position = new Vector3(0f, -2000f, 22f);
        for (int i = 1; i <= 4; i++)
            IntButton(Go("SelectSkill" + i, stats.gameObject), "SelectSkill", i).Target = stats.gameObject;
        stats.skillLevelUp = EZButton<EZGUIButton>("SkillLevelUpButton", stats.gameObject, stats, "IncreaseSkillLevel");
        stats.skillLevelUp.gameObject.AddComponent<MeshRenderer>();
        EZButton<EZGUIButton>("CharacterResumeButton", stats.gameObject, stats, "HideCharacterStats");
        EZButton<EZGUIButton>("MainMenuButton", stats.gameObject, stats, "QuitMatch");
        stats.skillIcons = new SimpleSprite[Math.Min(4, Constants.UV_SKILL_ICONS.Length)];
        stats.skillBorders = new Transform[4];
        FillRefs(stats);
    }

    /// <summary>A HUD button sending its slot number to the input controller (SetSkillSlot targets it at InputManager).</summary>
    static void SkillButton(GameObject go, string method, int slot)
    {
        IntButton(go, method, slot).gameObjectName = "InputManager";
    }

    static void BuildNetMap()
    {
        for (int i = 1; i <= 3; i++)
        {
            Go("BlueSpawn" + i).transform.position = new Vector3(-4f, 0f, (i - 2) * 1.5f);
            Go("RedSpawn" + i).transform.position = new Vector3(4f, 0f, (i - 2) * 1.5f);
        }
        BuildNetLanes();
        Go("Targets");
        NetNexusAt("NetNexusBlue", false, new Vector3(-10f, 0f, 0f), 1);
        NetNexusAt("NetNexusRed", true, new Vector3(10f, 0f, 0f), 2);
        BuildNetTowers();
        NetAltar("AltarRegenerationBlue", NetAltarRegeneration.AltarSide.Blue, -4f);
        NetAltar("AltarRegenerationRed", NetAltarRegeneration.AltarSide.Red, 4f);
        // the walkable ground the taps hit, just below the units so it touches none
        BoxCollider ground = Go("Ground").AddComponent<BoxCollider>();
        ground.transform.position = new Vector3(0f, -1.1f, 0f);
        ground.size = new Vector3(200f, 1f, 200f);
    }

    static void NetNexusAt(string name, bool red, Vector3 pos, int viewID)
    {
        GameObject go = Go(name);
        go.tag = "Nexus";
        go.layer = LayerMask.NameToLayer(red ? "RedStructures" : "BlueStructures");
        go.transform.position = pos;
        Sphere(go, 1.5f, false);
        NetStructure(go, viewID, 100);
        Go("Pivots", go);
        NetNexus nexus = go.AddComponent<NetNexus>();
        nexus.sourcePivots = new List<Transform>();
        nexus.sourceStatic = Go("sourceStatic", go);
        MAt<MeshRenderer>(nexus.sourceStatic, "Mesh");
        nexus.sourceAnim = Go("sourceAnim", go);
        MAt<Animation>(nexus.sourceAnim, "Smoke");
        Fsm(go, NetGraph(false));
    }

    /// <summary>Hero parts only the Net skill scripts look up (beyond the single-player kit's parts).</summary>
    static readonly Dictionary<string, string[]> netParts = new Dictionary<string, string[]>
    {
        { "07PillBug", new[] { "Graphics/_high/shadow" } },
    };

    static GameObject BuildNetHero(int id, bool owner)
    {
        HeroTable.Row row = HeroTable.heroes[id];
        GameObject hero = Go(row.prefab);
        hero.tag = "Hero";
        Sphere(hero, 0.5f, false);
        hero.AddComponent<Rigidbody>();
        HeroStats stats = HeroTable.Fill(hero.AddComponent<HeroStats>(), id);
        GameObject graphics = Go("Graphics", hero);
        Clips(graphics, "idle", "run", "attack", "death", "stun", "skill1", "skill2", "skill3", "skill4");
        graphics.AddComponent<NetAnimationSkillEvent>();
        Go("levelup", graphics);
        Go("SoundEffect", hero).AddComponent<AudioSource>();
        Go("target", hero);
        // the target rings it puts under its opponent: the red ones for a blue hero, the blue ones for a red hero
        foreach (string ring in new[] { "SelectionRed", "SelectionRedTower", "SelectionRedSource", "SelectionBlue", "SelectionBlueTower", "SelectionBlueSource" })
            MAt<MeshRenderer>(hero, "Feedback/" + ring);
        GameObject cameraTarget = Go("cameraTarget", hero);
        NetHealthManager health = hero.AddComponent<NetHealthManager>();
        health.healthBar = MAt<MeshRenderer>(hero, "HealthBar").transform;
        health.healthBar.gameObject.AddComponent<NetHealthBar>();
        health.mapX = MAt<MeshRenderer>(hero, "x_minimap").transform;
        // the hero's two skins (0 the default), each a material for the body
        GameObject skins = Go("Skins", hero);
        Renderer body = MAt<MeshRenderer>(graphics, "_high/body");
        for (int s = 0; s < 2; s++)
        {
            SkinAttributes skin = MAt<SkinAttributes>(skins, "Skin" + s);
            skin.skinMaterial = new Material((Shader)null) { name = row.prefab + "_Skin" + s };
            skin.skinRenders = new[] { body };
            skin.setMaterialOnly = new Renderer[0];
            skin.gameObjectsToDestroy = new GameObject[0];
        }
        hero.AddComponent<SteeringAgentComponent>();
        hero.AddComponent<uLink.NetworkView>();
        NetSkillController skills = hero.AddComponent<NetSkillController>();
        skills.skillState = new NetSkillController.state[4];
        for (int i = 0; i < 4; i++)
            skills.skill[i] = Resources.Load<GameObject>("NetSkills/" + row.skills[i]);
        NetAttributesController attr = hero.AddComponent<NetAttributesController>();
        attr.isPlayer = owner;
        attr.isNetworkPlayer = !owner;
        attr.heroStats = stats;
        attr.cooldownSkills = new float[4];
        attr.cooldownToCast = new float[4];
        attr.skillPoints = 1;
        attr.LoadHeroStats();
        // the camera's pivots: its target eases to the offset pivot, or ahead of a running hero
        attr.cameraTarget = cameraTarget.transform;
        attr.PivotOffset = Go("PivotOffset", hero).transform;
        attr.PivotCamera = Go("PivotCamera", hero).transform;
        attr.Wrapper = hero.AddComponent<NetFSMWrapper>();
        hero.AddComponent<NavigationAgentComponent>();
        hero.AddComponent<NetInteraction_Chase>();
        // the attack range; its trigger (NetTriggerPlayer) on the owner's hero, whose player it serves
        Sphere(Go("AttackRange", hero), row.attackRange, true);
        if (owner)
            hero.transform.Find("AttackRange").gameObject.AddComponent<NetTriggerPlayer>();
        Sphere(Go("ViewRange", hero), 6f, true);
        KitParts(hero, row.prefab);
        string[] parts;
        if (netParts.TryGetValue(row.prefab, out parts))
            foreach (string part in parts)
                MAt<MeshRenderer>(hero, part);
        NetHeroParts(hero, attr);
        Fsm(hero, NetGraph(true));
        return hero;
    }

    static GameObject BuildNetSkill(string script)
    {
        GameObject prefab = Go(script);
        GameObject root = Go("Skill", prefab);
        GameObject position = Go("SkillPosition", root);
        position.AddComponent<NetSkillPosition>();
        position.AddComponent<AudioSource>();
        position.AddComponent<MeshRenderer>();
        root.AddComponent<AudioSource>();
        // the area's trigger is on the SkillPosition (NetSkillPosition arms its own NetSkillTargets), sized by its scale
        position.layer = LayerMask.NameToLayer("Ignore Raycast");
        Sphere(position, 0.5f, true).gameObject.AddComponent<NetSkillTargets>();
        Go("Effects", root);
        NetSkill skill = root.AddComponent<NetSkill>();
        skill.sName = script;
        skill.sounds = new AudioClip[8];
        skill.positionType = NetSkill.typePosition.HeroLocal;
        skill.redTeam = new List<GameObject>();
        skill.blueTeam = new List<GameObject>();
        Type t = typeof(NetSkill).Assembly.GetType("Net" + script);
        if (t != null)
        {
            Component c = root.AddComponent(t);
            foreach (System.Reflection.FieldInfo f in t.GetFields())
                if (f.FieldType == typeof(float[]) && f.GetValue(c) == null)
                    f.SetValue(c, new float[] { 8f, 7.5f, 7f, 6.5f, 6f, 5.5f, 5f, 4.5f });
            if (script == "OrcViciousSwing")
                NetViciousSwingKit(skill, (NetOrcViciousSwing)c);
            else if (Resources.Load<GameObject>("Skills/" + script) != null)
                NetKit(Resources.Load<GameObject>("Skills/" + script).transform.Find("Skill"), root.transform, c);
            foreach (System.Reflection.FieldInfo f in t.GetFields())
                if (f.FieldType == typeof(GameObject) && (GameObject)f.GetValue(c) == null)
                    f.SetValue(c, Effect("Net" + script + f.Name));
        }
        return prefab;
    }

    /// <summary>An item of the in-match store: the Net prefab of its script with the single-player item's (ItemsV2) values, priced in orbs.</summary>
    static GameObject BuildNetItem(string script, string item, int orbs)
    {
        GameObject prefab = BuildNetSkill(script);
        Transform root = prefab.transform.Find("Skill");
        NetKit(Resources.Load<GameObject>("ItemsV2/" + item).transform, root, root.GetComponent("Net" + script));
        root.GetComponent<NetSkill>().itemOrbs = new[] { orbs };
        root.GetComponent<NetSkill>().ItemAutoID = Resources.Load<GameObject>("ItemsV2/" + item).GetComponent<Skill>().ItemAutoID;
        return prefab;
    }

    /// <summary>
    /// A Net skill prefab from the single-player prefab its script mirrors: the aim type and area, the
    /// skill's own children, its script's inspector values (same names) and its effects as NetSkillEffects.
    /// </summary>
    static void NetKit(Transform from, Transform to, Component script)
    {
        SkillKit kit = SkillKitOf(script.GetType().Name.Substring(3)) ?? new SkillKit();
        CopyLike(from.GetComponent<Skill>(), to.GetComponent<NetSkill>(), from, to);
        Transform position = from.GetComponentInChildren<SkillPosition>().transform;
        Transform netPosition = to.GetComponentInChildren<NetSkillPosition>().transform;
        netPosition.localScale = position.localScale;
        netPosition.localPosition = position.localPosition;
        mirrored.Clear();
        mirrored[position] = netPosition;
        MirrorChildren(from, to);
        CopyLike(from.GetComponent(script.GetType().Name.Substring(3)), script, from, to);
        foreach (SkillEffect e in from.Find("Effects").GetComponentsInChildren<SkillEffect>())
            CopyLike(e, Go("Effect", to.Find("Effects").gameObject).AddComponent<NetSkillEffect>(), from, to);
        NetKitValues(to.GetComponent<NetSkill>(), script);
    }

    /// <summary>Copies the inspector values of a single-player component onto its Net twin, field by name: enums by name, the prefab's own objects to the same paths under the Net prefab.</summary>
    static void CopyLike(Component from, Component to, Transform fromRoot, Transform toRoot)
    {
        if (from == null)
            return;
        for (Type type = to.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null)
                    continue;
                FieldInfo g = from.GetType().GetField(f.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                object v = g != null ? g.GetValue(from) : null;
                if (v == null || v is UnityEngine.Object && (UnityEngine.Object)v == null)
                    continue;
                if (f.FieldType.IsEnum)
                {
                    if (Enum.IsDefined(f.FieldType, v.ToString()))
                        f.SetValue(to, Enum.Parse(f.FieldType, v.ToString()));
                }
                else if (v is IList<Transform> list && f.FieldType == typeof(List<Transform>))
                {
                    List<Transform> l = new List<Transform>();
                    foreach (Transform t in list)
                        l.Add((Transform)Mirror(t, typeof(Transform), fromRoot, toRoot));
                    f.SetValue(to, l);
                }
                else if (v is UnityEngine.Object o && f.FieldType.IsAssignableFrom(v.GetType()))
                    f.SetValue(to, Mirror(o, f.FieldType, fromRoot, toRoot));
                else if (v is UnityEngine.Object[] objects && f.FieldType.IsArray && f.FieldType.GetElementType().IsAssignableFrom(v.GetType().GetElementType()))
                {
                    Array l = Array.CreateInstance(f.FieldType.GetElementType(), objects.Length);
                    for (int i = 0; i < objects.Length; i++)
                        if (objects[i] != null)
                            l.SetValue(Mirror(objects[i], f.FieldType.GetElementType(), fromRoot, toRoot), i);
                    f.SetValue(to, l);
                }
                else if (v is Array a && f.FieldType == v.GetType() && !(v is UnityEngine.Object[]))
                    f.SetValue(to, a.Clone());
                else if (f.FieldType == v.GetType() && (v.GetType().IsPrimitive || v is string || v.GetType().IsValueType))
                    f.SetValue(to, v);
            }
    }

    static readonly Dictionary<Transform, Transform> mirrored = new Dictionary<Transform, Transform>();

    /// <summary>The single-player skill's own children (effect holders, pivots) under the Net skill, with their engine parts.</summary>
    static void MirrorChildren(Transform from, Transform to)
    {
        foreach (Transform c in from)
        {
            if (from.GetComponent<Skill>() != null && (c.name == "SkillPosition" || c.name == "Effects"))
                continue;
            GameObject mine = Go(c.name, to.gameObject);
            mine.transform.localPosition = c.localPosition;
            mine.transform.localScale = c.localScale;
            mine.SetActive(c.gameObject.activeSelf);
            foreach (Component part in c.GetComponents<Component>())
                if (!(part is Transform) && part.GetType().Assembly == typeof(GameObject).Assembly && mine.GetComponent(part.GetType()) == null)
                    mine.AddComponent(part.GetType());
            mirrored[c] = mine.transform;
            MirrorChildren(c, mine.transform);
        }
    }

    /// <summary>An object of the single-player prefab stands for the same path under the Net prefab; anything else (effect prefabs) is shared.</summary>
    static UnityEngine.Object Mirror(UnityEngine.Object o, Type type, Transform fromRoot, Transform toRoot)
    {
        Transform t = o is GameObject go ? go.transform : o is Component c ? c.transform : null;
        if (t == null || !t.IsChildOf(fromRoot) || t == fromRoot)
            return o;
        Transform known;
        if (mirrored.TryGetValue(t, out known))
            return o is GameObject ? known.gameObject : o is Transform ? (UnityEngine.Object)known : known.GetComponent(type) ?? known.gameObject.AddComponent(o.GetType());
        string path = t.name;
        for (Transform p = t.parent; p != fromRoot; p = p.parent)
            path = p.name + "/" + path;
        GameObject mine = MPath(toRoot.gameObject, path);
        if (o is GameObject)
            return mine;
        if (o is Transform)
            return mine.transform;
        return mine.GetComponent(type) ?? mine.AddComponent(o.GetType());
    }

    /// <summary>
    /// The Orc's Vicious Swing on the Net prefab, with the single-player kit's timing and hit: a swing
    /// around the hero (Stay: whoever its area takes in when SkillPass2 places it is hit once, on the
    /// server, through NetSkillEffect's health change).
    /// </summary>
    static void NetViciousSwingKit(NetSkill skill, NetOrcViciousSwing swing)
    {
        SkillKit kit = SkillKitOf("OrcViciousSwing");
        swing.timeToEffect = 0.7f;
        swing.timeToFinish = 1f;
        skill.skillType = NetSkill.typeSkill.Stay;
        skill.GetComponentInChildren<NetSkillPosition>().transform.localScale = kit.area;
        NetSkillEffect e = Go("Effect", skill.transform.Find("Effects").gameObject).AddComponent<NetSkillEffect>();
        e.targetType = NetSkillEffect.typeTarget.EnemyTeam;
        e.isHealthOverTime = true;
        e.effectManagement = NetAttributesController.EffectManagement.Duration;
        e.effectHealthValue = new float[8];
        e.effectDuration = Fill(1f);
        for (int i = 0; i < 8; i++)
            e.effectHealthValue[i] = kit.effects[0].health * (1f + 0.15f * i);
    }

    /// <summary>A unit's graph: a hero walks to its target or chases and hits its opponent; a nexus only dies.</summary>
    static FsmGraph NetGraph(bool hero)
    {
        FsmGraph g = new FsmGraph(hero ? "Player" : "Nexus", "Idle");
        g.Var(new FsmBool("isValid", true)).Var(new FsmBool("isDead")).Var(new FsmInt("damage")).Var(new FsmInt("myLayer")).Var(new FsmInt("indexSkill"));
        foreach (string n in new[] { "target", "Opponent", "statistics", "currentSkill", "characterModel" })
            g.Var(new FsmGameObject(n));
        FsmState idle = g.State("Idle", new PlayAnimation("idle"));
        g.State("Zero HP", new Graphs.Call(f =>
        {
            f.GetFsmBool("isValid").Value = false;
            f.GetFsmBool("isDead").Value = true;
            f.GameObject.SendMessage("DestroyNexus", SendMessageOptions.DontRequireReceiver);
            if (hero && uLink.Network.isServer)
                f.GetFsmGameObject("statistics").Value.SendMessage("SetDeadHero", f.GameObject);
        }), new PlayAnimation("death", 2f)).On("FINISHED", "Dead");
        g.Global("ZeroHP", "Zero HP");
        if (!hero)
        {
            g.State("Dead");
            return g;
        }
        // as the single-player hero: hidden while dead, then back at its spawn point (RespawnHero, on the server)
        g.State("Dead", new Graphs.Call(f => f.GameObject.GetComponent<NetAttributesController>().ActiveHeroRenderer(false))).On("EndDead", "Waiting Respawn");
        g.State("Waiting Respawn", new Graphs.Call(f =>
        {
            f.GameObject.SendMessage("RespawnHero");
            f.GetFsmBool("isValid").Value = true;
            f.GetFsmBool("isDead").Value = false;
        })).On("FINISHED", "Idle");
        g.State("Move To Target", new PlayAnimation("run"), new MoveToward("target", 3f, 0.2f)).On("FINISHED", "Idle");
        // NetTriggerPlayer (on the owner's hero, and through it on the server's) drives the fight as TriggerPlayer
        // does the single-player hero's: out of its reach to Chase, in it (or an enemy the idle hero takes) to
        // Attack, a dead or invalid opponent dropped
        idle.On("OnPlayerAttackRange", "Attack").On("InvalidOpponent", "Lost Opponent");
        g.State("Chase", new PlayAnimation("run"), new NetSkillChase { variable = "Opponent" }).On("OnPlayerAttackRange", "Attack").On("InvalidOpponent", "Lost Opponent");
        g.State("Attack", new NetAttack { dropsDead = false }, new Graphs.CloseIn()).On("InvalidOpponent", "Lost Opponent");
        g.State("Lost Opponent", new Graphs.Call(f => f.GetFsmGameObject("Opponent").Value = null)).On("FINISHED", "Idle");
        // a skill's stun (ToStun) holds the hero for its "stunTime"
        g.Var(new FsmFloat("stunTime"));
        g.State("Stun", new PlayAnimation("stun"), new Wait(0f) { variable = "stunTime" }).On("FINISHED", "Idle");
        g.Global("ToStun", "Stun");
        g.State("Skill Anticipation", new PlayAnimation("idle")).On("FinishAnticipation", "Skill").On("OnFailSkill", "Idle").On("OnSkillCancel", "Idle");
        // a skill aimed out of its range: the hero walks to its "target" until NetSkillPosition finds it in range
        g.State("ChaseSkill", new PlayAnimation("run"), new NetSkillChase()).On("OnSkillRange", "Skill").On("OnFailSkill", "Idle").On("OnSkillCancel", "Idle");
        g.Global("OutOfSkillRange", "ChaseSkill");
        // the cast skill or item ("currentSkill", which the server and the owner know), else the skill of its slot
        g.State("Skill", new Graphs.Call(f =>
        {
            GameObject skill = f.GetFsmGameObject("currentSkill").Value ?? f.GameObject.GetComponent<NetSkillController>().skill[f.GetFsmInt("indexSkill").Value];
            if (skill != null)
                skill.SendMessage("ActivateSkill", f.GetFsmInt("indexSkill").Value, SendMessageOptions.DontRequireReceiver);
        }), new NetSkillClip()).On("OnFinishedSkill", "Idle").On("FINISHED", "Idle");
        g.Global("Target Set", "Move To Target").Global("SetChase", "Chase").Global("OnTapSkill", "Skill Anticipation").Global("FinishAnticipation", "Skill").Global("OnFailSkill", "Idle");
        return g;
    }

    /// <summary>The hero's skill clip in the "Skill" state: 2 s, sending the cast skill's clip events (its kit's SkillPass times) to NetAnimationSkillEvent.</summary>
    public class NetSkillClip : PlayAnimation
    {
        public NetSkillClip() : base(string.Empty, 2f)
        {
        }

        public override void OnEnter()
        {
            GameObject skill = Fsm.GetFsmGameObject("currentSkill").Value ?? Owner.GetComponent<NetSkillController>().skill[Fsm.GetFsmInt("indexSkill").Value];
            SkillKit kit = skill != null ? SkillKitOf(skill.GetComponent<NetSkill>().sName) : null;
            float[] times = kit != null ? kit.clip : new float[0];
            events = new ClipEvent[times.Length];
            for (int i = 0; i < times.Length; i++)
                events[i] = new ClipEvent(times[i], "SkillPass" + (i + 1)) { intVariable = "indexSkill" };
            base.OnEnter();
        }
    }

    /// <summary>Walks toward its variable ("target") every frame without stopping on its own: NetSkillPosition (in a skill's range) or NetTriggerPlayer (in the attack range) ends the walk.</summary>
    public class NetSkillChase : FsmStateAction
    {
        public string variable = "target";

        public override void OnUpdate()
        {
            GameObject target = Fsm.GetFsmGameObject(variable).Value;
            if (target != null)
                SteeringAgentComponent.Step(Owner.transform, target.transform.position, 3f * Time.deltaTime, 0.2f);
        }
    }

    /// <summary>Hits the "Opponent" once a second through NetAttributesController.Attack (the server's damage); a minion's drops a dead or missing one, a hero's waits for its trigger or its player's next order.</summary>
    public class NetAttack : FsmStateAction
    {
        public bool dropsDead = true;
        float time;

        public override void OnEnter()
        {
            time = 0.6f;
        }

        public override void OnUpdate()
        {
            GameObject opponent = Fsm.GetFsmGameObject("Opponent").Value;
            NetAttributesController other = opponent != null ? opponent.GetComponent<NetAttributesController>() : null;
            if (other == null || other.hpCurrent <= 0)
            {
                if (dropsDead)
                    Fsm.Event("InvalidOpponent");
                return;
            }
            time += Time.deltaTime;
            if (time >= 1f)
            {
                time = 0f;
                Animation anim = Owner.GetComponentInChildren<Animation>();
                if (anim != null)
                    anim.Play("attack");
                Owner.GetComponent<NetAttributesController>().Attack(0, false);
            }
        }
    }
}

/// <summary>
/// uLink's part of the match. Server: a client's connection ("CONNECT") gets what was instantiated
/// and buffered before it, then uLink_OnPlayerConnected goes to the scene's scripts; positions,
/// health, XP and orbs go to every client ten times a second ("STATE"). Both sides: an RPC
/// is carried by name to its unit's components; a client makes what the server instantiated ("INSTANTIATE").
/// </summary>
public class NetMatchHost : MonoBehaviour
{
    float sendTime;
    bool mapLoaded;

    void Update()
    {
        // The map's own units (the nexuses) carry their ids from the scene; calls wait for the map.
        if (!mapLoaded && uLink.Network.Find(1) == null)
            return;
        mapLoaded = true;
        foreach (KeyValuePair<int, string[]> m in uLink.Network.Receive())
        {
            try
            {
                if (uLink.Network.isServer)
                    OnServer(m.Key, m.Value);
                else
                {
                    uLink.Network.isApplyingServerCall = true;
                    OnClient(m.Value);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("NetMatchHost: " + string.Join(" ", m.Value) + ": " + e);
            }
            uLink.Network.isApplyingServerCall = false;
        }
        if (!uLink.Network.isServer)
            return;
        sendTime += Time.deltaTime;
        if (sendTime >= 0.1f)
        {
            sendTime = 0f;
            foreach (uLink.NetworkView v in FindObjectsOfType<uLink.NetworkView>())
            {
                NetAttributesController a = v.GetComponent<NetAttributesController>();
                if (a == null)
                    continue;
                Vector3 p = v.transform.position;
                uLink.Network.Send("STATE", v.viewID, F(p.x), F(p.y), F(p.z), a.hpCurrent, a.hpMax + a.hpMaxBuff, F(a.xpCurrent), F(a.currOrbs));
            }
        }
    }

    static string F(float f)
    {
        return f.ToString("0.###", CultureInfo.InvariantCulture);
    }

    static float P(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    void OnServer(int connection, string[] c)
    {
        switch (c[0])
        {
            case "CONNECT":
                uLink.Network.SendBuffered(connection);
                uLink.NetworkPlayer player = new uLink.NetworkPlayer { id = connection, loginData = c[1..] };
                HashSet<GameObject> scripts = new HashSet<GameObject>();
                foreach (MonoBehaviour b in FindObjectsOfType<MonoBehaviour>())
                    if (scripts.Add(b.gameObject))
                        b.SendMessage("uLink_OnPlayerConnected", player, SendMessageOptions.DontRequireReceiver);
                break;
            case "RPC":
                Apply(c);
                break;
        }
    }

    void OnClient(string[] c)
    {
        switch (c[0])
        {
            case "INSTANTIATE":
                uLink.Network.Instantiated(c);
                break;
            case "STATE":
                GameObject go = uLink.Network.Find(int.Parse(c[1]));
                if (go == null)
                    break;
                go.transform.position = new Vector3(P(c[2]), P(c[3]), P(c[4]));
                NetAttributesController a = go.GetComponent<NetAttributesController>();
                int hp = int.Parse(c[5]);
                if (hp != a.hpCurrent)
                {
                    a.hpCurrent = hp;
                    a.NetHealthManager.SetHp(int.Parse(c[6]), hp);
                    a.RefreshHPLabel();
                }
                if (P(c[7]) != a.xpCurrent)
                {
                    a.xpCurrent = P(c[7]);
                    a.RefreshXPLabel();
                }
                // the orbs only its owner's HUD and store show
                if (a.isPlayer && P(c[8]) != a.currOrbs)
                    a.SetOrbs(P(c[8]), true);
                break;
            case "RPC":
                Apply(c);
                break;
        }
    }

    /// <summary>An RPC on a unit: by name to the unit's components.</summary>
    void Apply(string[] c)
    {
        GameObject go = uLink.Network.Find(int.Parse(c[2]));
        if (go == null)
            return;
        uLink.Network.Deliver(go, c[1], c[3..]);
    }
}
