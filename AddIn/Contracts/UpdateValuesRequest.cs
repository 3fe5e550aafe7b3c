/*
 * Update check request carrying only a GeneralInfo snapshot.
 */
using System.Runtime.Serialization;

namespace Teldetix.Contracts {
    [DataContract]
    public class UpdateValuesRequest {
        [DataMember]
        public GeneralInfo GeneralInfo { get; set; }
    }
}
