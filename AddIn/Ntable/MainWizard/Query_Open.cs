/*
 * Models an open question in a wizard: the user picks columns, a value range and an optional
 * restriction, and the class checks them and sums the matching data through the engine's
 * tabulation. Changes to the selected columns, the range text or the restriction all lead to
 * CheckCalcAbilityAndCalc, which updates the status objects, sets CanCalculate, recomputes Abs and
 * raises RecalculationRequired. Abs is the sum over the whole range; CheckTotal compares it with
 * the sums of a set of sub-ranges, and LocationsOfAllCells lazily caches the positions of matching
 * cells. Every handler returns early until the constructor sets _inited, so events raised during
 * construction do no work.
 */
namespace Teldetix.Ntable.MainWizard
{
    using Teldetix.Contracts.Questions;
    using System.Linq;
    using Teldetix.RelatedToExcel;
    using static Internals.Helper;
    using System;

    internal class Query_Open : Query_Base, IQuery
    {
        /// <summary>
        /// Reused across reads of Skeleton; the getter hands out a clone, so callers never hold
        /// this instance.
        /// </summary>
        QuerySkeleton _skeleton = null;
        string[] _selectedColumns;
        volatile string[] _rawDataColumns;
        double? _abs;
        volatile bool _canCalculate;
        /// <summary>
        /// Cached cell positions for the current range. They are reset to null whenever the inputs
        /// or CanCalculate change, so LocationsOfAllCells searches again on its next read.
        /// </summary>
        RowCol[] _locationsOfAllCells;

        /// <summary>
        /// Each status is hooked into MainDataStatus before any values are set. Range is wired
        /// before FillRangeIfNeed runs, and the _inited guard ignores any ValueChanged that this
        /// triggers.
        /// </summary>
        public Query_Open(IMainWizardEngine mainWizardEngine)
            : base(mainWizardEngine)
        {
            SelectedColumnsDataStatus = new DataStatus();
            MainDataStatus.AddSubStatus(SelectedColumnsDataStatus);
            AbsMatchingDataStatus = new DataStatus();
            MainDataStatus.AddSubStatus(AbsMatchingDataStatus);
            Range = new SmartTextField() { ErrorIfEmpty = true, WarningIfAutoFill = true };
            Range.ValueChanged += Range_ValueChanged;
            MainDataStatus.AddSubStatus(Range.MainDataStatus);

            RawDataColumns = _mainWizardEngine.RawDataColumns;
            FillRangeIfNeed(null);

            // No columns are selected yet, so the column status starts as required.
            SelectedColumnsDataStatus.Status = Status.Required;
            SelectedColumnsDataStatus.Message = "Please, choose columns";

            // Set last; from here on the change handlers validate and recalculate.
            _inited = true;

        }

        /// <summary>
        /// Keeps the entry list aligned with the selected columns. Missing entries are appended,
        /// each entry's Column is overwritten, and surplus entries are dropped. For example, with 3
        /// entries and 2 columns, entries 0 and 1 get new Columns and the third is cut by Take(2).
        /// Other fields of the kept entries are preserved.
        /// </summary>
        public override QuerySkeleton Skeleton
        {
            get
            {
                if (_skeleton == null)
                    _skeleton = new QuerySkeleton();

                int columnCount = SelectedColumns?.Length ?? 0;
                for (int c = 0; c < columnCount; c++)
                {
                    if (_skeleton.Entries.Count <= c)
                        _skeleton.Entries.Add(new QuerySkeleton.Entry());
                    _skeleton.Entries[c].Column = new FieldSkeleton() { Text = SelectedColumns[c] };
                }
                if (_skeleton.Entries.Count > columnCount)
                    _skeleton.Entries = _skeleton.Entries.Take(columnCount).ToList();

                _skeleton.Range_Open = this.Range.Skeleton;
                _skeleton.Restriction = this.Restriction.Query.Value;
                _skeleton.Type = QuestionTypesEnum.Open;

                return _skeleton.Clone();

            }
        }
        /// <summary>
        /// Reloads the raw columns from the engine and reruns range validation, which in turn runs
        /// CheckCalcAbilityAndCalc.
        /// </summary>
        public sealed override void Recalculate()
        {
            if (!_inited) return;
            Restriction.CheckRestriction();
            RawDataColumns = _mainWizardEngine.RawDataColumns;
            Range_ValueChanged(Range.Value);
        }

