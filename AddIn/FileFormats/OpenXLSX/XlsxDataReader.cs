/*
 * Reads survey questions and responses from one worksheet of an xlsx package opened read-only,
 * using the first worksheet unless a relationship id is given. ReadQuestions streams the sheet
 * once: the first row gives question names, an optional second header row gives labels, and each
 * column's type and format come from column styles, then cell types and styles, then parsed data
 * values. ReadResponses streams the sheet again and yields one lazily converted value sequence per
 * non-blank data row, matched by position to the question list, so questions must be read first. A
 * leading "Valid?" column is dropped from the questions and skipped in every later row read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Teldetix.Survey;
using System.IO;
using System.Diagnostics;

namespace Teldetix.FileFormats.OpenXLSX
{
	public class XlsxDataReader : ISurveyReader, IDisposable
	{
		private SpreadsheetDocument _document;
		private CustomFormats _customFormats;
		private SharedStrings _sharedStrings;
		private WorksheetPart _worksheetPart;
		private DoubleParser _doubleParser = new DoubleParser();

		private List<Question> _questions;
		/// <summary>
		/// Rows up to this count are headers; it starts at one and is raised to the pane's vertical
		/// split when that is positive.
		/// </summary>
		private int _headerRowsCount = 1;
		/// <summary>
		/// Set only when the first header is "Valid?"; makes GetStrings drop the first position of
		/// every row read afterwards.
		/// </summary>
		private bool _skipFirstCell;

		public XlsxDataReader(Stream source, string sheetID = null)
		{
			_document = SpreadsheetDocument.Open(source, false);

			var wbPart = _document.WorkbookPart;
			_customFormats = new CustomFormats(wbPart.WorkbookStylesPart);
			_sharedStrings = new SharedStrings(wbPart.SharedStringTablePart);

			if (String.IsNullOrEmpty(sheetID))
				_worksheetPart = wbPart.WorksheetParts.First();
			else
				try
				{
					_worksheetPart = (WorksheetPart)wbPart.GetPartById(sheetID);
				}
				catch
				{
					// A chart sheet or an unknown id: the opened document is closed again.
					_document.Dispose();
					throw;
				}
		}

		public void Dispose()
		{
			_document.Dispose();
		}

		IEnumerable<Question> ISurveyReader.ReadQuestions()
		{
			// The list is built once and cached, so later calls return the same instances.
			if (_questions == null)
			{
				ReadQuestionsInternal();
			}
			return _questions;
		}

		/// <summary>
		/// Worksheet XML puts sheetViews and cols before sheetData, so the header count and column
		/// styles are known before the first row is loaded.
		/// </summary>
		private void ReadQuestionsInternal()
		{
			_questions = new List<Question>();
			bool[] isDefined = null;
			Columns columns = null;
			int count = 0;
			using (OpenXmlReader reader = OpenXmlReader.Create(_worksheetPart))
			{
				while (reader.Read())
				{
					if (!reader.IsEndElement)
					{
						if (reader.ElementType == typeof(SheetView))
						{
							Pane pane = ((SheetView)reader.LoadCurrentElement()).Pane;
							if (pane != null && (double)pane.VerticalSplit > 0)
							{
								// A split of 2.0 gives two header rows: row 2 supplies labels and
								// rows from 3 on are inferred as data.
								_headerRowsCount = (int)(double)pane.VerticalSplit;
							}
						}
						else if (reader.ElementType == typeof(Columns))
						{
							columns = (Columns)reader.LoadCurrentElement();
						}
						else if (reader.ElementType == typeof(Row))
						{
							count++;
							Row row = (Row)reader.LoadCurrentElement();
							if (count == 1)
							{
								foreach (var headerValue in GetStrings(row.Descendants<Cell>()))
								{
									_questions.Add(new Question(headerValue));
								}
								// One flag per question; a true flag means the column's type is
								// settled and later data rows stop inferring it.
								isDefined = CheckColumnsFormats(columns);
							}
							else if (count == 2 && _headerRowsCount > 1)
							{
								int currentIndex = 0;
								int max = _questions.Count;
								foreach (var headerValue in GetStrings(row.Descendants<Cell>()))
								{
									// Header cells beyond the question count are ignored; a gap in
									// the header yields null, which becomes that question's label.
									if (currentIndex < max)
									{
										_questions[currentIndex++].Label = headerValue;
									}
								}
								isDefined = CheckColumnsFormats(columns);
							}
							else if (count > _headerRowsCount)
							{
								CheckRowFormats(row, ref isDefined);
							}
						}
					}
				}
			}
			// Inference above ran with the "Valid?" column still in the list, so its indexes
			// matched the sheet's columns.
			if (_questions.Count > 0 && _questions[0].Name == "Valid?")
			{
				_questions.RemoveAt(0);
				_skipFirstCell = true;
			}
		}

		/// <summary>
		/// Column Min and Max are 1-based and inclusive: Min 2, Max 4 gives indexes 1 to 3. One
		/// DataFormat instance is shared by every question in that range.
		/// </summary>
		private bool[] CheckColumnsFormats(Columns columns)
		{
			int questionsCount = _questions.Count;
			bool[] isDefined = new bool[questionsCount];
			if (columns != null)
			{
				foreach (Column column in columns)
				{
					if (column.Style != null)
					{
						uint min = column.Min - 1;
						uint max = column.Max;
						DataFormat format = new DataFormat();
						if (format.ApplyFormat(_customFormats.GetFormat(column.Style)))
						{
							for (int i = (int)min; i < max && i < questionsCount; i++)
							{
								_questions[i].DataFormat = format;
								isDefined[i] = true;
							}
						}
					}
				}
			}
			return isDefined;
		}

		/// <summary>
		/// For undefined columns, an explicit cell type or a recognised style settles the type;
		/// otherwise the cell's text is tried as a number, then a date, then taken as text. Any
		/// exception is traced and the rest of the row is skipped.
		/// </summary>
		private void CheckRowFormats(Row row, ref bool[] isDefined)
		{
			try
			{
				int index;
				int columnIndex = -1;
				int questionsCount = _questions.Count;
				foreach (Cell cell in row.Descendants<Cell>())
				{
					columnIndex++;
					// A cell whose reference lies further right moves the position forward,
					// keeping it aligned with questions past empty cells.
					index = CellIndexHelper.GetColumnIndex(cell);
					if (index > columnIndex)
					{
						columnIndex = index;
					}
					// Cells past the last question end the whole row.
					if (columnIndex > questionsCount - 1) return;

					Question q = _questions[columnIndex];

					if (!isDefined[columnIndex])
					{
						if (cell.DataType != null)
						{
							switch (cell.DataType.Value)
							{
								case CellValues.Number:
									q.DataType = Teldetix.Survey.DataTypes.Numeric;
									isDefined[columnIndex] = true;
									break;
								case CellValues.String:
								case CellValues.InlineString:
									q.DataType = Teldetix.Survey.DataTypes.Text;
									q.DataFormat.MaxTextLength = DataFormat.DefaultTextLength;
									isDefined[columnIndex] = true;
									break;
							}
						}
						if (cell.StyleIndex != null)
						{
							if (q.DataFormat.ApplyFormat(_customFormats.GetFormat(cell.StyleIndex)))
							{
								isDefined[columnIndex] = true;
							}
						}
					}
					string value = cell.InnerText;
					// Shared string cells hold an index into the workbook's shared string table,
					// not the text.
					if (cell.DataType != null && cell.DataType == CellValues.SharedString)
					{
						value = _sharedStrings.GetString(Convert.ToInt32(value));
					}
					if (String.IsNullOrEmpty(value)) continue;
					if (!isDefined[columnIndex])
					{
						double dVal;
						DateTime dtVal;
						if (_doubleParser.TryParse(value, out dVal))
						{
							q.DataType = Teldetix.Survey.DataTypes.Numeric;
							int separatorIndex = value.IndexOf(_doubleParser.DecimalSeparator);
							// With '.' as separator, "12.345" gives index 2 and length 6, so 3
							// decimal places; "12" gives 0.
							q.DataFormat.DecimalPlaces = (separatorIndex < 0) ? 0 : (value.Length - separatorIndex - 1);
						}
						else if (DateTime.TryParse(value, out dtVal))
						{
							q.DataType = Teldetix.Survey.DataTypes.DateTime;
							q.DataFormat.DateTimeFormat = DateTimeFormats.dd_mm_yyyy;
						}
						else
						{
							q.DataType = Teldetix.Survey.DataTypes.Text;
							q.DataFormat.MaxTextLength = DataFormat.DefaultTextLength;
						}
						isDefined[columnIndex] = true;
					}
					// Runs for every text cell, defined or not, so the maximum length grows to the
					// longest value seen.
					if (q.DataType == Teldetix.Survey.DataTypes.Text)
					{
						int length = value.Length;
						if (length > q.DataFormat.MaxTextLength)
						{
							q.DataFormat.MaxTextLength = length;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceWarning("Cannot ApplyRowFormats: " + ex);
			}
		}

		/// <summary>
		/// Yields null for each skipped column so position equals column index: cells at indexes 0
		/// and 2 give cell, null, cell.
		/// </summary>
		private IEnumerable<Cell> GetAllCells(IEnumerable<Cell> cells)
		{
			int currentIndex = -1;
			foreach (var cell in cells)
			{
				currentIndex++;
				int refIndex = CellIndexHelper.GetColumnIndex(cell);
				while (currentIndex < refIndex)
				{
					yield return null;
					currentIndex++;
				}
				yield return cell;
			}
		}

		private IEnumerable<string> GetStrings(IEnumerable<Cell> cells)
		{
			// The skipped first position may be a null gap as well as a real cell.
			bool skipNext = _skipFirstCell;
			foreach (var cell in GetAllCells(cells))
			{
				if (skipNext)
				{
					skipNext = false;
					continue;
				}
				if (cell == null)
				{
					yield return null;
					continue;
				}
				var value = cell.InnerText;
				if (cell.DataType != null && cell.DataType == CellValues.SharedString)
				{
					value = _sharedStrings.GetString(Convert.ToInt32(value));
				}
				yield return value;
			}
		}

		/// <summary>
		/// Pairs strings with questions in order; missing trailing cells and failed numeric or date
		/// parses become DBNull, and extra cells are ignored.
		/// </summary>
		private IEnumerable<object> GetValues(IEnumerable<Cell> cells)
		{
			using (var strings = GetStrings(cells).GetEnumerator())
			{
				foreach (var q in _questions)
				{
					string value = strings.MoveNext() ? strings.Current : null;
					switch (q.DataType)
					{
						case Teldetix.Survey.DataTypes.Numeric:
							double doubleValue;
							yield return _doubleParser.TryParse(value, out doubleValue) ? doubleValue : (object)DBNull.Value;
							break;
						case Teldetix.Survey.DataTypes.DateTime:
							// A numeric string in a date column is read as an OLE Automation date
							// serial; other text is parsed as a date.
							if (_doubleParser.TryParse(value, out doubleValue))
							{
								yield return DateTime.FromOADate(doubleValue);
							}
							else
							{
								DateTime dateTime;
								yield return DateTime.TryParse(value, out dateTime) ? dateTime : (object)DBNull.Value;
							}
							break;
						default:
							yield return value ?? (object)DBNull.Value;
							break;
					}
				}
			}
		}

		public IEnumerable<IEnumerable<object>> ReadResponses()
		{
			int rowCount = 0;

			// The lock is held from the first MoveNext until the enumeration ends or is disposed,
			// so concurrent reads of the same part wait.
			lock (_worksheetPart)
			{
				using (OpenXmlReader reader = OpenXmlReader.Create(_worksheetPart))
				{
					while (reader.Read())
					{
						if (!reader.IsEndElement && reader.ElementType == typeof(Row))
						{
							rowCount++;
							if (rowCount <= _headerRowsCount) continue;
							var row = (Row)reader.LoadCurrentElement();
							var cells = row.Descendants<Cell>();
							// Rows where no cell holds a value or an inline string are skipped, so
							// blank formatted rows produce no response.
							if (!cells.Any(c => c.CellValue != null || c.InlineString != null)) continue;

							// Each inner sequence converts values only when it is enumerated.
							yield return GetValues(cells);
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps relationship ids, usable as the constructor's sheetID, to sheet names; any failure
		/// returns whatever was collected, possibly an empty map.
		/// </summary>
		public static Dictionary<string, string> GetSheets(Stream source)
		{
			var sheets = new Dictionary<string, string>();
			try
			{
				using (var doc = SpreadsheetDocument.Open(source, false))
				{
					foreach (Sheet sheet in doc.WorkbookPart.Workbook.Sheets)
					{
						// A sheet with no state attribute counts as visible. Only worksheets are
						// offered: chart sheets hold no data to read.
						if ((sheet.State == null || sheet.State.Value == SheetStateValues.Visible)
							&& doc.WorkbookPart.GetPartById(sheet.Id) is WorksheetPart)
						{
							sheets[sheet.Id] = sheet.Name;
						}
					}
				}
			}
			catch
			{
			}
			return sheets;
		}

	}
}
