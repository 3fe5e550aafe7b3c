/*
 * Builds the variable records of the data file from survey questions and writes them out. Each
 * question gets a short name of at most eight characters from CreateShortName, which also fills
 * _namesMap from short name to full name. String questions are split into segments of records, and
 * those wider than one segment are listed in _veryLongStrings with their total width.
 * WriteVariableRecords writes the records in list order, while WriteLongNamesRecord and
 * WriteLongStringsRecord write the two tables from the maps, so all questions must be added before
 * any of them is written.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Teldetix.Survey;

namespace Teldetix.FileFormats.SPSS.FileParser.Records
{
    public class VariableRecordsList : List<VariableRecord>
    {
        /// <summary>
        /// Every short name handed out is a key here, so no two records share one. The value is the
        /// full name, or null for names that must stay out of the long names table.
        /// </summary>
        Dictionary<string, string> _namesMap = new Dictionary<string, string>();
        /// <summary>
        /// Maps the short name of the first segment to the total width, and holds only strings
        /// wider than one segment.
        /// </summary>
        Dictionary<string, int> _veryLongStrings = new Dictionary<string, int>();

        public VariableRecordsList()
            : base()
        {
        }

        /// <summary>
        /// Copies records only. Both maps stay empty, so the long names and long strings tables
        /// written from such a list are empty.
        /// </summary>
        public VariableRecordsList(IEnumerable<VariableRecord> variableRecords)
            : base(variableRecords)
        {
        }

        public VariableRecordsList(IEnumerable<Question> questions)
        {
            foreach (Question q in questions)
            {
                Add(q);
            }
        }

        /// <summary>
        /// Keeps letters, digits and _ . @ # $, uses VAR00001 when nothing is left, and puts v
        /// before a leading non-letter: "1st score" becomes "v1stscore".
        /// </summary>
        private string CreateShortName(string fullName, bool mapName)
        {
            if (String.IsNullOrEmpty(fullName))
            {
                fullName = "VAR00001";
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                int i;
                int len = fullName.Length;
                for (i = 0; i < len; i++)
                {
                    char c = fullName[i];
                    if (Char.IsLetter(c) || Char.IsNumber(c) || c == '_' || c == '.' || 
                        c == '@' || c == '#' || c == '$')
                    {
                        sb.Append(c);
                    }
                }
                if (sb.Length < 1)
                {
                    sb.Append("VAR00001");
                }
                else if (!Char.IsLetter(sb[0]))
                {
                    sb.Insert(0, 'v');
                }
                fullName = sb.ToString();
            }

            // A second "age" becomes "age2" and a third "age3", compared against the full names
            // already mapped.
            if (mapName)
            {
                // Make name unique if necessary
                string basicName = fullName;
                int suffix = 2;
                while (_namesMap.ContainsValue(fullName))
                {
                    fullName = basicName + suffix.ToString();
                    suffix++;
                }
            }

            string shortName = fullName;
            if (shortName.Length > 8)
            {
                shortName = shortName.Substring(0, 8);
            }
            string basicName2 = shortName;
            // A taken short name gets a counter, and when that would pass eight characters the
            // base loses its last character. If "v1stscor" is taken, the result is "v1stsco2";
            // counter 10 gives "v1stsc10".
            if (_namesMap.ContainsKey(shortName))
            {
                int suffix = 2;
                while (_namesMap.ContainsKey(shortName))
                {
                    shortName = basicName2 + suffix.ToString();
                    if (shortName.Length > 8)
                    {
                        basicName2 = basicName2.Substring(0, basicName2.Length - 1);
                        shortName = basicName2 + suffix.ToString();
                    }
                    suffix++;
                }
            }
            // Reserves the short name even when mapName is false; the null value keeps it out of
            // the long names table.
            _namesMap[shortName] = mapName ? fullName : null;
            return shortName;
        }

        public void Add(Question q)
        {
            string shortName = CreateShortName(q.Name, true);
            // Numeric and date-time questions take a single record of width 0.
            if (q.DataType == DataTypes.Numeric || q.DataType == DataTypes.DateTime)
            {
                int v = 0;
                Add(new VariableRecord(shortName, q, v));
            }
            else
            {
                // The width is twice the maximum text length, so 100 characters give 200. A zero
                // or negative maximum falls back to 80.
                int length = q.DataFormat.MaxTextLength * 2;
                if (length <= 0)
                {
                    length = 80;
                }
                int restLen = VeryLongStringRecord.EffectiveChunkSize;
                int v = VeryLongStringRecord.FullChunkSize - 1;
                // A width up to FullChunkSize - 1 fits one segment of exactly that width. Wider
                // strings are split into segments of width FullChunkSize - 1, each counting for
                // EffectiveChunkSize of the total, and the total is remembered under the first
                // short name.
                if (length <= VeryLongStringRecord.FullChunkSize - 1)
                {
                    restLen = length;
                    v = length;
                }
                else
                {
                    _veryLongStrings[shortName] = length;
                }
                while(true)
                {
                    Add(new VariableRecord(shortName, q, v));
                    // Adds one unnamed record of width -1 for each further BlockByteSize block the
                    // segment covers. With block size B and v = 2.5B the loop runs at B and 2B,
                    // giving three records in all.
                    for (int i = Constants.BlockByteSize; i < v; i += Constants.BlockByteSize)
                    {
                        Add(new VariableRecord(null, q, -1));
                    }
                    length -= restLen;
                    if (length <= 0)
                    {
                        return;
                    }
                    // Later segments get a short name of their own, which stays out of the long
                    // names table.
                    shortName = CreateShortName(q.Name, false);
                    // Only a last segment shorter than restLen gets the remaining width; all
                    // others keep width FullChunkSize - 1.
                    if (length < restLen)
                    {
                        v = length;
                    }
                }
            }
        }

        internal void WriteVariableRecords(SmartBinaryWriter writer)
        {
            // Writes in the order Add produced, so each segment's named record is followed by its
            // continuation records.
            foreach(VariableRecord record in this)
            {
                record.Write(writer);
            }
        }

        internal void WriteLongNamesRecord(SmartBinaryWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string,string> kvp in _namesMap)
            {
                if (kvp.Value != null)
                {
                    // Entries take the form SHORT=Full separated by tabs, such as "V1=Very long
                    // name", and the final tab is trimmed below.
                    sb.AppendFormat("{0}={1}\t", kvp.Key, kvp.Value);
                }
            }
            string namesStr = sb.ToString().TrimEnd('\t');
            // Nothing is written when no full name was mapped.
            if (!String.IsNullOrEmpty(namesStr))
            {
                // The header is the info record type, then the subtype, then 1, followed by the
                // text.
                writer.Write((int)RecordType.InfoRecord);
                writer.Write((int)RecordType.LongVariableNamesRecord);
                writer.Write(1);
                writer.Write(namesStr, false);
            }
        }

        internal void WriteLongStringsRecord(SmartBinaryWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kvp in _veryLongStrings)
            {
                // Every entry ends in a NUL and a tab, including the last one. A string COMMENT of
                // width 600 gives "COMMENT=600\0\t".
                sb.AppendFormat("{0}={1}\0\t", kvp.Key, kvp.Value);
            }
            if (sb.Length > 0)
            {
                writer.Write((int)RecordType.InfoRecord);
                writer.Write((int)RecordType.VeryLongStringRecord);
                writer.Write(1);
                writer.Write(sb.ToString(), false);
            }
        }
    }
}
