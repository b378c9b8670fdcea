// Stand-in for the Unity engine: the host's side of the player loop (frames, scenes, prefabs, folders).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameStep = 1f / 30f;

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.Ordinal);
        static string resourcesFolder;
        static string persistentDataPath;

        public static bool QuitRequested { get; set; }

        // Exceptions thrown by scripts' messages and coroutines: logged and kept here, the loop goes on (as in Unity).
        public static readonly List<Exception> Errors = new List<Exception>();

        public static string ResourcesFolder
        {
            get { return resourcesFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { resourcesFolder = value; }
        }

        public static string PersistentDataPath
        {
            get
            {
                string path = persistentDataPath ?? Path.Combine(Environment.CurrentDirectory, "PlayerData");
                Directory.CreateDirectory(path);
                return path;
            }
            set { persistentDataPath = value; }
        }

        // One frame: input, Awake/OnEnable/Start/Update, coroutines, LateUpdate, navigation, bodies,
        // animators, Starts of scripts enabled since, triggers, end of input, destroys, then a pending scene load.
        public static void Frame() { Frame(null); }

        // uiEvents run after the scripts' updates, as the EventSystem's events do inside a frame,
        // so a scene load they ask for happens at the end of that same frame.
        public static void Frame(Action uiEvents)
        {
            Time.frameCount++;
            Time.timeD += Time.deltaTime;
            Input.BeginFrame();
            Lifecycle.RunUpdates();
            Coroutines.Tick();
            Lifecycle.RunLateUpdates();
            if (uiEvents != null) uiEvents();
            float dt = Time.deltaTime;
            UnityEngine.AI.NavMeshAgent.StepAll(dt);
            Rigidbody.StepAll(dt);
            Animator.StepAll(dt);
            Lifecycle.RunStarts();
            Physics.StepTriggers();
            Input.EndFrame(Time.unscaledDeltaTime);
            Lifecycle.FlushDestroys();
            if (Lifecycle.pendingScene >= 0)
            {
                int scene = Lifecycle.pendingScene;
                Lifecycle.pendingScene = -1;
                LoadSceneNow(scene);
            }
        }

        public static void RunSeconds(float unscaledSeconds)
        {
            int frames = (int)Math.Ceiling(unscaledSeconds / FrameStep - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }

        internal static bool HasScene(int buildIndex) { return scenes.ContainsKey(buildIndex); }

        // What SceneManager.LoadScene does at the end of a frame.
        public static void LoadSceneNow(int buildIndex)
        {
            Action builder;
            if (!scenes.TryGetValue(buildIndex, out builder))
                throw new ArgumentException("No scene registered for build index " + buildIndex);
            Lifecycle.LoadScene(buildIndex, builder);
        }

        // A prefab root: kept out of the scene (no messages, not found by Find or All), survives scene loads.
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefabRoot = true;
            Lifecycle.version++;
            return go;
        }

        public static void RegisterPrefab(string name, GameObject prefab) { prefabs[name] = prefab; }

        internal static GameObject Prefab(string name)
        {
            GameObject go;
            return prefabs.TryGetValue(name, out go) && Object.Alive(go) ? go : null;
        }

        public static IEnumerable<GameObject> SceneObjects { get { return Lifecycle.SceneObjects(); } }

        static readonly Dictionary<Type, KeyValuePair<int, List<Component>>> allCache = new Dictionary<Type, KeyValuePair<int, List<Component>>>();

        // Live components of that type on scene objects, active or not, in creation order.
        public static IEnumerable<T> All<T>() where T : Component
        {
            KeyValuePair<int, List<Component>> entry;
            if (!allCache.TryGetValue(typeof(T), out entry) || entry.Key != Lifecycle.version)
            {
                List<Component> list = new List<Component>();
                foreach (Component c in Lifecycle.components)
                {
                    if (c is T && !c.destroyed && !c.go.IsPrefab) list.Add(c);
                }
                entry = new KeyValuePair<int, List<Component>>(Lifecycle.version, list);
                allCache[typeof(T)] = entry;
            }
            return Live<T>(entry.Value);
        }

        static IEnumerable<T> Live<T>(List<Component> list) where T : Component
        {
            foreach (Component c in list)
            {
                if (!c.destroyed) yield return (T)c;
            }
        }

        // Calls the one-parameter method of that name on every active, enabled MonoBehaviour of go.
        public static void SendMessageTo(GameObject go, string method, object arg) { Lifecycle.SendMessage(go, method, arg); }

        // For tests: a blank engine.
        public static void Reset()
        {
            Lifecycle.ResetAll();
            allCache.Clear();
            scenes.Clear();
            prefabs.Clear();
            Resources.Clear();
            Serialization.Clear();
            Time.Reset();
            Input.Reset();
            EventSystem.ResetState();
            Physics.ResetState();
            RenderSettings.ResetState();
            Screen.fullScreen = true;
            PlayerPrefs.ForgetCache();
            QuitRequested = false;
            Errors.Clear();
        }
    }
}
