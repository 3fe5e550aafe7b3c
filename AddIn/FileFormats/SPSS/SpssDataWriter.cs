/*
 * Writes questions and responses to a seekable stream as an SPSS file. WriteQuestions rewinds to
 * the start, keeps the question list, writes metadata built from it followed by a 999 end marker
 * and a zero, and records where case data begins. WriteResponses must come afterwards: it seeks to
 * that offset, writes each row through a compressing writer in question order, and then patches
 * the case count into the header at byte 80. Dispose does nothing, so the stream stays the
 * caller's to close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Teldetix.FileFormats.SPSS.Compression;
using Teldetix.FileFormats.SPSS.FileParser;
using Teldetix.Survey;

namespace Teldetix.FileFormats.SPSS
{
    public class SpssDataWriter: ISurveyWriter
    {
        private Stream _destination;
        /// <summary>
        /// Stream offset just after the header block, where WriteResponses starts writing cases;
        /// set only by WriteQuestions.
        /// </summary>
        private long _compressionPoint;
        private List<Question> _questions;

        public SpssDataWriter(Stream destination)
        {
            _destination = destination;
        }

        public void Dispose()
        {
        }

        public void WriteQuestions(IEnumerable<Question> questions)
        {
            _destination.Position = 0;
            // The list is kept so every response row can be matched, value by value, to the
            // question types in order.
            _questions = questions.ToList();
            var meta = new MetaData(_questions);
            using (var writer = new SmartBinaryWriter(_destination))
                {
                    meta.Write(writer);
                    writer.Write(999); // end of headers
                    writer.Write(0); // filler

                }
            _compressionPoint = _destination.Position;
        }

        public void WriteResponses(IEnumerable<IEnumerable<object>> responses)
        {
            _destination.Position = _compressionPoint;

            int caseCount= 0;
            using (var writer = new Compression.CompressedBinaryWriter(_destination))
            {
                foreach (var record in responses)
                {
                    caseCount++;
                    using (var enumerator = record.GetEnumerator())
                    {
                        foreach (var question in _questions)
                        {
                            // Rows shorter than the question list are padded with null; values
                            // past the last question are never read.
                            var response = enumerator.MoveNext() ? enumerator.Current : null;
                            switch (question.DataType)
                            {
                                case DataTypes.Numeric:
                                    // Any numeric value is converted, for example an int 5 given
                                    // for a Numeric question; null stays missing.
                                    writer.Write(response == null ? (double?)null : Convert.ToDouble(response, System.Globalization.CultureInfo.InvariantCulture));
                                    break;
                                case DataTypes.DateTime:
                                    // Values that are not DateTime become null here.
                                    writer.Write(response as DateTime?);
                                    break;
                                case DataTypes.Text:
                                    int length = question.DataFormat.MaxTextLength;
                                    if (length <= 0)
                                    {
                                        length = DataFormat.DefaultTextLength;
                                    }
                                    // Values that are not strings become null here.
                                    writer.Write(response as String, length);
                                    break;
                            }
                        }
                    }
                }
                writer.WriteEOF();
            }
            // The count is known only after every row has been enumerated, so it is patched into
            // the header afterwards.
            WriteCasesCount(caseCount);
        }

        private void WriteCasesCount(Int32 count)
        {
            long currentPos = _destination.Position;
            _destination.Position = 80;
            using (var writer = new SmartBinaryWriter(_destination))
            {
                writer.Write(count);
            }
            // Restore the position so the stream is left where case data ended.
            _destination.Position = currentPos;

        }
    }
}
