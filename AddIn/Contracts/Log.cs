/*
 * Log is a plain list of Item entries, and each item records an event, details, an importance
 * flag, a file id, its own GeneralInfo snapshot and an optional duration.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Teldetix.Contracts {
    /// <summary>
    /// Log has no [DataContract], so DataContractSerializer treats it as a collection and writes
    /// only its Item elements.
    /// </summary>
    public class Log : List<Log.Item> {

        [DataContract]
        public class Item {
            [DataMember]
            public string Event { get; set; }
            
            [DataMember]
            public string Details { get; set; }

            [DataMember]
            public bool IsImportant { get; set; }

            [DataMember]
            public string FileId { get; set; }

            [DataMember]
            public GeneralInfo GeneralInfo { get; set; }

            [DataMember]
            public TimeSpan? Duration { get; set; }
        }
    }
}
