/*
 * Mirrors a Values source into the grid's Items as ValueItemModel wrappers. Items added to or
 * removed from the source are reflected in Items, with new wrappers placed at the source's index.
 * Only removals travel the other way: removing a wrapper from Items removes its item from the
 * source. Abs, Percent and Type are cached and refreshed by the source's change events, notifying
 * only on a real change. The remaining public methods forward to the source.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Teldetix.Ntable.MainWizard
{

    internal class ValuesModel: BaseGridModel
    {
        private readonly Values _values;

        public ValuesModel(Values values)
            : base(values)
        {
            this._values = values;
            _values.TypeChanged += OnTypeChanged;
            foreach (var valueItem in _values.Items)
            {
                Items.Add(new ValueItemModel(valueItem));
            }
            Abs = _values.Abs;
            _values.AbsChanged += OnAbsChanged;
            Percent = _values.Percent;
            _values.PercentChanged += OnPercentChanged;
            TotalDataStatus = new DataStatusModel(_values.TotalDataStatus);
            Type = _values.Type;
        }

        /// <summary>
        /// Adds the row to the source rather than to Items.
        /// </summary>
        public override void InsertNew(int index)
        {
            _values.InsertNew(index);
        }

        /// <summary>
        /// New wrappers are inserted at the item's index in the source. For example, an item
        /// inserted at source position 2 gets its wrapper at Items position 2, which keeps both
        /// lists aligned as long as they already were. Removals find the wrapper by reference to
        /// its ValueItem. The Any check skips items whose wrapper is already gone, instead of
        /// letting First throw.
        /// </summary>
        protected override void BaseGrid_Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddIn.ExecSafe(() =>
                {
                    if (e.NewItems != null)
                        foreach (ValueItem newItem in e.NewItems)
                            Items.Insert(_values.Items.IndexOf(newItem), new ValueItemModel(newItem));

                    if (e.OldItems != null)
                        foreach (ValueItem oldItem in e.OldItems)
                            if (Items.Any(i => ((ValueItemModel)i).ValueItem == oldItem))
                                Items.Remove(Items.First(i => ((ValueItemModel) i).ValueItem == oldItem));
                });
        }

        /// <summary>
        /// Additions to Items are not pushed into the source. The Contains check skips items the
        /// source no longer holds.
        /// </summary>
        protected override void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddIn.ExecSafe(()=>{
            if (e.OldItems != null)
                foreach (ValueItemModel oldItem in e.OldItems)
                    if (_values.Items.Contains(oldItem.ValueItem))
                        _values.Items.Remove(oldItem.ValueItem);
            });
        }

        public double? Abs { get; private set; }
        /// <summary>
        /// Nullable comparison treats two nulls as equal, so null to null raises nothing, while
        /// null to a number, or the reverse, notifies.
        /// </summary>
        private void OnAbsChanged(double? abs)
        {
            if (Abs != abs)
            {
                Abs = abs;
                NotifyPropertyChanged("Abs");
            }
        }

        public double? Percent { get; private set; }
        private void OnPercentChanged(double? percent)
        {
            if (Percent != percent)
            {
                Percent = percent;
                NotifyPropertyChanged("Percent");
            }
        }

        public void CopySelectionFromExcel()
        {
            _values.CopySelectionFromExcel();
        }

        /// <summary>
        /// Forwards the cell rows with the start row and column to the source.
        /// </summary>
        public override void Paste(List<string[]> cells, int startRowIndex, int columnIndex)
        {
            _values.Paste(cells, startRowIndex, columnIndex);
        }

        public void SelectCells()
        {
            _values.SelectCells();
        }

        public DataStatusModel TotalDataStatus { get; private set; }

        public void SetIndentsForOpen()
        {
            _values.SetIndentsForOpen();
        }

        public Contracts.Questions.QuestionTypesEnum Type { get; private set; }
        /// <summary>
        /// Refreshes the cached type and notifies only when the source reports a different one.
        /// </summary>
        public void OnTypeChanged(Contracts.Questions.QuestionTypesEnum newValue)
        {
            if (Type != newValue)
            {
                Type = newValue;
                NotifyPropertyChanged("Type");
            }
        }
    }

}