        protected override void Restriction_QueryChanged(string newValue)
        {
            if (!_inited) return;
            Restriction.CheckRestriction();
            CheckCalcAbilityAndCalc();
        }

        public string[] SelectedColumns
        {
            get
            {
                return _selectedColumns;

            }
            set
            {
                _selectedColumns = value;
                NotifyPropertyChanged("SelectedColumns");
                // The change notification goes out even before init, but Excel selection and
                // recalculation happen only afterwards.
                if (!_inited) return;
                SelectColumnsInExcel();
                CheckCalcAbilityAndCalc();
            }
        }
        public DataStatus SelectedColumnsDataStatus { get; }
        void SelectColumnsInExcel()
        {
            if (SelectedColumns != null)
                _mainWizardEngine.SelectColumns(SelectedColumns.ToArray());
        }
        /// <summary>
        /// Calculation needs at least one selected column and a restriction that is not marked
        /// incorrect. A failed sum marks the range incorrect with the exception message and clears
        /// Abs. The match status is reset to Correct here, and CheckTotal later re-evaluates it.
        /// </summary>
        protected void CheckCalcAbilityAndCalc()
        {
            if (!_inited) return;
            AbsMatchingDataStatus.Status = Status.Correct;
            bool can = true;
            if (SelectedColumns != null && SelectedColumns.Length != 0)
            {
                SelectedColumnsDataStatus.Status = Status.Correct;
            }
            else
            {
                SelectedColumnsDataStatus.Status = Status.Required;
                SelectedColumnsDataStatus.Message = "Please, choose columns";
                can = false;
            }

            CanCalculate = can && !Restriction.Query.IsIncorrect;
            _locationsOfAllCells = null;
            if (CanCalculate)
            {
                if (!Range.IsEmpty)
                    try
                    {
                        var res = Calculate(Range.Value, TabulationType.Sum);
                        Abs = res.Result1;
                    }
                    catch (Exception ex)
                    {
                        Range.IsIncorrect = true;
                        Range.DataStatus.Message = ex.Message;
                        Abs = null;
                    }
                else Abs = null;

                RecalculationRequired?.Invoke();
            }
        }
        /// <summary>
        /// Sums every sub-range and compares the result with Abs. The check is one-sided: with Abs
        /// 10, a total of 10 gives 0 and a total of 12 gives -2, so both pass, while a total of 8
        /// gives 2 and fails. If Abs is null the check fails. If nothing can be calculated, total
        /// is null and the check passes.
        /// </summary>
        public bool CheckTotal(string[] ranges, out double? total)
        {
            if (CanCalculate)
            {
                total = 0;
                foreach (var r in ranges)
                {
                    // A range that fails to calculate or yields no result adds nothing to the total
                    // instead of aborting the check.
                    try { total += (Calculate(r, TabulationType.Sum)).Result1 ?? 0; } catch { }
                }
                if (Abs != null)
                {
                    var r = Abs - total;
                    if (r < 0.00000001)
                    {
                        AbsMatchingDataStatus.Status = Status.Correct;
                        return true;
                    }
                    else
                    {
                        AbsMatchingDataStatus.Status = Status.Required;
                        return false;
                    }
                }
                AbsMatchingDataStatus.Status = Status.Required;
                return false;
            }
            AbsMatchingDataStatus.Status = Status.Correct;
            total = null;
            return true;
        }
        /// <summary>
        /// Each column becomes "name(#1)", joined with OR; for example, columns A and B give "A(#1)
        /// OR B(#1)". It is read through Calculate and FindCells, which return early unless
        /// CanCalculate holds, and that requires a non-empty selection.
        /// </summary>
        public string Query
        {
            get
            {
                return string.Join(" OR ", SelectedColumns.Select(c => $"{c}(#1)").ToArray());
            }
        }
        /// <summary>
        /// Fills in the default range "1 to 99" only when the field is in auto-fill mode.
        /// </summary>
        public void FillRangeIfNeed(string[] ranges)
        {
            if (Range.AutoFill)
                Range.SetValue = "1 to 99";
        }
        public string[] RawDataColumns
        {
            get { return _rawDataColumns; }
            private set
            {
                _rawDataColumns = value;
                NotifyPropertyChanged("RawDataColumns");
            }
        }
        public SmartTextField Range
        {
            get;
        }
        /// <summary>
        /// The engine's CheckRange decides validity; an exception message becomes the range's
        /// status message. Recalculation runs whether the check passed or failed.
        /// </summary>
        protected void Range_ValueChanged(string newValue)
        {
            if (!_inited) return;
            try
            {
                _mainWizardEngine.Tabulation.CheckRange(newValue);
                Range.IsIncorrect = false;
            }
            catch (Exception ex)
            {
                Range.IsIncorrect = true;
                Range.DataStatus.Message = ex.Message;
            }
            CheckCalcAbilityAndCalc();
        }
        /// <summary>
        /// Listeners are notified only when the value actually changes.
        /// </summary>
        public double? Abs
        {
            get { return _abs; }
            private set
            {
                if (_abs != value)
                {
                    _abs = value;
                    NotifyPropertyChanged("Abs");
                }
            }
        }
        public void SelectCells()
        {
            if (CanCalculate)
                _mainWizardEngine.SelectCells(LocationsOfAllCells);

        }
        /// <summary>
        /// An empty restriction is passed to the engine as null.
        /// </summary>
        public ITabulationResult Calculate(string range, TabulationType type = TabulationType.Sum)
        {
            if (!CanCalculate) return null;
            var rangeRestriction = Restriction.Query.IsEmpty ? null : Restriction.Query.Value;
            return _mainWizardEngine.Tabulation.Calculate(Query, range, rangeRestriction, type);
        }
        public RowCol[] FindCells(string range)
        {
            if (!CanCalculate) return null;
            var rangeRestriction = Restriction.Query.IsEmpty ? null : Restriction.Query.Value;
            return _mainWizardEngine.Tabulation.FindCells(Query, range, rangeRestriction);
        }

