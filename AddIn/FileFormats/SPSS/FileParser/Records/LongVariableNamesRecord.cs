/*
 * Builds a map from short variable names to long names out of a long-variable-names info record.
 * Its single item is decoded with the record's encoding and split into tab-separated key=value
 * pairs.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Teldetix.FileFormats.SPSS.FileParser;

namespace Teldetix.FileFormats.SPSS.FileParser.Records
{
    public class LongVariableNamesRecord
    {
        InfoRecord _record = null;

        public Dictionary<String, String> LongNameDictionary
        {
            get; private set;
        }

        internal LongVariableNamesRecord(InfoRecord record)
        {
            if (record.SubType != (int)RecordType.LongVariableNamesRecord ||
                record.ItemCount != 1)
            {
                throw new UnexpectedFileFormatException();
            }
            _record = record;
            LongNameDictionary = new Dictionary<string, string>();
            string s = record.Encoding.GetString(record.Items[0]);
            string[] kvps = s.Split('\t');
            foreach (string kvp in kvps)
            {
                string[] parts = kvp.Split('=');
                // Pairs with no '=' are skipped. A repeated key keeps its last value, and any text
                // after a second '=' is dropped.
                if (parts.Length >= 2)
                    LongNameDictionary[parts[0]] = parts[1];
            }
        }
    }
}
