/*
 * String and number extensions for title-casing a word, grouping digits with spaces, and appending
 * a random query value to a URL.
 */
using System;
using System.Linq;
using System.Globalization;

// ReSharper disable once CheckNamespace
public static class StirngFormatUtil {
    public static string ToTitleCase(this string self) {
        var first = self.First();
        return first.ToString().ToUpper() + self.Substring(1).ToLower();
    }

    public static string FormatNumber(this long self) {
        // Digits are optional in #,#, so 1234567 gives 1 234 567 and zero gives an empty string.
        string formattedValue = string.Format(CultureInfo.InvariantCulture, "{0:#,#}", self);
        string separator = NumberFormatInfo.InvariantInfo.NumberGroupSeparator;
        formattedValue = formattedValue.Replace(separator, " ");
        return formattedValue;
    }

    public static string URLAntiCacheRandomizer(this string url)
    {
        var rnd = string.Empty;
        rnd += UnityEngine.Random.Range(1000000, 8000000).ToString();
        rnd += UnityEngine.Random.Range(1000000, 8000000).ToString();
        // Each Range call yields a seven-digit number, so p gets fourteen digits.
        return url + "?p=" + rnd;
    }
}