        /// <summary>
        /// Reads false until construction finishes. Only a real flip resets the cell cache and
        /// raises RecalculationRequired; turning it off also clears Abs and resets the match
        /// status.
        /// </summary>
        public bool CanCalculate
        {
            get { return _canCalculate && _inited; }
            private set
            {
                if (_canCalculate != value)
                {
                    _canCalculate = value;
                    _locationsOfAllCells = null;
                    if (!value)
                    {
                        Abs = null;
                        AbsMatchingDataStatus.Status = Status.Correct;
                    }
                    RecalculationRequired?.Invoke();
                }
            }
        }
        /// <summary>
        /// A null or zero Abs gives an empty array without searching, and a failed search also
        /// gives an empty array. The result stays cached until it is reset.
        /// </summary>
        public RowCol[] LocationsOfAllCells
        {
            get
            {
                if (_locationsOfAllCells == null)
                {
                    if (Abs == null || Abs == 0)
                        _locationsOfAllCells = new RowCol[0];
                    else
                    {

                        try { _locationsOfAllCells = FindCells(Range.Value); } catch { _locationsOfAllCells = new RowCol[0]; }
                    }
                }
                return _locationsOfAllCells;
            }
        }

        public event Action RecalculationRequired;

        public DataStatus AbsMatchingDataStatus { get; }

        public string GetRange()
        {
            return Range.Value;
        }
        public override void SkipWarnings()
        {
            Range.SkipWarnings();
        }

        /// <summary>
        /// Returns a fresh array copy of the selection.
        /// </summary>
        public string[] Columns
        {
            get
            {
                return SelectedColumns.ToArray();
            }
        }

        public string RestrictionText
        {
            get
            {
                return this.Restriction.Query.Value;
            }
        }
    }
}
