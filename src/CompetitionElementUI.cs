/*
 * Drives one competition card, chosen by the competition type set in the inspector. Awake reads
 * that type's id, ticket cost and name from the game factory; CompetitionsHandler then calls
 * Initialize with the finish time, jackpots and the player's standing. Joining asks the player to
 * confirm spending tickets and sends a join request; on an OK result it reloads the competition
 * and polls every two seconds until the player shows up in its list. The time-left label is
 * rebuilt from the stored finish time when the minute changes and when the language changes.
 */
using Net.Protocol;
using UnityEngine;
using UnityEngine.UI;
using System;
using AssetsCore;

public class CompetitionElementUI : MonoBehaviour
{
    /// <summary>
    /// Chooses which competition from the game factory this card shows; Awake reads it.
    /// </summary>
    [SerializeField]
    private ECompetitionType _type;

    [SerializeField]
    private Text _time;

    [SerializeField]
    private Image _frame;

    [SerializeField]
    private Text _title;

    [SerializeField]
    private Text _chips;

    [SerializeField]
    private Text _gold;

    //Ticket
    [SerializeField]
    private Image _ticketIcon;

    [SerializeField]
    private Text _ticketCost;

    [SerializeField]
    private Button _button;

    /// <summary>
    /// Shown after joining, with the player's place and score.
    /// </summary>
    [SerializeField]
    private GameObject _infoPanel;

    [SerializeField]
    private Text _place;

    [SerializeField]
    private Text _score;

    [SerializeField]
    private Color _baseColor;

    [SerializeField]
    private Color _activeColor;

    [SerializeField]
    private CompetitionsHandler _parent;

    /// <summary>
    /// Before the player joins, clicking the card frame starts joining; after joining, it opens the
    /// rating window.
    /// </summary>
    [SerializeField]
    private Button _frameButton;

    private int _id;

    private int _cost;

    /// <summary>
    /// Localization key placed before the time left; ParseTimeLeft switches it to
    /// Mobile.Comp.Complete once the finish time has passed, and no shown code sets it back.
    /// </summary>
    private string _key = "Mobile.Comp.TimeLeft";

    /// <summary>
    /// Minute of the UTC time at the last parse; Update compares it with the current minute to
    /// decide when to refresh.
    /// </summary>
    private int _parsedMinute;

    private string _name;

    /// <summary>
    /// Finish time string from the last Initialize, reused by Update and OnLocalizationChange.
    /// </summary>
    private string _fTime;

    /// <summary>
    /// Set by Initialize; until then Update leaves the time label alone.
    /// </summary>
    private bool _isInitialized;

    public void Initialize(string fTime, long chips, long gold, int place, long score, bool hasJoined)
    {
        var timeLeft = ParseTimeLeft(fTime);
        _time.text = Localization.Get(_key) + timeLeft;
        _chips.text = MoneyUtil.Format(chips, GameCurrency.Chip);
        _gold.text = MoneyUtil.Format(gold, GameCurrency.Gold);
        _place.text = place.ToString();
        _score.text = score.ToString();
       
        // A player already in the competition gets the joined look and standings from the factory;
        // otherwise the frame's listeners are replaced so that a click starts joining.
        if (hasJoined)
        {
            OnJoinSuccessUI();
            OnJoinSuccess();
        }
        else
        {
            _frameButton.onClick.RemoveAllListeners();
            _frameButton.onClick.AddListener(JoinToCompetition);
        }

        _isInitialized = true;
    }

    public void JoinToCompetition()
    {
        // With too few tickets, the warning dialog's button sends the buffs message instead of
        // joining, and the cost is passed to the dialog.
        if (Client.Tickets.Value < _cost)
        {
            InfoDialog.Show("Mobile.Comp.NotEnoughtTickets", InfoDialog.EIcon.WARNING, Localization.Get("Mobile.Comp.ButtonLabel"), () => MessageSystem.Send("buffs"),_cost);
        }
        else
        {
            // The join request is sent only when the player confirms the dialog.
            InfoDialog.Show("Mobile.Comp.TakePart", args: new object[] { _cost }, callback: () =>
            {
                Client.Send<JoinCompetition>(new JoinCompetition { CompetitionId = _id });
            });

            // The result handler is registered when the dialog is shown, not on confirmation; a
            // result other than RESULT_OK is only logged, and the card stays unjoined.
            Client.CheckResult(SystemConstants.REQUEST_COMPETITION, (n) =>
            {
                if (n != SystemConstants.RESULT_OK)
                {
                    Debug.Log("COMP ERROR " + n);
                    return;
                }
                OnJoinSuccessUI();
                UpdateState();
            });
        }
    }

