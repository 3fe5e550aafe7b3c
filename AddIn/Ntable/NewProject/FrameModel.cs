/*
 * Backs the wizard page for project name, language, client, producer, contact and default font and
 * column width. Enter fills the properties from the custom options, falling back to the defaults,
 * and then overlays four fields read from the engine's stored export info. Confirm writes the
 * values back, storing null wherever a value equals the default so that the default keeps
 * applying. It then merges the four fields into the stored export info and adds new names to the
 * shared client and contact lists before calling the base Confirm. Font edits set _isDataChanged,
 * which Enter clears.
 */
using System.ComponentModel;
using System.Linq;
using Teldetix.Ntable.Export;
using Teldetix.Ntable.NewProjectAndSettings;
using Teldetix.Utils;


namespace Teldetix.Ntable.NewProject
{
    class FrameModel: WizardTabModel
    {
        public FrameModel(NewProjectWizardModel parent, INewProjectAndSettingsEngine engine):
            base(parent, engine)
        {
            // FontSettings is created and subscribed before Enter runs. Enter's own font
            // assignments may raise PropertyChanged, which is why Enter resets _isDataChanged as
            // its last step.
            FontSettings = new ChangeFontModel();
            FontSettings.PropertyChanged += FontSettings_PropertyChanged;
            // The "Custom" entry is filtered out, so it never appears among the selectable
            // languages.
            Languages = _engine.DefaultSettings.Language.Languages.Where(x => x != "Custom").ToArray();
            Enter();
        }

        /// <summary>
        /// Each of the four keys is matched to the first item whose Field fits it. A key with no
        /// item leaves its property as it was, and so does unreadable or empty stored info.
        /// </summary>
        private void ReadExportInfo()
        {
            ExportStoredStruct exportInfo = GetExportStoredStruct();
            if (exportInfo?.ProjectInfoItems == null)
              return;

              ProjectInfoItem[] infoItems = exportInfo.ProjectInfoItems;
              ProjectInfoItem infoItem = infoItems.FirstOrDefault(x => x.Field.EqualsIC("ProjectName"));
              if (infoItem != null)
                  ProjectName = infoItem.Value;
              infoItem = infoItems.FirstOrDefault(x => x.Field.EqualsIC("Client"));
              if (infoItem != null)
                  ClientFullName = infoItem.Value;
              infoItem = infoItems.FirstOrDefault(x => x.Field.EqualsIC("ProducedBy"));
              if (infoItem != null)
                  ProducedBy = infoItem.Value;
              infoItem = infoItems.FirstOrDefault(x => x.Field.EqualsIC("Contact"));
              if (infoItem != null)
                  Contact = infoItem.Value;
        }

