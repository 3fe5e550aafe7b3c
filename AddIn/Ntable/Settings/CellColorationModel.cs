/*
 * Holds background, font and border colors as System.Drawing colors, plus a separate enable flag
 * for each. Each color is also exposed as a WPF SolidColorBrush for a color picker. Setting a
 * color raises change notification for its matching _Model brush property, not for the color
 * property itself, so bindings on the brushes refresh. The show flags are set once through the
 * constructor and never raise notifications.
 */
using System.Windows.Media;
using Color = System.Drawing.Color;

namespace Teldetix.Ntable.Settings
{
    internal class CellColorationModel : NotifyPropertyChangedClass
    {
        #region Fields
        private Color _backgroundColor;
        private Color _fontColor;
        private Color _borderColor;
        private bool _isBackgroundColorEnabled;
        private bool _isFontColorEnabled;
        private bool _isBorderColorEnabled;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Defaults hide the border color and show the font color.
        /// </summary>
        public CellColorationModel(bool showBorderColor = false, bool showFontColor = true) 
        {
            ShowBorderColor = showBorderColor;
            ShowFontColor = showFontColor;
        }
        #endregion Constructor

        #region Properties
        public Color BackgroundColor
        {
            get
            { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                // Notifies the brush property, so a binding on BackgroundColor itself is not
                // refreshed by this setter. FontColor and BorderColor follow the same pattern.
                NotifyPropertyChanged("BackgroundColor_Model");
            }
        }

        public Color FontColor
        {
            get
            { return _fontColor; }
            set
            {
                _fontColor = value;
                NotifyPropertyChanged("FontColor_Model");
            }
        }

        /// <summary>
        /// Plain auto-properties with no notification, so changing either after binding is not
        /// pushed to the view.
        /// </summary>
        public bool ShowBorderColor { get; set; }
        public bool ShowFontColor { get; set; }

        public Color BorderColor
        {
            get
            { return _borderColor; }
            set
            {
                _borderColor = value;
                NotifyPropertyChanged("BorderColor_Model");
            }
        }

        #endregion Properties

        #region Properties for ColorPicker

        /// <summary>
        /// A new brush is built on every read by copying the alpha, red, green and blue channels
        /// one by one. Creation runs inside AddIn.ExecSafe.
        /// </summary>
        public SolidColorBrush BackgroundColor_Model
        {
            get
            {
                return AddIn.ExecSafe(delegate
                {
                    return new SolidColorBrush(System.Windows.Media.Color.FromArgb(BackgroundColor.A, BackgroundColor.R, BackgroundColor.G, BackgroundColor.B));
                });
            }
        }

        public SolidColorBrush FontColor_Model
        {
            get
            {
                return AddIn.ExecSafe(delegate
                {
                    return new SolidColorBrush(System.Windows.Media.Color.FromArgb(FontColor.A, FontColor.R, FontColor.G, FontColor.B));
                });
            }
        }

        public SolidColorBrush BorderColor_Model
        {
            get
            {
                return AddIn.ExecSafe(delegate
                {
                    return new SolidColorBrush(System.Windows.Media.Color.FromArgb(BorderColor.A, BorderColor.R, BorderColor.G, BorderColor.B));
                });

            }
        }

        /// <summary>
        /// Each enable flag is independent of its color, so toggling it leaves the stored color
        /// unchanged.
        /// </summary>
        public bool IsBackgroundColorEnabled
        {
            get
            {
                return _isBackgroundColorEnabled;
            }
            set
            {
                _isBackgroundColorEnabled = value;
                NotifyPropertyChanged("IsBackgroundColorEnabled");
            }
        }

        public bool IsFontColorEnabled
        {
            get
            {
                return _isFontColorEnabled;
            }
            set
            {
                _isFontColorEnabled = value;
                NotifyPropertyChanged("IsFontColorEnabled");
            }
        }

        public bool IsBorderColorEnabled
        {
            get
            {
                return _isBorderColorEnabled;
            }
            set
            {
                _isBorderColorEnabled = value;
                NotifyPropertyChanged("IsBorderColorEnabled");
            }
        }
        #endregion Properties for ColorPicker
    }
}
