/*
 * Maintains an editable list of additional-info entries for a wizard engine, where every entry is
 * a combo field and all entries of one engine share one list of suggestions. Each AdditionInfoItem
 * writes its latest value into a static per-engine Dict and raises a static DictionaryChanged
 * event. Each item ignores events for other engines and replaces its PossibleValues with the
 * rebuilt list. AdditionInfo owns the ObservableCollection and inserts or removes entries when an
 * item asks. On every collection change it wires or unwires the item's events, links its status,
 * and recomputes which entries may be removed.
 */
namespace Teldetix.Ntable.MainWizard
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;

    using Common.Wpf;

    /// <summary>
    /// One entry of the list. An item joins the shared suggestions only when its value first
    /// changes, not when it is constructed.
    /// </summary>
    internal class AdditionInfoItem : BaseModel
    {
        #region Static Fields

        /// <summary>
        /// One shared Dict per engine, so all items of an engine offer the same list of suggestions
        /// made of the fixed Filter/Note entries plus every value entered.
        /// </summary>
        private static readonly Dictionary<IMainWizardEngine, Dict> _dictionary =
            new Dictionary<IMainWizardEngine, Dict>();

        #endregion

        #region Constructors and Destructor

        public AdditionInfoItem(IMainWizardEngine mainWizardEngine)
            : base(mainWizardEngine)
        {
            // Info must exist before PossibleValues and ValueChanged are set below.
            this.Info = new SmartComboField();

            // Every item subscribes to a static event; Remove unsubscribes it again.
            DictionaryChanged += this.OnDictionaryChanged;
            // Only the first item of an engine creates its Dict. Later items reuse it, so
            // suggestions already typed in sibling items show up at once.
            if (!_dictionary.ContainsKey(mainWizardEngine))
            {
                Dict dict = new Dict(mainWizardEngine);
                _dictionary[mainWizardEngine] = dict;
                // The language change is hooked once per engine and refreshes every item of it.
                LangResource.Changed += () => DictionaryChanged?.Invoke(mainWizardEngine, dict.List);
            }

            // The constructor guarantees that a Dict exists here. For example, if a sibling holds
            // "A", the new item starts with Filter, Note, A.
            Dict d = _dictionary[mainWizardEngine];
            this.Info.PossibleValues = d.List;
            this.Info.ValueChanged += this.Info_ValueChanged;
        }

        private void Info_ValueChanged(string val)
        {
            // Every edit stores the item's value and pushes the rebuilt list to all items of the
            // same engine.
            SetDictionary(this._mainWizardEngine, this, val);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// AdditionInfo subscribes to this only while the item is in its Items collection.
        /// </summary>
        public event Action<AdditionInfoItem> AddItemAfterThisRequest;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void AddNewItemAfterThis()
        {
            this.AddItemAfterThisRequest?.Invoke(this);
        }

        public event Action<AdditionInfoItem> RemoveThisItemRequest;

        public void Remove()
        {
            // Detaching first stops later value changes from updating the shared list. The item's
            // last value stays in Dict and is still suggested.
            this.Info.ValueChanged -= this.Info_ValueChanged;
            DictionaryChanged -= this.OnDictionaryChanged;
            this.RemoveThisItemRequest?.Invoke(this);
        }

        #endregion

        /// <summary>
        /// Starts as true. AdditionInfo overwrites it after every change to the collection.
        /// </summary>
        private bool _canBeRemoved = true;

        public bool CanBeRemoved
        {
            get
            {
                return this._canBeRemoved;
            }
            set
            {
                this._canBeRemoved = value;
                this.NotifyPropertyChanged(nameof(this.CanBeRemoved));
            }
        }

        public SmartComboField Info { get; }

        #region Methods

        /// <summary>
        /// The static event reaches the items of every engine, so this check limits each refresh to
        /// items of the same engine.
        /// </summary>
        private void OnDictionaryChanged(IMainWizardEngine engine, string[] newList)
        {
            if (engine == this._mainWizardEngine)
            {
                this.Info.PossibleValues = newList;
            }
        }

        /// <summary>
        /// Because the event is static, each subscribed item stays referenced until Remove detaches
        /// it.
        /// </summary>
        private static event Action<IMainWizardEngine, string[]> DictionaryChanged;

        /// <summary>
        /// The Dict lookup relies on the constructor having created an entry for this engine. The
        /// list is rebuilt and broadcast on every single edit.
        /// </summary>
        private static void SetDictionary(IMainWizardEngine mainWizardEngine, AdditionInfoItem key, string value)
        {
            Dict dict = _dictionary[mainWizardEngine];
            dict.SetDictionary(key, value);
            DictionaryChanged?.Invoke(mainWizardEngine, dict.List);
        }

        /// <summary>
        /// Keeps one value per item, keyed by the item. Editing an item replaces its earlier value
        /// instead of adding to it. For example, typing "a" and then "ab" leaves only "ab".
        /// </summary>
        private class Dict
        {
            #region Fields

            private readonly IMainWizardEngine _mainWizardEngine;

            private readonly Dictionary<AdditionInfoItem, string> _dictionary = new Dictionary<AdditionInfoItem, string>();

            #endregion

            #region Constructors and Destructor

            public Dict(IMainWizardEngine mainWizardEngine)
            {
                this._mainWizardEngine = mainWizardEngine;
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The indexer inserts the key or overwrites its value, so repeated edits never throw.
            /// </summary>
            public void SetDictionary(AdditionInfoItem key, string value)
            {
                this._dictionary[key] = value;
            }

            #endregion

            #region Public Properties

            public string[] List
            {
                get
                {
                    // The localized Filter and Note entries always come first. Distinct removes
                    // repeats, for example Filter, Note, Note, X becomes Filter, Note, X.
                    List<string> res = new List<string> { this._mainWizardEngine.LangResource.Filter, this._mainWizardEngine.LangResource.Note };
                    res.AddRange(this._dictionary.Values);

                    return res.Distinct().ToArray();
                }
            }

            #endregion
        }

        #endregion
    }

    /// <summary>
    /// Owns the ordered entries. It also keeps the list from being emptied through the UI.
    /// </summary>
    internal class AdditionInfo : BaseModel
    {
        #region Constructors and Destructor

        /// <summary>
        /// The handler is attached before Add, so the first blank item also gets its events wired
        /// and its status linked.
        /// </summary>
        public AdditionInfo(IMainWizardEngine mainWizardEngine)
            : base(mainWizardEngine)
        {
            this.Items = new ObservableCollection<AdditionInfoItem>();
            this.Items.CollectionChanged += this.Items_CollectionChanged;

            this.Items.Add(new AdditionInfoItem(mainWizardEngine));
        }

        /// <summary>
        /// The saved strings are applied through SetValue after each item's constructor has
        /// attached its ValueChanged handler.
        /// </summary>
        public AdditionInfo(IMainWizardEngine mainWizardEngine, string[] items)
            : base(mainWizardEngine)
        {
            this.Items = new ObservableCollection<AdditionInfoItem>();
            this.Items.CollectionChanged += this.Items_CollectionChanged;

            foreach (string item in items)
            {
                // Each saved string becomes its own item; an empty array still yields one blank
                // item.
                this.Items.Add(new AdditionInfoItem(mainWizardEngine) { Info = { SetValue = item } });
            }

            if (this.Items.Count == 0)
            {
                this.Items.Add(new AdditionInfoItem(mainWizardEngine));
            }
        }

        /// <summary>
        /// Puts the new item directly after the caller. For example, a request from index 2 inserts
        /// at 3. A request from an item that is no longer in the list is ignored.
        /// </summary>
        private void OnAddItemAfterThisRequest(AdditionInfoItem item)
        {
            int index = this.Items.IndexOf(item);
            if (index >= 0)
            {
                AdditionInfoItem newItem = new AdditionInfoItem(this.MainWizardEngine);
                this.Items.Insert(index + 1, newItem);
            }
        }

        /// <summary>
        /// RemoveAt raises CollectionChanged with the item in OldItems, which detaches the item's
        /// handlers and removes its sub-status.
        /// </summary>
        private void OnRemoveItemRequest(AdditionInfoItem item)
        {
            int index = this.Items.IndexOf(item);
            if (index >= 0)
            {
                this.Items.RemoveAt(index);
            }
        }

        #endregion

        #region Properties

        public ObservableCollection<AdditionInfoItem> Items { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Handles both added and removed items in one pass, so a replace both unwires the old item
        /// and wires the new one.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action actions = () =>
                             {
                                 if (e.NewItems != null)
                                 {
                                     foreach (AdditionInfoItem item in e.NewItems)
                                     {
                                         item.AddItemAfterThisRequest += this.OnAddItemAfterThisRequest;
                                         item.RemoveThisItemRequest += this.OnRemoveItemRequest;

                                         this.MainDataStatus.AddSubStatus(item.MainDataStatus);
                                     }
                                 }

                                 if (e.OldItems != null)
                                 {
                                     foreach (AdditionInfoItem item in e.OldItems)
                                     {
                                         item.AddItemAfterThisRequest -= this.OnAddItemAfterThisRequest;
                                         item.RemoveThisItemRequest -= this.OnRemoveItemRequest;

                                         this.MainDataStatus.RemoveSubStatus(item.MainDataStatus);
                                     }
                                 }

                                 // With one item left it cannot be removed, so the list never
                                 // becomes empty through the UI.
                                 if (this.Items.Count > 1)
                                 {
                                     // For example, after an insert makes two entries, both become
                                     // removable. Removing one of them leaves one entry, which the
                                     // else branch below then locks.
                                     foreach (AdditionInfoItem item in this.Items)
                                     {
                                         item.CanBeRemoved = true;
                                     }
                                 }
                                 else
                                 {
                                     this.Items[0].CanBeRemoved = false;
                                 }
                             };

            // Runs through the add-in wrapper, so any exception in this bookkeeping is swallowed
            // without a message.
            AddIn.ExecIfPossibleSafeNoMessages(actions);
        }

        #endregion
    }
}
