// Stand-in for the Unity engine: GameObject (components, activation, tag, layer, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefabRoot;
        internal bool dontDestroyOnLoad;
        bool active = true;
        Transform tr;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, (Type[])null) { }

        public GameObject(string name, params Type[] components)
            : this(name, components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform())
        {
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
                }
            }
        }

        // A bare object with that transform (Instantiate gives it one of the original's type).
        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            tr = transform;
            tr.go = this;
            components.Add(tr);
            Lifecycle.Register(this);
            Lifecycle.Register(tr);
        }

        public Transform transform { get { return tr; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in its
        /// tag manager is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is kept here, while Unity only takes layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentTransform)
                {
                    if (!t.go.active) return false;
                }
                return true;
            }
        }

        // Part of a prefab (kept out of the scene): its root was made by EngineHost.NewPrefab.
        internal bool IsPrefab
        {
            get
            {
                Transform t = tr;
                while (t.parentTransform != null) t = t.parentTransform;
                return t.go.prefabRoot;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool before = activeInHierarchy;
            active = value;
            bool after = activeInHierarchy;
            if (before && !after) Lifecycle.Deactivated(this);
            else if (!before && after) Lifecycle.Activated(this);
        }

        internal void SetActiveQuietly(bool value) { active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            return Lifecycle.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T match && !c.destroyed) return match;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T match && !c.destroyed) found.Add(match);
            }
            return found.ToArray();
        }

        // The first active scene object with that name, in creation order.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Lifecycle.SceneObjects())
            {
                // Only an exact name matches here, while Unity's Find also reads a name containing
                // '/' as a path down the hierarchy.
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}
