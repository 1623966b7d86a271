using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Net.Protocol;
using Xunit;

/// <summary>
/// JOBS.md C21-C23 (money, rewards, competitions), each driven through the player's own scenes against the server
/// stand-in. The store stand-in answers every purchase unpaid: nothing may be granted.
/// </summary>
public class MoneyJobTests
{
    [Fact]
    public void DailyBonusCountdownShowsTheBonusUnavailable()
    {
        // A bare handler on a new object, with no script run and no server behind it.
        var handler = new UnityEngine.GameObject("DailyBonus").AddComponent<BonusHandler>();
        var shown = new System.Collections.Generic.List<bool>();
        ((AssetsCore.BoolEvent)typeof(BonusHandler).GetField("OnDailyBonus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler)).AddListener(shown.Add);
        // Result code 78 with ten seconds left is the answer the handler receives while the bonus
        // is still counting down.
        var result = new AdvancedResult { ResultCode = 78, ParamList = new System.Collections.Generic.List<ResultParam> { new ResultParam { Type = ResultParamType.DailyBonusSecondsLeft, Value = "10" } } };
        // Calling the private HandleResult directly feeds it that answer as if it came from the
        // server.
        typeof(BonusHandler).GetMethod("HandleResult", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, new object[] { result });

        // One engine step of 0.02 s lets the handler react.
        UnityEngine.Engine.Step(0.02f);

        // Exactly one event, carrying false, so the bonus is reported unavailable and not raised a
        // second time.
        Assert.Equal(new[] { false }, shown);
    }

    [Fact]
    public void CompetitionTimeLeftIsReadWhateverTheDeviceCulture()
    {
        // The player process started by Run inherits this environment, so it runs under a Thai
        // locale. The saved value lets the finally block put it back.
        string culture = Environment.GetEnvironmentVariable("LC_ALL");
        Environment.SetEnvironmentVariable("LC_ALL", "th_TH.UTF-8");
        try
        {
            string output = Run(Guest + @"
call MainPage.LoadCompetitions
wait 2
show CompetitionsHandler");

            // The time left must still read as hours and minutes whatever the locale.
            Assert.Matches(new Regex("Competitions/DAILY/_time: Time left: (\\d+h )?\\d+m"), output);
        }
        finally
        {
            // Restores the earlier value. A null there removes the variable, as before the test.
            Environment.SetEnvironmentVariable("LC_ALL", culture);
        }
    }

    // A new guest (10 000 chips, 10 gold, 3 tickets); the daily bonus window of the first login is taken (day 1:
    // 1 000 chips and a ticket).
    private const string Guest = StartJobTests.CreateGuest + @"
until DailyBonus 10
call DailyBonus.Close
wait 2
";

    // The fresh run's guest session first, so the lobby may load twice: wait for it to settle.
    private const string EmailLogin = StartJobTests.EmailLogin + "wait 6\n";

    private static string Run(string script, string persistent = null, bool server = true, params string[] options)
    {
        return StartJobTests.Run(script, persistent, server, options);
    }

    /// <summary>
    /// Groups thousands with commas in the invariant culture, then turns them into spaces as the
    /// player prints them: 11500 gives "11,500" and then "11 500"; 100 stays "100".
    /// </summary>
    private static string Chips(long chips)
    {
        return chips.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture).Replace(",", " ");
    }

    private static string After(string output, string command)
    {
        // Uses the last echo, and an ordinal search, because scripts repeat commands. In the
        // buy-money test "show MainPage" and "click InfoDialog.Next" recur, so the slice starts at
        // the final one.
        return output.Substring(output.LastIndexOf("> " + command, StringComparison.Ordinal));
    }

    /// <summary>
    /// The store refused the product, and no purchase message appears anywhere in the run.
    /// </summary>
    private static void AssertNotPaid(string output, string product)
    {
        Assert.Contains("Purchasing: " + product + " not paid (PaymentDeclined)", output);
        Assert.DoesNotContain("InAppPurchase", output);
    }

    [Fact]
    public void BuyMoneyDialogListsCataloguePacksAndStaysUnpaid()
    {
        // The guest starts at 11 000 chips (10 000 plus day one's 1 000), the balance checked
        // after the unpaid pack.
        string output = Run(Guest + @"
click MainPage.transform[BuyMoney]
until BuyMoneyDialog 5
wait 1
show BuyMoneyDialog
click BuyMoneyDialog.ChipsPage[Content].transform[1]
wait 2
call BuyMoneyDialog.Close
show MainPage
click MainPage.Avatar
until ProfilePage 10
type ProfilePage.Nickname Rich
call ProfilePage.EditProfileName
until InfoDialog 5
click InfoDialog.Next
wait 2
type ProfilePage.Nickname Richer
call ProfilePage.EditProfileName
until InfoDialog 5
click InfoDialog.Next
wait 1
show InfoDialog
click InfoDialog.Next
until BuyMoneyDialog 5");

        Assert.Contains("ChipsPage/Content/Prefab(Clone)/Quantity: 60 000", output);
        Assert.Contains("Prefab(Clone)/Vip/VIP_days: 3 days", output);
        Assert.Contains("Prefab(Clone)/PriceInfoPanel/PriceInfoText: Best value", output);
        AssertNotPaid(output, "chips_2_googleplay");
        // The last main page shown, after the dialog closed, still has the starting chips.
        Assert.Contains("Canvas/MainPage/Chips: 11 000", After(output, "show MainPage"));
        Assert.Contains("Actor/Title: Not enough money. Buy more?", output);
        // Confirming the money prompt opens the buy dialog itself.
        Assert.Contains("until BuyMoneyDialog: ok", After(output, "click InfoDialog.Next"));
    }

    [Fact]
    public void VipFromProfileStaysUnpaid()
    {
        string output = Run(Guest + @"
click MainPage.Avatar
until ProfilePage 10
click ProfilePage.VipButton
until PromoteToVip 10
show PromoteToVip
click PromoteToVip.Buttons[2]
wait 2
show MainPage");

        Assert.Contains("PromoteToVip/Actor/_week: 7 days    $0.99", output);
        Assert.Contains("PromoteToVip/Actor/_month: 30 days    $0.99", output);
        // The product refused after the third button of the VIP offer is pressed.
        AssertNotPaid(output, "vip_month_googleplay");
        // The chips are unchanged from the guest's 11 000.
        Assert.Contains("Canvas/MainPage/Chips: 11 000", output);
    }

    [Fact]
    public void TurbostartOfferShowsItsPackAndStaysUnpaid()
    {
        string output = Run(Guest + @"
call TurbostartHandler.Show
until TurbostartHandler 5
wait 1
show TurbostartHandler
click TurbostartHandler._buyButton
wait 2");

        Assert.Contains("TurbostartHandler/Actor/_chipsText: 50 000", output);
        Assert.Contains("TurbostartHandler/Actor/_levelText: 5", output);
        Assert.Contains("TurbostartHandler/Actor/_oldPriceText: 4.95", output);
        Assert.Contains("TurbostartHandler/Actor/_newPriceText: $0.99", output);
        AssertNotPaid(output, "turbostart_1m_1_googleplay");
    }

    [Fact]
    public void RewardedAdGrantsChipsThenWaitsForTheTimer()
    {
        // The first free-chips click is granted: 11 000 plus 500 gives 11 500.
        string output = Run(Guest + @"
click FreeChips.gameObject
wait 2
show MainPage
show FreeChips
click FreeChips.gameObject
click FreeChips.transform[X2]
wait 2
show MainPage");

        Assert.Contains("InfoFromClient(Flags: 16384)", output);
        // After slices from the last "show MainPage", so the balance is still 11 500 at the end.
        Assert.Contains("Canvas/MainPage/Chips: 11 500", After(output, "show MainPage"));
        // Once granted, the button counts down, less than ten minutes in mm:ss form.
        Assert.Matches(new Regex("Canvas/FreeChips/Timer: 00:0\\d:\\d\\d"), output);
        // the doubled ad (a PurchaseController) is refused while the timer runs
        Assert.Contains("ResultCode: 73", output);
        Assert.Contains("Canvas/MainPage/Chips: 11 500", After(output, "click FreeChips.transform[X2]"));
    }

    [Fact]
    public void DoubledAdThroughPurchaseControllerGrantsTwice()
    {
        // A fresh guest uses the doubled ad first, so no timer stands in the way.
        string output = Run(Guest + @"
click FreeChips.transform[X2]
wait 2
show MainPage");

        Assert.Contains("InfoFromClient(Flags: 32768)", output);
        // 11 000 plus two grants of 500 gives 12 000.
        Assert.Contains("Canvas/MainPage/Chips: 12 000", output);
    }

    [Fact]
    public void DailyBonusCalendarShowsTheDayAndGrantsIt()
    {
        // Starts from CreateGuest, not Guest, so the daily bonus window is still open and is
        // closed only by the script.
        string output = Run(StartJobTests.CreateGuest + @"
until DailyBonus 10
show DailyBonus
show MainPage
call DailyBonus.Close
wait 2
show MainPage
show DailyBonus");

        Assert.Contains("Canvas/DailyBonus/Actor/Day7/Day: 7", output);
        Assert.Contains("ResultParam(Type: DailyBonusDaysInGame, Value: 1)", output);
        // Before the window is closed the bonus is not yet granted.
        Assert.Contains("Canvas/MainPage/Chips: 10 000", output);
        string after = After(output, "call DailyBonus.Close");
        Assert.Contains("InfoFromClient(Flags: 32)", after);
        Assert.Contains("Canvas/MainPage/Chips: 11 000", after);
        // Three starting tickets plus day one's ticket.
        Assert.Contains("Canvas/MainPage/_playerTickets: Tickets : 4", after);
        // Once closed, the window's days are no longer printed.
        Assert.DoesNotContain("Canvas/DailyBonus/Actor/Day1", after);
    }

    [Fact]
    public void FortuneGiftSpinsTheWheelToTheServersPrize()
    {
        string output = Run(Guest + @"
click MainPage.transform.parent[FortuneGift]
until LuckyWheelSpin 5
wait 3
call LuckyWheelSpin.Spin
wait 12
show MainPage
click LuckyWheelSpin.transform.root[Close]
show");

        // The prize number the server sent. The table gives its chips at index number - 1, so for
        // example gift 3 adds 250, making 11 250, printed as "11 250".
        string gift = Regex.Match(output, "FortuneGiftId, Value: (\\d)").Groups[1].Value;
        long[] chips = { 500, 1000, 250, 2000, 100, 5000, 750, 1500 };
        // Carriage returns are removed so that the prize's name, alone on its line, matches on any
        // line ending.
        Assert.Contains("\nGift" + gift + "\n", output.Replace("\r", ""));
        // Spun again while spinning, the wheel claims its prize once.
        Assert.Single(Regex.Matches(output, "InfoFromClient\\(Flags: 64\\)"));
        Assert.Contains("Canvas/MainPage/Chips: " + Chips(11000 + chips[int.Parse(gift) - 1]), output);
        // The next gift waits three to four hours.
        Assert.Matches(new Regex("Canvas/FortuneTime: Next gift in 0[34]:\\d\\d:\\d\\d"), output);
    }

    [Fact]
    public void CompetitionsJoinRatingProfileAndHistory()
    {
        string output = Run(Guest + @"
call MainPage.LoadCompetitions
wait 2
show CompetitionsHandler
click CompetitionsHandler._weeklyCompetition._button
until InfoDialog 5
show InfoDialog
click InfoDialog.Next
wait 3
show CompetitionsHandler
click CompetitionsHandler._monthlyCompetition._button
until InfoDialog 5
show InfoDialog
click InfoDialog.Next
click CompetitionsHandler._weeklyCompetition._frameButton
until RaitingWindow 10
wait 1
show RaitingWindow
click RaitingWindow._content.transform[0].transform[_profileButton]
until ProfilePage 10
show ProfilePage
call ProfilePage.Close
call RaitingWindow.Close
click CompetitionsHandler.transform[History]
until HistoryWindow 10
wait 2
show HistoryWindow
click HistoryWindow._previous
wait 2
click HistoryWindow._next
click HistoryWindow._next
wait 2
click HistoryWindow._next
wait 2
show HistoryWindow");

        // Days and hours are optional, since the weekly period's remaining time can be under a day
        // or under an hour.
        Assert.Matches(new Regex("Competitions/WEEKLY/_time: Time left: (\\d+d )?(\\d+h )?\\d+m"), output);
        Assert.Contains("Actor/Title: Take part for 3 tickets?", output);
        Assert.Contains("Result(RequestCode: 39, ResultCode: 200)", output);
        // From the second show, after the weekly join: four tickets less the three paid leaves
        // one.
        string joined = After(output, "show CompetitionsHandler");
        Assert.Contains("Canvas/Competitions/_playerTickets: Tickets : 1", joined);
        Assert.Matches(new Regex("Canvas/Competitions/WEEKLY/_place: [1-9]"), joined);
        // The monthly competition costs five, more than the one ticket left.
        Assert.Contains("Actor/Title: Not enough tickets: taking part costs 5.", output);
        // the jackpot grows by a thousand chips a ticket paid in
        int members = Regex.Matches(output, "RaitingWindow/_content/Row\\(Clone\\)/pos:").Count;
        Assert.Matches(new Regex("RaitingWindow/_content/Row\\(Clone\\)/name: Guest \\d+"), output);
        // The card's jackpot counts one member fewer than the rating window. With 4 rows, the card
        // shows 9 000 and the window 12 000.
        Assert.Contains("Canvas/Competitions/WEEKLY/_chips: " + MoneyUtil.Format(3000L * (members - 1), Net.Protocol.GameCurrency.Chip), output);
        Assert.Contains("RaitingWindow/_jackpotChips: " + MoneyUtil.Format(3000L * members, Net.Protocol.GameCurrency.Chip), output);
        // Opening the first row's profile asks the server for player 2.
        Assert.Contains("GetPlayer(Id: 2)", output);
        Assert.Contains("ProfilePage/Actor/Avatar/Name: Viktor", output);
        string history = After(output, "until HistoryWindow");
        Assert.Contains("HistoryWindow/_content/Row(Clone)/pos: 3", history);
        // After Previous and two Next clicks, the history asks for the date two days back.
        Assert.Contains("competitions.php?type=1&date=" + DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd"), history);
        // The final show, one step further on, finds no results.
        Assert.Contains("HistoryWindow/_notFound: No results for this period.", After(output, "show HistoryWindow"));
    }

    [Fact]
    public void CompetitionRewardIsClaimedAfterThePeriodEnds()
    {
        // Two ports free at this moment, used both by the server started here and by both player
        // runs.
        int sfsPort = PlayerRun.FreePort();
        int httpPort = PlayerRun.FreePort();
        // Set before the server is built, so this server's competitions end after 12 seconds.
        GameServer.Server.CompetitionPeriod = TimeSpan.FromSeconds(12);
        var server = new GameServer.Server(sfsPort, httpPort, null);
        server.Start();
        try
        {
            string persistent = PlayerRun.NewFolder();
            // Passing --sfs-port keeps PlayerRun from adding random ports of its own, so the
            // player talks to this server.
            string[] ports = { "--sfs-port", sfsPort.ToString(), "--http-port", httpPort.ToString() };
            string joined = Run(EmailLogin + @"
call MainPage.LoadCompetitions
wait 2
click CompetitionsHandler._dailyCompetition._button
until InfoDialog 5
click InfoDialog.Next
wait 10
show CompetitionsHandler", persistent, false, ports);
            Assert.Contains("Canvas/Competitions/DAILY/_place: 1", joined);
            // Waits out the 12-second period so that the competition has ended before the second
            // run logs in.
            Thread.Sleep(TimeSpan.FromSeconds(12));

            // The same folder keeps the saved login, so the run goes straight to the main page and
            // the reward window.
            string output = Run(@"
until MainPage 60
until CompetitionReward 10
show CompetitionReward
click CompetitionReward._okButton
wait 2
show MainPage", persistent, false, ports);

            Assert.Contains("Actor/_placeText: You took place 1 in the daily competition!", output);
            // The grouped number with its spaces removed, for example "5 000" read as 5000.
            long reward = long.Parse(Regex.Match(output, "CompetitionReward/Actor/_chips: ([0-9 ]+)").Groups[1].Value.Replace(" ", ""));
            Assert.True(reward > 0);
            // The account's 100 000 plus the reward, formatted as the player does.
            Assert.Contains("Canvas/MainPage/Chips: " + Chips(100000 + reward), After(output, "show MainPage"));
        }
        finally
        {
            server.Stop();
            // Resets the static so that servers started later do not keep the 12-second period.
            GameServer.Server.CompetitionPeriod = TimeSpan.Zero;
        }
    }
}
