// Stand-in for Unity UI's event system (UnityEngine.EventSystems: handler interfaces, event data, EventSystem, ExecuteEvents, EventTrigger): no raycasts; the host delivers input (EventSystem.Click/Drag) and ExecuteEvents calls the components that implement a handler.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        readonly EventSystem _system;
        public BaseEventData(EventSystem eventSystem) { _system = eventSystem; }
        /// <summary>
        /// Read-only in this stub; in Unity setting selectedObject calls SetSelectedGameObject on
        /// the event system.
        /// </summary>
        public GameObject selectedObject => _system?.currentSelectedGameObject;
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Unity's enum also has Right and Middle.
        /// </summary>
        public enum InputButton { Left }   // the start's and the tests' input is the left button's
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, delta;
        public InputButton button;
        public GameObject pointerEnter, pointerPress, pointerDrag;
        public Camera pressEventCamera;
        public bool dragging;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> _systems = new List<EventSystem>();
        public static EventSystem current => _systems.Count > 0 ? _systems[0] : null;
        [System.NonSerialized] GameObject _selected;
        [System.NonSerialized] bool _selecting;

        public GameObject currentSelectedGameObject => _selected;
        protected override void OnEnable() => _systems.Add(this);
        protected override void OnDisable() => _systems.Remove(this);

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (_selecting || selected == _selected) return;
            _selecting = true;
            ExecuteEvents.Execute(_selected, pointer, ExecuteEvents.deselectHandler);
            _selected = selected;
            ExecuteEvents.Execute(_selected, pointer, ExecuteEvents.selectHandler);
            _selecting = false;
        }

        // Stand-in only: the player's input as the start program and the tests type it, handled as Unity's input
        // module does. A click is press and release on one object, a drag presses on the source, begins the drag,
        // drags, releases, drops on the target and ends the drag. Both do nothing (false) while no event system is
        // enabled, as input is then off.
        static GameObject _over;
        public static bool Click(GameObject target, Vector2 position)
        {
            var d = Press(target, position);
            if (d == null) return false;
            Release(d, target);
            return true;
        }

        public static bool Drag(GameObject source, Vector2 from, GameObject target, Vector2 to)
        {
            var d = Press(source, from);
            if (d == null) return false;
            // Unlike Unity's input module, this sends no potential-drag event at press and checks
            // no drag threshold, so the drag begins as soon as a drag handler is found.
            d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(source);
            if (d.pointerDrag != null)
            {
                d.dragging = true;
                ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.beginDragHandler);
                if (d.pointerPress != d.pointerDrag) { ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler); d.pointerPress = null; }
            }
            d.delta = to - from;
            d.position = to;
            Hover(target, d);
            // Unity's module sends OnDrag on each frame the pointer moves; here one call carries
            // the whole move from the source to the target as its delta.
            ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.dragHandler);
            Release(d, target);
            return true;
        }

        static PointerEventData Press(GameObject target, Vector2 position)
        {
            if (current == null) return null;
            var d = new PointerEventData(current) { position = position };
            Hover(target, d);
            Input.PressMouseButton();
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(target) != current._selected) current.SetSelectedGameObject(null, d);
            d.pointerPress = ExecuteEvents.ExecuteHierarchy(target, d, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            return d;
        }

        static void Release(PointerEventData d, GameObject target)
        {
            Input.ReleaseMouseButton();
            ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
            if (d.pointerPress != null && d.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target)) ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerClickHandler);
            if (d.pointerDrag != null && d.dragging) ExecuteEvents.ExecuteHierarchy(target, d, ExecuteEvents.dropHandler);
            d.dragging = false;
            ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.endDragHandler);
        }

        static void Hover(GameObject target, PointerEventData d)
        {
            List<GameObject> was = Chain(_over), now = Chain(target);
            foreach (var g in was.Except(now)) ExecuteEvents.Execute(g, d, ExecuteEvents.pointerExitHandler);
            d.pointerEnter = _over = target;
            Input.mousePosition = d.position;
            foreach (var g in now.Except(was)) ExecuteEvents.Execute(g, d, ExecuteEvents.pointerEnterHandler);
        }

        static List<GameObject> Chain(GameObject go)
        {
            var l = new List<GameObject>();
            for (var t = go == null ? null : go.transform; t != null; t = t.parent) l.Add(t.gameObject);
            return l;
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        static T As<T>(BaseEventData d) where T : BaseEventData => d as T;

        /// <summary>
        /// As gives null when the event data is not of the asked type, where Unity's ExecuteEvents
        /// throws an ArgumentException.
        /// </summary>
        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter(As<PointerEventData>(d));
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit(As<PointerEventData>(d));
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown(As<PointerEventData>(d));
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp(As<PointerEventData>(d));
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(As<PointerEventData>(d));
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag(As<PointerEventData>(d));
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag(As<PointerEventData>(d));
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag(As<PointerEventData>(d));
        public static readonly EventFunction<IDropHandler> dropHandler = (h, d) => h.OnDrop(As<PointerEventData>(d));
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

        static IEnumerable<T> Handlers<T>(GameObject go) where T : IEventSystemHandler =>
            go == null || !go.activeInHierarchy ? Enumerable.Empty<T>() : go.GetComponents<Component>().Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).OfType<T>();

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target).ToList();
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            Execute(handler, eventData, callbackFunction);
            return handler;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Any();

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }

    /// <summary>
    /// Unity's enum also has Scroll, UpdateSelected, Move, InitializePotentialDrag, Submit and
    /// Cancel, in another order, so from Drop on the integer values here differ from Unity's;
    /// Select is 7 here and 9 in Unity.
    /// </summary>
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Select, Deselect, BeginDrag, EndDrag }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, ISelectHandler, IDeselectHandler
    {
        [System.Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [System.Serializable] public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers => m_Delegates;

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var e in m_Delegates.ToArray()) if (e.eventID == id) e.callback?.Invoke(eventData);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Execute(EventTriggerType.Drop, eventData);
        public virtual void OnSelect(BaseEventData eventData) => Execute(EventTriggerType.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Execute(EventTriggerType.Deselect, eventData);
    }
}
