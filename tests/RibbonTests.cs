/*
 * Creates the add-in the way the host does, by finding the single type with its ProgId and calling
 * its parameterless constructor. The tests then check the ribbon XML and that each callback it
 * names is a public instance method. They also cover the one-time tab selection driven by the
 * ActivateOnLoad registry value, and control visibility and images. The Registry collection keeps
 * these tests from running alongside LauncherTests, which write the same key.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Teldetix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The ribbon as the host uses it: the class made by its ProgId, its XML, its callbacks by name.
    /// </summary>
    [Collection("Registry")]
    public class RibbonTests
    {
        private const string AddInKey = @"Software\Microsoft\Office\Excel\Addins\Teldetix.Ntable";

        private static object CreateByProgId()
        {
            Type[] types;
            try
            {
                // GetTypes throws when any type fails to load. The exception's Types array then
                // has null in place of each failed type, so the others are kept.
                types = typeof(ExcelAddIn).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // The WPF panes cannot be loaded under Mono.
                types = ex.Types.Where(t => t != null).ToArray();
            }
            // Single throws unless exactly one loadable type carries that ProgId.
            Type type = types.Single(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == "Teldetix.Ntable");
            return Activator.CreateInstance(type);
        }

        [Fact]
        public void TheHostGetsTheRibbonWithEveryPartFilledAndCallbacksItCanCall()
        {
            object addIn = CreateByProgId();
            string xml = ((IRibbonExtensibility)addIn).GetCustomUI("Microsoft.Excel.Workbook");

            // No placeholder starting with RibbonPart_ may remain in the XML.
            Assert.DoesNotContain("RibbonPart_", xml);
            XDocument ribbon = XDocument.Parse(xml);
            // Collects the distinct method names named by the five callback attributes across all
            // elements.
            var callbacks = ribbon.Descendants().Attributes()
                .Where(a => new[] { "onAction", "getImage", "getVisible", "getLabel", "onLoad" }.Contains(a.Name.LocalName))
                .Select(a => a.Value).Distinct().ToList();
            Assert.Contains("ButtonAbout_Click", callbacks);
            Assert.Contains("ButtonFeedback_Click", callbacks);
            Assert.Contains("ButtonActivate_Click", callbacks);
            Assert.Contains("OnSortAscendingExcel", callbacks);
            // The host calls callbacks by name, so each must resolve to a public instance method
            // of the add-in.
            Assert.All(callbacks, name => Assert.NotNull(addIn.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance)));

            string getLabel = ribbon.Descendants().Single(e => e.Name.LocalName == "tab").Attribute("getLabel").Value;
            // The tab's label callback is invoked as the host would call it, with a control
            // carrying the tab's id.
            object label = addIn.GetType().GetMethod(getLabel).Invoke(addIn, new object[] { new RibbonControl("TabNtable") });
            Assert.Equal("N'table", label);
        }

        [Fact]
        public void TheProgramTabIsSelectedOnceWhenTheLauncherAsks()
        {
            var addIn = (BaseRibbon)CreateByProgId();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AddInKey))
                key.SetValue("ActivateOnLoad", true, RegistryValueKind.DWord);
            try
            {
                var ribbonUI = new RibbonUI();
                addIn.Ribbon_Load(ribbonUI);
                Assert.Equal("TabNtable", ribbonUI.ActiveTab);

                var nextStart = new RibbonUI();
                // A second load by the same add-in, with the test leaving the registry unchanged,
                // selects no tab, so the selection happens only once.
                addIn.Ribbon_Load(nextStart);
                Assert.Null(nextStart.ActiveTab);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(AddInKey, false);
            }
        }

        [Fact]
        public void TheDeveloperGroupIsHiddenAndImagesGoByControl()
        {
            var addIn = (BaseRibbon)CreateByProgId();
            Assert.False(addIn.GetVisible(new RibbonControl("GroupDev")));
            Assert.True(addIn.GetVisible(new RibbonControl("SplitButtonBuy")));
            Assert.True(addIn.GetVisible(new RibbonControl("ButtonHelp")));

            // The help button's image is 32 pixels wide, and a control without an image, such as
            // the tab, gets null.
            Assert.Equal(32, addIn.GetImage(new RibbonControl("ButtonHelp")).Width);
            Assert.NotNull(addIn.GetImage(new RibbonControl("ButtonBuyBig")));
            Assert.Null(addIn.GetImage(new RibbonControl("TabNtable")));
        }
    }
}
