/*
 * Each test writes a script of player commands, mostly starting from one of StartJobTests'
 * prepared openings. It runs the script through StartJobTests.Run and searches the returned text,
 * where each command is echoed after "> ". After cuts that text at a command's first echo, so an
 * assertion can be limited to what happened from that step on. The part before a step is what is
 * left once that tail's length is subtracted. Two runs given the same PlayerRun.NewFolder folder
 * let the second see what the first saved.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// JOBS.md C24, each driven through the player's own scenes against the server stand-in: achievements, e-mail
/// confirmation notices, help texts, content bundles, the exit window, the log by mail, the loader's tips.
/// </summary>
public class MiscJobTests
{
    /// <summary>
    /// A null persistent folder leaves the choice of a fresh folder to StartJobTests.Run, so each
    /// call without one starts as a first install.
    /// </summary>
    private static string Run(string script, string persistent = null)
    {
        return StartJobTests.Run(script, persistent);
    }

    /// <summary>
    /// Cuts from the first echo of the command to the end. A command that was never echoed gives
    /// IndexOf -1, and Substring then throws, failing the test.
    /// </summary>
    private static string After(string output, string command)
    {
        return output.Substring(output.IndexOf("> " + command));
    }

    [Fact]
    public void AchievementsAndScoresAreReportedOnceSignedIn()
    {
        // A new player's quick game is at the beginners' table, heads-up: a fold ends the first hand.
        string output = Run(StartJobTests.CreateGuest + @"
call GameCenterActuator.MoreChips
call GameCenterActuator.ShowAchievmentsUI
wait 1
call GameCenterActuator.GetNextAchievment
call GameCenterActuator.GetNextAchievment
call GameCenterActuator.MoreChips
call BundleChecker.Check
until GameController 60
until GUILogic.ButtonFold 30
click GUILogic.ButtonFold
wait 3");

        Assert.Contains("onProcessAuthentication: True", output);
        Assert.Contains("Current CHIPS: 0", output);
        // Counts only matches at the start of a line, because the pattern begins with a newline:
        // exactly two reports for the whole run.
        Assert.Equal(2, Regex.Matches(output, "\nReported achievement").Count);
        // Exactly one successful score report, although the script asks for more chips twice and
        // plays a hand.
        Assert.Single(Regex.Matches(output, "onReportScore: True"));
        Assert.Contains("-> NewPlayerAchievement(Value: 1)", output);
        Assert.Contains("\nAchievement 1 True", output);
    }

    [Fact]
    public void UpgradedAccountIsAskedToConfirmEmail()
    {
        string output = Run(StartJobTests.CreateGuest + @"
show MainPage
click RegHandler._regBtn
until UpgradePage 10
type UpgradePage.Email guest@test.example
type UpgradePage.Password pw1
type UpgradePage.Password2 pw1
call UpgradePage.Next
until InfoDialog 10
click InfoDialog.Next
wait 1
show MainPage
call MainPage.ConfirmEmail
wait 1
show InfoDialog");

        // Everything printed before the register button is clicked, that is, the main page as the
        // guest saw it.
        string guest = output.Substring(0, output.IndexOf("> click RegHandler._regBtn"));
        Assert.Contains("Canvas/MainPage/Register/Text: Register", guest);
        Assert.DoesNotContain("Canvas/MainPage/ConfirmEmail", guest);
        // From the upgrade's Next on: the confirmation is delivered and the main page swaps its
        // Register entry for Confirm your e-mail.
        string upgraded = After(output, "call UpgradePage.Next");
        Assert.Contains("-> EmailConfirmation(Result: Delivered)", upgraded);
        Assert.Contains("Canvas/MainPage/ConfirmEmail/Text: Confirm your e-mail", upgraded);
        Assert.DoesNotContain("Canvas/MainPage/Register", upgraded);
        Assert.Contains("Actor/Title: We have sent a confirmation letter to your e-mail.", After(output, "call MainPage.ConfirmEmail"));
    }

    [Fact]
    public void HelpTextsComeFromCatalogueAndLobbyHelpShowsOnce()
    {
        string persistent = PlayerRun.NewFolder();
        string output = Run(StartJobTests.EmailLogin + @"
wait 2
show LobbyHelp
click LobbyHelp.gameObject
show LobbyHelp
click LobbyHelp.gameObject
wait 1
call PageHandler.BtnPress Rules
show PageHandler
call PageHandler.BtnPress Comb
show PageHandler", persistent);
        // A second process in the same folder. LobbyHelp must no longer be active, which proves
        // the help, once dismissed, is remembered across runs.
        string again = Run("until MainPage 60\nwait 2\nshow LobbyHelp", persistent);

        Assert.Contains("LobbyHelp/_viewHelp/Text: Swipe the tables left and right", output);
        // After the first click the help moves on to its second text, shown by the second show.
        Assert.Contains("LobbyHelp/_carouselHelp/Text: Tap a seat to sit down", After(output, "click LobbyHelp.gameObject"));
        Assert.Contains("_rulesPanel/Blinds/BlindsTitle: Blinds", output);
        Assert.Contains("_rulesPanel/Example/Line4/ExampleText: You have a royal flush and win the pot.", output);
        Assert.Contains("_combinationPanel/FullHouse/FullHouseText: Three of a kind and a pair.", output);
        // Once the combinations page is chosen, the rules panel is no longer printed.
        Assert.DoesNotContain("_rulesPanel", After(output, "call PageHandler.BtnPress Comb"));
        Assert.Contains("[player] show: no active LobbyHelp", again);
    }

    [Fact]
    public void BundlesDownloadOnceWithTheirWindow()
    {
        string persistent = PlayerRun.NewFolder();
        const string script = @"
until CreateCharacterDialog 60
show
call AssetManager.LoadBundle tables
call AssetManager.IsBundleDownloaded nosuch true
show";
        // The same script runs twice in one folder. The first run downloads the bundle, and the
        // second must find it already saved.
        string first = Run(script, persistent);
        string second = Run(script, persistent);

        Assert.Contains("http GET /nginx/bundles/android/tables -> 200", first);
        Assert.Contains("All bundles was downloaded", first);
        // The download leaves a file named rooms in the persistent folder.
        Assert.True(File.Exists(Path.Combine(persistent, "rooms")));
        Assert.DoesNotContain("Starting download", second);
        foreach (string output in new[] { first, second })
        {
            Assert.Contains("[player] AssetManager.LoadBundle -> tables", output);
            string missing = After(output, "call AssetManager.IsBundleDownloaded");
            // output.Length - missing.Length is where the tail starts. For example, with 1000
            // characters of output and a 300-character tail, the first 700 must not mention the
            // window, which appears only once an unknown bundle is checked.
            Assert.DoesNotContain("BundlesWindow", output.Substring(0, output.Length - missing.Length));
            Assert.Contains("BundlesWindow/Actor/Title: Downloading the game content...", missing);
        }
    }

    [Fact]
    public void EscapeOpensExitWindowAndQuits()
    {
        // Replace puts an Escape press and a look for ExitWindow, both at the loader scene, in
        // place of the wait for the login page, then waits for it as before.
        string output = Run(StartJobTests.ToLoginPage.Replace("until LoginPage 60", @"until SceneLoader 10
key Escape
show ExitWindow
until LoginPage 60") + @"
type LoginPage.Email player@test.example
type LoginPage.Password secret
click LoginPage.Enter
until MainPage 60
key Escape
show ExitWindow
call ExitWindow.Close
show ExitWindow
key Escape
call ExitWindow.Exit
show MainPage");

        // The quit window's title is printed once in the whole run: Escape at the loader scene
        // shows none, and the next assertion places the one print after the main page.
        Assert.Single(Regex.Matches(output, "ExitWindow/Actor/Title: Quit the game\\?"));
        Assert.Contains("ExitWindow/Actor/Title", After(output, "until MainPage 60"));
        // The final show is never echoed, so the script stopped once ExitWindow.Exit was called.
        Assert.DoesNotContain("> show MainPage", output);
    }

    [Fact]
    public void LogIsSentByMail()
    {
        string output = Run(StartJobTests.EmailLogin + "\ncall Logger.SendEmail");

        Assert.Contains("OpenURL: mailto:debug-log@mail.example?subject=Test&body=", output);
        // The log is percent-encoded into the mailto body, ": " becoming %3A%20, and must include
        // the authorization line logged before sending.
        Assert.Contains("OnSimulatorAuthorization%3A%20200", After(output, "call Logger.SendEmail"));
    }

    [Fact]
    public void LoaderShowsTips()
    {
        string output = Run(StartJobTests.ToLoginPage.Replace("until LoginPage 60", "until SceneLoader 10\nshow") + @"
call LoaderPage.Open Tips.Tip3
wait 0.1
show LoaderPage");

        // Before Open, the loader shows one of four tips, in capitals, chosen at random.
        Assert.Matches("\nCanvas/Tips: (A PAIR OF ACES|PLAY A HAND EVERY DAY|TICKETS LET YOU|CHANGE YOUR LOOK)", output);
        // Opening with Tips.Tip3 fixes the tip, printed in normal case under Loader/Actor.
        Assert.Contains("Loader/Actor/Tips: Tickets let you take part in competitions", After(output, "call LoaderPage.Open"));
    }
}
