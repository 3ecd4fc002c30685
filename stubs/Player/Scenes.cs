// Stands in for the game's Unity scenes and prefabs: each builder makes just the GameObjects and
// components the code finds by name or type or reaches through a serialized field, with the values
// an inspector would have set. Engine scenes are not written as scene files.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public const string First = "Boot";

    public static void Register()
    {
        ApplyProjectSettings();
        SceneManager.RegisterScene(First, BuildFirst);
        RegisterBoot();
        RegisterMenu();
        RegisterMatch();
        RegisterNet();
        RegisterTutorial();
    }

    // Each part of the game registers its scenes and prefabs in its own file.
    static partial void RegisterBoot();
    static partial void RegisterMenu();
    static partial void RegisterMatch();
    static partial void RegisterNet();
    static partial void RegisterTutorial();

    /// <summary>The menu's other screens (chests, shop, options, popups), built into MainMenu_03/MainMenu_03ngui by their own file.</summary>
    static partial void BuildMenuExtras(GameObject menuRoot, GameObject nguiRoot);

    public static void LoadFirst()
    {
        SceneManager.LoadScene(First);
    }

    /// <summary>The first build scene: the splash logo and the managers that live across scenes.</summary>
    static void BuildFirst()
    {
        GameObject splash = Go("LoadSplash");
        GameObject logo = Go("Logo", splash);
        var logoRenderer = logo.AddComponent<MeshRenderer>();
        logoRenderer.enabled = false;
        ScreenView.watched.Add(logoRenderer);
        splash.AddComponent<LoadSplash>().logoRenderer = logoRenderer;
        BuildManagers();
    }

    static partial void BuildManagers();

    /// <summary>A serialized field (public or private, on the type or a base type), as the inspector sets it.</summary>
    public static void SetField(object target, string field, object value)
    {
        for (System.Type t = target.GetType(); t != null; t = t.BaseType)
        {
            System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new System.MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>A new GameObject, under parent when one is given.</summary>
    public static GameObject Go(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A new child GameObject holding component T.</summary>
    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    /// <summary>A new child EZGUI button that calls method on target when pressed.</summary>
    public static T EZButton<T>(string name, GameObject parent, MonoBehaviour target, string method) where T : EZGUIButton
    {
        var b = Add<T>(name, parent);
        b.scriptWithMethodToInvoke = target;
        b.methodToInvoke = method;
        return b;
    }

    /// <summary>An EZGUI button whose EZButtonParameters send method with an int (its target set by the caller).</summary>
    public static EZButtonParameters IntButton(GameObject go, string method, int number)
    {
        EZButtonParameters p = go.AddComponent<EZButtonParameters>();
        p.methodToInvoke = method;
        p.parameterType = EZButtonParameters.ParameterType._int;
        p.paramInt = number;
        EZGUIButton b = go.AddComponent<EZGUIButton>();
        b.scriptWithMethodToInvoke = p;
        b.methodToInvoke = "SendParameters";
        return p;
    }
}
