// Stand-in for the Unity engine: Resources (data assets read from JSON files, prefabs the host registered)
// and the serialized-field rules shared with scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Dictionary<string, Object> artCache = new Dictionary<string, Object>();

        // Where a walk up a script's (or asset's) class chain stops: the engine's own fields are not the script's.
        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(ScriptableObject) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ValueType);
        }

        // Fields Unity would serialize: public or [SerializeField], not static, not [NonSerialized]; base classes included.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceAll))
                {
                    // Readonly fields stay in the list here, while Unity's serializer skips them.
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        // A blank art asset (Mesh, Material, Sprite, AudioClip...) of that name; one instance per type and name.
        internal static Object ArtPlaceholder(Type type, string name)
        {
            string key = type.FullName + "/" + name;
            Object art;
            if (artCache.TryGetValue(key, out art) && Object.Alive(art)) return art;
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            art = (Object)Activator.CreateInstance(type, true);
            art.name = name;
            artCache[key] = art;
            return art;
        }

        internal static bool IsArtType(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)
                && !typeof(ScriptableObject).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly;
        }

        internal static void Clear()
        {
            artCache.Clear();
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.Ordinal);
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>(StringComparer.Ordinal);

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab = EngineHost.Prefab(path);
            if (!ReferenceEquals(prefab, null) && (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance)))
            {
                if (systemTypeInstance == typeof(GameObject)) return prefab;
                return prefab.GetComponent(systemTypeInstance);
            }
            string file = FindFile(path);
            if (file == null) return null;
            Object asset = LoadFile(file);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            string folder = Path.Combine(EngineHost.ResourcesFolder, path ?? "");
            if (!Directory.Exists(folder)) return result.ToArray();
            // Only JSON data files are read, so prefabs the host registered never appear in the
            // result, unlike Unity, which also returns prefabs stored in that folder.
            string[] files = Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                Object asset = LoadFile(file);
                if (systemTypeInstance.IsInstanceOfType(asset)) result.Add(asset);
            }
            return result.ToArray();
        }

        // "Crops/Carrot" is a path below the Resources folder; a plain name may also sit in any subfolder.
        static string FindFile(string path)
        {
            string root = EngineHost.ResourcesFolder;
            string direct = Path.Combine(root, path + ".json");
            if (File.Exists(direct)) return Path.GetFullPath(direct);
            if (!Directory.Exists(root)) return null;
            // A bare name that has no file at the direct path falls back to the first match in any
            // subfolder, in ordinal order, whereas Unity needs the full path below a Resources
            // folder.
            string[] files = Directory.GetFiles(root, Path.GetFileName(path) + ".json", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? Path.GetFullPath(files[0]) : null;
        }

        static Object LoadFile(string file)
        {
            file = Path.GetFullPath(file);
            Object asset;
            if (loaded.TryGetValue(file, out asset)) return asset;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                JsonElement rootElement = doc.RootElement;
                if (rootElement.ValueKind != JsonValueKind.Object) throw Error(file, "the file must hold one JSON object");
                JsonElement typeElement;
                if (!rootElement.TryGetProperty("type", out typeElement) || typeElement.ValueKind != JsonValueKind.String)
                    throw Error(file, "missing \"type\"");
                Type type = FindType(typeElement.GetString(), file);
                asset = ScriptableObject.CreateInstance(type);
                asset.name = Path.GetFileNameWithoutExtension(file);
                Fill(asset, rootElement, file, true);
            }
            loaded[file] = asset;
            return asset;
        }

        static Exception Error(string file, string message)
        {
            return new InvalidDataException("Resources: " + file + ": " + message);
        }

        static Type FindType(string name, string file)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.Name != name || !typeof(ScriptableObject).IsAssignableFrom(t)) continue;
                    if (found != null && found != t) throw Error(file, "type name \"" + name + "\" is ambiguous");
                    found = t;
                }
            }
            if (found == null) throw Error(file, "no ScriptableObject type named \"" + name + "\"");
            typeCache[name] = found;
            return found;
        }

        // Sets the target's serialized fields from the JSON object's keys (a field may also be a settable
        // public property, as Gradient's keys are). Unknown keys are an error.
        static void Fill(object target, JsonElement obj, string file, bool isAsset)
        {
            Type type = target.GetType();
            foreach (JsonProperty prop in obj.EnumerateObject())
            {
                if (isAsset && prop.Name == "type") continue;
                FieldInfo field = Serialization.SerializedFields(type).Find(f => f.Name == prop.Name);
                string where = type.Name + "." + prop.Name;
                if (field != null)
                {
                    field.SetValue(target, Convert(prop.Value, field.FieldType, file, where));
                    continue;
                }
                PropertyInfo property = type.GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, Convert(prop.Value, property.PropertyType, file, where));
                    continue;
                }
                // Unity's serializer ignores data with no matching field, but here an unknown key
                // throws InvalidDataException.
                throw Error(file, "unknown key \"" + prop.Name + "\" for " + type.Name);
            }
        }

        static object Convert(JsonElement e, Type t, string file, string where)
        {
            try
            {
                return ConvertValue(e, t, file, where);
            }
            catch (Exception ex) when (!(ex is InvalidDataException))
            {
                throw Error(file, where + ": cannot read " + e.GetRawText() + " as " + t.Name + " (" + ex.Message + ")");
            }
        }

        static object ConvertValue(JsonElement e, Type t, string file, string where)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.GetString();
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.Number) return Enum.ToObject(t, e.GetInt64());
                return Enum.Parse(t, e.GetString());
            }
            if (t == typeof(bool)) return e.GetBoolean();
            if (t == typeof(int)) return checked((int)Integral(e));
            if (t == typeof(long)) return Integral(e);
            if (t == typeof(short)) return checked((short)Integral(e));
            if (t == typeof(byte)) return checked((byte)Integral(e));
            if (t == typeof(uint)) return checked((uint)Integral(e));
            if (t == typeof(float)) return (float)e.GetDouble();
            if (t == typeof(double)) return e.GetDouble();
            if (typeof(Object).IsAssignableFrom(t))
            {
                string name = e.GetString();
                Object o;
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || typeof(ScriptableObject).IsAssignableFrom(t)) o = Load(name, t);
                else o = Serialization.IsArtType(t) ? Serialization.ArtPlaceholder(t, name) : null;
                if (ReferenceEquals(o, null)) throw Error(file, where + ": no " + t.Name + " named \"" + name + "\"");
                return o;
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array array = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    array.SetValue(Convert(item, et, file, where + "[" + i + "]"), i);
                    i++;
                }
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(t);
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(Convert(item, et, file, where + "[" + i + "]"));
                    i++;
                }
                return list;
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                object value = t == typeof(Color) ? new Color(0f, 0f, 0f, 1f) : Activator.CreateInstance(t, true);
                Fill(value, e, file, false);
                return value;
            }
            throw Error(file, where + ": cannot read " + e.GetRawText() + " as " + t.Name);
        }

        static long Integral(JsonElement e)
        {
            long l;
            if (e.TryGetInt64(out l)) return l;
            double d = e.GetDouble();
            if (d != Math.Floor(d)) throw new FormatException("not a whole number");
            return (long)d;
        }

        internal static void Clear()
        {
            loaded.Clear();
            typeCache.Clear();
        }
    }
}
