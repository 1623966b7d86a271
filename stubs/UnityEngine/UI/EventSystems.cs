// Stand-in for the Unity engine: UnityEngine.EventSystems (UIBehaviour, EventSystem, pointer event data, handler interfaces).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    // Base of the UI components: the Unity messages as protected virtual methods, as in Unity.
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    // The first enabled EventSystem is the current one; it keeps the selected object.
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();
        private GameObject _selected;

        public static EventSystem current
        {
            get { return _systems.Count > 0 ? _systems[0] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return _selected; }
        }

        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A call made while a selection is under way returns silently in this stub, whereas
            // Unity logs an error before returning.
            if (alreadySelecting || selected == _selected)
            {
                return;
            }
            alreadySelecting = true;
            try
            {
                GameObject old = _selected;
                _selected = selected;
                if (old != null)
                {
                    foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>())
                    {
                        h.OnDeselect(pointer);
                    }
                }
                if (selected != null)
                {
                    foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>())
                    {
                        h.OnSelect(pointer);
                    }
                }
            }
            finally
            {
                alreadySelecting = false;
            }
        }

        // Nothing is drawn: the hit is the object the event was aimed at (pointerCurrentRaycast), then its
        // ancestors that hold a graphic taking raycasts.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            GameObject hit = eventData.pointerCurrentRaycast.gameObject;
            if (hit == null)
            {
                return;
            }
            raycastResults.Add(eventData.pointerCurrentRaycast);
            for (Transform t = hit.transform.parent; t != null; t = t.parent)
            {
                UI.Graphic g = t.GetComponent<UI.Graphic>();
                if (g != null && g.raycastTarget && g.IsActive())
                {
                    RaycastResult r = new RaycastResult();
                    r.gameObject = t.gameObject;
                    r.index = raycastResults.Count;
                    raycastResults.Add(r);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!_systems.Contains(this))
            {
                _systems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
            base.OnDisable();
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is not kept in this stub, unlike in Unity's BaseEventData.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int index;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public float clickTime { get; set; }
        public InputButton button { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }
}
