/*
 * Tracks the fortune gift and daily bonus through InfoFromClient requests and the server's
 * AdvancedResult replies. HandleResult turns the seconds-left values in a reply into absolute
 * deadlines in DateTime ticks. Update compares those deadlines with the clock each frame and
 * raises the countdown text and availability events. A deadline of zero means nothing is tracked,
 * and a passed deadline is reset to zero after one availability event. A fortune gift id from a
 * reply is kept, so the next request acquires that gift instead of asking again.
 */
using System;
using AssetsCore;
using Net.Protocol;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

public class BonusHandler : MonoBehaviour
{
    private int _fortuneGiftHoursLeft;

    /// <summary>
    /// Deadline in ticks; while it is 0, Update reports nothing about the fortune gift.
    /// </summary>
    private long _fortuneGiftTime;

    private long _dailyBonusTime;
    private int _fortuneGiftId;

    public int DaysInGame { get; private set; }

    #region Unity Lifecycle

    [SerializeField]
    internal StringEvent OnFortuneGiftTime = new StringEvent();
    [SerializeField]
    internal BoolEvent OnFortuneGift = new BoolEvent();
    [SerializeField]
    internal UnityEvent OnFortuneGiftEnable = new UnityEvent();
    [SerializeField]
    internal UnityEvent OnFortuneGiftDisable = new UnityEvent();
    [SerializeField]
    internal BoolEvent OnDailyBonus = new BoolEvent();
    private void Awake()
    {
        Client.OnAdvancedResult += HandleResult;
        Client.Check(Check);
        // Splits OnFortuneGift into separate enable and disable events. Update raises it every
        // frame while a deadline is set.
        OnFortuneGift.AddListener((n) =>
        {
            if (n)
            {
                OnFortuneGiftEnable.Invoke();
            }
            else
            {
                OnFortuneGiftDisable.Invoke();
            }
        });
    }

    private void OnDestroy()
    {
        Client.OnAdvancedResult -= HandleResult;
    }

    #endregion

    #region Public Methods

    public void Check()
    {
        Send(20);
    }

    public void RequestFortuneGift()
    {
        // A known gift id is cleared and the gift is acquired directly. With no id, the server is
        // asked for a gift, and a reply carrying an id sets it for the next call.
        if (_fortuneGiftId != 0)
        {
            _fortuneGiftId = 0;
            AcquireFortuneGift();
        }
        else
        {
            Send((int)InfoFromClientFlags.RequestFortuneGift);
        }
    }


    public void RequestDailyBonus()
    {
        Send((int)InfoFromClientFlags.RequestDailyBonus);
    }

    public void AcquireFortuneGift()
    {
        Send((int)InfoFromClientFlags.AcquireFortuneGift);
    }

    public void AcquireReceivedGifts()
    {
        Send((int)InfoFromClientFlags.AcquireReceivedGifts);
    }

    #endregion

    #region Helpers

    public static void AchievementPosted(int id, int postId, PlayerAchievementPostedType type)
    {
        Client.Send(new SetPlayerAchievementPosted { AchievementId = id, AchievementPostId = postId, Type = type });
    }

    private void Send(int flags)
    {
        Client.Send(new InfoFromClient { Flags = flags });
    }

    private void HandleResult(AdvancedResult obj)
    {
        if (obj.ResultCode == SystemConstants.RESULT_CANT_FORTUNE_GIFT)
        {
            AdvancedResultHelper.IntParam(obj, ResultParamType.FortuneGiftHoursLeft, i => _fortuneGiftHoursLeft = i);
            // A refusal sets the deadline to now plus the seconds left; 90 seconds adds
            // 900,000,000 ticks. Zero or less sets it to now, so the next Update reports the gift
            // as available.
            AdvancedResultHelper.IntParam(obj, ResultParamType.FortuneGiftSecondsLeft, i =>
            {
                if (i > 0)
                {
                    _fortuneGiftTime = DateTime.Now.Ticks + TimeSpan.FromSeconds(i).Ticks;
                }
                else
                {
                    _fortuneGiftTime = DateTime.Now.Ticks;
                }
            });
        }
        else if (obj.ResultCode == SystemConstants.RESULT_CANT_DAILY_BONUS)
        {
            AdvancedResultHelper.IntParam(obj, ResultParamType.DailyBonusDaysInGame, i => DaysInGame = i);
            AdvancedResultHelper.IntParam(obj, ResultParamType.DailyBonusSecondsLeft, i =>
            {
                if (i > 0)
                {
                    _dailyBonusTime = DateTime.Now.Ticks + TimeSpan.FromSeconds(i).Ticks;
                }
                else
                {
                    _dailyBonusTime = DateTime.Now.Ticks;
                }
            });
        }
        else if (obj.ResultCode == SystemConstants.RESULT_OK)
        {
            AdvancedResultHelper.IntParam(obj, ResultParamType.FortuneGiftId, i =>
            {
                _fortuneGiftId = i;
                // A reply that carries the id plus more parameters makes the gift available at
                // once. A reply with only the id triggers another status request.
                if (obj.ParamList.Count > 1)
                {
                    OnFortuneGiftTime.Invoke(string.Empty);
                    OnFortuneGift.Invoke(true);
                }
                else
                {
                    Check();
                }
            });
            AdvancedResultHelper.IntParam(obj, ResultParamType.FortuneGiftSecondsLeft, i =>
            {
                // A seconds-left value sets the deadline only when no gift id is pending, and then
                // sets it to now, so the next Update reports the gift as available whatever the
                // seconds were.
                if (_fortuneGiftId == 0)
                {
                    _fortuneGiftTime = DateTime.Now.Ticks;
                }
            });
            AdvancedResultHelper.IntParam(obj, ResultParamType.DailyBonusDaysInGame, i => DaysInGame = i);
            AdvancedResultHelper.IntParam(obj, ResultParamType.DailyBonusSecondsLeft, i =>
            {
                // In an OK reply, only a zero seconds-left value sets the daily deadline; other
                // values leave it unchanged.
                if (i == 0)
                {
                    _dailyBonusTime = DateTime.Now.Ticks;
                }
            });
        }
    }
    #endregion

    private void Update()
    {
        if (_fortuneGiftTime != 0)
        {
            var now = DateTime.Now.Ticks;
            var remaining = _fortuneGiftTime - now;
            if (remaining < 1)
            {
                _fortuneGiftTime = 0;
                OnFortuneGiftTime.Invoke(string.Empty);
                OnFortuneGift.Invoke(true);
            }
            else
            {
                // The remaining ticks are formatted as a time of day, so a span of 1 h 5 min shows
                // 01:05:00, and only hours, minutes and seconds appear.
                OnFortuneGiftTime.Invoke(LocalizationUtil.Tr("Mobile.Bonus.FortuneTime", new DateTime(remaining).ToString("HH:mm:ss")));
                OnFortuneGift.Invoke(false);
            }
        }
        if (_dailyBonusTime != 0)
        {
            var now = DateTime.Now.Ticks;
            var remaining = _dailyBonusTime - now;
            // A passed daily deadline fires OnDailyBonus(true) once and is cleared; until then,
            // false fires every frame.
            if (remaining < 1)
            {
                _dailyBonusTime = 0;
                OnDailyBonus.Invoke(true);
            }
            else
            {
                OnDailyBonus.Invoke(false);
            }
        }
    }
}
