/*
 * Shows one lobby table as a carousel page. Set(TableInfo) fills name, id, currency icon, stakes
 * and flag, and on its first call builds a seat button and avatar per seat slot;
 * Set(CreatePlayers) then shows who sits where. The full seat layout shows only while this table
 * is the current page, otherwise a compact inactive layout, switched by the carousel change event.
 * Each frame the table shrinks with its distance from the centre.
 */
using System.Collections.Generic;
using Net.Protocol;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TableControl : MonoBehaviour
{
    public Text Name;
    public Text Id;
    public Text Stack;
    public Image Money;
    public Image Language;
    public GameObject LangGo;
    
    public Sprite ChipsSprite;
    public Sprite GoldSprite;
    public Sprite RfpSprite;

    public Sprite InActiveSeat;
    public Sprite InActivePlayer;
    public Sprite InLockSeat;

    /// <summary>
    /// Smallest scale, reached at a page width or more from the centre; also the starting scale of
    /// tables that are not the current page.
    /// </summary>
    private static float _minScale = 0.7f;
    internal int TableId;
    internal MRoom Model;
    internal Rule Rule;
    internal TableInfo Info;
    internal Dictionary<int, PlayerAvatar> Players = new Dictionary<int, PlayerAvatar>();
    private float _width;
    public bool canSeat;
    public string lockText;
    private bool _isInit;

    private GameObject _seats;
    private GameObject _inactiveSeats;

    /// <summary>
    /// Found lazily once Model is set, as the child named by the seat count, e.g. "6" for a
    /// six-seat room; while null, CarouselOnOnChange and Set(CreatePlayers) return early.
    /// </summary>
    internal GameObject Seats
    {
        get
        {
            if (_seats == null && Model != null)
            {
                _seats = gameObject.Child(Model.MaxPlayers.ToString());
            }
            return _seats;
        }
    }

    internal TablesPage Page { get { return FindObjectOfType<TablesPage>(); } }

    void Awake()
    {
        Page.Carousel.OnChange += CarouselOnOnChange;
        _width = Page.Carousel.PageWidth;
    }

    void OnDestroy()
    {
        if (Page != null) {
            Page.Carousel.OnChange -= CarouselOnOnChange;
        }
    }

    void OnEnable()
    {
        CarouselOnOnChange(Page.Carousel.CurrentPage);
    }

    /// <summary>
    /// Exactly one of the two layouts is active: the full seats on the current page, the inactive
    /// layout elsewhere.
    /// </summary>
    private void CarouselOnOnChange(GameObject current)
    {
        if (Seats == null) return;
        _seats.SetActive(gameObject == current);
        _inactiveSeats.SetActive(!_seats.activeSelf);
    }

    internal void Set(TableInfo info)
    {
        Info = info;
        TableId = info.TableId;
        name = TableId.ToString();
        Model = TableInfoHelper.Room(info);
        Rule = TableInfoHelper.Rule(info);
        Name.text = Model.DisplayName;
        Id.text = "ID " + TableId;

        switch (Rule?.Currency)
        {
            case GameCurrency.Chip:
                Money.sprite = ChipsSprite;
                Money.color = new Color32(0xee, 0x34, 0x39, 0xff);
                break;
            case GameCurrency.Gold:
                Money.sprite = GoldSprite;
                Money.color = new Color32(0xff, 0xd7, 0x00, 0xff);
                break;
            case GameCurrency.Rfp:
                Money.sprite = RfpSprite;
                break;
        }

        lockText = TableInfoHelper.AdvancedCheck(info, false);
        canSeat = TableInfoHelper.IsOpen(info);

        // A table whose rule is not in the rule list shows no stakes.
        Stack.text = Rule != null ? MoneyUtil.Stack(Rule) : string.Empty;

        Seats.SetActive(Page.Carousel.CurrentPage == gameObject);
        // The inactive layout is the child named with a leading minus, e.g. "-6".
        _inactiveSeats = gameObject.Child("-" + Model.MaxPlayers);
        _inactiveSeats.SetActive(!_seats.activeSelf);
        if (!_seats.activeSelf) { 
            transform.localScale = new Vector3(_minScale, _minScale, _minScale);
        }

        Language.sprite = Resources.Load<Sprite>("Flags/" + info.Language);
        LangGo.SetActive(Language.sprite != null);

        Init();
    }

    /// <summary>
    /// Runs only on the first Set, so the Empty or Lock placeholder follows canSeat at that time.
    /// Each seat child's name must parse as an integer seat id, since int.Parse throws otherwise,
    /// and must be unique, since Players.Add throws on a duplicate key.
    /// </summary>
    private void Init()
    {
        if (_isInit)
            return;
        _isInit = true;
        var page = Page;
        foreach (Transform seat in Seats.transform)
        {
            var seatId = int.Parse(seat.name);
            var go = Instantiate(page.SeatPrefab);
            go.transform.SetParent(seat);
            go.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            go.transform.localScale = Vector3.one;
            go.GetComponent<Button>().onClick.AddListener(() => { OnClick(seatId); });
            go.SetActive(true);

            var playerGo = Instantiate(page.PlayerPrefab);
            playerGo.name = "Player";
            playerGo.transform.SetParent(go.transform);
            playerGo.transform.localScale = Vector3.one;
            playerGo.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            var player = playerGo.GetComponent<PlayerAvatar>();
            if (canSeat) {
                player.Empty = go.Child("Empty");
            } else {
                player.Empty = go.Child("Lock");
            }
            player.Empty.SetActive(true);
            Players.Add(seatId, player);
        }
    }

    /// <summary>
    /// Full layout: all avatars are hidden with placeholders shown, seats absent from the list lose
    /// their avatar data, then each listed player on a known seat gets its avatar and stack.
    /// Inactive layout: each seat image gets the player sprite when its name matches a listed seat,
    /// else the open or locked sprite.
    /// </summary>
    internal void Set(CreatePlayers players)
    {
        if (Seats == null) return;
        if (_seats.activeSelf) {
            foreach (var item in Players.Values)
            {
                item.gameObject.SetActive(false);
                item.Empty.SetActive(true);
            }
            foreach (var it in Players) {
                if (players.PlayerList.Exists(n => n.Seat == it.Key) == false) {
                    it.Value.CleanAvatar();
                    it.Value.Player = null;
                }
            }
            foreach (var p in players.PlayerList)
            {
                if (Players.ContainsKey(p.Seat))
                {
                    var item = Players[p.Seat];
                    item.gameObject.SetActive(true);
                    item.Set(p);
                    item.SetMoney(p.Money.Stack, Rule.Currency);
                }
            }
        }
        if (_inactiveSeats.activeSelf) {
            foreach (Transform transform in _inactiveSeats.transform) {
                var seat = transform.GetComponent<Image>();
                if (players.PlayerList.Find(it => it.Seat.ToString() == seat.name) != null) {
                    seat.sprite = InActivePlayer;
                } else {
                    if (canSeat) {
                        seat.sprite = InActiveSeat;
                    } else {
                        seat.sprite = InLockSeat;
                    }
                }
            }
        }
    }

    internal void Dispose()
    {
        Destroy(gameObject);
    }

    internal void UpdateInfo() {
        Client.Send(new GuysAtTable { TableId = TableId });
    }

    public void Click() {
        SeatFromLobbyDialog.instance.ShowWindow(Info);
    }

    /// <summary>
    /// Any non-null AdvancedCheck result, the value Set stores in lockText, ignores the click;
    /// otherwise an empty seat asks TablesPage to seat the player and an occupied one sends
    /// ShowProfile with the occupant.
    /// </summary>
    void OnClick(int seat)
    {
        if (TableInfoHelper.AdvancedCheck (Info, false) != null)
            return;
        var item = Players[seat];
        if (item.Player == null) {
            FindObjectOfType<TablesPage> ().Seat (Info, seat);
        } else {
            MessageSystemHelper.Send(gameObject, "ShowProfile", item.Player);
        }
        }

    // Update is called once per frame
    private void Update()
    {
        // Distance is clamped to [0, _width] and turned into a percentage of the width; the target
        // scale falls linearly from 1 to _minScale. Example, _width 1000 at distance 500: scale
        // 50, target 1 - 50*0.3/100 = 0.85, eased toward at six times the frame time.
        var center = Vector3.zero;
        var distance = Vector3.Distance(center, transform.localPosition);
        var z = Mathf.Clamp(distance, 0, _width);
        var scale = z / (_width / 100);
        z = Mathf.Clamp(1.0f - scale * (1.0f - _minScale) / 100.0f, _minScale, 1.0f);
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(z, z, z), Time.deltaTime * 6);
    }
}
