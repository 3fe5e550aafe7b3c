/*
 * Holds a font name, a font size and a column width for binding, and raises a change notification
 * on each set. It also offers the installed system font families and a fixed list of point sizes
 * to choose from. FontSize is kept in points and FontSizeWpf converts it for WPF, so setting
 * FontSize notifies both names.
 */
using System.Linq;
using System.Windows.Media;

namespace Teldetix.Ntable.NewProjectAndSettings {
    public class ChangeFontModel : NotifyPropertyChangedClass {
        private string _fontName;
        private double _fontSize;
        private double _columnWidth;


        public string FontName {
            get { return _fontName; }
            set {
                _fontName = value;
                NotifyPropertyChanged("FontName");
            }
        }
        public string[] FontNamesList {
            // Enumerates the installed font families again on each read and wraps the call in
            // AddIn.ExecSafe.
            get { return AddIn.ExecSafe(() => Fonts.SystemFontFamilies.Select(f => f.ToString()).ToArray()); }
        }


        public double FontSize {
            get { return _fontSize; }
            set {
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
                NotifyPropertyChanged("FontSizeWpf");
            }
        }
        public double FontSizeWpf {
            // Converts points to WPF device-independent units, since a point is 1/72 inch and a
            // WPF unit is 1/96 inch; for example 12 pt gives 12 / 72 * 96 = 16.
            get { return _fontSize / 72.0 * 96.0; }
        }
        public double[] FontSizesList { get; } = { 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18 };


        public double ColumnWidth {
            get { return _columnWidth; }
            set {
                _columnWidth = value;
                NotifyPropertyChanged("ColumnWidth");
            }
        }
    }
}
