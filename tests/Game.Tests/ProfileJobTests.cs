/*
 * Checks the lobby's profile, nickname and wardrobe by running player scripts through
 * StartJobTests.Run and searching the returned text for scene dumps and logged requests. Scripts
 * are built by joining shared steps such as StartJobTests.CreateGuest, ToWardrobe and BuyCap.
 * These constants begin and end with line breaks, so the joined script keeps one command per line.
 * After cuts the output at a command's first echo, so an assertion sees only what followed that
 * command. Two tests work on engine objects directly: one copies bones, the other rebuilds a
 * wardrobe character over a catalogue loaded through reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

/// <summary>
/// JOBS.md C19-C20: the main page's profile pieces, profiles, the nickname and the wardrobe, each driven through the
/// player's own scenes against the server stand-in.
/// </summary>
public class ProfileJobTests
{
    /// <summary>
    /// Opens the wardrobe from the main page. The until line waits for ShopHandler with a limit of
    /// 60, and the wait lets its contents settle before the next click.
    /// </summary>
    private const string ToWardrobe = @"
click MainPage.transform[Wardrobe]
until ShopHandler 60
wait 2
";

    /// <summary>
    /// Expects the wardrobe to be open. It picks Clothing and that panel's first group, waits for
    /// the item page, selects the Cap and buys it. The show before buying puts the item page in the
    /// output.
    /// </summary>
    private const string BuyCap = @"
click ShopHandler._mainPanel[Clothing]
click ShopGroupsPage._content[1]
until ShopItemsPage 5
click ShopItemsPage._content[Cap]
wait 1
show ShopItemsPage
click ShopItemsPage._content[Cap/BuyButton]
wait 2
";

    /// <summary>
    /// Returns the output from the first echo of "&gt; command" onward. IndexOf takes the earliest
    /// match, so a command run twice is cut at its first run. A command given by its prefix matches
    /// the full command line. If the command never ran, IndexOf gives -1 and Substring throws,
    /// which fails the test.
    /// </summary>
    private static string After(string output, string command)
    {
        return output.Substring(output.IndexOf("> " + command));
    }

    [Fact]
    public void MainPageShowsTicketsXpAvatarAndVersion()
    {
        string output = StartJobTests.Run(StartJobTests.CreateGuest + "show MainPage");

        // A fresh guest shows 3 tickets, level 1 and 0 of 100 XP.
        Assert.Contains("Canvas/MainPage/_playerTickets: Tickets : 3", output);
        Assert.Contains("Canvas/MainPage/Avatar/XP: XP 0/100", output);
        Assert.Contains("Canvas/MainPage/Avatar/Level/Text: 1", output);
        Assert.Contains("Canvas/MainPage/Version: ver. 1", output);
        // The new character's picture is uploaded, then the badge downloads it.
        Assert.Matches(new Regex(@"POST /avatar/(\d+) -> 200[\s\S]*GET /avatar/\1\?p=\d+ -> 200"), output);
    }

    [Fact]
    public void OwnProfileShowsStatsAchievementsTabsAndSocialLink()
    {
        // Logs in through LoginPage.VK, so the profile name and social link below come from that
        // account. The cap bought on the way is what earns the achievement checked later.
        string output = StartJobTests.Run(StartJobTests.ToLoginPage + @"
click LoginPage.VK
until ShopHandler 60
wait 2
click ShopHandler._createButton
until MainPage 60
wait 2
" + ToWardrobe + BuyCap + @"
click ShopHandler._profile
until ProfilePage 5
show ProfilePage
click ProfilePage.AchievementsButton
show ProfilePage
click ProfilePage.SocialButton");

        // The first show of ProfilePage is the stats tab. On the player's own profile the VIP
        // button offers to activate VIP, while another player's profile offers to give it.
        string stats = After(output, "show ProfilePage");
        Assert.Contains("ProfilePage/Actor/Avatar/Name: VK 10000001 (ID ", stats);
        Assert.Contains("ProfilePage/Actor/StatPage/BankRollChips: 8500", stats);
        Assert.Contains("ProfilePage/Actor/VipButton: Activate VIP", stats);
        // The wardrobe purchase earned "Stylish" (id 6): its bit is set, the others' are not.
        string achievements = After(output, "click ProfilePage.AchievementsButton");
        Assert.Contains("AchievementRoot/6/Tick/Text: \u2713", achievements);
        Assert.Contains("AchievementRoot/1/Name: First hand", achievements);
        Assert.DoesNotContain("AchievementRoot/1/Tick", achievements);
        // No StatPage entries after the tab click shows that the stats panel is hidden while
        // achievements are shown.
        Assert.DoesNotContain("StatPage/", achievements);
        Assert.Contains("OpenURL: https://vk.com/id10000001", output);
    }

    [Fact]
    public void OtherPlayersProfileOpensFromTheLobbyTable()
    {
        // Opens and closes the player's own profile first, then opens the profile of the player in
        // seat 3 of the focused table. The Save click checks that editing is unavailable on
        // someone else's profile.
        string output = StartJobTests.Run(StartJobTests.EmailLogin + @"
wait 2
click MainPage.Avatar
until ProfilePage 5
click ProfilePage.Close
show TablesPage
click TablesPage.Carousel.CurrentPage[6/3/TableSeat(Clone)]
until ProfilePage 5
wait 1
show ProfilePage
click ProfilePage.EditProfile[Save]
click ProfilePage.AchievementsButton
show ProfilePage");

        // The player seated at seat 3 of the focused table.
        Match seated = Regex.Match(output, @"ContentRect/\d+/6/3/TableSeat\(Clone\)/Player/Name: (.+)");
        // Passing the output as the message prints the whole run when no seated player is found.
        Assert.True(seated.Success, output);
        // The prefix "click TablesPage.Carousel" matches the full seat click, so this slice starts
        // at that click.
        string other = After(output, "click TablesPage.Carousel");
        Assert.Contains("ProfilePage/Actor/Avatar/Name: " + seated.Groups[1].Value.Trim() + " (ID ", other);
        // The other player's chips are shown abbreviated as 10k.
        Assert.Contains("ProfilePage/Actor/StatPage/BankRollChips: 10k", other);
        Assert.Contains("ProfilePage/Actor/VipButton: Give VIP", other);
        // Clicking an inactive control does not fail the run; the player logs the click and does
        // nothing.
        Assert.Contains("click: ProfilePage.EditProfile[Save] is not active, nothing happens", other);
        Assert.Contains("AchievementRoot/1/Name: First hand", After(other, "click ProfilePage.AchievementsButton"));
        // Run checks only the exit code, so an exception written to the output is caught here
        // instead.
        Assert.DoesNotContain("NullReferenceException", output);
    }

    [Fact]
    public void NicknameCostsGoldAndShortGoldOpensBuyDialog()
    {
        // Renames twice. The first Save asks for confirmation and spends the gold. The second
        // Save, with no gold left, leads to the buy dialog. The show of MainPage between them is
        // the one that After finds.
        string output = StartJobTests.Run(StartJobTests.CreateGuest + @"
click MainPage.Avatar
until ProfilePage 5
type ProfilePage.Nickname Newbie
click ProfilePage.EditProfile[Save]
until InfoDialog 5
show InfoDialog
click InfoDialog.Next
wait 2
show MainPage
type ProfilePage.Nickname Second
click ProfilePage.EditProfile[Save]
until InfoDialog 5
click InfoDialog.Next
wait 1
show InfoDialog
click InfoDialog.Next
until BuyMoneyDialog 5
show MainPage");

        Assert.Contains("Actor/Title: Changing the nickname costs 10 gold. Continue?", output);
        Assert.Contains("Result(RequestCode: 23, ResultCode: 200)", output);
        string renamed = After(output, "show MainPage");
        Assert.Contains("Canvas/MainPage/Avatar/Name: Newbie", renamed);
        // Gold reads 0 after paying the 10 gold named in the dialog, so the guest had exactly 10
        // before the rename.
        Assert.Contains("Canvas/MainPage/Gold: 0", renamed);
        // With no gold left the second change is not sent: the buy dialog opens instead.
        Assert.Contains("Actor/Title: Not enough money. Buy more?", After(output, "type ProfilePage.Nickname Second"));
        // The second name is never logged as a request, which shows the balance is checked before
        // anything is sent.
        Assert.DoesNotContain("SetNickname(Nickname: Second)", output);
        Assert.Contains("until BuyMoneyDialog: ok", output);
    }

    [Fact]
    public void WardrobeBuysWearsRecoloursAndLeaves()
    {
        // Tries the Fedora first, which is refused with a level message, and then runs
        // TurbostartHandler.Close directly. Next the Cap is bought, recoloured and taken off. An
        // emotion is then bought, and the script backs out to the main page.
        string output = StartJobTests.Run(StartJobTests.CreateGuest + ToWardrobe + @"
click ShopHandler._mainPanel[Clothing]
show ShopGroupsPage
click ShopGroupsPage._content[1]
until ShopItemsPage 5
click ShopItemsPage._content[Fedora]
click ShopItemsPage._content[Fedora/BuyButton]
wait 1
show InfoDialog
click InfoDialog.Next
call TurbostartHandler.Close
click ShopItemsPage._content[Cap]
wait 1
show ShopItemsPage
click ShopItemsPage._content[Cap/BuyButton]
wait 2
click ShopItemsPage._colorContent[2]
wait 2
click ShopItemsPage._content[Cap/UndressButton]
wait 2
click ShopItemsPage.transform[Back]
click ShopGroupsPage._backButton
click ShopHandler._mainPanel[Emotions]
click ShopGroupsPage._content[1]
until ShopItemsPage 5
click ShopItemsPage._content[Dance]
wait 1
click ShopItemsPage._content[Dance/BuyButton]
wait 1
show ShopItemsPage
click ShopItemsPage.transform[Back]
click ShopGroupsPage._backButton
click ShopHandler._backButton
until MainPage 60
wait 2
show MainPage");

        Assert.Contains("ShopGroupsPage(Clone)/_content/GroupButton(Clone)/Text: Hats", output);
        Assert.Contains("Actor/Title: This needs level 3.", output);
        Assert.Contains("ShopItemsPage(Clone)/_content/Cap/BuyButton/Text: Buy", output);
        // Lines starting "<- Buy" are logged outgoing requests. The cap goes out as item 141 with
        // Channels [4].
        Assert.Contains("<- Buy(ItemList: [Item(Id: 141, Channels: [4])]", output);
        Assert.Contains("Item(Id: 141, Channels: [4])])", After(output, "click ShopItemsPage._content[Cap/BuyButton]"));
        // After the colour click, the cap is sent again with Channels [3] instead of [4].
        Assert.Contains("Item(Id: 141, Channels: [3])])", After(output, "click ShopItemsPage._colorContent[2]"));
        string undressed = After(output, "click ShopItemsPage._content[Cap/UndressButton]");
        // Cuts from the first Dress request after undressing to the next Wardrobe reply.
        // Substring's second argument is a length, end minus start. The cap's id must not appear
        // in that span.
        Assert.DoesNotContain("Id: 141", undressed.Substring(undressed.IndexOf("<- Dress"), undressed.IndexOf("-> Wardrobe") - undressed.IndexOf("<- Dress")));
        // An emotion purchase sends an empty ItemList and puts the emotion's id in Emotions.
        Assert.Contains("<- Buy(ItemList: [], Emotions: [4]", output);
        Assert.Contains("ShopItemsPage(Clone)/_content/Dance/BuyButton/Text: Bought", output);
        string left = After(output, "click ShopHandler._backButton");
        // Leaving the wardrobe uploads a new avatar picture. The \1 backreference makes the main
        // page's download use the same id.
        Assert.Matches(new Regex(@"POST /avatar/(\d+) -> 200[\s\S]*GET /avatar/\1\?p=\d+ -> 200"), left);
        // Chips of 8 500 are the new guest's 10 000 less the cap's 1 500.
        Assert.Contains("Canvas/MainPage/Chips: 8 500", left);
        Assert.Contains("Canvas/MainPage/Gold: 5", left);
        Assert.DoesNotContain("NullReferenceException", output);
    }

    [Fact]
    public void WardrobeBuyNamesTheCurrencyItIsPricedIn()
    {
        // Only the guest, wardrobe and cap steps run, so the one Buy request logged is the cap's.
        string output = StartJobTests.Run(StartJobTests.CreateGuest + ToWardrobe + BuyCap);

        // The cap costs 1 500 chips.
        Assert.Contains("<- Buy(ItemList: [Item(Id: 141, Channels: [4])], Currency: Chip)", output);
    }

    [Fact]
    public void FemaleAppearanceGroupsTakeTheirIcons()
    {
        // Starts from a first run with the Female character. ShopGroupsPage.ChangeIcon is called
        // directly with Female before the groups are dumped.
        string output = StartJobTests.Run(@"
until CreateCharacterDialog 60
click CreateCharacterDialog.Female
wait 1
click ShopHandler._createButton
until MainPage 60
wait 2
" + ToWardrobe + @"
click ShopHandler._mainPanel[Appearance]
call ShopGroupsPage.ChangeIcon Female
show ShopGroupsPage");

        Assert.Contains("ShopGroupsPage(Clone)/_content/GroupButton(Clone)/Text: Tattoos", output);
        // No command may report that it threw.
        Assert.DoesNotContain("threw", output);
    }

    [Fact]
    public void BoneCopyerCopiedTwiceKeepsOneBoneEach()
    {
        // Builds a skeleton with a single Hips child, and an item whose renderer points at its
        // own, separate Hips transform.
        var skeleton = new UnityEngine.GameObject("Skeleton");
        new UnityEngine.GameObject("Hips").transform.SetParent(skeleton.transform, false);
        var item = new UnityEngine.GameObject("Item");
        var renderer = item.AddComponent<UnityEngine.SkinnedMeshRenderer>();
        var hips = new UnityEngine.GameObject("Hips").transform;
        renderer.rootBone = hips;
        renderer.bones = new[] { hips };
        var copyer = item.AddComponent<BoneCopyer>();
        copyer.TargetSkeleton = skeleton.transform;

        // Copy runs twice. The second call must not add a duplicate, leaving one bone that is the
        // skeleton's Hips rather than the item's.
        copyer.Copy();
        copyer.Copy();

        Assert.Single(renderer.bones);
        Assert.Same(skeleton.transform.GetChild(0), renderer.bones[0]);
    }

    [Fact]
    public void WardrobePreviewSkipsABodyItemWithNoCatalogueEntry()
    {
        // The catalogue as the game loads it, set up without the engine running.
        var catalogue = new XmlDocument();
        catalogue.Load(Path.Combine(PlayerRun.Root(), "data", "gamedata_client_test_ENG.xml"));
        // GetUninitializedObject creates the factory without running any constructor, so the
        // private Load called next is what fills it.
        var factory = (GameFactory)RuntimeHelpers.GetUninitializedObject(typeof(GameFactory));
        typeof(GameFactory).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(factory, new object[] { catalogue });
        // Sets the private static _instance, so code that reaches Singleton<GameFactory> sees this
        // catalogue.
        typeof(Singleton<GameFactory>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, factory);
        // The body holds the cap, id 141, next to id 99999, which the test name describes as an
        // item with no catalogue entry.
        var body = new Net.Protocol.Body { Gender = 1, GearSetId = 1, ItemList = new List<Net.Protocol.Item>
        {
            new Net.Protocol.Item { Id = 141, Channels = new List<sbyte> { 4 } },
            new Net.Protocol.Item { Id = 99999, Channels = new List<sbyte>() }
        } };

        // Rebuild must return without throwing; reaching the assert is part of the check.
        new UnityEngine.GameObject("Character").AddComponent<WardrobeCharacter>().Rebuild(body, string.Empty);

        // The unlisted item is still in the body's list, so the preview skips it without removing
        // it.
        Assert.Contains(body.ItemList, it => it.Id == 99999);
    }
}
