/*
 * Reads the very-long-string record into a map from short variable names to declared string
 * lengths, taken from tab-separated name=length pairs. CorrectVariable then applies the stored
 * length to a matching variable and works out how many extra 252-character chunks it spans.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Teldetix.FileFormats.SPSS.FileParser.Records
{
    public class VeryLongStringRecord
    {
        /// <summary>
        /// A chunk holds 255 characters in 256 bytes, and 252 of those characters count as payload
        /// per chunk.
        /// </summary>
        public const int ChunkSize = 255;
        public const int FullChunkSize = ChunkSize + 1;
        public const int EffectiveChunkSize = ChunkSize - 3;

        InfoRecord _record = null;

        public Dictionary<String, int> LongStringDictionary
        {
            get; private set;
        }

        internal VeryLongStringRecord(InfoRecord record)
        {
            if (record.SubType != (int)RecordType.VeryLongStringRecord ||
                record.ItemCount != 1)
            {
                throw new UnexpectedFileFormatException();
            }
            _record = record;
            LongStringDictionary = new Dictionary<string, int>();
            string s = record.Encoding.GetString(record.Items[0]);
            string[] kvps = s.Split('\t');
            foreach (string kvp in kvps)
            {
                if (!String.IsNullOrEmpty(kvp))
                {
                    string[] parts = kvp.Split('=');
                    int length;
                    // Entries whose length is not numeric are skipped. A repeated name throws from
                    // Add.
                    if (Int32.TryParse(parts[1], out length))
                    {
                        LongStringDictionary.Add(parts[0], length);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and leaves the variable unchanged when its short name is not in the
        /// record.
        /// </summary>
        public bool CorrectVariable(SpssDataset.Variable variable)
        {
            if (!LongStringDictionary.ContainsKey(variable.ShortName))
            {
                return false;
            }

            int length = LongStringDictionary[variable.ShortName];
            variable.DataFormat.MaxTextLength = length;
            variable.TextWidth = length;
            // ChunksCount counts chunks beyond the first. Length 1000 gives 1000 / 252 = 3 with a
            // remainder, so 3. Length 504 divides evenly, so 2 - 1 = 1. Length 252 gives 0.
            int chunkCount = length / EffectiveChunkSize;
            if (length % EffectiveChunkSize == 0)
            {
                chunkCount--;
            }
            variable.ChunksCount = chunkCount;
            return true;
        }
    }
}
