/*
 * Starts or attaches to Excel, opens a blank workbook, and turns each kind of failure into its own
 * message box.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Teldetix.Ntable
{
    internal static class Program
    {
        /// <summary>
        /// COM interop with Excel and the Windows Forms message boxes need a single-threaded
        /// apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Application app = new Application();
                app.OpenEmptyWorkbook();
            }
            catch (FileNotFoundException)
            {
                // Raised by EnableDisabledAddin when the add-in's registry key is missing for the
                // current user.
                MessageBox.Show("One or more files needed to run N'table are missing. " +
                                "Please attempt to do a \"Repair\" from \"Add/Remove Programs\", " +
                                "or uninstall N'table and try running Setup again. \n\n" +
                                "If the issue persists, contact the N'table support team at " +
                                "support@product-help.example.",
                                "N'table setup error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (PlatformNotSupportedException)
            {
                // Raised by the constructor when no Excel instance with major version 12 or higher
                // could be started.
                MessageBox.Show("For proper use, N'table requires Microsoft Excel 2007 or higher.\n" +
                    "Please install Excel first, and then run the N'table installer again.",
                    "Cannot start Excel", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception e)
            {
                // This handler must come after the more specific ones, or they would never be
                // reached. It shows the full exception text.
                MessageBox.Show("An unexpected error occurred.\nPlease contact N'table support team " +
                                "(support@product-help.example) with the following information:" +
                                "\n\n" + e, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
