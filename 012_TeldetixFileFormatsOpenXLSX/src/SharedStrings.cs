using System.Collections.Generic;
using System.IO;

using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;

namespace Teldetix.FileFormats.OpenXLSX
{
    /// <summary>
    /// Reads shared strings in a sliding window of CashSize items, so large tables need not be
    /// fully loaded into memory.
    /// </summary>
    public class SharedStrings
    {
        private List<string> _cash;
        private SharedStringTablePart _stringsPart;
        private int _firstCashedIndex;
        private int _lastCashedIndex = -1;
        private int _cashSize = 5000;

        public SharedStrings(SharedStringTablePart part)
        {
            _stringsPart = part;
            _cash = new List<string>();
        }

        public string GetString(int index)
        {
            if (index < _firstCashedIndex || index > _lastCashedIndex)
                LoadCash(index);
            // The requested index is cached after loading, so offset from the window start gives
            // its position.
            return _cash[index - _firstCashedIndex];
        }

        public int CashSize
        {
            get
            {
                return _cashSize;
            }
            set
            {
                if (value != _cashSize)
                {
                    _cashSize = value;
                    // Changing the size reloads the window from its current start.
                    LoadCash(_firstCashedIndex);
                }
            }
        }

        /// <summary>
        /// Rescans the part from the start on every load, so random access far from the window
        /// costs a full read.
        /// </summary>
        void LoadCash(int startIndex)
        {
            _cash.Clear();
            _firstCashedIndex = startIndex;
            _lastCashedIndex = startIndex + _cashSize - 1;
            int index = -1;
            using (OpenXmlReader reader = OpenXmlReader.Create(_stringsPart))
            {
                while (reader.Read())
                {
                    if (reader.IsEndElement) continue;
                    if (reader.ElementType == typeof(SharedStringItem))
                    {
                        if (++index > _lastCashedIndex) return;
                        // Each item starts as an empty string and its Text pieces are
                        // concatenated, which joins rich-text runs into one string.
                        if (index >= _firstCashedIndex) _cash.Add(string.Empty);
                        continue;
                    }
                    if (index >= _firstCashedIndex && reader.ElementType == typeof(Text))
                    {
                        string currentText = reader.GetText();
                        _cash[_cash.Count - 1] += currentText;
                    }
                }
                // If the table ended early, the window end shrinks to the last real item; asking
                // past it reloads, then fails on the empty list.
                _lastCashedIndex = index;
            }            
        }
    }
}
