// Stand-in for the Unity engine: UnityEngine.UI ScrollRect and GridLayoutGroup: stored values, the scroll position moves the content.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private Vector2 _normalizedPosition = new Vector2(0f, 1f);
        private ScrollRectEvent _onValueChanged = new ScrollRectEvent();

        public RectTransform content;

        public ScrollRectEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        // (0, 1) is the top left. Setting it moves the content over the part the scroll view's own rect hides
        // and raises onValueChanged when it changed.
        public Vector2 normalizedPosition
        {
            get { return _normalizedPosition; }
            set
            {
                if (value == _normalizedPosition)
                {
                    return;
                }
                _normalizedPosition = value;
                if (content != null)
                {
                    RectTransform view = transform as RectTransform;
                    Vector2 hidden = content.rect.size - (view != null ? view.rect.size : Vector2.zero);
                    content.anchoredPosition = new Vector2(-value.x * Math.Max(0f, hidden.x), (1f - value.y) * Math.Max(0f, hidden.y));
                }
                _onValueChanged.Invoke(value);
            }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public int constraintCount = 2;
    }
}
