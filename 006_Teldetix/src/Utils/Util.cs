/*
 * Collects small helpers: count-plus-noun text, URL launching, XML to text, fixed-size string
 * splitting, swallowed exceptions, a guarded ScreenUpdating switch on the host application, and
 * conversions between column letters and 1-based column numbers. The only shared state is
 * AddIn.App, which ScreenUpdating reads and writes. If setting it throws, a later check runs on
 * the main thread and warns the user when screen updating should be on but is not. The letter
 * conversions use base 26 (A–Z) or base 52 (a–z then A–Z) with no zero digit, so ColumnLetter and
 * ColumnNumber undo each other from 1 up to 18278 (ZZZ).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Interop;

namespace Teldetix.Utils
{
    public static class Util
    {
        #region Misc
        /// <summary>
        /// Only a count of exactly 1 takes singleText, so 1 gives "1 " + singleText while 0 and 2
        /// give the plural.
        /// </summary>
        public static string SingleOrPluralWithCount(int count, string singleText, string pluralText)
        {
            return count + " " + (count == 1 ? singleText : pluralText);
        }

        public static void LaunchURL(string url)
        {
            // Process.Start with a bare URL lets the shell open it in the default handler.
            System.Diagnostics.Process.Start(url);
        }

        public static string XmlDocToString(XDocument doc, bool formatted)
        {
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
            if (formatted)
            {
                xmlWriter.Formatting = System.Xml.Formatting.Indented;
            }
            doc.WriteTo(xmlWriter);
            // Closing the XML writer flushes its buffered output into stringWriter, and a closed
            // StringWriter still returns its text from ToString, so this order is needed.
            xmlWriter.Close();
            stringWriter.Close();
            return stringWriter.ToString();
        }

        /// <summary>
        /// Cuts text into consecutive pieces of chunkSize characters, where only the last may be
        /// shorter; "abcdefg" with 3 gives "abc", "def", "g", and empty text gives an empty list.
        /// Expects a positive chunkSize and non-null text.
        /// </summary>
        public static List<string> SplitIntoChunks(string text, int chunkSize)
        {
            List<string> chunk = new List<string>();
            for (int i = 0; i < text.Length; i += chunkSize)
            {
                // Trims the last piece so Substring stays inside the text: with 7 characters and
                // size 3, i=6 gives Min(3, 1) = 1.
                int thisChunkSize = Math.Min(chunkSize, text.Length - i);
                chunk.Add(text.Substring(i, thisChunkSize));
            }
            return chunk;
        }

        /// <summary>
        /// Any exception from action is discarded, so the caller goes on as though the action
        /// succeeded.
        /// </summary>
        public static void TryCatchIgnoreError(Action action)
        {
            try
            {
                action();
            }
            catch
            {
            }
        }

        public static bool ScreenUpdating
        {
            get
            {
                return AddIn.App.ScreenUpdating;
            }
            set
            {
                // Reading first skips the write when the value is already right; an exception from
                // either the read or the write goes to the catch.
                try
                {
                    if (ScreenUpdating != value)
                    {
                        AddIn.App.ScreenUpdating = value;
                    }
                }
                catch
                {
                    // The check is queued through ExecAsync and then ExecSafeInMainThread, so the
                    // setter returns at once and App.ScreenUpdating is checked later on the main
                    // thread; that later step only reads the value and does not set it again.
                    AddIn.ExecAsync(delegate()
                    {
                        AddIn.ExecSafeInMainThread(delegate()
                        {
                            try
                            {
                                if (AddIn.App.ScreenUpdating == value)
                                {
                                    // Already correct
                                    return;
                                }
                            }
                            catch
                            {
                                // Ignore exceptions in attempting to fix it
                            }

                            // Only a failed switch back to true is reported, and this includes the
                            // case where the read above threw; a failed switch to false stays
                            // silent.
                            if (value)
                            {
                                // Report failure to restore
                                string msg = "The program encountered some problems " +
                                    "restoring " + AddIn.OfficeProgramName + "'s screen updating.  " +
                                    "If the program continues to work normally, you may ignore this error.  " +
                                    "If, however, " + AddIn.OfficeProgramName + " seems unresponsive, you" +
                                    " will need to CLOSE AND RE-OPEN " + AddIn.OfficeProgramName + ".  If the error persists, please report " +
                                    "it to the Software Development Team.";
                                System.Windows.Forms.MessageBox.Show(
                                    msg,
                                    AddIn.OfficeProgramName + " might appear unresponsive",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            }
                        }, true);
                    });
                }
            }
        }
        #endregion

        #region Column letters

        const string LettersAZ = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        const int LettersAZ_Length = 26;
        /// <summary>
        /// Lowercase comes first, so indexes 0–25 are a–z and 26–51 are A–Z; each _Length constant
        /// equals its string's length.
        /// </summary>
        const string LettersAZ_CaseSensitive = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        const int LettersAZ_CaseSensitive_Length = 52;

        /// <summary>
        /// Transforms a column number like 78 to a column letter like BZ
        /// </summary>
        public static string ColumnLetter(int columnNumber)
        {
            // Moving to 0-based lets the remainder index LettersAZ, and the extra decrement before
            // each later letter removes the zero digit. Trace for 78: 77 % 26 = 25 gives Z and 77
            // / 26 = 2; then 2 - 1 = 1 gives B and 1 / 26 = 0, so the result is BZ. Expects a
            // columnNumber of at least 1.
            columnNumber--;
            StringBuilder name = new StringBuilder();
            do
            {
                if (name.Length > 0)
                {
                    columnNumber--;
                }
                name.Insert(0, LettersAZ[columnNumber % LettersAZ_Length]);
                columnNumber /= LettersAZ_Length;
            }
            while (columnNumber > 0);
            return name.ToString();
        }

        /// <summary>
        /// Transforms a column number like 78 to a case-sensitive column letter like az
        /// </summary>
        public static string ColumnLetterCaseSensitive(int columnNumber)
        {
            // Same scheme as ColumnLetter in base 52: 78 becomes 77, 77 % 52 = 25 gives z and the
            // quotient 1 drops to 0, which gives a, so the result is "az"; 53 gives "aa".
            columnNumber--;
            StringBuilder name = new StringBuilder();
            do
            {
                if (name.Length > 0)
                {
                    columnNumber--;
                }
                name.Insert(0, LettersAZ_CaseSensitive[columnNumber % LettersAZ_CaseSensitive_Length]);
                columnNumber /= LettersAZ_CaseSensitive_Length;
            }
            while (columnNumber > 0);
            return name.ToString();
        }

        /// <summary>
        /// Transforms a letter like BZ to a column number like 78
        /// </summary>
        public static int ColumnNumber(string strColumn)
        {
            string original = strColumn;
            // Uppercasing makes "bz" and "BZ" give the same number; original is kept only for the
            // error text.
            strColumn = strColumn.ToUpper();
            // Column numbers for A=1, B=2, ... AA=27. Zero means error.
            int result;
            if (strColumn.Length == 1)
            {
                // Subtracting 64 maps the character code of 'A' (65) to 1 and 'Z' (90) to 26.
                result = Convert.ToByte(Convert.ToChar(strColumn)) - 64;
            }
            else if (strColumn.Length == 2)
            {
                // Example BZ: (66 - 64) * 26 + (90 - 64) = 52 + 26 = 78.
                result = (Convert.ToByte(strColumn[0]) - 64) * LettersAZ_Length + Convert.ToByte(strColumn[1]) - 64;
            }
            else if (strColumn.Length == 3)
            {
                // Example AAA: 1 * 676 + 1 * 26 + 1 = 703, the first three-letter column.
                result = (Convert.ToByte(strColumn[0]) - 64) * LettersAZ_Length * LettersAZ_Length +
                    (Convert.ToByte(strColumn[1]) - 64) * LettersAZ_Length +
                    Convert.ToByte(strColumn[2]) - 64;
            }
            else
            {
                throw new ApplicationException("Wrong column name: " + original);
            }

            // A total below 1 is rejected, for example '@' (64 - 64 = 0) or a digit such as '1'
            // (49 - 64 = -15).
            if (result < 1)
            {
                throw new ApplicationException("Wrong column name: " + original);
            }
            return result;
        }

        /// <summary>
        /// Transforms a case-sensitive letter like Bz to a column number like 1482
        /// </summary>
        public static int ColumnNumberCaseSensitive(string strColumn)
        {
            // Each character's index in the case-sensitive table plus one is a digit, weighted by
            // 52 raised to its distance from the end. Example "Bz": B is index 27, so 28 * 52 =
            // 1456, and z is index 25, so 26 * 1 = 26, for a total of 1482. A character missing
            // from the table has index -1 and adds 0.
            int result = 0;
            for (int i = 0; i < strColumn.Length; i++)
            {
                result += (LettersAZ_CaseSensitive.IndexOf(strColumn[i]) + 1) *
                    (int)Math.Pow(LettersAZ_CaseSensitive_Length, strColumn.Length - i - 1);
            }
            return result;
        }
        #endregion
    }
}
