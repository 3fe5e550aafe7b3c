using System;
using System.IO;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Win32;
using Teldetix.About;
using Teldetix.Authentication;
using Teldetix.Controls;
using Teldetix.FeedbackAndBugReport;
using Teldetix.Updates;
using Teldetix.Utils;
using OfficeCore = Microsoft.Office.Core;

namespace Teldetix.Ntable
{
    /// <summary>
    /// The class the spreadsheet program loads by the ProgId that the add-in's registry key names.
    /// It starts the add-in when connected, and is its ribbon: the host calls the ribbon's
    /// callbacks on it by the names the ribbon XML gives.
    /// </summary>
    [ComVisible(true)]
    [ProgId("Teldetix.Ntable")]
    public class NtableAddIn : ExcelRibbon, IDTExtensibility2, OfficeCore.IRibbonExtensibility, OfficeCore.ICustomTaskPaneConsumer
    {
        private const string AddInKey = @"Software\Microsoft\Office\Excel\Addins\Teldetix.Ntable";

        private readonly AuthDataRequestHelper _auth = new AuthDataRequestHelper();

        public NtableAddIn()
        {
            GetInstanceRequest = () => this;
            Tab_Label = ProgramName;
            _auth.IsAuthenticatedChanged += Auth_IsAuthenticatedChanged;
        }

        protected override string ProgramName => "N'table";

        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            ExcelAddIn.Init(new VSTO.Excel.Native.Application((Microsoft.Office.Interop.Excel.Application)Application), ProgramName, _auth);
            Logging.Init();
            UpdateManager.Init();
        }

        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
        }

        public void OnAddInsUpdate(ref Array custom)
        {
        }

        public void OnStartupComplete(ref Array custom)
        {
        }

        public void OnBeginShutdown(ref Array custom)
        {
        }

        public void CTPFactoryAvailable(OfficeCore.ICTPFactory CTPFactoryInst)
        {
            EmbeddedTaskPane.TaskPaneFactory = CTPFactoryInst;
        }

        public string GetCustomUI(string RibbonID)
        {
            using (var reader = new StreamReader(typeof(NtableAddIn).Assembly.GetManifestResourceStream("Teldetix.Ntable.Ribbon.xml")))
                return OverrideRibbonParts(reader.ReadToEnd());
        }

        /// <summary>
        /// The launcher asks, with ActivateOnLoad, for the program's tab to be shown once the
        /// ribbon is loaded; the request is used up.
        /// </summary>
        public override void Ribbon_Load(OfficeCore.IRibbonUI ribbonUI)
        {
            RibbonUI = ribbonUI;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AddInKey, true))
            {
                if (key == null || !Equals(key.GetValue("ActivateOnLoad"), 1))
                    return;
                key.DeleteValue("ActivateOnLoad");
            }
            SelectProgramTab();
        }

        public override void SelectProgramTab()
        {
            RibbonUI.ActivateTab("TabNtable");
        }

        /// <summary>
        /// The buy buttons are shown until this copy is activated.
        /// </summary>
        public override bool GetVisible(OfficeCore.IRibbonControl control)
        {
            if (control.Id == "SplitButtonBuy")
                return !_auth.IsAuthenticated;
            return base.GetVisible(control);
        }

        public void ButtonAbout_Click(OfficeCore.IRibbonControl control)
        {
            AddIn.ExecSafe(() => new AboutWindow { Model = new AboutModel { IsActivated = _auth.IsAuthenticated, Key = _auth.Key } }.ShowTaskPane());
        }

        public void ButtonFeedback_Click(OfficeCore.IRibbonControl control)
        {
            AddIn.ExecSafe(() => Feedbacks.Instance.ShowForm());
        }

        public void ButtonActivate_Click(OfficeCore.IRibbonControl control)
        {
            AddIn.ExecSafe(() => new AuthWindow { Model = new AuthModel { CheckKeyProc = _auth.CheckKey } }.ShowTaskPane());
        }
    }
}
