// Stand-in for the Unity engine: the event system (pointer over UI, pointer enter/exit), driven by the host.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        static GameObject hovered;      // what the host points at
        static GameObject enterHandler; // the object that got OnPointerEnter

        public static EventSystem current
        {
            get
            {
                foreach (EventSystem es in EngineHost.All<EventSystem>())
                    if (es.enabled && es.gameObject.activeInHierarchy) return es;
                return null;
            }
        }

        public bool IsPointerOverGameObject()
        {
            // This reads only the object the host last passed to Hover, which every EventSystem
            // shares; Unity asks its input module's raycast instead.
            return hovered != null && hovered.activeInHierarchy;
        }

        // Host side: the pointer enters target (null = leaves whatever it was over).
        public static void Hover(GameObject target)
        {
            GameObject previous = enterHandler;
            hovered = target;
            enterHandler = null;
            var data = new PointerEventData(current);
            if (previous != null)
            {
                foreach (IPointerExitHandler h in Handlers<IPointerExitHandler>(previous)) h.OnPointerExit(data);
            }
            if (target != null)
            {
                // Only the nearest object up the parent chain with an enabled enter handler
                // receives the event; Unity sends enter to each object from the target up to the
                // common root.
                GameObject go = FirstWith<IPointerEnterHandler>(target);
                if (go != null)
                {
                    enterHandler = go;
                    foreach (IPointerEnterHandler h in Handlers<IPointerEnterHandler>(go)) h.OnPointerEnter(data);
                }
            }
        }

        internal static void ResetState()
        {
            hovered = null;
            enterHandler = null;
        }

        static GameObject FirstWith<T>(GameObject start) where T : class
        {
            for (Transform t = start.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (!go.activeInHierarchy) return list;
            foreach (Component c in go.GetComponents<Component>())
            {
                T h = c as T;
                if (h == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.enabled) continue;
                list.Add(h);
            }
            return list;
        }
    }
}
