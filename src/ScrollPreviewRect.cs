/*
 * Pages a row of RectTransforms horizontally. Each child of ContentRect has a start position at
 * index × PageWidth, and Position is an offset added to all of them. Dragging moves the offset
 * directly; on release a page is chosen, and LateUpdate eases the offset until that page sits at
 * zero. CurrentIndex clamps the index, raises OnChange and keeps only nearby pages active. Model
 * holds every added page, including ones hidden by Filter, so UpdateFilter can rebuild the row; a
 * destroyed page is dropped and the row closes up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof (Image))]
public class ScrollPreviewRect : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerClickHandler {
    private enum Status {
        Normal,
        Drag
    }

    public string PageTag = "Page";

    public string LeftStartName = "SwinningLeft";
    public string RightStartName = "SwinningRight";

    /// <summary>
    /// Limit on the horizontal swipe velocity; 0 or less means no limit.
    /// </summary>
    public float MaxSpeed;

    public float Speed = 8.0f;

    /// <summary>
    /// Pages within this many places of the current one stay active; 0 or less leaves every page
    /// active.
    /// </summary>
    public int DrawPages = 1;

    /// <summary>
    /// Pages that must fit from the last allowed index to the end: with 5 pages and a value of 2,
    /// the index stops at 3.
    /// </summary>
    public int LastElements = 1;

    public bool FastDrag = true;

    public UnityEvent OnClick = new UnityEvent();

    [SerializeField]
    internal Vector2 ContentSize;

    [SerializeField]
    internal RectTransform ContentRect;

    [SerializeField]
    private float _margin;

    public event Action<GameObject> OnChange = o => { };

    public Func<Transform, bool> Filter;

    private Vector2 _position;
    private List<Transform> Model = new List<Transform>();

    private float _width;
    private int _currentIndex;

    private Status _status;

    private Vector2 _startDragPos;

    private Vector2 _startTouchPos;
    private Vector2 _touchPos;

    private float _startTime;

    /// <summary>
    /// One start position per child of ContentRect, in sibling order. Position indexes this list by
    /// child, so the two must stay the same length.
    /// </summary>
    private readonly List<Vector2> _startPositions = new List<Vector2>();
    internal float PageWidth;

    public int CurrentIndex {
        get { return _currentIndex; }
        set {
            // The equality test sees the unclamped value, so Next on the last page still raises
            // OnChange for the same page.
            if (value == _currentIndex || ContentRect.childCount == 0) return;

            var last = Math.Max(0, ContentRect.childCount - LastElements);

            if (LastElements >= ContentRect.childCount) last = 0;

            // Example with 5 pages and LastElements 1: values -2, 2 and 9 become 0, 2 and 4.
            _currentIndex = Math.Min(Math.Max(value, 0), last);

            OnChange(ContentRect.GetChild(_currentIndex).gameObject);

            UpdateVisible();
        }
    }

    public GameObject CurrentPage {
        get {
            // The index is -1 after Reset or UpdateFilter until a page is placed, and that gives
            // null here.
            if (_currentIndex < 0 || _currentIndex >= ContentRect.childCount)
                return null;

            return ContentRect.GetChild(_currentIndex).gameObject;
        }
    }

    /// Moves the pages only
    public Vector2 Position {
        get { return _position; }
        set {
            _position = value;
            // Each child lands at its start position plus the offset, so an offset of (-2 ×
            // PageWidth, 0) puts page 2 at zero.
            for (var i = 0; i < ContentRect.childCount; i++) {
                var child = ContentRect.GetChild(i).GetComponent<RectTransform>();
                child.anchoredPosition = _startPositions[i] + _position;
            }
        }
    }

    private void Awake() {
        // Keeps the clamp in CurrentIndex from going past the final page.
        if (LastElements < 1) LastElements = 1;

        if (ContentRect == null) ContentRect = transform.Find("Content").GetComponent<RectTransform>();

        _width = ContentSize.x;
        PageWidth = _width + _margin;
        Reset();
    }

    private void OnDestroy() {
        // Destroy callbacks registered in Add see this null and stop after removing the page from
        // Model.
        ContentRect = null;
    }

    protected void OnDrawGizmos() {
        if (Application.isPlaying) return;

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(ContentRect != null ? ContentRect.transform.position : transform.position, ContentSize);
    }

    public void Add(Transform child) {
        Model.Add(child);

        // The subscription is made for filtered-out children too, so Model loses every page that
        // is destroyed.
        child.gameObject
            .OnDestroyAsObservable()
            .First()
            .Subscribe(p =>
            {
                Model.Remove(child);

                if (ContentRect == null)
                    return;

                // Indices below count the pages without the child: a page after it moves down one
                // place, and when the current page goes, the next one takes its place.
                for (var i = 0; i < ContentRect.childCount; i++) {
                    if (ContentRect.GetChild(i) != child) continue;
                    if (_currentIndex > i) _currentIndex--;
                    break;
                }

                // ContentRect still counts the dying child, so childCount - 1 is the count after
                // removal. With 4 pages and current page 3 removed, the index becomes 2 and the
                // offset becomes -2 × PageWidth, which centres it.
                if (_currentIndex >= ContentRect.childCount - 1) {
                    _currentIndex = ContentRect.childCount - 2;
                    if (_currentIndex >= 0 && _currentIndex < _startPositions.Count - 1) {
                        _position = _startPositions[_currentIndex];
                        _position.x = -_position.x;
                    }
                }

                _startPositions.Clear();

                var cnt = 0;
                foreach (Transform ch in ContentRect) {
                    if (ch == child)
                        continue;

                    // Remaining pages are numbered from zero without the dying one, so removing
                    // page 1 of 3 moves the old page 2 to x = PageWidth.
                    var startPos = new Vector2(cnt*PageWidth, 0);
                    cnt++;
                    _startPositions.Add(startPos);
                    var childRect = ch.GetComponent<RectTransform>();
                    childRect.anchoredPosition = startPos + _position;
                }

                // Runs the setter once the child has left ContentRect, so the index is clamped, OnChange
                // names the current page and the visible pages are refreshed. The index is reset first,
                // as the setter returns early if the value did not change.
                MainThreadDispatcher.Post(_ =>
                {
                    if (ContentRect == null) return;
                    var index = _currentIndex;
                    _currentIndex = -1;
                    CurrentIndex = index;
                }, null);
            });

        // A filtered-out child stays in Model, inactive and outside ContentRect, so UpdateFilter
        // can bring it back later.
        if (Filter != null && !Filter(child)) {
            child.gameObject.SetActive(false);
            return;
        }

        // Pages are appended after the existing ones: with PageWidth 500, the third page starts at
        // x = 1000.
        var ind = ContentRect.childCount;
        var startPosition = new Vector2(ind*PageWidth, 0);
        child.SetParent(ContentRect);

        child.GetComponent<RectTransform>().anchoredPosition = startPosition;
        _startPositions.Add(startPosition);

        // After Reset the index is -1, so the first page added becomes current through the setter.
        if (_currentIndex < 0)
            CurrentIndex = 0;

        Position = _position;
        UpdateVisible();
    }

    public void Clean() {
        foreach (Transform child in ContentRect) {
            // Removing the destroy triggers first keeps the callbacks from Add from running for
            // these pages.
            DestroyImmediate(child.gameObject.GetComponent<ObservableDestroyTrigger>());
        }

        ContentRect.DestroyChilds();

        Reset();
    }

    public void UpdateFilter() {
        if (Filter == null || ContentRect == null)
            return;

        // All pages are detached and re-added in Model order, so sibling indices follow the order
        // of Add, and the offset returns to zero.
        ContentRect.DetachChildren();
        _currentIndex = -1;

        _status = Status.Normal;

        _startDragPos = Vector2.zero;
        _startTouchPos = Vector2.zero;
        _position = Vector2.zero;
        _touchPos = Vector2.zero;
        _startPositions.Clear();
        foreach (var child in Model) {
            if (!Filter(child)) {
                child.SetParent(null);
                child.gameObject.SetActive(false);
                continue;
            }
            var ind = ContentRect.childCount;
            var startPosition = new Vector2(ind*PageWidth, 0);
            child.SetParent(ContentRect);

            child.GetComponent<RectTransform>().anchoredPosition = startPosition;
            _startPositions.Add(startPosition);

            if (_currentIndex < 0)
                CurrentIndex = 0;

            Position = _position;
            UpdateVisible();
        }
    }

    /// <summary>
    /// Start positions are rebuilt for the children present, but the children are not moved until
    /// Position is next set.
    /// </summary>
    public void Reset() {
        _status = Status.Normal;

        _startDragPos = Vector2.zero;
        _startTouchPos = Vector2.zero;
        _position = Vector2.zero;
        _touchPos = Vector2.zero;
        _startPositions.Clear();

        var count = ContentRect.childCount;

        _currentIndex = -1;

        for (var i = 0; i < count; i++) {
            var startPos = new Vector2(i*PageWidth, 0);
            _startPositions.Add(startPos);
        }
    }

    public void Next() {
        CurrentIndex++;
    }

    public void Prev() {
        CurrentIndex--;
    }

    public void SetCurrentFast(GameObject obj) {
        // Uses the sibling index, so obj must be a child of ContentRect. The offset is snapped
        // even when the index is unchanged.
        SetCurrentIndexFast(obj.transform.GetSiblingIndex());
        Position = -CurrentPage.GetComponent<RectTransform>().anchoredPosition;
    }

    public void SetCurrentIndexFast(int index) {
        // Unlike SetCurrentFast, nothing is snapped when the index is already current.
        if (CurrentIndex == index) return;

        CurrentIndex = index;
        // Setting the offset to minus the page's anchored position puts that page at zero at once,
        // instead of easing it there in LateUpdate.
        Position = -CurrentPage.GetComponent<RectTransform>().anchoredPosition;
    }

    public void OnBeginDrag(PointerEventData eventData) {
        _status = Status.Drag;
        _startTouchPos = eventData.position;
        _startDragPos = Position;
        _touchPos = eventData.position;
        _startTime = Time.time;
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (_status != Status.Drag) return;

        _status = Status.Normal;

        var endPoint = eventData.position;
        // _touchPos is only written in OnBeginDrag, so this is the position where the drag began.
        var startPoint = _touchPos;

        // Swipe velocity from the last recorded touch. eventData.clickTime is a time stamp rather
        // than a duration, so the scale of velocity depends on it.
        var velocity = (endPoint - startPoint)/eventData.clickTime;
        if (MaxSpeed > 0f) {
            if (velocity.x < -MaxSpeed) {
                velocity.x = -MaxSpeed;
            }
            if (velocity.x > MaxSpeed) {
                velocity.x = MaxSpeed;
            }
        }

        velocity.y = 0;

        // Every page animator has both triggers reset, then gets the one matching the swipe
        // direction; zero velocity sets neither.
        if (!string.IsNullOrEmpty(LeftStartName) && !string.IsNullOrEmpty(RightStartName)) {
            foreach (RectTransform tr in ContentRect) {
                var animator = tr.GetComponent<Animator>();
                if (animator != null) {
                    animator.ResetTrigger(LeftStartName);
                    animator.ResetTrigger(RightStartName);

                    if (velocity.x < 0f) {
                        animator.SetTrigger(LeftStartName);
                    }

                    if (velocity.x > 0f) {
                        animator.SetTrigger(RightStartName);
                    }
                }
            }
        }

        // A drag shorter than one second with a nonzero last delta moves one page. A leftward
        // swipe (negative x) goes to the next page, and any other swipe to the previous one.
        if (FastDrag && Time.time - _startTime < 1) {
            if (Math.Abs(eventData.delta.x) > 0.001) {
                CurrentIndex += velocity.x < 0f ? 1 : -1;
                return;
            }
        }

        float minMagnitude = float.MaxValue;
        var currentIndex = -1;

        // Otherwise the page nearest zero after adding velocity wins: with PageWidth 500, offset
        // -600 and no velocity, page 1 at -100 beats page 2 at 400.
        for (var i = 0; i < ContentRect.childCount; i++) {
            var child = ContentRect.GetChild(i).GetComponent<RectTransform>();
            var magnitude = (child.anchoredPosition + velocity).magnitude;

            if (magnitude < minMagnitude) {
                minMagnitude = magnitude;
                currentIndex = i;
            }
        }

        if (currentIndex == -1)
            return;

        CurrentIndex = currentIndex;
    }

    public void OnDrag(PointerEventData eventData) {
        if (_status != Status.Drag || _startPositions.Count == 0) return;

        var curPos = eventData.position;
        var diff = curPos - _startTouchPos;
        diff.y = 0;
        var dragPosition = _startDragPos + diff;

        // The offset stays between minus the last start x and zero, so the row can't be dragged
        // past either end: with 4 pages and PageWidth 500, that is -1500 to 0.
        dragPosition.x = Mathf.Max(dragPosition.x, -_startPositions.Last().x);
        dragPosition.x = Mathf.Min(dragPosition.x, 0);

        Position = dragPosition;
    }

    public void LateUpdate() {
        if (_status != Status.Normal || CurrentPage == null) return;

        // Each frame closes a Speed × deltaTime share of the remaining distance: with Speed 8 at
        // 60 frames per second, about 13% of it.
        var target = -CurrentPage.GetComponent<RectTransform>().anchoredPosition*Speed;

        Position += target*Time.deltaTime;
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (_status != Status.Normal)
            return;

        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        // The tag compared is the literal "Page"; a raycast hit on any page invokes OnClick,
        // whichever page it is.
        var any = results.Any(it => it.gameObject.tag == "Page");
        if (any) {
            OnClick.Invoke();
        }
    }

    private void UpdateVisible() {
        if (DrawPages <= 0)
            return;

        var cnt = ContentRect.childCount;

        while (--cnt >= 0) {
            // Pages from index - DrawPages to index + DrawPages stay active: current page 3 with
            // DrawPages 1 keeps pages 2 to 4, and with index -1 only page 0 stays.
            ContentRect.GetChild(cnt).gameObject.SetActive((cnt >= _currentIndex - DrawPages) &&
                                                           !(cnt > _currentIndex + DrawPages));
        }
    }
}
