/*
 * Shows a leaderboard for a daily, weekly or monthly competition, built from the data held by
 * CompetitionsFactory. The period buttons and OnEnable both go through ChangeCompetition. It
 * reuses the factory's data when the cTime stored for that period still matches. Otherwise it asks
 * the factory to load and passes Initialize to CompetitionsFactory.Check as the callback.
 * Initialize rebuilds the rows, records the period's cTime and hides the loader. ShowWindow sets
 * _type and _hasChange, so the enable that follows opens that period instead of DAILY.
 */
using UnityEngine;
using UnityEngine.UI;
using Net.Protocol;
using AssetsCore;

public class RaitingWindow : Window
{
    #region EXPOSE
    [SerializeField]
    private CompetitionItem _raitingElement;
    [SerializeField]
    private GameObject _content;
    [SerializeField]
    private ScrollRect _scrollRect;
    [SerializeField]
    private Button _dayBtn;
    [SerializeField]
    private Button _weekBtn;
    [SerializeField]
    private Button _monthBtn;
    [SerializeField]
    private Button _toTopButton;
    [SerializeField]
    private GameObject _loaderIndicator;
    [SerializeField]
    private Color _activeColor;
    [SerializeField]
    private Color _disableColor;
    [SerializeField]
    private Color _ownerColor;
    [SerializeField]
    private Text _jackpotChips;
    [SerializeField]
    private Text _jackpotGold;
    #endregion

    #region PRIVATE
    /// <summary>
    /// Period requested through ShowWindow; OnEnable reads it only while _hasChange is set.
    /// </summary>
    private ECompetitionType _type;
    /// <summary>
    /// Last rendered cTime per period, written in Initialize and compared in ChangeCompetition to
    /// skip a reload; each stays null until its period has been shown once.
    /// </summary>
    private string _cTimeDaily;
    private string _cTimeWeekly;
    private string _cTimeMonthly;
    private bool _hasRequest;
    /// <summary>
    /// Set by ShowWindow and cleared on disable, so only the enable right after ShowWindow uses
    /// _type; any other enable falls back to DAILY.
    /// </summary>
    private bool _hasChange;
    #endregion

    #region PUBLIC

    /// <summary>
    /// Перемещает скролл в начано рейтинга
    /// </summary>
    public void MoveToTop()
    {
        // In a ScrollRect, a normalized y of 1 is the top of the scroll range.
        _scrollRect.normalizedPosition = new Vector2(0, 1);
    }

    /// <summary>
    /// Показывает окно рейтинга с базовым типов рейтинга
    /// </summary>
    /// <param name="type"></param>
    public void ShowWindow(ECompetitionType type)
    {
        // Stored before Show, so OnEnable can pick this period rather than DAILY.
        _type = type;
        _hasChange = true;
        Show();
    }

    /// <summary>
    /// Изменяет тип рейтинга
    /// </summary>
    /// <param name="type"></param>
    public void ChangeCompetition(ECompetitionType type)
    {

        // Fast path. If _cTimeWeekly is "A" and the factory's WEEKLY entry also has cTime "A", the
        // rows are rebuilt from cached data. If the entry is missing or its cTime is now "B", the
        // code falls through to a reload.
        string cTime = GetLastTime(type);
        if (cTime != null)
        {
            if (Singleton<CompetitionsFactory>.Instance.Competitions.ContainsKey(type) &&
                Singleton<CompetitionsFactory>.Instance.Competitions[type].stat.cTime == cTime)
            {
                Initialize(type);
                return;
            }
        }
        // The old rows are cleared and the loader is shown while the load is pending; Initialize
        // hides the loader again when the callback runs.
        Singleton<CompetitionsFactory>.Instance.Load(type);
        CompetitionsFactory.Check(() =>
        {
           Initialize(type);
        }
            );
        _content.transform.DestroyChilds();
        _loaderIndicator.SetActive(true);
    }
    #endregion

    #region UNITY
    /// <summary>
    /// Assigning a fresh ScrollRectEvent replaces any onValueChanged listeners set on the
    /// ScrollRect, leaving OnScrollRectChanged as its only handler.
    /// </summary>
    private void Awake() {
        _dayBtn.onClick.AddListener(() => ChangeCompetition(ECompetitionType.DAILY));
        _weekBtn.onClick.AddListener(() => ChangeCompetition(ECompetitionType.WEEKLY));
        _monthBtn.onClick.AddListener(() => ChangeCompetition(ECompetitionType.MONTHLY));
        var scrollRectEvent = new ScrollRect.ScrollRectEvent();
        scrollRectEvent.AddListener(OnScrollRectChanged);
        _scrollRect.onValueChanged = scrollRectEvent;
        // Starts hidden; only OnScrollRectChanged and Initialize change its visibility afterwards.
        _toTopButton.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (_hasChange)
        {
            ChangeCompetition(_type);
        }
            
        else
        {
            ChangeCompetition(ECompetitionType.DAILY);
        }
    }

