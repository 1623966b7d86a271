/*
 * A window lists competition winners for daily ("1"), weekly ("2") or monthly ("3") periods.
 * LoadHistory stores the period and date and highlights the tab. It then draws cached results from
 * CompetitionsFactory.HistoryCompetitions whose stat.fTime matches the period key, or it clears
 * the list, shows the loader and requests the data, with OnHistoryLoad drawing it later. The next
 * and previous buttons step the stored date by one period. A load lasting 10 s broadcasts
 * HistoryNotFound, which empties the list.
 */
using System;
using AssetsCore;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HistoryWindow : Window
{
    [SerializeField] private CompetitionItem _historyElement;
    [SerializeField] private GameObject _content;
    [SerializeField] private ScrollRect _scrollRect;

    [SerializeField] private Button _dayBtn,
        _weekBtn,
        _monthBtn,
        _toTopButton,
        _next,
        _previous;
    [SerializeField] private GameObject _loaderIndicator;
    [SerializeField] Text _finish;
    [SerializeField] Text _finishDate;

    [SerializeField] private Text _notFound;

    [SerializeField] private Color _activeColor;
    [SerializeField] private Color _disableColor;
    [SerializeField] private Color _ownerColor;

    /// <summary>
    /// Holds whichever of next or previous was pressed last. This button is hidden when the period
    /// it led to has no history.
    /// </summary>
    private Button _lastButton;
    /// <summary>
    /// Together with _currentId, this is the period being shown, and navigation steps from it.
    /// </summary>
    private DateTime _currentDT;
    private string _currentId;
    /// <summary>
    /// Counts the seconds the loader has been visible.
    /// </summary>
    private float _timeout;

    public void MoveToTop()
    {
        _scrollRect.normalizedPosition = new Vector2(0, 1);
    }

    /// <summary>
    /// Every competition switch starts from yesterday and shows both arrows again.
    /// </summary>
    public void ChangeCompetition(string id)
    {
        MoveToTop();

        _next.gameObject.SetActive(true);
        _previous.gameObject.SetActive(true);

        LoadHistory(id, DateTime.Now.AddDays(-1));
    }

    public void NextHistory()
    {
        _notFound.gameObject.SetActive(false);
        _previous.gameObject.SetActive(true);
        _lastButton = _next;

        // An id other than "1" to "3" loads nothing, yet the not-found label and arrow state still
        // change.
        switch (_currentId)
        {
            case "1":
                LoadHistory(_currentId, _currentDT.AddDays(1));
                break;
            case "2":
                LoadHistory(_currentId, _currentDT.AddDays(7));
                break;
            case "3":
                LoadHistory(_currentId, _currentDT.AddMonths(1));
                break;
        }
    }

    public void PreviousHistory()
    {
        _notFound.gameObject.SetActive(false);
        _next.gameObject.SetActive(true);
        _lastButton = _previous;

        switch (_currentId)
        {
            case "1":
                LoadHistory(_currentId, _currentDT.AddDays(-1));
                break;
            case "2":
                LoadHistory(_currentId, _currentDT.AddDays(-7));
                break;
            case "3":
                LoadHistory(_currentId, _currentDT.AddMonths(-1));
                break;
        }
    }

    private void Awake()
    {
        var scrollRectEvent = new ScrollRect.ScrollRectEvent();
        scrollRectEvent.AddListener(OnScrollRectChanged);
        // Assigning a new event replaces the ScrollRect's whole onValueChanged, together with any
        // listeners it already had.
        _scrollRect.onValueChanged = scrollRectEvent;

        _toTopButton.gameObject.SetActive(false);

        MessageSystem.OnMessage += OnMessage;
        Localization.OnChanged += OnLocalizationChange;

        // The window opens on yesterday's daily competition.
        LoadHistory("1", DateTime.Now.AddDays(-1));
    }

    private void OnDestroy()
    {
        MessageSystem.OnMessage -= OnMessage;
        Localization.OnChanged -= OnLocalizationChange;
    }

    private void Update()
    {
        if (_loaderIndicator.activeSelf)
        {
            // Time counts only while the loader is visible. After 10 s the window sends
            // HistoryNotFound to itself through OnMessage and restarts the count.
            _timeout += Time.deltaTime;
            if (_timeout >= 10f)
            {
                MessageSystem.Send("HistoryNotFound");
                _timeout = 0f;
            }
        }
    }

    private void OnScrollRectChanged(Vector2 v)
    {
        // The to-top button appears once the content has scrolled more than 180 units up.
        if (_content.transform.rectTransform().anchoredPosition.y > 180f)
        {
            _toTopButton.gameObject.SetActive(true);
        }
        else
        {
            _toTopButton.gameObject.SetActive(false);
        }
    }

    private void OnMessage(string msg)
    {
        if (msg != "HistoryNotFound")
            return;

        _notFound.gameObject.SetActive(true);

        _content.transform.DestroyChilds();

        // The arrow that led to the empty period is hidden, so the user cannot keep stepping in
        // that direction. The other arrow stays available.
        if(_lastButton != null) _lastButton.gameObject.SetActive(false);        
        _next.interactable = true;
        _previous.interactable = true;
        _loaderIndicator.SetActive(false);
    }

    private void OnLocalizationChange()
    {
        _finish.text = Localization.Get("Mobile.Comp.End").ToUpper();
    }

    private void LoadHistory(string id, DateTime dt)
    {
        _currentDT = dt;
        _currentId = id;

        Highlight(id);

        // A cached entry with the same fTime is drawn at once, with no request sent.
        var check = ParseDateTime(dt, id);

        foreach (var it in CompetitionsFactory.HistoryCompetitions)
        {
            if (check == it.stat.fTime)
            {
                OnHistoryLoad();
                return;
            }
        }

        _next.interactable = false;
        _previous.interactable = false;
        _loaderIndicator.SetActive(true);

        _content.transform.DestroyChilds();
        _notFound.gameObject.SetActive(false);

        // The request uses the date-only form of the key (isLink), while cache matching uses the
        // form with the time suffix.
        Singleton<CompetitionsFactory>.Instance.Load(id, ParseDateTime(dt, id, true));
        // OnHistoryLoad runs from the factory's completion callback.
        CompetitionsFactory.Check(OnHistoryLoad);
    }

    private void OnHistoryLoad()
    {
        var check = ParseDateTime(_currentDT, _currentId);

        _toTopButton.gameObject.SetActive(false);

        _content.transform.DestroyChilds();

        foreach (var it in CompetitionsFactory.HistoryCompetitions)
        {
            if (check == it.stat.fTime)
            {
                // Row backgrounds alternate. The user's own row uses _ownerColor and still flips
                // the alternation. With the user in row 2, row 1 is shaded, row 2 has the owner
                // color and row 3 is shaded.
                var isNotWhite = true;
                foreach (var winner in it.winners)
                {
                    var go = Instantiate(_historyElement.gameObject, _content.transform);
                    go.transform.SetParent(_content.transform);
                    go.transform.localScale = Vector3.one;
                    go.SetActive(true);
                    var element = go.GetComponent<CompetitionItem>();
                    element.pos.text = winner.pos.ToString();
                    element.name.text = winner.name;
                    element.id = winner.id;
                    element.chips.text = MoneyUtil.Format(winner.chips, Net.Protocol.GameCurrency.Chip);
                    element.gold.text = MoneyUtil.Format(winner.gold, Net.Protocol.GameCurrency.Gold);
                    element.score.text = winner.score.ToString();

                    // Without an avatarUrl, the avatar is fetched from a fixed server path built
                    // from the winner id.
                    if (string.IsNullOrEmpty(winner.avatarUrl))
                    {
                        element.DownloadAvatar("http://203.0.113.10:8083/avatar/" + winner.id);
                    }
                    else
                    {
                        element.DownloadAvatar(winner.avatarUrl);
                    }

                    if (Client.User.Id == winner.id)
                    {
                        element.bg.enabled = true;
                        element.bg.color = _ownerColor;
                        isNotWhite = !isNotWhite;
                    }
                    else
                    {
                        element.bg.enabled = isNotWhite;
                        isNotWhite = !isNotWhite;
                    }
                }
            }
        }

        _next.interactable = true;
        _previous.interactable = true;
        _loaderIndicator.SetActive(false);
        _notFound.gameObject.SetActive(false);
        _timeout = 0f;
    }

    /// <summary>
    /// Builds a period key and, as a side effect, writes the end date into _finish and _finishDate.
    /// Daily keys use dt's day with ".22:00:00". Weekly keys use the Monday of dt's week with
    /// ".23:00:00", except that a Monday maps to the previous Monday. Monthly keys use day "02"
    /// with ".00:00:00". Any other id yields a key with an empty day.
    /// </summary>
    private string ParseDateTime(DateTime dt, string id, bool isLink = false)
    {
        var timeSuffix = string.Empty;
        var day = string.Empty;
        var periodDate = dt;

        switch (id)
        {
            case "1":
                timeSuffix = ".22:00:00";
                day = dt.Day.ToString("00");
                break;
            case "2":
                timeSuffix = ".23:00:00";

                if (dt.DayOfWeek == DayOfWeek.Monday)
                {
                    periodDate = dt.AddDays(-7);
                    day = periodDate.Day.ToString("00");
                }
                else
                {
                    // This shifts DayOfWeek so that Sunday is 8 and the other days are their value
                    // plus one. For Wednesday, 4 - 2 = 2 days back, which lands on Monday; for
                    // Sunday, 6 days back.
                    var dayOfWeek = dt.DayOfWeek == DayOfWeek.Sunday ? 8 : (int) dt.DayOfWeek + 1;
                    periodDate = dt.AddDays(-(dayOfWeek - 2));
                    day = periodDate.Day.ToString("00");
                }
                break;
            case "3":
                timeSuffix = ".00:00:00";
                day = "02";
                break;
        }

        var result = string.Empty;

        _finish.text = Localization.Get("Mobile.Comp.End").ToUpper();
        _finishDate.text = day + "." + periodDate.Month.ToString("00") + "." + periodDate.Year;

        // The link form leaves out the time suffix and is used for the load request.
        if (isLink)
        {
            result = periodDate.Year + "-" + periodDate.Month.ToString("00") + "-" + day;
        }
        else
        {
            result = periodDate.Year + "-" + periodDate.Month.ToString("00") + "-" + day + timeSuffix;
        }

        return result;
    }

    /// <summary>
    /// All three tabs are reset to the disabled color and made clickable. The active tab then gets
    /// _activeColor and is made non-interactable, so it cannot be chosen again. Each button's
    /// object must carry a Text component.
    /// </summary>
    private void Highlight(string id)
    {
        _dayBtn.GetComponent<Text>().color = _disableColor;
        _weekBtn.GetComponent<Text>().color = _disableColor;
        _monthBtn.GetComponent<Text>().color = _disableColor;

        _dayBtn.interactable = true;
        _weekBtn.interactable = true;
        _monthBtn.interactable = true;

        switch(id)
        {
            case "1":
                _dayBtn.GetComponent<Text>().color = _activeColor;
                _dayBtn.interactable = false;
                break;
            case "2":
                _weekBtn.GetComponent<Text>().color = _activeColor;
                _weekBtn.interactable = false;
                break;
            case "3":
                _monthBtn.GetComponent<Text>().color = _activeColor;
                _monthBtn.interactable = false;
                break;
        }
    }
}
