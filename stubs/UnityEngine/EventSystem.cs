// Stand-in for Unity's UI event system (UnityEngine.EventSystems): UI raycasts hit the objects the host marks as
// covering a screen rectangle (Host.CoverScreen), and a finger of Host.Touches that lands on such an object presses
// its pointer handlers (OnPointerDown), lifting it releases them (OnPointerUp).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        // The pointer's screen position in pixels.
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem found;

        // The first enabled EventSystem on an active object; when the world has none, one is made on a new object
        // "EventSystem", as a scene's own would be.
        public static EventSystem current
        {
            get
            {
                if (found != null && found.enabled && found.gameObject.activeInHierarchy)
                    return found;
                found = null;
                foreach (Object o in FindObjectsOfType(typeof(EventSystem)))
                {
                    EventSystem system = (EventSystem)o;
                    if (system.enabled && system.gameObject.activeInHierarchy)
                    {
                        found = system;
                        return found;
                    }
                }
                found = new GameObject("EventSystem").AddComponent<EventSystem>();
                return found;
            }
        }

        // Clears the list, then adds every active object that the host marked as covering the event's position.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject hit in UIPointer.CoveredAt(eventData.position))
                raycastResults.Add(new RaycastResult { gameObject = hit });
        }

        internal static void Forget()
        {
            found = null;
        }
    }

    public enum EventTriggerType
    {
        PointerEnter,
        PointerExit,
        PointerDown,
        PointerUp,
        PointerClick
    }

    // Calls the callbacks of its entries for the pointer events it gets: a finger landing on it sends PointerEnter
    // and PointerDown; lifting sends PointerUp, PointerClick when the finger is still over it, and PointerExit.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        public void OnPointerDown(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerUp, eventData);
        }

        internal void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == id)
                    entry.callback.Invoke(eventData);
            }
        }
    }

    // The host's UI under the fingers: the covered rectangles and, for each finger down (by its index in
    // Host.Touches), the objects it pressed. Runs in Host.BeforeUpdate once the host has covered something.
    internal static class UIPointer
    {
        private sealed class Cover
        {
            public GameObject target;
            public float xMin, yMin, xMax, yMax;
        }

        private static readonly List<Cover> covers = new List<Cover>();
        private static readonly List<List<GameObject>> pressed = new List<List<GameObject>>();
        private static readonly List<Vector2> fingers = new List<Vector2>();
        private static bool hooked;

        internal static void SetCover(GameObject target, float xMin, float yMin, float xMax, float yMax)
        {
            if (!hooked)
            {
                hooked = true;
                Host.BeforeUpdate += Step;
                Host.WorldReset += Clear;
            }
            covers.RemoveAll(c => c.target == target);
            covers.Add(new Cover { target = target, xMin = xMin, yMin = yMin, xMax = xMax, yMax = yMax });
        }

        // The active covered objects whose rectangle holds the point, in the order they were covered.
        internal static List<GameObject> CoveredAt(Vector2 point)
        {
            covers.RemoveAll(c => c.target == null);
            List<GameObject> hits = new List<GameObject>();
            foreach (Cover c in covers)
            {
                if (c.target.activeInHierarchy && point.x >= c.xMin && point.x <= c.xMax && point.y >= c.yMin && point.y <= c.yMax)
                    hits.Add(c.target);
            }
            return hits;
        }

        // Fingers are matched by index: the ones past the new count were lifted, the ones past the old count landed.
        private static void Step()
        {
            List<Vector2> touches = Host.Touches;
            for (int i = pressed.Count - 1; i >= touches.Count; i--)
                Release(i);
            for (int i = 0; i < pressed.Count; i++)
                fingers[i] = touches[i];
            for (int i = pressed.Count; i < touches.Count; i++)
                Press(touches[i]);
        }

        private static void Press(Vector2 point)
        {
            List<GameObject> hits = CoveredAt(point);
            pressed.Add(hits);
            fingers.Add(point);
            if (hits.Count == 0)
                return;

            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = point;
            foreach (GameObject hit in hits)
            {
                foreach (MonoBehaviour behaviour in Handlers(hit))
                {
                    if (behaviour is EventTrigger trigger)
                        trigger.Execute(EventTriggerType.PointerEnter, data);
                    if (behaviour is IPointerDownHandler handler)
                        handler.OnPointerDown(data);
                }
            }
        }

        private static void Release(int finger)
        {
            List<GameObject> hits = pressed[finger];
            Vector2 point = fingers[finger];
            pressed.RemoveAt(finger);
            fingers.RemoveAt(finger);
            if (hits.Count == 0)
                return;

            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = point;
            List<GameObject> under = CoveredAt(point);
            foreach (GameObject hit in hits)
            {
                if (hit == null)
                    continue;
                foreach (MonoBehaviour behaviour in Handlers(hit))
                {
                    if (behaviour is IPointerUpHandler handler)
                        handler.OnPointerUp(data);
                    if (behaviour is EventTrigger trigger)
                    {
                        if (under.Contains(hit))
                            trigger.Execute(EventTriggerType.PointerClick, data);
                        trigger.Execute(EventTriggerType.PointerExit, data);
                    }
                }
            }
        }

        // The enabled pointer handlers on an active object.
        private static List<MonoBehaviour> Handlers(GameObject target)
        {
            List<MonoBehaviour> handlers = new List<MonoBehaviour>();
            if (!target.activeInHierarchy)
                return handlers;
            foreach (MonoBehaviour behaviour in target.transform.GetComponents<MonoBehaviour>())
            {
                if (behaviour.enabled && (behaviour is IPointerDownHandler || behaviour is IPointerUpHandler))
                    handlers.Add(behaviour);
            }
            return handlers;
        }

        private static void Clear()
        {
            covers.Clear();
            pressed.Clear();
            fingers.Clear();
            EventSystem.Forget();
        }
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        // Marks a UI object as covering a screen rectangle (pixels, edges included): while it is active in the
        // hierarchy, EventSystem.RaycastAll hits it there, and a finger of Host.Touches landing there presses its
        // IPointerDownHandler components (OnPointerDown) and lifting that finger releases them (OnPointerUp).
        // Covering the same object again replaces its rectangle.
        public static void CoverScreen(GameObject uiObject, float xMin, float yMin, float xMax, float yMax)
        {
            UIPointer.SetCover(uiObject, xMin, yMin, xMax, yMax);
        }
    }
}