    private void OnDisable()
    {
        _hasChange = false;
    }
    #endregion
    #region PRIVATE

    private void OnScrollRectChanged(Vector2 v)
    {
        // The content's anchored y grows as the list is scrolled down. For example, 200 shows the
        // to-top button and 150 hides it.
        if (_content.transform.rectTransform().anchoredPosition.y > 180)
        {
           
            _toTopButton.gameObject.SetActive(true);
        } 
            
        else
        {
          
            _toTopButton.gameObject.SetActive(false);
        }
            
    }

    /// <summary>
    /// Any other type returns null, which makes ChangeCompetition always reload.
    /// </summary>
    private string GetLastTime(ECompetitionType type)
    {
        switch (type)
        {
            case ECompetitionType.DAILY:
                return _cTimeDaily;
            case ECompetitionType.WEEKLY:
                return _cTimeWeekly;
            case ECompetitionType.MONTHLY:
                return _cTimeMonthly;
        }

        return null;
    }

    /// <summary>
    /// Types outside the three periods are ignored, so nothing is cached for them.
    /// </summary>
    private void SetLastTime(ECompetitionType type, string cTime)
    {
        switch (type)
        {
            case ECompetitionType.DAILY:
                _cTimeDaily = cTime;
                break;
            case ECompetitionType.WEEKLY:
                _cTimeWeekly = cTime;
                break;
            case ECompetitionType.MONTHLY:
                _cTimeMonthly = cTime;
                break;
        }
    }

    /// <summary>
    /// All three buttons are reset first, then the shown period is colored active and made
    /// non-interactable so it cannot be requested again while displayed. The factory must hold an
    /// entry for type, because the indexer below is used without a ContainsKey check.
    /// </summary>
    private void Initialize(ECompetitionType type)
    {
        _toTopButton.gameObject.SetActive(false);
        _dayBtn.GetComponent<Text>().color = _disableColor;
        _weekBtn.GetComponent<Text>().color = _disableColor;
        _monthBtn.GetComponent<Text>().color = _disableColor;
        _dayBtn.interactable = true;
        _weekBtn.interactable = true;
        _monthBtn.interactable = true;
        switch (type)
        {
            case ECompetitionType.DAILY:
                _dayBtn.GetComponent<Text>().color = _activeColor;
                _dayBtn.interactable = false;
                break;
            case ECompetitionType.WEEKLY:
                _weekBtn.GetComponent<Text>().color = _activeColor;
                _weekBtn.interactable = false;
                break;
            case ECompetitionType.MONTHLY:
                _monthBtn.GetComponent<Text>().color = _activeColor;
                _monthBtn.interactable = false;
                break;
        }

        _content.transform.DestroyChilds();
        var competition = Singleton<CompetitionsFactory>.Instance.Competitions[type];
        // The cache slot comes from stat.type in the data, not from the type argument.
        SetLastTime(competition.stat.type, competition.stat.cTime);
        // Row striping: the flag flips after every row, so rows 1, 3 and 5 get a background and
        // rows 2 and 4 do not. The current user's row always gets _ownerColor but still flips the
        // flag, so the rows after it keep the same pattern.
        var isNotWhite = true;
        foreach (var player in competition.players)
        {
            var obj = Instantiate(_raitingElement.gameObject, _content.transform);
            obj.transform.SetParent(_content.transform);
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            var element = obj.GetComponent<CompetitionItem>();
            element.pos.text = player.pos.ToString();
            element.name.text = player.name;
            element.id = player.id;
            element.score.text = player.score.ToString();
            // When a player has no avatarUrl, a fallback address is built from the player id.
            if (string.IsNullOrEmpty(player.avatarUrl))
            {
                element.DownloadAvatar("http://203.0.113.10:8083/avatar/" + player.id);
            }
            else
            {
                element.DownloadAvatar(player.avatarUrl);
            }
                
            if (Client.User.Id == player.id)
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
            

        
        // After the rebuild the list scrolls back to the top, both jackpots are formatted in their
        // own currency, and the loader is hidden last.
        _scrollRect.normalizedPosition = new Vector2(0, 1);
        var chips = Singleton<CompetitionsFactory>.Instance.Competitions[type].stat.jpChips;
        var gold = Singleton<CompetitionsFactory>.Instance.Competitions[type].stat.jpGold;
        _jackpotChips.text = MoneyUtil.Format(chips, GameCurrency.Chip);
        _jackpotGold.text = MoneyUtil.Format(gold, GameCurrency.Gold);
        _loaderIndicator.SetActive(false);
    }
    #endregion
}
