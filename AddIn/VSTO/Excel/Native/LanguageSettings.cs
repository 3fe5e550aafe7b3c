/*
 * Wraps the Office language settings. In this file the alias ms points at Microsoft.Office.Core,
 * not the Excel interop that the other wrappers use.
 */
using Teldetix.VSTO.Excel;
using Microsoft.Office.Core;
using ms = Microsoft.Office.Core;

namespace Teldetix.VSTO.Excel.Native
{
    public class LanguageSettings : Wrapper, ILanguageSettings
    {
        public LanguageSettings(ms.LanguageSettings item, bool releaseOnDispose = false)
            : base(item, typeof(ms.LanguageSettings), releaseOnDispose)
        {
        }

        public XlPattern Pattern { get { return (XlPattern)GetProperty("Pattern", null, null); } set { SetProperty("Pattern", value); } }

        public int GetLanguageID(MsoAppLanguageID id)
        {
            // LanguageID is read as a property that takes the requested language kind as its
            // argument, and the result is unboxed to int.
            return (int) GetProperty("LanguageID", new object[] { id }, null);
        }

    }
}
