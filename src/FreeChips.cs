/*
 * Runs the free-chips bonus widget. Awake asks the server for bonus info. A server result carrying
 * an ads bonus id sets the countdown deadline and the bonus order id, and ad-completion messages
 * send the matching bonus flag. Every frame, Initialized marks chip elements as collected up to
 * the order's Position and moves the slider. Time then updates the countdown text, or clears the
 * countdown when it runs out and swaps the timer objects back for the titles. A nonzero _timeTimer
 * means a countdown is running, and the button stays disabled while it does.
 */
using System;
using System.Collections.Generic;
using AssetsCore;
using Net.Protocol;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class FreeChips : MonoBehaviour
{
    [SerializeField]
    private Slider _sliderAcceptChips;

    [SerializeField]
    private List<FreeChipsElement> _freeChips = new List<FreeChipsElement>(5);

    [SerializeField]
    private GameObject[] _titleFreeChips = new GameObject[2];

    [SerializeField]
    private GameObject[] _timerFreeChips = new GameObject[2];

    [SerializeField]
    private Sprite _coinImage;

    [SerializeField]
    private Sprite _acceptChipsImage;

    /// <summary>
    /// Absolute deadline in DateTime ticks; 0 means no countdown is running.
    /// </summary>
    [SerializeField]
    private long _timeTimer;

    /// <summary>
    /// Id of the order in GameFactory.Orders that gives the bonus position; while it is 0,
    /// Initialized stops after the slider check.
    /// </summary>
    [SerializeField]
    private int _adsBonusOrderID;

    FreeChipsElement chipElement;
    int indexBonus;

    /// <summary>
    /// Searches Orders on every access and returns null if no order matches.
    /// </summary>
    internal MOrder AdsBonusOrder { get { return Singleton<GameFactory>.Instance.Orders.Find(it => it.Id == _adsBonusOrderID); } }

    private void Awake()
    {
        MessageSystem.OnMessage += OnMessage;
        Client.OnAdvancedResult += HandleResult;
        Client.Check(Check);
    }

    /// <summary>
    /// Unsubscribes from the static events so they no longer hold this destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        MessageSystem.OnMessage -= OnMessage;
        
        Client.OnAdvancedResult -= HandleResult;
    }

    void OnMessage(string id) {
        if(id == "AquireAds") {
            Send((int)InfoFlags.IF_AdsBonus);
            Debug.Log("AquireAds");
            AppsFlyer.trackEvent("UnityAds", "AquireAds");
        }
        if(id == "AquireAdsX2") {
            Send((int)InfoFlags.IF_AdsBonusX2);
            Debug.Log("AquireAdsX2");
            AppsFlyer.trackEvent("UnityAds", "AquireAdsX2");
        }
    }

    void Check() {
        Send((int)InfoFlags.IF_Bonuses);
    }

    void Send(int flags) {
        Client.Send(new InfoFromClient { Flags = flags });
    }

    void HandleResult(AdvancedResult obj) {
        // Only info-request results that include an AdsBonusId are handled.
        if(obj.RequestCode != Net.Protocol.SystemConstants.REQUEST_INFO_FROM_CLIENT) return;
        if(!obj.ParamList.Exists(it => it.Type == Net.Protocol.ResultParamType.AdsBonusId)) return;
        AdvancedResultHelper.IntParam(obj, Net.Protocol.ResultParamType.AdsBonusSecondsLeft, i =>
        {
            // Seconds left become an absolute deadline; 90 seconds gives now plus 900,000,000
            // ticks. For 0 or less the deadline is now, so the next Time call ends the countdown.
            if(i > 0) _timeTimer = DateTime.Now.Ticks + TimeSpan.FromSeconds(i).Ticks;
            else _timeTimer = DateTime.Now.Ticks;
        });

        AdvancedResultHelper.IntParam(obj, Net.Protocol.ResultParamType.AdsBonusId, i =>
        {
            _adsBonusOrderID = i;
        });

        GetBonus(_timeTimer, _adsBonusOrderID);
    }
    public void CheckAcceptFreeChips()
    {
        if (_timeTimer != 0)
        {

            // Finds the first element not yet accepted; the elements are expected in slider order.
            chipElement = _freeChips.Find(n => n.Accept == false);

            if (chipElement != null)
            {
                // Once the slider reaches that element's position, the element is marked accepted
                // and the countdown view is shown.
                if (_sliderAcceptChips.value >= chipElement.SliderPosition)
                {
                    AcceptEvent(chipElement);
                    TimerOnEvent();
                }
            }
            else if (chipElement == null)
            {
                // With every element accepted, the slider is pinned at its maximum.
                TimerOnEvent();
                _sliderAcceptChips.value = _sliderAcceptChips.maxValue;
            }
        }
        else
        {
            TimerOffEvent();
        }
    }

    /// <summary>
    /// Runs every frame. For bonus position p, elements 0 to p-2 are marked accepted. For example,
    /// with p = 3 and no countdown the slider sits at element 2's position, and with a countdown at
    /// element 1's. With p = 1 everything resets if there is no countdown; if a countdown is
    /// running, all elements but the last are accepted.
    /// </summary>
    private void Initialized()
    {
        CheckAcceptFreeChips();

        if (_adsBonusOrderID != 0)
            indexBonus = AdsBonusOrder.Position;
        else
            return;

        if (indexBonus == 1 && _timeTimer == 0)
        {
            ResetAllPoints();
            TimerOffEvent();

        }
        else if (indexBonus == 1 && _timeTimer != 0)
        {
            for (int i = 0; i < _freeChips.Count - 1; i++)
            {
                _freeChips[i].Accept = true;
                AcceptEvent(_freeChips[i]);
                _sliderAcceptChips.value = (_freeChips[i + 1].SliderPosition);
            }

        }
        else if (indexBonus != 1 && _timeTimer == 0)
        {
            for (int i = 0; i < indexBonus - 1; i++)
            {
                _freeChips[i].Accept = true;
                AcceptEvent(_freeChips[i]);
                _sliderAcceptChips.value = (_freeChips[i + 1].SliderPosition);
            }

        }
        else
        {
            for (int i = 0; i < indexBonus - 1; i++)
            {
                _freeChips[i].Accept = true;
                AcceptEvent(_freeChips[i]);
                _sliderAcceptChips.value = (_freeChips[i].SliderPosition);
            }
        }
    }


    public void GetBonus(long time, int id)
    {
        _timeTimer = time;
        _adsBonusOrderID = id;

        if (time != 0)
        {
            TimerOnEvent();
        }
    }

    private void Time()
    {
        if (_timeTimer != 0)
        {
            // Remaining ticks; below 1 the deadline has passed.
            var timeSpan = _timeTimer - DateTime.Now.Ticks;
            if (timeSpan < 1)
            {
                _timeTimer = 0;
                TimerOffEvent();
            }
            else
            {
                foreach (var t in _timerFreeChips)
                {
                    // The remaining ticks are shown as a clock time, so 3,723 seconds reads
                    // "01:02:03".
                    t.GetComponent<Text>().text = new DateTime(timeSpan).ToString("HH:mm:ss");
                }
            }
        }
    }

    void Update()
    {
        Initialized();
        Time();
    }

    [Serializable]
    public class FreeChipsElement
    {
        public float SliderPosition;
        public Image ChipsImage;
        public Color32 ColorChip;
        public bool Accept;

        internal void SwitchFreeChipsElement(bool accept, Color32 color, Sprite icon)
        {
            Accept = accept;
            ChipsImage.color = color;
            ChipsImage.sprite = icon;
        }
    }

    private void AcceptEvent(FreeChipsElement chipElement)
    {
        chipElement.SwitchFreeChipsElement(true, Color.white, _acceptChipsImage);
    }

    public void TimerOnEvent()
    {
        ActiveSwitch(_timerFreeChips, _titleFreeChips);
        GetComponent<Button>().enabled = false;
    }

    public void TimerOffEvent()
    {
        ActiveSwitch(_titleFreeChips, _timerFreeChips);
        GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// Shows every object in the first array and hides every object in the second.
    /// </summary>
    private void ActiveSwitch(GameObject[] ActiveObjects, GameObject[] DeactiveObject)
    {
        foreach (var a in ActiveObjects)
        {
            a.SetActive(true);
        }
        foreach (var d in DeactiveObject)
        {
            d.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the slider to 0 and every element to unaccepted, each with the coin sprite and its
    /// own colour.
    /// </summary>
    private void ResetAllPoints()
    {
        _sliderAcceptChips.value = 0;
        TimerOffEvent();

        foreach (var element in _freeChips)
        {
            element.SwitchFreeChipsElement(false, element.ColorChip, _coinImage);
        }
    }
}
