/*
 * Holds one error or warning message, optionally tied to a workbook, worksheet or cell range, and
 * gives the error window what it needs to show and deduplicate it. The constructors chain, so a
 * range item also records its worksheet and that worksheet's parent workbook. A worksheet item
 * records its workbook. The location is kept as names and an address string, not as a live range.
 * It is turned back into a range only when the user activates the row, which brings the workbook,
 * sheet and cell forward in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using JetBrains.Annotations;
using Teldetix.Controls;
using Teldetix.Utils;
using Teldetix.VSTO.Excel;
using Excel = Microsoft.Office.Interop.Excel;

namespace Teldetix.Errors
{
    internal class ErrorItem
    {
        public enum ErrorType { Error, Warning }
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

        public ErrorItem(ErrorType type, string text, IWorksheet worksheet)
            : this(type, text, worksheet.Parent)
        {
            _worksheet = worksheet;
        }

        public ErrorItem(ErrorType type, string text, IRange target)
            : this(type, text, target.Worksheet)
        {
            try
            {
                // Dollar signs are stripped, so an absolute address such as $B$3 is stored and
                // shown as B3. If reading the address throws, the item keeps no address and
                // LocationText leaves it out.
                _targetAddress = CellAddressHumanReadable(target);
            }
            catch
            {
                _targetAddress = null;
            }
        }

        private static string CellAddressHumanReadable(IRange target)
        {
            return target.AddressLocal.Replace("$", "");
        }

        /// <summary>
        /// Type, location text and message together form the key the error window uses to drop
        /// repeats, so the same text on two different cells stays as two rows.
        /// </summary>
        public string[] GetDistinguishingUniquenessCharacteristics()
        {
            return new[] {Type.ToString(), LocationText, Text};
        }

        public class DistinguishingCharacteristicsComparer : IEqualityComparer<string[]>
        {
            public static readonly DistinguishingCharacteristicsComparer Instance = new DistinguishingCharacteristicsComparer();

            public bool Equals(string[] x, string[] y)
            {
                Teldetix.ContractLinq.AssumeNotNull(x);
                Teldetix.ContractLinq.AssumeNotNull(y);
                if (x.Length != y.Length)
                    return false;
                return !x.Where((t, i) => !t.Equals(y[i])).Any();
            }

            public int GetHashCode(string[] obj)
            {
                Teldetix.ContractLinq.AssumeNotNull(obj);
                // Averages the element hash codes and truncates the result to int: hashes 10, 20
                // and 33 average to 21. Equal arrays give equal averages, so this agrees with
                // Equals.
                return (int) obj.Average(anItem => anItem.GetHashCode());
            }
        }

        public string LocationText
        {
            get
            {
                var addressTextItems = new List<string>();
                if (_targetAddress != null)
                    addressTextItems.Add(_targetAddress);
                if (_worksheet != null)
                {
                    try
                    {
                        addressTextItems.Add(string.Format("({0})", _worksheet.Name));
                    }
                    catch
                    {
                    }
                }
                if (_workbook != null)
                {
                    try
                    {
                        addressTextItems.Add("[" + _workbook.Name + "]");
                    }
                    catch
                    {
                    }
                }
                
                // Parts are joined in cell, sheet, workbook order, e.g. B3, (Sheet1),
                // [Book1.xlsx]. A name that cannot be read is skipped, so the rest of the text is
                // still built.
                return string.Join(", ", addressTextItems);
            }
        }

        public void ReactToRowActivation()
        {
            try
            {
                _workbook?.Activate();
                if (_worksheet != null)
                {
                    ((ISheet)_worksheet).Activate();
                    _worksheet.Select();
                }
                // The range is looked up again from the stored address on the sheet just
                // activated. Any failure during this navigation is swallowed, so a closed workbook
                // does not break row selection.
                if (_targetAddress != null && _worksheet != null)
                {
                    var range = _worksheet.Range(_targetAddress);
                    range.Select();
                    range.Activate();
                }
            }
            catch
            {
                ;
            }
        }

        public string Text { get; }

        public ErrorType Type { get; }
        public bool IsErrorType => Type == ErrorType.Error;
    }
}
