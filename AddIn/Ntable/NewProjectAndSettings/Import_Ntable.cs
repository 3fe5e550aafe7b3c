/*
 * Edits the Ntable origin format's two Multiple_ settings, backed by string parameters. The
 * constructor loads them with Read, which merges custom values over the defaults. ReadDefaults
 * reloads the defaults only, and Save stores them as custom only when they differ from the
 * defaults. The key constants double as the property-change names.
 */
using System.Collections.Generic;
using Teldetix.Ntable.Settings;

namespace Teldetix.Ntable.NewProjectAndSettings {
    public class Import_Ntable : Import_Base {
        const string Multiple_ValueToIgnoreStr = "Multiple_ValueToIgnore";
        const string Multiple_ValueToCountStr = "Multiple_ValueToCount";
        private string _multiple_ValueToIgnore;
        private string _multiple_ValueToCount;

        public Import_Ntable(INewProjectAndSettingsEngine engine) : base(engine) {
            // Loading at construction throws KeyNotFoundException if either key is missing from
            // the defaults.
            Read();
        }

        public override OriginFormat Format {
            get { return AddIn.ExecSafe(() => OriginFormat.Ntable); }
        }

        public override void Save() {
            var dict = new Dictionary<string, string> {
                {Multiple_ValueToIgnoreStr, Multiple_ValueToIgnore},
                {Multiple_ValueToCountStr, Multiple_ValueToCount}
            };

            // If both values equal the defaults, SetTypeParams clears the custom entry.
            SetTypeParams(Format, dict);
        }

        public override void Read() {
            var dict = GetTypeCustomParams(Format);
            Multiple_ValueToIgnore = dict[Multiple_ValueToIgnoreStr];
            Multiple_ValueToCount = dict[Multiple_ValueToCountStr];
        }

        public override void ReadDefaults() {
            // Leaves the custom settings untouched until Save.
            var dict = GetTypeDefaultParams(Format);

            Multiple_ValueToIgnore = dict[Multiple_ValueToIgnoreStr];
            Multiple_ValueToCount = dict[Multiple_ValueToCountStr];
        }
        
        public string Multiple_ValueToIgnore {
            get { return _multiple_ValueToIgnore; }
            set {
                _multiple_ValueToIgnore = value;
                // The key constant is passed as the property name, which works only while it
                // equals the property's name.
                NotifyPropertyChanged(Multiple_ValueToIgnoreStr);
            }
        }

        public string Multiple_ValueToCount {
            get { return _multiple_ValueToCount; }
            set {
                _multiple_ValueToCount = value;
                NotifyPropertyChanged(Multiple_ValueToCountStr);
            }
        }
    }
}
