/*
 * Reads one generic info record from the reader's current position: three integers give the
 * subtype, item size and item count, followed by that many raw byte items. The reader's encoding
 * is kept with the record, so the typed record classes built from it can decode text items later.
 * Items of size one are folded into a single item, so a text payload arrives as one array. Any
 * negative header value or short read throws UnexpectedFileFormatException.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.ObjectModel;

namespace Teldetix.FileFormats.SPSS.FileParser.Records
{
    public class InfoRecord
    {
        public int SubType 
        {
            get; private set;
        }

        public int ItemSize
        {
            get; private set;
        }

        public int ItemCount
        {
            get; private set;
        }

        public Collection<byte[]> Items
        {
            get; private set;
        }

        public Encoding Encoding
        {
            get; private set;
        }

        private InfoRecord()
        {
        }

        public static InfoRecord ParseNextRecord(SmartBinaryReader reader)
        {
            InfoRecord record = new InfoRecord();
            record.SubType = reader.ReadInt32();
            record.ItemSize = reader.ReadInt32();
            record.ItemCount = reader.ReadInt32();
            // Negative sizes or counts cannot describe a payload, so they are rejected before any
            // item is read.
            if (record.ItemSize < 0 || record.ItemCount < 0)
            {
                throw new UnexpectedFileFormatException();
            }
            // A run of single bytes becomes one item: ItemSize 1 with ItemCount 300 turns into
            // ItemSize 300 with ItemCount 1, so the item holds all 300 bytes.
            if (record.ItemSize == 1)
            {
                record.ItemSize = record.ItemCount;
                record.ItemCount = 1;
            }
            record.Items = new Collection<byte[]>();
            record.Encoding = reader.Encoding;
            for (int i = 0; i < record.ItemCount; i++)
            {
                record.Items.Add(ReadItem(reader, record.ItemSize));
            }
            return record;
        }

        /// <summary>
        /// Returns exactly size bytes or throws. Sizes up to 4096 are read in one call; larger
        /// sizes are gathered block by block into a MemoryStream.
        /// </summary>
        private static byte[] ReadItem(SmartBinaryReader reader, int size)
        {
            const int blockSize = 4096;
            if (size <= blockSize)
            {
                byte[] bytes = reader.ReadBytes(size);
                if (bytes.Length != size)
                {
                    throw new UnexpectedFileFormatException();
                }
                return bytes;
            }
            using (MemoryStream buffer = new MemoryStream())
            {
                while (buffer.Length < size)
                {
                    // For size 10000 the blocks are 4096, 4096 and then 10000 - 8192 = 1808.
                    int count = (int)Math.Min(blockSize, size - buffer.Length);
                    byte[] block = reader.ReadBytes(count);
                    // A short block means the stream ended early, which is a format error here.
                    if (block.Length != count)
                    {
                        throw new UnexpectedFileFormatException();
                    }
                    buffer.Write(block, 0, block.Length);
                }
                return buffer.ToArray();
            }
        }
    }
}