        /// <summary>
        /// Returns null when the engine read throws, when the text is null or whitespace, or when
        /// deserialization throws. Callers treat null as "no stored info".
        /// </summary>
        private ExportStoredStruct GetExportStoredStruct()
        {
          ExportStoredStruct exportInfo = null;
          string exportInfoText = null;
          try
          {
              exportInfoText = _engine.ReadExportInfo();
          }
          catch  { }
          if (!exportInfoText.IsNullOrWhiteSpace())
          {
              try
              {
                  exportInfo = UtilSerialization.DeserializeDataContract<ExportStoredStruct>(exportInfoText);
              }
              catch { }
          }
          return exportInfo;
        }
        /// <summary>
        /// Reads, changes and writes back the stored info. Items for other fields are kept, the
        /// first match for each of the four keys is updated in place, and missing keys are
        /// appended. Example: stored [ProjectName, DateOfDelivery] becomes [ProjectName (updated),
        /// DateOfDelivery, Client, ProducedBy, Contact].
        /// </summary>
        private void SaveExportInfo()
        {
            ExportStoredStruct exportInfo = GetExportStoredStruct() ?? new ExportStoredStruct();

            // True when there was no stored item array, including when nothing could be read at
            // all.
            bool newList = exportInfo.ProjectInfoItems == null;

            var infoItems = newList
              ? new System.Collections.Generic.List<ProjectInfoItem>()
              : new System.Collections.Generic.List<ProjectInfoItem>(exportInfo.ProjectInfoItems);

            ProjectInfoItem infoItem = infoItems.FirstOrDefault(x => x.Field.EqualsIC("ProjectName"));
            if (infoItem != null)
                infoItem.Value = ProjectName;
            else
                infoItems.Add(new ProjectInfoItem{Field = "ProjectName", Value = ProjectName});

            infoItem = infoItems.FirstOrDefault(x => x.Field.EqualsIC("Client"));
            if (infoItem != null)
                infoItem.Value = ClientFullName;
            else
                infoItems.Add(new ProjectInfoItem{Field = "Client", Value = ClientFullName});

            infoItem = infoItems.FirstOrDefault(x => x.Field.EqualsIC("ProducedBy"));
            if (infoItem != null)
                infoItem.Value = ProducedBy;
            else
                infoItems.Add(new ProjectInfoItem{Field = "ProducedBy", Value = ProducedBy});

            infoItem = infoItems.FirstOrDefault(x => x.Field.EqualsIC("Contact"));
            if (infoItem != null)
                infoItem.Value = Contact;
            else
                infoItems.Add(new ProjectInfoItem{Field = "Contact", Value = Contact});

            if (newList) // nove - doplnit DateOfDelivery
              infoItems.Add(new ProjectInfoItem{Field = "DateOfDelivery"});

            exportInfo.ProjectInfoItems = infoItems.ToArray();

            // The whole struct is serialized and handed to the engine, which replaces the
            // previously stored text.
            var exportInfoText = UtilSerialization.SerializeDataContract(exportInfo);

            _engine.SaveExportInfo(exportInfoText);
        }

        /// <summary>
        /// Runs on every visit to the tab, so options are re-read each time. ReadExportInfo runs
        /// after ProjectName is taken from the options, so a stored ProjectName item wins over the
        /// option value.
        /// </summary>
        public override void Enter()
        {
            _customOptions = _engine.CustomSettings;
            _defaultOptions = _engine.DefaultSettings;

            ProjectName = _customOptions.Table.ProjectName;
            CurrentLanguage = _customOptions.Language.CurrentLanguage;
            ReadExportInfo();

            FontSettings.FontName = _customOptions.Table.DefaultFormats.FontName ?? _defaultOptions.Table.DefaultFormats.FontName;

            // The default font size and column width are dereferenced with .Value below, so they
            // must be set.
            DebugOrTrace.Assert(_defaultOptions.Table.DefaultFormats.FontSize != null);
            FontSettings.FontSize = _customOptions.Table.DefaultFormats.FontSize ?? _defaultOptions.Table.DefaultFormats.FontSize.Value;
            DebugOrTrace.Assert(_defaultOptions.Table.ColumnWidth != null);
            FontSettings.ColumnWidth = _customOptions.Table.ColumnWidth ?? _defaultOptions.Table.ColumnWidth.Value;

            // Cleared after all assignments, because the font assignments above can raise
            // PropertyChanged and set the flag.
            _isDataChanged = false;
        }

        void FontSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _isDataChanged = true;
        }

        private OptionsWrapper _customOptions;
        private OptionsWrapper _defaultOptions;

        /// <summary>
        /// Returns the shared instance, which holds both client and producer names (see
        /// SaveClientsList).
        /// </summary>
        public ClientsList ClientsList
        {
            get { return ClientsList.Instance; }
        }
        private string _clientFullName;
        public string ClientFullName
        {
            get
            {
                return _clientFullName;
            }
            set
            {
                if (_clientFullName != value)
                {
                    _clientFullName = value;
                    NotifyPropertyChanged("ClientFullName");
                }
            }
        }

