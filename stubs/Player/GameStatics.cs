// A start in the same process (tests, `Program.Boot`) begins like a new launch of the game: the
// game's static fields go back to the values they had at the first start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public static class GameStatics
{
    static List<KeyValuePair<FieldInfo, object>> saved;

    public static void Restore()
    {
        if (saved == null)
        {
            saved = new List<KeyValuePair<FieldInfo, object>>();
            foreach (FieldInfo f in Fields())
                saved.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            return;
        }
        foreach (var kv in saved)
            kv.Key.SetValue(null, Copy(kv.Value));
    }

    static IEnumerable<FieldInfo> Fields()
    {
        Assembly game = typeof(LoadSplash).Assembly;
        var types = new HashSet<Type>();
        foreach (Type t in game.GetTypes())
            for (Type b = t; b != null && b.Assembly == game; b = b.BaseType)
                if (!b.ContainsGenericParameters)
                    types.Add(b);
        foreach (Type t in types)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly)
                    yield return f;
    }

    /// <summary>Collections are copied one level deep, so a start does not see the last one's entries.</summary>
    static object Copy(object v)
    {
        if (v is Array a)
            return a.Clone();
        if ((v is IList || v is IDictionary) && v.GetType().IsGenericType)
            return Activator.CreateInstance(v.GetType(), v);
        return v;
    }
}
