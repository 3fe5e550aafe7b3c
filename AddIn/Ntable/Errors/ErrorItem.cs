/*
 * Holds one error or warning with its text and an optional location, formats that location for
 * display and navigates back to it. Each richer constructor chains to the next, so a range-based
 * item also records its worksheet and that sheet's parent workbook.
 * GetDistinguishingUniquenessCharacteristics and the nested comparer let items with the same type,
 * location text and message count as duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teldetix.VSTO.Excel;

namespace Teldetix.Ntable.Errors
{
    internal class ErrorItem
    {
        private readonly IWorkbook _workbook;
        private readonly IWorksheet _worksheet;

        private readonly string _targetAddress;

        public ErrorItem(ErrorType type, string text)
        {
            Type = type;
            Text = text;
        }

        public ErrorItem(ErrorType type, string text, IWorkbook workbook)
            : this(type, text)
        {
            _workbook = workbook;
        }

        /// <summary>
        /// Passes worksheet.Parent on as the workbook, so LocationText and ReactToRowActivation see
        /// both levels.
        /// </summary>
        public ErrorItem(ErrorType type, string text, IWorksheet worksheet)
            : this(type, text, worksheet.Parent)
        {
            _worksheet = worksheet;
        }

        public ErrorItem(ErrorType type, string text, IRange target)
            : this(type, text, target.Worksheet)
        {
            // If the address can't be read, the item keeps only its sheet and workbook;
            // LocationText and ReactToRowActivation skip a null address.
            try
            {
                _targetAddress = CellAddressHumanReadable(target);
            }
            catch
            {
                _targetAddress = null;
            }
        }

        public static string CellAddressHumanReadable(IRange target)
        {
            // Drops the absolute-reference dollar signs, e.g. "$B$3" becomes "B3". The same string
            // is later handed back to Range() for navigation.
            return target.AddressLocal.Replace("$", "");
        }

        public string[] GetDistinguishingUniquenessCharacteristics()
        {
            return new[] { Type.ToString(), LocationText, Text };
        }


        public string LocationText
        {
            get
            {
                // Joins the known parts in the order cell, sheet, workbook name in brackets,
                // separated by ", ". A name that throws on access is left out, and an item with no
                // location gives an empty string.
                var locations = new List<string>();
                if (_targetAddress != null)
                    locations.Add(_targetAddress);
                if (_worksheet != null)
                {
                    try
                    {
                        locations.Add(_worksheet.Name.Parenthetical());
                    }
                    catch
                    { }
                }
                if (_workbook != null)
                {
                    try
                    {
                        locations.Add("[" + _workbook.Name + "]");
                    }
                    catch
                    { }
                }
                return string.Join(", ", locations);
            }
        }

        public void ReactToRowActivation()
        {
            // Workbook, then sheet, then range are activated in that order, because a range can
            // only be selected on the active sheet. Any failure ends navigation silently, so
            // selecting a row never throws.
            try
            {
                if (_workbook != null)
                {
                    _workbook.Activate();
                }

                if (_worksheet != null)
                {
                    _worksheet.Activate();
                    _worksheet.Select(null);
                }

                if (_targetAddress != null && _worksheet != null)
                {
                    var range = _worksheet.Range(_targetAddress);
                    range.Select();
                    range.Activate();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Compares string arrays element by element. GetHashCode averages the element hashes, so
        /// arrays that Equals matches always get the same hash; e.g. hashes 10, 20 and 31 average
        /// 20.33, which truncates to 20.
        /// </summary>
        public class DistinguishingCharacteristicsComparer : IEqualityComparer<string[]>
        {
            public bool Equals(string[] x, string[] y)
            {
                if (x.Length != y.Length)
                    return false;
                return !x.Where((t, i) => !t.Equals(y[i])).Any();
            }

            public int GetHashCode(string[] obj)
            {
                return (int)obj.Average(anItem => anItem.GetHashCode());
            }

            public static DistinguishingCharacteristicsComparer Instance = new DistinguishingCharacteristicsComparer();
        }

        public string Text { get; private set; }

        public enum ErrorType
        {
            Error,
            Warning
        }

        public ErrorType Type { get; private set; }

        public bool IsErrorType
        {
            get { return Type == ErrorType.Error; }
        }
    }
}
