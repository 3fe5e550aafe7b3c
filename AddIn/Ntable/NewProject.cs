/*
 * Exposes the embedded new-project and new-workbook resources as static byte arrays.
 */
using Tr          = Teldetix.Ntable.Properties.Resources;

namespace Teldetix.Ntable
{
    public class NewProject
    {
        public static byte[] NewProjectData { get { return Tr.NewProject; } }
        public static byte[] NewWorkbookData { get { return Tr.NewWorkbook; } }
    }
}
