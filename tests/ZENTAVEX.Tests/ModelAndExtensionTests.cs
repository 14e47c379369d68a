/*
 * Pins the behaviour of loose string conversions and model formatting helpers with table-driven
 * cases. These cover boolean, number and date parsing with fallbacks, phone, zip and account
 * formatting, masking, check digits, one-line names and addresses, audit metadata and the company
 * lookup. Each case calls the extension or property directly, so no phone or services are started.
 */
using ZENTAVEX.Extensions;
using ZENTAVEX.Models;
using ZENTAVEX.Models.Enums;
using ZENTAVEX.Models.Extensions;

namespace ZENTAVEX.Tests;

public class ModelAndExtensionTests
{
    /// <summary>
    /// With a default of true, "1" and "0" are read as numbers and true/false text is matched
    /// regardless of case. Unreadable text such as "yes", or a blank, falls back to the default.
    /// </summary>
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

    /// <summary>
    /// Ten digits take the area-code form with or without dashes, and seven digits take the dashed
    /// form. An extension is appended after "Ex.:", other digit counts pass through unchanged, and
    /// a blank number gives null.
    /// </summary>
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

    /// <summary>
    /// In every case here the mask is sixteen characters. Null gives all asterisks; "1234" keeps
    /// only its last three characters after thirteen asterisks; a full sixteen-digit value keeps
    /// its last four.
    /// </summary>
    [Theory]
    [InlineData(null, "****************")]
    [InlineData("1234", "*************234")]
    [InlineData("4111111111111111", "************1111")]
    public void MaskDataShowsTheTail(string? data, string masked)
    {
        Assert.Equal(masked, data!.MaskData());
    }

    [Theory]
    [InlineData("1234567890123456", "09")]
    [InlineData("0000000000000000", "00")]
    [InlineData("7", "73")]
    public void CheckDigitsCompleteTheWeightedTotals(string data, string digits)
    {
        Assert.Equal(digits, data.GetCheckDigits());
    }

    /// <summary>
    /// Dashes are removed first. Sixteen digits are split after the ninth and followed by the two
    /// check digits computed from them, the same "09" the previous test expects for these digits.
    /// Shorter input and null come back unchanged.
    /// </summary>
    [Theory]
    [InlineData("1234-5678-9012-3456", "123456789 0123456 09")]
    [InlineData("12345", "12345")]
    [InlineData(null, null)]
    public void AccountNumberIsFormattedFromSixteenDigits(string? number, string? formatted)
    {
        Assert.Equal(formatted, number.FormatAccountNumber());
    }

    [Theory]
    [InlineData("74101-1234", "74101", "1234")]
    [InlineData("74101", "74101", null)]
    public void ZipCodeSplitsAfterFiveDigits(string zip, string first, string? extension)
    {
        Assert.Equal(Tuple.Create(first, extension!), zip.SplitZipCode());
        Assert.Null(" ".SplitZipCode());
    }

    [Theory]
    [InlineData("1 (555) 123-4567", "5551234567")]
    [InlineData("(555) 123-4567", "5551234567")]
    [InlineData("123-45", "12345")]
    public void PhoneFormattingIsStrippedAndALeadingOneDropped(string number, string digits)
    {
        Assert.Equal(digits, number.StripPhoneNumberFormatting());
    }

    /// <summary>
    /// Each conversion returns its fallback instead of throwing: the given default,
    /// DateTime.MinValue, null or Guid.Empty. Fractional text is not accepted as an integer, and an
    /// overflowing value falls back. A date alone lands at noon, and a given time is added to noon,
    /// so "00:30" gives 12:30. The exact parse accepts only the day, month-abbreviation, year form.
    /// </summary>
    [Fact]
    public void LooseConversionsFallBackInsteadOfThrowing()
    {
        Assert.Equal(42, "42".AsInt());
        Assert.Equal(7, "4.5".AsInt(7));
        Assert.Equal(7L, "9999999999999999999999".AsInt64(7));
        Assert.Equal(2.5m, "2.5".AsDecimal());
        Assert.Null(" ".AsNullableDecimal());
        Assert.Equal(new DateTime(2024, 3, 5, 12, 0, 0), "2024-03-05".AsDate());
        Assert.Equal(new DateTime(2024, 3, 5, 12, 30, 0), "2024-03-05 00:30".AsDate());
        Assert.Equal(DateTime.MinValue, "soon".AsDateTime());
        Assert.Null("soon".AsNullableDate());
        Assert.Equal(new DateTime(2024, 3, 5), "05-Mar-2024".AsExactDateTime());
        Assert.Null("2024-03-05".AsExactDateTime());
        Assert.Equal(Guid.Empty, "not a guid".AsGuid());
    }

    [Fact]
    public void NamesAndAddressesReadAsOneLine()
    {
        Assert.Equal("Ann Lee", new Person { FirstName = "Ann", LastName = "Lee", MiddleName = " " }.ToString());
        Assert.Equal("Ann May Lee", new Person { FirstName = "Ann", LastName = "Lee", MiddleName = "May" }.ToString());
        Assert.Equal("1 Main St, Tulsa, OK 74101", new StreetAddress { StreetAddress1 = "1 Main St", City = "Tulsa", State = "OK", ZipCode = "74101" }.ToString());
        Assert.Equal("1 Main St, Apt 2, Tulsa, OK 74101", new StreetAddress { StreetAddress1 = "1 Main St", StreetAddress2 = "Apt 2", City = "Tulsa", State = "OK", ZipCode = "74101" }.ToString());
    }

    [Fact]
    public void AuditInformationGivesTheSameSixKeys()
    {
        // A null audit object still yields all six keys, each with a null value, so callers get
        // the same key set either way.
        var empty = ((AuditInformation)null!).ToAdditionalData();
        Assert.Equal(["AppVersion", "IsCsrImpersonating", "CSRName", "UserName", "Company", "SessionId"], empty.Keys);
        Assert.All(empty.Values, Assert.Null);

        var data = new AuditInformation { IsCSR = true, CsrId = "csr7", RegisteredUsername = "ann", BrimelinProvider = CompanyShortName.ONG, SessionId = "s1" }.ToAdditionalData();
        Assert.Equal(true, data["IsCsrImpersonating"]);
        Assert.Equal("csr7", data["CSRName"]);
        Assert.Equal("ann", data["UserName"]);
        Assert.Equal(CompanyShortName.ONG, data["Company"]);
    }

    /// <summary>
    /// The company is chosen from the account number's leading digits, and a leading blank is
    /// skipped first. Per the next test, an unknown prefix, a single character or a blank throws
    /// ArgumentException.
    /// </summary>
    [Theory]
    [InlineData("2100000000000000", CompanyShortName.ONG)]
    [InlineData("5100000000000000", CompanyShortName.OBSANIX)]
    [InlineData(" 91000", CompanyShortName.BELNEZA)]
    public void CompanyComesFromTheAccountNumbersPrefix(string account, CompanyShortName company)
    {
        Assert.Equal(company, account.GetCompanyFromBillingAccountNumber());
    }

    [Theory]
    [InlineData("1100000000000000")]
    [InlineData("2")]
    [InlineData(" ")]
    public void UnknownOrShortAccountNumberThrows(string account)
    {
        Assert.Throws<ArgumentException>(() => account.GetCompanyFromBillingAccountNumber());
    }
}
