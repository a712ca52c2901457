// Stand-in for the Unity engine: JsonUtility (public instance fields, lists and arrays; no dictionaries).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType());
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            int i = 0;
            object tree = Parse(json, ref i);
            SkipSpace(json, ref i);
            if (i != json.Length || !(tree is Dictionary<string, object>)) throw new ArgumentException("JSON parse error: invalid value.");
            return (T)Convert(tree, typeof(T));
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            // Takes public fields only, while Unity also serializes private fields marked
            // [SerializeField] and skips fields whose class type lacks [Serializable], which this
            // stub still writes and reads.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!f.IsNotSerialized && !f.IsInitOnly) yield return f;
        }

        static void Write(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(System.Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive) { sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (typeof(IList).IsAssignableFrom(t))
            {
                Type et = ElementType(t);
                sb.Append('[');
                if (v != null)
                {
                    int n = 0;
                    foreach (object e in (IList)v) { if (n++ > 0) sb.Append(','); Write(sb, e, et); }
                }
                sb.Append(']');
                return;
            }
            sb.Append('{');
            if (v != null)
            {
                int n = 0;
                foreach (FieldInfo f in Fields(t))
                {
                    if (n++ > 0) sb.Append(',');
                    WriteString(sb, f.Name);
                    sb.Append(':');
                    Write(sb, f.GetValue(v), f.FieldType);
                }
            }
            sb.Append('}');
        }

        static void WriteString(StringBuilder sb, string s)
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
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        static object Convert(object v, Type t)
        {
            if (t == typeof(string)) return v as string ?? "";
            if (t == typeof(bool)) return v is bool b && b;
            if (t.IsEnum) return Enum.ToObject(t, long.Parse((string)v, CultureInfo.InvariantCulture));
            if (t.IsPrimitive) return System.Convert.ChangeType(v is string s ? double.Parse(s, CultureInfo.InvariantCulture) : 0.0, t, CultureInfo.InvariantCulture);
            if (typeof(IList).IsAssignableFrom(t))
            {
                var items = v as List<object> ?? new List<object>();
                Type et = ElementType(t);
                IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                    if (t.IsArray) list[i] = Convert(items[i], et); else list.Add(Convert(items[i], et));
                return list;
            }
            object obj = t.IsValueType || t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
            if (v is Dictionary<string, object> d)
                foreach (FieldInfo f in Fields(t))
                    if (d.TryGetValue(f.Name, out object fv)) f.SetValue(obj, Convert(fv, f.FieldType));
            return obj;
        }

        // Parsed values: Dictionary<string, object>, List<object>, string (strings and numbers as written), bool, null.
        static object Parse(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw new ArgumentException("JSON parse error: unexpected end.");
            char c = s[i];
            if (c == '{')
            {
                var d = new Dictionary<string, object>();
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == '}') { i++; return d; }
                while (true)
                {
                    SkipSpace(s, ref i);
                    if (i >= s.Length || s[i] != '"') throw new ArgumentException("JSON parse error: missing name.");
                    string key = ParseString(s, ref i);
                    SkipSpace(s, ref i);
                    Expect(s, ref i, ':');
                    d[key] = Parse(s, ref i);
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, '}');
                    return d;
                }
            }
            if (c == '[')
            {
                var l = new List<object>();
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ']') { i++; return l; }
                while (true)
                {
                    l.Add(Parse(s, ref i));
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, ']');
                    return l;
                }
            }
            if (c == '"') return ParseString(s, ref i);
            if (string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
            if (string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
            if (string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
            int start = i;
            while (i < s.Length && "+-.eE0123456789".IndexOf(s[i]) >= 0) i++;
            if (i == start) throw new ArgumentException("JSON parse error: invalid value.");
            return s.Substring(start, i - start);
        }

        static string ParseString(string s, ref int i)
        {
            var sb = new StringBuilder();
            i++;
            while (i < s.Length && s[i] != '"')
            {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                if (i >= s.Length) break;
                c = s[i++];
                switch (c)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
                    default: sb.Append(c); break;
                }
            }
            Expect(s, ref i, '"');
            return sb.ToString();
        }

        static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static void Expect(string s, ref int i, char c)
        {
            if (i >= s.Length || s[i] != c) throw new ArgumentException("JSON parse error: expected '" + c + "'.");
            i++;
        }
    }
}
