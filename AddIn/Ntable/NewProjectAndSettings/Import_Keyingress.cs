/*
 * Edits the Keyingress origin format's column settings: six properties, each holding a column
 * letter and backed by a string parameter under a fixed key. The constructor loads them with Read,
 * which merges custom values over the defaults. ReadDefaults reloads the defaults only, and Save
 * sends all six to SetTypeParams, which stores them as custom only when some differ from the
 * defaults. Each setter raises a change notification, and SourceModel forwards it as a
 * CurrentFormat change.
 */
using System.Collections.Generic;
using Teldetix.Ntable.Settings;

namespace Teldetix.Ntable.NewProjectAndSettings {
    public class Import_Keyingress : Import_Base {
        /// <summary>
        /// Lists the letters A through Z offered for each column property; values are not checked
        /// against it.
        /// </summary>
        public string[] Columns { get; } = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
        
        public Import_Keyingress(INewProjectAndSettingsEngine engine) : base(engine) {
            // Reads the settings at construction, so a key missing from the defaults throws
            // KeyNotFoundException here.
            Read();
        }

        public override OriginFormat Format {
            // Selects the Keyingress entry in both the default and the custom settings.
            get { return AddIn.ExecSafe(() => OriginFormat.Keyingress); }
        }

        /// <summary>
        /// The parameter keys must exist in the default settings, because Read and ReadDefaults
        /// index them directly.
        /// </summary>
        const string TypeStr = "TypeColumn";
        string _typeSelectedColumn;
        public string TypeSelectedColumn {
            get { return _typeSelectedColumn; }
            set {
                _typeSelectedColumn = value;
                NotifyPropertyChanged("TypeSelectedColumn");
            }
        }

        const string VarStr = "VarColumn";
        string _varSelectedColumn;
        public string VarSelectedColumn {
            get { return _varSelectedColumn; }
            set {
                _varSelectedColumn = value;
                NotifyPropertyChanged("VarSelectedColumn");
            }
        }

        const string TextStr = "TextColumn";
        string _textSelectedColumn;
        public string TextSelectedColumn {
            get { return _textSelectedColumn; }
            set {
                _textSelectedColumn = value;
                NotifyPropertyChanged("TextSelectedColumn");
            }
        }

        const string LabelStr = "LabelColumn";
        string _labelSelectedColumn;
        public string LabelSelectedColumn {
            get { return _labelSelectedColumn; }
            set {
                _labelSelectedColumn = value;
                NotifyPropertyChanged("LabelSelectedColumn");
            }
        }

        const string CodeStr = "CodeColumn";
        string _codeSelectedColumn;
        public string CodeSelectedColumn {
            get { return _codeSelectedColumn; }
            set {
                _codeSelectedColumn = value;
                NotifyPropertyChanged("CodeSelectedColumn");
            }
        }

        const string InputLabelStr = "InputLabelColumn";
        string _inputLabelSelectedColumn;
        public string InputLabelSelectedColumn {
            get { return _inputLabelSelectedColumn; }
            set {
                _inputLabelSelectedColumn = value;
                NotifyPropertyChanged("InputLabelSelectedColumn");
            }
        }


        /// <summary>
        /// Stores all six entries, nulls included. If they all equal the defaults, the custom entry
        /// is cleared instead.
        /// </summary>
        public override void Save() {
            var dict = new Dictionary<string, string> {
                {TypeStr, TypeSelectedColumn},
                {VarStr, VarSelectedColumn},
                {TextStr, TextSelectedColumn},
                {LabelStr, LabelSelectedColumn},
                {CodeStr, CodeSelectedColumn},
                {InputLabelStr, InputLabelSelectedColumn}
            };

            SetTypeParams(Format, dict);
        }

        public override void Read() {
            // Gets the defaults overlaid with the stored custom values.
            var dict = GetTypeCustomParams(Format);

            // Every assignment goes through its setter and raises a notification.
            TypeSelectedColumn = dict[TypeStr];
            VarSelectedColumn = dict[VarStr];
            TextSelectedColumn = dict[TextStr];
            LabelSelectedColumn = dict[LabelStr];
            CodeSelectedColumn = dict[CodeStr];
            InputLabelSelectedColumn = dict[InputLabelStr];
        }

        public override void ReadDefaults() {
            // Ignores the custom settings; they stay unchanged until Save.
            var dict = GetTypeDefaultParams(Format);

            TypeSelectedColumn = dict[TypeStr];
            VarSelectedColumn = dict[VarStr];
            TextSelectedColumn = dict[TextStr];
            LabelSelectedColumn = dict[LabelStr];
            CodeSelectedColumn = dict[CodeStr];
            InputLabelSelectedColumn = dict[InputLabelStr];
        }

    }
}
