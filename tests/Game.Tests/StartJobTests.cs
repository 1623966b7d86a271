/*
 * Holds the shared scripts and the Run helper that the other job tests build on, and checks
 * start-up. The tests cover first run, saved guest, e-mail, social and new-account login, password
 * restore, guest upgrade, reconnecting and the lobby list. Run appends quit, requires exit code 0
 * and returns the player's text. One test starts its own game server on free ports so that two
 * player runs share it. Another moves carousel pages directly by stepping the engine.
 */
using Xunit;

/// <summary>
/// JOBS.md part A, each driven through the player's own scenes against the server stand-in.
/// </summary>
public class StartJobTests
{
    // The lobby's carousel on the engine stand-in: pages A to D, B the current one, its neighbours shown.
    [Fact]
    public void CarouselKeepsCurrentPageAndShowsNeighboursWhenAPageGoes()
    {
        // Four pages A to D. After SetCurrentIndexFast(1), B is current and D, two pages away, is
        // hidden.
        var carousel = new UnityEngine.GameObject("Carousel").AddComponent<ScrollPreviewRect>();
        var pages = new UnityEngine.GameObject[4];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = new UnityEngine.GameObject("ABCD".Substring(i, 1), typeof(UnityEngine.RectTransform));
            carousel.Add(pages[i].transform);
        }
        carousel.SetCurrentIndexFast(1);
        Assert.False(pages[3].activeSelf);

        // Destroying C and stepping three frames of 0.02 lets the carousel react. D now neighbours
        // B and must be shown, with B still current.
        UnityEngine.Object.Destroy(pages[2]);
        for (int i = 0; i < 3; i++)
            UnityEngine.Engine.Step(0.02f);
        Assert.True(pages[3].activeSelf);
        Assert.Same(pages[1], carousel.CurrentPage);

        // Removing A, which comes before the current page, must not move the current page away
        // from B.
        UnityEngine.Object.Destroy(pages[0]);
        for (int i = 0; i < 3; i++)
            UnityEngine.Engine.Step(0.02f);
        Assert.Same(pages[1], carousel.CurrentPage);
    }

    internal const string ToLoginPage = @"
until CreateCharacterDialog 60
click CreateCharacterDialog.HavePlayerButton
until LoginPage 60
";

    internal const string EmailLogin = ToLoginPage + @"
type LoginPage.Email player@test.example
type LoginPage.Password secret
click LoginPage.Enter
until MainPage 60
";

    internal const string CreateGuest = @"
