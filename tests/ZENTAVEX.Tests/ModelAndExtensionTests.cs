using ZENTAVEX.Extensions;
using ZENTAVEX.Models;

namespace ZENTAVEX.Tests;

public class ModelAndExtensionTests
{
    [Theory]
    [InlineData("1", true)]
    [InlineData("0", false)]
    [InlineData("TRUE", true)]
    [InlineData("false", false)]
    [InlineData("yes", true)]
    [InlineData(" ", true)]
    public void AsBooleanReadsTextOneAndZeroAndFallsBack(string value, bool expected)
    {
        Assert.Equal(expected, value.AsBoolean(defaultValue: true));
    }

    [Theory]
    [InlineData("5551234567", null, "(555)123-4567")]
    [InlineData("555-123-4567", "12", "(555)123-4567 Ex.: 12")]
    [InlineData("555-12-345", null, "555-12-345")]
    [InlineData("123-4567", null, "123-4567")]
    [InlineData("1234567", null, "123-4567")]
    [InlineData("12345", null, "12345")]
    [InlineData(" ", null, null)]
    public void FormattedNumberFormatsTenAndSevenDigits(string number, string? extension, string? expected)
    {
        Assert.Equal(expected, new Phone { Number = number, Extension = extension! }.FormattedNumber);
    }
}
