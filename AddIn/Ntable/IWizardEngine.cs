/*
 * The engine behind the wizard exposes the tabulation object, raw-data change events, valid-column
 * handling, authentication state, cell selection and inquiry, source settings, and selection and
 * cross-break inquiries.
 */
using System;
using System.Collections.Generic;

namespace Teldetix.Ntable
{
    public interface IWizardEngine
    {
        ITabulationForControls Tabulation { get; }

        event Action RawDataChanged;

        bool DoNotSendRawDataColumnsChanged { get; set; }

        // Valid rows col

        bool HasValidColumn { get; }

        void CreateValidColumn();

        bool IsAuthenticated { get; }

        event Action<bool> IsAuthenticatedChanged;

        /// <summary>
        /// With the default false, the name suggests duplicate cells are merged, and passing true
        /// keeps them.
        /// </summary>
        IRawDataInquiryCell[] InquiryAllSelectedCells(bool dontDistinct = false);

        IRawDataInquiryCell InquiryFirstSelectedCell();

        void SelectCells(params RowCol[] rowCols);

        void SelectRawdataSheetAndCells(params RowCol[] rowCols);

        string[] RawdataColumns { get; }

        void MarkImportedQuestions(int[] rows);

        ISourceSettings SourceSettings { get; }

        /// <summary>
        /// Each tuple pairs an int with that entry's strings. Leaving the optional arguments out
        /// keeps the defaults: no indent indexes and the row count restricted.
        /// </summary>
        List<Tuple<int, string[]>> GetSelection(int lastColumn, int[] keepIndentsAsSpaces = null, bool dontRestrictCountOfRows = false);

        InquiryForCBGroupResult InquiryForCBGroup();

        InquiryForCBResult InquiryFromTable(bool keepCrossBreak = false);

        void OpenSourceSettings();
    }
}
