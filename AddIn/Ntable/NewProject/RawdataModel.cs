/*
 * Model for the raw-data import tab. It mirrors the engine's authentication state for binding,
 * carries the ReserveOpens option into the engine import, and on Enter picks a default file path
 * when none is set yet.
 */
using Teldetix.Ntable.NewProjectAndSettings;


namespace Teldetix.Ntable.NewProject
{
    class RawdataModel: DataTabModel
    {
        public RawdataModel(NewProjectWizardModel parent, INewProjectAndSettingsEngine engine):
            base(parent, engine)
        {
            _name = "Rawdata";
            // Subscribes to later changes and also copies the current value, so the property
            // starts in sync.
            engine.IsAuthenticatedChanged += (isAuthenticated) => { IsAuthenticated = isAuthenticated; };
            IsAuthenticated = engine.IsAuthenticated;
        }

        private bool _reserveOpens;
        public bool ReserveOpens
        {
            get { return _reserveOpens; }
            set
            {
                if (_reserveOpens != value)
                {
                    _reserveOpens = value;
                    NotifyPropertyChanged("ReserveOpens");
                    // A changed ReserveOpens marks the import as not done, because the last import
                    // used the old value.
                    Imported = false;
                }
            }
        }

        public override bool Import()
        {
            _engine.ImportRawData(FilePath, Format, ReserveOpens, Sheet);
            return base.Import();
        }

        /// <summary>
        /// Leaves an existing path untouched. Otherwise it prefers the configured import path, then
        /// the source tab's path when that tab holds an SPSSFile.
        /// </summary>
        public override void Enter()
        {
            if (FilePath != null)
                return;

            string path = _engine.Settings.NewProjectImportFromPath;
            if (!path.IsNullOrEmpty())
              FilePath = path;
            else if (Parent.Source.Format == DataFormat.SPSSFile)
              FilePath = Parent.Source.FilePath;
        }

        private bool _isAuthenticated;
        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
            // Only the engine subscription and the constructor set this.
            private set
            {
                if (_isAuthenticated != value)
                {
                    _isAuthenticated = value;
                    NotifyPropertyChanged("IsAuthenticated");
                }
            }
        }
    }
}
