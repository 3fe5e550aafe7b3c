/*
 * Model for the source import tab. It wraps a settings SourceModel that holds the origin format.
 * Choosing a sheet resets the origin to Epidat for SPSSFile data and to ByUnknown otherwise.
 * Import and Confirm run autodetection while the origin is still unknown, and Confirm saves the
 * settings before the base Confirm.
 */
using System.ComponentModel;
using Teldetix.Ntable.NewProjectAndSettings;
using Teldetix.Ntable.Settings;


namespace Teldetix.Ntable.NewProject
{
    class SourceModel: DataTabModel
    {
        public SourceModel(NewProjectWizardModel parent, INewProjectAndSettingsEngine engine):
            base(parent, engine)
        {
            _name = "Source";

            SettingsSourceModel = new Teldetix.Ntable.Settings.SourceModel(engine);

            // Handlers are attached after Enter, so changes made during the first ReInit do not
            // reach them.
            Enter();

            PropertyChanged += SourceModel_PropertyChanged;
            SettingsSourceModel.PropertyChanged += OriginFormatModel_PropertyChanged;
        }

        public Teldetix.Ntable.Settings.SourceModel SettingsSourceModel { get; }

        private void SourceModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // ByUnknown leaves the origin to OriginFormatAutodetect in Import or Confirm.
            if (e.PropertyName == "Sheet")
              SettingsSourceModel.Origin = Format == DataFormat.SPSSFile ? OriginFormat.Epidat : OriginFormat.ByUnknown;
        }

        private void OriginFormatModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _isDataChanged = true;
        }

        public override void Enter()
        {
            SettingsSourceModel.ReInit();

            _isDataChanged = false;

            // Reuses the raw-data path when that tab holds an SPSSFile and this tab has no path
            // yet.
            if (FilePath == null && Parent.Rawdata.Format == DataFormat.SPSSFile)
                FilePath = Parent.Rawdata.FilePath;
        }

        public override bool Import()
        {
            // The raw-data tab's ReserveOpens is passed along, so both imports use the same
            // setting.
            _engine.ImportSource(FilePath, Format, SettingsSourceModel, Parent.Rawdata.ReserveOpens, Sheet);
            if (SettingsSourceModel.Origin == OriginFormat.ByUnknown)
              SettingsSourceModel.OriginFormatAutodetect();
            return base.Import();
        }

        /// <summary>
        /// The settings model is saved before base.Confirm.
        /// </summary>
        protected override bool Confirm()
        {
            if (SettingsSourceModel.Origin == OriginFormat.ByUnknown)
              SettingsSourceModel.OriginFormatAutodetect(); //pro jistotu
            SettingsSourceModel.Save();
            return base.Confirm();
        }
    }
}
