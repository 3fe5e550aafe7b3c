/*
 * Streams survey data into a single-sheet XLSX workbook whose sheet is named Rawdata. The
 * constructor creates the package, writes the workbook and stylesheet parts as raw XML, and leaves
 * a worksheet writer and a shared-string writer open with their root elements started.
 * WriteQuestions must come next: it writes the frozen-pane view, one column definition per
 * question and the header rows, and it builds one template cell per question that fixes that
 * column's cell type and style. WriteResponses then writes one row per response by reusing those
 * template cells, and afterwards closes every open element, both writers and the document, so it
 * has to be the last call.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Globalization;

using Teldetix.Survey;
using Teldetix.FileFormats;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Teldetix.FileFormats.OpenXLSX
{
    /// <summary>
    /// Writes survey questions and responses to a single XLSX worksheet.
    /// </summary>
    public class XlsxDataWriter : ISurveyWriter, System.IDisposable
    {
        /// <summary>
        /// Package being built; it is closed at the end of WriteResponses.
        /// </summary>
        SpreadsheetDocument _document;
        /// <summary>
        /// Forward-only writer for the worksheet part; its Worksheet element stays open from the
        /// constructor until WriteResponses ends.
        /// </summary>
        OpenXmlWriter _writer;
        /// <summary>
        /// Writer for the shared string table, which is opened and closed without entries, because
        /// cell text is stored in the cells themselves.
        /// </summary>
        OpenXmlWriter _stringsWriter;
        /// <summary>
        /// Questions in column order, set by WriteQuestions.
        /// </summary>
        List<Question> _questions;
        /// <summary>
        /// One template cell per question, in column order; WriteResponses picks the cell by value
        /// position and only changes its text.
        /// </summary>
        List<Cell> _formattedCells;
                
        /// <summary>
        /// Initializes a new instance of the <see cref="XlsxDataWriter"/> class.
        /// </summary>
        /// <param name="stream">The output data stream</param>
        public XlsxDataWriter(Stream stream) {                        
            _document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook);
            WorkbookPart workbookPart = _document.AddWorkbookPart();

            // Placeholder {0} takes the worksheet relationship id and {1} takes the sheet name.
            string workbookXml = @"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?><workbook xmlns=""http://schemas.openxmlformats.org/spreadsheetml/2006/main"" xmlns:r=""http://schemas.openxmlformats.org/officeDocument/2006/relationships""><sheets><sheet name=""{1}"" sheetId=""1"" r:id=""{0}"" /></sheets></workbook>";
            WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            // The relationship id must match the worksheet part added on the previous line, or the
            // sheet entry would point at nothing.
            string worksheetPartId = (string)workbookPart.GetIdOfPart(worksheetPart);
            workbookXml = string.Format(workbookXml, worksheetPartId, "Rawdata");
            AddPartXml(workbookPart, workbookXml);

            // Styles come from PredefinedFormats, so the StyleIndex values computed later index
            // into this stylesheet.
            AddPartXml(workbookPart.AddNewPart<WorkbookStylesPart>(), PredefinedFormats.GetStylesheetXml());
			
            SharedStringTablePart sharedStringsPart = workbookPart.AddNewPart<SharedStringTablePart>();
            // The SharedStringTable root is started now and ended only in WriteResponses.
            _stringsWriter = OpenXmlWriter.Create(sharedStringsPart, System.Text.Encoding.UTF8);
            _stringsWriter.WriteStartDocument(true);
			_stringsWriter.WriteStartElement(new SharedStringTable());

            // SheetViews, Columns and SheetData must follow this Worksheet start in schema order,
            // which is why WriteQuestions writes them in that sequence.
            _writer = OpenXmlWriter.Create(worksheetPart, System.Text.Encoding.UTF8);
            _writer.WriteStartDocument(true);
            _writer.WriteStartElement(new Worksheet());            
            
            _formattedCells = new List<Cell>();
        }

        /// <summary>
        /// Adds an XML part to the workbook
        /// </summary>
        /// <param name="part">Part to add the XML to</param>
        /// <param name="xml">The xml to add</param>
        protected void AddPartXml(OpenXmlPart part, string xml)
        {
            // Writes the string as the whole content of the part; new UTF8Encoding() emits no
            // byte-order mark, matching the UTF-8 declaration inside the XML.
            using (Stream stream = part.GetStream())
            {
                byte[] buffer = new UTF8Encoding().GetBytes(xml);
                stream.Write(buffer, 0, buffer.Length);
            }
        }
        
        /// <summary>
        /// Disposes of the SpreadSheetDocument.
        /// </summary>
        public void Dispose()
        {            
            // Both writers are disposed before the document that owns their parts.
            _writer.Dispose();
            _stringsWriter.Dispose();
            _document.Dispose();
        }
                                
        /// <summary>
        /// Writes the general view section of the sheet.
        /// </summary>
        /// <param name="fixedRows">Fixed rows.</param>
        private void WriteSheetViews(int fixedRows = 2)
        {
            // Freezes the top fixedRows rows so the header stays visible while scrolling.
            SheetViews sheetViews1 = new SheetViews();
            SheetView sheetView1 = sheetViews1.AppendChild(new SheetView());
            sheetView1.TabSelected = true;
            sheetView1.WorkbookViewId = 0U;
            Pane pane1 = sheetView1.AppendChild(new Pane());
            pane1.VerticalSplit = (double)fixedRows;
            // With the default of 2 the scrolling area starts at A3; with 1 it starts at A2.
            pane1.TopLeftCell = "A" + (fixedRows + 1);
            pane1.ActivePane = PaneValues.BottomLeft;
            pane1.State = PaneStateValues.Frozen;
            Selection selection1 = sheetView1.AppendChild(new Selection());
            selection1.Pane = PaneValues.BottomLeft;
            
            _writer.WriteElement(sheetViews1);
        }

        /// <summary>
        /// Writes out column styles as needed
        /// </summary>
        private void WriteColumnsStyles()
        {
            // Each loop pass writes one Column and also stores a template Cell for later response
            // rows.
            _writer.WriteStartElement(new Columns());
            
            // Columns are written in a 1-based index
            UInt32Value colIndex = new UInt32Value((uint)0);

            UInt32Value styleIndex = new UInt32Value();

            // Default-width column used for numeric and text questions.
            Column column1 = new Column() {
                Min = colIndex,
                Max = colIndex,
                Style = styleIndex,
                Width = 9.140625
            };
            
            // Wider column, with CustomWidth set, used only for date-time questions.
            Column column2 = new Column() {
                Min = colIndex,
                Max = colIndex,
                Style = styleIndex,
                Width = 27.421875,
                CustomWidth = true
            };
            
            // The loop mutates the same colIndex and styleIndex objects that column1 and column2
            // were built with, then writes one of them.
            foreach (var q in _questions)
            {
                colIndex.Value += 1;

                styleIndex.Value = PredefinedFormats.GetCellFormatIndex(q.DataFormat);
                Cell cell = new Cell
                {
                    CellValue = new CellValue()
                };

                // Dates are written as numbers (OLE Automation dates), so they share the Numeric
                // cell type and rely on their style for display.
                switch (q.DataType)
                {
                    case Teldetix.Survey.DataTypes.DateTime:
                        cell.DataType = XlsxDataWriter.DataTypes.Numeric;
                        _writer.WriteElement(column2);
                        break;
                    case Teldetix.Survey.DataTypes.Numeric:
                        cell.DataType = XlsxDataWriter.DataTypes.Numeric;
                        _writer.WriteElement(column1);
                        break;
                    default:
                        cell.DataType = XlsxDataWriter.DataTypes.Text;
                        _writer.WriteElement(column1);
                        break;
                }

                cell.StyleIndex = styleIndex.Value;
                // Position in this list equals the question's column position, which
                // WriteResponses relies on.
                _formattedCells.Add(cell);
            }
            _writer.WriteEndElement(); // </Columns>
        }

        /// <summary>
        /// Writes out questions as the top two rows
        /// </summary>
        /// <param name="questions">Questions collection</param>
        public void WriteQuestions(IEnumerable<Question> questions)
        {
            // Always writes the label row.
            WriteQuestions(questions, true);
        }

        /// <summary>
        /// Writes the questions.
        /// </summary>
        /// <param name="questions">Questions.</param>
        /// <param name="writeLabels">If set to <c>true</c> write labels.</param>
        public void WriteQuestions(IEnumerable<Question> questions, bool writeLabels=true)
        {
            // Two frozen rows when labels are written (names and labels), otherwise one.
            WriteSheetViews(writeLabels ? 2 : 1);

            _questions = questions.ToList();
            // Must run after _questions is set and before SheetData starts, because Columns
            // precedes SheetData in the worksheet schema.
            WriteColumnsStyles();
            
            _writer.WriteStartElement(new SheetData());

            // One Row instance serves as the start element for both header rows; it carries no row
            // index, so rows are placed in writing order.
            Row row = new Row();
            _writer.WriteStartElement(row);

            // A single cell and its value are reused: each WriteElement serializes the current
            // text, so changing the text afterwards does not alter cells already written.
            Cell cell = new Cell();

            CellValue cellValue = cell.CellValue = new CellValue();
            cell.DataType = XlsxDataWriter.DataTypes.Text;
            var labelFormat = new DataFormat {
                DataType = Teldetix.Survey.DataTypes.Text,
                DecimalPlaces = 0
            };
            // Header cells use a text format with no decimal places regardless of the question's
            // own format.
            cell.StyleIndex = PredefinedFormats.GetCellFormatIndex(labelFormat);
            
            // Question row
            foreach (var q in _questions)
            {
                cellValue.Text = q.Name;
                _writer.WriteElement(cell);
            }

            _writer.WriteEndElement(); // Row
            
            // Labels row
            if (writeLabels) { 
                // Same Row start element as the question row, giving a second header row directly
                // below it.
                _writer.WriteStartElement(row);
                foreach (var q in _questions)
                {
                    cellValue.Text = q.Label;
                    _writer.WriteElement(cell);
                }

                _writer.WriteEndElement(); // Row
            }
        }

        /// <summary>
        /// Writes the responses.
        /// </summary>
        /// <param name="responses">Responses.</param>
        public void WriteResponses(IEnumerable<IEnumerable<object>> responses)
        {
            // Each inner sequence is one row whose values map to questions by position; a row with
            // more values than questions makes the _formattedCells lookup throw
            // ArgumentOutOfRangeException.
            foreach (var response in responses)
            {
                _writer.WriteStartElement(new Row());

                // Write cells
                int i = 0;
                foreach (var cellValue in response)
                {
                    // The index advances even for null values, so later values stay under their
                    // own questions.
                    var cell = _formattedCells[i++];

                    // Null and DBNull both produce an empty cell with no type, style or value.
                    if (cellValue is System.DBNull || cellValue == null)
                    {
                        _writer.WriteElement(_emptyCell);
                        continue;
                    }
                    
                    string value;
                    // Dates become OLE Automation serial numbers, for example midnight 1 January
                    // 2000 becomes 36526.
                    if (cellValue is System.DateTime)
                    {
                        var dt = (System.DateTime)cellValue;
                        var oaDate = dt.ToOADate();
                        value = oaDate.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (cellValue is double)
                        value = ((double)cellValue).ToString(CultureInfo.InvariantCulture);
                    else if (cellValue is float)
                        value = ((float)cellValue).ToString(CultureInfo.InvariantCulture);
                    else
                        value = System.Convert.ToString(cellValue, CultureInfo.InvariantCulture);

                    // Invariant culture keeps a decimal point in the stored text, so 1.5 is
                    // written as "1.5" under every locale.
                    cell.CellValue.Text = value;
                    _writer.WriteElement(cell);
                }

                _writer.WriteEndElement(); // </Row>
            }   

            // Ends the empty SharedStringTable and completes its part.
            _stringsWriter.WriteEndElement();
            _stringsWriter.Close();

            // Ends SheetData.
            _writer.WriteEndElement();

            // Ends Worksheet.
            _writer.WriteEndElement();
            _writer.Close();

            // Saves and closes the package; no further writes are possible after this.
            _document.Close();            
        }
        
        /// <summary>
        /// Shared by all instances and never modified, so every empty value is written the same
        /// way.
        /// </summary>
        static Cell _emptyCell = new Cell();
        /// <summary>
        /// Shared cell-type values: Text maps to CellValues.String and Numeric to
        /// CellValues.Number.
        /// </summary>
        static class DataTypes
        {
            public static EnumValue<CellValues> Text = new EnumValue<CellValues>(CellValues.String);
            public static EnumValue<CellValues> Numeric = new EnumValue<CellValues>(CellValues.Number);
        }
    }
}
