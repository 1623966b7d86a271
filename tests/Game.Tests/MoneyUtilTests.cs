/*
 * Checks MoneyUtil.Format, MoneyUtil.SimpleFormat and Rule.Stack against fixed strings. Gold
 * amounts are passed in hundredths: 1250 formats as "12.50".
 */
using System.Globalization;
using Net.Protocol;
using Xunit;

public class MoneyUtilTests
{
    public MoneyUtilTests()
    {
        // xUnit builds a new instance for each test, so each one runs in the invariant culture and
        // gets "." as its decimal point.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Theory]
    [InlineData(9999, "9999")]
    [InlineData(12345, "12.3k")]
    [InlineData(1000000000, "1000m")]
    [InlineData(-5, "0")]
    public void FormatsChips(long value, string expected)
    {
        Assert.Equal(expected, MoneyUtil.Format(value, GameCurrency.Chip));
    }

    [Theory]
    [InlineData(1250, "12.50")]
    [InlineData(1200, "12")]
    [InlineData(2500000, "25k")]
    [InlineData(-1, "0")]
    public void FormatsGoldInHundredths(long value, string expected)
    {
        Assert.Equal(expected, MoneyUtil.Format(value, GameCurrency.Gold));
    }

    [Theory]
    [InlineData(1234567, GameCurrency.Chip, "1 234 567")]
    [InlineData(1250, GameCurrency.Gold, "12.5")]
    [InlineData(123450, GameCurrency.Gold, "1 234.50")]
    public void SimpleFormatGroupsThousands(long value, GameCurrency currency, string expected)
    {
        Assert.Equal(expected, MoneyUtil.SimpleFormat(value, currency));
    }

    [Fact]
    public void StackShowsBothBlinds()
    {
        var rule = new Rule { SmallBet = 5000, BigBet = 10000, Currency = GameCurrency.Chip };

        // The small blind of 5000 is shown in full, while the big blind of 10 000 is shortened to
        // "10k", as in the chip cases above.
        Assert.Equal("5000/10k", rule.Stack());
    }
}
