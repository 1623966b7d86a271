/*
 * Formats money amounts for display. Chip amounts are shortened with k and m suffixes. Gold
 * amounts are stored in hundredths and show as decimals, but switch to the chip format once they
 * reach 10000 whole units.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Net.Protocol;

public static class MoneyUtil {
    public static string Format(long value)
    {
        return Format(value, Client.CurrentRule.Currency);
    }

    public static string SimpleFormat(long value, GameCurrency currency)
    {
        var digit = currency == GameCurrency.Gold ? value / 100f : value;

        // Above 1000, commas from the N format become spaces and trailing zero decimals are
        // stripped.
        return digit > 1000 ? Regex.Replace(string.Format("{0:N}", digit).Replace(",", " "), @"\.(0)+$", string.Empty) : digit.ToString(CultureInfo.InvariantCulture);
    }

    public static string Format(long value, GameCurrency currency) {
        if (currency != GameCurrency.Chip) return FormatGold(value);

        if (value >= 10000 && value < 1000000) {
            // 12345 chips become 12.345, shown as 12.3k. Millions are whole, so 2500000 gives 2m.
            return PostFormat(value / 1000f) + "k";
        } else if (value >= 1000000) {
            return PostFormat((int)(value / 1000000)) + "m";
        } else if (value < 0) {
            return PostFormat(0);
        }
        return value.ToString();
    }

    static string PostFormat(float value)
    {
        // Keeps one decimal digit and cuts off the rest without rounding, so 12.987 becomes 12.9.
        return Regex.Replace(value.ToString(), @"(\d+\.[\d])(\d+)", m => m.Groups[1].Value);
    }

    static string FormatGold(long value)
    {
        if (value < 0)
        {
            return PostFormat(0);
        }
        else
        {
            float fValue = (float)value / 100;
            if (fValue >= 10000)
            {
                return Format((long)fValue, GameCurrency.Chip);
            }
            string sValue =  (value / 100f).ToString();
            float fractPart = fValue - (int)(fValue);
            if (fractPart > 0)
            {
                // A fraction whose hundredths digit is zero gets a padding zero, so 1250 shows as
                // 12.50.
                if (value % 10 == 0)
                {
                    sValue += "0";
                }
            }
            return sValue;
        }
        
    }

    public static string Stack(this Rule rule)
    {
        return Format(rule.SmallBet, rule.Currency) + "/" + Format(rule.BigBet, rule.Currency);
    }
}
