/*
 * Holds the origin format chosen for a data source and one import settings object per format, kept
 * in OriginsImports. CurrentFormat is the entry for the chosen Origin, or null if there is none.
 * ReInit rebuilds the four import objects from the engine's settings and reloads Origin from
 * CustomSettings. Save writes the current format's settings and then the chosen Origin. Changes
 * inside any import object are raised again as CurrentFormat changes so that bindings on it
 * refresh.
 */
using System.ComponentModel;
using Teldetix.Ntable.NewProjectAndSettings;

namespace Teldetix.Ntable.Settings {
    public class SourceModel : NotifyPropertyChangedClass {
        private readonly INewProjectAndSettingsEngine _engine;
        private OriginFormat _origin;

        public SourceModel(INewProjectAndSettingsEngine engine) {
            _engine = engine;

            OriginsImports = new System.Collections.Generic.Dictionary<OriginFormat, IImport>();
            // AutoDetect has a display name but no import object, so when it is chosen
            // CurrentFormat is null and ResetToDefaults and Save skip the format step.
            OriginsNames = new System.Collections.Generic.Dictionary<OriginFormat, string> {
                {OriginFormat.AutoDetect, "Auto-detect"},
                {OriginFormat.EFS, "EFS Surveys (questback.com)"},
                {OriginFormat.Confirmit, "Confirmit Horizons (confirmit.com)"},
                {OriginFormat.Ntable, "N'table (teldetix.de)"}
            };

            // Fills OriginsImports and sets Origin before the constructor returns.
            ReInit();
        }

        public Import_EFS Import_EFS { get; private set; }
        public Import_CONFIRM Import_CONFIRM { get; private set; }
        public Import_Ntable Import_Ntable { get; private set; }
        public Import_Keyingress Import_Keyingress { get; private set; }

        public System.Collections.Generic.Dictionary<OriginFormat, string> OriginsNames { get; protected set; }
        public System.Collections.Generic.Dictionary<OriginFormat, IImport> OriginsImports { get; protected set; }


        public OriginFormat Origin {
            get { return _origin; }
            set {
                // Setting the same value raises nothing, including the CurrentFormat notification.
                if (_origin != value) {
                    _origin = value;
                    NotifyPropertyChanged("Origin");

                    // CurrentFormat depends on Origin, so it is announced too.
                    NotifyPropertyChanged("CurrentFormat");
                }
            }
        }

        /// <summary>
        /// Returns null for any Origin with no import object, such as AutoDetect.
        /// </summary>
        public IImport CurrentFormat { get { return OriginsImports.ContainsKey(Origin) ? OriginsImports[Origin] : null; } }

        public void ResetToDefaults() {
            if (CurrentFormat != null)
                CurrentFormat.ReadDefaults();
        }

        /// <summary>
        /// Any property change in any import object is raised again as CurrentFormat so bindings on
        /// the current format refresh.
        /// </summary>
        private void OriginPropertyChanged(object sender, PropertyChangedEventArgs e) {
            NotifyPropertyChanged("CurrentFormat");
        }

        public void ReInit() {
            // Detaches the handler from the previous objects before replacing them, so discarded
            // objects stop raising CurrentFormat on this model.
            if (Import_EFS != null)
                Import_EFS.PropertyChanged -= OriginPropertyChanged;

            if (Import_CONFIRM != null)
                Import_CONFIRM.PropertyChanged -= OriginPropertyChanged;

            if (Import_Keyingress != null)
                Import_Keyingress.PropertyChanged -= OriginPropertyChanged;

            if (Import_Ntable != null)
                Import_Ntable.PropertyChanged -= OriginPropertyChanged;

            // Each constructor runs Read, so rebuilding discards unsaved edits and reloads the
            // merged settings.
            Import_EFS = new Import_EFS(_engine);
            Import_EFS.PropertyChanged += OriginPropertyChanged;

            Import_CONFIRM = new Import_CONFIRM(_engine);
            Import_CONFIRM.PropertyChanged += OriginPropertyChanged;

            Import_Keyingress = new Import_Keyingress(_engine);
            Import_Keyingress.PropertyChanged += OriginPropertyChanged;

            Import_Ntable = new Import_Ntable(_engine);
            Import_Ntable.PropertyChanged += OriginPropertyChanged;

            // The indexer replaces existing entries, so a repeated ReInit does not fail on
            // duplicate keys the way Add would.
            OriginsImports[OriginFormat.EFS] = Import_EFS;
            OriginsImports[OriginFormat.Confirmit] = Import_CONFIRM;
            OriginsImports[OriginFormat.Keyingress] = Import_Keyingress;
            OriginsImports[OriginFormat.Ntable] = Import_Ntable;

            // Set after OriginsImports is filled so the CurrentFormat notification already sees
            // the new objects; raised below as well, since an unchanged Origin raises nothing.
            Origin = _engine.CustomSettings.Source.SelectedType;

            NotifyPropertyChanged("CurrentFormat");
            // The import properties have private setters without notification, so bindings to them
            // are told here.
            NotifyPropertyChanged("Import_EFS");
            NotifyPropertyChanged("Import_CONFIRM");
            NotifyPropertyChanged("Import_Keyingress");
            NotifyPropertyChanged("Import_Ntable");
        }

        public void Save() {
            // Saves the format settings before the selected type; with no current format only the
            // selection is stored.
            if (CurrentFormat != null)
                CurrentFormat.Save();

            _engine.CustomSettings.Source.SelectedType = Origin;
        }

        public void OriginFormatAutodetect() {
            // The result goes through the Origin setter, so notifications are raised only if the
            // detected format differs from the current one.
            Origin = _engine.OriginFormatAutodetect(Import_EFS, Import_CONFIRM, Import_Keyingress);
        }
    }
}
