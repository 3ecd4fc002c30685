// The start: a console program standing in for the Unity player. It builds the scenes the game loads
// (see Scenes.cs), runs frames on the engine stand-in's clock and reads typed commands from stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    static List<string> shown = new List<string>();
    static int logRead;
    static bool quit;

    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length == 2 && args[0] == "--lobby")
            return LobbyServer.Run(int.Parse(args[1]));
        Boot();
        if (args.Length == 2 && args[0] == "--server")
            return Scenes.Serve(int.Parse(args[1]));
        Console.WriteLine("[player] started; commands: wait SECONDS | tap NAME | hold NAME SECONDS | screen | key NAME | touch X Y | drag X Y | release X Y | quit");
        Flush();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(Run(line));
            Flush();
        }
        return 0;
    }

    /// <summary>Resets the engine, registers the scenes and prefabs and loads the first scene.</summary>
    public static void Boot()
    {
        GameStatics.Restore();
        EngineHost.Reset();
        logRead = 0;
        shown = new List<string>();
        quit = false;
        Scenes.Register();
        Scenes.LoadFirst();
    }

    /// <summary>Runs one typed command and returns what it printed.</summary>
    public static string Run(string line)
    {
        string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var o = new System.Text.StringBuilder();
        switch (p[0].ToLowerInvariant())
        {
            case "wait":
                float seconds = p.Length > 1 ? float.Parse(p[1], CultureInfo.InvariantCulture) : 1f;
                float end = Time.unscaledTime + seconds;
                while (Time.unscaledTime < end - 0.0001f && !quit)
                {
                    EngineHost.Tick();
                    Changes(o);
                    if (EngineHost.quitRequested)
                        quit = true;
                }
                break;
            case "tap":
            case "hold":
                bool hold = p[0].ToLowerInvariant() == "hold" && p.Length > 2;
                string name = hold ? p[1] : line.Substring(line.IndexOf(' ') + 1).Trim();
                GameObject go = ScreenView.FindActive(name);
                if (go == null)
                {
                    o.AppendLine("no active object named " + name);
                    break;
                }
                // Unlike NGUI's UICamera, which raycasts from the camera to pick the widget under
                // the finger, this tap goes straight to the active object found by name, so the
                // press, release and click reach it even where another object would cover it.
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                // a finger kept down on the button for that much game time
                if (hold)
                    o.AppendLine(Run("wait " + p[2]));
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                EngineHost.Tick();
                Changes(o);
                break;
            case "key":
                Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true));
                EngineHost.Tick();
                Changes(o);
                break;
            case "touch":
            case "drag":
            case "release":
                Input.SimulateTouch(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture), p[0] == "drag" ? TouchPhase.Moved : p[0] == "release" ? TouchPhase.Ended : TouchPhase.Began);
                EngineHost.Tick();
                Changes(o);
                break;
            case "screen":
                foreach (string s in ScreenView.Snapshot())
                    o.AppendLine("  " + s);
                foreach (string s in ScreenView.Units())
                    o.AppendLine("  " + s);
                break;
            case "quit":
                quit = true;
                break;
            default:
                o.AppendLine("unknown command " + p[0]);
                break;
        }
        return o.ToString().TrimEnd();
    }

    /// <summary>Appends the new log lines and what appeared on or left the screen this frame.</summary>
    static void Changes(System.Text.StringBuilder o)
    {
        string t = "[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] ";
        for (; logRead < EngineHost.log.Count; logRead++)
            o.AppendLine(t + "log: " + EngineHost.log[logRead]);
        List<string> now = ScreenView.Snapshot();
        var before = new HashSet<string>(shown);
        var after = new HashSet<string>(now);
        foreach (string s in shown)
            if (!after.Contains(s))
                o.AppendLine(t + "- " + s);
        foreach (string s in now)
            if (!before.Contains(s))
                o.AppendLine(t + "+ " + s);
        shown = now;
    }

    static void Flush()
    {
        var o = new System.Text.StringBuilder();
        Changes(o);
        if (o.Length > 0)
            Console.WriteLine(o.ToString().TrimEnd());
    }
}
