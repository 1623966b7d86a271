/*
 * Unit tests for the lobby's table rules: sorting, filtering by id or room name, whether a table
 * is open to the player, and how a list row renders. The constructor builds one room (id 1, "Red
 * Room", six seats), places it in a GameFactory's private Rooms list and installs that factory as
 * the singleton's static instance. It then sets Client.Player to level 10 and Client.Rules to two
 * rules, one in chips and one in gold. Table fills a TableInfo whose defaults point at that room
 * and the chip rule, so each test changes only the field it checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Net.Protocol;
using Xunit;

// The lobby's rules read the catalogue's rooms (GameFactory) and the logged-in player (Client);
// both are set here as the scripts would have them after login, without the engine running.
public class TableInfoHelperTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this static setup runs again before each
    /// one. GetUninitializedObject skips the constructors, so only the members assigned here hold
    /// values.
    /// </summary>
    public TableInfoHelperTests()
    {
        var room = (MRoom)RuntimeHelpers.GetUninitializedObject(typeof(MRoom));
        room.Id = 1;
        room.DisplayName = "Red Room";
        room.MaxPlayers = 6;
        var factory = (GameFactory)RuntimeHelpers.GetUninitializedObject(typeof(GameFactory));
        // Rooms is a non-public instance field and is reached by reflection. Room id 1 is the room
        // that templateId 1 in Table resolves to; templateId 9 matches no room.
        typeof(GameFactory).GetField("Rooms", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(factory, new List<MRoom> { room });
        // Writing the static _instance field makes the singleton hand out this factory.
        typeof(Singleton<GameFactory>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, factory);

        // Level 10 puts tables with LevelAllowed 20 above the player and tables with 0 within
        // reach.
        SetClient("Player", new Player { GameProfile = new GameProfile { Level = 10 } });
        SetClient("Rules", new Rules
        {
            RuleList = new List<Rule>
            {
                new Rule { RuleId = 1, Currency = GameCurrency.Chip, BigBet = 20, Entrance = 10 },
                new Rule { RuleId = 2, Currency = GameCurrency.Gold, BigBet = 20, Entrance = 10 }
            }
        });
    }

    private static void SetClient(string property, object value)
    {
        // Both public and non-public static properties are looked up, so this works whichever
        // accessor Client exposes.
        typeof(Client).GetProperty(property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    private static TableInfo Table(int id, int ruleId = 1, int level = 0, int players = 0, bool confirmedOnly = false, int templateId = 1)
    {
        return new TableInfo { TableId = id, RuleId = ruleId, LevelAllowed = level, PlayerCount = players, ConfirmedOnly = confirmedOnly, TemplateId = templateId };
    }

    [Fact]
    public void SortPutsOpenTablesFirstBusiestFirst()
    {
        // The expected order: 105 (5 players) and 101 (2) are open and listed busiest first; 104
        // (chips) and 102 (gold) need level 20 against the player's 10; 103 is confirmed-only.
        var tables = new List<TableInfo>
        {
            Table(101, players: 2),
            Table(102, ruleId: 2, level: 20, players: 4),
            Table(103, players: 3, confirmedOnly: true),
            Table(104, level: 20, players: 4),
            Table(105, players: 5)
        };

        // Closed tables follow: above the player's level first, chips before gold, then the rest.
        Assert.Equal(new[] { 105, 101, 104, 102, 103 }, TableInfoHelper.Sort(tables).Select(it => it.TableId));
    }

    [Theory]
    [InlineData("", true)]
    [InlineData("12", true)]
    [InlineData("red", true)]
    [InlineData("blue", false)]
    public void CompareMatchesIdOrRoomName(string filter, bool expected)
    {
        // An empty filter matches every table. "12" matches as part of id 4123, and "red" matches
        // "Red Room" regardless of case.
        Assert.Equal(expected, Table(4123).Compare(filter));
    }

    [Fact]
    public void CompareRejectsTableWithoutRoom()
    {
        // Template 9 has no room, so even the empty filter fails.
        Assert.False(Table(4123, templateId: 9).Compare(string.Empty));
    }

    [Fact]
    public void OpenNeedsLevelAndConfirmation()
    {
        Assert.True(Table(1).IsOpen());
        Assert.False(Table(2, level: 20).IsOpen());
        Assert.False(Table(3, confirmedOnly: true).IsOpen());
        // AdvancedCheck returns a localization key for each blocking reason. For rule 7, which is
        // not in the rule list, it returns null.
        Assert.Equal("Mobile.ConfirmEmail", Table(3, confirmedOnly: true).AdvancedCheck(true));
        Assert.Equal("Mobile.RequiedLevel", Table(2, level: 20).AdvancedCheck(true));
        Assert.Null(Table(1, ruleId: 7).AdvancedCheck(true));
    }

    [Fact]
    public void SortKeepsTablesWithUnknownRuleOrRoom()
    {
        var tables = new List<TableInfo> { Table(106, ruleId: 7, players: 3), Table(107, templateId: 9), Table(101, players: 2) };

        // Table 101 is open and comes first. The tables with an unknown rule (106) or an unknown
        // room (107) stay in the result instead of being dropped.
        Assert.Equal(new[] { 101, 106, 107 }, TableInfoHelper.Sort(tables).Select(it => it.TableId));
        Assert.False(Table(107, templateId: 9).IsOpen());
        // A table with no room is not open, yet AdvancedCheck still names no reason for it.
        Assert.Null(Table(107, templateId: 9).AdvancedCheck(true));
    }

    [Fact]
    public void ListRowOfTableWithUnknownRuleShowsNoStakes()
    {
        // Builds a real Unity GameObject, so the test needs the engine assemblies loaded even
        // though no scene is running.
        var item = new UnityEngine.GameObject("Row").AddComponent<TableListItem>();

        item.Set(Table(106, ruleId: 7, players: 3));

        Assert.Equal("Red Room", item.Name.text);
        // "3/6" pairs PlayerCount 3 with the room's MaxPlayers 6. Rule 7 has no entry, so Stack
        // stays empty.
        Assert.Equal("3/6", item.Players.text);
        Assert.Equal(string.Empty, item.Stack.text);
    }
}
