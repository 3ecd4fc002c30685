// The single-player match: initialScene (SceneInitializer, AIStats, the HUD, input, items, post-match,
// pause, in-match store, popups), the map scenes loaded additively into it, and the prefabs the match
// loads (Heroes/..., Minions/..., Skills/...). Each holds just what the code finds or reaches.
using System;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static readonly string[] maps = { "Map1", "Map2", "Map2_short", "Map3", "Map4" };

    static partial void RegisterMatch()
    {
        // Unity's SceneManager has no RegisterScene. In this stub, a scene name is bound to a
        // method that builds the scene's objects in code, whereas Unity loads a scene file
        // authored in the editor.
        SceneManager.RegisterScene("initialScene", BuildInitialScene);
        foreach (string map in maps)
        {
            string m = map;
            SceneManager.RegisterScene(m, () => BuildMap(m));
        }
        for (int i = 0; i < HeroTable.heroes.Length; i++)
        {
            int id = i;
            // Unity's Resources has no RegisterPrefab. Here a Resources path is bound to a method
            // that builds the object in code, whereas Unity's Resources.Load reads an asset stored
            // under a Resources folder.
            Resources.RegisterPrefab("Heroes/" + HeroTable.heroes[i].prefab, () => BuildHero(id, HeroTable.heroes[id].prefab, false));
            foreach (string s in HeroTable.heroes[i].skills)
            {
                string skill = s;
                Resources.RegisterPrefab("Skills/" + skill, () => BuildSkill(skill));
            }
        }
        int[] bossHero = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        for (int i = 0; i < HeroTable.bosses.Length; i++)
        {
            int id = bossHero[i];
            string name = HeroTable.bosses[i];
            Resources.RegisterPrefab("Heroes/" + name, () => BuildHero(id, name, true));
        }
        Resources.RegisterPrefab("Minions/MinionBlue", () => BuildMinion(false));
        Resources.RegisterPrefab("Minions/MinionRed", () => BuildMinion(true));
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A child at a path of names under parent (each step made when missing).</summary>
    static GameObject MPath(GameObject parent, string path)
    {
        GameObject cur = parent;
        foreach (string n in path.Split('/'))
        {
            Transform t = cur != null ? cur.transform.Find(n) : null;
            cur = t != null ? t.gameObject : Go(n, cur);
        }
        return cur;
    }

    static T MAt<T>(GameObject parent, string path) where T : Component
    {
        GameObject go = MPath(parent, path);
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    static bool StandIn(Type t)
    {
        if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly == typeof(AttributesController).Assembly)
            return !t.IsAbstract && t.GetField("instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) == null && t != typeof(AttributesController);
        return typeof(UnityEngine.Object).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == typeof(GameObject).Assembly;
    }

    /// <summary>Fills the unset serialized references of stand-in types (labels, sprites, renderers, objects) with blank children named after the field.</summary>
    static void FillRefs(Component c, int depth = 2)
    {
        for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) || f.GetCustomAttribute(typeof(HideInInspector)) != null)
                    continue;
                Type t = f.FieldType;
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                {
                    if (f.GetValue(c) == null)
                        f.SetValue(c, Activator.CreateInstance(t));
                }
                else if (StandIn(t))
                {
                    if ((UnityEngine.Object)f.GetValue(c) == null)
                        f.SetValue(c, Blank(t, f.Name, c.gameObject, depth));
                }
                else if (t.IsArray && StandIn(t.GetElementType()))
                {
                    Array a = (Array)f.GetValue(c);
                    if (a == null || a.Length == 0)
                        a = Array.CreateInstance(t.GetElementType(), 8);
                    for (int i = 0; i < a.Length; i++)
                        if ((UnityEngine.Object)a.GetValue(i) == null)
                            a.SetValue(Blank(t.GetElementType(), f.Name + i, c.gameObject, depth), i);
                    f.SetValue(c, a);
                }
                else if (t.IsArray && typeof(Component).IsAssignableFrom(t.GetElementType()) && f.GetValue(c) == null)
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            }
        }
    }

    static object Blank(Type t, string name, GameObject parent, int depth = 0)
    {
        if (t == typeof(TextAsset))
            return Resources.Load<TextAsset>("Shop/ShopItems");
        if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            return Resources.Load(name, t);
        GameObject go = Go(name, parent);
        if (t == typeof(GameObject))
            return go;
        if (t == typeof(Transform))
        {
            // art pieces that scripts fade or move (icons, glows)
            go.AddComponent<MeshRenderer>();
            return go.transform;
        }
        if (t == typeof(NGBadge))
            go.AddComponent<UIWidget>();
        // EZGUI texts and sprites are meshes: the scripts switch their renderers
        if (t == typeof(SpriteText) || typeof(SpriteRoot).IsAssignableFrom(t))
            go.AddComponent<MeshRenderer>();
        Component c = go.AddComponent(t);
        if (depth > 0 && c is MonoBehaviour && t.Assembly == typeof(AttributesController).Assembly)
            FillRefs(c, depth - 1);
        return c;
    }

    static Animation Clips(GameObject go, params string[] names)
    {
        Animation anim = go.AddComponent<Animation>();
        foreach (string n in names)
            anim.AddClip(new AnimationClip { name = n, length = 1f }, n);
        return anim;
    }

    static SphereCollider Sphere(GameObject go, float radius, bool trigger)
    {
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    static PlayMakerFSM Fsm(GameObject go, FsmGraph graph)
    {
        PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
        fsm.graph = graph;
        return fsm;
    }

    // ---------------------------------------------------------------- prefabs

    /// <summary>The HUD both match scenes share: the skill slots, the allies' slots and the hero's own.</summary>
    static GameObject MatchHud(GameObject gui)
    {
        GameObject hud = Go("HUDPanel", gui);
        for (int i = 1; i <= 4; i++)
        {
            GameObject slot = MPath(hud, "SkillPanel/Skill0" + i + "Slot");
            MAt<SimpleSprite>(slot, "Icon");
            MAt<MeshRenderer>(slot, "Cancel");
            MAt<EZGUIProgressBar>(slot, "Cooldown");
            MPath(slot, "LevelUp");
            MAt<EZGUIProgressBar>(slot, "SkillLevelBar");
        }
        for (int i = 1; i <= 3; i++)
        {
            GameObject slot = MPath(hud, "HeroSlots/_PlayerSlot" + i);
            MAt<MeshRenderer>(slot, "FeedbackNearDeath");
            MAt<SimpleSprite>(slot, "HeroIcon");
            MAt<SpriteText>(slot, "BackgroundLevel/HeroLevel");
        }
        MAt<SpriteText>(hud, "HeroHUD/HeroHUDName");
        MAt<SpriteText>(hud, "HeroHUD/HeroHUDHP");
        MAt<SpriteText>(hud, "HeroHUD/HeroHUDXP");
        MAt<EZGUIProgressBar>(hud, "HeroHUD/HPBar");
        MAt<EZGUIProgressBar>(hud, "HeroHUD/XPBar");
        MAt<MeshRenderer>(hud, "FeedbackDeath_Player");
        MAt<MeshRenderer>(hud, "FeedbackNearDeath_Player");
        return hud;
    }

    static GameObject BuildHero(int id, string prefab, bool boss)
    {
        HeroTable.Row row = HeroTable.heroes[id];
        GameObject hero = Go(prefab);
        hero.tag = "Hero";
        Sphere(hero, 0.5f, false);
        hero.AddComponent<Rigidbody>();
        HeroStats stats = HeroTable.Fill(hero.AddComponent<HeroStats>(), id);
        if (boss)
        {
            stats.hpMax *= 2;
            stats.hpCurrent = stats.hpMax;
            stats.damage *= 1.5f;
        }
        GameObject graphics = Go("Graphics", hero);
        Clips(graphics, "idle", "run", "attack", "death", "stun", "skill1", "skill2", "skill3", "skill4");
        graphics.AddComponent<AnimEvents>();
        Go("levelup", graphics);
        Go("altarEffect", graphics);
        MAt<MeshRenderer>(graphics, "_high/body");
        KitParts(hero, row.prefab);
        GameObject minimap = Go("x_minimap", hero);
        minimap.AddComponent<MeshRenderer>();
        Go("target", hero);
        HealthManager health = hero.AddComponent<HealthManager>();
        health.healthBar = MAt<MeshRenderer>(hero, "HealthBar").transform;
        health.mapX = minimap.transform;
        foreach (AnchorPivot.PivotPosition p in new[] { AnchorPivot.PivotPosition.head, AnchorPivot.PivotPosition.top, AnchorPivot.PivotPosition.feet, AnchorPivot.PivotPosition.cameraTarget, AnchorPivot.PivotPosition.cameraPivot, AnchorPivot.PivotPosition.offsetPivot })
            MAt<AnchorPivot>(hero, "Pivot_" + p).pivotPosition = p;
        GameObject skins = Go("Skins", hero);
        for (int s = 0; s < 2; s++)
        {
            SkinAttributes skin = MAt<SkinAttributes>(skins, "Skin" + s);
            skin.skinRenders = new Renderer[0];
            skin.setMaterialOnly = new Renderer[0];
            skin.gameObjectsToDestroy = new GameObject[0];
        }
        hero.AddComponent<SteeringAgentComponent>();
        hero.AddComponent<NavigationAgentComponent>();
        hero.AddComponent<Interaction_Chase>();
        Brain brain = hero.AddComponent<Brain>();
        // Brain's score is allies minus enemies (HP 0..10 each, levels, minions): ahead attacks, behind flees
        brain.chanceAssassinate = 5f;
        brain.chanceFlee = 0f;
        SkillController skills = hero.AddComponent<SkillController>();
        skills.skillState = new SkillController.state[4];
        for (int i = 0; i < 4; i++)
            skills.skill[i] = (GameObject)Resources.Load("Skills/" + row.skills[i], typeof(GameObject));
        AttributesController attr = hero.AddComponent<AttributesController>();
        attr.heroStats = stats;
        attr.sName = stats.sName;
        attr.isRanged = row.ranged;
        if (row.ranged)
        {
            // Unity's GameObject has no CreatePrefab. In Unity, prefab assets are made in the
            // editor, not at run time as this stub does.
            GameObject ammo = GameObject.CreatePrefab(prefab + "Shot");
            ammo.AddComponent<Ammunition>().speed = 15f;
            attr.lstAmmunition.Add(ammo.GetComponent<Ammunition>());
        }
        attr.LaneNumber = 1;
        attr.laneWayPoint = 1;
        attr.isBoss = boss;
        attr.shadow = MAt<MeshRenderer>(hero, "shadow");
        attr.skillController = skills;
        attr.LoadHeroStats();
        Sphere(Go("AttackRange", hero), row.attackRange, true).gameObject.AddComponent<TriggerControllers>().range = TriggerControllers.tipo.Attack;
        hero.transform.Find("AttackRange").gameObject.AddComponent<TriggerPlayer>().enabled = false;
        Sphere(Go("ViewRange", hero), 6f, true).gameObject.AddComponent<TriggerControllers>().range = TriggerControllers.tipo.View;
        Go("AISensor", hero).AddComponent<AISensor>();
        GameObject alone = Go("AloneChecker", hero);
        alone.layer = LayerMask.NameToLayer("TriggerBlue");
        Sphere(alone, 6f, true).gameObject.AddComponent<AloneChecker>();
        MAt<MeshRenderer>(hero, "plane_minimap");
        // MinimapController reads its own layer as TriggerRed or TriggerBlue; the one hero prefab serves both sides
        Sphere(Go("MinimapController", hero), 4f, true).gameObject.AddComponent<MinimapController>().gameObject.layer = LayerMask.NameToLayer("TriggerRed");
        Fsm(hero, Graphs.Hero(false));
        Fsm(hero, Graphs.Hero(true)).enabled = false;
        return hero;
    }

    static GameObject BuildMinion(bool red)
    {
        GameObject m = Go(red ? "MinionRed" : "MinionBlue");
        m.tag = "Minion";
        m.layer = LayerMask.NameToLayer(red ? "RedSide" : "BlueSide");
        Sphere(m, 0.4f, false);
        m.AddComponent<Rigidbody>();
        GameObject graphics = Go("Graphics", m);
        Clips(graphics, "idle", "run", "attack", "death");
        GameObject minimap = Go("x_minimap", m);
        minimap.AddComponent<MeshRenderer>();
        Go("target", m);
        HealthManager health = m.AddComponent<HealthManager>();
        health.healthBar = MAt<MeshRenderer>(m, "HealthBar").transform;
        health.mapX = minimap.transform;
        m.AddComponent<SteeringAgentComponent>();
        AttributesController a = m.AddComponent<AttributesController>();
        a.minionSide = red ? 1 : 2;
        a.hpMax = a.hpCurrent = 300;
        a.hpMaxIncreasePerLevel = 30;
        a.damage = 14f;
        a.damageIncreasePerLevel = 1.5f;
        a.armor = 1f;
        a.armorIncreasePerLevel = 0.2f;
        a.movement = 150f;
        a.attackRange = 1.2f;
        a.viewRange = 4f;
        a.chaseRange = 5f;
        a.levelCurrent = 1;
        Sphere(Go("AttackRange", m), a.attackRange, true).gameObject.AddComponent<TriggerControllers>().range = TriggerControllers.tipo.Attack;
        Sphere(Go("ViewRange", m), a.viewRange, true).gameObject.AddComponent<TriggerControllers>().range = TriggerControllers.tipo.View;
        Sphere(Go("ChaseRange", m), a.chaseRange, true).gameObject.AddComponent<TriggerControllers>().range = TriggerControllers.tipo.Chase;
        MAt<MeshRenderer>(m, "plane_minimap");
        Sphere(Go("MinimapController", m), 4f, true).gameObject.AddComponent<MinimapController>();
        // the side prefab's spheres are on its trigger layer, as SetLayers puts a hero's ranges and MinimapController reads
        foreach (string n in new[] { "AttackRange", "ViewRange", "ChaseRange", "MinimapController" })
            m.transform.Find(n).gameObject.layer = LayerMask.NameToLayer(red ? "TriggerRed" : "TriggerBlue");
        Fsm(m, Graphs.Minion());
        return m;
    }

    /// <summary>A hero skill: Skill with the hero's skill script, its position and targets, and an effect holder.</summary>
    static GameObject BuildSkill(string script)
    {
        GameObject prefab = Go(script);
        GameObject root = Go("Skill", prefab);
        Type t = typeof(Skill).Assembly.GetType(script);
        Skill skill = root.AddComponent<Skill>();
        skill.sName = script;
        skill.sounds = new AudioClip[8];
        skill.positionType = Skill.typePosition.Opponent;
        skill.isFrequent = true;
        skill.redTeam = new System.Collections.Generic.List<GameObject>();
        skill.blueTeam = new System.Collections.Generic.List<GameObject>();
        GameObject position = Go("SkillPosition", root);
        position.transform.localScale = new Vector3(3f, 1f, 3f);
        position.AddComponent<MeshRenderer>();
        position.AddComponent<SkillPosition>();
        // the area's trigger is on the SkillPosition (SkillPosition arms its own SkillTargets)
        Sphere(position, 0.5f, true);
        position.layer = LayerMask.NameToLayer("Ignore Raycast");
        position.AddComponent<AudioSource>();
        position.AddComponent<SkillTargets>();
        Go("Effects", root);
        if (t != null)
        {
            Component c = root.AddComponent(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType == typeof(float[]) && f.GetValue(c) == null)
                    f.SetValue(c, new float[] { 8f, 7.5f, 7f, 6.5f, 6f, 5.5f, 5f, 4.5f });
                else if (f.FieldType == typeof(int[]) && f.GetValue(c) == null)
                    f.SetValue(c, new int[8]);
                else if (f.FieldType == typeof(GameObject) && (GameObject)f.GetValue(c) == null)
                    f.SetValue(c, Effect(script + f.Name));
            }
            KitSkill(root, c);
        }
        return prefab;
    }

    /// <summary>A skill's effect prefab (FX, projectiles): a particle holder with a renderer.</summary>
    static GameObject Effect(string name)
    {
        GameObject fx = GameObject.CreatePrefab(name);
        ArtPiece(fx);
        return fx;
    }

    // ---------------------------------------------------------------- initialScene

    static void BuildInitialScene()
    {
        GameObject cam = Go("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<SmoothFollow>();
        Go("AudioListener");
        Go("SnowInner");
        Go("Analytics").AddComponent<Analytics>();
        Add<Camera>("MinimapCamera");

        GameObject gui = Go("GUICamera");
        gui.AddComponent<Camera>();
        GameObject hud = MatchHud(gui);
        MAt<MeshRenderer>(hud, "HeroSlots/HeroButtonPanel/Up");
        MAt<MeshRenderer>(hud, "HeroSlots/HeroButtonPanel/Down");
        MAt<EZGUIButton>(hud, "GameStore/BtnStore");
        MAt<SpriteText>(hud, "GameStore/BtnStore/Text");
        GameObject itemSlots = MPath(hud, "ItemsSlots");
        for (int i = 1; i <= 5; i++)
            MAt<SpriteText>(itemSlots, "Item0" + i + "Slot/BackgroundLevel/ItemLevel");

        GameObject ui = Go("UI Root");
        ui.layer = LayerMask.NameToLayer("NGUI");
        Camera nguiCam = MAt<Camera>(ui, "Camera");
        nguiCam.gameObject.layer = ui.layer;
        GameObject joy = Go("JoystickPanel", ui);
        UICircleSlider move = MAt<UICircleSlider>(joy, "MovementJoystick");
        move.body = MPath(move.gameObject, "Body");
        move.body.AddComponent<UISprite>();
        move.gameObject.AddComponent<MatchStick>();
        GameObject buttons = MPath(joy, "ButtonsContainer");
        MAt<UIEventTrigger>(buttons, "AttackMainBtn").gameObject.AddComponent<UISprite>().spriteName = "attack";
        MAt<UIEventTrigger>(buttons, "AttackLeftBtn");
        MAt<UIEventTrigger>(buttons, "AttackRightBtn");
        MAt<UIEventTrigger>(buttons, "CancelBtn");
        for (int i = 1; i <= 4; i++)
        {
            string n = i.ToString("D2");
            GameObject btn = MPath(buttons, "Skill" + n + "Btn");
            btn.AddComponent<UIEventTrigger>();
            btn.AddComponent<UICircleSlider>().body = MPath(btn, "Body");
            MAt<UIPanel>(btn, "IconPanel");
            MAt<UISprite>(btn, "IconPanel/Icon");
            MAt<UISprite>(btn, "IconPanel/Icon/Cooldown");
            MAt<UIEventTrigger>(buttons, "Skill" + n + "LvlUpBtn").gameObject.AddComponent<UISprite>().spriteName = "levelup";
            MAt<UISprite>(buttons, "SkillBorderPanel/Skill" + n + "Border");
        }
        GameObject grid = MPath(ui, "ItemPanel/Grid");
        grid.AddComponent<UIGrid>();
        for (int i = 1; i <= 5; i++)
        {
            GameObject slot = MPath(grid, "ItemSlot" + i.ToString("D2"));
            slot.AddComponent<UIButton>();
            MAt<UISprite>(slot, "Icon");
            MAt<UISprite>(slot, "Cooldown");
            MPath(slot, "Cancel");
            MAt<UILabel>(slot, "Quantity");
        }
        MAt<UIWidget>(ui, "TutorialPanel/Tutorial").gameObject.AddComponent<TweenAlpha>();
        MAt<UITexture>(ui, "TutorialPanel/TutorialHighlight");

        // the buff applied to every unit at the start (SceneInitializer writes the global speed buff into it)
        IndependentBuffApplier buff = BuffApplier("BuffApplier", AttributesController.BuffType.MovementBuff);

        GameObject statsGo = Go("AIStats");
        AIStats stats = statsGo.AddComponent<AIStats>();
        stats.xpPerMinion = 20f;
        stats.goldPerMinion = 10f;
        stats.xpPerTower = 100f;
        stats.goldPerTower = 50f;
        stats.xpPerHero = 80f;
        stats.goldPerHero = 30f;
        stats.premiumBonusXp = 1f;
        stats.goldDominance = 50f;
        stats.goldInvincibility = 50f;
        stats.goldKillingSpree = 50f;
        stats.goldSpeedrun = 50f;
        SetField(stats, "timeBuff", BuffApplier("TimeBuff", AttributesController.BuffType.DamageBuff));
        SetField(stats, "streakBuff", BuffApplier("StreakBuff", AttributesController.BuffType.DamageBuff));
        GameObject badges = Go("Badges", statsGo);
        GameObject[] blueBadges = new GameObject[5], redBadges = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            blueBadges[i] = MPath(badges, "BlueBadge" + i);
            MAt<SpriteText>(blueBadges[i], "Text");
            MPath(blueBadges[i], "unlocked_fx");
            redBadges[i] = MPath(badges, "RedBadge" + i);
            MAt<SpriteText>(redBadges[i], "Text");
            MPath(redBadges[i], "unlocked_fx");
        }
        SetField(stats, "badgeEffectBlue", blueBadges);
        SetField(stats, "badgeEffectRed", redBadges);
        // the blue and red badge counters' pop when a badge lands
        stats.tweenScales = new UITweener[] { MAt<TweenScale>(badges, "BlueCounter"), MAt<TweenScale>(badges, "RedCounter") };
        FillRefs(stats);

        GameObject input = Go("InputController");
        InputController ic = input.AddComponent<InputController>();
        GameObject range = GameObject.CreatePrefab("RangeFeedback");
        Go("Ring", range).AddComponent<MeshRenderer>();
        SetField(ic, "m_rangePrefab", range);
        SetField(ic, "m_rangeFeedbackColors", new[] { new Color32(255, 96, 64, 255) });
        SetField(ic, "m_labels", new[] { MAt<UILabel>(ui, "JoystickPanel/ButtonsContainer/CancelBtn/Label") });
        SetField(ic, "m_xpRelated", new[] { MPath(hud, "HeroHUD/XPBar") });
        SetField(ic, "m_skillIconAtlas", MAt<UIAtlas>(ui, "SkillIconAtlas"));
        ic.movementMask = 1 << LayerMask.NameToLayer("Default");
        ic.skillMask = LayerMask.GetMask("BlueSide", "RedSide", "GUI");
        ic.setas = MPath(input, "Setas");
        MAt<MeshRenderer>(ic.setas, "Arrow");
        // the portraits: a finger down selects the hero (Switch with its number), lifted lets go (a tap switches, a hold sends it to the altar)
        for (int i = 1; i <= 3; i++)
        {
            GameObject slot = hud.transform.Find("HeroSlots/_PlayerSlot" + i).gameObject;
            IntButton(slot, "Switch", i - 1).Target = input;
            slot.GetComponent<EZGUIButton>().whenToInvoke = POINTER_INFO.INPUT_EVENT.PRESS;
            EZGUIButton release = slot.AddComponent<EZGUIButton>();
            release.scriptWithMethodToInvoke = ic;
            release.methodToInvoke = "SwitchRelease";
            release.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE;
        }
        foreach (string arrow in new[] { "Up", "Down" })
        {
            EZGUIButton b = hud.transform.Find("HeroSlots/HeroButtonPanel/" + arrow).gameObject.AddComponent<EZGUIButton>();
            b.scriptWithMethodToInvoke = ic;
            b.methodToInvoke = "ShowHeroesPanel";
        }

        Go("ItemManager").AddComponent<ItemManager>();
        FillRefs(ItemManager.instance != null ? ItemManager.instance : UnityEngine.Object.FindObjectOfType<ItemManager>());

        BuildPopUpManager(gui, gui.GetComponent<Camera>());
        // the not-enough-cash popup's button offers more cash (GoToStore: the in-match store's AskConfirmation)
        PopUpFrame cash = gui.transform.Find("PopUpManager/NotEnoughCash").GetComponent<PopUpFrame>();
        Transform row = cash.transform.Find("Buttons");
        row.gameObject.SetActive(true);
        EZGUIButton more = row.Find("NotEnoughCashOk").GetComponent<EZGUIButton>();
        more.scriptWithMethodToInvoke = cash;
        more.methodToInvoke = "GoToStore";

        GameObject pause = Go("Pause");
        Options options = pause.AddComponent<Options>();
        options.isPause = true;
        EZButton<EZGUIButton>("PauseButton", hud, options, "Pause");
        // the game stats panel: back to the characters, resume (Pause again), leave the match
        EZButton<EZGUIButton>("CharactersButton", pause, options, "ShowCharacterStats");
        EZButton<EZGUIButton>("ResumeButton", pause, options, "Pause");
        EZButton<EZGUIButton>("MainMenuButton", pause, options, "AskToMainMenu");
        FillRefs(options);
        PauseCharacterStats pcs = Add<PauseCharacterStats>("PauseCharacter");
        EZButton<EZGUIButton>("StatsButton", pcs.gameObject, pcs, "ShowGameStats");
        EZButton<EZGUIButton>("CharacterResumeButton", pcs.gameObject, pcs, "HideCharacterStats");
        pcs.skillLevelUp = EZButton<EZGUIButton>("SkillLevelUpButton", pcs.gameObject, pcs, "IncreaseSkillLevel");
        pcs.skillLevelUp.gameObject.AddComponent<MeshRenderer>();
        for (int i = 1; i <= 4; i++)
        {
            if (i <= 3)
                PauseSelect("SelectHero" + i, pcs, "SelectHero", i - 1);
            PauseSelect("SelectSkill" + i, pcs, "SelectSkill", i);
        }
        pcs.heroIcons = new SimpleSprite[3];
        pcs.heroBorders = new Transform[3];
        pcs.skillIcons = new SimpleSprite[Math.Min(4, Constants.UV_SKILL_ICONS.Length)];
        pcs.skillBorders = new Transform[4];
        FillRefs(pcs);
        BuildInGameStore(gui);
        GameObject postGo = Go("PostMatch");
        MAt<SimpleSprite>(postGo, "PostMatch/RightSide/Victory/FilledIcon/VictoryEffect");
        MAt<SimpleSprite>(postGo, "PostMatch/RightSide/Victory_ptbr/FilledIcon/VictoryEffect");
        PostMatch post = postGo.AddComponent<PostMatch>();
        BuildNguiPostMatch(post, ui);
        FillRefs(post);
        TutorialManager tutorial = Add<TutorialManager>("TutorialManager");
        UILabel[] tutorialLabels = new UILabel[8];
        GameObject tutorialOk = MPath(ui, "TutorialPanel/Tutorial/OkButton");
        tutorialOk.AddComponent<UIButton>();
        for (int i = 0; i < 8; i++)
            tutorialLabels[i] = i == 7 ? MAt<UILabel>(tutorialOk, "Label") : MAt<UILabel>(ui, "TutorialPanel/Tutorial/Label" + i);
        SetField(tutorial, "labels", tutorialLabels);
        FillRefs(tutorial);

        GameObject init = Go("SceneInitializer");
        SceneInitializer si = init.AddComponent<SceneInitializer>();
        si.postMatch = post;
        si.aiStats = stats;
        si.hudCamera = gui;
        si.xMap = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
        si.feedbackMessagesLabel = MAt<SpriteText>(hud, "FeedbackMessage");
        SetField(si, "buffApplier", buff);
    }

    /// <summary>The in-match store: its panel, item slots (level and quantity texts, icons), the frame pieces its layout stretches to the screen, the rows' buttons and the info popup.</summary>
    static void BuildInGameStore(GameObject gui)
    {
        GameObject go = Go("InGameStoreManager", gui);
        go.AddComponent<EZGUIPanelManager>();
        InGameStoreManager store = go.AddComponent<InGameStoreManager>();
        EZGUIButton open = gui.transform.Find("HUDPanel/GameStore/BtnStore").GetComponent<EZGUIButton>();
        open.scriptWithMethodToInvoke = store;
        open.methodToInvoke = "OpenStore";
        // the store's panel (index 0) that OpenStore brings in and CloseStore dismisses
        GameObject panel = Go("StorePanel", go);
        panel.AddComponent<EZGUIPanel>();
        EZButton<EZGUIButton>("StoreResumeButton", panel, store, "CloseStore");
        GameObject frame = Go("Frame", panel);
        store.background = MAt<SimpleSprite>(frame, "Background").transform;
        store.background.GetComponent<SimpleSprite>().renderCamera = gui.GetComponent<Camera>();
        store.upperFrame = MAt<SimpleSprite>(frame, "UpperFrame").transform;
        store.bottomFrame = MAt<SimpleSprite>(frame, "BottomFrame").transform;
        for (int i = 1; i <= 5; i++)
        {
            GameObject slot = MPath(panel, "Slots/Slot0" + i);
            MAt<SpriteText>(slot, "BackgroundLevel/ItemLevel");
            MAt<SpriteText>(slot, "Quantity/QuantityText");
            store.itemSlots.Add(slot.transform);
            store.itemSlotIcons.Add(MAt<SimpleSprite>(slot, "Icon"));
            IntButton(slot, "OnSelectItemSlot", i).Target = go;
        }
        store.notInPremium = new GameObject[0];
        store.notEnoughCash = gui.transform.Find("PopUpManager/NotEnoughCash").GetComponent<PopUpFrame>();
        // the item's "more info" popup, kept out of view (Hide) until ShowInfo
        store.infoPopUp = Add<ItemInformationPopUpSingle>("ItemInformationPopUp");
        FillRefs(store.infoPopUp);
        EZButton<EZGUIButton>("BtnBuyUpgrade", store.infoPopUp.buttonParent.gameObject, store.infoPopUp, "BuyUpgrade");
        store.infoPopUp.Hide();
        FillRefs(store);
        ItemInformationInGame list = go.AddComponent<ItemInformationInGame>();
        list.lstStoreItems = MAt<UIScrollList>(panel, "StoreList");
        list.emptySpace = GameObject.CreatePrefab("EmptySpace");
        list.itemTemplate = GameObject.CreatePrefab("ItemTemplateInGame");
        ItemTemplateInGame template = list.itemTemplate.AddComponent<ItemTemplateInGame>();
        template.button = MAt<InGameItemStoreButton>(list.itemTemplate, "Button");
        template.button.template = template;
        EZGUIButton buy = template.button.gameObject.AddComponent<EZGUIButton>();
        buy.scriptWithMethodToInvoke = template.button;
        buy.methodToInvoke = "ButtonPress";
        template.moreInfo = MAt<SpriteText>(EZButton<EZGUIButton>("BtnMoreInfo", list.itemTemplate, template, "ShowInfo").gameObject, "moreInfo");
        FillRefs(template.button);
        FillRefs(template);
        panel.SetActive(false);
    }

    /// <summary>
    /// PostMatch's NGUI window: the result, gold, chest and trophy labels (m_nguiPostMatchLabels in the order
    /// PostMatch indexes them), the chest, the victory/defeat badges and the OK button that runs QuitMatch.
    /// </summary>
    static void BuildNguiPostMatch(PostMatch post, GameObject ui)
    {
        GameObject win = Go("NGPostMatch", ui);
        GameObject grid = Go("Grid", win);
        UILabel[] labels = new UILabel[15];
        string[] names = { "Result", "Gold", "ChestName", "OkLabel", "RewardLabel", "Trophies", "BlueTrophies", "RedTrophies" };
        for (int i = 0; i < labels.Length; i++)
        {
            string n = i < names.Length ? names[i] : "CardLabel" + i;
            GameObject parent = i == 2 ? MPath(grid, "Chest") : i == 3 ? MPath(win, "BtnContinue") : i == 5 ? MPath(grid, "TrophyRow") : i >= 8 ? MPath(win, "RewardedVideoCard") : grid;
            labels[i] = MAt<UILabel>(parent, n);
        }
        labels[2].transform.parent.gameObject.SetActive(false);
        labels[5].transform.parent.gameObject.AddComponent<UIWidget>();
        UIButton ok = win.transform.Find("BtnContinue").gameObject.AddComponent<UIButton>();
        ok.onClick.Add(new EventDelegate(() => SceneInitializer.instance.QuitMatch()));
        SetField(post, "m_nguiPostMatch", win);
        SetField(post, "m_nguiPostMatchLabels", labels);
        SetField(post, "m_nguiPostMatchGrid", grid.AddComponent<UIGrid>());
        SetField(post, "m_nguiVicotryEffect", Go("VictoryEffect", win));
        NGChest chest = MAt<NGChest>(grid, "Chest/ChestIcon");
        SetField(chest, "m_tweens", new UITweener[0]);
        SetField(chest, "m_openableTween", chest.gameObject.AddComponent<TweenAlpha>());
        SetField(chest, "m_topSprite", MAt<UISprite>(chest.gameObject, "Top"));
        SetField(chest, "m_baseSprite", MAt<UISprite>(chest.gameObject, "Base"));
        SetField(chest, "m_fxSprite", MAt<UISprite>(chest.gameObject, "Glow/Fx"));
        SetField(chest, "m_openFX", Go("OpenFx", chest.gameObject));
        SetField(chest, "m_readtFx", Go("ReadyFx", chest.gameObject));
        SetField(post, "m_nguiChest", chest);
        NGBadge[] badges = new NGBadge[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject b = Go(i == 0 ? "VictoryBadge" : "DefeatBadge", win);
            b.AddComponent<UIWidget>();
            badges[i] = b.AddComponent<NGBadge>();
            SetField(badges[i], "m_transforms", new[] { Go("Icon", b).transform, Go("Fx", b).transform });
            b.SetActive(false);
        }
        SetField(post, "m_nguiBadge", badges);
        GameObject buttons = Go("Buttons", win);
        buttons.AddComponent<UIGrid>();
        GameObject dbl = Go("BtnDoubleReward", buttons);
        dbl.AddComponent<UIButton>();
        MAt<UILabel>(dbl, "Label");
        SetField(post, "m_doubleRewardButton", dbl);
        GameObject card = win.transform.Find("RewardedVideoCard").gameObject;
        SetField(post, "m_rewardedVideoCardContainer", card);
        SetField(post, "m_rewardedVideoCardButons", new[] { MAt<UIButton>(card, "BtnWatch"), MAt<UIButton>(card, "BtnSkip") });
        card.SetActive(false);
        win.SetActive(false);
    }

    /// <summary>A pause panel button sending its number to PauseCharacterStats (heroes from 0, skills from 1).</summary>
    static void PauseSelect(string name, PauseCharacterStats pcs, string method, int number)
    {
        IntButton(Go(name, pcs.gameObject), method, number).Target = pcs.gameObject;
    }

    static IndependentBuffApplier BuffApplier(string name, AttributesController.BuffType type)
    {
        GameObject go = Go(name);
        SkillEffect e = MAt<SkillEffect>(go, "Effects/Effect");
        e.buffType = type;
        e.targetType = SkillEffect.typeTarget.AllyTeam;
        e.calculationType = AttributesController.BuffCalculationType.Percentage;
        e.effectManagement = AttributesController.EffectManagement.Permanent;
        e.effectBuffValue = new float[8];
        e.effectDuration = new float[8];
        return go.AddComponent<IndependentBuffApplier>();
    }

    // ---------------------------------------------------------------- maps

    // Blue base on the west (x -30), red on the east (x +30); lane A north (z +8), lane B south (z -8).
    const int Waypoints = 7;

    static void BuildMap(string map)
    {
        for (int i = 1; i <= 3; i++)
        {
            Go("BlueSpawn" + i).transform.position = new Vector3(-32f, 0f, (i - 2) * 1.5f);
            Go("RedSpawn" + i).transform.position = new Vector3(32f, 0f, (i - 2) * 1.5f);
        }
        Altar("AltarRegenerationBlue", AltarRegeneration.AltarSide.Blue, -32f);
        Altar("AltarRegenerationRed", AltarRegeneration.AltarSide.Red, 32f);

        GameObject spawn = Go("SpawnController");
        GameObject lanes = Go("Lanes", spawn);
        Lane(lanes, "LaneA", 1, 8f);
        Lane(lanes, "LaneB", 2, -8f);
        string[] points = { "LaneBlueA", "LaneBlueB", "LaneRedA", "LaneRedB" };
        float[] px = { -27f, -27f, 27f, 27f }, pz = { 8f, -8f, 8f, -8f };
        for (int p = 0; p < 4; p++)
        {
            GameObject sp = MPath(spawn, "SpawnPoints/" + points[p]);
            for (int i = 0; i < 4; i++)
                Go("Point" + i, sp).transform.position = new Vector3(px[p] + (i % 2) * (px[p] < 0 ? -1f : 1f), 0f, pz[p] + (i / 2 - 0.5f));
        }
        spawn.AddComponent<SpawnMinion>();

        GameObject structures = Go("NEXUS E TORRES");
        foreach (float z in new[] { 8f, -8f })
        {
            Tower(structures, "BlueTower1", false, new Vector3(-12f, 0f, z));
            Tower(structures, "BlueTower2", false, new Vector3(-20f, 0f, z));
            Tower(structures, "RedTower1", true, new Vector3(12f, 0f, z));
            Tower(structures, "RedTower2", true, new Vector3(20f, 0f, z));
        }
        NexusAt(structures, "NexusBlue", false, new Vector3(-28f, 0f, 0f));
        NexusAt(structures, "NexusRed", true, new Vector3(28f, 0f, 0f));

        Go("Targets");
        // the walkable ground the movement probes hit, below everything so it touches no unit
        BoxCollider ground = Go("Ground").AddComponent<BoxCollider>();
        ground.transform.position = new Vector3(0f, -20f, 0f);
        ground.size = new Vector3(80f, 1f, 40f);
        FillRefs(Add<QualitySettings>("QualitySettings"));
        if (map == "Map1")
        {
            for (int i = 0; i < 3; i++)
                Go("TutorialAttackMinionWaypoint" + (i + 1)).transform.position = new Vector3(-20f + 6f * i, 0f, 8f);
            Go("TutorialAttackWaypoints").transform.position = new Vector3(-22f, 0f, 8f);
            Go("TutorialSkillWaypoints").transform.position = new Vector3(-18f, 0f, 8f);
            Go("CameraWaypoint").transform.position = new Vector3(-24f, 0f, 0f);
            Go("BaseWall").transform.position = new Vector3(-26f, 0f, 0f);
            Go("OutOfBase").transform.position = new Vector3(-24f, 0f, 8f);
            Go("TowerWarning").transform.position = new Vector3(-14f, 0f, 8f);
        }
    }

    static void Altar(string name, AltarRegeneration.AltarSide side, float x)
    {
        GameObject go = Go(name);
        go.transform.position = new Vector3(x, 0f, 0f);
        Sphere(go, 3f, true);
        MAt<SkillEffect>(go, "Effects/Effect").effectBuffValue = new float[8];
        go.AddComponent<IndependentBuffApplier>();
        AltarRegeneration altar = go.AddComponent<AltarRegeneration>();
        altar.effectFrequency = 1f;
        altar.effectHP = 10f;
        SetField(altar, "altarTeam", side);
    }

    static void Lane(GameObject lanes, string name, int number, float z)
    {
        GameObject lane = Go(name, lanes);
        for (int i = 0; i < Waypoints; i++)
        {
            GameObject w = Go("waypoint" + i, lane);
            w.transform.position = new Vector3(24f - 48f * i / (Waypoints - 1), 0f, z);
            Sphere(w, 1.2f, true);
            w.AddComponent<LaneWaypoint>().laneNumber = number;
        }
        lane.AddComponent<LaneWaypointController>();
    }

    static void Tower(GameObject parent, string name, bool red, Vector3 pos)
    {
        GameObject holder = Go(name, parent);
        holder.transform.position = pos;
        // the holder is the tower the tutorial and ConfigureTowers find by tag and name (BlueTower1...);
        // its unit is the one AIStats.SetLevels levels by name (BlueTower/RedTower)
        holder.tag = "Tower";
        holder.layer = LayerMask.NameToLayer(red ? "RedStructures" : "BlueStructures");
        holder.AddComponent<AttributesController>().enabled = false;
        GameObject unit = Go(red ? "RedTower" : "BlueTower", holder);
        unit.tag = "Tower";
        unit.layer = LayerMask.NameToLayer(red ? "RedStructures" : "BlueStructures");
        SphereCollider body = Sphere(unit, 1f, false);
        AttributesController a = unit.AddComponent<AttributesController>();
        a.hpMax = a.hpCurrent = 1500;
        a.hpMaxIncreasePerLevel = 100;
        a.damage = 60f;
        a.damageIncreasePerLevel = 5f;
        a.armor = 5f;
        a.levelCurrent = 1;
        HealthManager health = unit.AddComponent<HealthManager>();
        health.healthBar = MAt<MeshRenderer>(unit, "HealthBar").transform;
        MAt<MeshRenderer>(unit, "x_minimap");
        Fsm(unit, Graphs.Structure(false));
        GameObject trigger = Go("Trigger", unit);
        trigger.layer = LayerMask.NameToLayer(red ? "TriggerRed" : "TriggerBlue");
        Sphere(trigger, 5f, true);
        TowerBehaviour tb = trigger.AddComponent<TowerBehaviour>();
        GameObject ammo = GameObject.CreatePrefab("TowerShot");
        ammo.AddComponent<Ammunition>().speed = 15f;
        tb.lstAmmunition.Add(ammo.GetComponent<Ammunition>());
        tb.radial = Go("radial", trigger);
        tb.radial.AddComponent<Animation>();
        tb.towerStatic = Go("towerStatic", unit);
        tb.towerStatic.AddComponent<MeshRenderer>();
        tb.towerAnim = Go("towerAnim", unit);
        tb.towerAnim.AddComponent<Animation>();
        GameObject indicator = GameObject.CreatePrefab("RangeIndicator");
        Go("Ring", indicator).AddComponent<MeshRenderer>();
        tb.rangeIndicator = indicator.transform;
        SetField(tb, "m_collider", body);
    }

    static void NexusAt(GameObject parent, string name, bool red, Vector3 pos)
    {
        GameObject go = Go(name, parent);
        go.tag = "Nexus";
        go.layer = LayerMask.NameToLayer(red ? "RedStructures" : "BlueStructures");
        go.transform.position = pos;
        Sphere(go, 1.5f, false);
        AttributesController a = go.AddComponent<AttributesController>();
        a.hpMax = a.hpCurrent = 2500;
        a.hpMaxIncreasePerLevel = 150;
        a.armor = 5f;
        a.levelCurrent = 1;
        HealthManager health = go.AddComponent<HealthManager>();
        health.healthBar = MAt<MeshRenderer>(go, "HealthBar").transform;
        GameObject pivots = Go("Pivots", go);
        for (int i = 0; i < 4; i++)
            Go("Pivot" + i, pivots).transform.position = pos + Quaternion.Euler(0f, 90f * i, 0f) * new Vector3(0f, 0f, 1.6f);
        Nexus nexus = go.AddComponent<Nexus>();
        nexus.sourcePivots = new System.Collections.Generic.List<Transform>();
        nexus.sourceStatic = Go("sourceStatic", go);
        MAt<MeshRenderer>(nexus.sourceStatic, "Mesh");
        nexus.sourceAnim = Go("sourceAnim", go);
        MAt<Animation>(nexus.sourceAnim, "Smoke");
        Fsm(go, Graphs.Structure(true));
    }
}
