/*
 * Shared base for editable grid rows and for the grid that holds them. Each row owns two
 * SmartTextField inputs, Range and Label, and their statuses are registered under the row's
 * MainDataStatus. Editing Range validates it through the engine's Tabulation and then calls the
 * abstract Recalculate that subclasses implement. The grid keeps an ObservableCollection of rows
 * and pushes its Query and DontRecalculate down to them. It marks the final row IsLast, and the
 * first data edit on that row appends a fresh blank row, so the user can keep typing into new
 * lines.
 */
namespace Teldetix.Ntable.MainWizard
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;

    using Teldetix.Contracts;

    /// <summary>
    /// Base class for available answers and dependency
    /// </summary>
    public abstract class BaseGridItem : BaseModel
    {
        #region Fields

        public abstract string AbsFormatted { get; }

        public abstract string ValueFormatted { get; }

        public abstract RowCol[] LocationsOfAllCells { get; }

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Range and Label each forward ValueChanged and IsAutoFilledChanged. Only ValueChanged
        /// also raises DataChanged, so an auto-fill toggle re-validates the row without raising
        /// DataChanged, and therefore without growing the grid when this is the last row.
        /// </summary>
        protected BaseGridItem(IMainWizardEngine mainWizardEngine)
            : base(mainWizardEngine)
        {
            this.Range = new SmartTextField();
            this.MainDataStatus.AddSubStatus(this.Range.MainDataStatus);
            this.Range.ValueChanged += this.Range_ValueChanged;
            this.Range.IsAutoFilledChanged += this.Range_IsAutoFilledChanged;

            this.Label = new SmartTextField();
            this.MainDataStatus.AddSubStatus(this.Label.MainDataStatus);
            this.Label.ValueChanged += this.Label_ValueChanged;
            this.Label.IsAutoFilledChanged += this.Label_IsAutoFilledChanged;
        }

        #endregion

        #region Methods

        private double? _abs;

        private void OnAbsChanged(double? abs)
        {
            this.Abs = abs;
        }

        public abstract void Recalculate();

        private double? _value;

        private void OnValueChanged(double? value)
        {
            this.Value = value;
        }

        /// <summary>
        /// AbsChanged listeners hear only real changes. Bound views, however, get PropertyChanged
        /// for Abs and AbsFormatted on every assignment, even an equal one, so re-assigning the
        /// same value still refreshes the formatted text. Nullable comparison applies: null equals
        /// null, and null never equals a number.
        /// </summary>
        public double? Abs
        {
            get
            {
                return this._abs;
            }
            set
            {
                if (this._abs == value)
                {
                    this.NotifyPropertyChanged(nameof(this.Abs));
                    this.NotifyPropertyChanged(nameof(this.AbsFormatted));
                    return;
                }

                this._abs = value;
                this.AbsChanged?.Invoke(this);
                this.NotifyPropertyChanged(nameof(this.Abs));
                this.NotifyPropertyChanged(nameof(this.AbsFormatted));
            }
        }

        public event Action<BaseGridItem> AbsChanged;

        /// <summary>
        /// Same notify pattern as Abs, but only this class and its subclasses can assign it.
        /// </summary>
        public double? Value
        {
            get
            {
                return this._value;
            }

            protected set
            {
                if (this._value == value)
                {
                    this.NotifyPropertyChanged(nameof(this.Value));
                    this.NotifyPropertyChanged(nameof(this.ValueFormatted));
                    return;
                }

                this._value = value;
                this.ValueChanged?.Invoke(this);
                this.NotifyPropertyChanged(nameof(this.Value));
                this.NotifyPropertyChanged(nameof(this.ValueFormatted));
            }
        }

        public event Action<BaseGridItem> ValueChanged;

        #endregion

        public virtual IQuery Query { get; set; }

        public SmartTextField Range { get; }

        /// <summary>
        /// DataChanged fires before the analysis. When this row is last, the grid therefore appends
        /// its new blank row before validation and recalculation run.
        /// </summary>
        protected virtual void Range_ValueChanged(string newValue)
        {
            this.DataChanged?.Invoke();
            this.RangeChangedAnalyze();
        }

        private void Range_IsAutoFilledChanged()
        {
            this.RangeChangedAnalyze();
        }

        /// <summary>
        /// A blank range recalculates without validation. Otherwise Tabulation.CheckRange is
        /// called, and if it returns, the row recalculates. If it throws, the row still
        /// recalculates when Range is not flagged IsIncorrect. When Range is flagged IsIncorrect,
        /// Recalculate is skipped, so Abs and Value keep their previous values, and the exception
        /// message goes into Range's status.
        /// </summary>
        private void RangeChangedAnalyze()
        {
            this.SetEmptyLabelWarningIfRangeIsNotEmpty();

            if (string.IsNullOrWhiteSpace(this.Range.Value))
            {
                this.Recalculate();
                return;
            }

            // maybe multyrange
            try
            {
                this._mainWizardEngine.Tabulation.CheckRange(this.Range.Value);
                this.Recalculate();
            }
            catch (Exception e)
            {
                if (!this.Range.IsIncorrect)
                {
                    this.Recalculate();
                }
                else
                {
                    this.Range.DataStatus.Message = e.Message;
                }
            }
        }

        public SmartTextField Label { get; }

        protected virtual void Label_ValueChanged(string newValue)
        {
            this.DataChanged?.Invoke();
            this.SetEmptyLabelWarningIfRangeIsNotEmpty();
        }

        private void Label_IsAutoFilledChanged()
        {
            this.SetEmptyLabelWarningIfRangeIsNotEmpty();
        }

        /// <summary>
        /// Only an empty Label is touched: it warns while Range has content and stops warning once
        /// Range is emptied. A filled Label keeps whatever WarningIfEmpty it already had.
        /// </summary>
        protected void SetEmptyLabelWarningIfRangeIsNotEmpty()
        {
            if (this.Label.IsEmpty)
            {
                this.Label.WarningIfEmpty = !this.Range.IsEmpty;
            }
        }

        /// <summary>
        /// Assigned only from this assembly; OnIsLastChanged runs only when the flag actually
        /// flips.
        /// </summary>
        public bool IsLast
        {
            get
            {
                return this._isLast;
            }

            internal set
            {
                if (this._isLast != value)
                {
                    this._isLast = value;
                    this.OnIsLastChanged();
                }
            }
        }

        protected virtual void OnIsLastChanged()
        {
        }

        private bool _isLast;

        /// <summary>
        /// Raised on each Range or Label value edit and by RaiseDataChanged. The grid subscribes
        /// only on its last row.
        /// </summary>
        public event Action DataChanged;

        protected void RaiseDataChanged()
        {
            this.DataChanged?.Invoke();
        }

        public bool DontRecalculate { get; set; }

        public void SkipWarnings()
        {
            this.Range.SkipWarnings();
            this.Label.SkipWarnings();
        }

        /// <summary>
        /// Matches text holding two digit runs separated by at least one non-digit, with any
        /// non-digits around them. For "rows 3 to 12" the groups capture "3" and "12". The pattern
        /// is compiled once and shared by all rows.
        /// </summary>
        protected static readonly System.Text.RegularExpressions.Regex _twoValRegex =
            new System.Text.RegularExpressions.Regex("\\D*(\\d+)\\D+(\\d+)\\D*", System.Text.RegularExpressions.RegexOptions.Compiled);
    }

    /// <summary>
    /// Base clas for AvailableAnswers and Dependents
    /// </summary>
    ///
    internal abstract class BaseGrid<T> : BaseModel where T : BaseGridItem
    {
        #region Constructors and Destructor

        /// <summary>
        /// Subscribing before any item exists means every later insertion, including ones made in
        /// subclass constructors, passes through Items_CollectionChanged.
        /// </summary>
        protected BaseGrid(IMainWizardEngine mainWizardEngine)
            : base(mainWizardEngine)
        {
            this.Items = new ObservableCollection<T>();
            this.Items.CollectionChanged += this.Items_CollectionChanged;
        }

        #endregion

        #region Public Properties

        public ObservableCollection<T> Items { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Factory for the blank rows this grid inserts; called by InsertNew, RemoveAllItems and
        /// LastItem_DataChanged.
        /// </summary>
        protected abstract T GetNewItem();

        public abstract void Paste(List<string[]> cells, int startRowIndex, int columnIndex);

        /// <summary>
        /// New rows take the grid's current Query and join its status; removed rows lose their
        /// Query and leave it. The last-row link is then rebuilt from scratch: every row is
        /// detached and cleared, and only the final row is marked IsLast and watched. Example: with
        /// rows A and B, editing A does nothing, while editing B appends C, and C becomes the
        /// watched row.
        /// </summary>
        protected virtual void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // <уведомления об изменении в модели и принятии решения>
            if (e.NewItems != null)
            {
                foreach (BaseGridItem item in e.NewItems)
                {
                    item.Query = this.Query;
                    this.MainDataStatus.AddSubStatus(item.MainDataStatus);
                }
            }

            if (e.OldItems != null)
            {
                foreach (BaseGridItem item in e.OldItems)
                {
                    item.Query = null;
                    this.MainDataStatus.RemoveSubStatus(item.MainDataStatus);
                }
            }
            // </уведомления об изменении в модели и принятии решения>

            // <обработка последней выделенной строки>
            foreach (T item in this.Items)
            {
                ((BaseGridItem)item).DataChanged -= this.LastItem_DataChanged;
                ((BaseGridItem)item).IsLast = false;
            }

            // An empty list leaves no row watched, so nothing is appended until an item is added
            // again.
            if (this.Items.Count > 0)
            {
                BaseGridItem last = (BaseGridItem)this.Items.Last();
                last.IsLast = true;
                last.DataChanged += this.LastItem_DataChanged;
            }

            // </обработка последней выделенной строки>
        }

        /// <summary>
        /// An index equal to Items.Count appends, and the new row then takes over IsLast. Any other
        /// index leaves the same final row marked.
        /// </summary>
        public void InsertNew(int index)
        {
            this.Items.Insert(index, this.GetNewItem());
        }

        /// <summary>
        /// Does nothing unless the Query can calculate and index names an existing row. In that
        /// case the engine is asked to select that row's cell locations.
        /// </summary>
        public void SelectCells(int index)
        {
            if (this.Query.CanCalculate)
            {
                if ((index >= 0) && (index < this.Items.Count))
                {
                    this._mainWizardEngine.SelectCells(((BaseGridItem)this.Items[index]).LocationsOfAllCells);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add new item to Items list when DataChanged event of last item in list raise
        /// </summary>
        private void LastItem_DataChanged()
        {
            // The addition re-runs Items_CollectionChanged, which moves the watch to the new blank
            // row. Each row therefore triggers at most one append while it is last.
            this.Items.Add(this.GetNewItem());
        }

        private IQuery _query;

        /// <summary>
        /// Pushes the value to rows present now. Rows added later pick it up in
        /// Items_CollectionChanged.
        /// </summary>
        public virtual IQuery Query
        {
            get
            {
                return this._query;
            }

            set
            {
                this._query = value;
                foreach (T i in this.Items)
                {
                    ((BaseGridItem)i).Query = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Removing one row at a time raises a Remove notification with OldItems for each row, so
        /// every row is detached from Query and status. ObservableCollection.Clear would raise
        /// Reset with no OldItems and skip that. The method ends with one blank row, so the grid
        /// still has a last row to type into.
        /// </summary>
        protected void RemoveAllItems()
        {
            while (this.Items.Count > 0)
            {
                this.Items.RemoveAt(0);
            }

            this.Items.Add(this.GetNewItem());
        }

        private bool _dontRecalculate;

        /// <summary>
        /// Pushed down like Query, but only to the rows present at the time of the assignment.
        /// Items_CollectionChanged does not copy it to rows added later.
        /// </summary>
        public bool DontRecalculate
        {
            get
            {
                return this._dontRecalculate;
            }

            set
            {
                this._dontRecalculate = value;
                foreach (T i in this.Items)
                {
                    ((BaseGridItem)i).DontRecalculate = value;
                }
            }
        }

        /// <summary>
        /// With Items empty the loop bound is -1 and nothing runs. With a single row, that row is
        /// skipped as well.
        /// </summary>
        public void SkipWarnings()
        {
            for (int i = 0; i < (this.Items.Count - 1); i++) // Last is for AddNew new string
            {
                ((BaseGridItem)this.Items[i]).SkipWarnings();
            }
        }
    }
}
