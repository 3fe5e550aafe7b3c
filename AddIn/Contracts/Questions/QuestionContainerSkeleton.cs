/*
 * Root holding the list of question skeletons; the constructor supplies an empty list for objects
 * built in code.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Teldetix.Contracts.Questions {
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class QuestionContainerSkeleton {
        public QuestionContainerSkeleton() {
            Questions = new List<QuestionSkeleton>();
        }

        [DataMember]
        public List<QuestionSkeleton> Questions { get; set; }
    }
}
