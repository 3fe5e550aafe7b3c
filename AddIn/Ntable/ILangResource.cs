/*
 * Exposes display strings through get-only properties. They cover statistic labels, matching
 * "overview of" captions, NPS category and score labels, base and filter labels, export sign-off
 * and note texts, and project-info field captions. The Changed event tells holders to fetch the
 * strings again. Implementations decide the actual text.
 */
using System;

namespace Teldetix.Ntable
{
    public interface ILangResource
    {
        /// <summary>
        /// Changed passes no arguments, so a subscriber can't tell which string changed and must
        /// re-read every string it has cached.
        /// </summary>
        event Action Changed;

        string Sum { get; }
        string Min { get; }
        string Max { get; }
        string Average { get; }
        string StDev { get; }
        string Median { get; }
        string Middle { get; }
        string TopValue { get; }
        string TopTwo { get; }
        string TopThree { get; }
        string LowValue { get; }
        string LowTwo { get; }
        string LowThree { get; }
        string PartInPercent { get; }
        string NPS { get; }

        string OverviewOf { get; }
        string OverviewOfSum { get; }
        string OverviewOfMin { get; }
        string OverviewOfMax { get; }
        string OverviewOfAverage { get; }
        string OverviewOfStDev { get; }
        string OverviewOfMedian { get; }
        string OverviewOfMiddle { get; }
        string OverviewOfTopValue { get; }
        string OverviewOfTopTwo { get; }
        string OverviewOfTopThree { get; }
        /// <summary>
        /// OverviewOfTopX and OverviewOfLowX have no plain counterparts in the first group, which
        /// stops at TopThree and LowThree.
        /// </summary>
        string OverviewOfTopX { get; }
        string OverviewOfLowValue { get; }
        string OverviewOfLowTwo { get; }
        string OverviewOfLowThree { get; }
        string OverviewOfLowX { get; }
        string OverviewOfPartInPercent { get; }
        string OverviewOfNPS { get; }

        string NPSDetractor { get; }
        string NPSPassive { get; }
        string NPSPromoter { get; }
        string NPSScore { get; }
        string Base { get; }
        string Filter { get; }
        string Note { get; }
        string Caution { get; }
        string QuestionPrefix { get; }
        string SignTextOnExportAdditional { get; }
        string SignTextOnExport1 { get; }
        string SignTextOnExport2 { get; }
        string SignTextOnExport3 { get; }
        string NoteForMultiple { get; }
        string DataForChartsInfoMessage { get; }
        string ProjectName { get; }
        string Client { get; }
        string ProducedBy { get; }
        string Contact { get; }
        string DateOfDelivery { get; }

        string ColoredValuesNote { get; }

        string CreatedWithNtableNote { get; }
    }
}
