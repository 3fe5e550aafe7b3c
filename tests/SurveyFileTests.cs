/*
 * Round-trips survey questions and responses through the XLSX writer and reader, with the format
 * converter in between. Further tests check how the reader treats a validity column, a single
 * header row, inline strings and chart sheets. The remaining tests cover pieces this work relies
 * on: data-format masks, number parsing that detects separators, and cell references. They also
 * cover the options XML wrapper, with its older layout and read-only defaults, and export settings
 * stored as data contracts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;
using Teldetix.FileFormats;
using Teldetix.FileFormats.OpenXLSX;
using Teldetix.Ntable;
using Teldetix.Ntable.Export;
using Teldetix.Survey;
using Teldetix.Utils;
using Xunit;

namespace Tests
{
    public class SurveyFileTests
    {
        private static Question NewQuestion(string name, string label, DataTypes type, int decimalPlaces)
        {
            // DecimalPlaces serves each type differently here: decimal places for numbers, a
            // length of 40 for text, and, cast from DateTimeFormats, the date format. The test
            // later reads that format back as DateTimeFormat.
            var question = new Question(name) { Label = label };
            question.DataFormat.DataType = type;
            question.DataFormat.DecimalPlaces = decimalPlaces;
            return question;
        }

        private static MemoryStream Write(IEnumerable<Question> questions, IEnumerable<object[]> responses, bool writeLabels = true)
        {
            var stream = new MemoryStream();
            // The writer is disposed before the bytes are taken, so the package is complete. The
            // returned stream starts at position 0 and is independent of the writer's stream.
            using (var writer = new XlsxDataWriter(stream))
            {
                writer.WriteQuestions(questions, writeLabels);
                writer.WriteResponses(responses);
            }
            return new MemoryStream(stream.ToArray());
        }

        private static (List<Question>, List<object[]>) Read(Stream stream)
        {
            using (ISurveyReader reader = new XlsxDataReader(stream))
                return (reader.ReadQuestions().ToList(), reader.ReadResponses().Select(r => r.ToArray()).ToList());
        }

        [Fact]
        public void SurveyDataIsWrittenToXlsxCopiedAndReadBackEqual()
        {
            var questions = new[]
            {
                NewQuestion("Age", "Age of the respondent", DataTypes.Numeric, 2),
                NewQuestion("Name", "First name", DataTypes.Text, 40),
                NewQuestion("Born", "Date of birth", DataTypes.DateTime, (int)DateTimeFormats.dd_mm_yyyy),
                NewQuestion("Call", "Time of the call", DataTypes.DateTime, (int)DateTimeFormats.dd_mmm_yyyy_h_mm)
            };
            var responses = new[]
            {
                new object[] { 35.25, "Ann", new DateTime(1990, 5, 1), new DateTime(2024, 3, 2, 14, 30, 0) },
                new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value },
                new object[] { 41.0, "Bob", DBNull.Value, DBNull.Value }
            };

            MemoryStream written = Write(questions, responses);
            var copy = new MemoryStream();
            // Converter copies the written file into a second workbook and only that copy is read,
            // so reader and writer each take part twice.
            using (var reader = new XlsxDataReader(written))
            using (var writer = new XlsxDataWriter(copy))
                Converter.Convert(reader, writer);
            var (readQuestions, readResponses) = Read(new MemoryStream(copy.ToArray()));

            Assert.Equal(questions.Select(q => q.Name), readQuestions.Select(q => q.Name));
            Assert.Equal(questions.Select(q => q.Label), readQuestions.Select(q => q.Label));
            Assert.Equal(questions.Select(q => q.DataType), readQuestions.Select(q => q.DataType));
            Assert.Equal(2, readQuestions[0].DataFormat.DecimalPlaces);
            Assert.Equal(DateTimeFormats.dd_mm_yyyy, readQuestions[2].DataFormat.DateTimeFormat);
            Assert.Equal(DateTimeFormats.dd_mmm_yyyy_h_mm, readQuestions[3].DataFormat.DateTimeFormat);

            // The row with no values is left out.
            Assert.Equal(2, readResponses.Count);
            // Arrays compare element by element: numbers come back as double, missing values as
            // DBNull and dates equal to the originals.
            Assert.Equal(responses[0], readResponses[0]);
            Assert.Equal(responses[2], readResponses[1]);
        }

        [Fact]
        public void AValidityColumnAndASingleHeaderRowAreRecognised()
        {
            var questions = new[] { NewQuestion("Valid?", null, DataTypes.Text, 40), NewQuestion("Q1", null, DataTypes.Numeric, 0) };
            // With labels off, only one header row is written. The Valid? column is recognised and
            // dropped, so neither questions nor responses keep it.
            var (readQuestions, readResponses) = Read(Write(questions, new[] { new object[] { "yes", 3.0 } }, writeLabels: false));

            Assert.Equal("Q1", readQuestions.Single().Name);
            Assert.Equal(new object[] { 3.0 }, readResponses.Single());
        }

        [Fact]
        public void InlineStringRowsAreReadAndChartSheetsAreNotOffered()
        {
            var stream = new MemoryStream();
            // Built by hand with the Open XML SDK: cells hold inline strings instead of
            // shared-string indexes and have no CellReference, and a chart sheet sits beside the
            // worksheet.
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Spreadsheet.Stylesheet();
                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Spreadsheet.Worksheet(new Spreadsheet.SheetData(InlineRow("Q1"), InlineRow("yes")));
                ChartsheetPart chartsheetPart = workbookPart.AddNewPart<ChartsheetPart>();
                chartsheetPart.Chartsheet = new Spreadsheet.Chartsheet();
                workbookPart.Workbook = new Spreadsheet.Workbook(new Spreadsheet.Sheets(
                    new Spreadsheet.Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Data" },
                    new Spreadsheet.Sheet { Id = workbookPart.GetIdOfPart(chartsheetPart), SheetId = 2, Name = "Chart" }));
            }

            // Only the worksheet's name appears among the values; the chart sheet is not listed.
            Assert.Equal(new[] { "Data" }, XlsxDataReader.GetSheets(new MemoryStream(stream.ToArray())).Values);
            var (readQuestions, readResponses) = Read(new MemoryStream(stream.ToArray()));
            Assert.Equal("Q1", readQuestions.Single().Name);
            Assert.Equal(new object[] { "yes" }, readResponses.Single());
        }

        private static Spreadsheet.Row InlineRow(string text)
        {
            return new Spreadsheet.Row(new Cell { DataType = Spreadsheet.CellValues.InlineString, InlineString = new Spreadsheet.InlineString(new Spreadsheet.Text(text)) });
        }

        [Fact]
        public void DataFormatsGoToSpreadsheetMasksAndBack()
        {
            // Every DateTimeFormats value must survive ToString into a mask and ApplyFormat back;
            // the mask doubles as the failure message.
            foreach (DateTimeFormats dateTimeFormat in Enum.GetValues(typeof(DateTimeFormats)))
            {
                var format = new DataFormat { DataType = DataTypes.DateTime, DateTimeFormat = dateTimeFormat };
                var read = new DataFormat();
                Assert.True(read.ApplyFormat(format.ToString()), format.ToString());
                Assert.Equal(DataTypes.DateTime, read.DataType);
                Assert.Equal(dateTimeFormat, read.DateTimeFormat);
            }

            var number = new DataFormat();
            // A mask with a space group and comma decimals is read as numeric with two places and
            // written back as 0.00. Eight places give eight zeros.
            Assert.True(number.ApplyFormat("# ##0,00"));
            Assert.Equal(DataTypes.Numeric, number.DataType);
            Assert.Equal(2, number.DecimalPlaces);
            Assert.Equal("0.00", number.ToString());
            Assert.Equal("0.00000000", new DataFormat { DataType = DataTypes.Numeric, DecimalPlaces = 8 }.ToString());

            var text = new DataFormat { DecimalPlaces = 7 };
            // The text mask sets MaxTextLength to the default; the earlier DecimalPlaces of 7 does
            // not carry over.
            Assert.True(text.ApplyFormat("@"));
            Assert.Equal(DataFormat.DefaultTextLength, text.MaxTextLength);
            Assert.Equal("@", text.ToString());

            // A null or unknown mask returns false rather than throwing.
            Assert.False(new DataFormat().ApplyFormat(null));
            Assert.False(new DataFormat().ApplyFormat("not a mask"));
        }

        [Fact]
        public void DoublesAreReadWithTheSeparatorsTheyUse()
        {
            // One parser serves every call; after 1 234,5 it reports a comma as the decimal
            // separator.
            var parser = new DoubleParser();
            Assert.True(parser.TryParse("3.25", out double value));
            Assert.Equal(3.25, value);
            Assert.True(parser.TryParse("1 234,5", out value));
            Assert.Equal(1234.5, value);
            Assert.Equal(',', parser.DecimalSeparator);
            // Two dots cannot both be decimal points, so they are read as group separators, giving
            // 1234567.
            Assert.True(parser.TryParse("1.234.567", out value));
            Assert.Equal(1234567, value);

            // Empty text, a 21-digit number and letters are all refused.
            Assert.False(parser.TryParse("", out value));
            Assert.False(parser.TryParse("123456789012345678901", out value));
            Assert.False(parser.TryParse("abc", out value));
        }

        [Fact]
        public void CellReferencesGiveZeroBasedColumns()
        {
            // With A = 1 and B = 2, AB is 1 × 26 + 2 = 28, less one for zero-based gives 27. A
            // missing reference, or one without letters, gives -1.
            Assert.Equal(0, new Cell { CellReference = "A1" }.GetColumnIndex());
            Assert.Equal(27, new Cell { CellReference = "AB12" }.GetColumnIndex());
            Assert.Equal(-1, new Cell().GetColumnIndex());
            Assert.Equal(-1, new Cell { CellReference = "12" }.GetColumnIndex());
            // Unlike Util.ColumnNumber, this converter throws ArgumentException for a lower-case
            // name.
            Assert.Throws<ArgumentException>(() => CellIndexHelper.ConvertColumnNameToNumber("a"));
        }

        [Fact]
        public void OptionsAreSetSavedAndReadBack()
        {
            var options = new OptionsWrapper(XDocument.Parse("<Root />"), false);
            int changes = 0;
            // Changed fires once per setter, nested groups included, so five assignments make five
            // calls.
            options.Changed += () => changes++;
            options.Table.LowBasisValue = 30.5;
            options.Table.LowBasisBackgroundColor = Color.FromArgb(255, 1, 2, 3);
            options.Table.CodesNotOvercode = new[] { 1, 5, 12 };
            options.Table.DefaultFormats.FontSize = 10.5;
            options.Shortcuts.Sorting = true;
            Assert.Equal(5, changes);

            // Reading from the serialised text proves every value is kept in the XML.
            var read = new OptionsWrapper(XDocument.Parse(options.XDocument.ToString()), false);
            Assert.Equal(30.5, read.Table.LowBasisValue);
            // Colors are compared by ToArgb because Color equality also compares whether a color
            // is named, which a round trip need not keep.
            Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), read.Table.LowBasisBackgroundColor.Value.ToArgb());
            Assert.Equal(new[] { 1, 5, 12 }, read.Table.CodesNotOvercode);
            Assert.Equal(10.5, read.Table.DefaultFormats.FontSize);
            Assert.True(read.Shortcuts.Sorting);
            // The test never sets FormatId, yet it reads back as 1.
            Assert.Equal(1, read.FormatId);
            // The number is written with a dot as its decimal separator.
            Assert.Contains("30.5", options.XDocument.ToString());

            // Assigning null clears the value, and it reads back as null.
            read.Table.LowBasisValue = null;
            Assert.Null(read.Table.LowBasisValue);

            // An older layout stores the selected source as a display name and keys each type's
            // parameters by display name; both are matched to OriginFormat values.
            var older = new OptionsWrapper(XDocument.Parse(
                "<Root><Source><SelectedType>EFS Surveys (Questback)</SelectedType><Types>" +
                "<SourceType Name=\"Confirmit Survey Software (Confirmit)\"><Separator>;</Separator></SourceType>" +
                "</Types></Source></Root>"), false);
            Assert.Equal(OriginFormat.EFS, older.Source.SelectedType);
            Assert.Equal(";", older.Source.GetTypeParams(OriginFormat.Confirmit)["Separator"]);
        }

        [Fact]
        public void ExportSettingsKeepTheirTreesUnderTheStoredContractNamespace()
        {
            // The XML's data-contract namespace differs from the class's CLR namespace, so the
            // type must declare that stored namespace for the tree to be read.
            var settings = ("<ExportStoredStruct xmlns=\"http://schemas.datacontract.org/2004/07/Tabulator.Export\">" +
                "<SourceCrossBreaks><Items><ItemSkeleton><Name>Age</Name><Uid>7</Uid></ItemSkeleton></Items>" +
                "<Name>Total</Name></SourceCrossBreaks></ExportStoredStruct>").DeserializeDataContract<ExportStoredStruct>();
            Assert.Equal("Total", settings.SourceCrossBreaks.Name);
            // FindByUid searches the nested items and finds Age by Uid 7.
            Assert.Equal("Age", settings.SourceCrossBreaks.FindByUid(7).Name);
        }

        [Fact]
        public void DefaultOptionsAreReadOnlyButTheirCopiesAreNot()
        {
            // With read-only set, missing elements such as Language are added, and setters throw
            // NotImplementedException.
            var defaults = new OptionsWrapper(XDocument.Parse("<Root><Table><LowBasisValue>50</LowBasisValue></Table></Root>"), true);
            Assert.NotNull(defaults.XDocument.Root.Element("Language"));
            Assert.Throws<NotImplementedException>(() => defaults.Table.LowBasisValue = 20);

            // The copy constructor gives a writable copy whose changes leave the defaults at 50.
            var custom = new OptionsWrapper(defaults);
            custom.Table.LowBasisValue = 20;
            Assert.Equal(20, custom.Table.LowBasisValue);
            Assert.Equal(50, defaults.Table.LowBasisValue);
        }
    }
}
