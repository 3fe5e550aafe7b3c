/*
 * Read-only table settings: significance flags, a number format string per statistic, font,
 * low-base threshold and colours, note colour, column width, overcode and significance symbols,
 * weighting column and switch, caps option, codes excluded from overcodes, sorting column, and a
 * hiding threshold.
 */
using System;
using System.Drawing;

namespace Teldetix.Ntable
{
    public interface ITableSettings
    {
        /// <summary>
        /// This flag is separate from the three ShowSign levels, so an implementation can report
        /// them independently.
        /// </summary>
        bool NeedToCalcSignificances { get; }

        bool ShowSign99 { get; }

        bool ShowSign95 { get; }

        bool ShowSign90 { get; }

        string NumberFormatAbs { get; }

        string NumberFormatPercent { get; }

        string NumberFormatSum { get; }

        string NumberFormatMin { get; }

        string NumberFormatMax { get; }

        string NumberFormatAverage { get; }

        string NumberFormatStDev { get; }

        string NumberFormatMedian { get; }

        string NumberFormatFormula { get; }

        string NumberFormatNPS { get; }

        string FontName { get; }

        double FontSize { get; }

        double LowBasisValue { get; }

        Color LowBasisFontColor { get; }

        /// <summary>
        /// Each colour comes with an enable flag below it, so a colour value can be set while it is
        /// switched off.
        /// </summary>
        Color LowBasisBackgroundColor { get; }

        Color NoteBackgroundColor { get; }

        bool LowBasisIsFontColorEnabled { get; }

        bool LowBasisIsBackgroundColorEnabled { get; }

        bool NoteIsBackgroundColorEnabled { get; }

        double ColumnWidth { get; }

        char OvercodeSymbol { get; }

        string NoSigSymbol { get; }

        string NoSigSymbolParenthetical { get; }

        string HornSymbol { get; }

        string HornSymbolParenthetical { get; }

        string WeightingColumn { get; }

        bool WeightingIsEnabled { get; }

        bool MakeBasisOverviewEtcAllCaps { get; }

        int[] CodesNotOvercode { get; }

        string SortingColumn { get; }

        double HideValuesSmallerThan { get; }

        /// <summary>
        /// Changed passes no arguments, so readers have to re-read whichever settings they cache.
        /// </summary>
        event Action Changed;
    }
}
