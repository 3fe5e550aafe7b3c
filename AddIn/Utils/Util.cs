/*
 * Static helpers for count-and-noun text, launching URLs, turning an XDocument into a string,
 * splitting text into chunks, running an action while ignoring its errors, and reading or setting
 * the host application's ScreenUpdating. It also converts between spreadsheet column numbers and
 * letter names, using 26 uppercase letters or 52 case-sensitive ones where lowercase comes first.
 * The ScreenUpdating setter falls back to a deferred check on the main thread that warns the user
 * if screen updating could not be restored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace Teldetix.Utils
{
	[PublicAPI]
	public static class Util
	{
		#region Fields

		private const string LettersAZ = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		private const int LettersAZ_Length = 26;

		private const string LettersAZ_CaseSensitive = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
		private const int LettersAZ_CaseSensitive_Length = 52;

		public const int LastColumnExcel2007 = 16384;
		#endregion

		#region Methods

        /// <summary>
        /// Zero takes the plural: 0 gives "0 items", 1 gives "1 item".
        /// </summary>
        public static string ZeroSingleOrPluralWithCount(int count, string singleText, string pluralText)
		{
			return count + " " + (count == 1 ? singleText : pluralText);
		}

		public static void LaunchURL(string url)
		{
			Process.Start(url);
		}

		public static string XmlDocToString(XDocument doc, bool formatted)
		{
			var text = new StringWriter();
			// The writer is closed before the string is read so its buffered output is flushed.
			var writer = new XmlTextWriter(text);
			if (formatted)
				writer.Formatting = Formatting.Indented;
			doc.WriteTo(writer);
			writer.Close();
			text.Close();
			return text.ToString();
		}


		/// <summary>
		/// "abcdefg" with size 3 gives "abc", "def", "g"; empty text gives an empty list.
		/// </summary>
		public static List<string> SplitIntoChunks(string text, int chunkSize)
		{
			var list = new List<string>();
			var offset = 0;
			while (offset < text.Length)
			{
				var size = Math.Min(chunkSize, text.Length - offset);
				list.Add(text.Substring(offset, size));
				offset += size;
			}

			return list;
		}

		public static void TryCatchIgnoreError(Action action)
		{
			try
			{
				action.Invoke();
			}
			catch
			{
				// Do nothing
			}
		}

		#endregion

		#region Properties

		public static bool ScreenUpdating
		{
			get { return AddIn.App.ScreenUpdating; }
			// Writes only when the value differs. On failure it schedules a recheck on the main
			// thread, and it shows the warning only when restoring true and the value still
			// differs or cannot be read.
			set
			{
				try
				{
					if (ScreenUpdating != value)
					{
						AddIn.App.ScreenUpdating = value;
					}
				}
				catch
				{
					AddIn.ExecAsync(() => AddIn.ExecSafeInMainThread(() =>
					{
						try
						{
							if (AddIn.App.ScreenUpdating == value)
								return;
						}
						catch
						{
							// ignored
						}
						if (value)
						{
							MessageBox.Show($"The program encountered some problems restoring {AddIn.OfficeProgramName}'s screen updating. "
								+ "If the program continues to work normally, you may ignore this error.  "
								+ $"If, however, {AddIn.OfficeProgramName} seems unresponsive, "
								+ $"you will need to CLOSE AND RE-OPEN {AddIn.OfficeProgramName}. "
								+ "If the error persists, please report it to the Software Development Team.",
									$"{AddIn.OfficeProgramName} might appear unresponsive", MessageBoxButtons.OK,
									MessageBoxIcon.Exclamation);
						}
					}), true);
				}
			}
		}

        /// <summary>
        /// Bijective base 26: for 28, 27%26 gives 'B' and leaves 1, which is decremented to 0 and
        /// gives 'A', so "AB"; 26 gives "Z".
        /// </summary>
        public static string ColumnLetter(int columnNumber)
        {
            columnNumber--;
            var sb = new StringBuilder();
            do
            {
                if (sb.Length > 0)
                    columnNumber--;

                sb.Insert(0, LettersAZ[columnNumber % LettersAZ_Length]);
                columnNumber /= LettersAZ_Length;
            }
            while (columnNumber > 0);
            return sb.ToString();
        }

        /// <summary>
        /// Same scheme over 52 letters with lowercase first: 1 is "a", 27 is "A", 53 is "aa".
        /// </summary>
        public static string ColumnLetterCaseSensitive(int columnNumber)
		{
			columnNumber--;
			var sb = new StringBuilder();
			do
			{
				if (sb.Length > 0)
					columnNumber--;

				sb.Insert(0, LettersAZ_CaseSensitive[columnNumber % LettersAZ_CaseSensitive_Length]);
				columnNumber /= LettersAZ_CaseSensitive_Length;
			}
			while (columnNumber > 0);
			return sb.ToString();
		}

		/// <summary>
		/// Accepts one to three letters, uppercased, and maps each by character code minus 64
		/// (A=1); "AB" is 1*26+2 = 28. A result below 1, as for "@", throws.
		/// </summary>
		public static int ColumnNumber(string strColumn)
		{
			var originalValue = strColumn;
			strColumn = strColumn.ToUpper();
			int column;
			if (strColumn.Length == 1)
			{
				column = Convert.ToByte(Convert.ToChar(strColumn)) - 64;
			}
			else if (strColumn.Length == 2)
			{
				column = ((Convert.ToByte(strColumn[0]) - 64) * LettersAZ_Length) + (Convert.ToByte(strColumn[1]) - 64);
			}
			else if (strColumn.Length == 3)
			{
				column = ((Convert.ToByte(strColumn[0]) - 64) * LettersAZ_Length * LettersAZ_Length) + ((Convert.ToByte(strColumn[1]) - 64) * LettersAZ_Length) + (Convert.ToByte(strColumn[2]) - 64);
			}
			else
			{
				throw (new ApplicationException("Wrong column name: " + originalValue));
			}
			if (column < 1)
			{
				throw (new ApplicationException("Wrong column name: " + originalValue));
			}
			return column;
		}

		/// <summary>
		/// Each character adds its 1-based index times 52 raised to its place; "aa" is 1*52+1 = 53,
		/// and an empty string gives 0.
		/// </summary>
		public static int ColumnNumberCaseSensitive(string strColumn)
		{
			var column = 0;
			for (var k = 0; k < strColumn.Length; k++)
			{
				column += (LettersAZ_CaseSensitive.IndexOf(strColumn[k]) + 1) * (int)Math.Pow(LettersAZ_CaseSensitive_Length, (strColumn.Length - k - 1));
			}
			return column;
		}
		#endregion
	}
}
