/*
 * Tabulation operations for controls. A result is calculated, or matching cells are found, either
 * from one full query or from a query, expression and restriction. Validation runs through the
 * Check methods. Callers also get column min and max, weights, the valid row count, and range
 * helpers.
 */
using System;

namespace Teldetix.Ntable
{
    public interface ITabulationForControls
    {
        ITabulationResult CalculateFullQueryRegular(string fullQuery, string restriction);

        /// <summary>
        /// The default Regular is compiled into each call site that omits specType, so changing the
        /// default has no effect until those callers are rebuilt.
        /// </summary>
        ITabulationResult Calculate(string query, string expression, string restriction , TabulationType specType = TabulationType.Regular);

        RowCol[] FindCells(string fullQuery, string restriction);

        RowCol[] FindCells(string query, string expression, string restriction);

        MinMaxStruct CalculateMinMax(string column);

        event Action Changed;

        IRawDataSource RawData { get; }

        void CheckFullQueryRegular(string fullQuery, string restriction);
        void CheckRange(string range);
        void CheckRegular(string query, string expression, string restriction);
        void CheckRestriction(string restriction);

        double?[] Weights { get; }

        int ValidRowsCount { get; }

        bool AreRangesEqual(string range1, string range2);

        string GetMinMaxRange(string[] ranges, double? minMin, double? maxMax);

        void MarkImportedRawdata(string[] variableNames, System.Drawing.Color color);
    }
}
