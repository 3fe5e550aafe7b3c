/*
 * Lists the services the new-project and settings wizard needs from its host: the sheet names of a
 * file, default and custom option sets, stored export and new-project info, importing source or
 * raw data, workbook and table actions, and origin format detection.
 */
using System;
using Teldetix.Ntable.NewProject;
using Teldetix.Ntable.Settings;

namespace Teldetix.Ntable.NewProjectAndSettings {
    public interface INewProjectAndSettingsEngine : IWizardEngine {
        string[] GetSheetNames(string filePath);
        OptionsWrapper DefaultSettings { get; }
        OptionsWrapper CustomSettings { get; }
        IProjectSettings Settings { get; }
        string[] RawDataColumns { get; }

        event Action Saving;
        string ReadExportInfo();
        void SaveExportInfo(string data);

        void ImportSource(string filePath, Teldetix.Ntable.NewProject.DataFormat format, SourceModel sourceModel, bool reserveOpens, string sheetName);
        void ImportRawData(string filePath, Teldetix.Ntable.NewProject.DataFormat format, bool reserveOpens, string sheetName);
        string ReadNewProjectInfo();
        void SaveNewProjectInfo(string data);
        void ActivateTable();
        void CloseActiveworkbook();
        /// <summary>
        /// Takes the EFS, Confirmit and Keyingress import settings objects; SourceModel passes its
        /// current instances and stores the result as Origin.
        /// </summary>
        OriginFormat OriginFormatAutodetect(Import_EFS import_EFS, Import_CONFIRM import_CONFIRM, Import_Keyingress import_Keyingress);

        void SetShortCuts();
    }
}
