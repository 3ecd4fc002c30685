// The tutorials' scene objects: the menu tutorial overlay (InterfaceTutorial with its popup,
// highlight, mask and tap-anywhere triggers) in MainMenu_03ngui, the match tutorial's parts of
// initialScene and Map1 (TutorialManager's inspector values, its panel, the tutorial minion, the
// waypoint and trigger zones), and the post-tutorial hints (PosTutorialManager), which SceneInitializer
// keeps only in the matches it hooks them into.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    static partial void RegisterTutorial()
    {
        SceneManager.sceneLoaded += OnTutorialSceneLoaded;
    }

    static void OnTutorialSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "MainMenu_03ngui")
        {
            EngineHost.Build(BuildInterfaceTutorial);
            GiveTutorialTargetsAWidget();
        }
        else if (scene.name == "initialScene")
        {
            EngineHost.Build(SetUpTutorialManager);
            EngineHost.Build(() => Add<PosTutorialManager>("PosTutorialManager"));
        }
        else if (scene.name == "Map1" && MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
        {
            EngineHost.Build(BuildTutorialZones);
        }
    }

    static void BuildInterfaceTutorial()
    {
        var tutorial = Add<InterfaceTutorial>("InterfaceTutorial");
        tutorial.gameObject.AddComponent<UIPlaySound>();

        var popup = Go("TutorialPopup", tutorial.gameObject);
        var popupLabel = Add<UILabel>("TutorialPopupLabel", popup);

        var highlight = Add<UISprite>("TutorialPointer", tutorial.gameObject);
        highlight.spriteName = "tutorial_pointer";

        // The dark overlay's hole: taps on it go to OnMaskClick; the full-screen trigger behind it
        // takes every other tap (OnClickAnywhere).
        var anywhere = Add<UIEventTrigger>("TutorialAnywhere", tutorial.gameObject);
        anywhere.gameObject.AddComponent<UIWidget>().SetDimensions(Screen.width, Screen.height);
        var mask = Add<UISprite>("TutorialMask", tutorial.gameObject);
        mask.spriteName = "tutorial_mask";
        var maskTrigger = mask.gameObject.AddComponent<UIEventTrigger>();

        SetField(tutorial, "m_tutorialPopup", popup);
        SetField(tutorial, "m_tutorialPopupLabel", popupLabel);
        SetField(tutorial, "m_interfaceHighLights", highlight.transform);
        SetField(tutorial, "m_anywhereTrigger", anywhere);
        SetField(tutorial, "m_maskTrigger", maskTrigger);
        SetField(tutorial, "m_mask", mask);
        foreach (GameObject hidden in new[] { popup, highlight.gameObject, anywhere.gameObject, mask.gameObject })
            hidden.SetActive(false);
    }

    /// <summary>The buttons the menu tutorials put their mask over are sized by their background sprite.</summary>
    static void GiveTutorialTargetsAWidget()
    {
        NGSetupMatch setup = Object.FindObjectOfType<NGSetupMatch>();
        if (setup == null)
            return;
        var buttons = new List<UIButton> { setup.nextBtn, setup.backBtn };
        if (setup.freeChest != null)
            buttons.Add(setup.freeChestButton);
        if (setup.charSelectionUI != null)
        {
            buttons.Add(setup.charSelectionUI.levelUpButton);
            buttons.Add(setup.charSelectionUI.skinsBtn);
        }
        if (setup.itemSelectionUI != null)
            buttons.Add(setup.itemSelectionUI.buyButton);
        foreach (UIButton b in buttons)
        {
            if (b != null && b.widget == null)
                b.gameObject.AddComponent<UISprite>().spriteName = "button";
        }
    }

    /// <summary>TutorialManager's inspector values in initialScene: its panel (UI Root/TutorialPanel), arrows,
    /// highlights, camera tour timings and the tutorial minion. Its Start runs in every match.</summary>
    static void SetUpTutorialManager()
    {
        TutorialManager tm = Object.FindObjectOfType<TutorialManager>();
        GameObject ui = GameObject.Find("UI Root");
        if (tm == null || ui == null)
            return;

        GameObject panel = TutorialChild(ui, "TutorialPanel");
        GameObject tutorial = TutorialChild(panel, "Tutorial");
        if (tutorial.GetComponent<UIWidget>() == null)
            tutorial.AddComponent<UIWidget>();
        if (panel.transform.Find("TutorialHighlight") == null)
            Add<UITexture>("TutorialHighlight", panel);
        TweenAlpha fade = tutorial.AddComponent<TweenAlpha>();
        fade.from = 0f;
        fade.to = 1f;
        fade.duration = 0.3f;
        fade.enabled = false;
        string[] names = { "HowToWin", "Or", "DestroySource", "HigherScore", "BadgesSource", "BadgesTower", "BadgesHero" };
        var labels = new UILabel[8];
        for (int i = 0; i < names.Length; i++)
            labels[i] = Add<UILabel>("Tutorial" + names[i], tutorial);
        labels[7] = Add<UILabel>("Label", Add<UIButton>("TutorialOk", tutorial).gameObject);
        SetField(tm, "labels", labels);

        tm.pointerArrows = new List<Transform>();
        for (int i = 0; i < 3; i++)
            tm.pointerArrows.Add(Go("PointerArrow" + (i + 1), tm.gameObject).transform);
        tm.interfaceHighLights = new List<Transform>();
        for (int i = 0; i < 2; i++)
        {
            GameObject ring = Go("InterfaceHighlight" + (i + 1), tm.gameObject);
            ring.AddComponent<SimpleSprite>();
            SetField(ring.AddComponent<ParticleSystemsController>(), "m_systems", new ParticleSystem[0]);
            tm.interfaceHighLights.Add(ring.transform);
        }
        tm.directionPointer = Go("DirectionPointer", tm.gameObject).transform;
        tm.animatedCameraTarget = Go("AnimatedCameraTarget", tm.gameObject).transform;
        // The camera tour target is what the CameraWaypoint zones see passing (TutorialTriggerHeroEvents looks for a "Hero").
        tm.animatedCameraTarget.gameObject.tag = "Hero";
        SphereCollider look = tm.animatedCameraTarget.gameObject.AddComponent<SphereCollider>();
        look.radius = 0.3f;
        look.isTrigger = true;
        tm.animatedCameraTarget.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        tm.TutorialElementsPrefab = GameObject.CreatePrefab("TutorialElements");
        tm.totalPathPoints = 4;
        tm.cameraAnimationEventTimes = new List<float> { 2f, 2.5f, 2.5f, 2f, 2f };
        tm.cameraAnimationEventDelays = new List<float> { 0f, 0.5f, 1f, 1f, 1f };
        tm.cameraAnimationEventZoom = new List<float> { 1f, 1f, 1f, 1f, 1f };
        tm.cameraEasyType = iTween.EaseType.linear;
        if (Camera.main != null && Camera.main.GetComponent<SmoothFollow>() != null)
            tm.mainCamera = Camera.main.GetComponent<SmoothFollow>();
        if (tm.useSkill != null && tm.useSkill.GetComponent<EZButtonParameters>() == null)
        {
            EZButtonParameters cast = tm.useSkill.gameObject.AddComponent<EZButtonParameters>();
            cast.methodToInvoke = "UseSkill";
            cast.parameterType = EZButtonParameters.ParameterType._int;
            cast.paramInt = tm.skillIndex;
            tm.useSkill.scriptWithMethodToInvoke = cast;
            tm.useSkill.methodToInvoke = "SendParameters";
        }
        tm.minionPrefab = EngineHost.BuildPrefab(TutorialMinion);
    }

    /// <summary>The lesson minion: the red lane minion whose death also tells the TutorialManager.</summary>
    static GameObject TutorialMinion()
    {
        GameObject minion = Object.Instantiate(Resources.Load("Minions/MinionRed", typeof(GameObject)) as GameObject);
        minion.name = "TutorialMinion";
        // as weak as AwakeTutorial makes the lane minions
        AttributesController a = minion.GetComponent<AttributesController>();
        a.levelCurrent = 0;
        a.hpMax = a.hpCurrent = 15;
        a.damage = 0.1f;
        a.armor = 0f;
        PlayMakerFSM fsm = minion.GetComponent<PlayMakerFSM>();
        FsmGraph graph = Graphs.Minion();
        foreach (FsmState state in graph.states)
        {
            if (state.Name != "Zero HP")
                continue;
            var actions = new List<FsmStateAction>(state.Actions);
            actions.Add(new Graphs.Call(f =>
            {
                if (TutorialManager.instance != null)
                    TutorialManager.instance.SendMessage("OnKilledTutorialMinion");
            }));
            state.Actions = actions.ToArray();
        }
        fsm.graph = graph;
        return minion;
    }

    /// <summary>Map1's tutorial zones: the camera tour waypoints, the lesson minion waypoints (moved with
    /// their group to the spawn point TutorialManager picks), the base walls and the out-of-base zone.</summary>
    static void BuildTutorialZones()
    {
        Vector3[] tour = { new Vector3(-28f, 0f, 0f), new Vector3(0f, 0f, 8f), new Vector3(20f, 0f, 8f), new Vector3(28f, 0f, 0f) };
        for (int i = 0; i < tour.Length; i++)
        {
            GameObject w = TutorialFind("CameraWaypoint" + (i + 1));
            w.transform.position = tour[i];
            if (i == 0)
                continue;
            TutorialZone(w, 1f, "MoveCameraToNextPosition", true);
        }
        TutorialFind("EnemyBaseWall").transform.position = new Vector3(26f, 0f, 0f);
        GameObject outOfBase = TutorialFind("OutOfBase");
        TutorialZone(outOfBase, 2f, "OnOutOfBase", true);
        TutorialFind("TowerWarning");

        TutorialMinionPath("TutorialAttackWaypoints", "TutorialAttackMinionWaypoint");
        TutorialMinionPath("TutorialSkillWaypoints", "TutorialSkillMinionWaypoint");

        TutorialManager tm = TutorialManager.instance;
        GameObject spawns = Go("TutorialSpawnPoints");
        var points = new Transform[10];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Go("SpawnPoint" + i, spawns).transform;
            points[i].position = i < 9 ? new Vector3(-31f + 2f * (i % 3), 0f, -3f + 3f * (i / 3)) : new Vector3(-27f, 0f, -8f);
        }
        if (tm != null)
            SetField(tm, "minionsSpawnPoints", points);
    }

    /// <summary>A waypoint group with three minion waypoints one behind the other; a minion on one walks on to the next.</summary>
    static void TutorialMinionPath(string group, string waypoint)
    {
        GameObject g = TutorialFind(group);
        var ws = new GameObject[3];
        for (int i = 0; i < ws.Length; i++)
        {
            ws[i] = TutorialFind(waypoint + (i + 1));
            ws[i].transform.SetParent(g.transform, false);
            ws[i].transform.localPosition = new Vector3(1.5f * i, 0f, 0.8f * (i % 2));
        }
        for (int i = 0; i < ws.Length - 1; i++)
        {
            SphereCollider c = ws[i].AddComponent<SphereCollider>();
            c.radius = 0.5f;
            c.isTrigger = true;
            ws[i].AddComponent<TutorialMinionWaypoint>().nextPoint = ws[i + 1].transform;
        }
    }

    static void TutorialZone(GameObject go, float radius, string method, bool enter)
    {
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = true;
        TutorialTriggerHeroEvents events = go.AddComponent<TutorialTriggerHeroEvents>();
        events.enterEvent = enter;
        events.exitEvent = !enter;
        events.EnterMethod = method;
        events.ExitMethod = method;
    }

    static GameObject TutorialFind(string name)
    {
        GameObject go = GameObject.Find(name);
        return go != null ? go : Go(name);
    }

    static GameObject TutorialChild(GameObject parent, string name)
    {
        Transform t = parent.transform.Find(name);
        return t != null ? t.gameObject : Go(name, parent);
    }
}
