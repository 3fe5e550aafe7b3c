/*
 * Authentication request body: an integer and a GeneralInfo snapshot, both serialized as data
 * members.
 */
using System.Runtime.Serialization;

namespace Teldetix.Contracts {
    [DataContract]
    public class AuthData {
        [DataMember]
        public int Random { get; set; }

        [DataMember]
        public GeneralInfo GeneralInfo { get; set; }
    }
}
