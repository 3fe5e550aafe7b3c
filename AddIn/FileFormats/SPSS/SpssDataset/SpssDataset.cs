using System.Linq;
using System.IO;
using Teldetix.FileFormats.SPSS.FileParser;

namespace Teldetix.FileFormats.SPSS.SpssDataset
{
    /// <summary>
    /// This is a generic SPSS data file representation
    /// </summary>
    public class SpssDataset
    {
        /// <summary>
        /// Filled from a parser or built by hand with the parameterless constructor.
        /// </summary>
        public VariablesCollection Variables { get; private set; }
        public RecordCollection Records { get; private set; }
        /// <summary>
        /// No constructor shown assigns this, so it stays 0.
        /// </summary>
        internal double SysmisValue { get; private set; }

        /// <summary>
        /// Collections start empty so that the parser constructor can append to them.
        /// </summary>
        public SpssDataset()
        {
            Variables = new VariablesCollection();
            Records = new RecordCollection();
        }

        /// <summary>
        /// Extract data from SAV file
        /// </summary>
        /// <param name="fileReader">Fully parsed SPSS file</param>
        public SpssDataset(SavFileParser fileReader)
            : this()
        {
            // reading variables
            foreach (var variable in fileReader.Variables)
                Variables.Add(variable);
            
            // reading records
            foreach (var record in fileReader.ParsedDataRecords)
                Records.Add(new Record(record.ToArray(), this)); 
        }

        /// <summary>
        /// Parsing spss file from a stream
        /// </summary>
        /// <param name="fileStream">stream</param>
        public SpssDataset(Stream fileStream):
            this(new SavFileParser(fileStream, null))
        {
        }
    }
}
