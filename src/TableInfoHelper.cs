using System;
using System.Linq;
using System.Collections.Generic;
using Net.Protocol;

public static class TableInfoHelper {
    public static bool IsConfirmed(this TableInfo self)
    {
        return !self.ConfirmedOnly || (self.ConfirmedOnly && Client.IsConfirmed);
    }

    // проверяет можно ли зайти в зал
    public static bool IsOpen(this TableInfo self) {
        return self.Check(false);
    }

    public static MRoom Room(this TableInfo self) {
        return GameFactory.Room(self);
    }

    /// <summary>
    /// Null when no rule has this RuleId. Check and Buy then return false.
    /// </summary>
    public static Rule Rule(this TableInfo self) {
        return Client.Rules.RuleList.Find(it => it.RuleId == self.RuleId);
    }

    /// <summary>
    /// A table whose room cannot be resolved never matches, even with an empty filter. Id matching
    /// is a case-sensitive substring test, while name matching ignores case.
    /// </summary>
    public static bool Compare(this TableInfo self, string filter) {
        MRoom room = GameFactory.Room(self);

        if (room == null) {
            return false;
        }

        if (string.IsNullOrEmpty(filter)) {
            return true;
        }

        if (self.TableId.ToString().Contains(filter)) {
            return true;
        }

        if (room.DisplayName.ToUpper().Contains(filter.ToUpper())) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A table whose room cannot be resolved fails. Newbie rooms admit only newbie clients, and other
    /// rooms reject guests. Then confirmation is checked, then money and level, with showError
    /// passed on.
    /// </summary>
    public static bool Check(this TableInfo self, bool showError = true)
    {
        var room = self.Room();

        if (room == null) {
            return false;
        }

        if (room.Newbie) {
            if (!Client.IsNewbie) {
                return false;
            }
        } else {
            if (Client.Guest) {
                return false;
            }
        }

        var rule = self.Rule();

        if (!self.IsConfirmed()) {
            return false;
        }

        return rule != null && Client.CheckMoney(rule.Currency, Client.Money(rule.Currency), self.LevelAllowed, showError);
    }

    /// <summary>
    /// Returns the first failing reason as a key or as translated text. Null means every check
    /// passed or the rule is missing.
    /// </summary>
    public static string AdvancedCheck(this TableInfo self, bool keysOnly = false) {
        if (!self.IsConfirmed()) {
            return keysOnly ? "Mobile.ConfirmEmail" : LocalizationUtil.Tr("Mobile.ConfirmEmail");
        }

        var rule = self.Rule();

        if (rule == null) {
            return null;
        }

        var room = self.Room();

        if (room != null && room.Newbie && Client.Player.GameProfile.Level > GameFactory.NewbieLevel) {
            return keysOnly ? "Mobile.MaxLevel" : LocalizationUtil.Tr("Mobile.MaxLevel", GameFactory.NewbieLevel);
        }

        // -1 means no level is required.
        var levelCheckRequied = Client.GetRequiedLevel(self.LevelAllowed);

        if (levelCheckRequied != -1) {
            return keysOnly ? "Mobile.RequiedLevel" : LocalizationUtil.Tr("Mobile.RequiedLevel", levelCheckRequied);
        }

        if (!Client.HasMoney(rule.Currency, Client.Money(rule.Currency))) {
            return keysOnly ? "Mobile.EnoughtMoney" : LocalizationUtil.Tr("Mobile.EnoughtMoney");
        }

        return null;
    }

    public static bool Buy(this TableInfo self, long stack) {
        var rule = self.Rule();
        var result = rule != null && Client.SubtractMoney(rule.Currency, stack, self.LevelAllowed);

        return result;
    }

    public static List<TableInfo> Sort(List<TableInfo> tables) {
        var target = new List<TableInfo>(tables);
        var level = Client.Player.GameProfile.Level;

        // Descending rank puts joinable tables first, busiest first, because all others rank -1.
        // Bool keys sort false first, so tables above the player's level, full tables and chip
        // tables come earlier. The last key sorts ascending by BigBet * Entrance, a table whose rule
        // is unknown first.
        target = target.Select(i => new {i, s = Rank(i)})
                       .OrderByDescending(x => x.s)
                       .ThenBy(x => x.i.LevelAllowed <= level)
                       .ThenBy(x => x.i.PlayerCount != x.i.Room()?.MaxPlayers)
                       .ThenBy(x => x.i.Rule()?.Currency == GameCurrency.Gold)
                       .ThenBy(x => x.i.Rule()?.BigBet * x.i.Rule()?.Entrance)
                       .Select(x => x.i)
                       .ToList();

        return target;
    }

    static int Rank(TableInfo n) {
        return n.Check(false) ? n.PlayerCount : -1;
    }
}
