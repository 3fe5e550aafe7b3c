/*
 * Wraps the list of question skeletons in one root contract, so a whole wizard setup is serialized
 * as a single object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Teldetix.Ntable.MainWizard
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    internal class QuestionContainerSkeleton
    {
        public QuestionContainerSkeleton()
        {
            Questions = new List<QuestionSkeleton>();
        }

        [DataMember]
        public List<QuestionSkeleton> Questions { get; set; }
    }
}
