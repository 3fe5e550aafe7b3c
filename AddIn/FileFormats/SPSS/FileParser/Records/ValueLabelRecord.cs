/*
 * Reads a value-label record: a label count, then that many pairs of raw value bytes and a
 * length-prefixed, padded label. It then requires a value-label-variables record next, whose
 * integer list gives the variables the labels apply to; any other record type there throws.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Teldetix.FileFormats.SPSS.FileParser.Records
{
    public class ValueLabelRecord
    {
        public int LabelCount
        {
            get; private set;
        }

        public Dictionary<byte[], string> Labels
        {
            get; private set;
        }

        public int VarCount
        {
            get; private set;
        }

        public Collection<int> Variables
        {
            get; private set;
        }

        private ValueLabelRecord()
        {    
        }

        public static ValueLabelRecord ParseNextRecord(SmartBinaryReader reader)
        {
            ValueLabelRecord record = new ValueLabelRecord();
            record.LabelCount = reader.ReadInt32();
            record.Labels = new Dictionary<byte[], string>();
            for (int i = 0; i < record.LabelCount; i++)
            {
                // The key is kept as raw bytes, one block long, so numeric and string values are
                // stored alike.
                byte[] key = reader.ReadBytes(Constants.BlockByteSize);

                // reading string, length is a multiple of 8 and at least 8 bytes
                int length = reader.ReadByte();
                // The length byte and the label together fill whole blocks. With 8-byte blocks, a
                // length of 5 reads 7 more bytes (8 in all), and a length of 8 reads 15 (16 in
                // all).
                length = ((length / Constants.BlockByteSize) + 1) * Constants.BlockByteSize - 1;
                string label = reader.ReadString(length);
                record.Labels.Add(key, label);
            }
            // The labels are followed directly by their variable list, with its own record type.
            RecordType subRecordType = (RecordType)reader.ReadInt32();
            if (subRecordType != RecordType.ValueLabelVariablesRecord)
            {
                throw new UnexpectedFileFormatException();
            }
            record.VarCount = reader.ReadInt32();
            record.Variables = new Collection<int>();
            for (int i = 0; i < record.VarCount; i++)
            {
                record.Variables.Add(reader.ReadInt32());
            }
            return record;
        }
    }
}
