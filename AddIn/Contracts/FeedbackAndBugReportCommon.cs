/*
 * Fields shared by Feedback and BugReport: message, email, copy request, optional screenshot and
 * attached file bytes, and a GeneralInfo snapshot.
 */
using System.Runtime.Serialization;

namespace Teldetix.Contracts {
    /// <summary>
    /// DataContractSerializer needs this base to be a data contract too for its members to be
    /// written with the derived contracts.
    /// </summary>
    [DataContract]
    public abstract class FeedbackAndBugReportCommon {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public bool SendMeCopy { get; set; }

        [DataMember]
        public byte[] ScreenshotData { get; set; }

        [DataMember]
        public string AttachedFileName { get; set; }

        [DataMember]
        public byte[] AttachedFileData { get; set; }

        [DataMember]
        public GeneralInfo GeneralInfo { get; set; }
    }
}
