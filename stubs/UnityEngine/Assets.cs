// Stand-in for Unity's asset side (plain): Resources.Load of the JSON asset format, TextAsset,
// the serialized-field copy behind Instantiate, and UnityEvent with the persistent calls that assets wire.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
        /// <summary>
        /// The bytes are the text encoded again as UTF-8, not the raw file content that Unity
        /// gives, so a byte order mark or content in another encoding is not kept.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Text comes back only when TextAsset is asked for by type. An untyped Load finds no
            // .txt asset and reads a .json as a prefab or ScriptableObject, whereas Unity returns
            // the TextAsset for both.
            if (type == typeof(TextAsset))
            {
                // Only .json and .txt files make a TextAsset here, whereas Unity also reads
                // extensions such as .bytes, .csv, .xml and .yaml as text assets.
                var found = new[] { ".json", ".txt" }.Select(e => file + e).FirstOrDefault(File.Exists);
                return found == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(found) };
            }
            if (!cache.TryGetValue(path, out var asset))
            {
                if (!File.Exists(file + ".json")) return null;
                cache[path] = asset = Assets.LoadFromJson(File.ReadAllText(file + ".json"), "Resources/" + path + ".json");
            }
            return Assets.As(asset, type);
        }
    }

    /// <summary>Reads one asset of the JSON format: a prefab (an inactive template outside the scene) or, with a top-level "type", a ScriptableObject.</summary>
    public static class Assets
    {
        internal static Dictionary<(Type, string), Object> blanks = new Dictionary<(Type, string), Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object LoadFromJson(string json, string file)
        {
            using var doc = JsonDocument.Parse(json);
            var e = doc.RootElement;
            if (!e.TryGetProperty("components", out _) && e.TryGetProperty("type", out var type))
            {
                var so = (Object)Activator.CreateInstance(FindType(type.GetString(), file), true);
                so.name = Path.GetFileNameWithoutExtension(file);
                foreach (var p in e.EnumerateObject())
                    if (p.Name != "type") Set(so, p.Name, p.Value, null, file);
                return so;
            }
            var pending = new List<(Component, JsonElement)>();
            Engine.loading = true;
            GameObject root;
            try { root = Build(e, null, pending, file); }
            finally { Engine.loading = false; }
            foreach (var (c, fields) in pending)
                foreach (var p in fields.EnumerateObject())
                    if (p.Name != "type") Set(c, p.Name, p.Value, root, file);
            return root;
        }

        internal static Object As(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset)) return asset;
            return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> pending, string file)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject");
            foreach (var p in e.EnumerateObject())
            {
                var v = p.Value;
                switch (p.Name)
                {
                    case "name": break;
                    case "active": go.active = v.GetBoolean(); break;
                    case "layer": go.layer = v.GetInt32(); break;
                    case "tag": go.tag = v.GetString(); break;
                    case "position": go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null, file); break;
                    case "rotation": go.transform.localRotation = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null, file)); break;
                    case "scale": go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), null, file); break;
                    case "components":
                        foreach (var c in v.EnumerateArray())
                        {
                            var type = FindType(c.GetProperty("type").GetString(), file);
                            pending.Add((type == typeof(Transform) ? go.transform : go.AddComponent(type), c));
                        }
                        break;
                    case "children":
                        foreach (var c in v.EnumerateArray()) Build(c, go.transform, pending, file);
                        break;
                    default: throw new FormatException(file + ": unknown key '" + p.Name + "' on " + go.name);
                }
            }
            if (parent != null) go.transform.Attach(parent);
            return go;
        }

        static Type FindType(string name, string file)
        {
            if (!types.TryGetValue(name, out var t))
                types[name] = t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
                    .FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
            return t ?? throw new FormatException(file + ": unknown type '" + name + "'");
        }

        static void Set(object target, string name, JsonElement v, GameObject root, string file)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) { f.SetValue(target, Convert(v, f.FieldType, root, file, f.GetValue(target))); return; }
                var p = t.GetProperty(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(v, p.PropertyType, root, file, p.CanRead ? p.GetValue(target) : null)); return; }
            }
            throw new FormatException(file + ": " + target.GetType().Name + " has no field '" + name + "'");
        }

        static GameObject At(GameObject root, string path, string file)
        {
            var t = root == null ? null : path == "" ? root.transform : root.transform.Find(path);
            return t?.gameObject ?? throw new FormatException(file + ": no object at path '" + path + "'");
        }

        static object Convert(JsonElement v, Type t, GameObject root, string file, object existing = null)
        {
            if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                var ev = (UnityEventBase)(existing ?? Activator.CreateInstance(t));
                foreach (var call in v.EnumerateArray())
                {
                    var go = At(root, call.GetProperty("ref").GetString(), file);
                    var spec = call.GetProperty("call").GetString();
                    int dot = spec.LastIndexOf('.');
                    var typeName = spec.Substring(0, dot);
                    var target = typeName == "GameObject" ? go : (Object)go.GetComponent(FindType(typeName, file))
                        ?? throw new FormatException(file + ": no " + typeName + " on '" + go.name + "'");
                    var hasArg = call.TryGetProperty("arg", out var arg);
                    var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(m => m.Name == spec.Substring(dot + 1) && m.GetParameters().Length < 2)
                        .OrderBy(m => m.GetParameters().Length == (hasArg ? 1 : 0) ? 0 : 1).FirstOrDefault()
                        ?? throw new FormatException(file + ": no method '" + spec + "'");
                    var pars = method.GetParameters();
                    ev.calls.Add(new UnityEventBase.Call
                    {
                        target = target,
                        method = method,
                        arg = hasArg ? Convert(arg, pars[0].ParameterType, root, file) : null,
                        dynamic = !hasArg && pars.Length == 1
                    });
                }
                return ev;
            }
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.True:
                case JsonValueKind.False: return v.GetBoolean();
                case JsonValueKind.String: return t.IsEnum ? Enum.Parse(t, v.GetString()) : v.GetString();
                case JsonValueKind.Number: return t.IsEnum ? Enum.ToObject(t, v.GetInt32()) : System.Convert.ChangeType(v.GetDouble(), t);
                case JsonValueKind.Array:
                    var items = v.EnumerateArray().ToList();
                    if (t == typeof(Vector2)) return new Vector2(items[0].GetSingle(), items[1].GetSingle());
                    if (t == typeof(Vector3)) return new Vector3(items[0].GetSingle(), items[1].GetSingle(), items.Count > 2 ? items[2].GetSingle() : 0);
                    if (t == typeof(Color)) return new Color(items[0].GetSingle(), items[1].GetSingle(), items[2].GetSingle(), items.Count > 3 ? items[3].GetSingle() : 1);
                    var element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (var item in items) list.Add(Convert(item, element, root, file));
                    if (!t.IsArray) return list;
                    var array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
            }
            if (v.TryGetProperty("ref", out var r))
            {
                var go = At(root, r.GetString(), file);
                return As(go, t) ?? throw new FormatException(file + ": no " + t.Name + " on '" + go.name + "'");
            }
            if (v.TryGetProperty("asset", out var a))
                return Resources.Load(a.GetString(), t) ?? throw new FormatException(file + ": no asset '" + a.GetString() + "' as " + t.Name);
            foreach (var kind in new[] { "sprite", "clip" })
                if (v.TryGetProperty(kind, out var blank))
                {
                    if (!blanks.TryGetValue((t, blank.GetString()), out var named))
                    {
                        named = blanks[(t, blank.GetString())] = (Object)Activator.CreateInstance(t, true);
                        named.name = blank.GetString();
                    }
                    return named;
                }
            var obj = Activator.CreateInstance(t, true);
            foreach (var p in v.EnumerateObject()) Set(obj, p.Name, p.Value, root, file);
            return obj;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]) as Instantiate does, mapping references inside the copied hierarchy.</summary>
        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Serialized(f.FieldType))
                        f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            // Every value type counts as serialized here, so Instantiate copies a custom struct
            // field even without [Serializable]. Unity leaves such a field at its default on the
            // copy.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
                || (t.IsClass && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                // A null field of a [Serializable] class stays null on the copy here, whereas
                // Unity's serializer does not keep null for custom classes and gives the copy a
                // new instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case UnityEventBase ev:
                    var copy = (UnityEventBase)Activator.CreateInstance(ev.GetType());
                    copy.calls.AddRange(ev.calls.Select(c => new UnityEventBase.Call { target = (Object)Copy(c.target, map), method = c.method, arg = c.arg, dynamic = c.dynamic }));
                    return copy;
                case Array array:
                    var a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) a.SetValue(Copy(array.GetValue(i), map), i);
                    return a;
                case IList list:
                    var l = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) l.Add(Copy(item, map));
                    return l;
            }
            if (v.GetType().IsValueType) return v;
            var obj = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, obj, map);
            return obj;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal class Call
        {
            public Object target;
            public MethodInfo method;
            public object arg;
            public bool dynamic;
        }
        internal List<Call> calls = new List<Call>();
        protected void InvokeCalls(object value)
        {
            foreach (var c in calls.ToArray())
                if (c.target != null)
                    c.method.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null,
                        c.method.GetParameters().Length == 0 ? null : new[] { c.dynamic ? value : c.arg }, null);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            InvokeCalls(null);
            foreach (var l in listeners.ToArray()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            InvokeCalls(arg0);
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}
