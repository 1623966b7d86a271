/*
 * Scenario tests that drive the client with text scripts made of click, until, show, type, call
 * and wait lines, each run through StartJobTests.Run. The returned transcript is then searched for
 * the message lines marked with arrows and for shown UI text. Login reuses the shared email-login
 * script and can substitute another address. Sit adds the lobby-list route to a seat with a chosen
 * buy-in. After trims the transcript to what followed a given command, so an assertion can't match
 * earlier output.
 */
using Xunit;

/// <summary>
/// JOBS.md part B: sitting down, playing hands, chat and emotions at a stand-in table, through the player's scenes.
/// </summary>
public class TableJobTests
{
    private static string Login(string email = "player@test.example")
    {
        return StartJobTests.EmailLogin.Replace("player@test.example", email) + "wait 3\n";
    }

    /// <summary>
    /// The lobby starts in a view where seats are picked from a carousel, and TableList rows can be
    /// clicked only after this switch.
    /// </summary>
    private const string ListView = "click TablesPage.SwitchViewButton\nwait 1\n";

    // Sits down from the lobby's list through the seat dialog and the buy-in slider.
    private static string Sit(int table = 101, int stack = 1000)
    {
        // With the defaults this clicks row 101, waits for the seat dialog, types 1000 into the
        // buy-in slider and confirms. It then waits for the emotion button, which shows the table
        // scene is up.
        return Login() + ListView + "click TablesPage.TableList[Content/" + table + @"]
until SeatFromLobbyDialog 10
click SeatFromLobbyDialog.SeatButton
until SetMoneyDialog 10
show SetMoneyDialog
type SetMoneyDialog.Slider " + stack + @"
click SetMoneyDialog.ConfirmButton
until GUILogic.EmotionButton 30
";
    }

    private static string Run(string script)
    {
        return StartJobTests.Run(script);
    }

    private static string After(string output, string command)
    {
        // Cuts at the first "> command" in the transcript. If the command never ran, IndexOf
        // returns -1 and Substring throws ArgumentOutOfRangeException, which fails the test.
        return output.Substring(output.IndexOf("> " + command));
    }