    void Awake()
    {
        // If several competitions share the type, the last one wins; if none matches, id and cost
        // stay 0. Id and cost arrive as strings and are parsed as integers.
        foreach (var competition in Singleton<GameFactory>.Instance.Competitions)
        {
            if (competition.type == _type)
            {
                _type = competition.type;
                _id = int.Parse(competition.id);
                _cost = int.Parse(competition.cost);
                _name = competition.name;
                _title.text = _name.ToTitleCase();
                _ticketCost.text = _cost.ToString();
            }

        }

        // The join button always starts joining; the frame button's listener depends on the join
        // state.
        _button.onClick.AddListener(JoinToCompetition);

        Localization.OnChanged += OnLocalizationChange;
    }

    void Update()
    {
        if (_isInitialized)
        {
            // Refreshes the label when the current minute no longer equals the one stored by the
            // last parse.
            if (_parsedMinute != DateTime.Now.Minute)
            {
                var timeLeft = ParseTimeLeft(_fTime);
                _time.text = Localization.Get(_key) + timeLeft;
            }
        }
    }

    void OnDestroy()
    {
        Localization.OnChanged -= OnLocalizationChange;
    }

    private void UpdateState()
    {
        // Asks the factory to reload this type; once it has loaded, the frame's join listener is
        // dropped and the player is looked up again.
        Singleton<CompetitionsFactory>.Instance.Load(_type);
        CompetitionsFactory.Check(() =>
        {
            _frameButton.onClick.RemoveAllListeners();
            OnJoinSuccess();
        });
    }

    private void OnJoinSuccess()
    {
        // Reads the factory's competition for this card's type.
        var comp = Singleton<CompetitionsFactory>.Instance.Competitions[_type];
        var player = comp.players.Find(x => x.id == Client.Player.UserId.Id);
        if (player != null)
        {
            _place.text = player.pos.ToString(); 
            _score.text = player.score.ToString();
            _frameButton.onClick.AddListener(()=>_parent.ShowRaiting(_type));
        }
        else
        {
            // Not in the list yet: tries again in 2 seconds through UpdateState, repeating until
            // the player appears.
            Invoke("UpdateState",2f);
        }

        
    }

    private void OnJoinSuccessUI()
    {
        _button.gameObject.SetActive(false);
        _ticketIcon.gameObject.SetActive(false);
        _ticketCost.gameObject.SetActive(false);
        _infoPanel.SetActive(true);
        _frame.color = _activeColor;
    }

    private string ParseTimeLeft(string fTime)
    {
        _fTime = fTime;

        var timeLeft = string.Empty;
        var hDate = string.Empty;

        // Dot-separated parts are joined with spaces before parsing, so "2024.05.01" becomes "2024
        // 05 01 ". It is parsed in the invariant culture, whatever the device's culture.
        var strs = fTime.Split('.');
        foreach (var it in strs)
        {
            hDate = hDate + it + " ";

        }
        
        var cDate = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now);
        var lDate = DateTime.Parse(hDate, System.Globalization.CultureInfo.InvariantCulture);

        // Time left is the finish time minus the current UTC time.
        var ts = lDate - cDate;

        // Only positive parts are added: 1 day, 3 hours and 0 minutes gives day and hour text and
        // no minutes.
        if (ts.Days > 0)
        {
            timeLeft += ts.Days + Localization.Get("Mobile.Comp.Day");
        }
        if (ts.Hours > 0)
        {
            timeLeft += ts.Hours + Localization.Get("Mobile.Comp.Hour");
        }
        if (ts.Minutes > 0)
        {
            timeLeft += ts.Minutes + Localization.Get("Mobile.Comp.Minute");
        }
        // A finish time that has passed makes the parts negative, which switches the key to the
        // completed text with no time. With under a minute left every part is 0, so the label
        // shows the key with nothing after it.
        if (ts.Days < 0 || ts.Hours < 0 || ts.Minutes < 0)
        {
            _key = "Mobile.Comp.Complete";
            timeLeft = string.Empty;
        }
        // Stored for the minute check in Update.
        _parsedMinute = cDate.Minute;
        return timeLeft;
    }

    void OnLocalizationChange()
    {
        // A card whose standings have not come yet has no finish time to show.
        if (!_isInitialized)
            return;
        var timeLeft = ParseTimeLeft(_fTime);
        _time.text = Localization.Get(_key) + timeLeft;
    }
}
