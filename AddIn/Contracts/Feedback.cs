/*
 * Feedback message: the shared fields plus a rating.
 */
using System.Runtime.Serialization;

namespace Teldetix.Contracts {
    [DataContract]
    public class Feedback : FeedbackAndBugReportCommon {
        [DataMember]
        public RatingEnum Rating { get; set; }

        /// <summary>
        /// None is the first, zero value, so a Feedback whose rating is never set carries None.
        /// </summary>
        public enum RatingEnum {
            None,
            Sad,
            Confused,
            Happy,
        }
    }
}