    [Fact]
    public void SitDownAndPlayHandsWithCallCheckFold()
    {
        // Plays one hand to showdown with a call and three checks. It dumps two seat labels, waits
        // for the level-up, and folds the next hand.
        string output = Run(Sit() + @"
until GUILogic.ButtonCall 60
show GUILogic.Timer.gameObject.activeSelf
click GUILogic.ButtonCall
until GUILogic.ButtonCheck 60
show GUILogic.buttonsPanel
click GUILogic.ButtonCheck
until GUILogic.ButtonCheck 60
click GUILogic.ButtonCheck
until GUILogic.ButtonCheck 60
click GUILogic.ButtonCheck
until GameController.Owner.PlayerLabel.ShowdownStatus.enabled 60
show GameController.Players[0].PlayerLabel
show GameController.Players[2].PlayerLabel
wait 1
show GUILogic
until GameController.Owner._levelUp 30
until GUILogic.ButtonFold 60
click GUILogic.ButtonFold");

        // The slider's range text appears with a space as the group separator, so 2000 reads "2
        // 000".
        Assert.Contains("Actor/SliderSumHelper: From 400 to 2 000", output);
        Assert.Contains("<- TakeASeat(Stack: 1000, AutoRefill: True, Seat: 0)", output);
        Assert.Contains("-> Result(RequestCode: 2, ResultCode: 200)", output);
        Assert.Contains("GUILogic.Timer.gameObject.activeSelf: True", output);
        Assert.Contains("<- Move(Action: 16, Dibs: 0)", output);
        Assert.Contains("<- Move(Action: 64, Dibs: 0)", output);
        Assert.Contains("buttonsPanel/ButtonBetRaise/Text: Bet", output);
        // The trailing newline matters: without it, "> show GUILogic" would first match the
        // earlier "show GUILogic.Timer..." command.
        string end = After(output, "show GUILogic\n");
        Assert.Contains("GameUI(Clone)/gameHelper: River", end);
        Assert.Contains("UILabel(Clone)/ShowdownStatus: Show cards", end);
        Assert.Matches(@"combination/CombinationText: [A-Z][a-z]", end);
        Assert.Matches(@"Chat/_content/Line: <color=#\w+>\w+ wins \d+ with ", end);
        // Any of three end stacks passes, so the test does not depend on who wins the hand.
        Assert.Matches(@"StackGO/StackText: (980|1000|1020)\n", end);
        // The winner's label shows its stack with the pot added, not 0, before the server's update.
        string labels = After(output, "show GameController.Players[0].PlayerLabel");
        // Trimming at the next command leaves only the two label dumps, so the two Money patterns
        // below can't match later output.
        labels = labels.Substring(0, labels.IndexOf("> wait 1"));
        // " ?" accepts the amount with or without a space group separator.
        Assert.Matches(@"UILabel\(Clone\)/Money: (980|1 ?000|1 ?020)\n", labels);
        Assert.Matches(@"UILabel\(Clone\)/Money: (780|800|820)\n", labels);
        Assert.Contains("-> NewPlayerLevel(Level: 6)", output);
        Assert.Contains("[player] until GameController.Owner._levelUp: ok", output);
        Assert.Contains("<- Move(Action: 128, Dibs: 0)", output);
    }

    [Fact]
    public void BetThroughRaisePanelAndShowCards()
    {
        // bb3 yields 60, three times the 20 big blind, and the test expects that sum in both the
        // panel and the outgoing Move. The second bet uses the hundred and plus buttons.
        string output = Run(Sit() + @"
until GUILogic.ButtonCall 60
click GUILogic.ButtonRaise
click RiseHandler.bb3Button
show RiseHandler
click RiseHandler.ConfirmButton
until GUILogic.ButtonBetRaise 60
click GUILogic.ButtonCheck
until GUILogic.ButtonBetRaise 60
click GUILogic.ButtonCheck
until GUILogic.ButtonBetRaise 60
click GUILogic.ButtonBetRaise
click RiseHandler.hundredButton
click RiseHandler.plusButton
show RiseHandler
click RiseHandler.ConfirmButton
until GUILogic.ButtonShowCards 30
click GUILogic.ButtonShowCards
wait 1");

        Assert.Contains("RiseHandler/Sum: 60", output);
        Assert.Contains("RiseHandler/ConfirmButton/Text: Raise", output);
        Assert.Contains("<- Move(Action: 32, Dibs: 60)", output);
        Assert.Contains("RiseHandler/ConfirmButton/Text: Bet", output);
        // Only the start of the range is checked, so any upper bound beginning with 9 passes.
        Assert.Contains("RiseHandler/SliderSumHelper: From 20 to 9", output);
        Assert.Matches(@"-> Move\(Seat: 1, Action: 8, Dibs: \d+", output);
        Assert.Contains("-> Move(Seat: 3, Action: 128", output);
        Assert.Contains("<- Move(Action: 131072, Dibs: 0)", output);
        Assert.Contains("-> ShowPlayerCards(PlayerCards: [PlayerCards(Seat: 1", output);
    }

    [Fact]
    public void AutoActionAnswersTheNextTurn()
    {
        // Seated from a seat of the lobby's table page.
        string output = Run(Login() + @"
click TablesPage.Carousel[ContentRect/101/6/1/TableSeat(Clone)]
until SetMoneyDialog 10
click SetMoneyDialog.ConfirmButton
until GUILogic.ButtonCall 60
click GUILogic.ButtonCall
until GUILogic.ButtonAutoCheckCall 60
click GUILogic.ButtonAutoCheckCall
show GameController.AutoAction
until GUILogic.ButtonCheck 60
show GameController.AutoAction");

        // No check is tapped: the turn after the auto action is answered by it.
        string auto = After(output, "click GUILogic.ButtonAutoCheckCall");
        // Seat 1 comes from the carousel seat that was tapped. Stack 400 is the slider's lowest
        // value, sent because the dialog is confirmed without typing.
        Assert.Contains("<- TakeASeat(Stack: 400, AutoRefill: True, Seat: 1)", output);
        Assert.Contains("GameController.AutoAction: CHECKCALL", auto);
        // The search starts after the auto-action click and no check is clicked, so this Move can
        // only come from the stored auto action. Reading NONE afterwards shows the auto action is
        // used up.
        Assert.Contains("<- Move(Action: 64, Dibs: 0)", auto);
        Assert.Contains("GameController.AutoAction: NONE", auto);
    }

    [Fact]
    public void SidePotsAndBetCallWithThreePlayers()
    {
        // Table 102 with a 5000 buy-in seats three players, so a short stack produces a side pot.
        string output = Run(Sit(102, 5000) + @"
until GUILogic.ButtonCall 60
click GUILogic.ButtonCall
until GUILogic.ButtonBetCall 60
show GUILogic.buttonsPanel
click GUILogic.ButtonBetCall
until GUILogic.sidepots[0] 60
show GUILogic.sidepots[0]
until GameController.Owner.PlayerLabel.ShowdownStatus.enabled 60");

        Assert.Contains("Name: Boris", output);
        Assert.Contains("-> Move(Seat: 4, Action: 512, Dibs: 5900", output);
        // The call amount shown on the button may contain a space as the group separator.
        Assert.Matches(@"buttonsPanel/ButtonBetCall/Text: 4 ?900", output);
        Assert.Contains("<- Move(Action: 256, Dibs: 0)", output);
        Assert.Contains("-> Move(Seat: 4, Action: 1024, Dibs: 1000", output);
        // The side pot shown on the table has to equal the SidePotValue in the server's Winners
        // message.
        Assert.Contains("GameUI(Clone)/SidePot0/_value: 2000", output);
        Assert.Contains("-> Winners(GeneralBank: 12000", output);
        Assert.Contains("SidePots: [SidePot(SidePotValue: 2000, Winners: [UserWin(", output);
    }

    [Fact]
    public void AddChipsSitOutAndReturnAtTheTable()
    {
        // Sits out and returns, waits for the big blind, then folds and adds 500 chips. It then
        // switches the camera, opens table info and another player's info, and stands up.
        string output = Run(Sit() + @"
click GameButtonsHandler.timeoutButton
until GUILogic.ReturnButton 10
click GUILogic.ReturnButton
until GameButtonsHandler.timeoutButton 10
click GUILogic.WaitBB
until GUILogic.ButtonFold 60
click GUILogic.ButtonFold
click GUILogic.AddStackButton
until SetMoneyDialog 5
show SetMoneyDialog
type SetMoneyDialog.Slider 500
click SetMoneyDialog.ConfirmButton
wait 1
show GUILogic.StackGO
click CameraButton._cameraImage
show MaxCamera._currentView.Name
click GUILogic.transform[TableInfoButton]
show GUILogic.PanelTableInfo
click GameController.Players[2].PlayerLabel.Button
until PlayerInfo 5
show PlayerInfo
click GameButtonsHandler.upButton
until GameButtonsHandler.seatButton 10
show GameButtonsHandler");

        Assert.Contains("<- Move(Action: 16384, Dibs: 1)", output);
        Assert.Contains("Actor/SliderSumHelper: From 0 to 1 0", output);
        // Searching only after the return click separates this request from the earlier sit-out
        // messages.
        Assert.Contains("<- Move(Action: 32768, Dibs: 500)", After(output, "click GUILogic.ReturnButton"));
        // The 500 added to the 1000 buy-in, less chips already played, puts the stack in the
        // 1400s.
        Assert.Matches(@"-> Move\(Seat: 1, Action: 1024, Dibs: 14\d0", output);
        Assert.Matches(@"StackGO/StackText: 14\d0", output);
        // The same action is expected twice, once with Dibs 1 and once with Dibs 0.
        Assert.Contains("<- Move(Action: 262144, Dibs: 1)", output);
        Assert.Contains("<- Move(Action: 262144, Dibs: 0)", output);
        Assert.Contains("MaxCamera._currentView.Name: Orbital", output);
        Assert.Contains("PanelTableInfo/Blinds_big_panel: 10/20", output);
        Assert.Contains("PlayerInfo/Actor/PlayerName: Viktor", output);
        Assert.Contains("-> AdvancedResult(RequestCode: 41, ResultCode: 200, ParamList: [ResultParam(Type: MoveAction, Value: 2)])", output);
        // The After cut makes this button text the state after standing up, not the one seen
        // earlier.
        Assert.Contains("_gamePanel/seatButton/Text: Sit down", After(output, "show GameButtonsHandler"));
    }

    [Fact]
    public void ChatAndEmotionsAtTheTable()
    {
        // The smile ":)" is appended to the typed text, so the sent text is "hello table:)". Dance
        // starts locked, so the first tap opens the buy notice and the second plays it.
        string output = Run(Sit() + @"
type GUILogic.ChatInputField ""hello table""
click GUILogic.transform[SmileButton]
click GUILogic.Chat._smilePanel[:)]
click GUILogic.ChatSendButton
show GUILogic.Chat
click GUILogic.EmotionButton
wait 1
click GUILogic.EmotionPanel.Panel.ContentRoot[emo_wave]
click GUILogic.EmotionButton
wait 1
click GUILogic.EmotionPanel.Panel.ContentRoot[emo_dance]
until InfoDialog 5
show InfoDialog
click InfoDialog.Next
wait 1
show GUILogic.EmotionPanel.Panel.ContentRoot[emo_dance/Lock].gameObject.activeSelf
click GUILogic.EmotionPanel.Panel.ContentRoot[emo_dance]
wait 1");

        Assert.Contains("<- ChatMessage(Text: hello table:), Sender: UserId(Id: 1", output);
        Assert.Contains("Chat/_content/Line: <color=#7FD13B>You: hello table:)</color>", output);
        Assert.Contains("-> EmotionPlayed(Caster: UserId(Id: 1, LoginType: EMAIL, ExternalId: player@test.example), Emotion: Emotion(Id: 1))", output);
        Assert.Contains("Actor/Title: Buy the emotion Dance?", output);
        // The emotion bought here (id 4) is the same one played afterwards.
        Assert.Contains("<- Buy(ItemList: [], Emotions: [4], Currency: Gold)", output);
        Assert.Contains("[emo_dance/Lock].gameObject.activeSelf: False", output);
        Assert.Contains("-> EmotionPlayed(Caster: UserId(Id: 1, LoginType: EMAIL, ExternalId: player@test.example), Emotion: Emotion(Id: 4))", output);
    }

    [Fact]
    public void LeaveToLobbyAndGoToShop()
    {
        // Leaves to the lobby and seats again from the list, with no view switch scripted before
        // that second TableList click. It then goes to the shop from the table.
        string output = Run(Sit() + @"
click GameButtonsHandler.lobbyButton
until MainPage 30
wait 2
show MainPage
click TablesPage.TableList[Content/101]
until SeatFromLobbyDialog 10
click SeatFromLobbyDialog.SeatButton
until SetMoneyDialog 10
click SetMoneyDialog.ConfirmButton
until GUILogic.EmotionButton 30
click GUILogic.GotoShop
until ShopHandler 30");

        Assert.Contains("<- leave room 2", output);
        Assert.Contains("Canvas/MainPage/Chips: 100 000", After(output, "show MainPage"));
        // No slider value is typed on the second seating, yet 1000 is sent. This matches the
        // LastStack value returned by the server.
        Assert.Contains("ResultParam(Type: LastStack, Value: 1000)", output);
        Assert.Contains("<- TakeASeat(Stack: 1000, AutoRefill: True, Seat: 0)", After(output, "show MainPage"));
        Assert.Contains("[player] until ShopHandler: ok", After(output, "click GUILogic.GotoShop"));
        // Opening the shop from the table also leaves the room.
        Assert.Contains("<- leave room 2", After(output, "click GUILogic.GotoShop"));
    }

    [Fact]
    public void WatchThenSitAtAFreeSeat()
    {
        // Enters table 101 as a spectator, then takes a free seat from the table itself.
        string output = Run(Login() + ListView + @"
click TablesPage.TableList[Content/101]
until SeatFromLobbyDialog 10
click SeatFromLobbyDialog.EnterButton
until GameController.Players[0].freeSeat 30
show GameButtonsHandler
wait 2
show GameController.Players[2].freeSeat.gameObject.activeSelf
click GameController.Players[0].freeSeat
until SetMoneyDialog 10
click SetMoneyDialog.ConfirmButton
until GUILogic.EmotionButton 30
show GameButtonsHandler");

        Assert.Contains("<- join room 2 as spectator", output);
        Assert.Contains("_gamePanel/seatButton/Text: Sit down", output);
        Assert.Contains("Players[2].freeSeat.gameObject.activeSelf: False", output);
        Assert.Contains("<- TakeASeat(Stack: 400, AutoRefill: True, Seat: 1)", output);
        Assert.Contains("_gamePanel/upButton/Text: Stand up", After(output, "until GUILogic.EmotionButton"));
    }

    [Fact]
    public void QuickGameSeatsOrShowsNotice()
    {
        string seated = Run(Login() + @"
call MainPage.Play
until GUILogic.PanelTableInfo 30
show GUILogic.PanelTableInfo");
        // The poor account is refused twice: once by the quick game and once when seating from the
        // list. The second refusal leads to the buy-money dialog.
        string poor = Run(Login("poor@test.example") + @"
call MainPage.Play
until InfoDialog 10
show InfoDialog
click InfoDialog.Next
" + ListView + @"
click TablesPage.TableList[Content/101]
until SeatFromLobbyDialog 10
click SeatFromLobbyDialog.SeatButton
until InfoDialog 10
show InfoDialog
click InfoDialog.Next
until BuyMoneyDialog 10");

        Assert.Contains("-> Result(RequestCode: 19, ResultCode: 200)", seated);
        Assert.Contains("PanelTableInfo/NameTable: Beginners", seated);
        Assert.Contains("-> Result(RequestCode: 19, ResultCode: 211)", poor);
        Assert.Contains("Actor/Title: No free table found. Try again later.", poor);
        Assert.Contains("Actor/Title: Not enough money. Buy more?", poor);
        Assert.Contains("[player] until BuyMoneyDialog: ok", poor);
    }
}
