// Stand-in for Unity's JsonUtility (not the real engine): Unity's field rules over System.Text.Json parsing
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    // Serialized: public fields and [SerializeField] private ones (base classes too), not static, readonly or
    // [NonSerialized]; values may be numbers, bools, strings, enums (as numbers), arrays, List<T> and nested
    // [Serializable] classes or structs. Missing JSON members keep the object's own values.
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            // Unity's FromJson throws an ArgumentException when the type derives from
            // UnityEngine.Object, such as a MonoBehaviour or ScriptableObject; this stub makes no
            // such check and builds an instance of that type.
            object obj = Create(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                ReadFields(doc.RootElement, objectToOverwrite);
            }
        }

        private static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    if (Supported(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            return list;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        private static bool Supported(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                return true;
            }
            Type e = ElementType(type);
            if (e != null)
            {
                return ElementType(e) == null && Supported(e);
            }
            if (typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.IsGenericType)
            {
                return false;
            }
            return type.IsDefined(typeof(SerializableAttribute), false) || (type.IsValueType && type.Namespace == "UnityEngine");
        }

        private static object Create(Type type)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            }
            return Activator.CreateInstance(type, true);
        }

        private static void ReadFields(JsonElement element, object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonElement value;
                if (element.TryGetProperty(f.Name, out value))
                {
                    object current = f.GetValue(target);
                    f.SetValue(target, Read(value, f.FieldType, current));
                }
            }
        }

        private static object Read(JsonElement value, Type type, object current)
        {
            if (type == typeof(string))
            {
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.ValueKind == JsonValueKind.Null ? null : value.GetRawText();
            }
            if (type == typeof(bool))
            {
                return value.ValueKind == JsonValueKind.True || (value.ValueKind == JsonValueKind.Number && value.GetDouble() != 0);
            }
            if (type.IsEnum)
            {
                if (value.ValueKind == JsonValueKind.String)
                {
                    return Enum.Parse(type, value.GetString(), true);
                }
                return Enum.ToObject(type, Convert.ChangeType(Number(value), Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (type == typeof(char))
                {
                    return value.ValueKind == JsonValueKind.String ? (value.GetString() + "\0")[0] : (char)Number(value);
                }
                if (type == typeof(long) || type == typeof(ulong))
                {
                    return type == typeof(long) ? (object)value.GetInt64() : value.GetUInt64();
                }
                return Convert.ChangeType(Number(value), type, CultureInfo.InvariantCulture);
            }
            Type e = ElementType(type);
            if (e != null)
            {
                List<object> items = new List<object>();
                if (value.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in value.EnumerateArray())
                    {
                        items.Add(Read(item, e, null));
                    }
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            object obj = current ?? Create(type);
            if (value.ValueKind == JsonValueKind.Object)
            {
                ReadFields(value, obj);
            }
            return obj;
        }

        private static double Number(JsonElement value)
        {
            if (value.ValueKind == JsonValueKind.Number)
            {
                return value.GetDouble();
            }
            if (value.ValueKind == JsonValueKind.String)
            {
                double d;
                return double.TryParse(value.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
            return value.ValueKind == JsonValueKind.True ? 1 : 0;
        }

        private static void NewLine(StringBuilder sb, bool pretty, int depth)
        {
            if (pretty)
            {
                sb.Append('\n').Append(' ', depth * 4);
            }
        }

        private static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                NewLine(sb, pretty, depth + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, depth + 1);
            }
            if (!first)
            {
                NewLine(sb, pretty, depth);
            }
            sb.Append('}');
        }

        private static void WriteValue(StringBuilder sb, object value, Type type, bool pretty, int depth)
        {
            if (type == typeof(string))
            {
                WriteString(sb, (string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (type.IsEnum)
            {
                sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            else if (type == typeof(float))
            {
                sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type == typeof(double))
            {
                sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type == typeof(char))
            {
                sb.Append(((int)(char)value).ToString(CultureInfo.InvariantCulture));
            }
            else if (type.IsPrimitive || type == typeof(decimal))
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (ElementType(type) != null)
            {
                Type e = ElementType(type);
                sb.Append('[');
                bool first = true;
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        if (!first)
                        {
                            sb.Append(',');
                        }
                        first = false;
                        NewLine(sb, pretty, depth + 1);
                        WriteValue(sb, item, e, pretty, depth + 1);
                    }
                }
                if (!first)
                {
                    NewLine(sb, pretty, depth);
                }
                sb.Append(']');
            }
            else
            {
                // like Unity, a null nested object is written as a default one
                WriteObject(sb, value ?? Create(type), pretty, depth);
            }
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20)
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
