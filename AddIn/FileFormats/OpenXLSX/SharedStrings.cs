/*
 * Looks up shared strings by index through a cached window. Each miss rescans the strings part
 * from its start with a forward-only reader, keeping only the items inside the new window.
 */
using System.Collections.Generic;
using System.IO;

using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;

namespace Teldetix.FileFormats.OpenXLSX
{
    /// <summary>
    /// Reads shared strings in a sliding window of CacheSize items, so large tables need not be
    /// fully loaded into memory.
    /// </summary>
    public class SharedStrings
    {
        private List<string> _cache;
        private SharedStringTablePart _stringsPart;
        private int _firstCachedIndex;
        /// <summary>
        /// Starting at -1 makes the first lookup of any non-negative index load the cache.
        /// </summary>
        private int _lastCachedIndex = -1;
        private int _cacheSize = 5000;

        public SharedStrings(SharedStringTablePart part)
        {
            _stringsPart = part;
            _cache = new List<string>();
        }

        public string GetString(int index)
        {
            if (index < _firstCachedIndex || index > _lastCachedIndex)
                LoadCache(index);
            return _cache[index - _firstCachedIndex];
        }

        public int CacheSize
        {
            get
            {
                return _cacheSize;
            }
            set
            {
                if (value != _cacheSize)
                {
                    _cacheSize = value;
                    LoadCache(_firstCachedIndex);
                }
            }
        }

        void LoadCache(int startIndex)
        {
            _cache.Clear();
            _firstCachedIndex = startIndex;
            _lastCachedIndex = startIndex + _cacheSize - 1;
            int index = -1;
            using (OpenXmlReader reader = OpenXmlReader.Create(_stringsPart))
            {
                while (reader.Read())
                {
                    if (reader.IsEndElement) continue;
                    if (reader.ElementType == typeof(SharedStringItem))
                    {
                        // Returning here skips the final assignment, so the window end stays at
                        // start + size - 1. With size 5000 and index 7200, the window is 7200 to
                        // 12199.
                        if (++index > _lastCachedIndex) return;
                        // Each item starts empty and its Text elements are appended, so rich text
                        // runs join into one string.
                        if (index >= _firstCachedIndex) _cache.Add(string.Empty);
                        continue;
                    }
                    if (index >= _firstCachedIndex && reader.ElementType == typeof(Text))
                    {
                        string currentText = reader.GetText();
                        _cache[_cache.Count - 1] += currentText;
                    }
                }
                // Reached only if the table ends inside the window, which then shrinks to the last
                // item found. An index past the table leaves the cache empty, and GetString
                // throws.
                _lastCachedIndex = index;
            }            
        }
    }
}
