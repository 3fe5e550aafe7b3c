/*
 * Snapshot of the running environment, sent with authentication, feedback, bug reports, log items
 * and update requests: a key, authentication state and restriction, a Guid and Version, the OS
 * user and version, OS and Office bitness, the Windows product id, .NET, Office and VSTO versions,
 * and the local time and time zone.
 */
using System;
using System.Runtime.Serialization;

namespace Teldetix.Contracts{
    [DataContract]
    public class GeneralInfo {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public bool IsAuthenticated { get; set; }

        [DataMember]
        public int Restriction { get; set; }

        [DataMember]
        public Guid Guid { get; set; }

        [DataMember]
        public Version Version { get; set; }

        [DataMember]
        public string OSUserGuid { get; set; }

        [DataMember]
        public string OSUserName { get; set; }

        [DataMember]
        public Version OSVersion { get; set; }

        [DataMember]
        public bool Is64BitOS { get; set; }

        [DataMember]
        public string WindowsProductId { get; set; }

        [DataMember]
        public Version NetFrameworkVersion { get; set; }

        [DataMember]
        public Version OfficeVersion { get; set; }

        [DataMember]
        public bool Is64BitOffice { get; set; }

        [DataMember]
        public Version VstoVersion { get; set; }

        /// <summary>
        /// The time zone travels as a separate string beside this value, so a receiver reads both
        /// together.
        /// </summary>
        [DataMember]
        public DateTime DateTime { get; set; }

        [DataMember]
        public string TimeZone { get; set; }
    }
}
