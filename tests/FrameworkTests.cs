/*
 * Tests framework pieces on their own: nested progress and cancelling, the progress window, locked
 * data files, trace logging, error items that lead back to cells, spreadsheet utilities,
 * statistics and decimal parsing. Several tests change static state, such as
 * AddIn.CancelRequested, the trace listeners and ErrorLogManager, and mostly put it back. For that
 * reason the class shares the AddIn collection, whose tests do not run in parallel.
 * AnErrorRemembersItsCellAndGoesBackToIt starts a real host application through interop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Teldetix;
using Teldetix.Errors;
using Teldetix.Utils;
using Teldetix.VSTO.Excel;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    [Collection("AddIn")]
    public class FrameworkTests
    {
        public FrameworkTests()
        {
            TestAddIn.Init();
        }

        [Fact]
        public void ProgressAddsUpItsPartsAndEndsTheCommandOnceCancelled()
        {
            // The window of a main progress runs its own message loop, which Mono's dispatcher
            // does not pump: the parts are followed here without it.
            Progress progress = Progress.GetFakeMainProgress();
            // Each child stands for half of the parent, so the parent reads 0.5 × 1 + 0.5 × 0.5 =
            // 0.75.
            Progress reading = progress.GetChildProgress(0.5);
            Progress writing = progress.GetChildProgress(0.5);
            reading.Value = 1;
            writing.Value = 0.5;
            Assert.Equal(0.75, progress.Value, 3);
            try
            {
                // This flag is static and seen by every other test, hence the reset in finally.
                AddIn.CancelRequested = true;
                // Once cancelled, the next update throws UserEndException before the parent's
                // value moves, so it stays at 0.75.
                Assert.Throws<UserEndException>(() => writing.Value = 1);
                Assert.Equal(0.75, progress.Value, 3);
            }
            finally
            {
                AddIn.CancelRequested = false;
            }
        }

        [Fact]
        public void AProgressWindowClosedAgainAfterACancelIsHiddenForReuse()
        {
            using (var window = new ProgressWindow())
            {
                window.Show();
                window.ButtonCancel.Enabled = false;
                // Close after Show hides the window instead of disposing it and enables Cancel
                // again, ready for the next command.
                window.Close();
                Assert.False(window.IsDisposed);
                Assert.False(window.Visible);
                Assert.True(window.ButtonCancel.Enabled);
            }
        }

        [Fact]
        public void DataFilesAreWrittenReadAndLockedWhileWritten()
        {
            var data = new List<string> { "a", "b" };
            FileDataManager.Instance.WriteData("TestData", data);
            Assert.Equal(data, FileDataManager.Instance.ReadData<List<string>>("TestData"));

            using (FileDataManager.GetLockedFileStream("TestData"))
            {
                var started = DateTime.Now;
                // While the stream holds the file, reading gives up with
                // FileOperationFailedException only after at least five seconds, as the elapsed
                // time confirms.
                Assert.Throws<FileOperationFailedException>(() => FileDataManager.Instance.ReadData<List<string>>("TestData"));
                Assert.True(DateTime.Now - started >= TimeSpan.FromSeconds(5));
            }
        }

        [Fact]
        public void TraceErrorsGoToTheLogJournal()
        {
            // Starts from an empty journal so the single entry checked below can only come from
            // this test.
            FileDataManager.Instance.WriteData("Log", new Teldetix.Contracts.Log());
            TraceListener listener = LoggingListener();
            Trace.Listeners.Add(listener);
            Teldetix.Contracts.Log log = null;
            try
            {
                Trace.TraceError("disk full");
                Trace.TraceInformation("not an error");
                // The journal is written some time after the trace call, so it is reread every 100
                // ms for up to five seconds until it holds an entry.
                for (int i = 0; i < 50 && (log == null || log.Count == 0); i++)
                {
                    Thread.Sleep(100);
                    log = FileDataManager.Instance.ReadData<Teldetix.Contracts.Log>("Log");
                }
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            // Only TraceError reaches the journal; the TraceInformation call adds nothing.
            Assert.Single(log);
            Assert.Equal("Error", log[0].Event);
            Assert.Contains("disk full", log[0].Details);
            Assert.Equal("N'table", AddIn.ProgramName);
        }

        private static TraceListener LoggingListener()
        {
            // ErrorLogger is a non-public nested type of Logging, so it is found and created by
            // reflection through its parameterless constructor.
            var type = typeof(Logging).GetNestedType("ErrorLogger", System.Reflection.BindingFlags.NonPublic);
            return (TraceListener)Activator.CreateInstance(type);
        }

        [Fact]
        public void AnErrorRemembersItsCellAndGoesBackToIt()
        {
            IApplication app = new Teldetix.VSTO.Excel.Native.Application(new Excel.ApplicationClass());
            IWorkbook book = app.Workbooks.Add();
            IWorksheet sheet = app.ActiveSheet;
            // A second workbook becomes active, so going back to the error must switch workbooks
            // as well as select the cell.
            app.Workbooks.Add();

            // Cell(3, 2) is row 3, column 2, shown as B3 in the location text.
            var item = new ErrorItem(ErrorItem.ErrorType.Warning, "Not a number", sheet.Cell(3, 2));
            Assert.Equal("B3, (Sheet1), [" + book.Name + "]", item.LocationText);
            Assert.False(item.IsErrorType);

            item.ReactToRowActivation();
            Assert.Equal(book.Name, app.ActiveWorkbook.Name);
            Assert.Equal("$B$3", app.Selection.AddressLocal);

            // After these two calls the manager holds one error. Clear empties that static list
            // for later tests, but only when every assertion before it passes.
            new ErrorLog(sheet).AddError("Empty column", 0, 4);
            new ErrorLog(sheet).AddError("Nowhere", 0, 0);
            Assert.True(ErrorLogManager.HasErrors);
            Assert.Equal(1, ErrorLogManager.Count);
            ErrorLogManager.Clear();
        }

        [Fact]
        public void UtilitiesFollowTheSpreadsheetRules()
        {
            Assert.Equal("0 errors", Util.ZeroSingleOrPluralWithCount(0, "error", "errors"));
            Assert.Equal("1 error", Util.ZeroSingleOrPluralWithCount(1, "error", "errors"));
            Assert.Equal("Z", Util.ColumnLetter(26));
            // Columns count from 1 in base 26 with no zero digit: 27 = 1 × 26 + 1 gives AA, and
            // 16384 gives XFD, the last column of a sheet.
            Assert.Equal("AA", Util.ColumnLetter(27));
            Assert.Equal("XFD", Util.ColumnLetter(16384));
            Assert.Equal(28, Util.ColumnNumber("ab"));
            // Lower-case letters are accepted, but four letters throw ApplicationException.
            Assert.Throws<ApplicationException>(() => Util.ColumnNumber("ABCD"));
            // The case-sensitive form uses 52 digits, a to z then A to Z, so aA is 1 × 52 + 27 =
            // 79.
            Assert.Equal("aA", Util.ColumnLetterCaseSensitive(79));
            Assert.Equal(79, Util.ColumnNumberCaseSensitive("aA"));

            // Reserved device names are invalid even with an extension, while a name that merely
            // starts like one is valid.
            Assert.False(Conditions.FileOrDirNameIsValid("prn"));
            Assert.False(Conditions.FileOrDirNameIsValid("Com1.txt"));
            Assert.True(Conditions.FileOrDirNameIsValid("Printer.txt"));
            // The pattern is matched literally and without case: $1 and the brackets are not regex
            // syntax, and the dot in a.b does not match x.
            Assert.Equal("Total: $1 (b)", "Sum: $1 (a)".ReplaceInsensitive("SUM: $1 (A)", "Total: $1 (b)"));
            Assert.Equal("axb", "axb".ReplaceInsensitive("a.b", "c"));
        }

        [Fact]
        public void StatisticsWeighTheirValues()
        {
            // An even count's median averages the middle two, (2 + 3) / 2. StdDev divides the
            // squared deviations, which sum to 5, by n − 1 = 3.
            Assert.Equal(2.5, new[] { 1.0, 2, 3, 4 }.Median());
            Assert.Equal(Math.Sqrt(5.0 / 3), new[] { 1.0, 2, 3, 4 }.StdDev(), 10);
            // Each pair is (value, weight): 1 × 3 + 5 × 1 = 8 over weight 4 gives 2. Value 1 alone
            // holds three of the four weights, so it is the weighted median.
            var weighted = new List<WeightedValue> { new WeightedValue(1, 3), new WeightedValue(5, 1) };
            Assert.Equal(2, weighted.AverageWeighted());
            Assert.Equal(8, weighted.SumWeighted());
            Assert.Equal(4, weighted.SumOfWeights());
            Assert.Equal(1, weighted.MedianWeighted());
        }

        [Theory]
        [InlineData("1 234,5", 1234.5, DecimalValueParser.Result.Success)]
        [InlineData("1.234,5", 1234.5, DecimalValueParser.Result.Success)]
        [InlineData("12 34", 1234, DecimalValueParser.Result.Warning)]
        [InlineData("abc", 0, DecimalValueParser.Result.Error)]
        public void DecimalValuesAreReadWhateverTheSeparators(string text, double value, DecimalValueParser.Result result)
        {
            // A space or a dot may group thousands with a comma as decimal. A space group of other
            // than three digits, as in 12 34, is still read but flagged Warning, and Value is not
            // checked on Error.
            var parser = new DecimalValueParser(text);
            Assert.Equal(result, parser.Success);
            if (result != DecimalValueParser.Result.Error)
                Assert.Equal(value, parser.Value);
        }
    }
}
