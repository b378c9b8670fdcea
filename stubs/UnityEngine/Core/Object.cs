// Stand-in for the Unity engine: UnityEngine.Object (Unity's null rule, Instantiate, Destroy, DontDestroyOnLoad).
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;

        internal readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value ?? ""; }
        }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // Unity's null rule: a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
            if (aNull && bNull) return true;
            if (bNull) return a.destroyed;
            if (aNull) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return Alive(o); }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Lifecycle.Clone(original, null);
        }

        public static Object Instantiate(Object original)
        {
            return Lifecycle.Clone(original, null);
        }

        public static void Destroy(Object obj) { Lifecycle.Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Lifecycle.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
            if (!Alive(go)) return;
            // Marks the root object even when the target sits lower in the hierarchy, whereas
            // Unity's DontDestroyOnLoad works only on root GameObjects and logs a warning for a
            // child.
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
    }
}
