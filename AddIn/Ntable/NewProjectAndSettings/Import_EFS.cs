/*
 * Edits the EFS origin format's import settings: a suffix string, four column letters and the two
 * Multiple_ values, each backed by a string parameter. The constructor loads them with Read, which
 * merges custom values over the defaults. ReadDefaults reloads the defaults only, and Save passes
 * all seven to SetTypeParams, which stores them as custom only when some differ from the defaults.
 * Setters raise change notifications, and SourceModel forwards them as CurrentFormat changes.
 */
using System.Collections.Generic;
using Teldetix.Ntable.Settings;

namespace Teldetix.Ntable.NewProjectAndSettings {
    public sealed class Import_EFS : Import_Base {
        /// <summary>
        /// Only this key differs from its property's name. The other keys are written as literals
        /// equal to their property names and must still match the default settings if a property is
        /// renamed.
        /// </summary>
        const string SuffixStr = "QuestionNameStartOfSuffixToIgnore";
        private string _suffix;
        private string _questionTextColumn;
        private string _rawdataReferenceColumn;
        private string _codeColumn;
        private string _labelColumn;
        private string _multiple_ValueToIgnore;
        private string _multiple_ValueToCount;

        /// <summary>
        /// Lists the letters A through J offered for the column properties; the setters accept any
        /// string.
        /// </summary>
        public string[] Columns { get; } = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J" };
        
        public Import_EFS(INewProjectAndSettingsEngine engine) : base(engine) {
            // Loads settings during construction, so a key missing from the defaults makes
            // construction throw KeyNotFoundException.
            Read();
        }

        public string Suffix {
            get { return _suffix; }
            set {
                _suffix = value;
                NotifyPropertyChanged("Suffix");
            }
        }

        public string QuestionTextColumn {
            get { return _questionTextColumn; }
            set {
                _questionTextColumn = value;
                NotifyPropertyChanged("QuestionTextColumn");
            }
        }

        public string RawdataReferenceColumn {
            get { return _rawdataReferenceColumn; }
            set {
                _rawdataReferenceColumn = value;
                NotifyPropertyChanged("RawdataReferenceColumn");
            }
        }

        public string CodeColumn {
            get { return _codeColumn; }
            set {
                _codeColumn = value;
                NotifyPropertyChanged("CodeColumn");
            }
        }

        public string LabelColumn {
            get { return _labelColumn; }
            set {
                _labelColumn = value;
                NotifyPropertyChanged("LabelColumn");
            }
        }

        public string Multiple_ValueToIgnore {
            get { return _multiple_ValueToIgnore; }
            set {
                _multiple_ValueToIgnore = value;
                NotifyPropertyChanged("Multiple_ValueToIgnore");
            }
        }

        public string Multiple_ValueToCount {
            get { return _multiple_ValueToCount; }
            set {
                _multiple_ValueToCount = value;
                NotifyPropertyChanged("Multiple_ValueToCount");
            }
        }

        public override OriginFormat Format {
            // Selects the EFS entry in both the default and the custom settings.
            get { return AddIn.ExecSafe(() => OriginFormat.EFS); }
        }

        /// <summary>
        /// Includes unset properties as null. A dictionary equal to the defaults clears the custom
        /// entry rather than storing a copy.
        /// </summary>
        public override void Save() {
            var dict = new Dictionary<string, string> {
                {SuffixStr, Suffix},
                {"QuestionTextColumn", QuestionTextColumn},
                {"RawdataReferenceColumn", RawdataReferenceColumn},
                {"CodeColumn", CodeColumn},
                {"LabelColumn", LabelColumn},
                {"Multiple_ValueToIgnore", Multiple_ValueToIgnore},
                {"Multiple_ValueToCount", Multiple_ValueToCount}
            };

            SetTypeParams(Format, dict);
        }

        public override void Read() {
            // Defaults with custom overrides; custom keys the defaults lack are ignored.
            var dict = GetTypeCustomParams(Format);

            // Each setter raises its own notification, so one Read produces seven.
            Suffix = dict[SuffixStr];
            QuestionTextColumn = dict["QuestionTextColumn"];
            RawdataReferenceColumn = dict["RawdataReferenceColumn"];
            CodeColumn = dict["CodeColumn"];
            LabelColumn = dict["LabelColumn"];
            Multiple_ValueToIgnore = dict["Multiple_ValueToIgnore"];
            Multiple_ValueToCount = dict["Multiple_ValueToCount"];
        }

        public override void ReadDefaults() {
            // Leaves the stored custom settings as they are; Save must run for the defaults to
            // replace them.
            var dict = GetTypeDefaultParams(Format);

            Suffix = dict[SuffixStr];
            QuestionTextColumn = dict["QuestionTextColumn"];
            RawdataReferenceColumn = dict["RawdataReferenceColumn"];
            CodeColumn = dict["CodeColumn"];
            LabelColumn = dict["LabelColumn"];
            Multiple_ValueToIgnore = dict["Multiple_ValueToIgnore"];
            Multiple_ValueToCount = dict["Multiple_ValueToCount"];
        }
    }
}
