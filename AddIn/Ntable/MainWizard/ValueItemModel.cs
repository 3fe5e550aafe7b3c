/*
 * Wraps a value item as a grid row, turning its bold and italic flags into WPF font values and
 * writing edits back to it. Each of the four font properties works the same way: the setter stores
 * the font value and passes a boolean to the item inside AddIn.ExecSafe, and a handler subscribed
 * in the constructor turns the item's change event back into a font value and raises the
 * notification. Code and AbsDataStatus are wrapped once, at construction.
 */
using System.Windows;

namespace Teldetix.Ntable.MainWizard
{
    /// <summary>
    /// Row model for one value; bold and italic are held as WPF font values while the item keeps
    /// plain booleans.
    /// </summary>
    internal class ValueItemModel : BaseGridItemModel
    {
        private readonly ValueItem _valueItem;

        /// <summary>
        /// These cached font values are what the getters return; both the setters and the item's
        /// events overwrite them.
        /// </summary>
        private FontWeight _codeBold;
        private FontWeight _labelBold;
        private FontStyle _codeItalic;
        private FontStyle _labelItalic;

        public ValueItemModel(ValueItem valueItem): base(valueItem)
        {
            _valueItem = valueItem;

            Code = new SmartTextFieldModel(_valueItem.Code);
            // Each initial value is read from the item before its event is subscribed; for
            // example, a CodeBold of true starts as FontWeights.Bold.
            _codeBold = _valueItem.CodeBold ? FontWeights.Bold : FontWeights.Normal;
            _valueItem.CodeBoldChanged += OnCodeBoldChanged;
            _labelBold = _valueItem.LabelBold ? FontWeights.Bold : FontWeights.Normal;
            _valueItem.LabelBoldChanged += OnLabelBoldChanged;
            _codeItalic = _valueItem.CodeItalic ? FontStyles.Italic : FontStyles.Normal;
            _valueItem.CodeItalicChanged += OnCodeItalicChanged;
            _labelItalic = _valueItem.LabelItalic ? FontStyles.Italic : FontStyles.Normal;
            _valueItem.LabelItalicChanged += OnLabelItalicChanged;
            AbsDataStatus = new DataStatusModel(_valueItem.AbsDataStatus);
        }

        public ValueItem ValueItem { get { return _valueItem; } }

        public SmartTextFieldModel Code { get; private set; }
        public FontWeight CodeBold
        {
            get
            {
                return _codeBold;
            }
            set
            {
                AddIn.ExecSafe(()=>{
                    // Assigned inside ExecSafe, so if the item rejects the change the field may
                    // still hold the new value; no notification is raised here.
                    _codeBold = value;
                    // Only FontWeights.Bold becomes true, so a weight such as SemiBold is stored
                    // on the item as not bold.
                    _valueItem.CodeBold = (value == FontWeights.Bold);
                });
            }
        }
        /// <summary>
        /// Events from the item are the only path that raises CodeBold, so the view refreshes once
        /// the item confirms.
        /// </summary>
        private void OnCodeBoldChanged(bool bold)
        {
            _codeBold = bold ? FontWeights.Bold : FontWeights.Normal;
            NotifyPropertyChanged("CodeBold");
        }

        public FontWeight LabelBold
        {
            get
            {
                return _labelBold;
            }
            set
            {
                AddIn.ExecSafe(() =>
                {
                    _labelBold = value;
                    _valueItem.LabelBold = (value == FontWeights.Bold);
                });
            }
        }
        /// <summary>
        /// The label weight is refreshed from the item's event the same way as the code weight,
        /// with the same two-way mapping.
        /// </summary>
        private void OnLabelBoldChanged(bool bold)
        {
            _labelBold = bold ? FontWeights.Bold : FontWeights.Normal;
            NotifyPropertyChanged("LabelBold");
        }

        public FontStyle CodeItalic
        {
            get
            {
                return _codeItalic;
            }
            set
            {
                AddIn.ExecSafe(() =>
                {
                    _codeItalic = value;
                    // Only FontStyles.Italic becomes true, so Oblique is stored on the item as not
                    // italic.
                    _valueItem.CodeItalic = (value == FontStyles.Italic);
                });
            }
        }
        private void OnCodeItalicChanged(bool italic)
        {
            _codeItalic = italic ? FontStyles.Italic : FontStyles.Normal;
            NotifyPropertyChanged("CodeItalic");
        }

        public FontStyle LabelItalic
        {
            get
            {
                return _labelItalic;
            }
            set
            {
                AddIn.ExecSafe(() =>
                {
                    _labelItalic = value;
                    // As with the code style, Oblique or Normal both write false to the item.
                    _valueItem.LabelItalic = value == FontStyles.Italic;
                });
            }
        }
        private void OnLabelItalicChanged(bool italic)
        {
            _labelItalic = italic ? FontStyles.Italic : FontStyles.Normal;
            NotifyPropertyChanged("LabelItalic");
        }

        /// <summary>
        /// This is set only in the constructor, so it wraps the item's status object as it was at
        /// that time.
        /// </summary>
        public DataStatusModel AbsDataStatus { get; private set; }

        public override string AbsFormatted
        {
            get
            {
                // "F0" rounds to a whole number, so 12.6 shows as "13"; a missing value stays null
                // rather than empty.
                return Abs == null ? null : Abs.Value.ToString("F0");
            }
        }

        public override string ValueFormatted
        {
            get
            {
                // Same rounding as AbsFormatted; for example, 7.4 shows as "7", and a missing
                // value gives null.
                return Value == null ? null : Value.Value.ToString("F0");
            }
        }
    }

}
