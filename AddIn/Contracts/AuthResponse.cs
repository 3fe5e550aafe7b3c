/*
 * Authentication reply as a data contract: an allow flag, a restriction level, a message with its
 * kind, expiry times and an integer.
 */
using System;
using System.Runtime.Serialization;

namespace Teldetix.Contracts {
    [DataContract]
    public class AuthResponse {
        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        public bool Allow { get; set; }

        [DataMember]
        public int Restriction { get; set; }

        [DataMember]
        public string Message { get; set; }
        
        [DataMember]
        public MessageTypeEnum MessageType { get; set; }

        [DataMember]
        public DateTime ExpirationTime { get; set; }

        /// <summary>
        /// Nullable, so a reply can leave the notification time unset, while ExpirationTime always
        /// has a value and is DateTime.MinValue when never filled.
        /// </summary>
        [DataMember]
        public DateTime? ExpirationNotificationTime { get; set; }

        [DataMember]
        public int Random { get; set; }
        public enum MessageTypeEnum {
            Success,
            WrongCredentials,
            Expired,
            ServerFault
        }
    }
}
