/*
 * Reply to a log upload, holding only a success flag.
 */
using System.Runtime.Serialization;

namespace Teldetix.Contracts
{
    [DataContract]
    public class LogResponse
    {
        [DataMember]
        public bool Success { get; set; }
    }
}
