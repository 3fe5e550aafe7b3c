/*
 * Parses user-typed numbers in which '.' or ',' may be the decimal separator and ' ', '.' or ','
 * the thousands separator. CheckFormat works out each character's role from where it occurs,
 * checks that groups are three digits wide, and rewrites the text to use '.' for decimals with
 * group marks removed. It grades the input as Success, Warning when the reading is ambiguous or
 * the spacing is irregular, or Error. The constructor then parses the rewritten text with a fixed
 * format and stores both the grade and the number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JetBrains.Annotations;

namespace Teldetix.Utils
{
	[PublicAPI]
	public class DecimalValueParser
	{
		public enum Result
		{
			Success = 0,
			Warning = 1,
			Error = 2
		}

        /// <summary>
        /// Space is the group separator because in the spaces-only case CheckFormat leaves the
        /// spaces in for TryParse to accept.
        /// </summary>
        private static readonly NumberFormatInfo _defaultFormat = new NumberFormatInfo
        {
            NumberGroupSeparator = " ",
            NumberDecimalSeparator = "."
        };

		/// <summary>
		/// Holds a Result, not a bool; Value stays 0 whenever the result is Error.
		/// </summary>
		public readonly Result Success;
		public readonly double Value;
	    private const NumberStyles NumberStyle = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;

		private static Result CheckFormat(ref string value)
		{
			if (string.IsNullOrWhiteSpace(value))
				return Result.Error;

			value = value.Trim();

			// Stacks enumerate from the rightmost position leftward, which is the order the gap
			// checks need.
			var dots = new Stack<int>();
			var commas = new Stack<int>();
			var spaces = new Stack<int>();

			var position = 0;
			foreach (var c in value)
			{
				switch (c)
				{
					case ',': commas.Push(position); break;
					case '.': dots.Push(position); break;
					case ' ': spaces.Push(position); break;
				}
				position++;
			}

			var warning = false;

			// Spaces only: each gap to the next space or to the end must be 4 (three digits plus
			// the separator). In "1 234 567", 9-5 and 5-1 are both 4, so it succeeds; "12 34"
			// gives 3 and only warns.
			if (dots.Count == 0 && commas.Count == 0)
			{
				var prevPosition = value.Length;
				foreach (var spacePosition in spaces)
				{
					if (prevPosition - spacePosition != 4)
						warning = true;
					prevPosition = spacePosition;
				}
				return warning ? Result.Warning : Result.Success;
			}

			Stack<int> decimalSeparator;
			Stack<int> groupSeparator;
			if (dots.Count == 0)
			{
				decimalSeparator = commas;
				groupSeparator = spaces;
			}
			else if (commas.Count == 0)
			{
				decimalSeparator = dots;
				groupSeparator = spaces;
			}
			else if (dots.Peek() > commas.Peek())
			{
				decimalSeparator = dots;
				groupSeparator = commas;
			}
			else
			{
				decimalSeparator = commas;
				groupSeparator = dots;
			}

			bool changeSeparators = false;

			var prevPos = value.Length;
			// With a single candidate, exactly three digits after it plus no group marks is
			// ambiguous: "1,234" is read as 1.234 but warns.
			if (decimalSeparator.Count == 1)
			{
				prevPos = decimalSeparator.Peek();
				if (value.Length - prevPos == 4 && groupSeparator.Count == 0)
				{
					warning = true;
				}
				if (decimalSeparator == commas)
					changeSeparators = true;
			}
			else if (groupSeparator.Count == 0)
			{
				groupSeparator = decimalSeparator;
			}
			else
			{
				// Several decimal candidates plus another separator, e.g. "1.2,3,4", cannot be
				// read.
				return Result.Error;
			}

			// Walks left from the decimal (or the end). "1,234.56" checks 5-1=4. A bad gap only
			// warns for spaces but is an error for '.' or ','.
			if (groupSeparator.Count > 0)
			{
				// checks that groupSeparators are three digits apart
				var p = prevPos;
				var groupPos = groupSeparator.Peek();
				var groupChar = value[groupPos];
				foreach (var groupPosition in groupSeparator)
				{
					if (p - groupPosition != 4)
					{
						if (groupChar == ' ')
						{
							warning = true;
							break;
						}
						return Result.Error;
					}
					p = groupPosition;
				}

				// removes the groupSeparators
				var remChar = groupChar.ToString();
				// Removes every occurrence of the group character, even after a spacing warning.
				value = value.Replace(remChar, "");
			}

			if (changeSeparators)
				value = value.Replace(',', '.');

			return warning ? Result.Warning : Result.Success;
		}

		public DecimalValueParser(string value)
		{
			Success = CheckFormat(ref value);
			if (Success != Result.Error)
			{
                // TryParse still rejects letters or other stray characters, downgrading the result
                // to Error; "1,5" becomes "1.5" and parses as 1.5.
                if (!double.TryParse(value, NumberStyle, _defaultFormat, out Value))
                {
                    Success = Result.Error;
                }
			}
		}

	}
}
