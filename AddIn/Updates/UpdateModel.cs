/*
 * View model for the update dialog: it holds the current and available versions, an optional
 * warning, and three state flags that the Set methods switch between. Every property setter raises
 * NotifyPropertyChanged with its own name so bindings refresh. The dialog forwards button clicks
 * to Cancel and Install, which raise the events UpdateManager subscribes to.
 */
using System;

namespace Teldetix.Updates
{
    internal class UpdateModel : NotifyPropertyChangedClass
    {
        public event Action InstallRequest;
        public event Action CancelRequest;
        /// <summary>
        /// Raises CancelRequest and then drops all handlers, so a second call does nothing.
        /// </summary>
        public void Cancel()
        { 
            if (CancelRequest != null)
                CancelRequest();
            CancelRequest = null;
        }

        /// <summary>
        /// Raises InstallRequest and then drops all handlers, so a repeated click cannot start a
        /// second install.
        /// </summary>
        public void Install()
        {
            if (InstallRequest != null)
                InstallRequest();
            InstallRequest = null;
        }

        private Version _newVersion;
        private Version _currentVersion;
        private string _warningText;
        private bool _hasWarningMessage;
        private bool _checkingIsInProgress = false;
        private bool _newVersionIsAvailable = false;
        private bool _serverDoesntRespond = false;

        /// <summary>
        /// In design mode the getters return fixed placeholder values so the designer can render
        /// without a running add-in.
        /// </summary>
        public string ProgramName
        {
            get {
                if (AddIn.IsInDesignMode)
                    return "N'something";
                return AddIn.ProgramName;
            }
        }
        public Version NewVersion
        {
            get
            {
                if (AddIn.IsInDesignMode)
                    return new Version(0, 0, 0, 0);
                return _newVersion;
            }
            private set
            {
                _newVersion = value;
                NotifyPropertyChanged("NewVersion");
            }
        }
        /// <summary>
        /// Outside design mode this is always the running add-in's version; it has no setter.
        /// </summary>
        public Version CurrentVersion
        {
            get
            {
                if (AddIn.IsInDesignMode)
                    return new Version(0, 0, 0, 0);
                return AddIn.Version;
            }
        }

        public string WarningText
        {
            get { return _warningText; }
            private set
            {
                _warningText = value;
                NotifyPropertyChanged("WarningText");
            }
        }
        public bool HasWarningMessage
        {
            get { return _hasWarningMessage; }
            private set
            {
                _hasWarningMessage = value;
                NotifyPropertyChanged("HasWarningMessage");
            }
        }
        public bool CheckingIsInProgress
        {
            get { return _checkingIsInProgress; }
            set
            {
                _checkingIsInProgress = value;
                NotifyPropertyChanged("CheckingIsInProgress");
            }
        }
        public bool NewVersionIsAvailable
        {
            get { return _newVersionIsAvailable; }
            set
            {
                _newVersionIsAvailable = value;
                NotifyPropertyChanged("NewVersionIsAvailable");
            }
        }
        public bool ServerDoesntRespond
        {
            get { return _serverDoesntRespond; }
            set
            {
                _serverDoesntRespond = value;
                NotifyPropertyChanged("ServerDoesntRespond");
            }
        }

        /// <summary>
        /// Each Set method leaves exactly one of CheckingIsInProgress, NewVersionIsAvailable and
        /// ServerDoesntRespond true; with no answer, NewVersion shows the running version.
        /// </summary>
        public void SetServerDoesntRespond()
        {
            ServerDoesntRespond = true;
            NewVersionIsAvailable = false;
            CheckingIsInProgress = false;
            HasWarningMessage = false;
            NewVersion = CurrentVersion;
        }
        public void SetNoNewUpdates(Version availableVersion)
        {
            ServerDoesntRespond = false;
            NewVersionIsAvailable = false;
            CheckingIsInProgress = false;
            HasWarningMessage = false;
            // A null version from the server falls back to the running version.
            NewVersion = availableVersion ?? CurrentVersion;
        }
        public void SetNewUpdates(Version currentVersion, Version newVersion, string warningText)
        {
            ServerDoesntRespond = false;
            NewVersionIsAvailable = true;
            CheckingIsInProgress = false;
            NewVersion = newVersion;
            // Any non-null text, even an empty one, turns the warning on.
            if (warningText != null)
            {
                HasWarningMessage = true;
                WarningText = warningText;
            }
            else
            {
                HasWarningMessage = false;
                WarningText = null;
            }
        }
        /// <summary>
        /// Only the flags change; NewVersion and WarningText keep their previous values.
        /// </summary>
        public void SetChecking()
        {
            ServerDoesntRespond = false;
            NewVersionIsAvailable = false;
            CheckingIsInProgress = true;
            HasWarningMessage = false;
        }
    }
}
