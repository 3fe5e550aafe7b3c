/*
 * Parses numbers whose decimal and thousands separators are not known beforehand. TryParse first
 * tries the separators it holds, then guesses them from the text and sets them through the two
 * properties. The guesses persist for later calls.
 */
using System;
using System.Globalization;

namespace Teldetix.FileFormats.OpenXLSX
{
    public class DoubleParser
    {
        NumberFormatInfo _currentFormatInfo;
        NumberStyles _numberStyles = NumberStyles.AllowLeadingSign
            | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;

        public DoubleParser()
        {
            _currentFormatInfo = new NumberFormatInfo();
            // With this constructor both separator strings start with a space, so both properties
            // read ' ' until a separator is learned.
            _currentFormatInfo.NumberDecimalSeparator = " DecimalSeparator ";
            _currentFormatInfo.NumberGroupSeparator = " ";
        }

        public DoubleParser(NumberFormatInfo formatProvider)
        {
            // Clone gives a writable copy, so separator changes never touch the caller's object
            // and work even for read-only culture formats.
            _currentFormatInfo = (NumberFormatInfo)formatProvider.Clone();
        }

        public DoubleParser(CultureInfo formatProvider)
        {
            _currentFormatInfo = (NumberFormatInfo)formatProvider.NumberFormat.Clone();
        }

        public char DecimalSeparator
        {
            get { return _currentFormatInfo.NumberDecimalSeparator[0]; }
            set
            {
                _currentFormatInfo.NumberDecimalSeparator = value.ToString();
                // If the new decimal separator equals the group separator, a '.' or ',' pushes the
                // group separator to the other one.
                if (_currentFormatInfo.NumberGroupSeparator == _currentFormatInfo.NumberDecimalSeparator)
                    switch (value)
                    {
                        case '.': _currentFormatInfo.NumberGroupSeparator = ","; break;
                        case ',': _currentFormatInfo.NumberGroupSeparator = "."; break;
                    }
            }
        }

        public char ThousandsSeparator
        {
            get { return _currentFormatInfo.NumberGroupSeparator[0]; }
            set
            {
                _currentFormatInfo.NumberGroupSeparator = value.ToString();
                if (_currentFormatInfo.NumberDecimalSeparator == _currentFormatInfo.NumberGroupSeparator)
                    switch (value)
                    {
                        case '.': _currentFormatInfo.NumberDecimalSeparator = ","; break;
                        case ',': _currentFormatInfo.NumberDecimalSeparator = "."; break;
                    }
            }
        }

        public bool TryParse(string text, out double value)
        {
            if (string.IsNullOrEmpty(text))
            {
                value = 0.0;
                return false;
            }

            text = text.Trim();
            if (text.Length > 20)
            {
                value = 0.0;
                return false;
            }

            int lastDelimiterIndex = text.LastIndexOfAny(new char[] { ',', '.' });
            char? lastDelimiter = lastDelimiterIndex >= 0 ? (char?)text[lastDelimiterIndex] : null;

            // Fast path: the text has no '.' or ',' at all, or its last one already matches the
            // decimal separator.
            if (!lastDelimiter.HasValue || lastDelimiter == this.DecimalSeparator)
                if (double.TryParse(
                    text,
                    _numberStyles,
                    _currentFormatInfo,
                    out value))
                    return true;

            // Guesses a thousands separator from the character four places before the last
            // delimiter, or before the end. In "1 234,56" that is the space at index 1.
            int groupSeparatorIndex = (lastDelimiter.HasValue ? lastDelimiterIndex : text.Length) - 4;
			if (groupSeparatorIndex >= 0)
            {
                char groupSeparator = text[groupSeparatorIndex];
                if (!char.IsLetterOrDigit(groupSeparator))
                {
                    this.ThousandsSeparator = groupSeparator;
                    // If that character equals the last delimiter, as in "1,234,567", the
                    // delimiter is a group separator and not a decimal point.
                    if (lastDelimiter == groupSeparator) lastDelimiter = null;
                }
            }

			if (lastDelimiter.HasValue)
            {
                if (this.ThousandsSeparator == lastDelimiter.Value)
                {
                    // Exactly three digits after a delimiter that is already the group separator
                    // keep it as such, so "1,234" parses to 1234. "1,23" makes ',' the decimal
                    // separator and gives 1.23.
                    if (text.Length - lastDelimiterIndex == 4) this.ThousandsSeparator = lastDelimiter.Value;
                    else this.DecimalSeparator = lastDelimiter.Value;
                }
                else this.DecimalSeparator = lastDelimiter.Value;
            }
            return double.TryParse(
                text,
                _numberStyles,
                _currentFormatInfo,
                out value);
        }
    }
}
