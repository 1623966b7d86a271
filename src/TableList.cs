/*
 * Fills a scroll list with one TableListItem row per table that passes Filter. Reload rebuilds all
 * rows from Client.TableInfos in sorted order, and from then on each OnUpdateTable event adds,
 * refreshes or removes a single row. After each change Expand resizes the grid and switches
 * scrolling on or off.
 */
using System;
using System.Linq;
using Net.Protocol;
using UnityEngine;

public class TableList : MonoBehaviour {
    [SerializeField] private GameObject _prefab;
    private UnityEngine.UI.ScrollRect _scrollRect;
    private RectTransform _content;
    public Func<TableInfo, bool> Filter;

    internal bool FirstStart { get; private set; }

    private void Awake() {
        _scrollRect = GetComponent<UnityEngine.UI.ScrollRect>();
        _content = _scrollRect.content;
        _prefab.SetActive(false);
        Client.OnUpdateTable += OnUpdateTable;
    }

    private void OnDestroy() {
        Client.OnUpdateTable -= OnUpdateTable;
    }

    /// <summary>
    /// Ignored until Reload has run once, and for tables whose room model is unknown. Existing rows
    /// are matched by TableId and refreshed without checking Filter again; only new tables go
    /// through Filter, which must be assigned.
    /// </summary>
    private void OnUpdateTable(TableInfo tableInfo) {
        if (!FirstStart)
            return;
        var model = TableInfoHelper.Room(tableInfo);
        if (model == null) return;
        var existTable = _content.Cast<Transform>().Select(it => it.GetComponent<TableListItem>()).FirstOrDefault(n => n.Table.TableId == tableInfo.TableId);
        if (tableInfo.UpdateType == UpdateType.REMOVED) {
            if (existTable != null) {
                // DestroyImmediate removes the row at once, so the childCount Expand reads already
                // excludes it; Destroy would take effect only at the end of the frame.
                DestroyImmediate(existTable.gameObject);
                Expand();
            }
            return;
        }
        
        if (existTable != null) {
            existTable.Set(tableInfo);
            Expand();
            return;
        }

        if (Filter(tableInfo)) {
            Add(tableInfo);
        }
    }

    internal void Reload() {
        if (Client.TableInfos == null || _scrollRect == null) return;
        _content.DestroyChilds();
        foreach (var info in TableInfoHelper.Sort(Client.TableInfos)) {
            if (Filter(info)) {
                Add(info);
            }
        }
        // The scroll reset is delayed briefly so the new rows are laid out first; FirstStart then
        // lets live updates through.
        Invoke("Fix", 0.01f);
        FirstStart = true;
    }

    void Fix() {
        Canvas.ForceUpdateCanvases();
        Canvas.ForceUpdateCanvases();
        InitScroll();
    }

    private void Add(TableInfo table) {
        var go = Instantiate(_prefab);
        go.name = table.TableId.ToString();
        go.transform.SetParent(_content);
        go.transform.localScale = Vector2.one;
        go.SetActive(true);
        go.GetComponent<TableListItem>().Set(table);

        for (int i = 0; i < _content.childCount; i++) {
            // Rows alternate by index: even rows get a black background at alpha 0.75, odd rows
            // stay transparent.
            _content.GetChild(i).GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, i % 2 == 0 ? 0.75f : 0.0f);
        }

        Expand();
    }

    private void Expand() {
        Canvas.ForceUpdateCanvases();
        var size = GetComponent<RectTransform>().rect;
        var layoutGroup = _content.GetComponent<UnityEngine.UI.GridLayoutGroup>();
        layoutGroup.cellSize = new Vector2(size.width, layoutGroup.cellSize.y);

        // Height reserves one extra row and never less than ten rows: cell height 50 gives 500 for
        // three rows and 650 for twelve. With seven rows or fewer the view is reset to the top and
        // scrolling is disabled.
        var height = layoutGroup.cellSize.y * (Math.Max(_content.childCount + 1, 10));
        _content.GetComponent<RectTransform>().sizeDelta = new Vector2((_content.parent).GetComponent<RectTransform>().sizeDelta.x, height);
        if (_content.childCount < 8)
            Fix();
        _scrollRect.enabled = _content.childCount > 7;
        Canvas.ForceUpdateCanvases();
    }

    void InitScroll()
    {
        var scrollRect = GetComponent<UnityEngine.UI.ScrollRect>();
        scrollRect.normalizedPosition =  new Vector2(0, 1);
    }

}
