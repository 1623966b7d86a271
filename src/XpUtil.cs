/*
 * Shortens experience values for display the same way as the chip money format: 15678 shows as
 * 15.6k, 2500000 as 2m, and negatives as 0.
 */
using System.Text.RegularExpressions;
// ReSharper disable once CheckNamespace
public static class XpUtil {
    public static string XpFormat(long value)
    {
        if (value >= 10000 && value < 1000000){
            return PostFormat(value / 1000f) + "k";
        } 
        else if (value >= 1000000){
            return PostFormat((int)(value / 1000000)) + "m";
        }
        else if (value < 0){
            return PostFormat(0);
        }
        return value.ToString();
    }

    static string PostFormat(float value)
    {
        var str = value.ToString();

        // The first decimal digit is kept and the rest is cut off, not rounded.
        return Regex.Replace(str, @"(\d+\.[\d])(\d+)", m => m.Groups[1].Value);
    }
}
