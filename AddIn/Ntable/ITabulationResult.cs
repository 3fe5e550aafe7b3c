/*
 * Lists tabulation kinds and describes one tabulation result: two result values, its cell
 * position, significance strings and degrees, and the results it is compared against before
 * Calculate runs.
 */
namespace Teldetix.Ntable
{
    public enum TabulationType
    {
        /// <summary>
        /// Each member has an explicit number, so reordering them keeps their values.
        /// </summary>
        Regular = 0,
        Average = 1,
        Sum = 2,
        Min = 3,
        Max = 4,
        Median = 5,
        StDev = 6,
        NPS = 7
    }

    public interface ITabulationResult
    {
        double Result1 { get; }

        /// <summary>
        /// Unlike Result1 this value is nullable, so a result can have no second value.
        /// </summary>
        double? Result2 { get; }

        double Result2Additional { get; }

        int RowIndex { get; }

        int ColumnIndex { get; }

        TabulationType TabulationType { get; }

        string SigString { get; set; }

        string SignificantTo { get; set; }

        void Calculate();

        ITabulationResult[] CompareAgainst { get; set; }

        System.Collections.Generic.Dictionary<string, double> SignificanceDegrees { get; }
    }
}
