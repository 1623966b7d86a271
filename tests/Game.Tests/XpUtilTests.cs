using System.Globalization;
using Xunit;

public class XpUtilTests
{
    public XpUtilTests()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Theory]
    [InlineData(9999, "9999")]
    [InlineData(12399, "12.3k")]
    // four or more leading digits keep all of them
    [InlineData(1234000000, "1234m")]
    [InlineData(-5, "0")]
    public void FormatsXp(long value, string expected)
    {
        Assert.Equal(expected, XpUtil.XpFormat(value));
    }
}
