/*
 * Checks the launcher that starts the host with the add-in through its registry key under the
 * current user. LoadBehavior 2 is written first and must read 3 afterwards, with ActivateOnLoad 1.
 * Without the key, the launcher's constructor throws FileNotFoundException. The Registry
 * collection keeps these tests and RibbonTests, which use the same key, from running at once.
 */
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    [Collection("Registry")]
    public class LauncherTests
    {
        private const string AddInKey = @"Software\Microsoft\Office\Excel\Addins\Teldetix.Ntable";

        [Fact]
        public void StartsTheProgramWithTheAddInEnabledAndAnEmptyWorkbook()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AddInKey))
                key.SetValue("LoadBehavior", 2, RegistryValueKind.DWord);
            try
            {
                var launcher = new Teldetix.Ntable.Application();
                launcher.OpenEmptyWorkbook();

                // The running host is held only in a private field, read here by reflection.
                var app = (Excel.Application)typeof(Teldetix.Ntable.Application)
                    .GetField("_app", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(launcher);
                Assert.True(app.Visible);
                Assert.Equal(Excel.XlWindowState.xlMaximized, app.WindowState);
                Assert.Equal(1, app.Workbooks.Count);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AddInKey))
                {
                    Assert.Equal(3, key.GetValue("LoadBehavior"));
                    Assert.Equal(1, key.GetValue("ActivateOnLoad"));
                }
            }
            finally
            {
                // With throwOnMissingSubKey false, cleanup works whether or not the key still
                // exists.
                Registry.CurrentUser.DeleteSubKeyTree(AddInKey, false);
            }
        }

        [Fact]
        public void WithoutTheAddInKeySetupIsIncomplete()
        {
            Registry.CurrentUser.DeleteSubKeyTree(AddInKey, false);
            Assert.Throws<FileNotFoundException>(() => new Teldetix.Ntable.Application());
        }
    }
}
