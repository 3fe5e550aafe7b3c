/*
 * Turns cell references such as "B12" into zero-based column numbers (A is 0, Z is 25) by reading
 * the letter run as a base-26 number.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Teldetix.FileFormats.OpenXLSX
{
    public static class CellIndexHelper
    {
        /// <summary>
        /// Returns -1 instead of throwing when the reference is missing or cannot be converted, for
        /// example "12", which has no letters.
        /// </summary>
        public static int GetColumnIndex(this Cell cell)
        {
            try
            {
                string reference = cell.CellReference;
                if (string.IsNullOrEmpty(reference)) return -1;

                string columnName = GetColumnName(cell.CellReference);
                return ConvertColumnNameToNumber(columnName);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Takes the first letter run, uppercased: "ab7" gives "AB", and a reference with no
        /// letters gives an empty string.
        /// </summary>
        public static string GetColumnName(string cellReference)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[A-Za-z]+");
            System.Text.RegularExpressions.Match match = regex.Match(cellReference);
            return match.Value.ToUpperInvariant();
        }

        public static int ConvertColumnNameToNumber(string columnName)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[A-Z]+$");
            if (!regex.IsMatch(columnName))
                throw new ArgumentException();

            char[] characters = columnName.ToCharArray();
            Array.Reverse(characters);

            int sum = 0;
            for (int i = 0; i < characters.Length; i++)
            {
                char current = characters[i];
                // Only the last letter counts from 0, and earlier ones count from 1. For "AB",
                // reversed to "BA", B gives 1×1 and A gives 1×26, so the result is 27.
                int value = (i == 0 ? current - 'A' : current - 'A' + 1);
                sum += value * (int)Math.Pow(26, i);
            }
            return sum;
        }
    }
}
