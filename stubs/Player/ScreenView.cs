// What the player shows for the `screen` command: the active labels, sprites, buttons and the
// renderers a scene marks as seen. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public static class ScreenView
{
    /// <summary>Renderers whose on/off state counts as what the screen shows (a logo, a splash).</summary>
    public static List<Renderer> watched = new List<Renderer>();

    public static List<string> Snapshot()
    {
        var o = new List<string>();
        foreach (Renderer r in watched)
            if (r != null && r.gameObject.activeInHierarchy && r.enabled && !Hidden(r))
                o.Add("shown " + r.gameObject.name);
        foreach (UILabel l in Object.FindObjectsOfType<UILabel>())
            if (l.enabled && !string.IsNullOrEmpty(l.text))
                o.Add("label " + l.gameObject.name + ": " + l.text);
        foreach (SpriteText l in Object.FindObjectsOfType<SpriteText>())
            if (!string.IsNullOrEmpty(l.Text) && !Hidden(l))
                o.Add("text " + l.gameObject.name + ": " + l.Text);
        foreach (UIButton b in Object.FindObjectsOfType<UIButton>())
            o.Add("button " + b.gameObject.name + (b.isEnabled ? string.Empty : " (disabled)"));
        foreach (EZGUIButton b in Object.FindObjectsOfType<EZGUIButton>())
            if (!Hidden(b))
                o.Add("button " + b.gameObject.name + (b.controlState != EZGUIButton.CONTROL_STATE.Disabled ? string.Empty : " (disabled)"));
        foreach (UISprite s in Object.FindObjectsOfType<UISprite>())
            if (s.enabled && !string.IsNullOrEmpty(s.spriteName) && s.GetComponent<UIButton>() == null)
                o.Add("sprite " + s.gameObject.name + ": " + s.spriteName);
        o.Sort(System.StringComparer.Ordinal);
        return o;
    }

    /// <summary>An EZGUI screen waiting far out of the GUI camera's view (as PostMatchMP does until the match ends, a hidden popup below).</summary>
    static bool OutOfView(Component c)
    {
        return Mathf.Abs(c.transform.root.position.y) >= 1000f;
    }

    /// <summary>The heroes, minions, towers and nexuses the main camera sees, at their screen point (for `touch X Y`).</summary>
    public static List<string> Units()
    {
        var o = new List<string>();
        Camera cam = Camera.main;
        if (cam == null)
            return o;
        foreach (string tag in new[] { "Hero", "Minion", "Tower", "Nexus" })
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
            {
                Vector3 p = cam.WorldToScreenPoint(go.transform.position);
                if (p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height)
                    o.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "unit {0} at {1:0} {2:0}", go.name, p.x, p.y));
            }
        return o;
    }

    /// <summary>The active GameObject with that name, as a finger would reach it.</summary>
    public static GameObject FindActive(string name)
    {
        // "NAME#N": the N-th active object of that name (cards built from one prefab).
        int hash = name.LastIndexOf('#'), nth;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
        {
            foreach (Transform t in Object.FindObjectsOfType<Transform>())
                if (t.name == name.Substring(0, hash) && --nth == 0)
                    return t.gameObject;
            return null;
        }
        GameObject found = GameObject.Find(name);
        if (found != null)
            return found;
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
            if (t.name == name && t.gameObject.activeInHierarchy)
                return t.gameObject;
        return null;
    }

    /// <summary>Out of view, or behind the GUI camera (EndGameEffect's art waits at z -2000).</summary>
    static bool Hidden(Component c)
    {
        return OutOfView(c) || c.transform.position.z <= -1000f;
    }
}
