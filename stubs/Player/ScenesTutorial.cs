// The tutorials' scene objects: the menu tutorial overlay (InterfaceTutorial with its popup,
// highlight, mask and tap-anywhere triggers) in MainMenu_03ngui, and the post-tutorial hints
// (PosTutorialManager) in the matches SceneInitializer hooks them into.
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
        }
        else if (scene.name == "initialScene" && HasPostTutorialHints())
        {
            EngineHost.Build(() => Add<PosTutorialManager>("PosTutorialManager"));
        }
    }

    /// <summary>Arena -2 and campaign 1-2 (SceneInitializer.InitializeScene) get the hints.</summary>
    static bool HasPostTutorialHints()
    {
        if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
            return false;
        return MapInfoLoader.isArenaMatch ? MapInfoLoader.id == -2 : (MapInfoLoader.id >= 1 && MapInfoLoader.id <= 2);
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

        TutorialField(tutorial, "m_tutorialPopup", popup);
        TutorialField(tutorial, "m_tutorialPopupLabel", popupLabel);
        TutorialField(tutorial, "m_interfaceHighLights", highlight.transform);
        TutorialField(tutorial, "m_anywhereTrigger", anywhere);
        TutorialField(tutorial, "m_maskTrigger", maskTrigger);
        TutorialField(tutorial, "m_mask", mask);
    }

    /// <summary>A [SerializeField] private field, as the inspector sets it.</summary>
    static void TutorialField(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
