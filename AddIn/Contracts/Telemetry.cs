/*
 * Defines the serializable payload for usage telemetry: a Telemetry object holds a list of Entry
 * records, each pairing an event kind with its duration, row and column counts and a GeneralInfo
 * value.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace Teldetix.Contracts
{
    [DataContract]
    public class Telemetry
    {
        public Telemetry()
        {
            // Starts with an empty list so entries can be added right after construction without a
            // null check.
            Entries = new List<Entry>();
        }

        [DataMember]
        public List<Entry> Entries { get; set; }

        [DataContract]
        public class Entry
        {
            [DataMember]
            public TimeSpan Duration { get; set; }

            [DataMember]
            public EventType EventType { get; set; }

            [DataMember]
            public int NumberOfRows { get; set; }

            [DataMember]
            public int NumberOfColumns { get; set; }

            [DataMember]
            public GeneralInfo GeneralInfo { get; set; }
        }

        public enum EventType
        {
            ProjectOpen,
            RegularExport,
            DataForChartsExport,
            MainWizard_QuestionInserted,
            Refresh_Rows,
            Refresh_Columns
        }
    }
}
