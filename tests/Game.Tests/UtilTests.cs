/*
 * Unit tests for three helpers: RandomGet on a list, Float reading an XML attribute, and
 * MessageUtil.FormatMultiParam expanding a localized template.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Xunit;

/// <summary>
/// The small helpers the jobs rest on: random picks, numbers read from the catalogue, server messages.
/// </summary>
public class UtilTests
{
    [Fact]
    public void RandomGetPicksAgainOnEachCall()
    {
        List<int> list = Enumerable.Range(0, 100).ToList();
        var picks = new HashSet<int>();
        // twenty picks in a millisecond or two
        for (int i = 0; i < 20; i++)
            picks.Add(list.RandomGet());

        // Twenty picks from a hundred values must include more than two distinct values. On
        // failure, the picks are listed in the assertion message.
        Assert.True(picks.Count > 2, string.Join(",", picks));
    }

    [Fact]
    public void CatalogueFloatReadsADotInACommaLocale()
    {
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo culture = CultureInfo.CurrentCulture;
        // CurrentCulture is changed for the current thread. The finally block restores it so other
        // tests on that thread aren't left with a comma decimal separator.
        CultureInfo.CurrentCulture = comma;
        var doc = new XmlDocument();
        doc.LoadXml("<Animation speed=\"1.5\"/>");
        try
        {
            Assert.Equal(1.5f, doc.DocumentElement.Float("speed"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void MultiParamMessageTakesTheFalseAlternative()
    {
        Localization.Set("Test.HandResult", "[[won|lost]] {0}");

        string text = MessageUtil.FormatMultiParam("{\"key\":\"Test.HandResult\",\"parameters\":[{\"type\":\"text\",\"value\":\"100\"}]}", false);

        // With false, "[[won|lost]]" keeps the second alternative, and {0} takes the text
        // parameter "100".
        Assert.Equal("lost 100", text);
    }
}
