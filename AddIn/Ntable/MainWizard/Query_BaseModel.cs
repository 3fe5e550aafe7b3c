/*
 * View models for four query kinds. Each one wraps a query and exposes its fields through field
 * models and mirrored properties. For battery and multiple queries, item changes run in a loop. An
 * item model raises a request. The query model turns it into an index and calls AddItem or
 * RemoveItem. The query's Items collection changes. Query_Items_CollectionChanged then inserts or
 * drops the matching item model, which makes Items_CollectionChanged hook or unhook its events and
 * recompute the removal flags. The open query instead collects edits to SelectedColumns and hands
 * them to the query through a delayed action.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using Teldetix;
using Teldetix.Application;

namespace Teldetix.Ntable.MainWizard
{
    abstract class Query_BaseModel : NotifyPropertyChangedClass
    {
        /// <summary>
        /// This constructor should be accessed from only a derived class with valid constructor parameter.
        /// </summary>
        protected Query_BaseModel(Query_Base query_Base)
        {
            // Every derived model gets its Restriction field model from the query passed in. A
            // null query throws here before any derived field is set.
            Restriction = new RestrictionModel(query_Base.Restriction);
        }

        public RestrictionModel Restriction { get; private set; }
    }

    class Query_BatteryModel : Query_BaseModel
    {
        readonly Query_Battery _query_Battery;

        public Query_BatteryModel(Query_Battery query_Battery)
            : base(query_Battery)
        {
            _query_Battery = query_Battery;
            // Watching the query's Items lets the item models follow every addition and removal on
            // the query, including the ones this model requests.
            _query_Battery.Items.CollectionChanged += Query_Items_CollectionChanged;
            _query_Battery.MinMaxChanged += OnMinMaxChanged;

            Items = new ObservableCollection<QueryItem_BatteryModel>();
            // This handler is hooked before the loop below. As a result, each initial item model
            // also gets its request events wired and its CanBeRemoved and CanAddNewItemAfterThis
            // flags set.
            Items.CollectionChanged += Items_CollectionChanged;
            foreach (var item in _query_Battery.Items)
                Items.Add(new QueryItem_BatteryModel(item));

            Range = new SmartTextFieldModel(_query_Battery.Range);
            Variable = new SmartComboFieldModel(_query_Battery.Variable);

            // RangeToolTip is built from the Range status message, so a change of that message
            // must also refresh the tooltip. DataStatus_PropertyChanged passes it on.
            Range.DataStatus.PropertyChanged += DataStatus_PropertyChanged;
        }

        void DataStatus_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Message")
            {
                NotifyPropertyChanged("RangeToolTip");
            }
        }

        public ObservableCollection<QueryItem_BatteryModel> Items { get; private set; }

        void OnAddItemAfterThisRequest(QueryItem_BaseModel item)
        {
            // Item models sit at the same positions as the query's items, because
            // Query_Items_CollectionChanged inserts them at the query's index. So i can be used on
            // the query directly. For example, with three items a request from the second gives i
            // = 1 and AddItem(2). A model that is no longer in Items gives -1 and is ignored.
            var i = Items.IndexOf((QueryItem_BatteryModel)item);
            if (i >= 0)
                _query_Battery.AddItem(i + 1);
        }

        void OnRemoveItemRequest(QueryItem_BaseModel item)
        {
            // This uses the same index mapping as above. The model itself is removed later, when
            // the query's collection reports the removal.
            var i = Items.IndexOf((QueryItem_BatteryModel)item);
            if (i >= 0)
                _query_Battery.RemoveItem(i);
        }

        void OnSetCurrentRequest(QueryItem_BatteryModel item)
        {
            _query_Battery.SetCurrent(item.QueryItem_Battery);
        }

        void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            AddIn.ExecSafe(() =>
            {
                // New item models get the three request handlers and removed ones lose them, so a
                // dropped model can no longer reach this query.
                if (e.NewItems != null)
                    foreach (QueryItem_BatteryModel item in e.NewItems)
                    {
                        item.AddItemAfterThisRequest += OnAddItemAfterThisRequest;
                        item.RemoveThisItemRequest += OnRemoveItemRequest;
                        item.SetCurrentRequest += OnSetCurrentRequest;
                    }
                if (e.OldItems != null)
                    foreach (QueryItem_BatteryModel item in e.OldItems)
                    {
                        item.AddItemAfterThisRequest -= OnAddItemAfterThisRequest;
                        item.RemoveThisItemRequest -= OnRemoveItemRequest;
                        item.SetCurrentRequest -= OnSetCurrentRequest;
                    }

                // With more than one item, every item may be removed. A sole remaining item is
                // locked, so Remove cannot empty the list.
                if (Items.Count > 1)
                {
                    foreach (QueryItem_BatteryModel item in Items)
                        item.CanBeRemoved = true;
                }
                else
                {
                    Items[0].CanBeRemoved = false;
                }

                // All flags are cleared and then the last one is set, so only the final item
                // offers to add after it. For example, inserting a fourth item makes the former
                // third lose the flag.
                foreach (QueryItem_BatteryModel item in Items)
                {
                    item.CanAddNewItemAfterThis = false;
                }
                Items[Items.Count - 1].CanAddNewItemAfterThis = true;
            });
        }

        void Query_Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            AddIn.ExecSafe(() =>
            {
                if (e.NewItems != null)
                    foreach (QueryItem_Battery item in e.NewItems)
                    {
                        // The All check skips items that already have a model, so a repeated
                        // notification cannot create a duplicate. The insert index comes from the
                        // query's list, which keeps both lists in the same order.
                        if (Items.All(i => i.QueryItem_Battery != item))
                        {
                            int index = _query_Battery.Items.IndexOf(item);
                            Items.Insert(index, new QueryItem_BatteryModel(item));
                        }
                    }

                if (e.OldItems != null)
                    foreach (QueryItem_Battery item in e.OldItems)
                    {
                        // Only items that still have a model are removed. Remove then triggers
                        // Items_CollectionChanged, which unhooks that model's events.
                        if (Items.Any(i => i.QueryItem_Battery == item))
                        {
                            var queryItem_BatteryModel = Items.First(i => i.QueryItem_Battery == item);
                            Items.Remove(queryItem_BatteryModel);
                        }
                    }
            });
        }

        public SmartTextFieldModel Range { get; private set; }

        public SmartComboFieldModel Variable { get; private set; }

        public string RangeToolTip
        {
            get
            {
                var message = Range.DataStatus.Message;
                // When Range reports no message or only "Empty argument", the tooltip falls back
                // to the first item's MinMax. For example, it shows "Max. spread of data for this
                // question: " followed by that text. Otherwise the status message itself is shown.
                // With no items or an empty MinMax, the null or "Empty argument" message is
                // returned unchanged.
                if ((message == null || message == "Empty argument") && Items.Count > 0)
                {
                    // MinMax of [0].
                    var minmax = Items[0].MinMax;

                    if (!minmax.IsNullOrEmpty())
                    {
                        message = "Max. spread of data for this question: " + minmax;
                    }
                }
                return message;
            }
        }

        public string MinMax { get; private set; }
        /// <summary>
        /// Besides MinMax, RangeToolTip is announced again, so that views read it afresh whenever
        /// the query reports a new spread.
        /// </summary>
        void OnMinMaxChanged(string newValue)
        {
            if (MinMax != newValue)
            {
                MinMax = newValue;
                NotifyPropertyChanged("MinMax");
                NotifyPropertyChanged("RangeToolTip");
            }
        }
    }

    class Query_MultipleModel : Query_BaseModel
    {
        readonly Query_Multiple _query_Multiple;

        public Query_MultipleModel(Query_Multiple query_Multiple)
            : base(query_Multiple)
        {
            _query_Multiple = query_Multiple;
            _query_Multiple.BaseAbsChanged += OnBaseAbsChanged;

            BaseAbs = _query_Multiple.BaseAbs;

            Items = new ObservableCollection<QueryItem_MultipleModel>();
            // As in the battery model, this is hooked before the initial loop, so the first items
            // are wired and their removal flags are set.
            Items.CollectionChanged += Items_CollectionChanged;
            _query_Multiple.Items.CollectionChanged += Query_Items_CollectionChanged;
            foreach (var item in _query_Multiple.Items)
                Items.Add(new QueryItem_MultipleModel(item));

            ValueToCount = new SmartTextFieldModel(_query_Multiple.ValueToCount);
            BasisRange = new SmartTextFieldModel(_query_Multiple.BasisRange);
        }

        public ObservableCollection<QueryItem_MultipleModel> Items { get; private set; }

        void OnAddItemAfterThisRequest(QueryItem_BaseModel item)
        {
            var i = Items.IndexOf((QueryItem_MultipleModel)item);
            if (i >= 0)
                _query_Multiple.AddItem(i + 1);
        }

        void OnRemoveItemRequest(QueryItem_BaseModel item)
        {
            var i = Items.IndexOf((QueryItem_MultipleModel)item);
            if (i >= 0)
                _query_Multiple.RemoveItem(i);
        }

        public double? BaseAbs { get; private set; }
        void OnBaseAbsChanged(double? newValue)
        {
            if (BaseAbs != newValue)
            {
                BaseAbs = newValue;
                NotifyPropertyChanged("BaseAbs");
            }
        }

        public SmartTextFieldModel ValueToCount { get; private set; }

        public SmartTextFieldModel BasisRange { get; private set; }

        void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            AddIn.ExecSafe(() =>
            {
                if (e.NewItems != null)
                    foreach (QueryItem_MultipleModel item in e.NewItems)
                    {
                        item.AddItemAfterThisRequest += OnAddItemAfterThisRequest;
                        item.RemoveThisItemRequest += OnRemoveItemRequest;
                    }
                if (e.OldItems != null)
                    foreach (QueryItem_MultipleModel item in e.OldItems)
                    {
                        item.AddItemAfterThisRequest -= OnAddItemAfterThisRequest;
                        item.RemoveThisItemRequest -= OnRemoveItemRequest;
                    }

                // A count of zero changes nothing. One item is locked against removal, and two or
                // more are all unlocked. Multiple items have no add-after flag to maintain.
                if (Items.Count > 1)
                {
                    foreach (QueryItem_MultipleModel item in Items)
                        item.CanBeRemoved = true;
                }
                else if (Items.Count == 1)
                {
                    Items[0].CanBeRemoved = false;
                }
            });
        }

        void Query_Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            AddIn.ExecSafe(() =>
            {
                if (e.NewItems != null)
                    foreach (QueryItem_Multiple item in e.NewItems)
                    {
                        // The duplicate check and the index mapping are the same as in the battery
                        // model, so both lists stay aligned.
                        if (Items.All(i => i.QueryItem_Multiple != item))
                        {
                            int index = _query_Multiple.Items.IndexOf(item);
                            Items.Insert(index, new QueryItem_MultipleModel(item));
                        }
                    }

                if (e.OldItems != null)
                    foreach (QueryItem_Multiple item in e.OldItems)
                    {
                        if (Items.Any(i => i.QueryItem_Multiple == item))
                        {
                            var queryItem_MultipleModel = Items.First(i => i.QueryItem_Multiple == item);
                            Items.Remove(queryItem_MultipleModel);
                        }
                    }
            });
        }

        /// <summary>
        /// Both this method and CopyExcelSelection forward straight to the query, and this model
        /// keeps no state about the selection.
        /// </summary>
        public void SelectCellsBase()
        {
            _query_Multiple.SelectCellsBase();
        }

        public void CopyExcelSelection()
        {
            _query_Multiple.CopyExcelSelection();
        }
    }
    class Query_OpenModel : Query_BaseModel
    {
        readonly Query_Open _query_Open;
        /// <summary>
        /// Runs the delayed flush of SelectedColumns edits. See SelectedColumns_CollectionChanged.
        /// </summary>
        readonly ProcCallCombiner _procCallCombiner = new ProcCallCombiner();

        /// <summary>
        /// Holds the additions and removals not yet sent to the query. The collection handler fills
        /// them and the flush action empties them.
        /// </summary>
        List<string> _newItems = new List<string>();
        List<string> _oldItems = new List<string>();

        public Query_OpenModel(Query_Open query_Open)
            : base(query_Open)
        {
            _query_Open = query_Open;

            Abs = _query_Open.Abs;

            Range = new SmartTextFieldModel(_query_Open.Range);
            AbsMatchingDataStatus = new DataStatusModel(_query_Open.AbsMatchingDataStatus);
            SelectedColumnsDataStatus = new DataStatusModel(_query_Open.SelectedColumnsDataStatus);

            // SelectedColumns is filled before its handler is attached, so the initial columns are
            // not queued back to the query as additions.
            SelectedColumns = new ObservableCollection<string>();
            foreach (string item in _query_Open.SelectedColumns)
                SelectedColumns.Add(item);
            SelectedColumns.CollectionChanged += SelectedColumns_CollectionChanged;

            _query_Open.AbsChanged += OnAbsChanged;
            _query_Open.RawDataColumnsChanged += OnRawDataColumnsChanged;
            // Copied to an array, so later changes reach this model only through
            // RawDataColumnsChanged.
            RawDataColumns = _query_Open.RawDataColumns.ToArray();
        }

        public double? Abs { get; private set; }
        void OnAbsChanged(double? newValue)
        {
            if (Abs != newValue)
            {
                Abs = newValue;
                NotifyPropertyChanged("Abs");
            }
        }

        public SmartTextFieldModel Range { get; private set; }

        public DataStatusModel AbsMatchingDataStatus { get; private set; }
        public DataStatusModel SelectedColumnsDataStatus { get; private set; }

        public ObservableCollection<string> SelectedColumns { get; private set; }

        void SelectedColumns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            AddIn.ExecSafe(() =>
            {
                // A column added and removed again within one batch cancels out, either way round.
                if (e.NewItems != null)
                    foreach (var item in e.NewItems.Cast<string>())
                        if (!_oldItems.Remove(item))
                            _newItems.Add(item);

                // For example, removing "X" and adding it back before the flush first puts "X" in
                // _oldItems and then takes it out again, which leaves nothing to send.
                if (e.OldItems != null)
                    foreach (var item in e.OldItems.Cast<string>())
                        if (!_newItems.Remove(item))
                            _oldItems.Add(item);

                // The action copies and empties the pending lists before calling the query. Each
                // queued change is therefore sent once, and the arrays passed cannot change during
                // the calls. Additions are applied before removals.
                Action action = () =>
                {
                    var newItems = _newItems.ToArray();
                    var oldItems = _oldItems.ToArray();

                    _newItems.Clear();
                    _oldItems.Clear();

                    _query_Open.AddToSelectedColumns(newItems);
                    _query_Open.RemoveFromSelectedColumns(oldItems);
                };
                // The action is handed to _procCallCombiner with 500 ms rather than run here.
                // Because the lists are shared fields, each run sends everything pending at that
                // moment, and a run that finds both lists empty passes empty arrays.
                _procCallCombiner.ProcExecInMainThreadSafe(action, TimeSpan.FromMilliseconds(500));
            });
        }

        public string[] RawDataColumns { get; private set; }
        void OnRawDataColumnsChanged(string[] newValue)
        {
            // Unlike the other mirrors, this one has no equality check: every event replaces the
            // array and raises PropertyChanged.
            RawDataColumns = newValue;
            NotifyPropertyChanged("RawDataColumns");
        }

        public void SelectCells()
        {
            _query_Open.SelectCells();
        }
    }

    class Query_RegularModel : Query_BaseModel
    {
        readonly Query_Regular _query_Regular;

        public Query_RegularModel(Query_Regular query_Regular)
            : base(query_Regular)
        {
            _query_Regular = query_Regular;
            Abs = _query_Regular.Abs;
            _query_Regular.AbsChanged += OnAbsChanged;
            Range = new SmartTextFieldModel(_query_Regular.Range);
            Column = new SmartComboFieldModel(_query_Regular.Column);
            AbsMatchingDataStatus = new DataStatusModel(_query_Regular.AbsMatchingDataStatus);
            MinMax = _query_Regular.MinMax;
            _query_Regular.MinMaxChanged += OnMinMaxChanged;

            // The tooltip depends on this message, so a message change must also refresh
            // RangeToolTip.
            Range.DataStatus.PropertyChanged += DataStatus_PropertyChanged;
        }

        void DataStatus_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Message")
            {
                NotifyPropertyChanged("RangeToolTip");
            }
        }

        public double? Abs { get; private set; }
        void OnAbsChanged(double? newValue)
        {
            if (Abs != newValue)
            {
                Abs = newValue;
                NotifyPropertyChanged("Abs");
            }
        }

        public SmartTextFieldModel Range { get; private set; }

        public SmartComboFieldModel Column { get; private set; }

        public DataStatusModel AbsMatchingDataStatus { get; private set; }

        public string RangeToolTip
        {
            get
            {
                var message = Range.DataStatus.Message;
                // This is the same fallback as the battery query's tooltip. It uses this query's
                // own MinMax and speaks of a column, and it needs no item count check.
                if ((message == null || message == "Empty argument"))
                {
                    if (!MinMax.IsNullOrEmpty())
                    {
                        message = "Max. spread of data in this column: " + MinMax;
                    }

                }
                return message;
            }
        }

        public string MinMax { get; private set; }
        void OnMinMaxChanged(string newValue)
        {
            if (MinMax != newValue)
            {
                MinMax = newValue;
                NotifyPropertyChanged("MinMax");
                NotifyPropertyChanged("RangeToolTip");
            }
        }

        public void SelectCells()
        {
            _query_Regular.SelectCells();
        }
    }
}
