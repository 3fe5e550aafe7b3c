/*
 * Bug report: the shared feedback fields plus a serializable copy of an exception chain.
 */
using System.Runtime.Serialization;

namespace Teldetix.Contracts {
    [DataContract]
    public class BugReport : FeedbackAndBugReportCommon {
        [DataMember]
        public SerializableExceptionWrapper ExceptionWrapper { get; set; }
    }
}