        private string _producedBy;
        public string ProducedBy
        {
            get
            {
                return _producedBy;
            }
            set
            {
                if (_producedBy != value)
                {
                    _producedBy = value;
                    NotifyPropertyChanged("ProducedBy");
                }
            }
        }

        public ContactsList ContactsList
        {
            get { return ContactsList.Instance; }
        }
        private string _contact;
        public string Contact
        {
            get
            {
                return _contact;
            }
            set
            {
                if (_contact != value)
                {
                    _contact = value;
                    NotifyPropertyChanged("Contact");
                }
            }
        }

        private string _projectName;
        public string ProjectName
        {
            get
            {
                return _projectName;
            }
            set
            {
                if (_projectName != value)
                {
                    _projectName = value;
                    NotifyPropertyChanged("ProjectName");
                }
            }
        }

        public string[] Languages { get; }
        private string _currentLanguage;
        public string CurrentLanguage
        {
            get
            {
                return _currentLanguage;
            }
            set
            {
                if (_currentLanguage != value)
                {
                    _currentLanguage = value;
                    NotifyPropertyChanged("CurrentLanguage");
                }
            }
        }
    
        public ChangeFontModel FontSettings { get; }

        /// <summary>
        /// Language is written to both custom and default options. Font name, size and column width
        /// are stored as null when they equal the default. Example: default size 10 and chosen size
        /// 10 stores null, while chosen 11 stores 11.
        /// </summary>
        protected override bool Confirm()
        {
            var projectOptions = _customOptions.Table;
            var umpDefaultOptions = _defaultOptions.Table;

            _customOptions.Language.CurrentLanguage = CurrentLanguage;
            _defaultOptions.Language.CurrentLanguage = CurrentLanguage;

          projectOptions.DefaultFormats.FontName = FontSettings.FontName != umpDefaultOptions.DefaultFormats.FontName ? FontSettings.FontName : null;
          projectOptions.DefaultFormats.FontSize = FontSettings.FontSize != umpDefaultOptions.DefaultFormats.FontSize ? FontSettings.FontSize : (double ?)null;

              // Widths below 2.0 are raised to 2.0 before the comparison. Because FontSettings
              // itself is changed, a chosen 1.5 shows as 2.0 afterwards.
              if (FontSettings.ColumnWidth < 2.0)
                  FontSettings.ColumnWidth = 2.0;
          projectOptions.ColumnWidth = FontSettings.ColumnWidth != umpDefaultOptions.ColumnWidth ? FontSettings.ColumnWidth : (double ?)null;

          _customOptions.Table.ProjectName = _projectName;

          // The project name goes both into the table options above and into the export info here.
          SaveExportInfo();

          SaveClientsList();

          return base.Confirm();
        }

        /// <summary>
        /// Removal is persisted at once, independently of Confirm.
        /// </summary>
        public void DeleteClient(string name)
        {
            ClientsList.Remove(name);
            ClientsList.Save();
        }
        public void DeleteContact(string name)
        {
            ContactsList.Remove(name);
            ContactsList.Save();
        }

        /// <summary>
        /// Client and producer names both go into ClientsList, while the contact goes into
        /// ContactsList. Blank names and names already present are skipped. ClientsList is saved
        /// once if either name was added.
        /// </summary>
        private void SaveClientsList()
        {
            var changed = false;
            if (!ClientFullName.IsNullOrWhiteSpace() && !ClientsList.Contains(ClientFullName))
            {
                ClientsList.Add(ClientFullName);
                changed = true;
            }
            if (!ProducedBy.IsNullOrWhiteSpace() && !ClientsList.Contains(ProducedBy))
            {
                ClientsList.Add(ProducedBy);
                changed = true;
            }
            if (changed)
              ClientsList.Save();

            if (!Contact.IsNullOrWhiteSpace() && !ContactsList.Contains(Contact))
            {
                ContactsList.Add(Contact);
                ContactsList.Save();
            }
        }
    }
}
