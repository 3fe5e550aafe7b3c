/*
 * Result of an update check: whether a newer version exists, that version, a warning, an update
 * URL and when the check ran.
 */
using System;
using System.Runtime.Serialization;

namespace Teldetix.Contracts {
    [DataContract]
    public class UpdateValues {
        [DataMember]
        public bool HasNewVersion { get; set; }
        
        [DataMember]
        public Version NewVersion { get; set; }

        [DataMember]
        public string WarningMessage { get; set; }
        
        [DataMember]
        public string UpdateUrl { get; set; }

        [DataMember]
        public DateTime CheckingTime { get; set; }
    }
}
