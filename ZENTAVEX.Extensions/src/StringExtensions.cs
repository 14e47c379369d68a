/*
 * Reformats strings by masking all but a tail, extracting leading digits, splitting ZIP codes,
 * trimming phone numbers and formatting account numbers. GetDigitsOfLength is the shared step that
 * keeps the first N digit characters, and FormatAccountNumber appends the two digits from
 * GetCheckDigits.
 */
using System;
using System.Linq;

namespace ZENTAVEX.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Keeps the last charactersToShow characters and left-pads them with '*': "1234567890"
        /// becomes twelve stars and "7890". Input no longer than charactersToShow loses its first
        /// character instead.
        /// </summary>
        public static string MaskData(this string data, int charactersToShow = 4, int maskedLength = 16)
        {
            if (string.IsNullOrWhiteSpace(data))
                return string.Empty.PadLeft(maskedLength, '*');

            if (data.Length <= charactersToShow)
                return data[1..].PadLeft(maskedLength, '*');

            return data[(data.Length - charactersToShow)..].PadLeft(maskedLength, '*');
        }
        public static string GetDigitsOfLength(this string value, int length)
        {
            if (value == null)
                return null;

            return new string(value.Where(c => char.IsDigit(c)).Take(length).ToArray());
        }

        /// <summary>
        /// Even positions are doubled and digit-summed, and non-digits count as 0. The second digit
        /// raises the total to a multiple of 10, and the first does the same once the second is
        /// added doubled. For "12": 1+4=5, so the second digit is 5; 5 doubled gives 1, making a
        /// total of 6, so the first digit is 4 and the result is "45".
        /// </summary>
        public static string GetCheckDigits(this string data)
        {
            int weightedTotal = 0;
            int firstCheckDigit = 0;
            int secondCheckDigit = 0;
            int position = 1;

            foreach (var character in data)
            {
                var digit = character.AsInt();

                if (position % 2 == 0)
                {
                    digit = digit * 2;
                    digit = digit % 10 + digit / 10;
                }

                weightedTotal += digit;
                position++;
            }

            var remainder = weightedTotal % 10;

            if (remainder > 0)
                secondCheckDigit = 10 - remainder;

            var total = secondCheckDigit * 2;
            total = total % 10 + total / 10;
            total += weightedTotal;

            remainder = total % 10;

            if (remainder > 0)
                firstCheckDigit = 10 - remainder;

            return $"{firstCheckDigit}{secondCheckDigit}";
        }

        /// <summary>
        /// Uses the first 16 digits. With fewer it returns the input unchanged; otherwise it gives
        /// digits 1-9, digits 10-16 and the check digits, separated by spaces.
        /// </summary>
        public static string FormatAccountNumber(this string accountNumber)
        {
            int accountNumberLength = 16;

            var accountNumberDigits = GetDigitsOfLength(accountNumber, accountNumberLength);

            if (accountNumberDigits?.Length != accountNumberLength)
                return accountNumber;

            return $"{accountNumberDigits?[..9]} {accountNumberDigits?[9..]} {accountNumberDigits?.GetCheckDigits()}";
        }

        /// <summary>
        /// Keeps up to 9 digits: "12345-6789" gives ("12345", "6789"), and five or fewer digits
        /// give a null extension.
        /// </summary>
        public static Tuple<string, string> SplitZipCode(this string zipCode)
        {
            if (string.IsNullOrWhiteSpace(zipCode))
                return null;

            zipCode = GetDigitsOfLength(zipCode, 9);

            if (zipCode?.Length <= 5)
                return new Tuple<string, string>(zipCode, null);

            var fiveDigitZip = zipCode?[..5];
            var extension = zipCode?[5..];

            return new Tuple<string, string>(fiveDigitZip, extension);
        }

        /// <summary>
        /// With eleven or more digits it keeps digits two to eleven, so "1 222 333 4444" gives
        /// "2223334444"; shorter results are returned as they are.
        /// </summary>
        public static string StripPhoneNumberFormatting(this string value)
        {
            if (value == null)
                return null;

            var result = GetDigitsOfLength(value, 11);

            if (result?.Length < 11)
                return result;

            return result?[1..];
        }

    }
}
