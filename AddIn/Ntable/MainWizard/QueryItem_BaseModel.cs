/*
 * View models over query items: each one wraps a single item, copies the item's current values
 * when it is built, and then mirrors later changes from the item's events into its own properties.
 * It raises PropertyChanged only when a value really differs. Adding, removing or making an item
 * current is not done here. Each is raised as an event that carries the model itself, so that the
 * owning query model can find the item's position and act on the query. The owner sets
 * CanBeRemoved and CanAddNewItemAfterThis from outside.
 */
using System;
using Teldetix;
using Teldetix.Application;

namespace Teldetix.Ntable.MainWizard
{
    abstract class QueryItem_BaseModel : NotifyPropertyChangedClass
    {
        /// <summary>
        /// The wrapped item. The field models, the Abs mirror and SelectCells all work on it.
        /// </summary>
        readonly QueryItem_Base _queryItem_Base;

        protected QueryItem_BaseModel(QueryItem_Base queryItem_Base)
        {
            _queryItem_Base = queryItem_Base;

            Abs = _queryItem_Base.Abs;

            Column = new SmartComboFieldModel(_queryItem_Base.Column);
            Label = new SmartTextFieldModel(_queryItem_Base.Label);
            AbsMatchingDataStatus = new DataStatusModel(_queryItem_Base.AbsMatchingDataStatus);

            // Without this subscription, Abs would keep the value copied above and never follow
            // the item.
            _queryItem_Base.AbsChanged += OnAbsChanged;
        }

        public SmartComboFieldModel Column { get; private set; }
        public SmartTextFieldModel Label { get; private set; }

        public double? Abs { get; private set; }
        void OnAbsChanged(double? newValue)
        {
            // Comparing first means that an event repeating the current value, null to null
            // included, raises no PropertyChanged.
            if (Abs != newValue)
            {
                Abs = newValue;
                NotifyPropertyChanged("Abs");
            }
        }

        /// <summary>
        /// This only raises AddItemAfterThisRequest. Nothing happens unless an owner has
        /// subscribed, and the owner decides where the new item goes.
        /// </summary>
        public void AddNewItemAfterThis()
        {
            if (AddItemAfterThisRequest != null)
                AddItemAfterThisRequest(this);
        }
        public event Action<QueryItem_BaseModel> AddItemAfterThisRequest;

        /// <summary>
        /// This only raises RemoveThisItemRequest. The owner removes the underlying item, and this
        /// model is then dropped when the query's collection reports the removal.
        /// </summary>
        public void Remove()
        {
            if (RemoveThisItemRequest != null)
                RemoveThisItemRequest(this);
        }
        public event Action<QueryItem_BaseModel> RemoveThisItemRequest;

        /// <summary>
        /// Starts as true. The owning query model sets it to false when this is its only item.
        /// </summary>
        bool _canBeRemoved = true;
        public bool CanBeRemoved
        {
            get
            {
                return _canBeRemoved;
            }

            set
            {
                _canBeRemoved = value;
                NotifyPropertyChanged("CanBeRemoved");
            }
        }

        public DataStatusModel AbsMatchingDataStatus { get; private set; }

        public void SelectCells()
        {
            _queryItem_Base.SelectCells();
        }
    }

    class QueryItem_BatteryModel : QueryItem_BaseModel
    {
        readonly QueryItem_Battery _queryItem_Battery;
        /// <summary>
        /// The owning query model sets this so that only the last item in its list reports true.
        /// </summary>
        bool _canAddNewItemAfterThis;

        public QueryItem_BatteryModel(QueryItem_Battery queryItem_Battery)
            : base(queryItem_Battery)
        {
            _queryItem_Battery = queryItem_Battery;

            MinMax = _queryItem_Battery.MinMax;

            _queryItem_Battery.MinMaxChanged += OnMinMaxChanged;
        }

        public QueryItem_Battery QueryItem_Battery { get { return _queryItem_Battery; } }

        public bool CanAddNewItemAfterThis
        {
            get
            {
                return _canAddNewItemAfterThis;
            }

            set
            {
                _canAddNewItemAfterThis = value;
                NotifyPropertyChanged("CanAddNewItemAfterThis");
            }
        }

        public string MinMax { get; private set; }
        void OnMinMaxChanged(string newValue)
        {
            if (MinMax != newValue)
            {
                MinMax = newValue;
                NotifyPropertyChanged("MinMax");
            }
        }

        /// <summary>
        /// This raises SetCurrentRequest, and the owner passes the wrapped QueryItem_Battery on to
        /// its query.
        /// </summary>
        public void SetCurrent()
        {
            if(SetCurrentRequest != null)
                SetCurrentRequest(this);
        }
        public event Action<QueryItem_BatteryModel> SetCurrentRequest;
    }

    class QueryItem_MultipleModel : QueryItem_BaseModel
    {
        readonly QueryItem_Multiple _queryItem_Multiple;

        public QueryItem_MultipleModel(QueryItem_Multiple queryItem_Multiple)
            : base(queryItem_Multiple)
        {
            _queryItem_Multiple = queryItem_Multiple;
            _queryItem_Multiple.PercentChanged += OnPercentChanged;
            Percent = _queryItem_Multiple.Percent;
        }

        public QueryItem_Multiple QueryItem_Multiple { get { return _queryItem_Multiple; } }

        public double? Percent { get; private set; }
        void OnPercentChanged(double? newValue)
        {
            if (Percent != newValue)
            {
                Percent = newValue;
                NotifyPropertyChanged("Percent");
            }
        }
    }
}
