/*
 * Runs the lobby page that shows game tables either as a carousel or as a list, and saves the
 * chosen view in PlayerPrefs so the next start opens the same one. Table data comes from Client:
 * Reload asks for a check, then rebuilds the carousel or refreshes the list and applies the
 * filter. Filtering combines the search text with flag keys kept in PlayerPrefs. In carousel mode
 * the selected table drives the background: CarouselOnChange starts a timer, Update fades in once
 * it expires, and ChangeBG swaps the sprite. Client and carousel events are handled only while the
 * page is enabled.
 */
using System;
using System.Collections.Generic;
using AssetsCore;
using Net.Protocol;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class TablesPage : MonoBehaviour
{
    public Button CleanFilter;
    public SwitchButton SwitchViewButton;
    
    public Text ListText;
    public Text TablesText;

    public Text LockText;

    public Color ActiveColor = Color.white;
    public Color PassiveColor = new Color32(129, 137, 156, 255);

    public InputField FindTable;

    [SerializeField] private Animator _animator;
    [SerializeField] private Image _background;
    [SerializeField] private Backgrounds _backgrounds;
    [SerializeField] private Image _staticBg;

    private enum ViewMode
    {
        Carousel,
        List
    }

    public GameObject TableView;
    public GameObject CarouselView;

    public GameObject SeatPrefab;
    public GameObject PlayerPrefab;
    public GameObject TablePrefab;

    private ViewMode _viewMode;
    private List<TableControl> _tables = new List<TableControl>();
    private TableControl _currentTable;

    public ScrollPreviewRect Carousel;
    public TableList TableList;

    private string _filter;
    private static string ViewModeKey = "TablesPage.View";
    bool _hasTimer = false;//нужно ли следить за таймером
    private float _timer = 0;//счетчик для таймера
    string _currentBg = null;//текущий фон, чтоб не менять, если вдруг стол не менялся
    private float _delay = 0.5f;//Время задержки загрузки фона 
    internal long StackValue = 0;
    internal bool AutoRefill = true;

    private void Awake()
    {
        // The button's state is read inside SwitchViewMode to pick the target mode, so the
        // listener takes no argument.
        SwitchViewButton.onClick.AddListener(() =>
        {
            SwitchViewMode();
        });

        FindTable.onEndEdit.AddListener(Filter);

        FindTable.OnValueChangedAsObservable().Subscribe(n => { CleanFilter.gameObject.SetActive(!string.IsNullOrEmpty(n)); });

        CleanFilter.onClick.AddListener(() =>
        {
            _filter = null;
            ReloadFilter();
        });

        // There are two Filter overloads: the string one applies search text, and the TableInfo
        // one is the per-table predicate that both views use to decide visibility.
        Carousel.Filter = f => Filter(f.GetComponent<TableControl>().Info);

        TableList.Filter = Filter;
    }

    private void Start()
    {
        // Mode 0 (Carousel) is the default when nothing has been saved yet.
        var mode = (ViewMode)PlayerPrefs.GetInt(ViewModeKey, 0);
        InitializeViewMode(mode);

        // OnTableInfos fills only the visible view, so in list mode the carousel's table objects
        // are built here as well.
        if (mode == ViewMode.List)
            ReloadCarousel();
    }

    void Update()
    {
        if (_hasTimer)
        {
            _timer += Time.deltaTime;
            // The timer only runs after CarouselOnChange. After 0.5 s on the same table, and only
            // when that table's bundle differs from the background already shown, the fade is
            // played and the timer stops.
            if (_timer >= _delay && _currentTable.Model.AssetBundle != _currentBg)
            {
                _animator.CrossFade("lobby_fade_in", 0.1f);
                    
                _hasTimer = false;
                _delay = 0.5f;
            }
        }
    }

    private void OnEnable()
    {
        Client.OnUpdateTable += OnUpdateTable;
        Client.OnCreatePlayers += OnCreatePlayers;
        Client.OnLoggedIn += Reconnect;
        Client.OnPlayerChanged += Reload;

        Carousel.OnChange += CarouselOnChange;
    }

    private void OnDisable()
    {
        Client.OnUpdateTable -= OnUpdateTable;
        Client.OnCreatePlayers -= OnCreatePlayers;
        Client.OnLoggedIn -= Reconnect;
        Client.OnPlayerChanged -= Reload;

        Carousel.OnChange -= CarouselOnChange;
    }

    private void Reconnect()
    {
        SceneManager.Reload();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void ReloadFilter()
    {
        if (string.IsNullOrEmpty(_filter))
            CleanFilter.gameObject.SetActive(false);

        if (_viewMode == ViewMode.Carousel)
            Carousel.UpdateFilter();
        else
            TableList.Reload();
    }

    /// <summary>
    /// In carousel mode this reads _currentTable, so CarouselOnChange must have set it first.
    /// </summary>
    public void ChangeBG()
    {
        if (_viewMode == ViewMode.List)
        {
            _background.sprite = _backgrounds.GetBg("default");
            _animator.CrossFade("lobby_fade_in", 0.1f);
            return;
        }

        if (_viewMode == ViewMode.Carousel)
        {
            // Leaving the list view, the default sprite is replaced at once by the current table's
            // background when that name is in the list; otherwise the default stays.
            if (_background.sprite == _backgrounds.GetBg("default") && _backgrounds.ContainsBg(_currentTable.Model.AssetBundle))
                _background.sprite = _backgrounds.GetBg(_currentTable.Model.AssetBundle);
        }

        // _currentBg is not cleared in list mode, so returning to the same table stops here after
        // the default-sprite swap above.
        if (_currentBg == _currentTable.Model.AssetBundle)
            return;

        if (_backgrounds.ContainsBg(_currentTable.Model.AssetBundle))
        {
            _background.sprite = _backgrounds.GetBg(_currentTable.Model.AssetBundle);
            _currentBg = _currentTable.Model.AssetBundle;
        }
    }

    /// <summary>
    /// The money dialog opens only after the server answers the last-stack request for this table,
    /// with the same table and seat passed through.
    /// </summary>
    internal void Seat(TableInfo table, int seat = -1)
    {
        WaitingForServerDialog.Show();
        Client.Send(new GetLastStack { TableId = table.TableId });
        Client.CheckAdvanceResult(SystemConstants.REQUEST_GET_LAST_STACK, n => {
            SetMoneyDialog.instance.ShowWindow("ORDER_ADD_STACK", SetMoneyDialog.EState.LOBBY, table, seat);
        });

    }

    /// <summary>
    /// Identical text returns early, so ending an edit without changes triggers no reload.
    /// </summary>
    private void Filter(string text)
    {
        if (_filter == text)
            return;

        CleanFilter.gameObject.SetActive(!string.IsNullOrEmpty(text));
        _filter = text;

        ReloadFilter();

        if (_viewMode == ViewMode.List)
            TableList.Reload();
    }

    /// <summary>
    /// Used at start-up. Unlike SwitchViewMode, it sets the button state itself and fires the
    /// animator's "in" trigger for the list view.
    /// </summary>
    private void InitializeViewMode(ViewMode mode)
    {
        _viewMode = mode;
        PlayerPrefs.SetInt(ViewModeKey, (int)mode);

        switch (_viewMode)
        {
            case ViewMode.Carousel:
                SwitchViewButton.SetState(false);
                CarouselView.SetActive(true);
                TableView.SetActive(false);
                ListText.color = PassiveColor;
                TablesText.color = ActiveColor;
                
                break;
            case ViewMode.List:
                _animator.SetTrigger("in");
                SwitchViewButton.SetState(true);
                
                CarouselView.SetActive(false);
                TableView.SetActive(true);
                ListText.color = ActiveColor;
                TablesText.color = PassiveColor;
                
                break;
        }

        Reload();
    }

    private void SwitchViewMode()
    {
        // The button's current state decides the target: enabled selects the list view, disabled
        // selects the carousel.
        if (SwitchViewButton.isEnable)
        {
            PlayerPrefs.SetInt(ViewModeKey, (int)ViewMode.List);
            _viewMode = ViewMode.List;
            
            CarouselView.SetActive(false);
            TableView.SetActive(true);
            ListText.color = ActiveColor;
            TablesText.color = PassiveColor;
            ChangeBG();
        }
        else
        {
            PlayerPrefs.SetInt(ViewModeKey, (int)ViewMode.Carousel);
            _viewMode = ViewMode.Carousel;

            CarouselView.SetActive(true);
            TableView.SetActive(false);
            ListText.color = PassiveColor;
            TablesText.color = ActiveColor;
            ChangeBG();
            _animator.CrossFade("lobby_fade_in", 0.1f);
        }
        
        Reload();
    }

    private void Reload()
    {
        Client.Check(() =>
        {
            // The callback may run after this object is destroyed; the Unity null check skips the
            // table rebuild and the filter then.
            if (this)
            {
                OnTableInfos(null);
                ReloadFilter();
            }
        });
    }

    /// <summary>
    /// The argument is not read. In list mode the list is refreshed only after its first start has
    /// passed.
    /// </summary>
    private void OnTableInfos(TableInfos obj)
    {
        switch (_viewMode)
        {
            case ViewMode.Carousel:
                ReloadCarousel();
                break;
            case ViewMode.List:
                if (!TableList.FirstStart)
                {
                    TableList.Reload();
                }
               
                break;
        }
    }

    /// <summary>
    /// Tables are matched by TableId, so existing controls are updated in place and only new ids
    /// are instantiated. Infos with no room are skipped, and tables missing from the infos are not
    /// removed here.
    /// </summary>
    private void ReloadCarousel()
    {
        var infos = Client.TableInfos;
        if (infos == null)
        {
            return;
        }
        infos = TableInfoHelper.Sort(infos);

        foreach (var it in infos)
        {
            var room = TableInfoHelper.Room(it);
            if(room == null)
                continue;
            
            var table = _tables.Find(n => n.TableId == it.TableId);

            if (table != null)
            {
                table.Set(it);
                continue;
            }

            var go = Instantiate(TablePrefab);
            go.SetActive(true);

            table = go.GetComponent<TableControl>();
            _tables.Add(table);
            
            table.Set(it);

            Carousel.Add(go.transform);
            // Scale is reset to one after the control is parented into the carousel.
            go.transform.localScale = Vector3.one;
        }

        // Re-runs the selection logic for the current page so the rule, neighbours and background
        // reflect the fresh data.
        CarouselOnChange(Carousel.CurrentPage);
    }

    /// <summary>
    /// Unknown ids are ignored. CHANGED refreshes the control only when it is the current carousel
    /// page; any other update type removes and disposes the control.
    /// </summary>
    private void OnUpdateTable(TableInfo tableInfo)
    {
        var old = _tables.Find(n => n.TableId == tableInfo.TableId);
        if (old == null)
            return;

        if (tableInfo.UpdateType == UpdateType.CHANGED)
        {
            if (Carousel.CurrentPage == old.gameObject)
                old.UpdateInfo();

            return;
        }

        _tables.Remove(old);
        old.Dispose();
    }

    /// <summary>
    /// The parameter hides the component's own gameObject property. It sets Client.CurrentRule from
    /// the selected table.
    /// </summary>
    private void CarouselOnChange(GameObject gameObject)
    {
        if (gameObject == null) return;
        _currentTable = gameObject.GetComponent<TableControl>();
        if (_currentTable == null) return;
        Client.CurrentRule = _currentTable.Rule;

        var index = _tables.IndexOf(_currentTable);

        // Refreshes the selected table and its two neighbours: index 3 updates 2, 3 and 4, and
        // index 0 updates only 0 and 1.
        for (int i = index - 1; i < index + 2; i++)
        {
            if (i < 0 || i >= _tables.Count)
                continue;

            _tables[i].UpdateInfo();
        }

        if (_currentTable.Model == null)
            return;


        if (_currentTable.lockText!=null)
        {
            LockText.text = _currentTable.lockText;
            LockText.gameObject.SetActive(true);
        }
        else
            LockText.gameObject.SetActive(false);

        // Restarts the background delay counted in Update.
        _hasTimer = true;
        _timer = 0;
        
    }

    public void SetStaticBg()
    {
        _staticBg.sprite = _background.sprite;
        // ChangeBG is invoked by name after one second, so renaming that method breaks this call.
        Invoke("ChangeBG", 1f);
    }

    private void OnCreatePlayers(CreatePlayers msg)
    {
        if (msg.PlayerList == null || msg.PlayerList.Count == 0)
        {
            return;
        }

        // The target table is found from the first player's TableId, and the whole message is
        // passed to it.
        var info = msg.PlayerList[0];

        var table = _tables.Find(it => it.TableId == info.TableId);
        if (table != null)
        {
            table.Set(msg);
        }
    }

    /// <summary>
    /// Returns false to hide a table. A PlayerPrefs key that exists hides its category whatever its
    /// stored value, and room must not be null.
    /// </summary>
    private bool Filter(TableInfo table)
    {
        var rule = TableInfoHelper.Rule(table);
        var room = TableInfoHelper.Room(table);
        if (!string.IsNullOrEmpty(_filter) && !TableInfoHelper.Compare(table, _filter))
            return false;

        // The key is built from the seat count, so MaxPlayers 6 checks "TableFilter.6".
        if (PlayerPrefs.HasKey("TableFilter." + room.MaxPlayers))
            return false;

        if (PlayerPrefs.HasKey("TableFilter.chip") && rule.Currency == GameCurrency.Chip)
            return false;

        if (PlayerPrefs.HasKey("TableFilter.gold") && rule.Currency == GameCurrency.Gold)
            return false;

        if (PlayerPrefs.HasKey("TableFilter.full") && table.PlayerCount == room.MaxPlayers)
            return false;

        if (PlayerPrefs.HasKey("TableFilter.empty") && table.PlayerCount == 0)
            return false;

        // The stake bands split SmallBet at 10, 500 and 2500 with upper bounds inclusive; for
        // example 500 falls in small and 501 in medium.
        if (PlayerPrefs.HasKey("TableFilter.micro") && rule.SmallBet <= 10)
            return false;

        if (PlayerPrefs.HasKey("TableFilter.small") && (rule.SmallBet > 10 && rule.SmallBet <= 500))
            return false;

        if (PlayerPrefs.HasKey("TableFilter.medium") && (rule.SmallBet > 500 && rule.SmallBet <= 2500))
            return false;

        if (PlayerPrefs.HasKey("TableFilter.high") && rule.SmallBet > 2500)
            return false;

        return true;
    }

    [Serializable]
    private class BgElement
    {
        public string name;
        public Sprite image;
    }

    [Serializable]
    private class Backgrounds
    {
        [SerializeField] private List<BgElement> items;

        /// <summary>
        /// Matches on exact name and returns the first hit, or null when no entry has that name.
        /// </summary>
        public Sprite GetBg(string name)
        {
            var it = items.Find(x => x.name.Equals(name));
            if (it != null)
            {
                return it.image;
            }

            return null;
        }

        public bool ContainsBg(string name)
        {
            var it = items.Find(x => x.name.Equals(name));
            return it != null;
        }
    }
}
