/*
 * Serializable reply to a telemetry submission, reporting whether it succeeded.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace Teldetix.Contracts
{
    [DataContract]
    public class TelemetryResponse
    {
        [DataMember]
        public bool Success { get; set; }
    }
}
