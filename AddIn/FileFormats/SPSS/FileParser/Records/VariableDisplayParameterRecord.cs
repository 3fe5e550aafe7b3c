/*
 * Decodes the display-parameter info record into one VariableDisplayInfo per variable. The
 * record's four-byte items are laid out variable by variable, each variable owning ItemCount /
 * variableCount consecutive items. Within each group they hold the measurement level, then the
 * width, then the alignment; any further items are read and ignored. The results are exposed
 * through a read-only collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Teldetix.Survey;
using Teldetix.FileFormats.SPSS.FileParser;
using Teldetix.FileFormats.SPSS;

namespace Teldetix.FileFormats.SPSS.FileParser.Records
{
    /// <summary>
    /// Holds the display values decoded per variable; the setters are internal, so only the record
    /// parser fills them.
    /// </summary>
    public class VariableDisplayInfo
    {
        public DataScales MeasurementType
        {
            get; internal set;
        }

        public int Width
        {
            get; internal set;
        }
        
        public SpssDataset.Alignment Alignment
        {
            get; internal set;
        }

        internal VariableDisplayInfo()
        {
        }
    }

    /// <summary>
    /// Wraps the parsed list so callers cannot add or remove entries.
    /// </summary>
    public class VariableDisplayInfoCollection : ReadOnlyCollection<VariableDisplayInfo>
    {
        internal VariableDisplayInfoCollection(IList<VariableDisplayInfo> list)
            : base(list)
        {
        }
    }

    public class VariableDisplayParameterRecord
    {
        InfoRecord _record = null;

        public VariableDisplayInfoCollection VariableDisplayEntries
        {
            get; private set;
        }

        internal VariableDisplayParameterRecord(InfoRecord record, int variableCount)
        {
            // Each parameter must be a four-byte integer, because items are converted with
            // BitConverter.ToInt32.
            if (record.SubType != (int)RecordType.VariableDisplayParameterRecord ||
                record.ItemSize != 4)
            {
                throw new UnexpectedFileFormatException();
            }
            _record = record;

            List<VariableDisplayInfo> infoEntries = new List<VariableDisplayInfo>();
            // 30 items for 10 variables gives 3 parameters each. 20 items gives 2, so the width is
            // read but Alignment keeps its default.
            int countOfParametersForVar = _record.ItemCount / variableCount;
            int recordIndex = 0;
            for (int i = 0; i < variableCount; i++)
            {
                VariableDisplayInfo info = new VariableDisplayInfo();
                for (int j = 0; j < countOfParametersForVar; j++)
                {
                    // recordIndex runs across all variables, which keeps each group aligned with
                    // its variable.
                    int v = BitConverter.ToInt32(_record.Items[recordIndex++], 0);
                    if (j == 0)
                    {
                        // Codes 1, 2 and 3 map to Nominal, Ordinal and Scale; any other code
                        // becomes Unknown.
                        if (v == 1)
                        {
                            info.MeasurementType = DataScales.Nominal;
                        }
                        else if (v == 2)
                        {
                            info.MeasurementType = DataScales.Ordinal;
                        }
                        else if (v == 3)
                        {
                            info.MeasurementType = DataScales.Scale;
                        }
                        else
                        {
                            info.MeasurementType = DataScales.Unknown;
                        }
                    }
                    else if (j == 1)
                    {
                        info.Width = v;
                    }
                    else if (j == 2)
                    {
                        // The integer is cast directly, without a range check.
                        info.Alignment = (SpssDataset.Alignment) v;
                    }
                }
                infoEntries.Add(info);
            }
            VariableDisplayEntries = new VariableDisplayInfoCollection(infoEntries);
        }
    }
}
