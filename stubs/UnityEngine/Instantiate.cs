// Stand-in for Unity's Instantiate: copies a GameObject tree with its components' serialized field values;
// references inside the copied tree point at the copies (not the real engine)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if ((object)original == null || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original).m_gameObject;
            if (src == null) return original.ShallowCopy();

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = null;
            EngineHost.BeginDefer();
            try
            {
                foreach (Transform t in EngineHost.Tree(src.m_transform))
                {
                    GameObject sg = t.m_gameObject;
                    GameObject ng = new GameObject(sg.name);
                    ng.m_active = sg.m_active;
                    ng.tag = sg.tag;
                    ng.layer = sg.layer;
                    ng.isStatic = sg.isStatic;
                    ng.hideFlags = sg.hideFlags;
                    Transform nt = ng.m_transform;
                    nt.m_localPosition = t.m_localPosition;
                    nt.m_localRotation = t.m_localRotation;
                    nt.m_localScale = t.m_localScale;
                    map[sg] = ng;
                    map[t] = nt;
                    if (root == null) root = ng;
                    else
                    {
                        nt.m_parent = (Transform)map[t.m_parent];
                        nt.m_parent.m_children.Add(nt);
                    }
                    foreach (Component c in sg.m_components)
                    {
                        if (c is Transform) continue;
                        Component nc = (Component)New(c.GetType());
                        nc.m_gameObject = ng;
                        ng.m_components.Add(nc);
                        map[c] = nc;
                        pairs.Add(new KeyValuePair<Component, Component>(c, nc));
                    }
                }
                foreach (KeyValuePair<Component, Component> p in pairs)
                {
                    CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
                    if (p.Key is Behaviour) ((Behaviour)p.Value).enabledRaw = ((Behaviour)p.Key).enabledRaw;
                }
                root.name = src.name + "(Clone)";
                Transform rt = root.m_transform;
                if (pos.HasValue)
                {
                    if (parent != null) rt.SetParent(parent, false);
                    rt.position = pos.Value;
                    rt.rotation = rot.Value;
                }
                else if (parent != null)
                {
                    if (worldSpace)
                    {
                        rt.m_localPosition = src.m_transform.position;
                        rt.m_localRotation = src.m_transform.rotation;
                    }
                    rt.SetParent(parent, worldSpace);
                }
                else
                {
                    rt.m_localPosition = src.m_transform.position;
                    rt.m_localRotation = src.m_transform.rotation;
                }
                foreach (KeyValuePair<Component, Component> p in pairs)
                    EngineHost.ComponentAdded(p.Value);
            }
            finally
            {
                EngineHost.EndDefer();
            }
            return original is GameObject ? root : (Object)map[original];
        }

        static object New(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        // Stand-ins (this assembly) keep all their instance fields; the game's own types follow Unity's rule:
        // public or [SerializeField], not [NonSerialized].
        static bool Copied(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Copied(f)) continue;
                    object v = CopyValue(f.GetValue(src), f.FieldType, map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            // Any value type outside the System namespaces counts as serializable here, whereas
            // Unity serializes a custom struct only when it carries [Serializable].
            if (t.IsValueType) return true;
            return (t.Attributes & TypeAttributes.Serializable) != 0 || t.Assembly == typeof(Object).Assembly;
        }

        static object CopyValue(object v, Type declared, Dictionary<object, object> map, int depth)
        {
            if (!Serializable(declared)) return Skip;
            // A null array, List or serializable class value stays null in the copy, whereas
            // Unity's serializer gives the clone an empty array or list, or a default-constructed
            // object.
            if (v == null) return null;
            Object uo = v as Object;
            if (uo != null)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (depth > 7) return Skip;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1);
                    if (e != Skip) r.SetValue(e, i);
                }
                return r;
            }
            if (v is IList && t.IsGenericType)
            {
                Type et = t.GetGenericArguments()[0];
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, et, map, depth + 1);
                    r.Add(e == Skip ? null : e);
                }
                return r;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine") return v;
            object copy = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : New(t);
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }
    }
}
