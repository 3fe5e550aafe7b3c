/*
 * Builds the new-project wizard's four sub-models (frame, raw data, source, statistics) around one
 * shared engine. It listens for the engine's Saving event. When Saving fires, it reads which
 * wizard tab is selected and passes a matching settings name back to the engine, so the engine can
 * store it as the last used one.
 */
using Teldetix.Ntable.Settings;
using Teldetix.Ntable.NewProjectAndSettings;

namespace Teldetix.Ntable.NewProject
{
    internal class NewProjectWizardModel : NotifyPropertyChangedClass
    {
        #region Fields
        private readonly NewProjectWizardControl _control;
        #endregion Fields

        #region Constructor
        public NewProjectWizardModel(NewProjectWizardControl control, INewProjectAndSettingsEngine engine)
        {
            // Engine must be assigned before the sub-models are built, because each constructor
            // below receives the Engine property and would otherwise get null.
            Engine = engine;
            _control = control;
            // Init sub-models.
            Frame = new FrameModel(this, Engine);
            Rawdata = new RawdataModel(this, Engine);
            Source = new SourceModel(this, Engine);
            Statistics = new StatisticsModel(this, Engine);
            // Subscribe event.
            Engine.Saving += Project_Saving;
        }
        #endregion Constructor

        public INewProjectAndSettingsEngine Engine { get; }

        public FrameModel Frame { get; private set; }

        public RawdataModel Rawdata { get; private set; }

        public SourceModel Source { get; private set; }

        public StatisticsModel Statistics { get; private set; }

        /// <summary>
        /// Runs when the engine raises Saving. For example, a visible control with tab 2 selected
        /// gives "Source". A null or hidden control leaves the name empty, and that empty string is
        /// still passed on.
        /// </summary>
        private void Project_Saving()
        {
            // TabIndex = 0: Frame
            // TabIndex = 1: Raw data
            // TabIndex = 2: Source
            // TabIndex = 3: Statistics
            var lastUsedSettingsName = string.Empty;
            // Any exception while reading the control is swallowed, so the save below always runs
            // with whatever name was set so far.
            try
            {
                if (_control != null && _control.Visible)
                {
                    switch (_control.TabControl.SelectedIndex)
                    {
                        case 0:
                            lastUsedSettingsName = "Project";
                            break;
                        case 1:
                            lastUsedSettingsName = "Rawdata";
                            break;
                        case 2:
                            lastUsedSettingsName = "Source";
                            break;
                        case 3:
                            lastUsedSettingsName = "Statistics";
                            break;
                        // An unexpected tab index falls back to the same name as tab 0.
                        default:
                            lastUsedSettingsName = "Project";
                            break;
                    }
                }
            }
            catch {/*Ignore*/}

            // The base engine needs the last used ProjectSetting, so save it.
            Engine.SaveNewProjectInfo(lastUsedSettingsName);
        }
    }
}