until CreateCharacterDialog 60
click CreateCharacterDialog.Male
wait 1
click ShopHandler._createButton
until MainPage 60
wait 2
";

    /// <summary>
    /// The options are passed on to PlayerRun.Run. With server false, the caller supplies the
    /// server and its ports.
    /// </summary>
    internal static string Run(string script, string persistent = null, bool server = true, params string[] options)
    {
        // quit goes on its own line, so every script ends the player and Between can slice up to
        // it.
        var result = PlayerRun.Run(script + "\nquit\n", persistent, server, options);
        Assert.True(result.ExitCode == 0, result.Output);
        return result.Output;
    }

    [Fact]
    public void FirstRunCreatesGuestCharacterAndReachesLobby()
    {
        string output = Run(CreateGuest + "show MainPage");

        Assert.Contains("ResultCode: 120", output);
        // no keep-alive before the lobby is joined: the central zone gets only the login
        Assert.DoesNotContain("#1 <- KeepAlive()", output);
        Assert.Contains("Result(RequestCode: 7, ResultCode: 200)", output);
        // A new guest shows 10 000 chips.
        Assert.Contains("Canvas/MainPage/Chips: 10 000", output);
        Assert.Contains("Canvas/MainPage/Avatar/XP: XP 0/100", output);
    }

    [Fact]
    public void SavedGuestLogsInAgain()
    {
        // Starts one server on two free ports; both runs reach it through --sfs-port and
        // --http-port.
        int sfsPort = PlayerRun.FreePort();
        int httpPort = PlayerRun.FreePort();
        var server = new GameServer.Server(sfsPort, httpPort, null);
        server.Start();
        try
        {
            string persistent = PlayerRun.NewFolder();
            string[] ports = { "--sfs-port", sfsPort.ToString(), "--http-port", httpPort.ToString() };
            string first = Run(CreateGuest + "show MainPage", persistent, false, ports);
            // Keeps the whole name line from the first run's dump.
            string name = first.Substring(first.IndexOf("Canvas/MainPage/Avatar/Name: ")).Split('\n')[0];

            // A second run on the same folder must reach MainPage without the creation dialog.
            string again = Run("until MainPage 60\nwait 2\nshow MainPage", persistent, false, ports);

            Assert.Contains(name, again);
            Assert.DoesNotContain("CreateCharacterDialog: ok", again);
        }
        finally
        {
            // Stopped in finally, so a failed assertion still shuts the server down.
            server.Stop();
        }
    }

    [Fact]
    public void EmailLoginChecksFieldsAndPassword()
    {
        // Enters with empty fields, then with a wrong password, then with the right one.
        string output = Run(ToLoginPage + @"
click LoginPage.Enter
show LoginPage
type LoginPage.Email player@test.example
type LoginPage.Password wrong
click LoginPage.Enter
wait 3
show LoginPage
type LoginPage.Password secret
click LoginPage.Enter
until MainPage 60
wait 2
show MainPage");

        Assert.Contains("ErrorMessage: Enter your e-mail.", output);
        Assert.Contains("ErrorMessage: Wrong password.", output);
        // This account shows 100 000 chips, unlike a new guest's 10 000.
        Assert.Contains("Canvas/MainPage/Chips: 100 000", output);
    }

    [Theory]
    [InlineData("VK", "VK 10000001")]
    [InlineData("OK", "OK 500000000001")]
    [InlineData("FB", "FB 100000000000001")]
    public void SocialLoginReachesLobby(string button, string name)
    {
        string output = Run(ToLoginPage + "click LoginPage." + button + @"
until ShopHandler 60
wait 2
click ShopHandler._createButton
until MainPage 60
wait 2
show MainPage");

        Assert.Contains("ResultCode: 119", output);
        Assert.Contains("Canvas/MainPage/Avatar/Name: " + name, output);
    }

    [Fact]
    public void RegisterChecksPasswordsThenLogsIn()
    {
        // The first Next uses passwords that differ by one character, so registration is refused;
        // the second uses matching ones.
        string output = Run(ToLoginPage + @"
type RegisterPage.Email new@test.example
type RegisterPage.Password abc123
type RegisterPage.Password2 abc124
click RegisterPage.Next
show RegisterPage
type RegisterPage.Password2 abc123
click RegisterPage.Next
until InfoDialog 30
click InfoDialog.Next
until CreateCharacterDialog 60
click CreateCharacterDialog.Female
wait 1
click ShopHandler._createButton
until MainPage 60
wait 2
show MainPage");

        Assert.Contains("ErrorMessage: The passwords do not match.", output);
        // The e-mail is URL-encoded in the request, with @ sent as %40.
        Assert.Contains("register.php?action=register_user&email=new%40test.example", output);
        Assert.Contains("Canvas/MainPage/Avatar/Name: new", output);
    }

    [Fact]
    public void RestorePasswordNeedsEmail()
    {
        string output = Run(ToLoginPage + @"
click LoginPage.Restore
wait 1
show InfoDialog
type LoginPage.Email player@test.example
click LoginPage.Restore
until InfoDialog 10
wait 1
show InfoDialog");

        int first = output.IndexOf("> show InfoDialog");
        // Restore with no e-mail entered must show no dialog title between the first show and the
        // e-mail typing.
        Assert.DoesNotContain("InfoDialog/Actor/Title", output.Substring(first, output.IndexOf("> type LoginPage.Email") - first));
        Assert.Contains("reg.php?action=request_pass_change&email=player%40test.example", output);
        Assert.Contains("Actor/Title: A link to restore the password has been sent to your e-mail.", output);
    }

    [Fact]
    public void GuestAccountIsUpgraded()
    {
        // call UpgradePage.Next runs the method directly instead of clicking.
        string output = Run(CreateGuest + @"
click RegHandler._regBtn
until UpgradePage 10
type UpgradePage.Email guest@test.example
type UpgradePage.Password pw1
type UpgradePage.Password2 pw1
call UpgradePage.Next
until InfoDialog 10
show InfoDialog
show UpgradePage");

        Assert.Contains("Result(RequestCode: 38, ResultCode: 200)", output);
        Assert.Contains("Actor/Title: We have sent a confirmation letter to your e-mail.", output);
        // After success the upgrade page is no longer active.
        Assert.Contains("[player] show: no active UpgradePage", output);
    }

    [Fact]
    public void DroppedConnectionReconnects()
    {
        // --drop-at 20 makes the server drop the connections. The script waits 20 and then waits
        // for the lost-connection dialog before reconnecting.
        string output = Run(EmailLogin + @"
wait 20
until InfoDialog 30
show InfoDialog
click InfoDialog.Next
wait 3
until MainPage 60
wait 2
show MainPage", null, true, "--drop-at", "20");

        Assert.Contains("Actor/Title: The connection was lost. Connect again?", output);
        // Only the text after the server's drop message is checked, so these results come from the
        // reconnect.
        string after = output.Substring(output.IndexOf("the server drops the connections"));
        Assert.Contains("ResultCode: 200", after);
        Assert.Contains("Canvas/MainPage/Chips: 100 000", after);
    }

    [Fact]
    public void LobbyListsSearchesAndShowsPlayers()
    {
        string output = Run(EmailLogin + @"
wait 3
show TablesPage
click TablesPage.SwitchViewButton
wait 1
type TablesPage.FindTable 102
wait 1
show TablesPage");

        Assert.Contains("ContentRect/101/Name: Beginners", output);
        Assert.Contains("TableSeat(Clone)/Player/Name: Viktor", output);
        // The slice starts at the search, so table 101 must have been filtered out while 102
        // remains.
        string search = output.Substring(output.IndexOf("> type TablesPage.FindTable 102"));
        Assert.Contains("TableList/Content/102/Name: Classic", search);
        Assert.DoesNotContain("TableList/Content/101/", search);
    }
}
