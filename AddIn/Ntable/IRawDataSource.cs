/*
 * A raw-data source gives columns by name, the active row indexes, a title-to-index map with
 * case-insensitive keys, row bounds, and sets of duplicate and invalid column titles.
 */
using System;
using System.Collections.Generic;

namespace Teldetix.Ntable
{
    public interface IRawDataSource
    {
        IRawDataSourceColumn GetColumn(string columnName);

        int[] ActiveRows { get; }

        void ClearCache();

        CaseInsensitiveDictionary<int> ColumnTitles { get; }

        bool HasColumnX { get; }
        
        int LastUsedRow { get; }

        int LastFilledRow { get; }

        HashSet<string> NonUniqueColumnTitles { get; }

        HashSet<string> WrongColumnTitles { get; }
    }

    public interface IRawDataSourceColumn
    {
        string Title { get; }

        int Index { get; }

        /// <summary>
        /// Entries are nullable, so a row can hold no numeric value.
        /// </summary>
        double?[] Values { get; }
    }
}
