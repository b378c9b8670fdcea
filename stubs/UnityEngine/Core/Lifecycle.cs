// Stand-in for the Unity engine: the object registry and the player loop's messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static int version;          // changes whenever the set of scene components may have changed
        internal static bool loading;         // inside a scene builder: Awake/OnEnable deferred
        static bool sweepNeeded;              // objects may be waiting for Awake/OnEnable (after a scene load)
        internal static int pendingScene = -1;
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<double, Object>> delayedDestroys = new List<KeyValuePair<double, Object>>();
        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();

        sealed class Messages
        {
            public MethodInfo Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy;
        }

        internal static void Register(GameObject go) { objects.Add(go); version++; }

        internal static void Register(Component c) { components.Add(c); version++; }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && !go.IsPrefab) list.Add(go);
            }
            return list;
        }

        // The scene's live behaviours in creation order, as EngineHost.All keeps them: a list taken when
        // this is called and never changed afterwards, so a behaviour added during a loop over it waits
        // for the next one.
        static IEnumerable<MonoBehaviour> SceneBehaviours() { return EngineHost.All<MonoBehaviour>(); }

        // ---- messages ----

        static Messages MessagesOf(Type type)
        {
            Messages m;
            if (!messageCache.TryGetValue(type, out m))
            {
                m = new Messages
                {
                    Awake = FindMethod(type, "Awake", 0),
                    Start = FindMethod(type, "Start", 0),
                    Update = FindMethod(type, "Update", 0),
                    LateUpdate = FindMethod(type, "LateUpdate", 0),
                    OnEnable = FindMethod(type, "OnEnable", 0),
                    OnDisable = FindMethod(type, "OnDisable", 0),
                    OnDestroy = FindMethod(type, "OnDestroy", 0),
                };
                messageCache[type] = m;
            }
            return m;
        }

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> oneArgCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Serialization.InstanceAll))
                {
                    if (mi.Name == name && mi.GetParameters().Length == parameterCount && !mi.IsGenericMethodDefinition) return mi;
                }
            }
            return null;
        }

        static void Call(MonoBehaviour target, MethodInfo method, object[] args = null)
        {
            if (method == null) return;
            try
            {
                object result = method.Invoke(target, args);
                // Start (or any message) written as IEnumerator runs as a coroutine, as in Unity.
                IEnumerator routine = result as IEnumerator;
                if (routine != null && target.go.activeInHierarchy) Coroutines.Start(target, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        // An exception in a message or coroutine is logged and the loop goes on, as in Unity.
        internal static void Report(Exception e)
        {
            // Exceptions are written to the console and kept in EngineHost.Errors here, rather
            // than going through Unity's own log.
            EngineHost.Errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e.ToString());
        }

        internal static void SendMessage(GameObject go, string method, object arg)
        {
            if (!Object.Alive(go)) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null) || mb.destroyed || !mb.isActiveAndEnabled) continue;
                KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(mb.GetType(), method);
                MethodInfo mi;
                if (!oneArgCache.TryGetValue(key, out mi))
                {
                    mi = FindMethod(mb.GetType(), method, 1);
                    oneArgCache[key] = mi;
                }
                // If no behaviour on the object has a one-argument method of that name, this stub
                // reports nothing, while Unity's SendMessage by default requires a receiver and
                // logs an error.
                if (mi != null) Call(mb, mi, new object[] { arg });
            }
        }

        // ---- activation ----

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy || mb.go.IsPrefab) return;
            Messages m = MessagesOf(mb.GetType());
            if (!mb.awakened)
            {
                mb.awakened = true;
                Call(mb, m.Awake);
            }
            if (mb.enabled && !mb.running && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.running = true;
                Call(mb, m.OnEnable);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.running) return;
            mb.running = false;
            Call(mb, MessagesOf(mb.GetType()).OnDisable);
        }

        // The object became active in the hierarchy: Awake/OnEnable down the tree.
        internal static void Activated(GameObject go)
        {
            if (loading || go.destroyed || go.IsPrefab) return;
            ActivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null)) AwakeAndEnable(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                ActivateTree(child.go);
            }
        }

        // The object stopped being active in the hierarchy: OnDisable down the tree, coroutines stop.
        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null)) continue;
                Disable(mb);
                Coroutines.StopAll(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.go.activeSelf) Deactivated(child.go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (ReferenceEquals(mb, null) || mb.destroyed || loading || !mb.awakened) return;
            if (mb.enabled) AwakeAndEnable(mb);
            else Disable(mb);
        }

        internal static void ParentChanged(GameObject go, bool wasActive, bool wasPrefab)
        {
            bool isActive = go.activeInHierarchy, isPrefab = go.IsPrefab;
            if (wasPrefab != isPrefab) version++;
            bool wasLive = wasActive && !wasPrefab, isLive = isActive && !isPrefab;
            if (wasLive && !isLive) Deactivated(go);
            else if (!wasLive && isLive) Activated(go);
        }

        // Awake/OnEnable for every scene object that is active but has not had them yet (creation order).
        internal static void SweepPending()
        {
            sweepNeeded = false;
            foreach (GameObject go in SceneObjects())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (ReferenceEquals(mb, null) || mb.destroyed) continue;
                    if (!mb.awakened || (mb.enabled && !mb.running)) AwakeAndEnable(mb);
                }
            }
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null) throw new ArgumentNullException("componentType");
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type.Name + " is not a concrete Component type");
            if (typeof(Transform).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent: a GameObject already has a Transform");
            if (go.destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            Component c = Construct<Component>(type);
            c.go = go;
            go.components.Add(c);
            Register(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (!ReferenceEquals(mb, null) && !loading) AwakeAndEnable(mb);
            return c;
        }

        // Builds a component or asset through its parameterless constructor (any access level).
        static T Construct<T>(Type type) where T : class
        {
            try
            {
                return (T)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component) source = ((Component)original).go;
            if (ReferenceEquals(source, null))
            {
                Object copy = Construct<Object>(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(source, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

            root.name = source.name + "(Clone)";
            Transform rt = root.transform, st = source.transform;
            if (Object.Alive(parent))
            {
                rt.parentTransform = parent;
                parent.children.Add(rt);
                version++;
            }
            else
            {
                rt.localPos = st.position;
                rt.localRot = st.rotation;
            }
            Activated(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Transform st = src.transform;
            RectTransform srt = st as RectTransform;
            Transform t;
            if (srt != null)
            {
                t = new RectTransform { sizeDelta = srt.sizeDelta, pivot = srt.pivot };
            }
            else
            {
                t = new Transform();
            }
            t.localPos = st.localPos;
            t.localRot = st.localRot;
            t.localScl = st.localScl;
            GameObject go = new GameObject(src.name, t);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveQuietly(src.activeSelf);
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = Construct<Component>(c.GetType());
                nc.go = go;
                go.components.Add(nc);
                Register(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in st.children)
            {
                if (child.destroyed) continue;
                GameObject cg = CloneTree(child.go, map, pairs);
                cg.transform.parentTransform = t;
                t.children.Add(cg.transform);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            Behaviour fb = from as Behaviour;
            if (fb != null) ((Behaviour)to).SetEnabledQuietly(fb.enabled);
            for (Type t = from.GetType(); t != null && !Serialization.IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Serialization.InstanceAll))
                {
                    // Every instance field is copied here, including private and non-serialized
                    // ones, while Unity's Instantiate copies only serialized fields and leaves the
                    // rest as the constructor set them.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType) RemapArray(copy, map);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList list = (IList)Activator.CreateInstance(type, source.Count);
                foreach (object item in source) list.Add(Remap(item, map));
                return list;
            }
            // Other reference values, such as an instance of a serializable class, are shared
            // between the original and the clone here, while Unity's Instantiate gives the clone
            // its own copy of serialized class instances.
            return value;
        }

        static void RemapArray(Array array, Dictionary<Object, Object> map)
        {
            if (array.Length == 0) return;
            int rank = array.Rank;
            int[] index = new int[rank];
            for (int d = 0; d < rank; d++) index[d] = array.GetLowerBound(d);
            while (true)
            {
                array.SetValue(Remap(array.GetValue(index), map), index);
                int k = rank - 1;
                while (k >= 0)
                {
                    index[k]++;
                    if (index[k] <= array.GetUpperBound(k)) break;
                    index[k] = array.GetLowerBound(k);
                    k--;
                }
                if (k < 0) return;
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (!Object.Alive(obj)) return;
            if (delay > 0f) delayedDestroys.Add(new KeyValuePair<double, Object>(Time.timeD + delay, obj));
            else destroyQueue.Add(obj);
        }

        // End of frame: everything Destroy asked for (and delayed destroys that are due) goes now.
        internal static void FlushDestroys()
        {
            for (int i = 0; i < delayedDestroys.Count; i++)
            {
                if (delayedDestroys[i].Key <= Time.timeD + 1e-6)
                {
                    destroyQueue.Add(delayedDestroys[i].Value);
                    delayedDestroys.RemoveAt(i);
                    i--;
                }
            }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Prune();
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null)) { DestroyTree(go); return; }
            Component c = obj as Component;
            if (!ReferenceEquals(c, null)) { DestroyComponent(c); return; }
            obj.destroyed = true;
        }

        // OnDisable (with the coroutines) down an active tree, OnDestroy for every awake behaviour, then
        // the tree is gone; coroutines started meanwhile stop with it.
        internal static void DestroyTree(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            if (go.activeInHierarchy && !go.IsPrefab) Deactivated(go);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (ReferenceEquals(mb, null)) continue;
                    if (mb.awakened && !mb.destroyed)
                    {
                        mb.awakened = false;
                        Call(mb, MessagesOf(mb.GetType()).OnDestroy);
                    }
                }
            }
            Transform p = go.transform.parentTransform;
            if (p != null) p.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (!ReferenceEquals(mb, null)) { mb.running = false; Coroutines.StopAll(mb); }
                }
            }
            version++;
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children) CollectTree(child.go, tree);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (!ReferenceEquals(mb, null))
            {
                Disable(mb);
                Coroutines.StopAll(mb);
                if (mb.awakened)
                {
                    mb.awakened = false;
                    Call(mb, MessagesOf(mb.GetType()).OnDestroy);
                }
            }
            c.destroyed = true;
            c.go.components.Remove(c);
            version++;
        }

        static void Prune()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        // ---- the frame ----

        internal static void RunUpdates()
        {
            RunStarts();
            foreach (MonoBehaviour mb in SceneBehaviours())
            {
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, MessagesOf(mb.GetType()).Update);
            }
        }

        // Start of each awake, enabled script not yet started: before its first Update, and before the
        // physics step that reports its triggers.
        internal static void RunStarts()
        {
            if (sweepNeeded) SweepPending();
            foreach (MonoBehaviour mb in SceneBehaviours())
            {
                if (!mb.started && mb.awakened && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, MessagesOf(mb.GetType()).Start);
                }
            }
        }

        internal static void RunLateUpdates()
        {
            foreach (MonoBehaviour mb in SceneBehaviours())
            {
                MethodInfo late = MessagesOf(mb.GetType()).LateUpdate;
                if (late != null && mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, late);
            }
        }

        // ---- scenes ----

        internal static void LoadScene(int buildIndex, Action builder)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.transform.parentTransform != null || go.prefabRoot || go.dontDestroyOnLoad) continue;
                DestroyTree(go);
            }
            Prune();
            loading = true;
            try
            {
                builder();
                FillPlaceholders();
            }
            finally
            {
                loading = false;
                sweepNeeded = true;   // a builder that threw still gets its objects awake next frame
            }
            SweepPending();
        }

        // Serialized fields of game scripts that the builder left null get a blank stand-in object.
        static void FillPlaceholders()
        {
            Assembly engine = typeof(Object).Assembly;
            foreach (MonoBehaviour mb in SceneBehaviours())
            {
                if (mb.GetType().Assembly == engine) continue;
                foreach (FieldInfo f in Serialization.SerializedFields(mb.GetType()))
                {
                    // Unity leaves an unassigned object reference null, but this stub builds a
                    // blank object for it, so game code that checks the field for null finds a
                    // live placeholder instead.
                    if (f.GetValue(mb) != null) continue;
                    object placeholder = Placeholder(f.FieldType, f.Name, mb.transform);
                    if (placeholder != null) f.SetValue(mb, placeholder);
                }
            }
        }

        static object Placeholder(Type type, string name, Transform owner)
        {
            Assembly engine = typeof(Object).Assembly;
            if (type.Assembly != engine || type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            string ns = type.Namespace ?? "";
            if (!ns.StartsWith("UnityEngine", StringComparison.Ordinal) && !ns.StartsWith("TMPro", StringComparison.Ordinal)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                bool rect = owner is RectTransform || type == typeof(RectTransform);
                GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                go.transform.SetParent(owner, false);
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
                return go.AddComponent(type);
            }
            return Serialization.IsArtType(type) ? Serialization.ArtPlaceholder(type, name) : null;
        }

        internal static void ResetAll()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            Coroutines.Clear();
            version++;
            loading = false;
            pendingScene = -1;
            sweepNeeded = false;
        }
    }
}
