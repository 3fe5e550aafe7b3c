/*
 * Reply holding one message string.
 */
using System.Runtime.Serialization;

namespace Teldetix.Contracts
{
    [DataContract]
    public class SendFeedbackResponse {
        [DataMember]
        public string Message { get; set; }
    }
}
